// The example host's level scenes, Arena 1 and Arena 2 (the same level under two names), with the
// LevelEssentials asset and the prefabs they use, built as Unity's scene files and prefabs would set them.
// Top-down view: the camera looks along -z, so screen up is -z and screen right is -x.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

static class Arena
{
    const int PlayerLayer = 8, EnemyLayer = 9, PlayerShot = 10, EnemyShot = 11, WallLayer = 12, ItemLayer = 13, BlastLayer = 14;
    static readonly LayerMask shotMask = (1 << 0) | (1 << EnemyLayer) | (1 << WallLayer);
    static LevelEssentials essentials;
    static GameObject gameplay, shooter, exploder, sweeper;

    public static void Build()
    {
        foreach ((int a, int b) in new[] { (PlayerLayer, PlayerShot), (EnemyLayer, EnemyShot), (PlayerShot, PlayerShot), (EnemyShot, EnemyShot),
            (PlayerShot, EnemyShot), (ItemLayer, PlayerShot), (ItemLayer, EnemyShot), (BlastLayer, PlayerShot), (BlastLayer, EnemyShot),
            (BlastLayer, ItemLayer), (BlastLayer, WallLayer), (BlastLayer, BlastLayer) })
            Physics.IgnoreLayerCollision(a, b);
        essentials = ScriptableObject.CreateInstance<LevelEssentials>();
        essentials.Set("_value", new[] {
            Essential(Host.Prefab(Player), (typeof(Player), false)),
            Essential(Host.Prefab(CameraRig), (typeof(Camera), true), (typeof(GameplayCamera), true), (typeof(RootCamera), false)) });
        gameplay = Host.Prefab(Gameplay);
        shooter = Host.Prefab(() => Enemy("Shooter", AIType.Shooter, AIBehaviour.Shooter, 30, false));
        exploder = Host.Prefab(() => Enemy("Exploder", AIType.Exploder, AIBehaviour.Explosive, 20, false));
        sweeper = Host.Prefab(() => Enemy("Sweeper", AIType.Sweeper, AIBehaviour.Shooter, 40, true));
        Engine.AddScene("Arena 1", Level);
        Engine.AddScene("Arena 2", Level);
    }

    static LevelEssentials.Value Essential(GameObject prefab, params (Type type, bool inChild)[] finders)
    {
        return Host.Make<LevelEssentials.Value>(("_gameObject", prefab), ("_finderValue", finders.Select(f =>
            Host.Make<LevelEssentials.FinderValue>(("_inChild", f.inChild), ("_component", prefab.GetComponentInChildren(f.type, true)))).ToArray()));
    }

    static GameObject Body(string name, Transform parent, Vector3 position, int layer, params Type[] components)
    {
        GameObject g = Host.Node(name, parent, components.Prepend(typeof(MeshRenderer)).ToArray());
        g.transform.localPosition = position;
        g.layer = layer;
        return g;
    }

    static Explosion.Values Blast(int damage, float radius, float force)
    {
        return Host.Make<Explosion.Values>(("damage", damage), ("radius", radius), ("force", force));
    }

    // ---- the level scene ----

