/*
 * Unit tests that drive the engine's core pieces directly, in-process: state machines, timers,
 * rings, array index wrapping, rich-text formatting, the UI finder, weapon slots and object pools.
 * Most tests begin with Engine.Reset so that scenes, frames and time start from a clean point. The
 * Engine collection keeps these tests from running in parallel with other tests that share that
 * engine state. Engine.Frame advances one frame, which runs the update, condition and pause
 * callbacks and sets the Time values that the timers read. Private fields are filled through the
 * Set helper.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class CoreRules
{
    /// <summary>
    /// A singleton variant of the state machine, so that one test body can run against both kinds;
    /// it is paused through its pause member rather than through StateMachinePause.
    /// </summary>
    public class Machine : SingletonStateMachine<Machine> { }

    [Fact]
    public void StateMachinesAddRemoveDuplicatesAndPause()
    {
        Engine.Reset();
        // dynamic lets one loop body call Add, Remove, Count and Running on both machine kinds
        // without a shared static type, so each result is cast back where it is asserted.
        foreach (dynamic m in new MonoBehaviour[] { new GameObject("m").AddComponent<StateMachine>(), new GameObject("s").AddComponent<Machine>() })
        {
            string log = "";
            // Each callback appends a tag and the state's name to log (+ enter, - exit, u update,
            // c condition, p or r for pause and resume), so the final string records the exact
            // order of calls.
            Func<string, State> make = n => new State(n) {
                onEnter = () => log += "+" + n, onExit = () => log += "-" + n, onUpdate = () => log += "u" + n,
                onCondition = () => log += "c" + n, onPause = v => log += (v ? "p" : "r") + n };
            State a = make("A"), b = make("B");
            Action<bool> pause = v => { if (m is StateMachine sm) sm.StateMachinePause(v); else m.pause = v; };

            m.Add(a);
            m.Add(make("A"));            // same name: a duplicate, refused
            m.Add((State)null);
            // Count is 1 because the same-named copy is refused while duplicates are off, and a
            // null state adds nothing.
            Assert.Equal(1, (int)m.Count);
            // Once duplicates are allowed, the same instance goes in a second time and its enter
            // runs again, which gives the second +A.
            m.allowDuplicateStates = true;
            m.Add(a);
            Assert.Equal(2, (int)m.Count);
            m.Remove(a); m.Remove(a); m.Remove(a);   // the third finds nothing to exit
            // Add with false returns false here, and the log shows that nothing entered.
            Assert.False((bool)m.Add(a, false));
            m.Add(a); m.Add(b, a);       // b enters before a exits
            Assert.True((bool)m.Running(b) && !(bool)m.Running(a));
            // Trace: +A from the first add, +A from the duplicate, -A -A from the two removes that
            // found it, nothing from Add(a, false), then +A, and +B ahead of -A from the replacing
            // add.
            Assert.Equal("+A+A-A-A+A+B-A", log);

            log = "";
            Engine.Frame();
            pause(true); Engine.Frame();
            pause(false); Engine.Frame();
            b.Pause(true); Engine.Frame();  // a paused state still checks its condition
            // Plain machine: frame uBcB, pause pB, paused frame nothing, resume rB, frame uBcB,
            // b.Pause pB, frame cB only. The singleton's pause field raises no callback, but its
            // paused frame is skipped just the same, and b's own Pause still logs pB in both
            // cases.
            Assert.Equal(m is StateMachine ? "uBcBpBrBuBcBpBcB" : "uBcBuBcBpBcB", log);
        }
    }

    [Fact]
    public void TimerOverResetAndUnscaled()
    {
        Engine.Reset();
        Engine.Frame();                       // deltaTime 1/30
        Timer t = new Timer();
        t.Set(0.05f);
        // No frame runs between these calls, so the change from false to true comes from the calls
        // themselves: one deltaTime of 1/30 ≈ 0.033 s is short of 0.05 s, and two reach 0.067 s.
        Assert.False(t.Over());
        Assert.True(t.Over());
        Assert.True(t.Over());                // stays over without reset
        t.Set(0.05f);
        // Over(true) still reports the elapse, and it also puts time back to the set seconds, as
        // the last assert checks.
        Assert.False(t.Over(true));
        Assert.True(t.Over(true));
        Assert.Equal(0.05f, t.time);          // reset to its seconds

        Time.timeScale = 0;
        Engine.Frame();
        Timer scaled = new Timer(), unscaled = new Timer { unscaleTime = true };
        // With timeScale 0 the scaled delta is zero, so the scaled timer never gets closer, while
        // the unscaled delta of 1/30 ≈ 0.033 s passes 0.03 s in one call.
        scaled.Set(0.03f); unscaled.Set(0.03f);
        Assert.False(scaled.Over());
        Assert.True(unscaled.Over());
    }

    [Fact]
    public void RingInsideValidateAndRestrain()
    {
        Ring r = new Ring { outter = 5, inner = 2 };
        // Update takes a centre and a position, and inside reports whether their distance lies
        // strictly between inner and outter, and only while the ring is active.
        Func<float, bool> at = x => { r.Update(Vector3.zero, new Vector3(x, 0, 0)); return r.inside; };
        Assert.True(at(3));
        r.active = false;
        Assert.False(at(3));
        r.active = true;
        Assert.False(at(5) || at(2) || at(1) || at(6));   // both edges excluded

        Ring v = new Ring { outter = -1, inner = 3 };
        // Validation makes a negative outter 0 and holds inner at no more than outter, so -1 and 3
        // become 0 and 0, and 4 and 6 become 4 and 4.
        v.OnValidate();
        Assert.Equal((0f, 0f), (v.outter, v.inner));
        v = new Ring { outter = 4, inner = 6 };
        v.OnValidate();
        Assert.Equal((4f, 4f), (v.outter, v.inner));

        Ring other = new Ring { outter = 6, inner = 4 };
        Ring inside = new Ring { outter = 5, inner = 4.5f };
        // Restrained to stay within the other ring, outter 5 and inner 4.5 both come down to 4,
        // the other's inner radius.
        inside.Restrain(false, other);
        Assert.Equal((4f, 4f), (inside.outter, inside.inner));
        Ring outside = new Ring { outter = 10, inner = 2 };
        outside.Restrain(true, other);
        // outside the other ring: inner grows to the other's outter, the ring keeps its width
        Assert.Equal((10f, 6f), (outside.outter, outside.inner));
    }

    [Fact]
    public void ArrayAddWrapsPastTheEnd()
    {
        // Add returns an index moved by a step (1 when none is given) and wrapped by the length 4:
        // 2+1=3 stays, 3+1=4 gives 0, 3+2=5 gives 1, 0+9=9 wraps twice to 1, and 1-3=-2 is
        // returned as it is.
        int[] four = new int[4];
        Assert.Equal(3, four.Add(2));        // the last index stays
        Assert.Equal(0, four.Add(3));
        Assert.Equal(1, four.Add(3, 2));
        Assert.Equal(1, four.Add(0, 9));     // wraps more than once
        Assert.Equal(-2, four.Add(1, -3));   // negative sums are left alone
    }

    [Fact]
    public void FormatPrintAndPoints()
    {
        // This colour's channels 255, 128 and 0 are the FF8000 in the expected strings.
        Color orange = new Color32(255, 128, 0, 255);
        Assert.Equal("<b>Wave 3</b>", Format.Print("Wave {0}", true, 3));
        Assert.Equal("Wave 3", Format.Print("Wave {0}", false, 3));
        Assert.Equal("<color=#FF8000>Ammo + 30</color>", Format.Print("Ammo + {0}", orange, 30));
        // With both bold and a colour, the color tag sits outside the bold tags.
        Assert.Equal("<color=#FF8000><b>Hi</b></color>", Format.Print("Hi", true, orange));
        Assert.Equal(9, Points.Get(3));
    }

    [Fact]
    public void FinderRegistersOnceAndGetsTheFirstMatch()
    {
        Engine.Reset();
        new GameObject("Finder").AddComponent<FinderUI>();
        Func<string, string, Graphic> make = (name, tag) => {
            GameObject g = new GameObject(name) { tag = tag };
            return name == "image" ? g.AddComponent<Image>() : g.AddComponent<Text>();
        };
        // a is the only Text tagged A, while image, b and c share tag B and image is an Image, so
        // the typed and tagged lookups can each be told apart.
        Graphic a = make("a", "A"), image = make("image", "B"), b = make("b", "B"), c = make("c", "B");
        Assert.True(FinderUI.Add(a));
        Assert.False(FinderUI.Add(a));
        FinderUI.Add(image); FinderUI.Add(b); FinderUI.Add(c);
        Assert.Equal(4, FinderUI.Objects.Count);
        // Get returns the first registered match in the order of adding. Tag B and type Text skip
        // image and give b ahead of c, no tag gives the first Text (a), and no Text with tag C
        // gives null.
        Assert.Same(b, FinderUI.Get<Text>("B"));
        Assert.Same(a, FinderUI.Get<Text>());
        Assert.Same(image, FinderUI.Get<Image>());
        Assert.Null(FinderUI.Get<Text>("C"));
    }

    [Fact]
    public void WeaponSlotsClampTheIndexAndShowOnlyAFirearmsAmmo()
    {
        Engine.Reset();
        GameObject[] rings = new GameObject[3];
        WeaponSlotUI[] slots = new WeaponSlotUI[3];
        for (int i = 0; i < 3; i++)
        {
            rings[i] = new GameObject("ring");
            // Each ring starts inactive, so activeSelf shows which slot SetActive turned on.
            rings[i].SetActive(false);
            slots[i] = new WeaponSlotUI().Set("_ring", rings[i].AddComponent<Image>());
        }
        WeaponSlotManagerUI manager = new WeaponSlotManagerUI(slots);
        // The index is clamped into 0..2, so 7 becomes 2 and -4 becomes 0, and only the chosen
        // slot's ring stays active.
        manager.SetActive(7);
        Assert.Equal(2, manager.index);
        Assert.True(rings[2].activeSelf);
        manager.SetActive(-4);
        Assert.Equal(0, manager.index);
        Assert.True(rings[0].activeSelf && !rings[2].activeSelf);

        Text ammo = new GameObject("ammo").AddComponent<Text>();
        slots[0].Set("_icon", new GameObject("icon").AddComponent<Image>()).Set("_indicator", ammo);
        // Once the icon and indicator are set, assigning a firearm turns the ammo text on.
        slots[0].Set(Engine.Prefab(() => new GameObject("Gun").AddComponent<Firearm>()));
        Assert.True(ammo.gameObject.activeSelf);
        slots[0].Set(null);   // an emptied slot shows no ammo
        Assert.False(ammo.gameObject.activeSelf);
    }

    [Fact]
    public void PoolsReuseExpandOrGiveNull()
    {
        Engine.Reset();
        GameObject original = Engine.Prefab(() => new GameObject("Copy"));
        // Both pool kinds are filled through the same private fields and run the same checks;
        // because pool is typed as object, Initialize is reached through reflection.
        foreach (object pool in new object[] { new PoolValue(), new WavePoolValue() })
        {
            // amount 1 means a single copy to hand out, and expand is not yet set.
            pool.Set("original", original).Set("amount", 1).Set("value", new List<GameObject>());
            pool.GetType().GetMethod("Initialize").Invoke(pool, null);
            Func<GameObject> get = pool is PoolValue p ? p.Get<GameObject> : ((WavePoolValue)pool).Get<GameObject>;
            GameObject first = get();
            Assert.False(first.activeSelf);
            // Get does not activate the copy it hands out, so the same one comes back until its
            // object is made active.
            Assert.Same(first, get());       // an inactive copy is handed out again
            first.SetActive(true);
            Assert.Null(get());              // all in use and no expand
            pool.Set("expand", true);
            GameObject second = get();
            // With expand on, a pool whose copies are all busy makes a new copy, again inactive.
            Assert.True(second != null && second != first && !second.activeSelf);
        }
    }
}
