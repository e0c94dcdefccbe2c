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
        var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Play.dll"))
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
        };
        info.Environment["PERSISTENT_DATA_PATH"] = DataPath;
        info.Environment["LANG"] = lang;
        info.Environment.Remove("LC_ALL");
        if (adsReady != null) info.Environment["ANDROID_ADS_READY"] = adsReady;
        process = Process.Start(info);
        process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (log) log.AppendLine(e.Data); };
        process.BeginErrorReadLine();
    }

    /// <summary>Everything the game logged to stderr so far.</summary>
    public string Log { get { lock (log) return log.ToString(); } }

    /// <summary>Sends lines, then `show`; returns what stdout printed up to the end of the screen.</summary>
    public string Do(params string[] lines)
    {
        foreach (string line in lines) process.StandardInput.WriteLine(line);
        process.StandardInput.WriteLine("show");
        var output = new StringBuilder();
        string read;
        while ((read = process.StandardOutput.ReadLine()) != null && read != "--") output.AppendLine(read);
        return output.ToString();
    }

    /// <summary>Sends lines and waits for the program to end; returns the rest of stdout.</summary>
    public string End(params string[] lines)
    {
        foreach (string line in lines) process.StandardInput.WriteLine(line);
        process.StandardInput.Close();
        string rest = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return rest;
    }

    public void Dispose()
    {
        if (!process.HasExited) process.Kill();
        process.Dispose();
    }
}
