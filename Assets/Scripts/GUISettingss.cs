/*
 * Draws an options screen on every GUI pass and writes each choice straight into public static
 * fields, so the settings outlive this component and can be read without a reference to it. Start
 * decides whether the device is mobile and records the current language. OnGUI then lays out its
 * controls in a virtual space at least 1280 wide, edits difficulty, fighter colour, volumes and
 * toggles, and offers a download button when two version fields differ. It starts a language load
 * only on the frame the language choice changes.
 */
using UnityEngine;
using System;

[Serializable]
public class GUISettingss : MonoBehaviour
{
	public static Int32 score = 0;
	public static Boolean isFreezing = false;
	public static Boolean isNewLevel = false;
	public static Boolean mouseControl = false;
	public static Boolean isRotationEnabled = false;
	public static Boolean showtheCursor = false;
	public static Boolean enableAutoFire = false;
	public static Boolean isNewGamePressed = false;
	public static Boolean lite = false;
	/// <summary>
	/// Holds 0, 1 or 2 once a difficulty button is clicked; it starts at the default 0.
	/// </summary>
	public static Int32 selectionLevel;
	public RenderTexture rendTexture;
	public static Boolean relaxMode = false;
	public GUISkin skintop;
	public GUISkin skinmiddle;
	public GUISkin skinbottom;
	public GUISkin skinrest;
	
	public static Int32 fighterColor = 0;
	public static Int32 defaultLanguage = 0;
	public static String langsVersions;
	public GUISkin[] skinFlags;
	/// <summary>
	/// Language seen on the previous GUI pass, so a change is acted on only once.
	/// </summary>
	private int prevLang;

	public static float horLimit = 70f;
	public static float verLimit = 65f;
	
	public static Int32 lives = 4;
	public static Int32 comingLives = 4;
	public static Int32 level = 1;
	public static Int32 horSize = 10; 
	public static Int32 verSize = 4;
	public static Int32 MaxHorSize = 16;
	public static Int32 maxVerSize = 7;
	
	public static float volumeFX = 1.0f;
	public static float volumeBG = 0.5f;
	
	/// <summary>
	/// Virtual layout width that all rectangles below are designed for.
	/// </summary>
	public static int widthLimit = 1280;
	private int maxwidth, maxheight;

	public static Boolean startNewGame = true;
	public static Boolean showInstructions = true;
	public static String username = String.Empty;

	private Boolean isMobile;

	public static Boolean gamePad = false;

    // Use this for initialization
    public void Start()
    {
		// Marks Android and iPhone players as mobile, which forces scaling and picks the mobile
		// toggle layout.
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			isMobile = true;
		// Seeding from the current language keeps OnGUI from loading a language on its first pass.
		prevLang = defaultLanguage;
    }
    
