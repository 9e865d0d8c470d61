// The host program: plays the engine's part for UkiyoWave (Unity is not rebuilt here) and no more.
// It builds the main scene with the game's own classes, registers the two scenes main_cont loads by name,
// runs the player loop at 60 frames a second of game time and turns a player's typed commands into
// touches, key presses and button presses. The tests start the game through this same class.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Commands advance the game only in whole frames of the player loop; nothing here runs between
/// frames.
/// </summary>
public class game_host
{
    // the UI buttons a player presses: the object pressed, its canvas, and what Unity's UI calls
    static readonly Dictionary<string, (string obj, string canvas, Action<title, play_cont> press)> buttons = new Dictionary<string, (string, string, Action<title, play_cont>)>
    {
        // pic5 to pic8 start play with 0 to 3. mail and twitter have no object of their own: both
        // are taken whenever pic1 is active on canvas1.
        ["pic5"] = ("pic5", "canvas1", (t, p) => t.push_play_start(0)),
        ["pic6"] = ("pic6", "canvas1", (t, p) => t.push_play_start(1)),
        ["pic7"] = ("pic7", "canvas1", (t, p) => t.push_play_start(2)),
        ["pic8"] = ("pic8", "canvas1", (t, p) => t.push_play_start(3)),
        ["img_se"] = ("img_se", "canvas1", (t, p) => t.push_change_se()),
        ["img_bgm"] = ("img_bgm", "canvas1", (t, p) => t.push_change_bgm()),
        ["cha_img"] = ("cha_img", "canvas1", (t, p) => t.push_character_change()),
        ["btn_ads"] = ("btn_ads", "canvas1", (t, p) => t.push_ads()),
        ["btn_payment"] = ("btn_payment", "canvas1", (t, p) => t.push_upgrade()),
        ["btn_restore"] = ("btn_restore", "canvas1", (t, p) => t.push_restore()),
        ["btn_howto"] = ("btn_howto", "canvas1", (t, p) => t.push_howto()),
        ["howto1"] = ("howto1", "canvas1", (t, p) => t.push_howto_next()),
        ["howto2"] = ("howto2", "canvas1", (t, p) => t.push_howto_next()),
        ["howto3"] = ("howto3", "canvas1", (t, p) => t.push_howto_next()),
        ["howto4"] = ("howto4", "canvas1", (t, p) => t.push_howto_next()),
        ["howto_cont1"] = ("howto_cont1", "canvas1", (t, p) => t.push_howto_next()),
        ["howto_cont2"] = ("howto_cont2", "canvas1", (t, p) => t.push_howto_next()),
        ["mail"] = ("pic1", "canvas1", (t, p) => t.OpenMailer()),
        ["twitter"] = ("pic1", "canvas1", (t, p) => t.open_twitter()),
        ["btn_debug"] = ("btn_debug", "canvas1", (t, p) => t.push_debug()),
        ["btn_pause_on"] = ("btn_pause_on", "canvas_play", (t, p) => p.push_pause_on()),
        ["btn_pause_off"] = ("btn_pause_off", "canvas_play", (t, p) => p.push_pause_off()),
        ["panel_quit"] = ("panel_quit", "canvas_play", (t, p) => p.push_quit()),
        ["btn_ok"] = ("btn_ok", "canvas_play", (t, p) => p.push_ok()),
    };

    public readonly general general1;
    /// <summary>
    /// Checked between frames, so a quit ends a long wait at once.
    /// </summary>
    public bool quit => Application.isQuitting;

