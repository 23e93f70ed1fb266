/*
 * Draws the in-game HUD (level, score, spare-life icons, level and game-over banners, the mobile
 * stick and fire button, and an optional instructions panel) and watches the shared GUISettingss
 * life counter to end the game. Awake resets the shared game state each time the scene loads,
 * Start checks the platform and picks fonts, and OnGUI redraws every frame from those shared
 * statics. Update compares comingLives with last frame's value. When lives first drop from 4 to 3
 * and coins are available, checkPPPRegister asks a server for a coin count and spends one coin;
 * losing enough lives starts gameOver, which leaves the scene after three seconds.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

[System.Serializable]
public class GUIGame : MonoBehaviour
{
    public Texture2D heroImg;
    public GUIStyle scoreStyle;
    public GUIStyle levelStyle;
    public GUIStyle gameStyle;
    public int prevlives = 3;

    public AudioClip Koin;
    public Texture2D instKeybo;
    public Texture2D instMouse;
    public Texture2D instMobile;
    public Texture2D buttonText;
    public Texture2D buttonDown;
    
    /// <summary>
    /// Static so other scripts can set the pressed state; OnGUI only reads it to choose between the
    /// up and down fire-button textures.
    /// </summary>
    public static bool buttonPressed = false;


    public Texture2D stickBase;
    public Texture2D stickHead;

    /// <summary>
    /// Set from GUISettingss.showInstructions in Awake and cleared by the first key press in
    /// Update.
    /// </summary>
    private bool showInst = false;
    private int maxwidth;
    private int maxheight;

    public GUISkin skinRest;
    public Font gothicFont;

    private bool isMobile;
    /// <summary>
    /// Starts true in Start and becomes false once InputManager reports button "A"; after that the
    /// on-screen stick and fire button are no longer drawn.
    /// </summary>
    private bool showButton;
    /// <summary>
    /// Offset of the stick head from the stick base, in scaled GUI units; this class only reads it.
    /// </summary>
    public static int deltaX;
    public static int deltaY;

    public virtual void Start()
    {
        isMobile = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
        // Languages with an index above 5 switch all three styles to the gothic font, and the
        // banner style grows to size 64.
        if (LanguageManager.loadedLang>5)
        {
            scoreStyle.font = gothicFont;
            levelStyle.font = gothicFont;
            gameStyle.font = gothicFont;
            gameStyle.fontSize = 64;
        }
        showButton = true;

        
    }
    
    public virtual void OnGUI()
    {
        maxwidth = Screen.width;
        maxheight = Screen.height;
        // On narrow screens and on every mobile build, the GUI is scaled uniformly so the layout
        // is always widthLimit units wide. For a 640x480 screen with a limit of 1280, the scale is
        // 0.5 and the virtual area is 1280x960. Otherwise drawing uses raw pixels.
        if (Screen.width < GUISettingss.widthLimit || isMobile)
        {
            GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(0f, new Vector3(0f, 1f, 0f)), new Vector3(1f * Screen.width / GUISettingss.widthLimit, 1f * Screen.width / GUISettingss.widthLimit, 1f));
            maxwidth = GUISettingss.widthLimit;
            maxheight = GUISettingss.widthLimit*Screen.height/Screen.width;
        }
        GUI.skin = skinRest;
        // These controls appear only on mobile: the stick unless mouse control is on, and the
        // button unless auto fire is on.
        if (!GUISettingss.mouseControl && isMobile && showButton)
        {
            GUI.Box(new Rect(40, maxheight - 240, 200, 200), stickBase);            
            GUI.Box(new Rect(40 + deltaX, maxheight - 240 + deltaY, 200, 200), stickHead);
        }

        if (!GUISettingss.enableAutoFire && isMobile && showButton)
            if (buttonPressed)
                GUI.Box(new Rect(maxwidth - 240, maxheight - 240, 200, 200), buttonDown);
                else
                GUI.Box(new Rect(maxwidth - 240, maxheight - 240, 200, 200), buttonText);
        // Relax mode hides the level and score labels; the life icons and banners below are still
        // drawn.
        if (!GUISettingss.relaxMode)
        {
            GUI.Label(new Rect(10, maxheight - 35, 150, 40), LanguageManager.GetText("Level") + " " + GUISettingss.level, scoreStyle);
            GUI.Label(new Rect(maxwidth - 250, maxheight - 35, 240, 40), LanguageManager.GetText("Score") + " " + GUISettingss.score.ToString(), levelStyle);
        }
        // One icon per spare life. With lives at 4 there are 3 icons, 46 units apart, starting 69
        // left of centre, so they sit at centre-69, -23 and +23.
        for (int m = 0; m < GUISettingss.lives-1; m++)
        {
            GUI.Label(new Rect((maxwidth / 2) - 69 + (m * 46), maxheight - 40, 32, 32), heroImg);
        }
        if (GUISettingss.isNewLevel == true)
        {
            GUI.Label(new Rect((maxwidth / 2) - 300, (maxheight / 2), 600, 40), LanguageManager.GetText("Entering Level") + " " + GUISettingss.level, gameStyle);
            
        }
        // gameOver sets comingLives to -1, so this banner stays up during its three-second wait.
        if (GUISettingss.comingLives <= 0)
            GUI.Label(new Rect((maxwidth / 2) - 200, (maxheight / 2) - 40, 400, 100), LanguageManager.GetText("Game Over"), gameStyle);
        // The panel is 1024x512, centred on the virtual screen, and its texture follows the
        // control scheme: mobile first, then mouse, then keyboard.
        if (showInst)
        {
            GUI.skin = skinRest;
            if (isMobile) 
                GUI.Box(new Rect(maxwidth * 0.5f - 512, maxheight * 0.5f - 256, 1024, 512), instMobile);
            else
                if (GUISettingss.mouseControl)
                    GUI.Box(new Rect(maxwidth * 0.5f - 512, maxheight * 0.5f - 256, 1024, 512), instMouse);
                else
                    GUI.Box(new Rect(maxwidth * 0.5f - 512, maxheight * 0.5f - 256, 1024, 512), instKeybo);

            // The shared skin's label style is changed in place here, so it has to be reset
            // afterwards; otherwise every later label drawn with this skin would keep this size,
            // colour and alignment.
            GUI.skin.label.fontSize = 44;
            Color labelColor = GUI.skin.label.normal.textColor;
            GUI.skin.label.normal.textColor = Color.red;
            GUI.Label(new Rect(maxwidth * 0.5f - 420, maxheight * 0.5f - 200, 500, 120), LanguageManager.GetText("Mission Debrief"));
            // Only Arabic centres the three description lines; other languages keep them
            // left-aligned.
            if (LanguageManager.langNames[LanguageManager.loadedLang] == "Arabic")
                GUI.skin.label.alignment = TextAnchor.UpperCenter;
            else
                GUI.skin.label.alignment = TextAnchor.UpperLeft;
            
            GUI.skin.label.fontSize = 20;
            GUI.skin.label.normal.textColor = labelColor;
            GUI.Label(new Rect(maxwidth * 0.5f - 420, maxheight * 0.5f - 90, 350, 110), LanguageManager.GetText("DestroyAllFighters"));
            GUI.Label(new Rect(maxwidth * 0.5f - 420, maxheight * 0.5f - 5, 350, 110), LanguageManager.GetText("PurplePowerUps"));
            GUI.Label(new Rect(maxwidth * 0.5f - 420, maxheight * 0.5f + 95, 350, 110), LanguageManager.GetText("IdentifyPowerUps"));

            GUI.skin.label.alignment = TextAnchor.UpperLeft;
            GUI.Label(new Rect(maxwidth * 0.5f + 270, maxheight * 0.5f - 190, 350, 110), LanguageManager.GetText("Fly Up"));
            GUI.Label(new Rect(maxwidth * 0.5f + 270, maxheight * 0.5f + 160, 350, 110), LanguageManager.GetText("Fly Down"));
            GUI.Label(new Rect(maxwidth * 0.5f - 20, maxheight * 0.5f + 110, 350, 110), LanguageManager.GetText("Fire"));
            GUI.skin.label.alignment = TextAnchor.UpperCenter;
            GUI.Label(new Rect(maxwidth * 0.5f - 65, maxheight * 0.5f - 80, 160, 110), LanguageManager.GetText("Fly Left"));
            GUI.Label(new Rect(maxwidth * 0.5f + 325, maxheight * 0.5f - 80, 160, 110), LanguageManager.GetText("Fly Right"));
            // A font size of 0 returns the label to the font's default size, and the alignment
            // goes back to upper left.
            GUI.skin.label.fontSize = 0;
            GUI.skin.label.alignment = TextAnchor.UpperLeft;
        }
    }

    /// <summary>
    /// Runs once per scene load, before Start, so each new Game scene restarts with 4 lives, level
    /// 1, score 0 and board sizes derived from the chosen difficulty.
    /// </summary>
    public virtual void Awake()
    {
        GUISettingss.isFreezing = false;
        GUISettingss.isNewLevel = false;
        GUISettingss.lives = 4;
        GUISettingss.level = 1;
        // For selectionLevel 2 this gives a starting size of 14 by 6 and a maximum of 20 by 9.
        GUISettingss.horSize = 10 + GUISettingss.selectionLevel * 2;
        GUISettingss.verSize = 4 + GUISettingss.selectionLevel;
        GUISettingss.MaxHorSize = 16 + GUISettingss.selectionLevel * 2;
        GUISettingss.maxVerSize = 7 + GUISettingss.selectionLevel;
        GUISettingss.score = 0;
        GUISettingss.comingLives = 4;
        // Matches comingLives so that Update does not see a drop on the first frame.
        prevlives = 4;
        GUIAbout.coincharged = false;
        // Relax-mode runs are marked as already posted, so their score counts as submitted.
        if (GUISettingss.relaxMode)
            GUIScores.posted = true;
        else
            GUIScores.posted = false;
        showInst = GUISettingss.showInstructions;
        
    }

    /// <summary>
    /// Runs every frame; the life checks depend on prevlives holding last frame's comingLives.
    /// </summary>
    public virtual void Update()
    {
        if (showInst)
            if (Input.anyKeyDown)
                showInst = false;
        // With an unlock or with coins, a game ends only at zero lives; without either, losing the
        // first of four lives ends it.
        if (GUIAbout.unlocked || GUIAbout.koins>0)
        {
            // The coin check starts only on the frame where comingLives goes from 4 to 3, so one
            // life loss starts it once, and coincharged blocks it for the rest of the game.
            if (!GUIAbout.coincharged && GUIAbout.koins > 0 && GUISettingss.comingLives == 3 && prevlives==4)
                StartCoroutine(checkPPPRegister ());
            if (GUISettingss.comingLives == 0)
                StartCoroutine(gameOver());
        }
        else
            if (GUISettingss.comingLives == 3)            
                StartCoroutine(gameOver());
        
        // Recorded after the checks so the next frame can detect a change.
        prevlives = GUISettingss.comingLives;
        if (InputManager.GetButton("A", 1))
            showButton = false;
    }
    
    /// <summary>
    /// Marks the game as over and waits three seconds with the banner showing. Then it loads Scores
    /// when unlocked (unless in relax mode), or resets the score and loads About when not.
    /// </summary>
    public virtual IEnumerator gameOver ()
    {

        GUISettingss.isNewGamePressed = true;
        // -1 moves comingLives off both 0 and 3, so Update does not start this coroutine again on
        // the next frame.
        GUISettingss.comingLives = -1;
        GUISettingss.lives = 0;
        yield return new WaitForSeconds(3);
        
        if (GUIAbout.unlocked)
        {
            if (!GUISettingss.relaxMode)
                Application.LoadLevel("Scores");
        }
        else
            {
            GUISettingss.score = 0;
            Application.LoadLevel("About");
        }
        
    }
    
    /// <summary>
    /// Posts the stored key to GUIAbout.thepaddress and reads back an identifier and a coin count.
    /// Only if the identifier matches this machine and the count is at least 1 does it post again,
    /// to GUIAbout.theppaddress, to spend one coin.
    /// </summary>
    public virtual IEnumerator checkPPPRegister ()
    {
        int tempkoins = 0;
        string theresult = string.Empty;
        WWWForm myform = new WWWForm();
        myform.AddField("id", "null");
        myform.AddField("Key", PlayerPrefs.GetString("KeyCode", string.Empty));
        WWW macaddress_post = new WWW(GUIAbout.thepaddress, myform);
        yield return macaddress_post;
        if (!string.IsNullOrEmpty(macaddress_post.error))
        {
            theresult = "Error";
            
        }
        else
        {
            theresult = macaddress_post.text;
            if (theresult != null)
            {
                if (theresult != string.Empty)
                {
                    // Removing "<br" and splitting on '>' turns a reply such as "a<br>B<br>3" into
                    // "a", "B" and "3"; the second part is the identifier and the third is the
                    // coin count.
                    theresult = theresult.Replace("<br", string.Empty);
                    string[] lines = theresult.Split(">"[0]);
                    theresult = lines[1];
                    tempkoins = UnityBuiltins.parseInt(lines[2]);
                }
            }
        }
        // A null reply text gets one more try after two seconds; an error or an empty reply does
        // not.
        if (theresult == null)
        {
            yield return new WaitForSeconds(2);
            macaddress_post = new WWW(GUIAbout.thepaddress, myform);
            yield return macaddress_post;
            if (!string.IsNullOrEmpty(macaddress_post.error))
            {
                theresult = "Error";

            }
            else
            {
                theresult = macaddress_post.text;
                if (theresult != null)
                {
                    if (theresult != string.Empty)
                    {
                        theresult = theresult.Replace("<br", string.Empty);
                        string[] lines = theresult.Split(">"[0]);
                        theresult = lines[1];
                        tempkoins = UnityBuiltins.parseInt(lines[2]);
                    }
                }

            }
        }
        // A failed request clears the local coin count.
        if (theresult == "Error")
            GUIAbout.koins = 0;
        string[] themacaddress = null;
        // On mobile the list holds a single null entry, which the upper-cased reply can never
        // equal, so only the device identifier comparison can match there.
        if (PlayIntroSound.mobile)
            themacaddress = new string[1];
        else
            themacaddress = MacFinder.GetMacAddress();
        // If the identifier matches but the server reports no coins, the local count is cleared
        // too; if it does not match, nothing changes here.
        if (Containss(themacaddress, theresult.ToUpper()) || theresult==SystemInfo.deviceUniqueIdentifier)
            if (tempkoins < 1)
                GUIAbout.koins = 0;
            else
            {
                myform = new WWWForm();
                myform.AddField("id", "null");
                myform.AddField("Key", PlayIntroSound.thecode);
        
                macaddress_post = new WWW(GUIAbout.theppaddress, myform);
                yield return macaddress_post;
                if (string.IsNullOrEmpty(macaddress_post.error))
                {
                    // A server count of 5 leaves 4 coins locally; the coin sound plays only after
                    // this second post succeeds.
                    GUIAbout.koins = tempkoins - 1;
                    GUIAbout.coincharged = true;
                    GetComponent<AudioSource>().Play();
                }
            }        
    }

    /// <summary>
    /// Linear scan that keeps going after a match and returns true if any entry equals the word; an
    /// empty array gives false.
    /// </summary>
    public virtual bool Containss(string[] arreglo, string palabra)
    {
        bool resultado = false;
        for (int i = 0; i < arreglo.Length; i++)
        {
            if (arreglo[i] == palabra)
            {
                resultado = true;
            }
        }
        return resultado;
    }

    public virtual void Main()
    {
    }
}
