/*
 * Runs at startup while an intro sound plays. It loads saved settings from PlayerPrefs into
 * GUISettingss, counts the run and picks a language. It then checks a stored email and key code
 * against GUIAbout.generatePassword and, when they match, posts the key to a server and reads back
 * which machine the key is bound to. The coroutine InitializeGame sets messageString for OnGUI and
 * ends by setting allchecks. Update waits for allchecks, LanguageManager.allDone and the end of
 * the sound before loading "About" or "Game", and a 15-second fallback in Update forces that scene
 * change using only the local key check.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlayIntroSound : MonoBehaviour {

	public GUIStyle CustomText;
	string messageString = string.Empty;
	public GUISkin skinrest;
	string theresult;
	
	/// <summary>
	/// These start as the local values and, for Free builds, are overwritten by text fetched from
	/// the server; OnGUI compares publmayorversion with mayorversion.
	/// </summary>
	public static string publishedversion;
	public static string mayorversion;
	public static string publmayorversion;
	/// <summary>
	/// Set true only when InitializeGame finishes or takes the Unlocked shortcut; Update loads the
	/// next scene only after it is set.
	/// </summary>
	public static bool allchecks;
	
	public static string gameversion = "4.1.0.0";
	public static string gameNameKEY = "Blast";
	public static string gameNameURL = "Blast";
	public static string gameNameZIP = "Blast";
	public static string theemail = string.Empty;
	public static string thecode = string.Empty;
	
	public AppStore appStore;
	public static bool mobile;
	
	void Awake()
	{
		// AppStore values 1 through 5 set GUIAbout.unibill; 0, and 6 or higher, clear it.
		if((int)appStore > 0 && (int)appStore < 6){ GUIAbout.unibill = true; }else{ GUIAbout.unibill = false; }
		GUIAbout.appStore = appStore;
	}
	
	void Start () 
	{
		// When mobile is true, the machine list checked against server replies is a one-element
		// array instead of the MacFinder result.
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android){ mobile = true; }
		
		// These are reset each time the scene starts, before the coroutine copies them into the
		// published fields.
		gameversion = "4.1.0.0";
		mayorversion = "11";
		allchecks = false;
		GUISettingss.gamePad = InputManager.SetPad();
		StartCoroutine(InitializeGame());
	}
	
	IEnumerator InitializeGame()
	{
		// Update treats the end of this sound as one of the conditions for leaving the scene.
		if(!GetComponent<AudioSource>().isPlaying){ GetComponent<AudioSource>().Play(); }
		publishedversion = gameversion;
		publmayorversion = mayorversion;
		GUIAbout.coincharged = false;
		theemail = string.Empty;
		thecode = string.Empty;
	
		GUISettingss.volumeFX = PlayerPrefs.GetFloat("VolumeFX", 1);
		GUISettingss.volumeBG = PlayerPrefs.GetFloat("VolumeBG", 0.5f);
		GUISettingss.selectionLevel = PlayerPrefs.GetInt("Level", 0);
		GUISettingss.fighterColor = PlayerPrefs.GetInt("FighterColor", 0);
		// Booleans are stored as ints where 1 means true; ShowInstructions and ShowCursor default
		// to on, the others to off.
		GUISettingss.showInstructions = (PlayerPrefs.GetInt("ShowInstructions", 1) == 1) ? true : false;
		GUISettingss.relaxMode = (PlayerPrefs.GetInt("RelaxMode", 0) == 1) ? true : false;
		GUISettingss.username = PlayerPrefs.GetString("Username", "Username");
		GUISettingss.mouseControl = (PlayerPrefs.GetInt("MouseControl", 0) == 1) ? true : false;
		GUISettingss.isRotationEnabled = (PlayerPrefs.GetInt("TiltedMove", 0) == 1) ? true : false;
		GUISettingss.showtheCursor = (PlayerPrefs.GetInt("ShowCursor", 1) == 1) ? true : false;
		GUISettingss.enableAutoFire = (PlayerPrefs.GetInt("AutoFire", 0) == 1) ? true : false;
		
		// The run counter is read, incremented and written back at once, so the first launch
		// stores 1.
		Analytiks.runs = PlayerPrefs.GetInt("Runs", 0);
		Analytiks.runs += 1;
		PlayerPrefs.SetInt("Runs", Analytiks.runs);
		Analytiks.totalsessions = PlayerPrefs.GetInt("TotalSessions", 0);
		
		// The default language index is 0, or 5 for TresDm, and is replaced by the index in
		// LanguageManager.langNames whose name equals the system language; a saved "Language"
		// value wins over both. For example, if "French" sat at index 3, a French system would
		// give def 3 unless a preference exists.
		int def = 0;
		if(appStore == AppStore.TresDm){ def = 5; }
		string langname = Application.systemLanguage.ToString();
		for(int i=0; i<LanguageManager.langNames.Length; i++){ if(LanguageManager.langNames[i] == langname){ def = i; } }
		GUISettingss.defaultLanguage = PlayerPrefs.GetInt("Language", def);
		StartCoroutine(LanguageManager.LoadLanguage(GUISettingss.defaultLanguage));
		
		// Newline-separated language,version pairs; a stored value shorter than 50 characters is
		// replaced by this default.
		string vers = "Arabic,1\nChinese,1\nEnglish,1\nFrench,1\nGerman,1\nHindi,1\nItalian,1\nJapanese,1\nKorean,1\nPortuguese,1\nRussian,1\nSpanish,1";
		GUISettingss.langsVersions = PlayerPrefs.GetString("LangVersions", vers);
		if(GUISettingss.langsVersions.Length < 50){ GUISettingss.langsVersions = vers; }
		if(GUISettingss.langsVersions == null){ GUISettingss.langsVersions = vers; }
		
		// Unlocked builds skip the key checks and the version download, and mark the checks done
		// at once.
		if(appStore == AppStore.Unlocked)
		{ 
			GUIAbout.unlocked = true;
			allchecks = true;
			yield break; 
		}

		theemail = PlayerPrefs.GetString("Email", string.Empty);
		thecode = PlayerPrefs.GetString("KeyCode", string.Empty);

		// Waits one second multiplied by Time.timeScale before any network request.
		yield return new WaitForSeconds(1 * Time.timeScale);

		// An email of six characters or fewer skips every server check and leaves the game locked.
		if(theemail.Length > 6)
		{
			// Three key kinds are tried in order: Subscription, then PayPerPlay, then a per-game
			// key built from gameNameKEY. The first whose generated password equals the stored
			// code decides which server address is asked.
			string thepass = GUIAbout.generatePassword(theemail, "Subscription");
			WWW hs_post = null;
			string[] rdat = null;
			string expiration = null;
			string state2 = null;
			string machines2 = null;
			string[] machines = null;
			
			// The server reply is upper-cased and matched against these identifiers.
			if(mobile){ machines = new string[1]; }else{ machines = MacFinder.GetMacAddress(); }
			
			if(thepass == thecode)
			{
				WWWForm form = new WWWForm();
				form.AddField("id", "null"); 
				form.AddField("Key", thecode);
				hs_post = new WWW(GUIAbout.thesaddress, form);
				
				yield return hs_post;
				if(string.IsNullOrEmpty(hs_post.error))
				{
					theresult = hs_post.text;
					if(theresult != null && theresult != string.Empty)
					{
						// Parsing removes "<br" and splits on '>', giving the bound machine in
						// field 1, expiration in field 2 and state in field 3. For example,
						// "x<br>ABC<br>E<br>VALID" becomes "x>ABC>E>VALID" and then
						// ["x","ABC","E","VALID"].
						theresult = theresult.Replace("<br", string.Empty);
						rdat = theresult.Split('>');
						theresult = rdat[1];
						expiration = rdat[2];
						state2 = rdat[3];
					}
				}
				else{ theresult = "Error"; }
				
				// A second request, after a two-second scaled wait, is made only when theresult is
				// still null after the first attempt.
				if(theresult == null)
				{
					hs_post = new WWW(GUIAbout.thesaddress, form);
					yield return new WaitForSeconds(2 * Time.timeScale);
					
					yield return hs_post;
					if(string.IsNullOrEmpty(hs_post.error))
					{
						theresult = hs_post.text;
						if(theresult != null && theresult != string.Empty)
						{
							theresult = theresult.Replace("<br", string.Empty);
							rdat = theresult.Split('>');
							theresult = rdat[1];
							expiration = rdat[2];
							state2 = rdat[3];
						}
					}
					else{ theresult = "Error"; }
				}

				
				// An empty reply means not registered and "Error" means the request failed. Only a
				// reply naming one of these machines or SystemInfo.deviceUniqueIdentifier lets
				// state2 choose between the expired message and unlocking.
				if(theresult == string.Empty){ messageString = LanguageManager.GetText("IntroNotRegistered"); }
				if(theresult == "Error"){ messageString = LanguageManager.GetText("IntroValidate"); }
				if(Containss(machines, theresult.ToUpper()) || theresult == SystemInfo.deviceUniqueIdentifier)
				if(state2 == "EXPIRED"){ messageString = LanguageManager.GetText("IntroExpired"); }
				if(Containss(machines, theresult.ToUpper()) || theresult == SystemInfo.deviceUniqueIdentifier)
				if(state2 == "VALID")
				{
					GUIAbout.unlocked = true;
					GUIAbout.expiration = expiration;
				}
				// A reply naming some other machine shows the IntroComputer message; "Unassigned"
				// shows no message here and leaves the game locked.
				if(theresult != null && theresult != "Error" && !Containss(machines, theresult.ToUpper()) && theresult != SystemInfo.deviceUniqueIdentifier && theresult != string.Empty && theresult != "Unassigned")
				{
					messageString = LanguageManager.GetText("IntroComputer");
				}
				Debug.Log("Subscription Unlocked: " + GUIAbout.unlocked);
			}
			else
			{
				// Coins are cleared first, so any pay-per-play check that does not match leaves
				// zero.
				GUIAbout.koins = 0;
				string thepass2 = GUIAbout.generatePassword(theemail, "PayPerPlay");
				int koins2 = 0;
				if(thepass2 == thecode)
				{
					WWWForm form = new WWWForm();
					form.AddField("id", "null"); 
					form.AddField("Key", thecode);
					hs_post = new WWW(GUIAbout.thepaddress, form);
					
					yield return hs_post;
					if(string.IsNullOrEmpty(hs_post.error))
					{
						theresult = hs_post.text;
						if(theresult != null && theresult != string.Empty)
						{
							theresult = theresult.Replace("<br", string.Empty);
							rdat = theresult.Split('>');
							theresult = rdat[1];
							// Field 2 of a pay-per-play reply is parsed as the coin count.
							koins2 = int.Parse(rdat[2]);
						}
					}
					else{ theresult = "Error"; }
					if(theresult == null)
					{
						hs_post = new WWW(GUIAbout.thepaddress, form);
						yield return new WaitForSeconds(2 * Time.timeScale);
						
						yield return hs_post;
						if(string.IsNullOrEmpty(hs_post.error))
						{
							theresult = hs_post.text;
							if(theresult != null && theresult != string.Empty)
							{
								theresult = theresult.Replace("<br", string.Empty);
								rdat = theresult.Split('>');
								theresult = rdat[1];
								koins2 = int.Parse(rdat[2]);
							}
						}
						else{ theresult = "Error"; }
					}
					
					if(theresult == string.Empty){ messageString = LanguageManager.GetText("IntroNotRegistered"); }
					if(theresult == "Error"){ messageString = LanguageManager.GetText("IntroCoinsValidate"); }
					if(Containss(machines, theresult.ToUpper()) || theresult == SystemInfo.deviceUniqueIdentifier)
					{
						GUIAbout.koins = koins2;
						// A matching machine with fewer than one coin shows the finished message
						// and keeps koins at 0.
						if(koins2 < 1)
						{ 
							messageString = LanguageManager.GetText("IntroCoinsFinished");
							GUIAbout.koins = 0;
						}
					}
					if(theresult != null && theresult != "Error" && !Containss(machines, theresult.ToUpper()) && theresult != SystemInfo.deviceUniqueIdentifier && theresult != string.Empty && theresult != "Unassigned")
					{
						messageString = LanguageManager.GetText("IntroComputer");
					}
					Debug.Log("Koins Unlocked: " + GUIAbout.koins);
				}
				else
				{
					// thepass is reused to hold the per-game key.
					thepass = GUIAbout.generatePassword(theemail, gameNameKEY);
					if(thepass != thecode)
					{ 
						GUIAbout.unlocked = false;
						if(!GUIAbout.unibill)
						messageString = LanguageManager.GetText("IntroEmailKeyCode");
					}
					
					else if(Application.platform == RuntimePlatform.OSXDashboardPlayer)
					{
						// Dashboard builds unlock without a server check once the key matches.
						GUIAbout.unlocked = true;
					}
					
					else
					{
						WWWForm form = new WWWForm();
						form.AddField("id", "null");
						form.AddField("Game", gameNameKEY);
						form.AddField("Key", thecode);
						hs_post = new WWW(GUIAbout.themaddress, form);
						
						yield return hs_post;
						// The per-game reply is used as raw text, with no splitting, and compared
						// directly with the machine identifiers.
						if(string.IsNullOrEmpty(hs_post.error)){ theresult = hs_post.text; }else{ theresult = "Error"; }
						if(theresult == null)
						{
							hs_post = new WWW(GUIAbout.themaddress, form);
							yield return new WaitForSeconds(2 * Time.timeScale);
							
							yield return hs_post;
							if(string.IsNullOrEmpty(hs_post.error)){ theresult = hs_post.text; }else{ theresult = "Error"; }
						}
					
						if(theresult == string.Empty){ messageString = LanguageManager.GetText("IntroNotRegistered"); GUIAbout.unlocked = false;}
						// On this path a failed request unlocks the game, whereas the other two
						// paths only show a message.
						if(theresult == "Error"){ GUIAbout.unlocked = true; }
						if(Containss(machines, theresult.ToUpper()) || theresult == SystemInfo.deviceUniqueIdentifier){ GUIAbout.unlocked = true; }
						if(theresult != null && theresult != "Error" && !Containss(machines, theresult.ToUpper()) && theresult != SystemInfo.deviceUniqueIdentifier && theresult != string.Empty && theresult != "Unassigned")
						{
							messageString = LanguageManager.GetText("IntroComputer");
							GUIAbout.unlocked = false;
						}
					}
				}
			}
		}
		else
		{
			GUIAbout.unlocked = false;
		}
		
		// Free builds fetch the published version strings. On a request error the local values
		// copied earlier remain, so OnGUI shows no download button.
		if(appStore == AppStore.Free)
		{
			WWW hs_post2 = new WWW("http://www.quabetix.example/" + gameNameURL + "/downloads/version.txt");
            yield return hs_post2;

            if (string.IsNullOrEmpty(hs_post2.error))
			{
				publishedversion = hs_post2.text;
			}
			
			hs_post2 = new WWW("http://www.quabetix.example/" + gameNameURL + "/downloads/mayorversion.txt");
            yield return hs_post2;

            if (string.IsNullOrEmpty(hs_post2.error))
			{
				publmayorversion = hs_post2.text;
			}
		}
		
		allchecks = true;
		yield return null;
	}

	void OnGUI()
	{
		// Below GUISettingss.widthLimit the GUI is scaled down uniformly, and layout uses a
		// virtual size that is widthLimit wide with the screen's aspect ratio. For example, with a
		// limit of 1024 and an 800x600 screen, the scale is 0.78125 and heisc = 1024*600/800 =
		// 768.
		int widsc = Screen.width;
		int heisc = Screen.height;
		
		if(Screen.width < GUISettingss.widthLimit)
		{
			GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.AngleAxis (0, new Vector3(0, 1, 0)), 
				new Vector3 ((1.0f*Screen.width) / GUISettingss.widthLimit, (1.0f*Screen.width) / GUISettingss.widthLimit, 1));
			
			widsc = GUISettingss.widthLimit;
			heisc = GUISettingss.widthLimit * Screen.height / Screen.width;
		}
		
		GUI.skin = skinrest;
		GUI.skin.label.alignment = TextAnchor.UpperCenter;
		GUI.Label(new Rect(widsc / 2 - 200, heisc * 0.1f, 400, 50), messageString);
		
		// The button appears only in Free builds when the fetched major version differs from the
		// local one; each desktop platform opens its own zip.
		if(appStore == AppStore.Free)
		if(publmayorversion != mayorversion)
		if(GUI.Button(new Rect(widsc / 2 - 130, heisc - 80, 260, 60), LanguageManager.GetText("Download New Version")))
		{
			if(Application.platform == RuntimePlatform.OSXPlayer)
			Application.OpenURL("http://www.quabetix.example/" + gameNameURL + "/downloads/MacOSX/" + gameNameZIP + ".zip");
			if(Application.platform == RuntimePlatform.WindowsPlayer)
			Application.OpenURL("http://www.quabetix.example/" + gameNameURL + "/downloads/Windows/" + gameNameZIP + ".zip");
			if(Application.platform == RuntimePlatform.LinuxPlayer)
			Boo.Lang.Builtins.shell("xdg-open", "http://www.quabetix.example/" + gameNameURL + "/downloads/Linux/" + gameNameZIP + ".zip");
		}
		// Alignment is restored because the shared skin's label style was changed above.
		GUI.skin.label.alignment = TextAnchor.UpperLeft;
	}

	void Update()
	{
		// The game scene loads unless the store is TresDm and the game is still locked, in which
		// case the About scene loads.
		if(!GetComponent<AudioSource>().isPlaying && allchecks && LanguageManager.allDone)
		{
			if(appStore == AppStore.TresDm && !GUIAbout.unlocked)
			{
				Application.LoadLevel("About");
			}
			else
			{
				Application.LoadLevel("Game");
			}
		}
		
		// Time.time counts from application start. Past 15 seconds times timeScale, the unlock
		// state is recomputed from the per-game key alone, and a scene loads whether or not
		// allchecks is set.
		if(Time.time > 15*Time.timeScale)
		{
			GUIAbout.unlocked = false;
			if(theemail.Length > 6)
			{
				string thepass = GUIAbout.generatePassword(theemail, gameNameKEY);
				if(thepass == thecode)
				{ 
					GUIAbout.unlocked = true; 
				}
			}
			else
			{ 
				GUIAbout.unlocked = false; 
			}
			
			if(appStore == AppStore.TresDm && !GUIAbout.unlocked)
			{
				Application.LoadLevel("About");
			}
			else
			{
				Application.LoadLevel("Game");
			}
		}
	}

	/// <summary>
	/// A linear search that returns true when any element equals palabra under string equality.
	/// </summary>
	bool Containss(string[] arreglo, string palabra) 
	{ 
		bool si = false;
		
		for(int i = 0; i<arreglo.Length; i++)
		{
			if(arreglo[i] == palabra){ si = true; }
		}
		
		return si;
	}
}
