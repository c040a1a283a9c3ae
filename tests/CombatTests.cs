/*
 * Drives the game scene frame by frame and checks how towers, bullets and damage messages change
 * creeps, the player's balances and the base. Each test loads the game, places towers through
 * GameTest's PlaceOn and sends the first wave through FirstCreep. It then steps time with Seconds
 * or Frames, where one frame is a thirtieth of a second, and asserts the resulting state. Towers
 * the scene lacks are built as blanks by TestTowers and given bullet pools before they are placed.
 */
using System.Linq;
using Assets.Source.Scripts.HelpTools;
using UnityEngine;
using Xunit;

public class CombatTests : GameTest
{
    [Fact]
    public void APlacedTowerPicksUpACreepInRangeKillsItAndThePlayerIsPaid()
    {
        LoadGame();
        PlaceOn(Prefab("GunTower"), 3, 3);
        var creep = FirstCreep();

        Seconds(8);

        Assert.False(creep.gameObject.activeSelf);
        // The game starts with 90 experience, so this asserts that the kill paid at least 5.
        Assert.True(Experience >= 95, "prize " + Experience);
        // A killed creep must also leave the shared creep store, not just be deactivated.
        Assert.DoesNotContain(CreepsStore.Creeps, c => c.Go == creep.gameObject);
    }

    [Fact]
    public void ACreepSetToPayNanometalRaisesThePlayersNanometal()
    {
        LoadGame();
        // Every creep in the pool is switched to pay nanometal, so the kill leaves experience at
        // 90. Nanometal starts at 5, so reaching 10 means the prize was at least 5.
        foreach (Transform c in GameObject.Find("FatmanPool").transform) c.GetComponent<BaseMonster>().prizeCurrency = Currency.Nanometal;
        PlaceOn(Prefab("GunTower"), 3, 3);
        var creep = FirstCreep();

        Seconds(8);

        Assert.False(creep.gameObject.activeSelf);
        Assert.Equal(90f, Experience);
        Assert.True(Player.GetBalance(Currency.Nanometal) >= 10, "nanometal " + Player.GetBalance(Currency.Nanometal));
    }

    [Fact]
    public void CreepsTakeDamageInEachKindAndACreepThatReachesTheBaseDiesWithoutPrize()
    {
        LoadGame();
        var creep = FirstCreep();
        creep.health = 50;
        // The creep walks for two seconds first, so it is well past the first point of its path
        // before GoBack is sent.
        Seconds(2);
        creep.SendMessage("Place");

        // The three damage kinds lower health from 50 to 45, then to 43, then to 38. Each assert
        // pins the amount of one kind.
        creep.SendMessage("SetDamage", new Message(null, new Damage(5, FXEvents.OnDamage)));
        Assert.Equal(45f, creep.health);
        creep.SendMessage("SetDamagePercent", new Message(null, 3f));
        Assert.Equal(43f, creep.health);
        creep.SendMessage("Poison", new Message(null, 10f));
        Assert.Equal(38f, creep.health);

        var before = creep.transform.position;
        creep.SendMessage("GoBack", new Message(null, 5));
        // GoBack 5 puts the creep on (1.5, 0, 4.5), the first point FindWay returns from the start
        // cell.
        Assert.Equal(new Vector3(1.5f, 0, 4.5f), creep.transform.position);
        Assert.True(before.x > creep.transform.position.x);

        Seconds(20);
        Assert.False(creep.gameObject.activeSelf);
        // A creep that reaches the base costs the base health and pays no prize, so experience
        // stays at its starting 90.
        Assert.True(Find<Base>("Base").health <= 19);
        Assert.Equal(90f, Experience);
    }

    [Fact]
    public void ASlowdownDoesNotStackAndEndsOnTime()
    {
        LoadGame();
        var creep = FirstCreep();

        creep.SendMessage("Slowdown", new Message(null, new TempExposure(1, 50)));
        // The second slowdown neither halves the speed again nor lengthens the effect: after 1.1 s
        // the speed is back to 1.
        creep.SendMessage("Slowdown", new Message(null, new TempExposure(5, 50)));
        Assert.Equal(0.5f, creep.moveSpeed);

        Seconds(1.1f);
        Assert.Equal(1f, creep.moveSpeed);
    }

    [Fact]
    public void OilBulletsSlowTheTargetForOneInterval()
    {
        LoadGame();
        var oil = TestTowers.Blank<OilTower>("OilTower", 2);
        oil.slowdownPercent = 50;
        TestTowers.Bullets<OilBullet>(oil);
        PlaceOn(oil.gameObject, 3, 3);
        var creep = FirstCreep();
        creep.health = 100;

        float slowest = 1;
        // The loop samples the lowest speed over six seconds (180 frames), because the slowdown
        // lasts only one interval and a single later read would miss it.
        for (int i = 0; i < 30 * 6; i++) { Frames(1); slowest = Mathf.Min(slowest, creep.moveSpeed); }

        Assert.Equal(0.5f, slowest);
        Assert.True(creep.health < 100);
    }

