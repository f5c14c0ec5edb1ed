// Test helper: one game per test in its own data folder, driven by the host's typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play
{
    static readonly List<string> dirs = new List<string>();
    bool debugRow;

    static Play()
    {
        AppDomain.CurrentDomain.ProcessExit += (s, e) => dirs.FindAll(Directory.Exists).ForEach(d => Directory.Delete(d, true));
    }

    // A new data folder (Application.persistentDataPath follows XDG_DATA_HOME) and the title scene.
    public Play()
    {
        string dir = Path.Combine(Path.GetTempPath(), "mk-" + Guid.NewGuid().ToString("N"));
        dirs.Add(dir);
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", dir);
        boot();
    }

    // The title scene, from scratch but in the same data folder.
    public void boot()
    {
        EngineLoop.reset();
        UnityEngine.Random.InitState(7);
        debugRow = false;
        Shell.start();
    }

    public string cmd(string line)
    {
        StringWriter w = new StringWriter();
        Shell.run(line, w);
        return w.ToString();
    }

    // Taps the start button and runs frames until the main scene has started.
    public Play start()
    {
        cmd("tap Title/startBtn");
        while (GameMgr.Instance == null)
        {
            EngineLoop.step();
        }
        EngineLoop.step();
        return this;
    }

    public Play restart()
    {
        boot();
        return start();
    }

    public string show(string path) => cmd("show " + path.TrimEnd('/'));

    public void wait(float s) => cmd("wait " + s.ToString(CultureInfo.InvariantCulture));

    // A tap that must reach its target.
    public void tap(string path) => Assert.Equal("", cmd("tap " + path));

    public void tab(int i) => tap("Canvas/Tabs/Tab" + i);

    // Presses a debug-row button, opening the row first.
    public void debug(string label)
    {
        if (!debugRow)
        {
            cmd("gui debug");
            debugRow = true;
        }
        cmd("gui " + label);
    }

    // Presses a dialog button and lets the dialog fade out.
    public void ok(string dialog = "okCancelDialog", string btn = "okBtn")
    {
        tap("Canvas/Dialogs/" + dialog + "/Btns/" + btn);
        wait(0.5f);
    }

    public int dialogs => EngineLoop.find("Canvas/Dialogs").transform.childCount;

    public string save(string file) => Path.Combine(Application.persistentDataPath, file);

    public static DataMgr dm => DataMgr.Instance;
}
