/*
 * Each test drives the game through HostRun as a player would: it sends input commands such as
 * tap, drag, up, axis and wait, and reads the returned screen as text lines, which it searches by
 * kind and name. Play and Die are shared loops that run until a condition on the screen holds.
 * Play keeps aiming the right joystick at the nearest enemy and can steer the left one onto drops,
 * while Die idles or paces until the results appear. Some tests dispose one HostRun and open
 * another on the same Folder to check what the game saved.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xunit;

/// <summary>The game's jobs from enemy deaths to the helpers, each played through the example host as a user would.</summary>
public class JobsB
{
    /// <summary>
    /// Play adds "(Clone)" to these names to find the spawned objects. EndlessMode also depends on
    /// the order of Foes, because it compares the wave in which each foe first appears against a
    /// fixed list.
    /// </summary>
    static readonly string[] Foes = { "Shooter", "Exploder", "Sweeper" }, Items = { "Ammo Item", "Grenade Item", "Health Item" };

    /// <summary>
    /// The tests treat any "Text Result:" line as the results screen being up, whether the level
    /// was won or lost.
    /// </summary>
    static bool Result(List<string> screen) { return HostRun.Has(screen, "Text Result:"); }

    static string V(List<string> screen, string kindAndName) { return HostRun.Value(screen, kindAndName); }

    /// <summary>
    /// Callers use Single() where the screen must hold exactly one such object, so a missing or
    /// doubled Player fails the test there.
    /// </summary>
    static IEnumerable<Vector> At(List<string> screen, string name) { return HostRun.Positions(screen, name); }

    /// <summary>Fires the handgun at the nearest enemy, walking onto any dropped item if told, until done.</summary>
    static List<string> Play(HostRun run, Func<List<string>, bool> done, bool collect = false)
    {
        // The weapon slot is chosen once, before the loop, and never chosen again.
        run.Send("tap Slot 2");
        // Each round ends with a 0.2 s wait, so 1500 rounds give the play about 300 s of game time
        // before it fails.
        for (int i = 0; i < 1500; i++)
        {
            List<string> screen = run.Show();
            // Both sticks are released first, so the test's next commands do not start with a
            // joystick still held down.
            if (done(screen)) { run.Send("up JoystickRight", "up JoystickLeft"); return screen; }
            Vector me = At(screen, "Player").Single();
            // This returns the clones of the given names sorted by distance from the player,
            // nearest first.
            Func<IEnumerable<string>, Vector[]> near = names => names.SelectMany(n => At(screen, n + "(Clone)")).OrderBy(p => (p - me).Length).ToArray();
            // A health item waits until the player, holding fire, is hurt.
            bool wait = collect && V(screen, "Slider Health") == "100/100" && HostRun.Has(screen, "Object Health Item");
            // While waiting for a health item, both arrays are empty, so no aim is sent and the
            // player stands still with both sticks up.
            Vector[] foes = wait ? new Vector[0] : near(Foes), items = collect && !wait ? near(Items) : new Vector[0];
            // Aims are inserted at index 2, in front of the wait. Because the item aim is inserted
            // after the foe aim, it ends up before it, giving: up, up, left aim, right aim, wait
            // 0.2.
            List<string> commands = new List<string> { "up JoystickRight", "up JoystickLeft", "wait 0.2" };
            if (foes.Length > 0) commands.Insert(2, HostRun.Aim(foes[0] - me));
            // HostRun.Aim builds a right-stick command. Renaming the stick turns the same
            // direction into a walk toward the item.
            if (items.Length > 0) commands.Insert(2, HostRun.Aim(items[0] - me).Replace("JoystickRight", "JoystickLeft"));
            run.Send(commands.ToArray());
        }
        throw new Exception("the play did not end");
    }

    /// <summary>Waits (or paces to and fro) until the enemies kill the player; returns the results screen.</summary>
    static List<string> Die(HostRun run, bool pace = false)
    {
        for (int i = 0; i < 90; i++)
        {
            // With pace, i % 2 * 2 - 1 alternates the horizontal axis between -1 (even i) and 1
            // (odd i), so the player walks to and fro each second.
            List<string> screen = run.Show(pace ? "axis Horizontal " + (i % 2 * 2 - 1) : "#", "wait 1");
            if (Result(screen)) return screen;
        }
        throw new Exception("the player did not die");
    }

    [Fact]
    public void EnemiesDie()
    {
        using HostRun run = new HostRun();
        run.StartLevel();
        // Play ends as soon as the HUD reads "Monsters 5", just after the first kill.
        List<string> screen = Play(run, s => V(s, "Text Monsters") == "Monsters 5");
        Assert.NotEqual(12.0, At(screen, "Main Camera").Single().Y);      // the root camera shakes
        Assert.Contains("Sound: Enemy Death", screen);
        Assert.Contains(screen, l => l.StartsWith("Particles Limb Burst(Clone): emitting"));
        Assert.Contains(screen, l => Items.Any(i => l.StartsWith("Object " + i + "(Clone)")));   // a drop (one in 3 or so)

        // Fight finishes the level. Tapping Skip then jumps the results straight to their final
        // counts.
        run.Fight();
        screen = run.Show("tap Skip");
        // The three kind counts add up to 3 + 2 + 1 = 6 kills, and at 4 points each that makes the
        // 24 score checked below.
        Assert.Equal(new[] { "3", "2", "1", "Kills: 6" }, new[] { "Shooters", "Exploders", "Sweepers" }
            .Select(t => V(screen, "Text " + t + " Killed")).Append(V(screen, "Text Kills")));
        Assert.EndsWith(": 24", V(screen, "Text Result Score"));   // 4 points a kill
    }

    [Fact]
    public void PickUpItems()
    {
        using HostRun run = new HostRun();
        run.StartLevel();
        // The first word of the floating label selects the HUD line that holds that item's count.
        // Ammo is read from slot 3's counter.
        Dictionary<string, string> counter = new Dictionary<string, string> { ["Ammo"] = "Text Ammo 3", ["Grenade"] = "Text Grenades", ["HP"] = "Slider Health" };
        List<string> picked = new List<string>(), last = null;
        // The play is retried, up to 12 times, until the pickups start with three different
        // letters, one each for Ammo, Grenade and HP.
        for (int retry = 0; retry < 12 && picked.Select(p => p[0]).Distinct().Count() < 3; retry++)
        {
            Play(run, s =>
            {
                string text = V(s, "Text Floating Label");
                // A pickup is recorded only when the label text differs from the last frame's. It
                // stores the count from both frames, for example "Ammo + 10: 5 -> 10".
                if (last != null && text != null && text != V(last, "Text Floating Label"))
                {
                    // A label whose first word is not a key in counter throws KeyNotFoundException
                    // and fails the test.
                    string key = counter[text.Split(' ')[0]];
                    picked.Add(text + ": " + V(last, key) + " -> " + V(s, key));
                }
                last = s;
                return Result(s);
            }, collect: true);
            run.Send("tap Retry", "wait 1");
            // The last frame is cleared after Retry so the new run's first label is not compared
            // with the old run's screen.
            last = null;
        }
        Assert.Contains("Ammo + 10: 5 -> 10", picked);        // the launcher is capped at 10
        Assert.Contains("Grenade + 1: 3 -> 4", picked);
        // Substring(9) skips "HP + 25: ". For "HP + 25: 60/100 -> 85/100" this gives ["60", "85"].
        string[] hp = picked.First(p => p.StartsWith("HP + 25: ")).Substring(9).Split(" -> ").Select(v => v.Split('/')[0]).ToArray();
        // Health is capped at 100. For example, 60 + 25 gives 85, while 90 + 25 gives 100.
        Assert.Equal(Math.Min(int.Parse(hp[0]) + 25, 100), int.Parse(hp[1]));
    }

    [Fact]
    public void CratesAndBarrels()
    {
        using HostRun run = new HostRun();
        run.StartLevel();
        // The handgun is selected and the right stick is dragged straight up, which fires at the
        // crate.
        List<string> screen = run.Show("tap Slot 2", "drag JoystickRight 0 -50", "wait 0.1");
        string crate = screen.Single(l => l.StartsWith("Object Crate at"));
        Assert.EndsWith("RGBA(1.000, 0.000, 0.000, 1.000)", crate);              // flashes red
        Assert.True(At(screen, "Crate").Single().Z > 5);           // pushed away
        // Keeping the fire held for another second lets the crate break before the check that it
        // is gone.
        screen = run.Show("wait 1", "up JoystickRight", "wait 0.5");
        Assert.DoesNotContain(screen, l => l.StartsWith("Object Crate"));

        // Dragging diagonally (-35, -35) aims at the barrel. The explosion must appear where the
        // barrel stood.
        screen = run.Show("drag JoystickRight -35 -35", "wait 0.3", "up JoystickRight");
        Assert.DoesNotContain(screen, l => l.StartsWith("Object Barrel"));
        Assert.Contains(screen, l => l.StartsWith("Object Explosion(Clone) at (5.00, 0.50, 5.00)"));
    }

    [Fact]
    public void PlayerHurtAndDeath()
    {
        using HostRun run = new HostRun();
        run.StartLevel();
        List<string> screen = null;
        // This polls at most 60 times, 0.2 s apart, until health leaves 100/100. The null check
        // lets the first round run.
        for (int i = 0; i < 60 && (screen == null || V(screen, "Slider Health") == "100/100"); i++) screen = run.Show("wait 0.2");
        Assert.InRange(int.Parse(V(screen, "Slider Health").Split('/')[0]), 1, 99);
        // The last word of the HUD image line is parsed with the invariant culture so the decimal
        // point reads the same on any machine.
        Assert.True(double.Parse(V(screen, "Image HUD").Split(' ').Last(), CultureInfo.InvariantCulture) > 0.1);   // hurt flash

        screen = Die(run, pace: true);                       // walking to and fro until the end
        Assert.Equal("Defeated", V(screen, "Text Result"));
        Assert.Contains("Sound: Player Death", screen);
        Assert.False(HostRun.Has(screen, "Slider Health") || HostRun.Has(screen, "Button Next Level"));
        Vector at = At(screen, "Player").Single();
        // Two positions one second apart must be equal, so nothing may still move the dead player.
        Assert.Equal(at, At(run.Show("wait 1"), "Player").Single());     // the dead player stops
        // The axis is set back to 0 first, because pacing left it held at -1 or 1.
        Assert.Contains("Scenes: Main Menu", run.Show("axis Horizontal 0", "tap Main Menu", "wait 1"));
    }

    [Fact]
    public void Results()
    {
        using HostRun run = new HostRun();
        run.StartLevel();
        List<string> screen = run.Fight();
        // Right after the fight, the counters start at zero and only count up in the frames that
        // follow.
        Assert.Equal(("Victory!", "Kills: 0", "Score: 0"), (V(screen, "Text Result"), V(screen, "Text Kills"), V(screen, "Text Result Score")));
        // This takes 24 frames, 0.25 s apart, covering 6 s of the results count.
        List<List<string>> frames = Enumerable.Range(0, 24).Select(i => run.Show("wait 0.25")).ToList();
        // FindIndex gives the first frame in which each line appears, or -1 if it never does. The
        // check below requires every index to be above zero, so a missing line fails the test.
        int[] at = new[] { "Text Kills: Kills: 6", "Text Result Score: New Best: 24", "Image Result Star 1: Star fill", "Image Result Star 3: Star fill" }
            .Select(line => frames.FindIndex(f => f.Any(l => l.StartsWith(line)))).ToArray();
        Assert.True(0 < at[0] && at[0] < at[1] && at[1] <= at[2] && at[2] < at[3], string.Join(", ", at));   // counted, then the stars one by one
        Assert.DoesNotContain("Button Skip", frames.Last());
        Assert.DoesNotContain("Button Watch Ad", frames.Last());   // only a defeat offers it

        run.Send("tap Next Level", "wait 1");
        run.Fight();
        screen = run.Show("tap Skip");                       // at once the end: counts and stars
        Assert.Equal(("Kills: 6", "New Best: 24"), (V(screen, "Text Kills"), V(screen, "Text Result Score")));
        Assert.Contains("Image Result Star 3: Star fill 1.00 alpha 1.00", screen);
        Assert.DoesNotContain("Button Skip", screen);

        run.Send("tap Retry", "wait 1");
        // Die without pacing lets the enemies kill the player where they stand.
        Assert.Equal("Defeated", V(Die(run), "Text Result"));
        screen = run.Show("tap Skip");
        Assert.DoesNotContain("Button Skip", screen);
        // A defeat with a score below the best fills no stars, so all three show their outline.
        Assert.Equal(3, screen.Count(l => l.StartsWith("Image Result Star") && l.Contains(": Star Outline")));
        Assert.Matches(@"^Score: \d+$", V(screen, "Text Result Score"));   // below the best
    }

    [Fact]
    public void AfterTheResults()
    {
        // The folder outlives the first host so a second one can reopen the same saved progress.
        string folder;
        using (HostRun run = new HostRun())
        {
            folder = run.Folder;
            run.StartLevel();
            run.Fight();
            List<string> screen = run.Show("tap Retry", "wait 1");
            Assert.Equal(("Scenes: Arena 1", "Wave 1/2"), (screen[1], V(screen, "Text Wave")));
            run.Fight();
            Assert.Equal("Scenes: Arena 1 (paused)", run.Show("tap Next Level")[1]);   // the interstitial ad's wait pauses
            screen = run.Show("wait 1");
            Assert.Equal(("Scenes: Arena 2", "Wave 1/2"), (screen[1], V(screen, "Text Wave")));
            run.Fight();
            Assert.Equal("Scenes: Level Select", run.Show("tap Level Select", "wait 1")[1]);
        }
        using (HostRun again = new HostRun(folder))
        {
            // Arena 2 was reached before the first host closed, so it must be unlocked and shown
            // first.
            List<string> screen = again.Show("tap Play", "wait 1");          // opens on the last level unlocked
            Assert.Equal(("The Docks", "Best Score: 24"), (V(screen, "Text Level Title"), V(screen, "Text Best Score")));
            Assert.DoesNotContain(screen, l => l.StartsWith("Image Lockpad"));
            screen = again.Show("tap Left");                                   // Arena 1 keeps its stars and score
            Assert.Equal(("The Yard", "Best Score: 24"), (V(screen, "Text Level Title"), V(screen, "Text Best Score")));
            Assert.Equal(3, screen.Count(l => l.StartsWith("Image Star") && l.Contains(": Star fill")));
        }
    }

    [Fact]
    public void ContinueAfterDeath()
    {
        using HostRun run = new HostRun();
        run.StartLevel();
        Die(run);
        Assert.Contains("Button Watch Ad", run.Show("wait 1"));   // offered after a defeat, once counted
        List<string> screen = run.Show("tap Watch Ad", "wait 1");
        Assert.Equal("Scenes: Arena 1 (paused)", screen[1]);
        Assert.StartsWith("Loading Ad (4s)", V(screen, "Text Ad Message"));
        Assert.DoesNotContain("Button Continue", screen);
        // Waiting 4.5 s covers the 4 s ad load shown in the message.
        screen = run.Show("wait 4.5");
        Assert.Contains("Button Continue", screen);
        Assert.False(HostRun.Has(screen, "Text Ad Message"));
        // Continuing restores full health and removes the results screen.
        screen = run.Show("tap Continue", "wait 0.1");
        Assert.Equal(("Scenes: Arena 1", "100/100"), (screen[1], V(screen, "Slider Health")));
        Assert.False(Result(screen));
        Vector at = At(screen, "Player").Single();
        screen = run.Show("drag JoystickLeft 50 0", "wait 0.5");
        Assert.True(At(screen, "Player").Single().X < at.X - 1);   // moves again
        run.Send("up JoystickLeft");
        Assert.Equal("Victory!", V(run.Fight(), "Text Result"));
        Assert.DoesNotContain("Button Watch Ad", run.Show("wait 3"));   // a win after a continue offers no ad
    }

    [Fact]
    public void EndlessMode()
    {
        string folder;
        using (HostRun run = new HostRun())
        {
            folder = run.Folder;
            run.StartLevel();
            run.Fight();
            List<string> screen = run.Show("tap Endless", "wait 0.5");
            Assert.Equal(("Wave 1/", "Score 0"), (V(screen, "Text Wave"), V(screen, "Text Score")));
            Assert.True(HostRun.Has(screen, "Image Endless Wave: Infinity") && !HostRun.Has(screen, "Text Monsters"));

            // scoreAt keeps the score from the first frame of each wave. firstIn keeps the wave in
            // which each foe kind is first seen.
            Dictionary<string, string> scoreAt = new Dictionary<string, string>(), firstIn = new Dictionary<string, string>();
            Play(run, s =>
            {
                string wave = V(s, "Text Wave");
                if (!scoreAt.ContainsKey(wave)) scoreAt[wave] = V(s, "Text Score");
                foreach (string foe in Foes.Where(f => HostRun.Has(s, "Object " + f + "(Clone)") && !firstIn.ContainsKey(f))) firstIn[foe] = wave;
                // Play stops once all three foe kinds have been seen, once wave 7 starts, or once
                // results appear.
                return firstIn.Count == 3 || wave == "Wave 7/" || Result(s);
            });
            // 3 kills end wave 1, then the cap grows by 2 a wave: 12, 32, 60, 96 points (4 a kill).
            Assert.Equal(new[] { "Score 12", "Score 32", "Score 60", "Score 96" }, new[] { 2, 3, 4, 5 }.Select(w => scoreAt["Wave " + w + "/"]));
            Assert.Equal(new[] { "Wave 1/", "Wave 3/", "Wave 5/" }, Foes.Select(f => firstIn[f]));
        }
        using (HostRun again = new HostRun(folder))                          // a later visit: the picker's Endless
        {
            List<string> screen = again.Show("tap Play", "wait 1", "tap Left", "tap Endless", "wait 1");
            // The last "Scenes:" line is used, since the screen may list more than one.
            Assert.Equal(("Scenes: Arena 1", "Wave 1/"), (screen.Last(l => l.StartsWith("Scenes:")), V(screen, "Text Wave")));
        }
    }

    [Fact]
    public void Pause()
    {
        using HostRun run = new HostRun();
        run.StartLevel();
        List<string> before = run.Show("wait 0.5");
        List<string> screen = run.Show("tap Pause", "wait 1");
        Assert.Equal("Scenes: Arena 1 (paused)", screen[1]);
        Assert.True(HostRun.Has(screen, "Button Resume") && !HostRun.Has(screen, "Button Throw"));
        // While paused, the Shooter positions must not change from the frame before the pause.
        Assert.Equal(At(before, "Shooter(Clone)"), At(screen, "Shooter(Clone)"));   // time stands still
        // Dragging the volume slider by -25 sets it to 0.25, and the music line reports the same
        // value.
        screen = run.Show("drag Volume -25 0", "up Volume");
        Assert.Equal(("Music: Arena 1 Music (volume 0.25)", "0.25/1"), (screen[2], V(screen, "Slider Volume")));

        screen = run.Show("tap Resume", "wait 0.5");
        Assert.Equal("Scenes: Arena 1", screen[1]);
        Assert.NotEqual(At(before, "Shooter(Clone)"), At(screen, "Shooter(Clone)"));
        // The HUD's text and button lines must be unchanged by the pause.
        Assert.Equal(before.Where(l => l.StartsWith("Text ") || l.StartsWith("Button ")), screen.Where(l => l.StartsWith("Text ") || l.StartsWith("Button ")));

        screen = run.Show("tap Pause", "tap Retry", "wait 1");
        // Retry restarts the level at wave 1 but keeps the volume set while paused.
        Assert.Equal(("Scenes: Arena 1", "Wave 1/2", "Music: Arena 1 Music (volume 0.25)"), (screen[1], V(screen, "Text Wave"), screen[2]));
        Assert.Equal("Scenes: Level Select", run.Show("tap Pause", "tap Level Select", "wait 1")[1]);
        Assert.Equal("Scenes: Main Menu", run.Show("tap Level", "wait 1", "tap Pause", "tap Main Menu", "wait 1")[1]);
    }

    [Fact]
    public void OutOfAmmo()
    {
        using HostRun run = new HostRun();
        run.StartLevel();
        // Firing slot 3 for 3 s leaves 2 shots, and another 2.5 s empties it. Only then is the ad
        // button offered.
        List<string> screen = run.Show("tap Slot 3", "drag JoystickRight 0 -50", "wait 3");
        Assert.Equal("2", V(screen, "Text Ammo 3"));
        Assert.False(HostRun.Has(screen, "Button Watch Ad For Ammo"));
        screen = run.Show("wait 2.5", "up JoystickRight");
        Assert.Equal("0", V(screen, "Text Ammo 3"));
        Assert.Contains("Button Watch Ad For Ammo", screen);
        screen = run.Show("tap Watch Ad For Ammo", "wait 1");
        Assert.StartsWith("Loading Ad (4s)", V(screen, "Text Ad Message"));
        screen = run.Show("wait 4.5");
        // The ad refills slot 3 to 10, the same limit PickUpItems checks.
        Assert.Equal(("Scenes: Arena 1", "10"), (screen[1], V(screen, "Text Ammo 3")));   // refilled to its most
        Assert.False(HostRun.Has(screen, "Button Watch Ad For Ammo") || HostRun.Has(screen, "Text Ad Message"));
    }

    [Fact]
    public void EndScreen()
    {
        using HostRun run = new HostRun();
        run.StartLevel();
        run.Fight();
        run.Send("tap Next Level", "wait 1");
        run.Fight();
        // After the second arena, Next Level leads to the End scene rather than a third arena.
        List<string> screen = run.Show("tap Next Level", "wait 1");
        Assert.Equal(("Scenes: End", "Music: End Music (volume 1.00)", "Thanks for playing!"), (screen[1], screen[2], V(screen, "Text End Message")));
        Assert.True(HostRun.Has(screen, "Button Skip") && !HostRun.Has(screen, "Button Home"));
        screen = run.Show("tap Skip", "wait 0.5");
        Assert.True(HostRun.Has(screen, "Button Home") && !HostRun.Has(screen, "Button Skip"));
        Assert.Equal("Scenes: Main Menu", run.Show("tap Home", "wait 1")[1]);
    }

    [Fact]
    public void MusicAndSounds()
    {
        using HostRun run = new HostRun();
        // Show with no commands returns the current screen, here the main menu with its music.
        Assert.Equal("Music: Menu Music (volume 1.00)", run.Show()[2]);
        List<string> screen = run.StartLevel();
        Assert.Equal("Music: Arena 1 Music (volume 1.00)", screen[2]);
        Assert.Contains("Sound: Step", run.Show("drag JoystickLeft 0 -50", "wait 0.5"));
        Assert.DoesNotContain("Sound: Step", run.Show("up JoystickLeft", "wait 1"));
        Assert.Contains("Sound: Click", run.Show("tap Pause"));   // the HUD's buttons click
        run.Send("tap Resume");

        screen = run.Fight();
        Assert.False(HostRun.Has(screen, "Music:"));                  // the results stop the music
        Assert.Contains("Sound: Victory Jingle", screen);
        // 2.5 s later the jingle's sound line is gone.
        Assert.DoesNotContain("Sound: Victory Jingle", run.Show("wait 2.5"));   // a one-shot ends
        screen = run.Show("tap Next Level", "wait 1");
        Assert.Equal(("Scenes: Arena 2", "Music: Arena 2 Music (volume 1.00)"), (screen[1], screen[2]));
    }

    [Fact]
    public void HelpersForOtherCode()
    {
        using HostRun run = new HostRun();
        // Before a level starts, the host answers a command aimed at a missing object with a "?"
        // line.
        Assert.Contains("? no active object named 'EventSystem'", run.Send("up EventSystem"));
        List<string> screen = run.StartLevel();
        Assert.Empty(run.Send("up EventSystem"));            // the control rig made one
        foreach (string control in new[] { "Button Throw", "Button Pause", "Button Slot 1", "Button Slot 2", "Button Slot 3" }) Assert.Contains(control, screen);
        Assert.Equal("100/100", V(screen, "Slider Health"));

        // Copy is checked for taking over outter, inner and active from another Ring.
        Ring copy = new Ring();
        copy.Copy(new Ring { outter = 4, inner = 2, active = false });
        Assert.Equal((4f, 2f, false), (copy.outter, copy.inner, copy.active));
    }
}
