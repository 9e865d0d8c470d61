// A player's session of the game, for the tests: the game started as the host program starts it,
// driven by the host's own commands, with its own PlayerPrefs file and a fixed random seed.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class game_session : IDisposable
{
    public readonly string prefs = Path.Combine(Path.GetTempPath(), "ukiyowave-test-" + Guid.NewGuid().ToString("N") + ".txt");
    public game_host host;
    readonly StringWriter log = new StringWriter();
    readonly TextWriter stdout = Console.Out;

    public game_session(string saved = null)
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs);
        CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
        if (saved != null) File.WriteAllText(prefs, saved.Replace(' ', '\n'));
        Console.SetOut(log);
        restart();
    }

    // the program started anew: what it saved is read back
    public void restart()
    {
        host = new game_host();
        UnityEngine.Random.InitState(7);
        wait(100);   // the title's buttons take presses after 90 frames
    }

    public general general1 => host.general1;
    public ref playdata pdata => ref host.general1.pdata;
    public string output => log.ToString();

    public void wait(int frames) => host.frames(frames);
    public string run(string command) => host.command(command);
    public string find(string name) => host.command("find " + name);
    public string show() => host.command("show");
    public T component<T>(string obj) => GameObject.Find(obj).GetComponent<T>();

    // a finger put down, moved by (dx, dy) screen pixels, and lifted
    public void swipe(float dx, float dy, float x = 320, float y = 568)
    {
        run($"touch {x} {y}");
        run($"move {x + dx / 2} {y + dy / 2}");
        run($"move {x + dx} {y + dy}");
        run("release");
        wait(20);
    }

    // from the title page of that stage, as a player starts it
    public void start_stage(int stage)
    {
        Assert.Equal("", run("click pic" + (5 + stage)));
        wait(180);
        Assert.Contains("play " + (stagename)stage, show());
    }

    // rides the waves as a player would: keeps the finger down on the side the board is heading, turns at the edges,
    // and with short jumps on, swipes up now and then
    public void ride(int frames, Func<bool> until, bool short_jumps = false)
    {
        int dir = 1;
        run("touch 320 400");
        for (int f = 0; f < frames && !until(); f++)
        {
            if (short_jumps && f % 80 == 40 && pdata.pstatus == player_status.ONWAVE)
            {
                run("release");
                run("touch 320 400");
                run("move 320 440");
                run("move 320 480");
                run("release");
                run("touch 320 400");
            }
            if (pdata.ch_pos.x > 220) dir = -1;
            if (pdata.ch_pos.x < -220) dir = 1;
            run($"move {320 + dir * 300} 400");
        }
        run("release");
    }

    public void Dispose()
    {
        Console.SetOut(stdout);
        Assert.Empty(Debug.exceptions);
        File.Delete(prefs);
    }
}
