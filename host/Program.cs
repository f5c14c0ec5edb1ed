// The program: starts in the "title" scene and runs typed commands (one a line on stdin) in place of a finger.
using System;
using System.Globalization;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Shell
{
    // Registers the scenes, loads "title" and runs its first frame (Start wires the buttons).
    public static void start()
    {
        SceneBuilder.register();
        EngineLoop.loadScene("title");
        EngineLoop.step();
    }

    // Runs one command; false on `quit` or once the game has quit.
    public static bool run(string line, TextWriter output)
    {
        string l = line.Trim();
        int sp = l.IndexOf(' ');
        string cmd = sp < 0 ? l : l.Substring(0, sp);
        string arg = sp < 0 ? "" : l.Substring(sp + 1).Trim();
        float v;
        switch (cmd)
        {
            case "":
                break;
            case "quit":
                return false;
            case "wait":
                if (!number(arg, out v))
                {
                    goto default;
                }
                EngineLoop.run(v);
                break;
            case "tap":
            case "hold":
            case "release":
                pointer(cmd, arg, output);
                break;
            case "slide":
                int k = arg.LastIndexOf(' ');
                if (k < 0 || !number(arg.Substring(k + 1), out v))
                {
                    goto default;
                }
                slide(arg.Substring(0, k).Trim(), v, output);
                break;
            case "gui":
                EngineLoop.pressGui(arg);
                EngineLoop.step();
                if (EngineLoop.guiMissed(arg))
                {
                    output.WriteLine("not found: " + arg);
                }
                break;
            case "show":
                show(arg, output);
                break;
            default:
                output.WriteLine("unknown command");
                break;
        }
        return !EngineLoop.quit;
    }

    static bool number(string s, out float v)
    {
        return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v);
    }

    static GameObject target(string path, TextWriter output)
    {
        GameObject go = path.Length == 0 ? null : EngineLoop.find(path);
        if (go == null)
        {
            output.WriteLine("not found: " + path);
        }
        return go;
    }

    static void pointer(string cmd, string path, TextWriter output)
    {
        GameObject go = target(path, output);
        if (go == null)
        {
            return;
        }
        bool ok = cmd == "tap" ? EngineLoop.tap(go) : cmd == "hold" ? EngineLoop.pointerDown(go) : EngineLoop.pointerUp(go);
        if (!ok)
        {
            output.WriteLine("refused: " + path);
        }
        EngineLoop.step();
    }

    static void slide(string path, float value, TextWriter output)
    {
        GameObject go = target(path, output);
        if (go == null)
        {
            return;
        }
        Slider s = go.GetComponent<Slider>();
        if (s == null || !EngineLoop.canReceive(go))
        {
            output.WriteLine("refused: " + path);
            return;
        }
        s.value = value;
        EngineLoop.pointerUp(go);
        EngineLoop.step();
    }

    // Prints what the screen shows: active objects, skipping subtrees under a CanvasGroup at alpha 0.
    static void show(string path, TextWriter output)
    {
        if (path.Length == 0)
        {
            foreach (string root in SceneBuilder.roots)
            {
                GameObject r = EngineLoop.find(root);
                if (r != null)
                {
                    walk(r.transform, root, output);
                }
            }
            GUI.labels.ForEach(l => output.WriteLine("GUI: " + l));
            return;
        }
        GameObject go = target(path, output);
        if (go == null)
        {
            return;
        }
        for (Transform t = go.transform.parent; t != null; t = t.parent)
        {
            if (!shown(t))
            {
                return;
            }
        }
        walk(go.transform, path, output);
    }

    static bool shown(Transform t)
    {
        CanvasGroup cg = t.GetComponent<CanvasGroup>();
        return t.gameObject.activeSelf && (cg == null || cg.alpha > 0f);
    }

    static void walk(Transform t, string path, TextWriter output)
    {
        if (!shown(t))
        {
            return;
        }
        TMP_Text tmp = t.GetComponent<TMP_Text>();
        Text text = t.GetComponent<Text>();
        string s = tmp != null ? tmp.text : text != null ? text.text : null;
        if (!string.IsNullOrEmpty(s))
        {
            output.WriteLine(path + ": " + s.Replace("\r", "").Replace("\n", " | "));
        }
        Toggle tgl = t.GetComponent<Toggle>();
        if (tgl != null)
        {
            output.WriteLine(path + ": " + (tgl.isOn ? "[x]" : "[ ]"));
        }
        Slider sld = t.GetComponent<Slider>();
        if (sld != null)
        {
            output.WriteLine(path + ": slider " + sld.value.ToString("0.00", CultureInfo.InvariantCulture));
        }
        Button btn = t.GetComponent<Button>();
        if (btn != null && !btn.interactable)
        {
            output.WriteLine(path + ": button (disabled)");
        }
        foreach (Transform child in t)
        {
            walk(child, path + "/" + child.name, output);
        }
    }
}

public static class Program
{
    public static void Main()
    {
        Shell.start();
        string line;
        while ((line = Console.ReadLine()) != null && Shell.run(line, Console.Out))
        {
        }
    }
}
