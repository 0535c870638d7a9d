/*
 * Starts a coroutine that requests a friend list with scores from a Graph API URL. It waits up to
 * about ten seconds of frame time, then parses the JSON reply and logs each friend's first name
 * with their first score entry.
 */
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
public class FaceBookResponceTest : MonoBehaviour
{
private List<FacebookUser>facebookFriends = new List<FacebookUser>();

	void Start () 
	{	
		StartCoroutine("Request");
	}
IEnumerator Request()
	{
		var testUrl ="https://graph.facebook.com/me/friends?fields=id,picture,first_name,scores.fields(score)&access_token=YOUR_ACCESS_TOKEN";
		WWW www = new WWW(testUrl);
		float elapsedTime = 0.0f;
		
		while(!www.isDone)
		{
			elapsedTime += Time.deltaTime;
			
			// The timeout adds up frame deltaTime, so ten seconds of frames end the wait, and the
			// check below then treats the unfinished request as a failure.
			if(elapsedTime >= 10.0f)
				break;
			
			yield return null;
		}
		
		if(!www.isDone || !string.IsNullOrEmpty(www.error))
		{
			Debug.LogError(string.Format("Fail Whale!\n{0}", www.error));
			yield break;
		}
		var response = www.text;
			var obj = Json.Deserialize(response) as IDictionary;
			var allData =  obj["data"] as IList;
			
			foreach(IDictionary data in allData)
			{
			if(data.Contains("scores"))
			{
				var scores = data["scores"] as IDictionary;
				var scoreData =scores["data"] as IList;
				// Only the first element of the friend's scores list is read.
				var score = scoreData[0] as IDictionary;
				var picSearch= data["picture"] as IDictionary;
				var picData = picSearch["data"] as IDictionary;				
				Prime31.Utils.logObject(data["first_name"].ToString() +" : " + score["score"].ToString());
			}
			}
	
	}
}
