using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Source.Scripts.HelpTools;
using Soomla.Store;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>Each test starts as a fresh launch of the game, with its data in a folder of its own.</summary>
public abstract class GameTest
{
    protected const float Frame = 1f / 30;

    protected GameTest()
    {
        Engine.Reset(Path.Combine(Path.GetTempPath(), "td-tests", Guid.NewGuid().ToString("N")));
        TowersStore.Towers.Clear();
        CreepsStore.Creeps.Clear();
        BoostsStore.boosts.Clear();
        Const.GroundArray = new bool[Const.Length, Const.Width];
        typeof(StoreManager).GetField("isInitialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        StoreEvents.OnSoomlaStoreInitialized = delegate { };
        StoreEvents.OnCurrencyBalanceChanged = delegate { };
        StoreEvents.OnMarketPurchase = delegate { };
        Scenes.Register();
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame(Frame);
    }

    protected static void Seconds(float seconds) => Frames((int)Math.Round(seconds * 30));

    /// <summary>The game scene; with tutorialDone the spawner starts at once and no dialog shows.</summary>
    protected static void LoadGame(bool tutorialDone = false)
    {
        if (tutorialDone) PlayerPrefs.SetInt("Tutorial", 1);
        Engine.LoadLevel(Scenes.Game);
        Frames(1);
    }

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
    protected static Player Player => Find<Player>("Player");
    protected static float Experience => Player.GetBalance(Currency.Experience);
    protected static GameObject Prefab(string name) => Find<ShopStore>("GameManager").towers.Concat(Find<ShopStore>("GameManager").boosts).First(g => g.name == name);

    protected static T Field<T>(object target, string name)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (f != null) return (T)f.GetValue(target);
        }
        throw new ArgumentException(name);
    }

    /// <summary>A copy of a shop blank placed on a cell, as a drop from the shop does.</summary>
    protected static GameObject PlaceOn(GameObject prefab, int x, int y)
    {
        var go = (GameObject)UnityEngine.Object.Instantiate(prefab, PositionTools.PositionToWorld(new Position2(x, y), 0), Quaternion.identity);
        go.SendMessage("Place");
        return go;
    }

    protected static Vector3 ScreenOf(int x, int y) => PretendPlayer.ScreenOf(new Position2(x, y));

    /// <summary>A player's tap with the mouse: down one frame, up the next.</summary>
    protected static void Tap(Vector3 screen)
    {
        HostInput.MouseDown(screen);
        Frames(1);
        HostInput.MouseUp(screen);
        Frames(1);
    }

    /// <summary>A drag from a shop button onto a cell, as its EventTrigger passes it on; the button stays selected through the release.</summary>
    protected static void Drag(ShopButton button, int x, int y, Action whileOver = null)
    {
        EventSystem.current.currentSelectedGameObject = button.gameObject;
        HostInput.MouseDown(new Vector3(100, 20, 0));
        button.OnControlDown();
        button.OnControlMove();
        Frames(1);
        HostInput.MouseMove(ScreenOf(x, y));
        button.OnControlMove();
        Frames(1);
        whileOver?.Invoke();
        HostInput.MouseUp(ScreenOf(x, y));
        button.OnControlUp();
        Frames(1);
        EventSystem.current.currentSelectedGameObject = null;
    }

    /// <summary>The spawner sends the next wave; its first creep, out of the Fatman pool.</summary>
    protected static BaseMonster FirstCreep()
    {
        GameObject.Find("Spawn").SendMessage("SendNextWave");
        Frames(1);
        return Active("FatmanPool").Single().GetComponent<BaseMonster>();
    }

    /// <summary>Creeps out of the Fatman pool with the given health, placed one cell apart in z from the first point.</summary>
    protected static BaseMonster[] PooledCreeps(int count, float health, Vector3 first)
    {
        var creeps = GameObject.Find("FatmanPool").transform.Cast<Transform>().Take(count).Select(t => t.GetComponent<BaseMonster>()).ToArray();
        for (int i = 0; i < creeps.Length; i++)
        {
            creeps[i].health = health;
            creeps[i].gameObject.SetActive(true);
            creeps[i].transform.position = first + new Vector3(0, 0, i);
            creeps[i].SendMessage("Place");
        }
        return creeps;
    }

    protected static GameObject[] Active(string poolName) =>
        GameObject.Find(poolName).transform.Cast<Transform>().Select(t => t.gameObject).Where(g => g.activeSelf).ToArray();
}

/// <summary>Tower blanks of the kinds the example's scene does not carry, built as its gun is.</summary>
public static class TestTowers
{
    public static readonly UnitTags[] Creeps = { UnitTags.Monster, UnitTags.FlyMonster, UnitTags.Boss };

    public static T Blank<T>(string name, float radius, params UnitTags[] targets) where T : BaseTower
    {
        var go = Scenes.Make(name, Scenes.Hidden(name + "Blanks", null).transform);
        go.tag = UnitTags.Tower.ToString();
        go.AddComponent<SphereCollider>();
        go.AddComponent<ShopItem>();
        var tower = go.AddComponent<T>();
        tower.viewRadius = radius;
        tower.rotateSpeed = 5;
        tower.targetTags = targets.Length > 0 ? targets : Creeps;
        var view = Scenes.Make("View", go.transform);
        view.AddComponent<TowerView>();
        Scenes.Make("Head", view.transform);
        Scenes.Make("Body", view.transform);
        return tower;
    }

    public static B Bullets<B>(BulletTower tower) where B : Bullet
    {
        tower.bulletPool = Scenes.Make("Bullets", tower.transform).AddComponent<Pool>();
        tower.bulletPool.sample = Scenes.Make("Bullet", tower.bulletPool.transform);
        tower.bulletPool.count = 2;
        return tower.bulletPool.sample.AddComponent<B>();
    }
}