    static void Level()
    {
        Host.Node("Level Manager", null, typeof(LevelManager)).GetComponent<LevelManager>().Set("gamePlayObject", gameplay).Set("essentials", essentials);
        Transform[] spawners = new[] { new Vector3(-8, 0, -12), new Vector3(8, 0, -12), new Vector3(0, 0, -14) }
            .Select((p, i) => { Transform t = Host.Node("Spawner " + (i + 1)).transform; t.position = p; return t; }).ToArray();
        Host.Node("Waves", null, typeof(Wave)).GetComponent<Wave>()
            .Set("audioWaveIncoming", Host.Sound("Wave Incoming", 2f)).Set("spawners", spawners)
            .Set("waveValue", new[] {
                Host.Make<WaveValue>(("_max", 3), ("_time", 1.5f), ("_enemies", new[] { Enemies(AIType.Shooter, 2), Enemies(AIType.Exploder, 1) })),
                Host.Make<WaveValue>(("_max", 3), ("_time", 1.5f), ("_enemies", new[] { Enemies(AIType.Sweeper, 1), Enemies(AIType.Shooter, 1), Enemies(AIType.Exploder, 1) })) })
            .Set("waveEndlessValue", Host.Make<WaveEndlessValue>(("_max", 3), ("_time", 2f), ("_increment", 2),
                ("_enemies", new[] { Enemies(AIType.Shooter, 0), Enemies(AIType.Exploder, 2), Enemies(AIType.Sweeper, 4) })))
            .Set("value", new[] { Pooled(shooter, AIType.Shooter), Pooled(exploder, AIType.Exploder), Pooled(sweeper, AIType.Sweeper) });
        Spawn("Player Spawn", SpawnPoint.ObjectType.Player, Vector3.zero, Quaternion.identity);
        Spawn("Camera Spawn", SpawnPoint.ObjectType.Camera, new Vector3(0, 12, 7), Quaternion.Euler(60, 180, 0));
        Body("Wall", null, new Vector3(-6, 1, 0), WallLayer, typeof(BoxCollider)).GetComponent<BoxCollider>().size = new Vector3(1, 2, 6);
        Crate("Crate", new Vector3(0, 0.5f, 5), typeof(Damageable), 30);
        Crate("Barrel", new Vector3(5, 0.5f, 5), typeof(ExplosiveDamageable), 10).Set("explosionValues", Blast(40, 6, 5));
        Transform pickups = Host.Node("Pickups", null, typeof(WeaponPickupManager)).transform;
        GameObject pickup = Body("Minigun Pickup", pickups, new Vector3(3, 0.5f, 0), ItemLayer, typeof(BoxCollider), typeof(WeaponPickup));
        pickup.GetComponent<BoxCollider>().isTrigger = true;
        pickup.GetComponent<WeaponPickup>().Set("type", WeaponType.Firearm).Set("id", WeaponID.Minigun);
        pickups.GetComponent<WeaponPickupManager>().Set("weapon", new[] { pickup.GetComponent<WeaponPickup>() });
    }

    static WaveEnemies Enemies(AIType type, int amount) { return Host.Make<WaveEnemies>(("_type", type), ("_amount", amount)); }

    static WavePoolValue Pooled(GameObject original, AIType type)
    {
        return Host.Make<WavePoolValue>(("expand", true), ("amount", 2), ("original", original), ("_type", type), ("value", new List<GameObject>()));
    }

    static void Spawn(string name, SpawnPoint.ObjectType type, Vector3 position, Quaternion rotation)
    {
        GameObject point = Host.Node(name, null, typeof(SpawnPoint));
        point.transform.position = position;
        point.transform.rotation = rotation;
        point.GetComponent<SpawnPoint>().Set("objectType", type).Set("graphics", Body(name + " Marker", point.transform, Vector3.zero, 0));
    }

    static Damageable Crate(string name, Vector3 position, Type type, int health)
    {
        GameObject crate = Body(name, null, position, 0, typeof(BoxCollider), typeof(Rigidbody), type);
        Rigidbody body = crate.GetComponent<Rigidbody>();
        body.useGravity = false;
        body.drag = 5f;
        return ((Damageable)crate.GetComponent(type)).Set("health", health).Set("renderer", crate.GetComponent<Renderer>()).Set("physics", body);
    }

    // ---- the essentials: player and camera ----

    static GameObject Player()
    {
        GameObject player = Body("Player", null, new Vector3(0, 0, 20), PlayerLayer, typeof(Rigidbody), typeof(CapsuleCollider), typeof(Player));
        player.tag = "Player";
        Rigidbody body = player.GetComponent<Rigidbody>();
        body.useGravity = false;
        body.drag = 5f;
        player.GetComponent<CapsuleCollider>().center = Vector3.up;
        Host.Node("Player Model", player.transform, typeof(Listener))
            .Animate("Speed", Entity.stepsTime, a => a.GetComponent<Listener>().Action(), true);
        Transform hand = Host.Node("Hand", player.transform).transform;
        hand.localPosition = new Vector3(0.4f, 1f, 0.5f);
        player.GetComponent<Player>().Set("health", 100).Set("speed", 5f).Set("wallLayer", (LayerMask)(1 << WallLayer)).Set("handPoint", hand)
            .Set("audioStepsClip", Host.Sound("Step", 0.3f)).Set("audioDamgedClip", Host.Sound("Hurt", 0.5f)).Set("audioDeathClip", Host.Sound("Player Death", 1.5f));
        return player;
    }

    static GameObject CameraRig()
    {
        GameObject root = Host.Node("Camera Root", null, typeof(RootCamera));
        Host.Node("Main Camera", root.transform, typeof(Camera), typeof(GameplayCamera)).GetComponent<GameplayCamera>().Set("offset", new Vector3(0, 0, 7));
        return root;
    }

