/*
 * Draws the top navigation bar shared by the Game, Settings, Scores and About scenes, and saves
 * the settings held in GUISettingss to PlayerPrefs. Start logs each scene load and counts game
 * sessions. OnGUI draws four buttons and highlights the current scene's button. Preferences are
 * saved when leaving for the game and when quitting, where the first quit is cancelled so the
 * analytics event can be sent before saving and quitting for real.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GUINavegation : MonoBehaviour
{
    
    public GUISkin skinleft;
    public GUISkin skincenter;
    public GUISkin skinright;
    public GUISkin skinalone;

    private string gamebuttontitle;
    private int maxwidth;
    private int maxheight;
    private bool isMobile;
    private bool quitLogged;

    public virtual void Start()
    {
        // The cursor is made visible in every scene except Game, where it is left as it is.
        if (Application.loadedLevelName != "Game")
        Cursor.visible = true;
        StartCoroutine(Analytiks.LogEvent("Load Scene"));
        if (Application.loadedLevelName == "Game")
        {
            Analytiks.session++;
            Analytiks.totalsessions++;

        }
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            isMobile = true;
    }

    public virtual void OnGUI()
    {
        // For the TresDm store, a locked copy with no coins gets no bar at all.
        if (GUIAbout.appStore == AppStore.TresDm && !GUIAbout.unlocked && GUIAbout.koins<1)
            return;
        maxwidth = Screen.width;
        maxheight = Screen.height;
        if (Screen.width < GUISettingss.widthLimit || isMobile)
        {
            GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(0f, new Vector3(0f, 1f, 0f)), new Vector3(1f * Screen.width / GUISettingss.widthLimit, 1f * Screen.width / GUISettingss.widthLimit, 1f));
            maxwidth = GUISettingss.widthLimit;
            maxheight = GUISettingss.widthLimit * Screen.height / Screen.width;
        }
        // In the Game scene the first button restarts the game; elsewhere it opens it.
        if (Application.loadedLevelName == "Game")
            gamebuttontitle = LanguageManager.GetText("New Game");
        else
            gamebuttontitle = LanguageManager.GetText("Game");
        GUI.skin = skinleft;
        // The four 120-wide buttons span 240 units on each side of centre, so the bar is 480 units
        // wide in the scaled space.
        if (GUI.Button(new Rect((maxwidth / 2) - 240, 0, 120, 60), gamebuttontitle))
        {            
            // Compares against the translated text, so this follows the title chosen above.
            if (gamebuttontitle == LanguageManager.GetText("New Game"))
                GUISettingss.startNewGame = true;
            // Settings are saved without quitting before the game scene loads.
            if (Application.loadedLevelName != "Game")
                SavePrefs(false);
            Application.LoadLevel("Game");
        }
        GUI.skin = skincenter;
        if (GUI.Button(new Rect((maxwidth / 2) - 120, 0, 120, 60), LanguageManager.GetText("Settings")))
            Application.LoadLevel("Settings");
        GUI.skin = skincenter;
        if (GUI.Button(new Rect((maxwidth / 2), 0, 120, 60), LanguageManager.GetText("Scores")))
            Application.LoadLevel("Scores");
        GUI.skin = skinright;
        if (GUI.Button(new Rect((maxwidth / 2) + 120, 0, 120, 60), LanguageManager.GetText("About")))
            Application.LoadLevel("About");

        // A one-cell selection grid drawn over the current scene's button shows it as selected;
        // the Game scene has no such marker.
        GUI.skin = skincenter;
        if (Application.loadedLevelName == "Settings")
            GUI.SelectionGrid(new Rect((maxwidth / 2) - 120, 0, 120, 60), 0, new string[1] { LanguageManager.GetText("Settings") }, 1);
        if (Application.loadedLevelName == "Scores")
            GUI.SelectionGrid(new Rect((maxwidth / 2), 0, 120, 60), 0, new string[1] { LanguageManager.GetText("Scores") }, 1);
        GUI.skin = skinright;
        if (Application.loadedLevelName == "About")
            GUI.SelectionGrid(new Rect((maxwidth / 2) + 120, 0, 120, 60), 0, new string[1] { LanguageManager.GetText("About") }, 1);
    }

    public virtual void OnApplicationQuit()
    {
        // The flag lets the second quit, issued by SavePrefs, go through instead of being
        // cancelled again.
        if (quitLogged)
            return;
        quitLogged = true;
        Application.CancelQuit();
        StartCoroutine(LogQuitAndSavePrefs());
    }

    // The quit waits for the analytics post, then saves and quits again.
    public virtual IEnumerator LogQuitAndSavePrefs()
    {
        yield return StartCoroutine(Analytiks.LogEvent("Quit Game"));
        // Passing true makes SavePrefs call Application.Quit, which triggers OnApplicationQuit
        // again.
        SavePrefs(true);
    }

    public virtual void SavePrefs(bool quitting)
    {
        // Booleans are stored as 1 or 0, and PlayerPrefs.Save writes everything to disk before any
        // quit.
        PlayerPrefs.SetFloat("VolumeFX", GUISettingss.volumeFX);
        PlayerPrefs.SetFloat("VolumeBG", GUISettingss.volumeBG);
        PlayerPrefs.SetInt("Level", GUISettingss.selectionLevel);
        PlayerPrefs.SetInt("FighterColor", GUISettingss.fighterColor);
        PlayerPrefs.SetInt("ShowInstructions", GUISettingss.showInstructions?1:0);        
        PlayerPrefs.SetInt("RelaxMode", GUISettingss.relaxMode?1:0);
        PlayerPrefs.SetInt("MouseControl", GUISettingss.mouseControl ? 1 : 0);        
        PlayerPrefs.SetInt("TiltedMove", GUISettingss.isRotationEnabled ? 1 : 0);
        PlayerPrefs.SetInt("ShowCursor", GUISettingss.showtheCursor ? 1 : 0);
        PlayerPrefs.SetInt("AutoFire", GUISettingss.enableAutoFire ? 1 : 0);        
        PlayerPrefs.SetInt("Language", GUISettingss.defaultLanguage);
        PlayerPrefs.SetString("LangVersions", GUISettingss.langsVersions);
        
        PlayerPrefs.Save();
        if (quitting)
            Application.Quit();
    }



    public virtual void Main()
    {
    }
}
