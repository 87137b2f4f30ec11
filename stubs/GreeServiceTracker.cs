// Stand-in for the GreeServiceTracker ads/analytics SDK, a service that is not rebuilt here: each
// call logs "[tracker] ..." with its arguments.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GreeServiceTracker
{
	public enum Gender { Unknown, Male, Female, NotApplicable }

	public static class ServiceTracker
	{
		public static void ShowInterstitial() { Log("ShowInterstitial"); }
		public static void SetUserId(string userId) { Log("SetUserId " + userId); }
		public static void SetUserProfile(string year, string month, string day, Gender gender) { Log("SetUserProfile " + year + " " + month + " " + day + " " + gender); }

		public static void LogCustomEvent(string name, Dictionary<string, string> parameters)
		{
			Log("LogCustomEvent " + name + (parameters == null ? "" : " " + string.Join(" ", parameters.Select(p => p.Key + "=" + p.Value))));
		}

		static void Log(string call) { Debug.Log("[tracker] " + call); }
	}
}