    // ---- the gameplay prefab: pools, weapons and the HUD ----

    static GameObject Gameplay()
    {
        GameObject root = Host.Node("Gameplay");
        Host.Node("Pool", root.transform, typeof(Pool)).GetComponent<Pool>().Set("value", new List<PoolValue> {
            Pooled(PoolKey.AudioSource, Host.Node("Audio Point", null, typeof(AudioSource), typeof(AudioPoint)), 8),
            Pooled(PoolKey.Explosion, Explosion(), 3),
            Pooled(PoolKey.ProjectileSFX, Host.Node("Hit Burst", null, typeof(ParticleSystem), typeof(ProjectileSFX)), 5),
            Pooled(PoolKey.Text, FloatingText(), 2),
            Pooled(PoolKey.Ray, Ray(), 5),
            Pooled(PoolKey.Rocket, Shot<ProjectileExplosive>("Rocket", PlayerShot, 15f).Set("explosionValues", Blast(50, 5, 5)).gameObject, 2),
            Pooled(PoolKey.Bullet, Shot<ProjectileKinematic>("Bullet", EnemyShot, 12f).gameObject, 6),
            Pooled(PoolKey.Grenade, Grenade(), 2),
            Pooled(PoolKey.LimbExplosion, Host.Node("Limb Burst", null, typeof(ParticleSystem), typeof(ProjectileSFX)), 3),
            Pooled(PoolKey.Ammo, Item("Ammo Item", ItemType.Ammo, 10, Color.yellow), 1),
            Pooled(PoolKey.ThrowableAmmo, Item("Grenade Item", ItemType.ThrowableAmmo, 1, Color.white), 1),
            Pooled(PoolKey.Health, Item("Health Item", ItemType.Health, 25, Color.red), 1) });
        Host.Node("Weapon Pool", root.transform, typeof(WeaponPool)).GetComponent<WeaponPool>().Set("value", new List<WeaponPoolValue> {
            Armed(WeaponID.Katana, Katana()),
            Armed(WeaponID.Handgun, Gun("Handgun", WeaponID.Handgun, 10, -1f, -1, 0.25f, PoolKey.Ray)),
            Armed(WeaponID.Projectile, Gun("Launcher", WeaponID.Projectile, 20, -1f, 5, 1f, PoolKey.Rocket).Set("maxBullets", 10)),
            Armed(WeaponID.Grenade, Throwable()),
            Armed(WeaponID.Minigun, Gun("Minigun", WeaponID.Minigun, 8, 10f, -1, 0.1f, PoolKey.Ray)) });
        Interface(root.transform);
        return root;
    }

    static PoolValue Pooled(PoolKey key, GameObject original, int amount)
    {
        return Host.Make<PoolValue>(("expand", true), ("amount", amount), ("original", original), ("key", key), ("value", new List<GameObject>()));
    }

    static WeaponPoolValue Armed(WeaponID id, Component weapon) { return Host.Make<WeaponPoolValue>(("original", weapon.gameObject), ("id", id)); }

    static GameObject Explosion()
    {
        GameObject blast = Body("Explosion", null, Vector3.zero, BlastLayer, typeof(SphereCollider), typeof(Explosion));
        blast.GetComponent<SphereCollider>().isTrigger = true;
        blast.GetComponent<Explosion>().Set("expanseTime", 0.3f).Set("fadeTime", 0.5f);
        return blast;
    }

    static GameObject FloatingText()
    {
        GameObject text = Host.UI("Floating Text", null, typeof(TextUI));
        Host.Label("Floating Label", text.transform);
        return text;
    }

    static GameObject Ray()
    {
        GameObject ray = Host.Node("Ray", null, typeof(BoxCollider), typeof(LineRenderer), typeof(ProjectileRay));
        ray.layer = PlayerShot;
        BoxCollider box = ray.GetComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = Vector3.one * 0.2f;
        ray.GetComponent<ProjectileRay>().Set("collider", box).Set("line", ray.GetComponent<LineRenderer>())
            .Set("startColor", Color.yellow).Set("endColor", new Color(1, 1, 0, 0.5f));
        return ray;
    }

