// The engine's part: runs the game's frames, 1/30 s each, hands on the player's touches and keys, loads the
// scenes asked for and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public class Host
{
    /// <summary>
    /// Each Frame steps this long, so wait 2.5 runs 75 frames.
    /// </summary>
    const float FRAME = 1f / 30;
    /// <summary>
    /// drag NAME 100 0 moves 20 px in each of these Moved frames.
    /// </summary>
    const int DRAG_FRAMES = 5;
    public const string USAGE = "commands: tap NAME, drag NAME DX DY, doubletap [NAME], back, rotate, wait S, quit";

    public Scene scene;
    /// <summary>
    /// Set by quit or by asking for a scene other than the game; from then on Frame does nothing.
    /// </summary>
    public bool ended;
    string _endLine;
    /// <summary>
    /// doubletap with no name reuses this; it is zero until the first touch.
    /// </summary>
    Vector2 _lastTap;
    readonly List<string> _loads = new List<string>();

    public Host(int level)
    {
        LevelSelect.SetLevel(level);
        // Starts landscape, so the first rotate turns to portrait.
        Input.deviceOrientation = DeviceOrientation.LandscapeLeft;
        scene = Load();
        Pass(1);
    }

    static Scene Load()
    {
        Engine.Clear();
        return new Scene();
    }

    // Runs one command, lets 1 s pass and returns the screen.
    public string Run(string command)
    {
        // A blank line gets the usage line; a missing argument, bad number or unknown name throws,
        // and Program prints the message.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.Length > 0 ? words[0] : "")
        {
            case "tap": Touch(Find(words[1]), 0, 0, 1); break;
            case "drag": Touch(Find(words[1]), Number(words[2]), Number(words[3]), 1); break;
            case "doubletap": Touch(words.Length > 1 ? Find(words[1]) : _lastTap, 0, 0, 2); break;
            case "back": Frame(new Touch[0], KeyCode.Escape); break;
            case "rotate":
                Input.deviceOrientation = Input.deviceOrientation == DeviceOrientation.Portrait ? DeviceOrientation.LandscapeLeft : DeviceOrientation.Portrait;
                break;
            case "wait": Pass(Number(words[1])); break;
            case "quit": ended = true; return "";
            default: return USAGE + "\n";
        }
        // Each command that gets here has 1 s more; if that ended the run, the end line replaces
        // the screen.
        Pass(1);
        return ended ? _endLine : Print();
    }

    static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

    // A touch down on the place and up again, moved by dx, dy over a few frames between; taps is its tap count.
    void Touch(Vector2 at, float dx, float dy, int taps)
    {
        _lastTap = at;
        // A tap is Began then Ended at one place; a drag of 100 0 from x 440 moves through 460,
        // 480 ... 540 and ends there.
        Frame(Finger(at, Vector2.zero, TouchPhase.Began, taps));
        for (int i = 1; i <= DRAG_FRAMES && (dx != 0 || dy != 0); i++)
            Frame(Finger(new Vector2(at.x + dx * i / DRAG_FRAMES, at.y + dy * i / DRAG_FRAMES), new Vector2(dx / DRAG_FRAMES, dy / DRAG_FRAMES), TouchPhase.Moved, taps));
        Frame(Finger(new Vector2(at.x + dx, at.y + dy), Vector2.zero, TouchPhase.Ended, taps));
    }

    static Touch[] Finger(Vector2 position, Vector2 delta, TouchPhase phase, int taps)
    {
        return new Touch[] { new Touch { fingerId = 1, position = position, deltaPosition = delta, phase = phase, tapCount = taps } };
    }

    void Pass(float seconds)
    {
        // Rounded to whole frames, so 0.01 s runs none.
        for (int i = 0; i < Math.Round(seconds / FRAME); i++) Frame(new Touch[0]);
    }

    void Frame(Touch[] touches, params KeyCode[] keys)
    {
        if (ended) return;
        Engine.Step(FRAME, touches, keys);
        string level = Application.levelToLoad;
        if (level == null) return;
        // Cleared so each request is handled once.
        Application.levelToLoad = null;
        _loads.Add(level);
        // The game scene asked for again, on a restart or the next level, is rebuilt and play goes
        // on.
        if (level == LevelGame.SCENE)
        {
            scene = Load();
            return;
        }
        ended = true;
        _endLine = "main menu asked for: location " + LevelSelect.GetLocation() + ", level select " + (MainMenu.openLevelSelect ? "open" : "closed") + "\n";
    }

    static bool Shown(GameObject go) { return go.active && go.layer != (int)BUTTON_LAYER.NOTHING; }

    // The place of the shown object of that name.
    static Vector2 Find(string name)
    {
        // Among shown objects of one name, the first in FindObjectsOfType's order wins; z is
        // dropped.
        foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
            if (go.name == name && Shown(go)) return new Vector2(go.transform.position.x, go.transform.position.y);
        throw new ArgumentException("nothing shown is named " + name);
    }

    // A line for each top object with what of it is shown: buttons, screens, TEXT"..", MESH{mesh} and
    // lit RENDERER(material); then the ruler's delay, the quality level, the sounds and the loads.
    public string Print()
    {
        StringBuilder screen = new StringBuilder();
        foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
        {
            // Children are folded into their top object's line; a top object showing nothing gives
            // no line.
            string line = go.transform.parent == null ? Shows(go).Trim() : "";
            if (line.Length > 0) screen.AppendLine(line);
        }
        // The ruler's clip time with at most two decimals: 2.5 prints as 2.5, 3 as 3.
        screen.AppendLine("delay " + scene.menu.rule_hor.animation["game_rule"].time.ToString("0.##", CultureInfo.InvariantCulture) + ", quality " + QualitySettings.currentLevel);
        if (AudioSource.played.Count > 0) screen.AppendLine("sounds: " + string.Join(" ", AudioSource.played));
        if (_loads.Count > 0) screen.AppendLine("loads: " + string.Join(" ", _loads));
        // Cleared so each screen lists only what came since the one before.
        AudioSource.played.Clear();
        _loads.Clear();
        return screen.ToString();
    }

    static string Shows(GameObject go)
    {
        string shows = "";
        TextMesh text = (TextMesh)go.GetComponent(typeof(TextMesh));
        MeshFilter mesh = (MeshFilter)go.GetComponent(typeof(MeshFilter));
        // The first match labels the object: text, then mesh, then a renderer only while enabled,
        // then a collider or animation as the bare name; text objects also carry a renderer but
        // print as text.
        if (!Shown(go)) { }
        else if (text) shows = " " + go.name + "\"" + text.text + "\"";
        else if (mesh) shows = " " + go.name + "{" + mesh.mesh.name + "}";
        else if (go.renderer) shows = go.renderer.enabled ? " " + go.name + "(" + go.renderer.material.name + ")" : "";
        else if (go.GetComponent(typeof(Collider)) || go.animation) shows = " " + go.name;
        // Children are walked even when this object shows nothing of its own.
        foreach (Transform child in go.transform) shows += Shows(child.gameObject);
        return shows;
    }
}
