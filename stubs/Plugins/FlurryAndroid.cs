// Stand-in for the Flurry Analytics Android plug-in (FlurryAndroid): records and prints the session start.
using UnityEngine;

/// <summary>Flurry analytics: only the session start is recorded.</summary>
public static class FlurryAndroid
{
	/// <summary>The API key of the started session, or null before it.</summary>
	public static string SessionApiKey;

	public static void onStartSession(string apiKey, bool initializeAds, bool initializeWalletModule)
	{
		SessionApiKey = apiKey;
		Engine.Print("Flurry: session started " + apiKey);
	}
}