    static T Shot<T>(string name, int layer, float speed) where T : ProjectileKinematic
    {
        GameObject shot = Body(name, null, Vector3.zero, layer, typeof(Rigidbody), typeof(SphereCollider), typeof(TrailRenderer), typeof(T));
        shot.GetComponent<Rigidbody>().isKinematic = true;
        SphereCollider sphere = shot.GetComponent<SphereCollider>();
        sphere.isTrigger = true;
        sphere.radius = 0.2f;
        return shot.GetComponent<T>().Set("speed", speed).Set("physics", shot.GetComponent<Rigidbody>()).Set("trail", shot.GetComponent<TrailRenderer>());
    }

    static GameObject Grenade()
    {
        GameObject grenade = Body("Grenade", null, Vector3.zero, PlayerShot, typeof(Rigidbody), typeof(TrailRenderer), typeof(Grenade));
        Rigidbody body = grenade.GetComponent<Rigidbody>();
        body.useGravity = false;
        body.drag = 2f;
        grenade.GetComponent<Grenade>().Set("force", new Vector3(0, 0, 8)).Set("physics", body).Set("trail", grenade.GetComponent<TrailRenderer>())
            .Set("audioClip", Host.Sound("Grenade Blast", 1.5f)).Set("explosionValues", Blast(60, 6, 6)).Set("time", 2f)
            .Set("renderer", grenade.GetComponent<Renderer>());
        return grenade;
    }

    static GameObject Item(string name, ItemType type, int amount, Color color)
    {
        GameObject item = Body(name, null, Vector3.zero, ItemLayer, typeof(BoxCollider), typeof(Item));
        BoxCollider box = item.GetComponent<BoxCollider>();
        box.isTrigger = true;
        box.center = new Vector3(0, 0.5f, 0);
        item.GetComponent<Item>().Set("amount", amount).Set("_type", type).Set("textColor", color);
        return item;
    }

    static T Weapon<T>(string name, WeaponID id, WeaponType type, int damage, float time, string sound, params Type[] more) where T : Weapon
    {
        GameObject g = Body(name, null, Vector3.zero, PlayerShot, more.Append(typeof(T)).ToArray());
        return g.GetComponent<T>().Set("damage", damage).Set("_time", time).Set("type", type).Set("id", id)
            .Set("audioAction", Host.Sound(sound, 0.3f)).Set("_icon", Host.Art(name));
    }

    static Weapon Katana()
    {
        Weapon katana = Weapon<Weapon>("Katana", WeaponID.Katana, WeaponType.Saw, 40, -1f, "Slash", typeof(BoxCollider), typeof(Animator));
        BoxCollider blade = katana.GetComponent<BoxCollider>();
        blade.isTrigger = true;
        blade.enabled = false;
        blade.size = new Vector3(1.5f, 2, 2);
        blade.center = new Vector3(0, 0, 1);
        katana.gameObject.Animate("Action", 0.1f, a => { a.GetComponent<Weapon>().SetActionActive(); a.GetComponent<BoxCollider>().enabled = true; });
        katana.gameObject.Animate("Action", 0.4f, a => { a.GetComponent<Weapon>().UnsetActionActive(); a.GetComponent<BoxCollider>().enabled = false; });
        return katana;
    }

    static Firearm Gun(string name, WeaponID id, int damage, float time, int bullets, float fireRate, PoolKey pool)
    {
        Firearm gun = Weapon<Firearm>(name, id, WeaponType.Firearm, damage, time, name + " Shot");
        Transform barrel = Host.Node("Barrel", gun.transform).transform;
        barrel.localPosition = new Vector3(0, 0, 0.5f);
        return gun.Set("bullets", bullets).Set("maxBullets", bullets).Set("range", 20f).Set("fireRate", fireRate).Set("layer", shotMask)
            .Set("poolKey", pool).Set("barrelPoint", barrel);
    }

    static ThrowableWeapon Throwable()
    {
        return Weapon<ThrowableWeapon>("Grenades", WeaponID.Grenade, WeaponType.Throwable, 0, -1f, "Throw")
            .Set("startAmount", 3).Set("maxAmount", 5).Set("coolDownTime", 1f).Set("layer", shotMask).Set("poolKey", PoolKey.Grenade);
    }

