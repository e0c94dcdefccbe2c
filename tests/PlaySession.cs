using System.Diagnostics;
using System.Text;

/// <summary>
/// A game of its own: examples/Play in a fresh process, with its own saved data, fed typed lines.
/// </summary>
public sealed class PlaySession : IDisposable
{
    private readonly Process process;
    private readonly StringBuilder log = new StringBuilder();
    public string DataPath { get; }

    public PlaySession(string adsReady = null, string dataPath = null, string lang = "en_US.UTF-8")
    {
        DataPath = dataPath ?? Directory.CreateTempSubdirectory("play").FullName;
        // The game's log (stderr) joins stdout, so it stays in order with the screen.
        var info = new ProcessStartInfo("/bin/sh", new[] { "-c", "exec dotnet \"$0\" 2>&1", Path.Combine(AppContext.BaseDirectory, "Play.dll") })
        {
            RedirectStandardInput = true, RedirectStandardOutput = true,
        };
        info.Environment["PERSISTENT_DATA_PATH"] = DataPath;
        info.Environment["LANG"] = lang;
        info.Environment.Remove("LC_ALL");
        if (adsReady != null) info.Environment["ANDROID_ADS_READY"] = adsReady;
        else info.Environment.Remove("ANDROID_ADS_READY");
        process = Process.Start(info);
    }

    /// <summary>Everything the player and the game printed so far.</summary>
    public string Log { get { return log.ToString(); } }

    /// <summary>Sends lines, then `show`; returns what stdout printed up to the end of the screen.</summary>
    public string Do(params string[] lines)
    {
        foreach (string line in lines) process.StandardInput.WriteLine(line);
        process.StandardInput.WriteLine("show");
        var output = new StringBuilder();
        string read;
        while ((read = process.StandardOutput.ReadLine()) != null && read != "--") output.AppendLine(read);
        log.Append(output);
        return output.ToString();
    }

    /// <summary>Sends lines and waits for the program to end; returns the rest of stdout.</summary>
    public string End(params string[] lines)
    {
        foreach (string line in lines) process.StandardInput.WriteLine(line);
        process.StandardInput.Close();
        string rest = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        log.Append(rest);
        return rest;
    }

    /// <summary>
    /// Plays as a user would: every 3 frames each runner goes to the lane away from the nearest
    /// obstacle ahead on its side, until the screen satisfies the condition or the run ends. The
    /// lane a runner is in is read off the screen, since an earlier call may have left it outside.
    /// </summary>
    public string Steer(Func<string, bool> until, int maxSteps = 5000)
    {
        string screen = Do();
        for (int step = 0; step < maxSteps && !until(screen) && !screen.Contains("  Result ") && !screen.Contains("AdsPanel ("); step++)
        {
            var objects = ShowOutput.Objects(screen);
            foreach (string side in new[] { "Left", "Right" })
            {
                var runner = objects.Find(o => o.Name == "Player" + side);
                var ahead = objects.Where(o => o.Name.StartsWith("Enemy") && (side == "Left") == (o.X < 0) && o.Y > runner.Y - 95)
                    .OrderBy(o => o.Y).ToList();
                if (ahead.Count == 0) continue;
                bool outer = Math.Abs(ahead[0].X) < 150;
                if (outer != Math.Abs(runner.X) > 187.5f)
                    Do((outer ? "press" : "release") + " GamingPanel/AllControl/" + side + "Control");
            }
            screen = Do("wait 0.05");
        }
        return screen;
    }

    public void Dispose()
    {
        if (!process.HasExited) process.Kill();
        process.Dispose();
    }
}

/// <summary>Reads `show` output: each object's name and position, in screen order.</summary>
public static class ShowOutput
{
    public static List<(string Name, float X, float Y)> Objects(string screen)
    {
        var all = new List<(string, float, float)>();
        foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(screen, @"^\s*(\S+) \((-?[\d.]+),(-?[\d.]+)\)", System.Text.RegularExpressions.RegexOptions.Multiline))
            all.Add((m.Groups[1].Value, float.Parse(m.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture), float.Parse(m.Groups[3].Value, System.Globalization.CultureInfo.InvariantCulture)));
        return all;
    }

    /// <summary>The score shown while running, e.g. 12 for "12M".</summary>
    public static int Score(string screen)
    {
        var m = System.Text.RegularExpressions.Regex.Match(screen, "^  Score .*\\n    Text \\S+ \"(\\d+)M\"", System.Text.RegularExpressions.RegexOptions.Multiline);
        return m.Success ? int.Parse(m.Groups[1].Value) : -1;
    }
}