    [Fact]
    public void PortalBulletsPushTheTargetBackAlongItsPath()
    {
        LoadGame();
        var portal = TestTowers.Blank<PortalTower>("PortalTower", 1);
        portal.teleportDistanse = 10;
        TestTowers.Bullets<PortalBullet>(portal);
        PlaceOn(portal.gameObject, 4, 3);
        var creep = FirstCreep();

        float farthest = 0;
        bool pushedBack = false;
        for (int i = 0; i < 30 * 8; i++)
        {
            Frames(1);
            // A drop of more than one unit below the farthest x reached counts as a push back. The
            // margin keeps small position jitter from counting.
            pushedBack |= creep.transform.position.x < farthest - 1;
            farthest = Mathf.Max(farthest, creep.transform.position.x);
        }

        Assert.True(pushedBack);
    }

    [Fact]
    public void SplashBulletsHitEveryCreepInTheirRadius()
    {
        LoadGame();
        var gun = TestTowers.Blank<BulletTower>("Mortar", 3);
        gun.attackPower = 1;
        gun.bulletRadius = 2;
        // The pool's sample bullet gets a collider before the tower is placed. The two creeps
        // stand one cell apart in z, both inside the two-unit splash radius.
        TestTowers.Bullets<SplashBullet>(gun).gameObject.AddComponent<SphereCollider>();
        var creeps = PooledCreeps(2, 10, new Vector3(4.5f, 0, 4.5f));

        PlaceOn(gun.gameObject, 3, 4);
        Seconds(2);

        Assert.All(creeps, c => Assert.True(c.health < 10));
    }

    [Fact]
    public void TheSeismicTowerStopsEveryCreepInRange()
    {
        LoadGame();
        var seismic = TestTowers.Blank<SeismicTower>("SeismicTower", 3);
        seismic.stopTime = 2;
        // The blank gets the audio, FX and idle animation parts the tower uses, and the test later
        // asserts that the engine logged no errors.
        seismic.gameObject.AddComponent<AudioSource>();
        seismic.gameObject.AddComponent<AudioController>();
        seismic.transform.Find("View").gameObject.AddComponent<FXController>();
        var body = seismic.transform.Find("View").Find("Body").gameObject;
        body.AddComponent<Animation>().clip = new AnimationClip { name = "tower_seism_idle", length = 1 };
        PlaceOn(seismic.gameObject, 3, 3);
        GameObject.Find("Spawn").SendMessage("SendNextWave");

        bool allStopped = false;
        for (int i = 0; i < 30 * 8 && !allStopped; i++)
        {
            Frames(1);
            // The private _targets list of the placed clone is read by reflection on every frame.
            // The loop ends once at least two targets are all stopped.
            var inRange = Field<System.Collections.Generic.List<GameObject>>(GameObject.Find("SeismicTower(Clone)").GetComponent<SeismicTower>(), "_targets").ToArray();
            allStopped = inRange.Length >= 2 && inRange.All(c => c.GetComponent<BaseMonster>().moveSpeed == 0);
        }

        Assert.Empty(StandIn.Engine.errors);
        Assert.True(allStopped);
    }

    [Fact]
    public void ASupportBuffAppliesOnceAndIsUndoneWhenItsTowerGoes()
    {
        LoadGame();
        var gun = PlaceOn(Prefab("GunTower"), 5, 2).GetComponent<BaseTower>();
        var power = TestTowers.Blank<PowerUpTower>("PowerUpTower", 1, UnitTags.Tower);
        power.powerUpPercent = 50;
        var phase = TestTowers.Blank<PhaseTower>("PhaseTower", 1, UnitTags.Tower);
        phase.intervalPowerUpPercent = 100;
        var powerTower = PlaceOn(power.gameObject, 5, 3);
        PlaceOn(phase.gameObject, 6, 2);

        Seconds(3);
        // The gun starts at power 2 and interval 1. The 50% power-up gives 3, and the 100%
        // interval power-up gives 0.5.
        Assert.Equal(3f, gun.attackPower);
        Assert.Equal(0.5f, gun.attackInterval);

        gun.SendMessage("LevelUp", new Message(null, 20f));
        // The level-up raises the gun's own power from 2 to 2.4, and the buff's added 1 stays on
        // top of it, giving 3.4.
        Assert.Equal(3.4f, gun.attackPower, 3);

        Object.Destroy(powerTower);
        Frames(1);
        // Destroying the power-up tower takes off the same 1 it added, not 50% of the levelled
        // power, leaving 2.4. The phase tower is still there, so the interval stays 0.5, and the
        // destroyed tower's cell is freed.
        Assert.Equal(2.4f, gun.attackPower, 3);
        Assert.Equal(2.4f, gun.GetTrueAttackPower(), 3);
        Assert.Equal(0.5f, gun.attackInterval);
        Assert.False(Const.GroundArray[5, 3]);
    }

    [Fact]
    public void ATowerPlacedWithoutItsStartVisualizationActsAtOnceThoughItHasAPlaceEffect()
    {
        LoadGame();
        var blank = Prefab("GunTower");
        blank.GetComponent<BaseTower>().playStartVisualization = false;
        var view = blank.transform.Find("View");
        var flash = Scenes.Make("Flash", view).AddComponent<ParticleSystem>();
        // The place effect is added on purpose: the tower must turn active within two frames even
        // though it has an OnPlace effect to show.
        view.gameObject.AddComponent<FXController>().fxList = new[] { new FXSet(FXEvents.OnPlace, flash) };

        var gun = PlaceOn(blank, 3, 3).GetComponent<BaseTower>();
        Frames(2);

        Assert.True(gun.isActive);
    }
}
