// Stand-in for the Partytrack install-tracking SDK. Nothing leaves this machine: the start and each
// reported payment are written to the local log only.
using UnityEngine;

public static class Partytrack
{
	static bool s_started;

	public static void start(int appId, string appKey)
	{
		s_started = true;
		Debug.Log("Partytrack.start: app " + appId);
	}

	public static void sendPayment(string itemName, int quantity, string currency, double price)
	{
		Debug.Log("Partytrack.sendPayment: " + itemName + " x" + quantity + " " + price + " " + currency + (s_started ? "" : " (not started)"));
	}
}
