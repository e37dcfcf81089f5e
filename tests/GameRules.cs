/*
 * Game-rule tests run in-process against the engine: waves and their enemy counts, endless waves,
 * spawning, level save keys, scene lookups, the level manager's stars and progression, the ray's
 * fade, weapon stocks and player health. Make builds prefab components, Set fills private fields,
 * and private methods are reached through reflection. Assets resets the engine and prefs and
 * builds the SceneManager asset that the level tests read through its static level array and its
 * Active lookups. Load switches scenes through Unity's scene manager, aliased as Scenes so that it
 * does not clash with the game's own SceneManager, and then runs one frame.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Scenes = UnityEngine.SceneManagement.SceneManager;

[Collection("Engine")]
public class GameRules
{
    /// <summary>
    /// A projectile that does nothing when fired; it serves as the shot pool's original, so the gun
    /// tests count pool copies rather than hits.
    /// </summary>
    public class Shot : MonoBehaviour, IProjectile
    {
        public void Fire(Vector3 start, Vector3 direction, int damage, float range, LayerMask layer) { }
    }

    static T Make<T>(string name) where T : Component { return Engine.Prefab(() => new GameObject(name).AddComponent<T>()); }

    static GameplayUI Hud()
    {
        // Gives the wave and level code a HUD with the endless-wave image and the wave label, the
        // fields they write to in these tests.
        return Make<GameplayUI>("HUD").Set("waveEndlessImage", Make<Image>("Endless")).Set("waveLabel", Make<Text>("Wave"));
    }

    /// <summary>
    /// A wave entry whose private amount is set directly.
    /// </summary>
    static WaveEnemies Enemies(int amount) { return new WaveEnemies().Set("_amount", amount); }

    /// <summary>Resets the engine and prefs, then makes the SceneManager asset: scenes Main Menu and End
    /// (and any extra), levels Arena 1 and 2, each with an empty scene builder.</summary>
    static SceneManager Assets(params SceneObject[] extra)
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        // Registers a loadable scene of that name with the engine and gives both the asset and its
        // scene object the name, so that name lookups and scene loads agree.
        SceneObject Named(SceneObject s, string name)
        {
            Engine.AddScene(name, () => { });
            return s.Set("_name", name).Set("_scene", new Object { name = name });
        }
        // Main Menu and End are listed first and any extra scenes after them; the lookup test
        // relies on this order.
        List<SceneObject> scenes = new List<SceneObject> { Named(new SceneObject(), "Main Menu"), Named(new SceneObject(), "End") };
        scenes.AddRange(extra);
        return ScriptableObject.CreateInstance<SceneManager>().Set("_scene", scenes.ToArray())
            .Set("_level", new[] { (Level)Named(new Level(), "Arena 1"), (Level)Named(new Level(), "Arena 2") });
    }

    static void Load(string name, bool additive = false)
    {
        Scenes.LoadScene(name, additive ? UnityEngine.SceneManagement.LoadSceneMode.Additive : UnityEngine.SceneManagement.LoadSceneMode.Single);
        // One frame runs after the load so the code under test sees the scene change before the
        // asserts.
        Engine.Frame();
    }

    [Fact]
    public void WaveAmountsClampAndMaxEnemies()
    {
        Engine.Reset();
        WaveValue first = new WaveValue().Set("_enemies", new[] { Enemies(2), Enemies(1) });
        WaveValue second = new WaveValue().Set("_enemies", new[] { Enemies(4) });
        // Remaining sums the entries' amounts, 2 + 1 = 3.
        Assert.Equal(3, first.Remaining);
        // Taking 3 from entry 1, which holds 1, stops at 0, so Remaining falls by only 1, to 2.
        first.RemoveAmount(1, 3);
        Assert.Equal(0, first[1].amount);     // not below zero
        Assert.Equal(2, first.Remaining);
        Assert.True(new WaveValue().Set("_enemies", new WaveEnemies[0]).Empty);

        Wave wave = Make<Wave>("Wave").Set("waveValue", new[] { first, second });
        // The total across the waves is 2 left in the first wave + 4 in the second = 6, and an
        // endless wave reports -1 instead.
        Assert.Equal(6, wave.MaxEnemies());
        wave.Set("endless", true);
        Assert.Equal(-1, wave.MaxEnemies());
    }

    [Fact]
    public void EndlessWavesRaiseTheCapAndUnlockByWave()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Wave wave = new GameObject("Wave").AddComponent<Wave>();   // Awake builds the states
        // Each increment raises the cap by 5, so seven increments give 10 + 7 × 5 = 45.
        WaveEndlessValue endless = new WaveEndlessValue().Set("_max", 10).Set("_increment", 5)
            .Set("_enemies", new[] { Enemies(0), Enemies(3), Enemies(6) });
        wave.Set("waveEndlessValue", endless).Set("gameplayUI", Hud());
        List<int> unlocked = new List<int>();
        for (int i = 0; i < 7; i++)
        {
            wave.incrementEndless.Enter();
            unlocked.Add(wave.enemiesIndex);
        }
        // The expected indices match an entry becoming available once the wave number reaches its
        // amount: 3 at wave 3 and 6 at wave 6.
        Assert.Equal(new[] { 0, 0, 1, 1, 1, 2, 2 }, unlocked);
        Assert.Equal(7, wave.waveIndex);
        Assert.Equal(45, endless.max);
    }

    [Fact]
    public void WavesSpawnNothingWhileThePoolHasNoEnemyFree()
    {
        Engine.Reset();
        WaveValue first = new WaveValue().Set("_max", 5).Set("_enemies", new[] { Enemies(2) });
        // The wave is given no pools at all, so both spawn paths run with no enemy they could
        // take.
        Wave wave = Make<Wave>("Wave").Set("value", new WavePoolValue[0]).Set("timer", new Timer()).Set("activeWave", first)
            .Set("waveEndlessValue", new WaveEndlessValue().Set("_max", 5).Set("_enemies", new[] { Enemies(0) }));
        foreach (string spawn in new[] { "SpawnNormal", "SpawnEndless" })
            typeof(WaveMethods).GetMethod(spawn, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(wave, null);
        // Remaining stays at 2: no enemy was counted off without a spawn.
        Assert.Equal(2, first.Remaining);
    }

    [Fact]
    public void LevelKeysAndSave()
    {
        Assets();
        Level level = SceneManager.level[1];
        // Each key is the level's name followed by a fixed suffix.
        Assert.Equal(new[] { "Arena 2unlocked", "Arena 2stars", "Arena 2score", "Arena 2Infinite" },
            new[] { level.unlockedKey, level.starsKey, level.scoreKey, level.infiniteKey });

        // This save writes all four keys, and lastLevelUnlocked becomes 1, the index of Arena 2.
        level.Save(true, true, 2, 300);
        Assert.Equal(new[] { 1, 2, 300, 1, 1 }, new[] { "Arena 2unlocked", "Arena 2stars", "Arena 2score", "Arena 2Infinite", "lastLevelUnlocked" }
            .Select(key => PlayerPrefs.GetInt(key)));
        // A fresh Level that has only the name reads the same data back, because the keys derive
        // from the name alone.
        Level copy = new Level().Set("_name", "Arena 2");
        copy.LoadData();
        Assert.True(copy.unlocked && copy.stars == 2 && copy.score == 300);

        SceneManager.level[0].Save();        // relocking does not move the last unlocked level
        Assert.Equal(1, SceneManager.LastLevelUnlocked());
        // The no-argument save writes Arena 1 as locked: 0, not the -1 default that means an
        // absent key.
        Assert.Equal(0, PlayerPrefs.GetInt("Arena 1unlocked", -1));
    }

    [Fact]
    public void SceneManagerLookups()
    {
        SceneObject alsoLevel = new SceneObject().Set("_name", "Arena 2");
        SceneManager assets = Assets(alsoLevel);
        Assert.Same(alsoLevel, assets["Arena 2"]);             // scenes before levels
        Assert.Same(SceneManager.level[0], assets["Arena 1"]);
        // LevelIndex counts only levels, so a scene name gives -1; with prefs cleared, the last
        // unlocked level is 0.
        Assert.Null(assets["Arena 9"]);
        Assert.Equal(1, SceneManager.LevelIndex("Arena 2"));
        Assert.Equal(-1, SceneManager.LevelIndex("Main Menu"));
        Assert.Equal(0, SceneManager.LastLevelUnlocked());

        Load("Arena 1");
        Assert.Same(SceneManager.level[0], SceneManager.Active);
        Load("Main Menu", true);
        Assert.Same(assets["Main Menu"], SceneManager.Active);    // loaded second, listed as a scene
        // ActiveLevel keeps the level even after a menu scene is loaded on top of it additively.
        Assert.Same(SceneManager.level[0], SceneManager.ActiveLevel);
    }

    [Fact]
    public void LevelManagerStarsAndNextLevel()
    {
        Assets();
        LevelManager manager = Make<LevelManager>("Level Manager").Set("enemies", 5).Set("score", 20);
        // With 5 enemies, a score of 20 earns all three stars; 18 is 0.9 of that, and 0.9 × 3 =
        // 2.7.
        manager.SetStars();
        Assert.Equal(3, manager.stars);
        manager.Set("score", 18);            // 0.9 of the best truncates to 2
        manager.SetStars();
        Assert.Equal(2, manager.stars);

        Load("Arena 1");
        manager.SetNextLevel();
        // From Arena 1 the next level index is 1, and no end scene is chosen.
        Assert.Equal(1, manager.next);
        Assert.Null(manager.end);
        // a win unlocks the next level and keeps what that level had earned
        SceneManager.level[1].Save(false, true, 3, 24);
        // The wave instance, the results panel with its buttons, and the HUD are all supplied so
        // that the private LevelComplete can run its UI steps.
        Make<Wave>("Wave").SetInstance();
        ResultUI results = Make<ResultUI>("Results").Set("message", Make<Text>("Message"));
        foreach (string button in new[] { "skipButton", "continueButton", "endlessModeButton", "nextLevelButton" }) results.Set(button, Make<ButtonUI>(button));
        manager.Set("gameplayUI", Hud().Set("mainPanel", Make<Image>("Panel").gameObject).Set("resultUI", results));
        typeof(LevelManager).GetMethod("LevelComplete", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(manager, null);
        SceneManager.level[1].LoadData();
        // Reloaded, level 2 is unlocked and infinite and keeps the 3 stars and 24 score it already
        // held.
        Assert.True(SceneManager.level[1].unlocked && SceneManager.level[1].infinite);
        Assert.Equal((3, 24), (SceneManager.level[1].stars, SceneManager.level[1].score));
        Load("Arena 2");
        manager.SetNextLevel();
        // From the last level the End scene is chosen, and next stays at 1.
        Assert.Same(SceneManager.Get("End"), manager.end);
        Assert.Equal(1, manager.next);
    }

    [Fact]
    public void ARayFadesOutOnceFired()
    {
        Engine.Reset();
        GameObject ray = new GameObject("Ray");
        // The components are added and their fields set while the object is inactive; it is
        // switched on before firing.
        ray.SetActive(false);
        LineRenderer line = ray.AddComponent<LineRenderer>();
        ProjectileRay shot = ray.AddComponent<ProjectileRay>().Set("collider", ray.AddComponent<BoxCollider>()).Set("line", line)
            .Set("startColor", Color.yellow).Set("endColor", Color.yellow);
        ray.SetActive(true);
        shot.Fire(Vector3.zero, Vector3.forward, 10, 20, 0);
        Engine.Run(1);
        Assert.InRange(line.startColor.a, 0.45f, 0.55f);   // half a second's fade is left
        // By 2.1 seconds in total the fade is over and the ray has turned its own object off.
        Engine.Run(1.1f);
        Assert.False(ray.activeSelf);
    }

    [Fact]
    public void WeaponStocksAreCappedAndNegativeAmmoIsUnlimited()
    {
        Engine.Reset();
        typeof(Singleton<Pool>).Set("instance", Make<Pool>("Pool").Set("value", new List<PoolValue>()));   // no sounds
        // The pool expands and its shots never deactivate, so each shot fired adds a copy and
        // shots.Count counts the shots.
        PoolValue shots = new PoolValue().Set("original", Engine.Prefab(() => new GameObject("Shot", typeof(Shot))))
            .Set("expand", true).Set("value", new List<GameObject>());
        Firearm gun = Make<Firearm>("Gun").Set("bullets", 8).Set("maxBullets", 10).Set("pool", shots);
        gun.Set("barrelPoint", gun.transform);
        gun.AddAmmo(5);
        // 8 + 5 = 13 is held at the maximum of 10.
        Assert.Equal(10, gun.Bullets);

        gun.Set("bullets", 1);
        gun.WeaponAction1(); gun.WeaponAction1();
        Assert.Equal((0, 1), (gun.Bullets, shots.Count));   // the empty gun does not fire
        gun.Set("bullets", 1);
        gun.Shoot(0.1f); gun.Shoot(0.1f);   // an enemy's spread shot
        Assert.Equal((0, 2), (gun.Bullets, shots.Count));
        gun.Set("bullets", -1);
        gun.WeaponAction1(); gun.Shoot(0.1f);
        // -1 bullets fires without limit: the action and the spread shot each add a copy, making
        // 4, and the count stays at -1.
        Assert.Equal((-1, 4), (gun.Bullets, shots.Count));

        Text label = Make<Text>("Grenade Count");
        ThrowableWeapon grenades = Make<ThrowableWeapon>("Grenades").Set("amount", 2).Set("maxAmount", 3).Set("gameplayUI", Hud().Set("throwLabel", label));
        grenades.Add(5);
        // 2 + 5 is capped at the maximum of 3, and the label shows the result.
        Assert.Equal("3", label.text);
        grenades.Set("pool", new PoolValue().Set("value", new List<GameObject>())).WeaponAction1();   // no grenade free: none is spent
        // Adding zero only refreshes the label, which still reads 3, so the failed throw spent
        // nothing.
        grenades.Add(0);
        Assert.Equal("3", label.text);
    }

    [Fact]
    public void PlayerHealthIsCappedAndDiesAtZero()
    {
        Engine.Reset();
        Slider bar = Make<Slider>("Health");
        bar.maxValue = 200;
        // The slider's max is 200, but health is capped at the player's 100.
        Player player = Make<Player>("Player").Set("health", 100).Set("currentHealth", 90f).Set("healthSlider", bar);
        player.AddHealth(25);
        Assert.Equal(100, bar.value);
        // 90 + 25 was capped at 100; 150 damage then leaves the bar at 0 and the player not alive.
        player.AddDamage(150, Vector3.zero);
        Assert.Equal(0, bar.value);
        Assert.False(player.alive);
    }
}