    // a new start of the program: the main scene as the project's main scene holds it
    public game_host()
    {
        // Reset first, before anything below is built. Only iap_controler's static non-public
        // fields typed as an interface are cleared; any other static field keeps its value from an
        // earlier game_host in the same process.
        PlayerLoop.Reset();
        // the IAP controller's store handles are static: a new process starts without them
        foreach (var f in typeof(iap_controler).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            if (f.FieldType.IsInterface) f.SetValue(null, null);

        // The builders are registered before main_cont is added, so any scene it loads by name
        // already has one.
        SceneManager.builders["title"] = () =>
        {
            new GameObject("camera_title").AddComponent<Camera>();
            new GameObject("title").AddComponent<title>();
        };
        SceneManager.builders["play"] = () =>
        {
            new GameObject("camera_play").AddComponent<Camera>();
            // wave_controler.Start looks up play_controler by this name and takes stage_data and
            // play_cont from it, so all three components must stay on this one object.
            var controler = new GameObject("play_controler");
            controler.AddComponent<wave_controler>();
            controler.AddComponent<stage_data>();
            controler.AddComponent<play_cont>();
        };

        new GameObject("Main Camera").AddComponent<Camera>();
        // wave_controler.Start and show look up main_controler by name; general, sound and
        // anim_cont must sit on it.
        var main = new GameObject("main_controler");
        general1 = main.AddComponent<general>();
        main.AddComponent<sound>();
        main.AddComponent<anim_cont>();
        main.AddComponent<iap_controler>();
        main.AddComponent<main_cont>();
    }

    public void frames(int n)
    {
        // n of zero or less runs no frame, and a quit stops the loop early. At 60 frames a second,
        // frames(60) is one second of game time.
        for (int i = 0; i < n && !quit; i++) PlayerLoop.RunFrame();
    }

    // one typed command; returns what the host prints
    public string command(string line)
    {
        // Null separators split on any whitespace, and empty entries are dropped, so extra spaces
        // do no harm.
        var w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        // A blank line or one starting with # does nothing.
        if (w.Length == 0 || w[0].StartsWith("#")) return "";
        switch (w[0])
        {
            case "wait":
                int n = 1;
                // A bare wait runs one frame. A word that is not an integer prints the usage and
                // runs no frame.
                if (w.Length > 1 && !int.TryParse(w[1], out n)) return "wait N\n";
                frames(n);
                return "";
            case "touch": return finger(TouchPhase.Began, w);
            case "move": return finger(TouchPhase.Moved, w);
            case "release": return finger(TouchPhase.Ended, w);
            case "click": return w.Length > 1 ? click(w[1]) : "click what?\n";
            case "back":
                // Escape is held down for exactly one frame and released after it.
                Input.SetKey(KeyCode.Escape, true);
                frames(1);
                Input.SetKey(KeyCode.Escape, false);
                return "";
            // Only the pause message is sent; no frame runs until the next command that runs one.
            case "background": PlayerLoop.SendApplicationPause(true); return "";
            case "foreground": PlayerLoop.SendApplicationPause(false); return "";
            case "show": return show();
            case "find": return w.Length > 1 ? find(w[1]) : "find what?\n";
            default: return "unknown command: " + w[0] + "\n";
        }
    }

    // one finger, in screen pixels (640 x 1136, origin bottom left), seen by the game for a frame
    string finger(TouchPhase phase, string[] w)
    {
        // Start from the current finger, so release needs no coordinates and ends where the finger
        // last was.
        Vector2 pos = Input.touchCount > 0 ? Input.touches[0].position : Vector2.zero;
        if (phase != TouchPhase.Ended)
        {
            // Parsed with the invariant culture, so 12.5 reads the same under any system locale.
            if (w.Length < 3 || !float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                || !float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float y)) return w[0] + " X Y\n";
            pos = new Vector2(x, y);
        }
        // move and release need a finger already down; touch always starts a new one.
        if (phase != TouchPhase.Began && Input.touchCount == 0) return "no finger on the screen\n";
        // The touch list is replaced, not added to, so the game sees one finger for the one frame
        // run below.
        Input.touches = new[] { new Touch { position = pos, phase = phase } };
        frames(1);
        return "";
    }

    // as Unity's UI: only an active button on an interactable canvas takes the press
    string click(string name)
    {
        if (!buttons.TryGetValue(name, out var b)) return "no button " + name + "\n";
        var obj = GameObject.Find(b.obj);
        var canvas = GameObject.Find(b.canvas);
        // GameObject.Find sees only active objects. A hidden button or canvas therefore refuses
        // the press, as does a canvas group that is not interactable.
        if (obj == null || canvas == null || !canvas.GetComponent<CanvasGroup>().interactable) return name + ": not taken\n";
        // title or play_cont is null when its scene is not loaded; each press uses only the one
        // for its own canvas.
        b.press(GameObject.Find("title")?.GetComponent<title>(), GameObject.Find("play_controler")?.GetComponent<play_cont>());
        return "";
    }

