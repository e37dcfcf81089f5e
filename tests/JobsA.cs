/*
 * End-to-end tests that play the example host through HostRun. Each test starts the host in a
 * folder, sends tap, drag, axis and wait commands, and asserts on the screen lines the host prints
 * back. Progress carries between runs only through the folder's game.prefs file: a test that needs
 * earlier progress either writes prefs lines with Prefs before starting, or reuses the folder of
 * an earlier run after that run is disposed. Lines are matched exactly, by prefix through
 * HostRun.Has and HostRun.Value, or by parsed object positions. Wait lengths are chosen so that a
 * state is seen just before or just after it changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>The game's jobs from start to enemy fights, each played through the example host as a user would.</summary>
public class JobsA
{
    /// <summary>
    /// The suffix the host prints for a fully filled, fully opaque image; it is appended to image
    /// lines that are matched exactly.
    /// </summary>
    const string Full = " fill 1.00 alpha 1.00";
    /// <summary>
    /// World positions of the three enemy spawners, against which new enemies are checked.
    /// </summary>
    static readonly Vector[] Spawners = { new Vector(-8, 0, -12), new Vector(8, 0, -12), new Vector(0, 0, -14) };

    /// <summary>
    /// Single throws unless exactly one object of that name is on screen, so each position lookup
    /// also asserts there is exactly one.
    /// </summary>
    static Vector Pos(List<string> screen, string name) { return HostRun.Positions(screen, name).Single(); }

    /// <summary>
    /// The text after " facing " on the object's line, compared as a string to tell whether the
    /// object turned.
    /// </summary>
    static string Facing(List<string> screen, string name) { return screen.Single(l => l.StartsWith("Object " + name + " at")).Split(" facing ")[1]; }

    /// <summary>
    /// The current value before the slash in the health slider's "current/max" text.
    /// </summary>
    static int Health(List<string> screen) { return int.Parse(HostRun.Value(screen, "Slider Health").Split('/')[0]); }

    static void Shows(List<string> screen, params string[] lines) { foreach (string line in lines) Assert.Contains(line, screen); }

    /// <summary>Adds lines "type key value" to the folder's prefs (a new folder if null), as the host keeps them.</summary>
    static string Prefs(string folder, params string[] lines)
    {
        folder = folder ?? HostRun.NewFolder();
        // Lines are appended, so repeated calls add to the same file; spaces become tabs to match
        // the host's layout.
        File.AppendAllLines(Path.Combine(folder, "game.prefs"), lines.Select(l => l.Replace(' ', '\t')));
        return folder;
    }

    [Fact]
    public void StartTheGame()
    {
        // Key names carry %20 for their spaces. This progress marks the levels as set up, level 2
        // as the last unlocked and unlocked, and Arena 1 as having 3 stars.
        string[] progress = { "int levelsInitializedKey 1", "int lastLevelUnlocked 1", "int Arena%202unlocked 1", "int Arena%201stars 3" };
        string folder = Prefs(null, progress.Append("float VersionKey 1.0").ToArray());
        using (HostRun first = new HostRun(folder))
        {
            // The menu shows its music and no loading screen; Play then shows the loading message
            // before the picker opens.
            List<string> menu = first.Show();
            Shows(menu, "Scenes: Main Menu", "Music: Menu Music (volume 1.00)");
            Assert.False(HostRun.Has(menu, "Image Loading Screen"));
            Assert.Contains("Text Loading Message: Loading...", first.Show("tap Play"));
            Shows(first.Show("wait 0.5"), "Text Level Title: The Yard", "Image Star 1: Star Outline" + Full); // another version: wiped
        }
        File.Delete(Path.Combine(folder, "game.prefs"));
        // The same progress stored under VersionKey 2.2 survives the start, so the picker opens on
        // the last unlocked level, The Docks, with no lockpad.
        Prefs(folder, progress.Append("float VersionKey 2.2").ToArray());
        using HostRun run = new HostRun(folder);
        List<string> s = run.Show("tap Play", "wait 0.5");
        Assert.True(s.Contains("Text Level Title: The Docks") && !HostRun.Has(s, "Image Lockpad"), "the game's version: kept");
    }

    [Fact]
    public void MainMenu()
    {
        using HostRun run = new HostRun();
        List<string> s = run.Show();
        // The toggle starts on, and one tap switches both its state and which of the on and off
        // images is shown.
        Assert.True(s.Contains("Toggle Sound Toggle: on") && HostRun.Has(s, "Image Sound On:") && !HostRun.Has(s, "Image Sound Off:"));
        s = run.Show("tap Sound Toggle");
        Assert.True(s.Contains("Toggle Sound Toggle: off") && HostRun.Has(s, "Image Sound Off:") && !HostRun.Has(s, "Image Sound On:"));
        s = run.Show("tap Start", "wait 1.1");
        // 1.1 s after Start, the intro particles number between 30 and 49 and the menu camera is
        // away from its rest position.
        Assert.InRange(int.Parse(HostRun.Value(s, "Particles Intro Particles").Replace("emitting ", "")), 30, 49);
        Assert.False(s.Contains("Camera Menu Camera at (0.00, 1.00, -10.00)"), "shaking");
        Assert.Contains("Music: Menu Music (volume 1.00)", s);
        // One second later the camera is back at rest at (0, 1, -10).
        Assert.Contains("Camera Menu Camera at (0.00, 1.00, -10.00)", run.Show("wait 1"));
        Assert.Contains("Text Loading Message: Loading...", run.Show("tap Play"));
        s = run.Show("wait 0.1");
        // Play shows the loading message, and 0.1 s later the level select is loaded and the
        // message is gone.
        Assert.True(s.Contains("Scenes: Level Select") && !HostRun.Has(s, "Text Loading Message"));
    }

    [Fact]
    public void LevelPicker()
    {
        string folder;
        using (HostRun first = new HostRun())
        {
            // The first run's folder is kept so that a second run can read its prefs with extra
            // lines added.
            folder = first.Folder;
            List<string> s = first.Show("tap Play", "wait 0.5");
            // A fresh start opens on The Yard with a best score of 0 and every star as an outline.
            Shows(s, "Text Level Title: The Yard", "Text Best Score: Best Score: 0", "Image Level Image: Arena 1" + Full,
                "Image Star 1: Star Outline" + Full, "Image Star 3: Star Outline" + Full);
            Assert.False(HostRun.Has(s, "Image Lockpad"));
            // Left at the first level stays on the first level.
            Assert.Contains("Text Level Title: The Yard", first.Show("tap Left"));
            s = first.Show("tap Right");
            // Right shows the second level with its lockpad.
            Assert.True(s.Contains("Text Level Title: The Docks") && HostRun.Has(s, "Image Lockpad: Lockpad"));
            Assert.Contains("Scenes: Level Select", first.Show("tap Level", "wait 1")); // locked, also after browsing back
            Assert.Contains("Text Level Title: The Docks", first.Show("tap Right"));
            Assert.Contains("Scenes: Main Menu", first.Show("tap Main Menu", "wait 0.5"));
        }
        // Arena 1 gets a score of 120 and 2 stars, so the picker fills the second star and leaves
        // the third as an outline, while level 2 stays locked.
        Prefs(folder, "int Arena%201score 120", "int Arena%201stars 2");
        using HostRun run = new HostRun(folder);
        Shows(run.Show("tap Play", "wait 0.5"), "Text Best Score: Best Score: 120", "Image Star 2: Star" + Full, "Image Star 3: Star Outline" + Full);
        Assert.True(HostRun.Has(run.Show("tap Right"), "Image Lockpad: Lockpad"));
    }

    [Fact]
    public void PlayLevelFromPicker()
    {
        string folder;
        using (HostRun first = new HostRun())
        {
            folder = first.Folder;
            // The first start of a level goes through the tutorial; these skips and waits are the
            // same as StartLevel's, and Fight then plays on to Victory.
            Assert.Contains("Scenes: Tutorial", first.Show("tap Play", "wait 0.5", "tap Level", "wait 1"));
            first.Send("tap Skip", "wait 1.5", "tap Skip", "wait 5", "tap Skip", "wait 1.5", "tap Skip", "tap Skip", "wait 1");
            Assert.Contains("Text Result: Victory!", first.Fight());
        }
        using HostRun run = new HostRun(folder); // a later start remembers the win
        List<string> s = run.Show("tap Play", "wait 0.5");
        // After the win, the picker opens on The Docks, unlocked, with neither the Normal nor the
        // Endless button.
        Assert.True(s.Contains("Text Level Title: The Docks") && !HostRun.Has(s, "Button Normal") && !HostRun.Has(s, "Button Endless") && !HostRun.Has(s, "Image Lockpad"));
        s = run.Show("tap Left");
        // The level already won offers both Normal and Endless.
        Assert.True(s.Contains("Text Level Title: The Yard") && HostRun.Has(s, "Button Normal") && HostRun.Has(s, "Button Endless"));
        // Endless shows a wave number with no fixed total, together with the infinity image.
        Shows(run.Show("tap Endless", "wait 1"), "Scenes: Arena 1", "Text Wave: Wave 1/", "Image Endless Wave: Infinity" + Full);
        s = run.Show("tap Pause", "tap Level Select", "wait 1", "tap Left", "tap Normal", "wait 1");
        // Back through pause and the picker, Normal starts the same level with two waves, six
        // monsters and no endless image.
        Shows(s, "Scenes: Arena 1", "Text Wave: Wave 1/2", "Text Monsters: Monsters 6");
        Assert.False(HostRun.Has(s, "Image Endless Wave"));
    }

    [Fact]
    public void Tutorial()
    {
        string folder;
        using (HostRun run = new HostRun())
        {
            folder = run.Folder;
            // Each tutorial message is checked after the waits that reveal it; some steps move on
            // with a Skip tap and others with time alone.
            Shows(run.Show("tap Play", "wait 0.5", "tap Level", "wait 1.5"), "Text Message: Aim And Shoot", "Text Tap Message: Tap Skip to go on");
            Assert.Contains("Text Message: Move", run.Show("tap Skip", "wait 1.5"));
            Assert.Contains("Text Message: Tap to select your weapon", run.Show("tap Skip", "wait 1"));
            Assert.Contains("Text Message: Some weapons have infinite ammo", run.Show("wait 1.5"));
            Assert.Contains("Text Message: Some are close combat", run.Show("wait 1.5"));
            Assert.Contains("Text Message: Tap to throw a grenade!", run.Show("wait 1", "tap Skip", "wait 1.5"));
            // The last message is still shown in the Tutorial scene, and one more Skip loads Arena
            // 1.
            Shows(run.Show("tap Skip", "wait 1"), "Text Message: You're ready to go", "Scenes: Tutorial");
            Assert.Contains("Scenes: Arena 1", run.Show("tap Skip", "wait 1"));
        }
        using (HostRun run = new HostRun(folder))
            Assert.Contains("Scenes: Arena 1", run.Show("tap Play", "wait 0.5", "tap Level", "wait 1")); // done: no tutorial
    }

    [Fact]
    public void LevelStart()
    {
        using HostRun run = new HostRun();
        List<string> s = run.StartLevel();
        // Arena 1 starts with the player at the origin and the camera at (0, 12, 7), announces
        // wave 1 of 2 with six monsters, and shows three grenades, full health, all three slot
        // icons and five rockets for slot 3.
        Shows(s, "Scenes: Arena 1", "Object Player at (0.00, 0.00, 0.00) facing 0", "Camera Main Camera at (0.00, 12.00, 7.00)",
            "Text Message: Wave incoming!", "Sound: Wave Incoming", "Text Wave: Wave 1/2", "Text Monsters: Monsters 6", "Text Grenades: 3",
            "Slider Health: 100/100", "Image Icon 1: Katana" + Full, "Image Icon 2: Handgun" + Full, "Image Icon 3: Launcher" + Full, "Text Ammo 3: 5");
        // The spawn markers are no longer shown as objects once play starts.
        Assert.False(HostRun.Has(s, "Object Player Spawn Marker") || HostRun.Has(s, "Object Camera Spawn Marker"));
    }

    [Fact]
    public void MoveAndAim()
    {
        using HostRun run = new HostRun();
        run.StartLevel();
        // Dragging the left stick up for 0.5 s moves the player toward -z, since screen up is -z.
        List<string> s = run.Show("tap Slot 2", "drag JoystickLeft 0 50", "wait 0.5", "up JoystickLeft", "wait 0.1");
        Vector me = Pos(s, "Player"), eye = Pos(s, "Main Camera") - me;
        Assert.True(me.Z < -1.5 && Math.Abs(me.X) < 0.1, "up the screen (-z)");
        // The camera keeps its offset of 7 along z from the player.
        Assert.True(Math.Abs(eye.X) < 0.1 && Math.Abs(eye.Z - 7) < 0.1, "the camera follows");
        // Horizontal 1 held for 3 s walks the player toward -x until the wall stops it.
        s = run.Show("axis Horizontal 1", "wait 3", "axis Horizontal 0");
        me = Pos(s, "Player");
        Assert.InRange(me.X, -5.5, -4.0); // the wall at x=-6 stops the walk toward -x
        Vector hand = Pos(s, "Handgun(Clone)") - me;
        // The handgun at +0.4 x and +0.5 z from the player shows the player facing +z.
        Assert.True(Math.Abs(hand.X - 0.4) < 0.05 && Math.Abs(hand.Z - 0.5) < 0.05, "facing +z");
        s = run.Show("axis Horizontal 0.5", "wait 0.5");  // a half push into the wall neither moves nor bounces the player
        Assert.Equal(me.X, Pos(s, "Player").X);
        // X is exactly the same during the half push and after the axis is released.
        Assert.Equal(me.X, Pos(run.Show("wait 0.1", "axis Horizontal 0"), "Player").X);
        // A right-stick drag of +50 on x aims toward -x, which moves the handgun to -0.5 x and
        // +0.4 z.
        s = run.Show("drag JoystickRight 50 0", "wait 0.2", "up JoystickRight");
        hand = Pos(s, "Handgun(Clone)") - Pos(s, "Player");
        Assert.True(Math.Abs(hand.X + 0.5) < 0.05 && Math.Abs(hand.Z - 0.4) < 0.05, "turned toward -x");
    }

    [Fact]
    public void Shoot()
    {
        using HostRun run = new HostRun();
        run.StartLevel();
        List<string> s = run.Show("tap Slot 1", "drag JoystickLeft 0 -50", "wait 0.7", "up JoystickLeft");
        // Walking down for 0.7 s takes the player past 2.5 on z, within the katana's reach of the
        // crate.
        Assert.True(HostRun.Has(s, "Object Crate at") && Pos(s, "Player").Z > 2.5);
        s = run.Show("drag JoystickRight 0 -50", "wait 0.5", "up JoystickRight");
        Assert.True(s.Contains("Sound: Slash") && !HostRun.Has(s, "Object Crate at"), "the katana's swing cuts the crate");
        run.Send("tap Slot 2");
        run.Hunt(x => HostRun.Value(x, "Text Monsters") == "Monsters 5", "0.3"); // the handgun's rays kill
        // Slot 3 fires one rocket straight up the screen; the ammo text drops from 5 to 4 and a
        // rocket object appears.
        s = run.Show("tap Slot 3", "drag JoystickRight 0 50", "wait 0.1", "up JoystickRight");
        Assert.True(s.Contains("Text Ammo 3: 4") && HostRun.Has(s, "Object Rocket(Clone)"));
        Assert.Contains(Enumerable.Range(0, 15).Select(i => run.Show("wait 0.1")), // the rocket blows up away from the player
            x => HostRun.Positions(x, "Explosion(Clone)").Any(e => (e - Pos(x, "Player")).Length > 3));
    }

    [Fact]
    public void SwitchWeapons()
    {
        using HostRun run = new HostRun();
        List<string> s = run.StartLevel();
        // Each row pairs a tap with the only ring and weapon that may then be shown; the level
        // starts on slot 3 with the launcher, and the five rockets stay the only ammo text
        // throughout.
        foreach ((string tap, int ring, string weapon) in new[] { ("", 3, "Launcher"), ("tap Slot 1", 1, "Katana"), ("tap Slot 2", 2, "Handgun"), ("tap Slot 3", 3, "Launcher") })
        {
            if (tap != "") s = run.Show(tap);
            Assert.Equal(new[] { "Image Ring " + ring + ": Ring" + Full }, s.Where(l => l.StartsWith("Image Ring")));
            Assert.Equal(new[] { weapon }, new[] { "Katana", "Handgun", "Launcher" }.Where(w => HostRun.Has(s, "Object " + w + "(Clone)")));
            Assert.Equal(new[] { "Text Ammo 3: 5" }, s.Where(l => l.StartsWith("Text Ammo")));
        }
    }

    [Fact]
    public void TimedWeaponPickup()
    {
        using HostRun run = new HostRun();
        run.StartLevel();
        // Walking left for 0.8 s collects the minigun pickup into slot 3, and the later Slot 2 tap
        // has no effect.
        List<string> s = run.Show("drag JoystickLeft -50 0", "wait 0.8", "up JoystickLeft", "tap Slot 2");
        Assert.True(!HostRun.Has(s, "Object Minigun Pickup") && s.Contains("Image Icon 3: Minigun" + Full));
        Assert.Equal(new[] { "Image Ring 3: Ring" + Full }, s.Where(l => l.StartsWith("Image Ring"))); // switching locked
        // The minigun replaces the held weapon, and slot 3's ammo text is hidden.
        Assert.True(HostRun.Has(s, "Object Minigun(Clone)") && !HostRun.Has(s, "Object Handgun(Clone)") && !HostRun.Has(s, "Text Ammo 3"));
        // The timer counts down from 10: just under 10 at once, and between 7.5 and 8 two seconds
        // later.
        Assert.Matches(@"^9\.[5-9]\d?/10$", HostRun.Value(s, "Slider Timer 3"));
        Assert.Matches(@"^7\.[5-9]\d?/10$", HostRun.Value(run.Show("wait 2"), "Slider Timer 3"));
        s = run.Hunt(x => !HostRun.Has(x, "Slider Timer 3"), "0.3", "Shooter").Last(); // the sweeper is spared: no victory yet
        // When the timer runs out, slot 3 goes back to the launcher with its five rockets, and
        // switching works again.
        Shows(s, "Image Icon 3: Launcher" + Full, "Text Ammo 3: 5");
        Assert.True(HostRun.Has(s, "Object Launcher(Clone)") && !HostRun.Has(s, "Object Minigun(Clone)"));
        Assert.Contains("Image Ring 2: Ring" + Full, run.Show("tap Slot 2"));
    }

    [Fact]
    public void Grenades()
    {
        using HostRun run = new HostRun();
        run.StartLevel();
        List<string> s = run.Show("tap Throw", "wait 0.6");
        // One throw spends one of the three grenades.
        Assert.Contains("Text Grenades: 2", s);
        // While blinking, the grenade's line ends with a red tint; 0.25 s later it shows no tint
        // at all.
        Assert.EndsWith("RGBA(1.000, 0.000, 0.000, 1.000)", s.Single(l => l.StartsWith("Object Grenade(Clone)"))); // blinking red
        Assert.DoesNotContain("RGBA", run.Show("wait 0.25").Single(l => l.StartsWith("Object Grenade(Clone)"))); // then white
        // At 0.6 + 0.25 + 0.9 = 1.75 s after the throw the grenade is still there; at 2.15 s it
        // has blown up with its sound, within 1.5 of where it lay.
        Vector grenade = Pos(run.Show("wait 0.9"), "Grenade(Clone)"); // not yet exploded
        s = run.Show("wait 0.4");
        Assert.True(s.Contains("Sound: Grenade Blast") && !HostRun.Has(s, "Object Grenade(Clone)") && (Pos(s, "Explosion(Clone)") - grenade).Length < 1.5);
        Assert.False(HostRun.Has(s, "Object Crate at"), "the blast destroys the crate beside it");
        // Two more throws, each given time to land and blow up, bring the count down to 0.
        Assert.Contains("Text Grenades: 0", run.Show("tap Slot 1", "drag JoystickRight 0 50", "wait 0.1", "up JoystickRight", "tap Throw", "wait 1.1", "tap Throw", "wait 2.5"));
        s = run.Show("tap Throw", "wait 0.1");
        Assert.True(s.Contains("Text Grenades: 0") && !HostRun.Has(s, "Sound: Throw") && !HostRun.Has(s, "Object Grenade(Clone)"), "none thrown at 0");
    }

    [Fact]
    public void EnemyWaves()
    {
        using HostRun run = new HostRun();
        run.StartLevel();
        run.Send("tap Slot 2");
        int n = -1; // wave 2's sweeper is spared, on its spawner, until the others of wave 2 are out
        // n counts only screens that show the sweeper, so this hunt ends from the 42nd such
        // screen, once the sweeper is the only foe left.
        List<List<string>> seen = run.Hunt(x => HostRun.Has(x, "Object Sweeper(Clone)") && ++n > 40 && HostRun.Foes(x).Count == 1, "0.1", "Shooter", "Exploder");
        // The second hunt fires at every kind, the sweeper included, until the results appear.
        seen.AddRange(run.Hunt(x => HostRun.Has(x, "Text Result:"), "0.1"));
        Assert.Contains("Text Result: Victory!", seen.Last());
        // A screen with more foes than the one before it marks a spawn; because the first screen
        // is skipped, index i in Where points at that earlier screen.
        List<List<Vector>> spawned = seen.Skip(1).Select(x => HostRun.Foes(x)).Where((f, i) => f.Count > HostRun.Foes(seen[i]).Count).ToList();
        Assert.True(spawned.Count >= 3);
        foreach (List<Vector> foes in spawned)
        {
            // The foes within 0.5 of a spawner are the new ones, and each must be the only foe
            // within 4.5 of itself.
            List<Vector> fresh = foes.Where(f => Spawners.Any(p => (f - p).Length < 0.5)).ToList();
            Assert.True(fresh.Count > 0 && fresh.All(f => foes.Count(o => (o - f).Length < 4.5) == 1), "new at a spawner, not on another");
        }
        // HUD pairs over the whole run, with empty screens dropped and repeats removed, must fall
        // one monster at a time and switch to wave 2 at three monsters.
        List<string> hud = seen.Select(x => HostRun.Value(x, "Text Wave") + ", " + HostRun.Value(x, "Text Monsters")).Where(l => l != ", ").Distinct().ToList();
        Assert.Equal(new[] { "Wave 1/2, Monsters 6", "Wave 1/2, Monsters 5", "Wave 1/2, Monsters 4", "Wave 2/2, Monsters 3",
            "Wave 2/2, Monsters 2", "Wave 2/2, Monsters 1" }, hud);
    }

    [Fact]
    public void EnemiesFight()
    {
        using HostRun run = new HostRun();
        run.StartLevel();
        List<List<string>> seen = new List<List<string>> { run.Show() };
        // Screens are taken every 0.1 s, up to 50 of them, until the explosion sound is heard.
        for (int i = 0; i < 50 && !seen.Last().Contains("Sound: Explosion"); i++) seen.Add(run.Show("wait 0.1"));
        // For each screen, the distance from the player to the nearest shooter, or 99 when no
        // shooter is shown.
        List<double> near = seen.Select(x => HostRun.Positions(x, "Shooter(Clone)").Select(p => (p - Pos(x, "Player")).Length).DefaultIfEmpty(99).Min()).ToList();
        Assert.True(near.First(d => d < 99) > 10 && near.Min() < 8, "shooters chase");
        // Shooters never come closer than 2, and after their closest point they back off by more
        // than 0.3.
        Assert.True(near.Min() > 2 && near.Skip(near.IndexOf(near.Min())).Max() > near.Min() + 0.3, "and keep their distance");
        Assert.Contains(seen, x => HostRun.Has(x, "Object Bullet(Clone)") && x.Contains("Sound: Enemy Shot"));
        Assert.Contains(seen, x => Health(x) == 95); // a shooter's bullet
        // before is the screen just ahead of the explosion: the exploder is on it and gone after,
        // and 0.3 s later health has fallen by at least 30 from it.
        List<string> last = seen.Last(), before = seen[seen.Count - 2];
        Assert.True((Pos(last, "Explosion(Clone)") - Pos(last, "Player")).Length < 2.5, "the exploder blows up beside the player");
        Assert.True(Health(before) - Health(run.Show("wait 0.3")) >= 30, "and hurts");
        Assert.True(HostRun.Has(before, "Object Exploder(Clone)") && !HostRun.Has(last, "Object Exploder(Clone)"));
        // wave 2's sweeper turns on the spot until hurt, then comes for the player
        run.Send("tap Slot 2");
        int n = -1;
        // As in EnemyWaves, n counts sweeper screens; this hunt ends from the 14th, once the
        // sweeper is alone.
        List<string> s = run.Hunt(x => HostRun.Has(x, "Object Sweeper(Clone)") && ++n > 12 && HostRun.Foes(x).Count == 1, "0.3", "Shooter", "Exploder").Last();
        Vector sweeper = Pos(s, "Sweeper(Clone)");
        HashSet<string> facings = new HashSet<string>();
        // The player walks toward the sweeper (the Aim drag moved onto the left stick) until
        // within 5.5, and facings are recorded only while more than 7 away.
        for (int i = 0; i < 40 && (sweeper - Pos(s, "Player")).Length > 5.5; i++)
        {
            if ((sweeper - Pos(s, "Player")).Length > 7) facings.Add(Facing(s, "Sweeper(Clone)"));
            s = run.Show(HostRun.Aim(sweeper - Pos(s, "Player")).Replace("Right", "Left"), "wait 0.1");
        }
        Assert.Single(facings); // idle out of its narrow range
        // Once the player stops, the sweeper stays in place for three seconds, and its facing
        // changes within the next half second.
        s = run.Show("up JoystickLeft", "wait 3");
        Assert.True((Pos(s, "Sweeper(Clone)") - sweeper).Length < 0.01, "unhurt, it stays");
        Assert.NotEqual(Facing(s, "Sweeper(Clone)"), Facing(run.Show("wait 0.5"), "Sweeper(Clone)")); // and turns, looking around
        Vector me = Pos(s, "Player");
        int health = Health(s);
        run.Send(HostRun.Aim(sweeper - me), "wait 0.3", "up JoystickRight"); // one shot, after the turn
        // Twenty screens 0.2 s apart: the sweeper ends up more than 1 closer to the player's spot
        // than where it started, and health ends below its value before the shot.
        List<List<string>> after = Enumerable.Range(0, 20).Select(i => run.Show("wait 0.2")).ToList();
        Assert.True(after.Min(x => (Pos(x, "Sweeper(Clone)") - me).Length) < (sweeper - me).Length - 1, "hurt, it comes for the player");
        Assert.True(Health(after.Last()) < health, "and shoots");
    }
}