    static GameObject Enemy(string name, AIType type, AIBehaviour behaviour, int health, bool sweep)
    {
        bool shoots = behaviour == AIBehaviour.Shooter;
        GameObject enemy = Body(name, null, Vector3.zero, EnemyLayer, typeof(NavMeshAgent), typeof(BoxCollider), typeof(AI));
        BoxCollider box = enemy.GetComponent<BoxCollider>();
        box.center = Vector3.up;
        box.size = new Vector3(1, 2, 1);
        enemy.GetComponent<NavMeshAgent>().speed = sweep ? 1f : shoots ? 2.5f : 3.5f;
        Host.Node(name + " Model", enemy.transform, typeof(Animator));
        enemy.GetComponent<AI>().Set("_type", type).Set("behaviour", behaviour).Set("health", health).Set("sweep", sweep)
            .Set("attackInterval", 1f).Set("inaccuracy", 0.1f).Set("aggroTime", 8f)
            .Set("normalSightRange", Ring(15, shoots && !sweep ? 3 : 0)).Set("unsightRange", Ring(6)).Set("fallbackRange", Ring(shoots ? 4 : 0)).Set("attackRange", Ring(shoots ? 8 : 1.5f))
            .Set("explosion", Blast(30, 5, 5))
            .Set("itemDrops", new[] { Drop(ItemType.Ammo, 30), Drop(ItemType.ThrowableAmmo, 20), Drop(ItemType.Health, 20) })
            .Set("audioExplosionClip", Host.Sound("Explosion", 1.5f)).Set("audioDeathClip", Host.Sound("Enemy Death", 1f));
        if (!shoots) return enemy;
        Firearm gun = Host.Node("Enemy Gun", enemy.transform, typeof(Firearm)).GetComponent<Firearm>();
        gun.transform.localPosition = new Vector3(0, 1, 0.6f);
        gun.Set("damage", 5).Set("_time", -1f).Set("type", WeaponType.Firearm).Set("bullets", -1).Set("maxBullets", -1).Set("range", 15f)
            .Set("fireRate", 0.5f).Set("poolKey", PoolKey.Bullet).Set("barrelPoint", gun.transform).Set("audioAction", Host.Sound("Enemy Shot", 0.3f));
        return enemy;
    }

    static Ring Ring(float outter, float inner = 0f) { return Host.Make<Ring>(("outter", outter), ("inner", inner)); }
    static ItemDrop Drop(ItemType type, int probability) { return Host.Make<ItemDrop>(("type", type), ("probablity", probability)); }

    // ---- the HUD, pause, ammo prompt and results ----

    static void Interface(Transform parent)
    {
        GameObject canvas = Host.UI("Gameplay UI", parent, typeof(GameplayUI), typeof(Animator));
        Transform c = canvas.transform;
        Transform main = Host.UI("Main Panel", c).transform;
        Transform controls = Host.UI("Controls", main, typeof(MobileControlRig)).transform;
        Joystick left = Stick<Joystick>("JoystickLeft", controls, 150);
        JoystickButton right = Stick<JoystickButton>("JoystickRight", controls, 850);
        ButtonUI throwButton = Host.Button("Throw", controls);
        throwButton.tag = Tags.ThrowButton;
        Slider health = Host.Bar("Health", main, 100, 100);
        health.tag = Tags.PlayerHealthSlider;
        ButtonUI pause = Host.Button("Pause", main);
        Image hud = Host.Picture("HUD", c, "Hurt Flash");
        hud.color = Color.clear;
        GameObject pausePanel = Host.UI("Pause Panel", c, typeof(PauseUI));
        Transform p = pausePanel.transform;
        ButtonUI resume = Host.Button("Resume", p);
        pausePanel.GetComponent<PauseUI>().Set("slider", Host.Bar("Volume", p, 1, 1)).Set("mainMenuButton", Host.Button("Main Menu", p))
            .Set("levelSelectButton", Host.Button("Level Select", p)).Set("retryButton", Host.Button("Retry", p));
        pausePanel.SetActive(false);
        GameObject ammo = Host.UI("Ammo Prompt", c, typeof(Image), typeof(AmmoUI));
        Host.Label("Ammo Message", ammo.transform, "Out of ammo! Watch an ad to refill");
        ammo.GetComponent<AmmoUI>().Set("watchAdButton", Host.Button("Watch Ad For Ammo", ammo.transform));
        ammo.SetActive(false);
        canvas.GetComponent<GameplayUI>()
            .Set("joystickLeft", left).Set("joystickRight", right).Set("throwButton", throwButton).Set("pausebutton", pause).Set("resumeButton", resume)
            .Set("playerHealthSlider", health).Set("_HUD", hud)
            .Set("message", Host.Label("Message", main)).Set("waveLabel", Host.Label("Wave", main)).Set("scoreLabel", Host.Label("Score", main))
            .Set("monstersLabel", Host.Label("Monsters", main)).Set("waveEndlessImage", Host.Picture("Endless Wave", main, "Infinity"))
            .Set("throwLabel", Host.Label("Grenades", main)).Set("mainPanel", main.gameObject).Set("pausePanel", pausePanel)
            .Set("_ammoUI", ammo.GetComponent<AmmoUI>()).Set("resultUI", Results(c, canvas.GetComponent<GameplayUI>()))
            .Set("weaponSlot1", Slot(1, main)).Set("weaponSlot2", Slot(2, main)).Set("weaponSlot3", Slot(3, main));
        foreach (ButtonUI button in canvas.GetComponentsInChildren<ButtonUI>(true)) button.Set("audioOnUp", Host.Sound("Click", 0.2f));
    }