    // what the screen would show, in a few lines
    public string show()
    {
        var s = new StringBuilder();
        // save_data and playdata are structs, so these are copies taken at the moment of the call.
        var save = general1.save1;
        var pd = general1.pdata;
        if (GameObject.Find("title") != null)
        {
            string page = string.Join(" ", new[] { "howto1", "howto2", "howto3", "howto4", "howto_cont1", "howto_cont2" }.Where(h => GameObject.Find(h) != null));
            s.Append($"title page {save.menu_pic}: {text_of("pic_text")}{(page != "" ? "  showing " + page : "")}\n");
        }
        else if (GameObject.Find("play_controler") != null)
        {
            // score[0] is SCORE_TOTAL. The position is rounded to whole pixels.
            s.Append($"play {pd.stage}: {pd.pstatus}{(pd.flg_pause ? " (paused)" : "")} at ({pd.ch_pos.x:F0}, {pd.ch_pos.y:F0}) wave {pd.ride_num} score {pd.score[0]}");
            if (pd.stage == stagename.redfuji) s.Append($" combo {pd.combo_count}");
            if (pd.stage == stagename.night) s.Append($" souls {pd.fire_stock}");
            s.Append("\n");
        }
        else s.Append("loading\n");
        // character is stored from 0 and shown from 1, to match cha1 to cha5.
        s.Append($"hiscores {string.Join(" ", save.hiscore)}  full version {(save.fullversion ? "yes" : "no")}  volume se {save.volume_se} bgm {save.volume_bgm}  character {save.character + 1}\n");
        var music = GameObject.Find("main_controler").GetComponents<AudioSource>()[1];   // sound's second source plays the music
        // The clip name is read only while the music source is playing.
        s.Append($"music {(music.isPlaying ? music.clip.name : "none")}\n");
        return s.ToString();
    }

    /// <summary>
    /// A SpriteRenderer's sprite wins over an Image's. The result is null when neither has one.
    /// </summary>
    static Sprite sprite_of(GameObject g) => g.GetComponents<SpriteRenderer>().FirstOrDefault()?.sprite ?? g.GetComponents<Image>().FirstOrDefault()?.sprite;

    static string text_of(string name) => GameObject.Find(name)?.GetComponent<Text>().text ?? "";

    // one object, active or not
    public string find(string name)
    {
        // Searched among all objects of the loop, so inactive ones are found too, unlike
        // GameObject.Find. With duplicate names the first one wins.
        var g = PlayerLoop.Objects.FirstOrDefault(o => o.name == name);
        if (g == null) return "no object " + name + "\n";
        var s = new StringBuilder($"{name}: {(g.activeInHierarchy ? "active" : "inactive")} at {g.transform.localPosition} scale {g.transform.localScale} rotation {g.transform.localRotation.eulerAngles.z:F0}");
        var sr = g.GetComponents<SpriteRenderer>().FirstOrDefault();
        var img = g.GetComponents<Image>().FirstOrDefault();
        if (sr != null || img != null) s.Append($" sprite {sprite_of(g)?.name ?? "none"} color {(sr != null ? sr.color : img.color)}");
        var txt = g.GetComponents<Text>().FirstOrDefault();
        if (txt != null) s.Append($" text \"{txt.text}\"");
        // a number shown by general.set_pf_number: its digit sprites
        string digits = "";
        // Reads digit0, digit1 and so on, and stops at the first missing or inactive child,
        // matching the way set_pf_number hides the digits it does not use. Each sprite name
        // shrinks to one character (num_3 to 3, num_plus to +), so the length of digits is the
        // next index. Sprites num_plus, num_1 and num_2 give +12.
        for (var d = g.transform.Find("digit0"); d != null && d.gameObject.activeSelf; d = g.transform.Find("digit" + (digits.Length)))
            digits += sprite_of(d.gameObject)?.name.Replace("num_", "").Replace("plus", "+");
        if (digits != "") s.Append(" number " + digits);
        return s.Append("\n").ToString();
    }
}
