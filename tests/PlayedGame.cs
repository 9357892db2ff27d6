using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

/// <summary>
/// Plays the game as a player does: play/ in a fresh process for each run, commands on standard input,
/// with a prefs file of its own that lasts from one run to the next.
/// </summary>
public sealed class PlayedGame : IDisposable
{
    /// <summary>
    /// Each run begins with this click; every command list below starts from it.
    /// </summary>
    public const string Start = "click Canvas/ButtonContainer/Start";

    /// <summary>
    /// Seven moves, 2^3 - 1, the fewest for three disks; they carry the whole stack from A to C.
    /// </summary>
    public static readonly string[] SolveLevel3 = [Start, "wait 4", .. Move("A", "C"), .. Move("A", "B"), .. Move("C", "B"), .. Move("A", "C"), .. Move("B", "A"), .. Move("B", "C"), .. Move("A", "C")];

    /// <summary>
    /// Level 3 solved and re-challenged, then Hard chosen in the options; the countdown is over.
    /// </summary>
    public static readonly string[] HardMode = [.. SolveLevel3, "wait 1", "click Canvas/PanelContainer/CompletedDialog/ReChallengeBtn", "wait 4", "click Canvas/ButtonContainer/Options/Button", "click Canvas/PanelContainer/Options/ItemDifficulty/BtnRight", "click Canvas/PanelContainer/Options/Btn_Ok", "wait 4"];

    /// <summary>
    /// GetTempFileName creates the file, and every Run of this instance shares it, so prefs saved
    /// in one run are read by the next.
    /// </summary>
    public readonly string PrefsFile = Path.GetTempFileName();

    /// <summary>
    /// A move is two taps: the source zone's collector picks up, the target's drops.
    /// </summary>
    public static string[] Move(string from, string to)
    {
        return ["tap Hanoi/Plates/" + from + "Zone/DiskCollect", "tap Hanoi/Plates/" + to + "Zone/DiskCollect"];
    }

    /// <summary>
    /// For each show in order: what was printed since the show before, and what it showed (its last line is the mountain's).
    /// </summary>
    public static string[] Screens(string output)
    {
        // The lookbehind keeps each mountain line at the end of its own piece. The last piece,
        // printed after the final show, is dropped.
        return Regex.Split(output, "(?<=\nmountain: [^\n]*\n)")[..^1];
    }

    public string Run(params string[] commands)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Play.dll"));
        // Points the game's prefs at this instance's file instead of a shared one.
        start.Environment["UNITY_PLAYERPREFS"] = PrefsFile;
        using (Process process = Process.Start(start))
        {
            process.StandardInput.Write(string.Join("\n", commands) + "\n");
            // Closing input ends the command stream so the game exits; otherwise ReadToEnd would
            // wait forever.
            process.StandardInput.Close();
            // Reading all output before waiting avoids a deadlock when the pipe's buffer fills.
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output;
        }
    }

    public void Dispose()
    {
        File.Delete(PrefsFile);
    }
}
