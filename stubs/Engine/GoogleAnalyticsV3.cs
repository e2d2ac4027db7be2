// Stand-in for the Google Analytics V3 plug-in's GoogleAnalyticsV3 component: each hit prints one [analytics] line.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public string androidTrackingCode;
	public string IOSTrackingCode;
	public string otherTrackingCode;
	public string productName;
	public string bundleIdentifier;
	public string bundleVersion;
	public bool sendLaunchEvent;

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		// This only prints, while the real plug-in sends the hit to Google Analytics.
		World.Output($"[analytics] event {eventCategory} {eventAction} {eventLabel} {value}");
	}

	public void LogTransaction(string transID, string affiliation, double revenue, double tax, double shipping)
	{
		World.Output(System.FormattableString.Invariant($"[analytics] transaction {transID} {affiliation} {revenue} {tax} {shipping}"));
	}

	public void StopSession()
	{
		World.Output("[analytics] session stop");
	}
}