    public void OnGUI()
    {
		maxwidth = Screen.width;
		maxheight = Screen.height;
		
		// Scales the whole GUI uniformly by Screen.width/1280 and derives a virtual height; e.g.
		// 960x540 gives scale 0.75, maxwidth 1280, maxheight 1280*540/960 = 720.
		if(Screen.width < widthLimit || isMobile)
		{
			GUI.matrix = Matrix4x4.TRS(Vector3.zero,Quaternion.AngleAxis(0, new Vector3(0, 1, 0)),new Vector3(1f*Screen.width/widthLimit,1f*Screen.width/widthLimit,1));
			maxwidth = widthLimit;
			maxheight = widthLimit * Screen.height / Screen.width;
		}
		
		// Shifts the central block of controls up by 60 virtual pixels.
		var offset = -60;
    	GUI.DrawTexture(new Rect(maxwidth/2-200,maxheight/2-80+offset,400,400),rendTexture);
    	GUI.skin = skinrest;
    	if(GUI.Button(new Rect(maxwidth/2 - 80,maxheight/2-120+offset, 160, 60),LanguageManager.GetText("Fighter")))
    	{
    		// Cycles through six colours, 0 to 5, then wraps to 0.
    		fighterColor ++;
    		if(fighterColor > 5)
				fighterColor = 0;
    	}
		
		GUI.skin = skinrest;
		GUI.Label(new Rect(maxwidth/2 - 400,maxheight/2-160+offset, 300, 40),LanguageManager.GetText("Difficulty"));
		GUI.skin = skintop;
		// Each one-button grid is handed the level minus its own offset, so only the matching
		// button gets index 0 and shows as selected. Unclicked grids return what they were given,
		// leaving the level unchanged; a click returns 0, which sets the level to that grid's
		// offset. For example, level 2 passes 2, 1 and 0, so only Advanced is highlighted.
		selectionLevel = GUI.SelectionGrid(new Rect(maxwidth/2 - 400,maxheight/2-120+offset, 160, 60),selectionLevel,new string[]{LanguageManager.GetText("Beginner")},1);
		GUI.skin = skinmiddle;
		selectionLevel = 1+GUI.SelectionGrid(new Rect(maxwidth/2 - 400,maxheight/2-60+offset, 160, 60),selectionLevel-1,new string[]{LanguageManager.GetText("Intermediate")},1);
		GUI.skin = skinbottom;
		selectionLevel = 2+GUI.SelectionGrid(new Rect(maxwidth/2 - 400,maxheight/2+0+offset, 160, 60),selectionLevel-2,new string[]{LanguageManager.GetText("Advanced")},1);
		
		GUI.skin = skinrest;
		GUI.Label(new Rect(maxwidth/2 - 400,maxheight/2+100+offset, 200, 40),LanguageManager.GetText("Sounds Volume"));
		// HorizontalSlider keeps both volumes within 0 to 1.
		volumeFX = GUI.HorizontalSlider	(new Rect(maxwidth/2 - 400,maxheight/2+140+offset, 160, 40),volumeFX, 0, 1);
		GUI.Label(new Rect(maxwidth/2 - 400,maxheight/2+200+offset, 200, 40),LanguageManager.GetText("Music Volume"));
		volumeBG = GUI.HorizontalSlider	(new Rect(maxwidth/2 - 400,maxheight/2+240+offset, 160, 40),volumeBG, 0, 1);

		GUI.skin = skinrest;
		// The mobile layout spaces its toggles 85 apart instead of 70, uses the Slide Control
		// label and has no cursor toggle.
		if(isMobile)
		{
			showInstructions = GUI.Toggle(new Rect(maxwidth/2+240,maxheight/2 - 120+offset, 300, 60),showInstructions,LanguageManager.GetText("Show Instructions"));
			relaxMode = GUI.Toggle(new Rect(maxwidth/2+240,maxheight/2 - 35+offset, 300, 60),relaxMode,LanguageManager.GetText("Relax Mode"));
			enableAutoFire = GUI.Toggle(new Rect(maxwidth/2+240,maxheight/2 + 50+offset, 300, 60),enableAutoFire,LanguageManager.GetText("Auto Fire"));
			isRotationEnabled = GUI.Toggle(new Rect(maxwidth/2+240,maxheight/2 + 135+offset, 300, 60),isRotationEnabled,LanguageManager.GetText("Tilted Moves"));
			mouseControl = GUI.Toggle(new Rect(maxwidth/2+240,maxheight/2 + 220+offset, 300, 60),mouseControl,LanguageManager.GetText("Slide Control"));
		}
		else
		{
			showInstructions = GUI.Toggle(new Rect(maxwidth/2+240,maxheight/2 - 120+offset, 300, 60),showInstructions,LanguageManager.GetText("Show Instructions"));
			relaxMode = GUI.Toggle(new Rect(maxwidth/2+240,maxheight/2 - 50+offset, 300, 60),relaxMode,LanguageManager.GetText("Relax Mode"));
			enableAutoFire = GUI.Toggle(new Rect(maxwidth/2+240,maxheight/2 + 20+offset, 300, 60),enableAutoFire,LanguageManager.GetText("Auto Fire"));
			isRotationEnabled = GUI.Toggle(new Rect(maxwidth/2+240,maxheight/2 + 90+offset, 300, 60),isRotationEnabled,LanguageManager.GetText("Tilted Moves"));
			mouseControl = GUI.Toggle(new Rect(maxwidth/2+240,maxheight/2 + 160+offset, 300, 60),mouseControl,LanguageManager.GetText("Mouse Control"));
			// The toggle shows Hide Cursor, so the stored flag is the inverse of its checked
			// state.
			showtheCursor = !GUI.Toggle(new Rect(maxwidth/2+240,maxheight/2 + 230+offset, 300, 60),!showtheCursor,LanguageManager.GetText("Hide Cursor"));
		}

        GUI.skin = skinrest;
        // Shown only when the two version fields differ and both other flags are false.
        if(PlayIntroSound.publmayorversion!=PlayIntroSound.mayorversion && !GUIAbout.unibill && !PlayIntroSound.mobile)
		{
			if(GUI.Button(new Rect(maxwidth/2 - 130,maxheight-140, 260, 60),LanguageManager.GetText("Download New Version")))
			{
                if(Application.platform == RuntimePlatform.OSXPlayer)
					Application.OpenURL("http://www.studio.example/Blast/downloads/MacOSX/Blast.zip");

                if(Application.platform == RuntimePlatform.WindowsPlayer)
					Application.OpenURL("http://www.studio.example/Blast/downloads/Windows/Blast.zip");

                // On Linux the link is opened by running xdg-open through a shell instead of
                // Application.OpenURL.
                if(Application.platform == RuntimePlatform.LinuxPlayer)
                    Boo.Lang.Builtins.shell("xdg-open", "http://www.studio.example/Blast/downloads/Linux/Blast.zip");
			}
		}

		// Twelve 60-wide flag buttons in a row use the same offset trick, giving languages 0 to
		// 11. skinFlags must hold at least 12 skins or indexing throws.
		GUI.skin = skinFlags[0];
        defaultLanguage = GUI.SelectionGrid	(new Rect(maxwidth/2 -360,maxheight - 60, 60, 60),defaultLanguage,new string[]{""},1);
		GUI.skin = skinFlags[1];
        defaultLanguage = 1+GUI.SelectionGrid	(new Rect(maxwidth/2 -300,maxheight - 60, 60, 60),defaultLanguage-1,new string[]{""},1);
		GUI.skin = skinFlags[2];
        defaultLanguage = 2+GUI.SelectionGrid	(new Rect(maxwidth/2 -240,maxheight - 60, 60, 60),defaultLanguage-2,new string[]{""},1);
		GUI.skin = skinFlags[3];
        defaultLanguage = 3+GUI.SelectionGrid	(new Rect(maxwidth/2 -180,maxheight - 60, 60, 60),defaultLanguage-3,new string[]{""},1);
		GUI.skin = skinFlags[4];
        defaultLanguage = 4+GUI.SelectionGrid	(new Rect(maxwidth/2 -120,maxheight - 60, 60, 60),defaultLanguage-4,new string[]{""},1);
		GUI.skin = skinFlags[5];
        defaultLanguage = 5+GUI.SelectionGrid	(new Rect(maxwidth/2 - 60,maxheight - 60, 60, 60),defaultLanguage-5,new string[]{""},1);
		GUI.skin = skinFlags[6];
        defaultLanguage = 6+GUI.SelectionGrid	(new Rect(maxwidth/2 - 0,maxheight - 60, 60, 60),defaultLanguage-6,new string[]{""},1);
		GUI.skin = skinFlags[7];
        defaultLanguage = 7+GUI.SelectionGrid	(new Rect(maxwidth/2 + 60,maxheight - 60, 60, 60),defaultLanguage-7,new string[]{""},1);
		GUI.skin = skinFlags[8];
        defaultLanguage = 8+GUI.SelectionGrid	(new Rect(maxwidth/2 + 120,maxheight - 60, 60, 60),defaultLanguage-8,new string[]{""},1);
		GUI.skin = skinFlags[9];
        defaultLanguage = 9+GUI.SelectionGrid	(new Rect(maxwidth/2 + 180,maxheight - 60, 60, 60),defaultLanguage-9,new string[]{""},1);
		GUI.skin = skinFlags[10];
        defaultLanguage = 10+GUI.SelectionGrid	(new Rect(maxwidth/2 + 240,maxheight - 60, 60, 60),defaultLanguage-10,new string[]{""},1);
		GUI.skin = skinFlags[11];
        defaultLanguage = 11+GUI.SelectionGrid	(new Rect(maxwidth/2 + 300,maxheight - 60, 60, 60),defaultLanguage-11,new string[]{""},1);

        // The coroutine is started only on the pass where the selection differs from the last
        // pass.
        if (defaultLanguage != prevLang)
            StartCoroutine(LanguageManager.LoadLanguage(defaultLanguage));

        prevLang = defaultLanguage;
    }
}
