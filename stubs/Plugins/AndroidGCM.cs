// Stand-in for the Android push-notification (GCM) plugin: prints the registration.
using System;

public class AndroidGCM
{
	static AndroidGCM instance;
	string serverPath = string.Empty;

	public static AndroidGCM GetInstance()
	{
		if (instance == null)
			instance = new AndroidGCM();
		return instance;
	}

	public void Init(string serverPath)
	{
		this.serverPath = serverPath;
	}

	public void RegisterGCM()
	{
		Console.WriteLine("Push registration with " + serverPath);
	}
}
