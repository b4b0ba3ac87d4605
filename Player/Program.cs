// The start: does the engine's part. It fills the scene table, loads the first scene and runs
// frames; standard input takes one command a line (screen, click N, type N text, swipe N DX, wait N, press X Y, release X Y, quit).
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Every frame, command and screen print goes through this one loop on the main thread. Only the
/// reading of standard input runs on its own thread.
/// </summary>
public static class Program
{
    /// <summary>Frames without a screen change (and no request in flight) before the game counts as idle.</summary>
    private const int IdleFrames = 30;

    /// <summary>
    /// Returns 0 on every exit path, including when the scene is not in the table.
    /// </summary>
    public static int Main(string[] args)
    {
        var scene = args.Length > 0 ? args[0] : "login";
        Scenes.Fill();
        Console.WriteLine("Player: scene '" + scene + "'. Commands: screen, click N, type N text, swipe N DX, wait N, press X Y, release X Y, quit");
        // An unknown scene is reported but frames still run, so commands can still be tried.
        if (!SceneManager.Table.ContainsKey(scene))
        {
            Console.WriteLine("Scene '" + scene + "' is not in this build. Scenes: " + string.Join(", ", SceneManager.Table.Keys.DefaultIfEmpty("(none)")));
        }
        else
        {
            SceneManager.Load(scene);
        }

        // ReadLine blocks, so a background thread reads the lines into a queue. CompleteAdding at
        // end of input lets the loop know that no more commands will come.
        var input = new BlockingCollection<string>();
        var reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) input.Add(line);
            input.CompleteAdding();
        }) { IsBackground = true };
        reader.Start();

        // quiet counts frames with no screen change, no request pending and no fade running; the
        // screen prints whenever GuiScreen.Version changes.
        int shown = -1, quiet = 0;
        // A press holds the frames until the next command (its release), so a swipe takes no game time.
        bool held = false;
        while (!Application.quitRequested)
        {
            FrameRunner.Step();
            if (GuiScreen.Version != shown)
            {
                shown = GuiScreen.Version;
                quiet = 0;
                Console.WriteLine("--- screen (frame " + Time.frameCount + ")");
                Console.Write(GuiScreen.Render());
            }
            else if (FrameRunner.Pending == 0 && !(ServiceLocator<Fx.Fader>.InstanceOrNull?.IsRunning ?? false))
            {
                // Frames with a request pending or a fade running do not count, so a command waits
                // until both are over.
                quiet++;
            }
            // Until 30 quiet frames have passed, no command is taken, so each command acts on a
            // settled screen. A held press skips this wait.
            if (quiet < IdleFrames && !held)
            {
                Thread.Sleep(1);
                continue;
            }
            if (input.IsCompleted)
            {
                // After end of input, frames keep running until 120 quiet frames have passed, then
                // the loop exits.
                if (quiet >= IdleFrames * 4) break;
                continue;
            }
            // The wait is 15 ms normally, but has no limit while a press is held, so no frame runs
            // between a press and the next command.
            if (!input.TryTake(out var command, held ? Timeout.Infinite : 15)) continue;
            // Set by each command itself, so whatever command follows a press ends the hold.
            held = command.StartsWith("press ");
            if (!run(command.Trim())) break;
            // Reset so that the next command again waits for 30 quiet frames.
            quiet = 0;
        }
        Console.WriteLine("Player: exit at frame " + Time.frameCount);
        return 0;
    }

    private static bool run(string command)
    {
        if (command.Length == 0) return true;
        Console.WriteLine("> " + command);
        // The split stops at three parts, so "type 2 hello world" gives the field number 2 and the
        // text "hello world" with its space.
        var parts = command.Split(new[] { ' ' }, 3);
        int n = 0;
        // n stays 0 when the second word is not a number; hasNumber guards every case that uses
        // it.
        var hasNumber = parts.Length > 1 && int.TryParse(parts[1], out n);
        switch (parts[0])
        {
            case "press":
            case "release":
                if (!hasNumber || parts.Length < 3 || !int.TryParse(parts[2], out var y))
                {
                    Console.WriteLine("no point " + (parts.Length > 1 ? parts[1] : ""));
                    break;
                }
                // The position is set before the press or release, so the button event happens at
                // that point.
                Input.mousePosition = new Vector3(n, y, 0);
                if (parts[0] == "press") Input.Press(KeyCode.Mouse0); else Input.Release(KeyCode.Mouse0);
                break;
            case "quit":
                return false;
            case "screen":
                Console.Write(GuiScreen.Render());
                break;
            case "click":
                if (!hasNumber || !GuiScreen.Click(n)) Console.WriteLine("no button " + (parts.Length > 1 ? parts[1] : ""));
                break;
            case "type":
                if (!hasNumber || !GuiScreen.Type(n, parts.Length > 2 ? parts[2] : "")) Console.WriteLine("no field " + (parts.Length > 1 ? parts[1] : ""));
                break;
            case "swipe":
                if (!hasNumber || parts.Length < 3 || !int.TryParse(parts[2], out var dx) || !GuiScreen.Swipe(n, dx)) Console.WriteLine("no item " + (parts.Length > 1 ? parts[1] : ""));
                break;
            case "wait":
                // "wait" alone runs one frame and "wait 5" runs five, without checking for quiet
                // frames.
                for (int i = 0; i < (hasNumber ? n : 1); i++) FrameRunner.Step();
                break;
            default:
                Console.WriteLine("commands: screen, click N, type N text, swipe N DX, wait N, press X Y, release X Y, quit");
                break;
        }
        return true;
    }
}
