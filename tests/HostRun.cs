using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The example host as a user runs it: a child process in a fresh temporary folder (so prefs start
/// empty unless a folder is reused), fed commands on standard input; each Send returns what it printed.
/// </summary>
sealed class HostRun : IDisposable
{
    const string Sync = "sync";
    static readonly string root = Path.Combine(Path.GetTempPath(), "arena-tests");
    readonly Process process;
    readonly StringBuilder errors = new StringBuilder();
    public readonly string Folder;

    /// <summary>The folders of an earlier test run go first.</summary>
    static HostRun()
    {
        if (Directory.Exists(root)) Directory.Delete(root, true);
    }

    public HostRun(string folder = null)
    {
        Folder = folder ?? NewFolder();
        ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
        {
            WorkingDirectory = Folder,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        process = Process.Start(start);
        process.ErrorDataReceived += (s, e) => { lock (errors) errors.AppendLine(e.Data); };
        process.BeginErrorReadLine();
    }

    /// <summary>A fresh folder for a run (or for prefs written before one).</summary>
    public static string NewFolder() { return Directory.CreateDirectory(Path.Combine(root, Guid.NewGuid().ToString("N"))).FullName; }

    /// <summary>Sends the commands and returns the lines printed until they are done.</summary>
    public List<string> Send(params string[] commands)
    {
        foreach (string command in commands) process.StandardInput.WriteLine(command);
        process.StandardInput.WriteLine(Sync);
        List<string> lines = new List<string>();
        string line;
        while ((line = process.StandardOutput.ReadLine()) != null && !line.EndsWith("command: " + Sync)) lines.Add(line);
        return lines;
    }

    public List<string> Show(params string[] commands) { return Send(commands.Append("show").ToArray()); }

    /// <summary>Plays from the main menu through a first tutorial into Arena 1.</summary>
    public List<string> StartLevel()
    {
        return Show("tap Play", "wait 0.5", "tap Level", "wait 1", "tap Skip", "wait 1.5", "tap Skip", "wait 5", "tap Skip",
            "wait 1.5", "tap Skip", "tap Skip", "wait 1");
    }

    /// <summary>Holds fire on the nearest enemy of the kinds (all if none) until done; returns every screen seen.</summary>
    public List<List<string>> Hunt(Func<List<string>, bool> done, string wait, params string[] kinds)
    {
        List<List<string>> seen = new List<List<string>>();
        for (int i = 0; i < 500; i++)
        {
            List<string> screen = Show();
            seen.Add(screen);
            if (done(screen)) { Send("up JoystickRight"); return seen; }
            Vector me = Positions(screen, "Player").Single();
            List<Vector> foes = Foes(screen, kinds);
            Send("up JoystickRight", foes.Count == 0 ? "wait 0" : Aim(foes.OrderBy(f => (f - me).Length).First() - me), "wait " + wait);
        }
        throw new Exception("the hunt did not end");
    }

    /// <summary>Fires the handgun at the nearest enemy until the results open; returns that screen.</summary>
    public List<string> Fight()
    {
        Send("tap Slot 2");
        return Hunt(s => Has(s, "Text Result:"), "0.3").Last();
    }

    public static bool Has(IEnumerable<string> screen, string start) { return screen.Any(l => l.StartsWith(start)); }

    public static List<Vector> Foes(IEnumerable<string> screen, params string[] kinds)
    {
        return (kinds.Length > 0 ? kinds : new[] { "Shooter", "Exploder", "Sweeper" }).SelectMany(k => Positions(screen, k + "(Clone)")).ToList();
    }

    /// <summary>The right stick's drag that turns the player toward a world direction (screen up is -z, right is -x).</summary>
    public static string Aim(Vector d)
    {
        double n = Math.Max(d.Length, 1e-6);
        return string.Format(CultureInfo.InvariantCulture, "drag JoystickRight {0:F1} {1:F1}", -d.X / n * 50, -d.Z / n * 50);
    }

    public static IEnumerable<Vector> Positions(IEnumerable<string> screen, string name)
    {
        foreach (string line in screen)
        {
            Match m = Regex.Match(line, @"^(?:Object|Camera) (.+?) at \(([-\d.]+), ([-\d.]+), ([-\d.]+)\)");
            if (m.Success && m.Groups[1].Value == name)
                yield return new Vector(double.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture), double.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture),
                    double.Parse(m.Groups[4].Value, CultureInfo.InvariantCulture));
        }
    }

    /// <summary>The text after "KIND NAME: " on the screen, or null.</summary>
    public static string Value(IEnumerable<string> screen, string kindAndName)
    {
        string line = screen.FirstOrDefault(l => l.StartsWith(kindAndName + ": "));
        return line == null ? null : line.Substring(kindAndName.Length + 2);
    }

    public string Errors { get { lock (errors) return errors.ToString(); } }

    public void Dispose()
    {
        process.StandardInput.Close();
        if (!process.WaitForExit(10000)) process.Kill();
        Assert.DoesNotContain("Exception", Errors);
    }
}

readonly struct Vector
{
    public readonly double X, Y, Z;
    public Vector(double x, double y, double z) { X = x; Y = y; Z = z; }
    public double Length { get { return Math.Sqrt(X * X + Y * Y + Z * Z); } }
    public static Vector operator -(Vector a, Vector b) { return new Vector(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
}
