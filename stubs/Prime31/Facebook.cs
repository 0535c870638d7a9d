// Stand-in for the Prime31 Facebook plugin: the signed-in account and its graph come from the JSON file named by CITYRUNNER_FACEBOOK.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace Prime31
{
	public enum FacebookSessionDefaultAudience
	{
		None,
		OnlyMe,
		Friends,
		Everyone,
	}

#pragma warning disable 67 // the graph, rest and composer events are never raised here
	public static class FacebookManager
	{
		public static event Action sessionOpenedEvent;
		public static event Action<string> loginFailedEvent;
		public static event Action<string> dialogCompletedWithUrlEvent;
		public static event Action<string> dialogFailedEvent;
		public static event Action<object> graphRequestCompletedEvent;
		public static event Action<string> graphRequestFailedEvent;
		public static event Action<object> restRequestCompletedEvent;
		public static event Action<string> restRequestFailedEvent;
		public static event Action<bool> facebookComposerCompletedEvent;
		public static event Action<string> reauthorizationFailedEvent;
		public static event Action reauthorizationSucceededEvent;

		internal static void raiseSessionOpened() { if (sessionOpenedEvent != null) sessionOpenedEvent(); }
		internal static void raiseLoginFailed(string error) { if (loginFailedEvent != null) loginFailedEvent(error); }
		internal static void raiseDialogCompleted(string url) { if (dialogCompletedWithUrlEvent != null) dialogCompletedWithUrlEvent(url); }
		internal static void raiseDialogFailed(string error) { if (dialogFailedEvent != null) dialogFailedEvent(error); }
		internal static void raiseReauthorizationFailed(string error) { if (reauthorizationFailedEvent != null) reauthorizationFailedEvent(error); }
		internal static void raiseReauthorizationSucceeded() { if (reauthorizationSucceededEvent != null) reauthorizationSucceededEvent(); }

		internal const string signedOut = "not signed in (CITYRUNNER_FACEBOOK names no account file)";

		/// The account file read afresh, or null when signed out.
		internal static IDictionary account()
		{
			string path = Environment.GetEnvironmentVariable("CITYRUNNER_FACEBOOK");
			if (string.IsNullOrEmpty(path) || !File.Exists(path)) return null;
			return MiniJSON.Json.Deserialize(File.ReadAllText(path)) as IDictionary;
		}
	}
#pragma warning restore 67

	public static class FacebookAndroid
	{
		public static void init()
		{
			loginWithReadPermissions(new string[0]);
		}

		public static void loginWithReadPermissions(string[] permissions)
		{
			if (FacebookManager.account() != null) FacebookManager.raiseSessionOpened();
			else FacebookManager.raiseLoginFailed(FacebookManager.signedOut);
		}

		/// <summary>
		/// Permissions and audience are ignored; only the account file decides whether
		/// reauthorization succeeds.
		/// </summary>
		public static void reauthorizeWithPublishPermissions(string[] permissions, FacebookSessionDefaultAudience defaultAudience)
		{
			if (FacebookManager.account() != null) FacebookManager.raiseReauthorizationSucceeded();
			else FacebookManager.raiseReauthorizationFailed(FacebookManager.signedOut);
		}

		public static void showDialog(string dialogType, Dictionary<string, string> parameters)
		{
			StringBuilder sb = new StringBuilder("[facebook] dialog " + dialogType);
			if (parameters != null)
			{
				foreach (KeyValuePair<string, string> p in parameters) sb.Append(" " + p.Key + "=\"" + p.Value + "\"");
			}
			Debug.Log(sb.ToString());
			IDictionary acc = FacebookManager.account();
			// No dialog is shown; it completes with the account file's string stored under the
			// dialog type.
			string url = acc != null && acc.Contains(dialogType) ? acc[dialogType] as string : null;
			if (url != null) FacebookManager.raiseDialogCompleted(url);
			else FacebookManager.raiseDialogFailed(acc == null ? FacebookManager.signedOut : "the dialog " + dialogType + " was not completed");
		}
	}

	public class Facebook
	{
		static Facebook mInstance;

		public static Facebook instance
		{
			get
			{
				if (mInstance == null) mInstance = new Facebook();
				return mInstance;
			}
		}

		public void graphRequest(string path, Action<string, object> completionHandler)
		{
			IDictionary acc = FacebookManager.account();
			// The answer comes at once from the account file, not from a Graph API request. It is
			// keyed by the path without its query or leading slash, so "/me/scores?x=1" gives
			// "me/scores".
			string key = path.Split('?')[0].TrimStart('/');
			string error = null;
			object answer = null;
			if (acc == null) error = FacebookManager.signedOut;
			else if (!acc.Contains(key)) error = "no graph answer for " + key;
			else answer = acc[key];
			if (completionHandler != null) completionHandler(error, answer);
		}

		public void getAppAccessToken(string appId, string appSecret, Action<string> completionHandler)
		{
			// appId and appSecret are ignored; any account file yields the same fixed token.
			string token = FacebookManager.account() != null ? "stand-in-token" : null;
			if (completionHandler != null) completionHandler(token);
		}

		public void postScore(string userId, int score, Action<bool> completionHandler)
		{
			Debug.Log("[facebook] post score " + score + " for " + userId);
			bool signedIn = FacebookManager.account() != null;
			// The score is sent nowhere; true only means an account file exists.
			if (completionHandler != null) completionHandler(signedIn);
		}

		public void postMessageWithLink(string message, string link, string linkName, Action<string, object> completionHandler)
		{
			Debug.Log("[facebook] post message \"" + message.Replace("\n", "\\n") + "\" with link " + link + " (" + linkName + ")");
			string error = FacebookManager.account() != null ? null : FacebookManager.signedOut;
			if (completionHandler != null) completionHandler(error, null);
		}
	}
}
