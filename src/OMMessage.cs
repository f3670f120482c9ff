/*
 * Packs a sender id and string key-value pairs into one line of text for peer messages, and parses
 * such a line back. ToString writes the sender, then each key and value, all joined by a fixed
 * separator; GetMessageObject splits on that separator and pairs up the parts after the first. The
 * typed add methods store numbers and booleans as their ToString text, and the typed get methods
 * parse them back on read.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

public class OMMessage
{
	private const string ItemSeparator = "-`#";
	
	public string sender;
	private Dictionary<string, string> content;

	public OMMessage ()
	{
		this.sender = string.Empty;
		this.content = new Dictionary<string, string> ();
	}
	
	public OMMessage (string sender)
	{
		this.sender = sender;
		this.content = new Dictionary<string, string> ();
	}
	
	/// <summary>
	/// Dictionary.Add throws on a duplicate key, so each key can be added only once per message.
	/// </summary>
	public void AddString (string key, string valueToStore)
	{
		this.content.Add (key, valueToStore);
	}
	
	public string GetString (string key, string defaultValue = "")
	{
		if (this.content != null && this.content.ContainsKey (key)) {
			return this.content [key];
		} else {
			return defaultValue;
		}
	}
	
	public void AddInteger (string key, int valueToStore)
	{
		this.content.Add (key, valueToStore.ToString ());
	}
	
	/// <summary>
	/// A missing key returns the default; a stored value that isn't an integer makes int.Parse
	/// throw.
	/// </summary>
	public int GetInteger (string key, int defaultValue = -1)
	{
		if (this.content != null && this.content.ContainsKey (key)) {
			return int.Parse (this.content [key]);
		} else {
			return defaultValue;
		}
	}

	public void AddDouble (string key, double valueToStore)
	{
		this.content.Add (key, valueToStore.ToString ());
	}
	
	public double GetDouble (string key, double defaultValue = -1)
	{
		if (this.content != null && this.content.ContainsKey (key)) {
			return double.Parse (this.content [key]);
		} else {
			return defaultValue;
		}
	}
	
	public void AddBoolean (string key, bool valueToStore)
	{
		this.content.Add (key, valueToStore.ToString ());
	}
	
	public bool GetBoolean (string key, bool defaultValue = false)
	{
		if (this.content != null && this.content.ContainsKey (key)) {
			return bool.Parse (this.content [key]);
		} else {
			return defaultValue;
		}
	}
	
	/// <summary>
	/// With no pairs the result is just the sender; with sender A and one pair k1=v1, the result is
	/// A, separator, k1, separator, v1.
	/// </summary>
	public override string ToString ()
	{
		if (this.content != null) {
            if (this.content.Count <= 0) {
				return this.sender;
			} else {
				StringBuilder sb = new StringBuilder ();
				sb.Append(this.sender);
				foreach (KeyValuePair<string, string> keyValue in this.content) {
		    		sb.Append(ItemSeparator + keyValue.Key + ItemSeparator + keyValue.Value);
		  		}
				return sb.ToString ();
			}
		}
		
		return string.Empty;
	}
	
	public static OMMessage GetMessageObject (string strMessage)
	{
		if (strMessage != null && !strMessage.Equals(string.Empty)) {
			// The separator has no regex metacharacters, so Regex.Split splits on it as plain
			// text.
			string[] components = Regex.Split(strMessage, ItemSeparator);
			if (components != null && components.Length > 0) {
				OMMessage om = new OMMessage (components[0]);
				// Parts are read as key-value pairs from index 1. When an odd number of parts
				// follows the sender, the last key has no value and is dropped.
				if (components.Length > 2) {
					for (int i = 1; i < components.Length - 1; i += 2) {
						om.AddString (components[i], components[i+1]);
					}
				}
				return om;
			} else {
				return new OMMessage(strMessage);
			}
			
		}
		// Null or empty input returns null instead of an empty message.
		return null;
	}
}
