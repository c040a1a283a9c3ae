/*
 * Builds each of the three levels in code and registers the builders with Engine under their level
 * index, so a later Engine.LoadLevel runs the matching builder. Make and Hidden create the
 * GameObjects; the builders then attach the game's components and fill the fields those components
 * read. The game level's prefab blanks (creeps, towers, locked shop items) sit under one inactive
 * root. Pools, the shop and the shop buttons hold references to those blanks, and the objects
 * built later in BuildGame are wired to objects built earlier.
 */
using System.Collections.Generic;
using Assets.Source.Scripts.HelpTools;
using Assets.Source.Scripts.SocialsTools;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The engine's part: the scenes that Unity would load, built in code with their inspector values.
/// Art is blank: plain objects, and clips and effects that have a length and nothing else.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Level indices given to Engine.RegisterLevel and compared with Application.loadedLevel by
    /// PretendPlayer; Program loads Logo first.
    /// </summary>
    public const int Logo = 0, Menu = 1, Game = 2;

    /// <summary>
    /// Must run before the first Engine.LoadLevel, as Program does.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterLevel(Logo, BuildLogo);
        Engine.RegisterLevel(Menu, BuildMenu);
        Engine.RegisterLevel(Game, BuildGame);
    }

    /// <summary>
    /// The parent is set before the position, so position is a world position whatever the parent;
    /// a null parent leaves the object at the root, and the default position is the origin.
    /// </summary>
    public static GameObject Make(string name, Transform parent = null, Vector3 position = default(Vector3))
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = position;
        return go;
    }

    /// <summary>
    /// Children made under a Hidden object are inactive in the hierarchy too, which is what keeps
    /// the "Prefabs" blanks from waking.
    /// </summary>
    public static GameObject Hidden(string name, Transform parent)
    {
        var go = Make(name, parent);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Mono at 44100 samples per second, so the clip lasts the given seconds: 0.3 s gives (int)(0.3
    /// * 44100) = 13230 samples, and 90 s gives 3969000; the cast truncates any fraction of a
    /// sample.
    /// </summary>
    public static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    public static Text Label(string name, Transform parent, string text = "")
    {
        var label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>A UI button as the shop scripts expect it: Button, Image, EventTrigger and a price label.</summary>
    public static T Button<T>(string name, Transform parent, GameObject good) where T : ShopButton
    {
        // The object stays inactive while its components are added and filled; in Unity, a
        // component added to an inactive object gets its Awake only on activation, so the
        // ShopButton wakes after good and texts are set.
        var go = Hidden(name, parent);
        go.AddComponent<Button>();
        go.AddComponent<Image>();
        go.AddComponent<EventTrigger>();
        var button = go.AddComponent<T>();
        button.good = good;
        // The price label is a child named after the button, e.g. "GunButtonPrice", and it is the
        // only entry in texts.
        button.texts = new[] { Label(name + "Price", go.transform) };
        go.SetActive(true);
        return button;
    }

    public static void BuildLogo()
    {
        // The logo level has only this object: no camera and no EventSystem.
        Make("Logo").AddComponent<StartLogoVideo>();
    }

    public static void BuildMenu()
    {
        var camera = MainCamera(new Vector3(0, 10, 0));
        var control = Make("MenuControl").AddComponent<MenuControl>();

        var music = Make("MenuMusic");
        var menuAudio = music.AddComponent<AudioMainMenu>();
        // MainCamera always adds an AudioSource, so this GetComponent finds one; menu music plays
        // through the camera's source.
        menuAudio.Audio = camera.GetComponent<AudioSource>();
        menuAudio.MainMenuClip = Clip("menu_theme", 90);

        Settings(control);

        var start = Make("StartButton").AddComponent<Button>();
        // PretendPlayer invokes this onClick on the menu's 15th frame, which is how it leaves the
        // menu.
        start.onClick.AddListener(control.startGame);

        var social = Make("Social");
        // Two null entries, not empty strings.
        social.AddComponent<Vocabulary>().text = new string[2];
        social.AddComponent<Social>();

        // Each level with UI gets its own EventSystem; PretendPlayer sets
        // EventSystem.current.currentSelectedGameObject during a drag.
        Make("EventSystem").AddComponent<EventSystem>();
    }

    /// <summary>SetSystemPref with its volume sliders, wired to the scene's MenuControl, and PreferencesTool.</summary>
    static void Settings(MenuControl control)
    {
        var settings = Make("Settings");
        var pref = settings.AddComponent<SetSystemPref>();
        pref.VolumeMusic = Make("VolumeMusic", settings.transform).AddComponent<Slider>();
        pref.VolumeSound = Make("VolumeSound", settings.transform).AddComponent<Slider>();
        // Moving a slider passes its new value to the MenuControl given, so the menu and game
        // levels each wire to their own MenuControl.
        pref.VolumeMusic.onValueChanged.AddListener(control.SetVolumeMusic);
        pref.VolumeSound.onValueChanged.AddListener(control.SetVolumeSound);
        settings.AddComponent<PreferencesTool>();
    }

    static GameObject MainCamera(Vector3 position)
    {
        var camera = Make("Main Camera", null, position);
        // The tag lets Camera.main find this camera, which PretendPlayer.ScreenOf uses to turn a
        // cell into a screen point.
        camera.tag = "MainCamera";
        // A pitch of 90 degrees turns the camera's forward from +Z to -Y, so it looks straight
        // down at the ground.
        camera.transform.rotation = Quaternion.Euler(90, 0, 0);
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>();
        return camera;
    }

    public static void BuildGame()
    {
        // The project's physics setting: rays pass the towers' and the Base's range triggers by.
        Physics.queriesHitTriggers = false;

        // Blanks that the scripts copy, as prefab assets are: never awake themselves.
        var prefabs = Hidden("Prefabs", null).transform;

        // The Player comes first: its Start makes the nanometal wallet before the store's first-run grant.
        var player = Make("Player");
        var balancePanel = Make("BalancePanel", player.transform);
        player.AddComponent<Player>().balancePanel = balancePanel;
        var balanceDisplay = balancePanel.AddComponent<BalanceDisplay>();
        balanceDisplay.playerObject = player;
        balanceDisplay.experiance = Label("ExperienceLabel", balancePanel.transform).gameObject;
        balanceDisplay.nanometals = Label("NanometalLabel", balancePanel.transform).gameObject;

        Make("Store").AddComponent<StoreManager>();

        // Placed 10 units above the ground's centre (7.5, 4.5), so the view is centred on the play
        // field.
        var camera = MainCamera(new Vector3(7.5f, 10, 4.5f));
        camera.AddComponent<gridOverlay>();
        var shot = camera.AddComponent<ShotAudio>();
        shot.AudioUi = Make("UISound", camera.transform).AddComponent<AudioSource>();
        shot.ShopClip = Clip("shop", 0.3f);
        shot.TouchClip = Clip("touch", 0.1f);
        camera.AddComponent<CamController>().shotAudio = shot;

        var ground = Make("Ground", null, new Vector3(7.5f, -0.05f, 4.5f));
        // The box is centred at y = -0.05 and is 0.1 high, so its top face lies at y = 0; it spans
        // x from -12.5 to 27.5 and z from -10.5 to 19.5.
        ground.AddComponent<BoxCollider>().size = new Vector3(40, 0.1f, 30);
        Make("Grid").AddComponent<Grid>();

        // Parked at (-100, -100, -100), far outside the camera's view.
        var attackField = Make("AttackField", null, new Vector3(-100, -100, -100));
        attackField.AddComponent<Projector>().material = new Material();

        Make("Controls").AddComponent<Controls>();
        Make("EventSystem").AddComponent<EventSystem>();

        var music = Make("Music");
        var musicManager = music.AddComponent<AudioManager>();
        // Battle music also plays through the camera's AudioSource, the same one that the
        // ShotAudio component does not use: UI sounds go to the separate UISound source.
        musicManager.Audio = camera.GetComponent<AudioSource>();
        musicManager.BackgroungMusic = new List<AudioClip> { Clip("battle_1", 60), Clip("battle_2", 45) };
        musicManager.BossClip = Clip("boss", 40);

        // Same z as the Spawn at (0.5, 0, 4.5), 14 units further along x, so creeps walk the field
        // lengthwise toward it.
        var baseObject = Make("Base", null, new Vector3(14.5f, 0, 4.5f));
        // Matches UnitTags.Base, the one tag every creep targets, since an enum's ToString gives
        // its name.
        baseObject.tag = "Base";
        baseObject.AddComponent<SphereCollider>();
        var baseTower = baseObject.AddComponent<Base>();
        baseTower.health = 20;
        baseTower.level = 20;
        // An empty array: the Base attacks nothing.
        baseTower.targetTags = new UnitTags[0];

        // The music object is passed so that Spawn can send BossInScene and BossOutScene to the
        // AudioManager on it.
        BuildSpawn(prefabs, music);

        var gun = GunTower(prefabs);
        var toxic = ToxicBomb(prefabs);
        var gameManager = Make("GameManager");
        // ShopStore is added to GameManager inside BuildShop, before SaveLoad, which gets that
        // same ShopStore below.
        var shopStore = BuildShop(prefabs, gun, toxic, gameManager);
        var saveLoad = gameManager.AddComponent<SaveLoad>();
        saveLoad.Base = baseObject;
        saveLoad.shopStore = shopStore;
        gameManager.AddComponent<ScriptAction>();
        gameManager.AddComponent<ParamsSaverAfterWave>();

        BuildTutorial();

        var ui = Make("UI");
        var menuControl = ui.AddComponent<MenuControl>();
        menuControl.PauseMenuPanel = Hidden("PausePanel", ui.transform);
        // The game level gets its own sliders and SetSystemPref, wired to the UI's MenuControl
        // rather than the menu level's.
        Settings(menuControl);
        var waveLabel = Label("WaveReadout", ui.transform, "Wave {0}");
        waveLabel.gameObject.AddComponent<DisplayWave>();
        var balanceLabel = Label("BalanceReadout", ui.transform);
        balanceLabel.gameObject.AddComponent<DisplayBalance>().source = player;
        var healthLabel = Label("BaseHealthReadout", ui.transform);
        healthLabel.gameObject.AddComponent<DisplayHealth>().source = baseObject;
    }

    static void BuildSpawn(Transform prefabs, GameObject music)
    {
        var spawn = Make("Spawn", null, new Vector3(0.5f, 0, 4.5f));
        // Arguments run Fatman, Bes, Harpy, Demon, Boss, the order Spawn enqueues them; only the
        // fourth wave has a Boss. Spawn wraps around, so wave 5 reuses Waves[4 % 4], the first;
        // the fourth wave's 9 creeps leave over 8 × 1.5 = 12 s, inside the 25 s wave interval.
        spawn.AddComponent<ListWaves>().Waves = new[] { Wave(4, 0, 0, 0, 0), Wave(4, 2, 1, 0, 0), Wave(3, 3, 2, 1, 0), Wave(2, 2, 2, 2, 1) };
        var pools = spawn.AddComponent<PoolCreeps>();
        // Each pool's sample is a blank under Prefabs, and its name is the string Spawn asks
        // PoolCreeps for.
        pools.FatmanPool = CreepPool("Fatman", spawn, Creep(prefabs, "Fatman", UnitTags.Monster, 3, 1, false));
        pools.BesPool = CreepPool("Bes", spawn, Creep(prefabs, "Bes", UnitTags.Monster, 2, 1.5f, false));
        // The only flying creep: tagged FlyMonster and given a Harpy component instead of
        // BaseMonster.
        pools.HarpyPool = CreepPool("Harpy", spawn, Creep(prefabs, "Harpy", UnitTags.FlyMonster, 2, 1.2f, true));
        pools.DemonPool = CreepPool("Demon", spawn, Creep(prefabs, "Demon", UnitTags.Monster, 6, 0.8f, false));
        pools.BossPool = CreepPool("Boss", spawn, Creep(prefabs, "Boss", UnitTags.Boss, 20, 0.6f, false));
        var spawner = spawn.AddComponent<Spawn>();
        spawner.music = music;
        // These replace Spawn's defaults of 30 and 1 seconds.
        spawner.waveInterval = 25;
        spawner.creepInterval = 1.5f;
    }

    static Wave Wave(int goon, int evil, int harpy, int demon, int diablo)
    {
        var wave = ScriptableObject.CreateInstance<Wave>();
        wave.Goon = goon;
        wave.Evil = evil;
        wave.Harpy = harpy;
        wave.Demon = demon;
        wave.Diablo = diablo;
        return wave;
    }

    static Pool CreepPool(string name, GameObject spawn, GameObject sample)
    {
        var pool = Make(name + "Pool", spawn.transform, spawn.transform.position).AddComponent<Pool>();
        pool.sample = sample;
        // Four per pool, the largest count of one kind in any wave (four Fatmen in waves 1 and 2).
        pool.count = 4;
        return pool;
    }

    public static GameObject Creep(Transform prefabs, string name, UnitTags tag, float health, float speed, bool flying)
    {
        var creep = Make(name, prefabs);
        // The tag is the enum's name, e.g. UnitTags.FlyMonster gives "FlyMonster".
        creep.tag = tag.ToString();
        var box = creep.AddComponent<BoxCollider>();
        box.size = new Vector3(0.6f, 1, 0.6f);
        // A box 1 high centred at 0.5 spans y 0 to 1, so the creep stands on the ground's top
        // face.
        box.center = new Vector3(0, 0.5f, 0);
        // The conditional compiles only because Harpy converts to BaseMonster, so Harpy shares
        // every field set below.
        BaseMonster monster = flying ? creep.AddComponent<Harpy>() : creep.AddComponent<BaseMonster>();
        monster.health = health;
        monster.moveSpeed = speed;
        monster.targetTags = new[] { UnitTags.Base };
        // Each creep's prize is set between 5 and 10.
        monster.prizeMin = 5;
        monster.prizeMax = 10;
        return creep;
    }

    /// <summary>A gun tower: a bullet tower with its shop item, trigger, bullet pool, sound, view and menu.</summary>
    public static GameObject GunTower(Transform prefabs)
    {
        var gun = Make("GunTower", prefabs);
        // "Tower" is the tag PowerSkill is given in BuildShop.
        gun.tag = UnitTags.Tower.ToString();
        gun.AddComponent<SphereCollider>();
        gun.AddComponent<AudioSource>();
        var sound = gun.AddComponent<AudioController>();
        // Three parallel arrays: entry i pairs an event with its clip and a wait equal to that
        // clip's length.
        sound.events = new[] { AudioEvent.OnPlace, AudioEvent.OnAttack, AudioEvent.OnUpgrade };
        sound.clips = new[] { Clip("gun_place", 0.5f), Clip("gun_shot", 0.2f), Clip("gun_upgrade", 0.3f) };
        sound.waitSecs = new[] { 0.5f, 0.2f, 0.3f };
        var item = gun.AddComponent<ShopItem>();
        // Costs 50 experience and 5 nanometal; the percent fields are copied as given.
        item.expPriceValue = 50;
        item.nanoPriceValue = 5;
        item.upPercentValue = 40;
        item.salePercentValue = 50;
        item.upPercent = 20;
        var tower = gun.AddComponent<BulletTower>();
        tower.viewRadius = 2;
        tower.attackPower = 2;
        tower.rotateSpeed = 2;
        // Towers target all three creep tags but not the Base.
        tower.targetTags = new[] { UnitTags.Monster, UnitTags.FlyMonster, UnitTags.Boss };

        var view = Make("View", gun.transform);
        view.AddComponent<TowerView>();
        Make("Head", view.transform);
        Make("Body", view.transform);

        var bullets = Make("Bullets", gun.transform);
        tower.bulletPool = bullets.AddComponent<Pool>();
        // The bullet blank is a child of the pool's own object, and three are pooled per tower.
        tower.bulletPool.sample = Make("Bullet", bullets.transform);
        tower.bulletPool.sample.AddComponent<OneShotBullet>();
        tower.bulletPool.count = 3;

        // The tap target of the tower: its menu, over the panel with the upgrade and sell buttons; a flat
        // box on the tower's own cell at the ground, so that a ray aimed at the cell meets it there.
        var menu = Make("Menu", gun.transform);
        menu.AddComponent<BoxCollider>().size = new Vector3(1, 0.2f, 1);
        var panel = Make("MenuPanel", menu.transform);
        // The panel gets a reference back to its tower.
        panel.AddComponent<TowerMenuPosition>().tower = gun;
        var showHide = menu.AddComponent<ShowHideWithProjector>();
        showHide.target = panel;
        // The panel with the upgrade and sell buttons starts hidden until the menu box is tapped.
        showHide.hideOnStart = true;
        // Both buttons' good is the gun blank itself.
        Button<UpgradeButton>("Upgrade", panel.transform, gun);
        Button<SellButton>("Sell", panel.transform, gun);
        return gun;
    }

    static GameObject ToxicBomb(Transform prefabs)
    {
        var toxic = Make("ToxicBomb", prefabs);
        toxic.AddComponent<SphereCollider>();
        var item = toxic.AddComponent<ShopItem>();
        item.expPriceValue = 20;
        item.nanoPriceValue = 2;
        var bomb = toxic.AddComponent<ToxicBomb>();
        bomb.viewRadius = 1.5f;
        bomb.attackPower = 25;
        // The toxic bomb costs 20 experience and 2 nanometal; it slows targets by 30 percent and
        // lasts 8 seconds.
        bomb.slowDownPercent = 30;
        bomb.lifeTime = 8;
        bomb.targetTags = new[] { UnitTags.Monster, UnitTags.FlyMonster, UnitTags.Boss };
        return toxic;
    }

    static ShopStore BuildShop(Transform prefabs, GameObject gun, GameObject toxic, GameObject gameManager)
    {
        var shop = Make("Shop");
        // The store lives on GameManager, not on the Shop object that holds the buttons.
        var shopStore = gameManager.AddComponent<ShopStore>();

        var gunButton = Button<BuyAndPlaceButton>("GunButton", shop.transform, gun);
        // Each shop button toggles its own hidden info object.
        gunButton.gameObject.AddComponent<ShowHideOne>().target = Hidden("GunInfo", shop.transform);

        var toxicButton = Button<BuyAndHoldButton>("ToxicButton", shop.transform, toxic);
        toxicButton.gameObject.AddComponent<ShowHideOne>().target = Hidden("ToxicInfo", shop.transform);
        toxicButton.ignoreCrossCheck = true;
        toxicButton.lockTime = 10;

        var skill = Make("PowerSkill", shop.transform);
        // The skill costs 30 experience and nothing else, and can be bought at most 3 times
        // (buyLimit below).
        skill.AddComponent<ShopItem>().expPriceValue = 30;
        var power = skill.AddComponent<PowerSkill>();
        power.shopStore = shopStore;
        power.tags = new[] { UnitTags.Tower };
        power.power = 1;
        var skillButton = Button<BuySkillButton>("PowerSkillButton", shop.transform, skill);
        skillButton.buyLimit = 3;

        // boosts and boostButtons are parallel: toxic goes with toxicButton at index 0.
        shopStore.towers = new[] { gun };
        shopStore.boosts = new[] { toxic };
        shopStore.boostButtons = new[] { toxicButton.gameObject };
        shopStore.skillButtons = new[] { skillButton.gameObject };

        var locks = Make("Locks", shop.transform);
        var icons = gameManager.AddComponent<LockIcons>();
        // Lock icons are empty objects under Locks; the three shop towers are locked ShopItems on
        // inactive prefab blanks priced at 10 nanometal.
        icons.pvo = Make("PvoLock", locks.transform);
        icons.oil = Make("OilLock", locks.transform);
        icons.grenade = Make("GrenadeLock", locks.transform);
        icons.structure = Make("StructureLock", locks.transform);
        icons.portal = Make("PortalLock", locks.transform);
        icons.rocket = Make("RocketLock", locks.transform);
        icons.seismic = Make("SeismicLock", locks.transform);
        icons.toxic = Make("ToxicLock", locks.transform);
        icons.nano = Make("NanoLock", locks.transform);
        icons.tank = Make("TankLock", locks.transform);
        icons.shopTower_1 = LockedItem("RocketTower", prefabs);
        icons.shopTower_2 = LockedItem("PortalTower", prefabs);
        icons.shopTower_3 = LockedItem("SeismicTower", prefabs);
        return shopStore;
    }

    static ShopItem LockedItem(string name, Transform prefabs)
    {
        var item = Make(name, prefabs).AddComponent<ShopItem>();
        item.locked = true;
        item.nanoPriceValue = 10;
        return item;
    }

    static void BuildTutorial()
    {
        var tutorial = Make("Tutorial");
        var t = tutorial.AddComponent<Tutorial>();
        var p = tutorial.transform;
        // Every tutorial panel and target is made hidden under the Tutorial object.
        t.dp1 = Hidden("dp1", p); t.dp2 = Hidden("dp2", p); t.dp3 = Hidden("dp3", p); t.dp4 = Hidden("dp4", p); t.dp5 = Hidden("dp5", p);
        t.dp_3_1 = Hidden("dp_3_1", p); t.dp_4_1 = Hidden("dp_4_1", p); t.dp_5_1 = Hidden("dp_5_1", p); t.dp_5_2 = Hidden("dp_5_2", p);
        t.gp = Hidden("gp", p); t.gp_1 = Hidden("gp_1", p); t.gp_2 = Hidden("gp_2", p); t.gp_3 = Hidden("gp_3", p); t.gp_4 = Hidden("gp_4", p);
        t.p1 = Hidden("p1", p); t.p2 = Hidden("p2", p);
        t.finishGamePanel = Hidden("finishGamePanel", p);
        t.social = Hidden("social", p);
        t.targetMenu = Hidden("targetMenu", p); t.targetGun = Hidden("targetGun", p);
        t.targetShop = Hidden("targetShop", p); t.targetField = Hidden("targetField", p);
        t.targetBoost_1 = Hidden("targetBoost_1", p); t.targetBoost_2 = Hidden("targetBoost_2", p); t.targetBoost_3 = Hidden("targetBoost_3", p);
        t.targetGun_2 = Hidden("targetGun_2", p); t.targetGun_3 = Hidden("targetGun_3", p); t.targetGun_4 = Hidden("targetGun_4", p);
        t.infoPanel = Hidden("infoPanel", p);
        var score = Label("textScore", p).gameObject;
        // An empty array, unlike the menu's Vocabulary with two null entries.
        score.AddComponent<Vocabulary>().text = new string[0];
        t.textScore = score;
    }
}
