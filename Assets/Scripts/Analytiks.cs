using UnityEngine;
using System.Collections;

[System.Serializable]
public class Analytiks
{
	public static int runs = 0;
	public static int session = 0;
	public static int totalsessions = 0;
	public static string address = "http://www.quabetix.example/Blast/analytics.php";

	// Posts an event with the game, its version and the counters; a failed post is ignored.
	public static IEnumerator LogEvent(string eventName)
	{
		// The total is saved before posting, so the stored count is kept even when the request
		// fails.
		PlayerPrefs.SetInt("TotalSessions", totalsessions);
		WWWForm form = new WWWForm();
		form.AddField("game", PlayIntroSound.gameNameKEY);
		form.AddField("version", PlayIntroSound.gameversion);
		form.AddField("event", eventName);
		form.AddField("runs", runs);
		form.AddField("session", session);
		form.AddField("totalsessions", totalsessions);
		WWW post = new WWW(address, form);
		yield return post;
	}
}
