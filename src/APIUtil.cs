/*
 * Fetches server data in two coroutines. InitRegion gets the player's region, stores it in
 * PlayerPrefs and asks the main controller to start the info request. GetInfo reads that stored
 * region and fills the news image fields and the new-version flag. Both return IEnumerator and
 * yield on a WWW download, so they must be run as Unity coroutines.
 */
using UnityEngine;
using System.Collections;


public class APIUtil
{
	private static APIUtil instance;
	
	private MainController mainController;
	
	public bool hasNewVersion;
	/// <summary>
	/// Sent as the version query parameter of the GetInfo request.
	/// </summary>
	private int currentVersionCode = 5;
	
	public string newsImagePath = string.Empty;
	public string newsImageLink = string.Empty;
	public string campaignId = string.Empty;
	
	public static APIUtil GetInstance()
	{
		if (instance == null)
		{
			instance = new APIUtil();
			instance.Init();
		}
		
		return instance;
	}
	
	private void Init()
	{
	}
	
	public void SetReferences(MainController _mainController)
	{
		mainController = _mainController;
	}
	
	public IEnumerator InitRegion()
	{
		WWW www = new WWW("http://api.example-games.example/api/get_region.php");
		yield return www;
		
		// A network error, an empty body or JSON that does not parse ends the coroutine quietly,
		// leaving the saved region unchanged and starting no info request.
		if(www.error == null)
		{
			string jsonString = www.text;

			if (jsonString != null && !jsonString.Equals(string.Empty))
			{
				Hashtable htJson = MiniJsonExtensions.hashtableFromJson(jsonString);
			
				if (htJson != null)
				{
				    string region = (string)htJson["region"];
				
					//save
					PlayerPrefs.SetString(PrefName.REGION, region);
						
					// mainController stays null until SetReferences is called; without it the
					// region is still saved but no info request starts.
					if(mainController != null)
						mainController.StartGetInfoAPI();
			    }
			}	
		}
	}
	
	public IEnumerator GetInfo()
	{  
		// Cleared first so that a skipped or failed request leaves no news from an earlier call.
		newsImagePath = string.Empty;
		newsImageLink = string.Empty;
		
		string deviceType = "A";
		
		string region = PlayerPrefs.GetString(PrefName.REGION, string.Empty);
		
		// If InitRegion has not saved a region yet, no request is made.
		if (!region.Equals(string.Empty))
		{
			WWW www = new WWW("http://api.example-games.example/find_the_difference_2/get_info.php" + "?device=" + deviceType + "&version=" + currentVersionCode + "&region=" + region);
			yield return www;
			
			if(www.error == null)
			{
				
				string jsonString = www.text;

				if (jsonString != null && !jsonString.Equals(string.Empty))
				{
					Hashtable htJson = MiniJsonExtensions.hashtableFromJson(jsonString);
				
					if (htJson != null)
					{
						// Each key is optional; a missing key leaves the cleared value or the
						// earlier flag as it was.
						if (htJson.ContainsKey("path"))
					    	newsImagePath = (string)htJson["path"];
						
						if (htJson.ContainsKey("link"))
					    	newsImageLink = (string)htJson["link"];
						
						if (htJson.ContainsKey("new"))
							hasNewVersion = (bool)htJson["new"];
					    
						if (hasNewVersion && mainController != null)
							mainController.ShowNewVersionFoundDialog();
				    }
				}
			}
		}
		
	}
}