    static T Stick<T>(string name, Transform parent, float x) where T : Joystick
    {
        T stick = Host.UI<T>(name, parent);
        stick.tag = name;
        stick.transform.localPosition = new Vector3(x, 150, 0);
        Transform bottom = Host.UI("Base", stick.transform).transform;
        return stick.Set("bottom", bottom).Set("top", Host.UI("Knob", bottom).transform).Set("distance", 50f);
    }

    static WeaponSlotUI Slot(int n, Transform parent)
    {
        ButtonUI button = Host.Button("Slot " + n, parent);
        Transform b = button.transform;
        WeaponSlotUI slot = Host.Make<WeaponSlotUI>(("_button", button), ("_ring", Host.Picture("Ring " + n, b, "Ring")),
            ("_icon", Host.Picture("Icon " + n, b)), ("_indicator", Host.Label("Ammo " + n, b)));
        return n == 3 ? slot.Set("_slider", Host.Bar("Timer " + n, b, 1, 0)) : slot;
    }

    static ResultUI Results(Transform parent, GameplayUI gameplayUI)
    {
        GameObject panel = Host.UI("Results", parent, typeof(ResultUI));
        Transform r = panel.transform;
        // The results animator's clips show the Continue button after an ad, and Watch Ad only after a defeat.
        Action<Animator> Shows(string button, bool on) { return a => ((ButtonUI)Host.Get(a.GetComponent<ResultUI>(), button)).gameObject.SetActive(on); }
        panel.Animate("Continue", 0f, Shows("continueButton", true)).updateMode = AnimatorUpdateMode.UnscaledTime;
        panel.Animate("Failed", 0f, Shows("watchAdbutton", true));
        panel.Animate("Reset", 0f, Shows("watchAdbutton", false));
        ButtonUI watchAd = Host.Button("Watch Ad", r);
        watchAd.gameObject.SetActive(false);
        ResultUI result = panel.GetComponent<ResultUI>().Set("gameplayUI", gameplayUI)
            .Set("message", Host.Label("Result", r))
            .Set("victoryMessage", Host.Make<ResultUI.Message>(("text", "Victory!"), ("color", Color.yellow)))
            .Set("defeatedMessage", Host.Make<ResultUI.Message>(("text", "Defeated"), ("color", Color.red)))
            .Set("killType", new[] { Host.Label("Shooters Killed", r), Host.Label("Exploders Killed", r), Host.Label("Sweepers Killed", r) })
            .Set("kills", Host.Label("Kills", r)).Set("score", Host.Label("Result Score", r))
            .Set("starIcon", Host.Art("Star")).Set("starOutlineIcon", Host.Art("Star Outline"))
            .Set("stars", Enumerable.Range(1, 3).Select(i => Host.Picture("Result Star " + i, r, "Star Outline")).ToArray())
            .Set("mainMenuButton", Host.Button("Main Menu", r)).Set("levelSelectButton", Host.Button("Level Select", r))
            .Set("retryButton", Host.Button("Retry", r)).Set("nextLevelButton", Host.Button("Next Level", r))
            .Set("continueButton", Host.Button("Continue", r)).Set("watchAdbutton", watchAd)
            .Set("endlessModeButton", Host.Button("Endless", r)).Set("skipButton", Host.Button("Skip", r))
            .Set("audioCompleted", Host.Sound("Victory Jingle", 2f)).Set("audioFailed", Host.Sound("Defeat Jingle", 2f));
        panel.SetActive(false);
        return result;
    }
}
