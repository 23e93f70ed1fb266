/*
 * Shows a score screen with two tabs: a server list fetched over HTTP and a local top ten kept in
 * PlayerPrefs. Start merges the finished game's score into the ten stored local scores and starts
 * getScores, which splits the server reply into lines and builds three newline-separated column
 * strings that OnGUI draws in a scroll view. When the score beats the lowest listed server score,
 * OnGUI offers a name field whose Post button runs postScore: one request checks the name, a
 * second sends the hashed score, then the list is fetched again. Update scrolls the list by touch
 * only on Android and iOS.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class GUIScores: MonoBehaviour{

	private string secretKey = "YOUR_SECRET_KEY";
	private string addScoreUrl = "http://www.scoreserver.example/Blast/addscore.php?"; 
	private string highscoreUrl = "http://www.scoreserver.example/Blast/display.php";
	private string addWinnerUrl = "http://www.scoreserver.example/Blast/addwinner.php?"; 
	private string validateUrl= "http://www.scoreserver.example/forum/validuser.php?";
	
	private string puntajes = "";
	
	private Vector2 scrollViewVector = Vector2.zero;
	/// <summary>
	/// Number of score lines in the last reply; it sizes the scroll content at 40 pixels per line
	/// plus 10.
	/// </summary>
	private int linecount = 3;
	
	public GUIStyle CustomTextBox;
	
	/// <summary>
	/// Score on the last line of the server list; a new score must exceed it, and it must be above
	/// zero, for the post box to appear.
	/// </summary>
	private int lastscore = 0;
	private int secondscore = 20;
	
	/// <summary>
	/// 0 shows the server list and 1 the local top ten; being static, the choice is shared across
	/// instances.
	/// </summary>
	static public int selectionList = 0;	
	private string[] ScoresList = {LanguageManager.GetText("Global"),LanguageManager.GetText("Local")};
	
	List<int> pscores;
	
	public GUISkin skinleft;
	public GUISkin skinright;
	public GUISkin skinrest;
	
	static public bool posted = false;
	static public int FinalScore;
	
	private string[] lines = {""};
	private string[] words = {""};
	private string errormsg = "";
	
	private string numberlist = "";
	private string playerlist = "";
	private string scorelist = "";
	
	/// <summary>
	/// Set every OnGUI frame: how far above screen center the list starts, and its visible height,
	/// which Update also uses to clamp scrolling.
	/// </summary>
	private int toplist;
	private int heightlist;
	
	
	private float textscroll = 0.0f;
	
	private bool mobile = false;
	
	
	public void Start () {
		if ((Application.platform == RuntimePlatform.Android) ||(Application.platform == RuntimePlatform.IPhonePlayer)) mobile = true;
		FinalScore = GUISettingss.score;
		StartCoroutine(getScores());
		
		pscores = new List<int>();
		
		pscores.Add(PlayerPrefs.GetInt("MyScore0", 0));
		pscores.Add(PlayerPrefs.GetInt("MyScore1", 0));
		pscores.Add(PlayerPrefs.GetInt("MyScore2", 0));
		pscores.Add(PlayerPrefs.GetInt("MyScore3", 0));
		pscores.Add(PlayerPrefs.GetInt("MyScore4", 0));		
		pscores.Add(PlayerPrefs.GetInt("MyScore5", 0));
		pscores.Add(PlayerPrefs.GetInt("MyScore6", 0));
		pscores.Add(PlayerPrefs.GetInt("MyScore7", 0));
		pscores.Add(PlayerPrefs.GetInt("MyScore8", 0));
		pscores.Add(PlayerPrefs.GetInt("MyScore9", 0));
		// Ascending sort puts the lowest of the ten at index 0, the slot a new score replaces;
		// missing keys read as 0. Example: stored 5 to 50 and FinalScore 12, so 5 becomes 12, the
		// list is re-sorted and written back, leaving the best in MyScore9.
		pscores.Sort();
		
		if (FinalScore>pscores[0] && GUISettingss.startNewGame == true){
		
			pscores[0] = FinalScore;
			pscores.Sort();
			PlayerPrefs.SetInt("MyScore0",pscores[0]);
			PlayerPrefs.SetInt("MyScore1",pscores[1]);
			PlayerPrefs.SetInt("MyScore2",pscores[2]);
			PlayerPrefs.SetInt("MyScore3",pscores[3]);
			PlayerPrefs.SetInt("MyScore4",pscores[4]);
			PlayerPrefs.SetInt("MyScore5",pscores[5]);
			PlayerPrefs.SetInt("MyScore6",pscores[6]);
			PlayerPrefs.SetInt("MyScore7",pscores[7]);
			PlayerPrefs.SetInt("MyScore8",pscores[8]);
			PlayerPrefs.SetInt("MyScore9",pscores[9]);
			}
	}

	public IEnumerator postScore(int score)
	{
		WWWForm form = new WWWForm();
		
		form.AddField("forum_user", GUISettingss.username);
		
		// The first request posts the name as forum_user; the reply "EXISTS" lets posting go on,
		// while "CLEAR" leads to the register message below.
		WWW valid = new WWW(validateUrl, form);
		
		yield return valid;
		
		if (string.IsNullOrEmpty(valid.error) && valid.text =="EXISTS") {
		
			
			// The hash covers the same name and score sent in the query, followed by secretKey;
			// only the name needs URL escaping.
			string hash = Md5.Md5Sum(GUISettingss.username + score + secretKey);
	        string highscore_url = addScoreUrl + "name=" + WWW.EscapeURL(GUISettingss.username) + "&score=" + score + "&hash=" + hash;
			
			WWW hs_post = new WWW(highscore_url);
        	yield return hs_post;
    	
			if (!string.IsNullOrEmpty(hs_post.error)) {
			
			
				errormsg = LanguageManager.GetText("ScoresInternetToPost");
				}
			else {
				
				posted = true;
				PlayerPrefs.SetString("Username", GUISettingss.username);
				// After a one-second pause the list is reloaded; posted is already true, so the
				// post box is gone.
				yield return new WaitForSeconds(1);
    			StartCoroutine(getScores());
				}
			}
			
			else{
				// A network error and a "CLEAR" reply each set a message; any other reply leaves
				// errormsg as it was.
				if (!string.IsNullOrEmpty(valid.error)) {
				
			
					errormsg = LanguageManager.GetText("ScoresInternetToPost");
					}
				if (valid.text == "CLEAR"){
				
				
				errormsg = LanguageManager.GetText("ScoresRegister");
				}
		}
		
	}
	
	public IEnumerator postWinner(object email, string name, object score)
	{
			// Uses the same hash scheme as postScore; the reply is awaited but not inspected.
			string hash = Md5.Md5Sum(name + score + secretKey);
	        string winscore_url = addWinnerUrl + "email=" +  email + "&name=" + WWW.EscapeURL(name) + "&score=" + score + "&hash=" + hash;
			WWW hs_post = new WWW(winscore_url);
        	yield return hs_post;
		
	}

	public IEnumerator getScores()
	{
			// errormsg doubles as the status line drawn at the bottom of the screen.
			errormsg = LanguageManager.GetText("LoadingScores");
	        WWW hs_get = new WWW(highscoreUrl);
	        yield return hs_get;
    	
	        if (!string.IsNullOrEmpty(hs_get.error)) {
	        
	        
				errormsg = LanguageManager.GetText("ScoresInternetToGet");
				}
			else {
			
			
	        puntajes = hs_get.text;
			// Each line is rank, name words, score, and the reply ends with a newline, so the
			// split leaves a trailing empty entry that linecount excludes. Example: "1 Ann Lee
			// 1200\n2 Bob 900\n" gives linecount 2 and lastscore 900.
			lines = puntajes.Split("\n"[0]);
			
			linecount = lines.Length - 1;
			
			
			var words = lines[linecount-1].Split(" "[0]); 
			var last_word_index = words.Length-1;
			
			lastscore = int.Parse(words[last_word_index]);
			
			if (lines.Length > 9) secondscore = int.Parse((lines[9].Split(" "[0]))[(lines[9].Split(" "[0])).Length - 1]);
			
			if (lines.Length > 1) {
			
				errormsg = "";
				numberlist = "";
				playerlist = "";
				scorelist = "";
				
				for (var i=0; i<((lines.Length)-1); i++){
					words = lines[i].Split(" "[0]);
					numberlist = numberlist + "\n\n" + words[0];
					// Takes the text between rank and score: for "2 Bob 900", Substring(1, 9-3-1)
					// is " Bob "; the next line trims the trailing space.
					playerlist = playerlist + "\n\n" + lines[i].Substring(words[0].Length,lines[i].Length-words[words.Length-1].Length-words[0].Length);
					playerlist = playerlist.Substring(0,playerlist.Length-1);
			
					// The "n0" format adds group separators for the current culture, e.g. 1200
					// becomes "1,200".
					scorelist = scorelist + "\n\n" + string.Format ("{0:n0}", int.Parse(words[words.Length-1]));
					}
				// Each entry was prefixed with two newlines for double spacing; dropping one
				// character leaves a single leading newline.
				numberlist = numberlist.Substring(1);
				playerlist = playerlist.Substring(1);
				scorelist = scorelist.Substring(1);
			
				}
			

			}
	        
	
	}
	 public void Update () {
		if (mobile) {
		
		for (var i=0;i<Input.touchCount;i++) {
			Touch iTouch = Input.touches[i];
			
			if (iTouch.phase == TouchPhase.Moved) {
				textscroll += iTouch.deltaPosition.y;
				// The upper bound is content height minus view height: 20 lines with a 463-pixel
				// view allow 810 - 463 = 347.
				if (textscroll > (linecount*40+10) - heightlist) textscroll = (linecount*40+10) - heightlist;
				if (textscroll < 0) textscroll = 0;
				}
			}
		scrollViewVector.y = textscroll;
		}
	 }
	
	public void OnGUI () {
		
			var width = Screen.width;
			var height = Screen.height;
			
			if (Screen.width < GUISettingss.widthLimit || mobile){
			// Scales the GUI so widthLimit virtual pixels span the screen, and width and height
			// become virtual sizes with the same aspect; with a limit of 800 on a 400x800 screen,
			// scale is 0.5 and the virtual size is 800x1600.
			GUI.matrix = Matrix4x4.TRS (new Vector3(0,0,0), Quaternion.AngleAxis (0,new Vector3(0,1,0)), new Vector3 (1.0f*Screen.width/GUISettingss.widthLimit, 1.0f*Screen.width/GUISettingss.widthLimit, 1));
				width = GUISettingss.widthLimit;
				height = GUISettingss.widthLimit*Screen.height/Screen.width;
			
				}
		
		GUI.skin = skinrest;
		GUI.skin.label.alignment = TextAnchor.UpperCenter;
		if (selectionList == 0) {
			// The same test as the post box: the title shows the player's score instead of the
			// list header, or nothing if the unlock check fails.
			if (!posted && FinalScore >0 && FinalScore>lastscore && lastscore>0  && GUISettingss.startNewGame == true) {
				if (GUIAbout.unlocked || GUIAbout.koins > 0){
					GUI.Label(new Rect(width/2 - 200,height/2 -260,400,40),LanguageManager.GetText("Your Score")+" "+FinalScore);
					}
				}
			else GUI.Label(new Rect(width/2 - 200,height/2 -260,400,40),LanguageManager.GetText("Top100Scores"));
			}
		else GUI.Label(new Rect(width/2 - 200,height/2 -180,400,40),LanguageManager.GetText("Top10Scores"));
		GUI.Label(new Rect(width/2 - 400,height-90,800,60),errormsg);	
	
		
		//Post Boxes
		GUI.skin.label.alignment = TextAnchor.UpperLeft;
		if (!posted && FinalScore >0 && FinalScore>lastscore && lastscore>0  && GUISettingss.startNewGame == true) {
			if (GUIAbout.unlocked || GUIAbout.koins > 0){
				GUI.skin.label.alignment = TextAnchor.UpperCenter;
				GUI.skin.verticalScrollbarThumb.fixedHeight = 40;
				GUI.Label(new Rect(width/2 - 300,height/2 -200,600,40),LanguageManager.GetText("ScoresEnterName"));
				GUI.skin.label.alignment = TextAnchor.UpperLeft;
				GUISettingss.username = GUI.TextField (new Rect (width/2-260, height/2-160, 260, 60), GUISettingss.username);
					// The name is cut to 25 characters each frame.
					if (GUISettingss.username.Length >25) GUISettingss.username = GUISettingss.username.Substring(0,25);
				// Post does nothing while the name is empty or still "Username".
				if (GUI.Button(new Rect(width/2 +10, height/2-160, 120, 60),LanguageManager.GetText("Post"))) 
					if (GUISettingss.username != "Username" && GUISettingss.username != "")StartCoroutine(postScore(FinalScore));
				
				if (GUI.Button(new Rect(width/2 + 140, height/2-160, 120, 60),LanguageManager.GetText("Register"))) 
					Application.OpenURL("http://www.scoreserver.example/Forums/register.html");
				// With the post box shown, the list starts 80 above center and is 300 tall;
				// otherwise it starts 220 above and is 463 tall.
				toplist = 80;
				heightlist = 300;
				}
			else{
				toplist = 220;
				heightlist = 463;
				GUI.skin.verticalScrollbarThumb.fixedHeight = 0;
				}
			}
		else{
				toplist = 220;
				heightlist = 463;
				GUI.skin.verticalScrollbarThumb.fixedHeight = 0;
				}
		//HighScores Text
		if (selectionList == 0) {
			
			
			// Content height matches the clamp in Update, although the labels inside are drawn 47
			// pixels per line.
			scrollViewVector = GUI.BeginScrollView (new Rect (width/2-240, height/2 - toplist, 480, heightlist), scrollViewVector, new Rect (0, 0, 400, linecount*40+10)); 
			
			GUI.Label(new Rect(0, 0, 400, linecount*47), numberlist);
			GUI.Label(new Rect(40, 0, 260, linecount*47), playerlist);	
			GUI.skin.label.alignment = TextAnchor.UpperRight;		
			// Right alignment in a 398-wide label lines the scores up at the right edge while
			// ranks stay left.
			GUI.Label(new Rect(0, 0,398, linecount*47), scorelist);	
			GUI.skin.label.alignment = TextAnchor.UpperLeft;
			GUI.EndScrollView();
			}
		else {
			 var temp = "                 ";
			 int tempint;
			 tempint = 360 ;
			 // The local tab lists pscores from index 9 down, 30 pixels apart, padding with two
			 // spaces less per digit: a 4-digit score gets 14 - 8 = 6 spaces.
			 GUI.Label(new Rect(width/2-60, height/2 -480 + tempint,400,40), "1.        " + temp.Substring(1,14-pscores[9].ToString().Length * 2) + pscores[9]);
		 GUI.Label(new Rect(width/2-60, height/2 -450 + tempint,400,40), "2.        " + temp.Substring(1,14-pscores[8].ToString().Length * 2) + pscores[8]);	
	 GUI.Label(new Rect(width/2-60, height/2 -420 + tempint,400,40), "3.        " + temp.Substring(1,14-pscores[7].ToString().Length * 2) + pscores[7]);	
 GUI.Label(new Rect(width/2-60, height/2 -390 + tempint,400,40), "4.        " + temp.Substring(1,14-pscores[6].ToString().Length * 2) + pscores[6]);	
 GUI.Label(new Rect(width/2-60, height/2 -360 + tempint,400,40), "5.        " + temp.Substring(1,14-pscores[5].ToString().Length * 2) + pscores[5]);	
 GUI.Label(new Rect(width/2-60, height/2 -330 + tempint,400,40), "6.        " + temp.Substring(1,14-pscores[4].ToString().Length * 2) + pscores[4]);	
 GUI.Label(new Rect(width/2-60, height/2 -300 + tempint,400,40), "7.        " + temp.Substring(1,14-pscores[3].ToString().Length * 2) + pscores[3]);	
 GUI.Label(new Rect(width/2-60, height/2 -270 + tempint,400,40), "8.        " + temp.Substring(1,14-pscores[2].ToString().Length * 2) + pscores[2]);	
 GUI.Label(new Rect(width/2-60, height/2 -240 + tempint,400,40), "9.        " + temp.Substring(1,14-pscores[1].ToString().Length * 2) + pscores[1]);	
GUI.Label(new Rect(width/2-60, height/2 -210 + tempint,400,40), "10.       " + temp.Substring(1,13-pscores[0].ToString().Length * 2) + pscores[0]);	
			}
		
		//Selection Grid
		GUI.skin = skinleft;
		// Two one-button grids act as tabs. The right grid gets selectionList - 1, so when 1 it
		// shows selected and returns 0, giving 1; when 0 it gets -1 and returns -1 unless clicked,
		// giving 0.
		selectionList = GUI.SelectionGrid (new Rect (width/2-120, height-60, 120, 60), selectionList, new string[]{ScoresList[0]}, 1);
		GUI.skin = skinright;
		selectionList = 1+GUI.SelectionGrid (new Rect (width/2, height-60,120, 60), selectionList-1, new string[]{ScoresList[1]}, 1);
		
			
		


	}
		public void Main () {
	}
	
	}
