/*
 * Runs the game without an engine window. Start resets the engine, builds the intro scene and
 * steps frames until the main scene's root exists. Run splits a typed line into a verb and its
 * arguments, and Execute turns that into a button press, field text, synthetic touches or a screen
 * listing. Every action except show and quit ends with Settle, which runs frames until things are
 * idle, so the next command sees the settled result. Objects are found by name under Scenes.root
 * through FindActive. Touches are fed through Input.touches one frame at a time in Gesture, and
 * Show walks the same hierarchy to print what is active.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Lean.Touch;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The engine's part of the app, in code: starts the scenes, runs frames and turns typed commands
/// into clicks and touches (Program and the tests both go through here).
/// </summary>
public static class App
{
    const float FrameTime = 1f / 60f;

    /// <summary>Resets the engine, builds scene 0 (intro) and runs frames until scene 1 is loaded.</summary>
    public static void Start(string prefsFolder, bool handheld)
    {
        // The engine is reset before any object is made. The prefs folder and device type are set
        // before scene 1 is built, so its components see them when they wake.
        EngineLoop.Reset();
        PlayerPrefs.folder = prefsFolder;
        SystemInfo.deviceType = handheld ? DeviceType.Handheld : DeviceType.Desktop;
        Application.isQuitting = false;
        // Registering BuildMain lets a load of scene 1 build the main scene. root is cleared so
        // that the loop below can tell when that has happened.
        SceneManager.RegisterScene(1, Scenes.BuildMain);
        Scenes.root = null;

        GameObject intro = new GameObject("IntroScene");
        // The intro is built inactive and activated only once both children have their fields set,
        // so the Intro component already has its animation time when it wakes.
        intro.SetActive(false);
        GameObject animation = new GameObject("Intro");
        animation.transform.SetParent(intro.transform, false);
        animation.AddComponent<Intro>().animationTime = 1.5f;
        GameObject loader = new GameObject("MainSceneLoader");
        loader.transform.SetParent(intro.transform, false);
        loader.AddComponent<MainSceneLoader>();
        intro.SetActive(true);

        // Stops as soon as BuildMain has set root, or after 600 frames; in the second case the
        // exception below is thrown.
        for (int i = 0; i < 600 && Scenes.root == null; i++)
            EngineLoop.Step();
        if (Scenes.root == null)
            throw new InvalidOperationException("scene 1 was not loaded");
        // Runs until idle so that the first command sees the main menu settled.
        Settle();
    }

    /// <summary>Runs one typed command and returns what it prints.</summary>
    public static string Run(string command)
    {
        // Splits into at most two parts: "type FileName my save" gives the verb "type" and the
        // rest "FileName my save".
        string[] parts = command.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0)
            return "";
        string rest = parts.Length > 1 ? parts[1].Trim() : "";
        // Any exception, including a FormatException from Number, becomes a line such as "error:
        // FormatException: ..." instead of ending the input loop.
        try
        {
            string output = Execute(parts[0], rest);
            return output;
        }
        catch (Exception e)
        {
            return "error: " + e.GetType().Name + ": " + e.Message;
        }
    }

    static string Execute(string verb, string rest)
    {
        string[] args = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (verb)
        {
            case "click": return Settle(Click(rest));
            // With rest "FileName my save", args[0] is "FileName" and the text is
            // rest.Substring(8).Trim(), which is "my save" with its inner space kept. Without
            // arguments, both the name and the text are empty.
            case "type": return Settle(TypeText(args.Length > 0 ? args[0] : "", args.Length > 0 ? rest.Substring(args[0].Length).Trim() : ""));
            // A zero delta keeps the finger still. After the Began frame, tap lasts 6 frames, hold
            // 78 and drag 20.
            case "tap": return Settle(Touch(rest, Vector2.zero, 6));
            case "hold": return Settle(Touch(rest, Vector2.zero, 78));
            case "drag":
                if (args.Length < 3)
                    return "usage: drag NAME DX DY";
                // DX and DY are in screen pixels: "drag Token_Rover 30 0" moves the finger 1.5
                // pixels per frame over 20 frames.
                return Settle(Touch(args[0], new Vector2(Number(args[1]), Number(args[2])), 20));
            case "pinch":
                if (args.Length < 1)
                    return "usage: pinch RATIO";
                return Settle(Pinch(Number(args[0])));
            case "wait":
                EngineLoop.Run(args.Length > 0 ? Number(args[0]) : 1f);
                return Settle("");
            // show only reads the hierarchy, so it runs no frames.
            case "show": return Show();
            case "quit":
                // Program's input loop stops once Application.isQuitting is set.
                Application.Quit();
                return "";
            default:
                return "unknown command: " + verb + " (click, type, tap, hold, drag, pinch, wait, show, quit)";
        }
    }

    /// <summary>Runs frames until the tweens have finished (at least a second and a half of game time).</summary>
    static string Settle(string output = "")
    {
        EngineLoop.RunUntilIdle(1.5f);
        return output;
    }

    static float Number(string text)
    {
        // The invariant culture always reads "0.5" with a dot; any other text throws, and Run
        // catches it.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    static string Click(string name)
    {
        GameObject go = FindActive(name, x => x.GetComponent<Button>() != null || x.GetComponent<Toggle>() != null);
        if (go == null)
            return "not found: no active button or toggle named \"" + name + "\"";
        Button button = go.GetComponent<Button>();
        // The button is checked first, so an object with both a Button and a Toggle is pressed as
        // a button.
        if (button != null)
        {
            if (!button.interactable)
                return "disabled: button \"" + name + "\"";
            button.Press();
        }
        else if (!go.GetComponent<Toggle>().interactable)
            return "disabled: toggle \"" + name + "\"";
        else
            go.GetComponent<Toggle>().Press();
        return "";
    }

    static string TypeText(string name, string text)
    {
        GameObject go = FindActive(name, x => x.GetComponent<InputField>() != null);
        if (go == null)
            return "not found: no active input field named \"" + name + "\"";
        // The whole text is set at once, replacing what was there.
        go.GetComponent<InputField>().text = text;
        return "";
    }

    /// <summary>One finger on a board piece (or at screen "X,Y"), held for the given frames while it moves by delta.</summary>
    static string Touch(string target, Vector2 delta, int frames)
    {
        Vector2 start;
        if (!ScreenPoint(target, out start))
            return "not found: no board piece named \"" + target + "\"";
        Gesture(new[] { start }, new[] { start + delta }, frames);
        return "";
    }

    /// <summary>Two fingers around the screen centre whose distance is multiplied by ratio.</summary>
    static string Pinch(float ratio)
    {
        // The two fingers start 200 pixels apart, either side of the centre. A ratio of 1.5 ends
        // them 300 apart, and a ratio of 1 leaves them where they started.
        Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
        Vector2 half = new Vector2(100f, 0f);
        Gesture(new[] { centre - half, centre + half }, new[] { centre - half * ratio, centre + half * ratio }, 20);
        return "";
    }

    static bool ScreenPoint(string target, out Vector2 point)
    {
        string[] xy = target.Split(',');
        // Text with exactly one comma, such as "100,200", is read as screen coordinates; anything
        // else is looked up as a piece name.
        if (xy.Length == 2)
        {
            point = new Vector2(Number(xy[0]), Number(xy[1]));
            return true;
        }
        GameObject go = FindActive(target, x => x.GetComponent<SaveElement>() != null);
        point = Vector2.zero;
        if (go == null || Scenes.boardCamera == null)
            return false;
        // The depth from WorldToScreenPoint is dropped; only x and y are used.
        Vector3 p = Scenes.boardCamera.WorldToScreenPoint(go.transform.position);
        point = new Vector2(p.x, p.y);
        return true;
    }

    /// <summary>Fingers go down (Began), move in steps (Moved, or Stationary when still), go up (Ended), then are cleared.</summary>
    static void Gesture(Vector2[] from, Vector2[] to, int frames)
    {
        SetTouches(from, TouchPhase.Began);
        EngineLoop.Step();
        for (int f = 1; f <= frames; f++)
        {
            Vector2[] at = new Vector2[from.Length];
            for (int i = 0; i < at.Length; i++)
                at[i] = Vector2.Lerp(from[i], to[i], (float)f / frames);
            // The phase follows the first finger only, so a pinch with ratio 1 reports Stationary
            // for both fingers.
            SetTouches(at, from[0] == to[0] ? TouchPhase.Stationary : TouchPhase.Moved);
            EngineLoop.Step();
        }
        // After Ended, the fingers are cleared and one more frame runs, so the next gesture starts
        // with no finger down. A tap therefore takes 1 + 6 + 1 + 1 = 9 frames.
        SetTouches(to, TouchPhase.Ended);
        EngineLoop.Step();
        Input.touches.Clear();
        EngineLoop.Step();
    }

    static void SetTouches(Vector2[] positions, TouchPhase phase)
    {
        // fingerId is the array index, so each finger keeps the same id from frame to frame.
        Input.touches.Clear();
        for (int i = 0; i < positions.Length; i++)
            Input.touches.Add(new UnityEngine.Touch { fingerId = i, position = positions[i], phase = phase });
    }

    /// <summary>The first active object named name (in hierarchy order) that passes the filter.</summary>
    static GameObject FindActive(string name, Predicate<GameObject> filter)
    {
        if (Scenes.root == null)
            return null;
        // When names repeat, the first match in hierarchy order wins.
        foreach (Transform t in Scenes.root.GetComponentsInChildren<Transform>())
        {
            if (t.name == name && t.gameObject.activeInHierarchy && filter(t.gameObject))
                return t.gameObject;
        }
        return null;
    }

    /// <summary>What is on screen: active texts, buttons, toggles and fields in hierarchy order, then the board.</summary>
    public static string Show()
    {
        StringBuilder sb = new StringBuilder();
        if (Scenes.root != null)
            Show(Scenes.root.transform, sb);
        // The trailing newline is trimmed; without a root the result is empty.
        return sb.ToString().TrimEnd('\n');
    }

    static void Show(Transform t, StringBuilder sb)
    {
        GameObject go = t.gameObject;
        // An inactive object is skipped together with all of its children.
        if (!go.activeInHierarchy)
            return;
        string name = go.name;
        Text text = go.GetComponent<Text>();
        // One object can add several lines, one per component kind, in this order: Text, TMP text,
        // button, toggle, input, camera.
        if (text != null)
            sb.Append("Text ").Append(name).Append(": ").Append(OneLine(text.text)).Append('\n');
        TextMeshProUGUI tmp = go.GetComponent<TextMeshProUGUI>();
        if (tmp != null)
            sb.Append("Text ").Append(name).Append(": ").Append(OneLine(tmp.text)).Append('\n');
        Button button = go.GetComponent<Button>();
        if (button != null)
            sb.Append("Button ").Append(name).Append(button.interactable ? "" : " (disabled)").Append('\n');
        Toggle toggle = go.GetComponent<Toggle>();
        if (toggle != null)
            sb.Append("Toggle ").Append(name).Append(toggle.isOn ? ": on" : ": off").Append(toggle.interactable ? "" : " (disabled)").Append('\n');
        InputField field = go.GetComponent<InputField>();
        if (field != null)
            sb.Append("Input ").Append(name).Append(": ").Append(OneLine(field.text)).Append('\n');
        if (go.GetComponent<Camera>() != null)
            sb.Append("Camera ").Append(name).Append(": at ").Append(Vec(t.position, true)).Append('\n');
        if (go.GetComponent<BoardSetup>() != null)
        {
            // Pieces are listed with their state, removed (inactive) ones included.
            foreach (SaveElement piece in go.GetComponentsInChildren<SaveElement>(true))
                sb.Append(Piece(piece)).Append('\n');
            // Returning here keeps the children of a setup out of the UI listing, since its pieces
            // were already listed above.
            return;
        }
        for (int i = 0; i < t.childCount; i++)
            Show(t.GetChild(i), sb);
    }

    static string Piece(SaveElement piece)
    {
        // Removed takes precedence over hidden.
        string state = piece.IsRemoved() ? "removed" : piece.IsHidden() ? "hidden" : "shown";
        string line = "Piece " + piece.name + ": side " + piece.VisibleSide() + ", " + state;
        SpriteRenderer sprite = piece.GetComponent<SpriteRenderer>();
        Renderer renderer = piece.GetComponent<Renderer>();
        // SpriteRenderer is tested first because it is also a Renderer. Sprite pieces print their
        // sprite name and tint; cubes print their material colour.
        if (sprite != null)
            line += ", sprite " + (sprite.sprite != null ? sprite.sprite.name : "none") + ", colour " + Colour(sprite.color);
        else if (renderer != null)
            line += ", colour " + Colour(renderer.sharedMaterial.color);
        SaveElementSprite counter = piece as SaveElementSprite;
        if (counter != null)
            line += ", count " + counter.NumberOfElements;
        if (piece is SaveElementPlayers)
        {
            line += ", showing";
            // Lists the names of the active children, for example "showing Player1 Player3".
            for (int i = 0; i < piece.transform.childCount; i++)
                if (piece.transform.GetChild(i).gameObject.activeSelf)
                    line += " " + piece.transform.GetChild(i).name;
        }
        // The position is local to the setup and printed without z.
        return line + ", at " + Vec(piece.transform.localPosition, false);
    }

    static string OneLine(string text)
    {
        // null becomes empty. Carriage returns are dropped and line feeds become the two
        // characters backslash and n, so each entry stays on one line.
        return text == null ? "" : text.Replace("\r", "").Replace("\n", "\\n");
    }

    static string Colour(Color c)
    {
        return "(" + F(c.r) + ", " + F(c.g) + ", " + F(c.b) + ", " + F(c.a) + ")";
    }

    static string Vec(Vector3 v, bool z)
    {
        return "(" + F(v.x) + ", " + F(v.y) + (z ? ", " + F(v.z) : "") + ")";
    }

    static string F(float f)
    {
        // Values smaller than 0.005 print as 0, which also removes "-0". Otherwise there are at
        // most two decimals: 1.256 prints as "1.26", -0.003 as "0" and 2 as "2".
        return (Mathf.Abs(f) < 0.005f ? 0f : f).ToString("0.##", CultureInfo.InvariantCulture);
    }
}
