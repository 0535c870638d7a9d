// Stand-in for the Prime31 Etcetera Android plugin and Prime31.Utils: dialogs are printed; the host answers alerts.
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Prime31
{
	public static class EtceteraAndroid
	{
		/// <summary>
		/// Logs only, whereas the plugin shows a native progress dialog.
		/// </summary>
		public static void showProgressDialog(string title, string message)
		{
			Debug.Log("[dialog] progress \"" + title + "\": " + message);
		}

		public static void hideProgressDialog()
		{
			Debug.Log("[dialog] progress hidden");
		}

		/// <summary>
		/// Only logs the text: no dialog opens, and no button event follows until the host calls
		/// answerAlert, whereas the plugin shows a native Android alert.
		/// </summary>
		public static void showAlert(string title, string message, string positiveButton, string negativeButton)
		{
			Debug.Log("[dialog] alert \"" + title + "\": " + message + " [" + positiveButton + "] [" + negativeButton + "]");
		}

		/// Host helper: the player presses the named button of the open alert.
		public static void answerAlert(string button)
		{
			EtceteraAndroidManager.raiseAlertButtonClicked(button);
		}
	}

	public static class EtceteraAndroidManager
	{
		public static event Action<string> alertButtonClickedEvent;

		internal static void raiseAlertButtonClicked(string button)
		{
			if (alertButtonClickedEvent != null) alertButtonClickedEvent(button);
		}
	}

	public static class Utils
	{
		/// Prints dictionaries and lists as indented JSON-like text, anything else by ToString.
		public static void logObject(object obj)
		{
			if (obj is IDictionary || obj is IList)
			{
				StringBuilder sb = new StringBuilder();
				write(sb, obj, "");
				Debug.Log(sb.ToString());
			}
			else
			{
				Debug.Log(obj == null ? "null" : obj.ToString());
			}
		}

		static void write(StringBuilder sb, object obj, string indent)
		{
			string inner = indent + "  ";
			IDictionary dict = obj as IDictionary;
			IList list = obj as IList;
			if (dict != null)
			{
				sb.Append("{");
				bool first = true;
				foreach (DictionaryEntry e in dict)
				{
					sb.Append(first ? "\n" : ",\n").Append(inner).Append('"').Append(e.Key).Append("\": ");
					write(sb, e.Value, inner);
					first = false;
				}
				sb.Append(first ? "}" : "\n" + indent + "}");
			}
			else if (list != null)
			{
				sb.Append("[");
				for (int i = 0; i < list.Count; i++)
				{
					sb.Append(i == 0 ? "\n" : ",\n").Append(inner);
					write(sb, list[i], inner);
				}
				sb.Append(list.Count == 0 ? "]" : "\n" + indent + "]");
			}
			else if (obj == null) sb.Append("null");
			else if (obj is string) sb.Append('"').Append(obj).Append('"');
			else if (obj is bool) sb.Append((bool)obj ? "true" : "false");
			else if (obj is IFormattable) sb.Append(((IFormattable)obj).ToString(null, CultureInfo.InvariantCulture));
			else sb.Append(obj);
		}
	}
}
