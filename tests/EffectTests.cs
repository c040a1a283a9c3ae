/*
 * Checks timed effects and the controllers that play sound, FX, animation and music. Boosts and
 * support units are placed or built as blanks, the clock is stepped, and buffs, damage and speeds
 * are read back after their lifetimes run out. Controller tests build bare game objects, queue
 * events and check what is playing and what has been counted.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EffectTests : GameTest
{
    [Fact]
    public void AToxicBombPoisonsAndSlowsWhatIsInRangeAndEndsAfterItsLifeTime()
    {
        LoadGame();
        var creep = FirstCreep();
        creep.health = 100;
        PlaceOn(Prefab("ToxicBomb"), 2, 4);

        Seconds(2);
        Assert.True(creep.health < 100);
        // The bomb slows creeps to 70% of their speed while they are in range. Seven seconds later
        // the boost has left the shared store and the bomb object is gone.
        Assert.Equal(0.7f, creep.moveSpeed, 3);

        Seconds(7);
        Assert.Empty(Assets.Source.Scripts.HelpTools.BoostsStore.boosts);
        Assert.Null(GameObject.Find("ToxicBomb(Clone)"));
    }

    [Fact]
    public void NanoBotsBuffTheTowersInRangeUntilTheyEnd()
    {
        LoadGame();
        var gun = PlaceOn(Prefab("GunTower"), 5, 2).GetComponent<BaseTower>();
        var nano = TestTowers.Blank<NanoBots>("NanoBots", 1, UnitTags.Tower);
        nano.attackPowerUpPercent = 50;
        nano.intervalPowerUpPercent = 100;
        nano.lifeTime = 3;
        PlaceOn(nano.gameObject, 5, 3);

        Seconds(1.5f);
        // At 1.5 s into a 3-second lifetime the buffs hold: power goes from 2 to 3 and the
        // interval from 1 to 0.5. At 3.5 s both are back.
        Assert.Equal((3f, 0.5f), (gun.attackPower, gun.attackInterval));
        Seconds(2);
        Assert.Equal((2f, 1f), (gun.attackPower, gun.attackInterval));
    }

    [Fact]
    public void ATankShotHitsEveryLiveTargetOnceByPercentEvenAfterOneDiedAndIsGone()
    {
        LoadGame();
        var creeps = PooledCreeps(3, 200, new Vector3(1.5f, 0, 3.5f));
        var tank = TestTowers.Blank<TankShot>("TankShot", 2);
        tank.gameObject.AddComponent<AudioSource>();
        var sound = tank.gameObject.AddComponent<AudioController>();
        // The attack sound waits one second, which keeps the shot alive while the first target is
        // killed.
        sound.events = new[] { AudioEvent.OnAttack };
        sound.clips = new[] { Scenes.Clip("tank_shot", 1) };
        sound.waitSecs = new[] { 1f };
        tank.attackPower = 10;
        tank.extraTags = new[] { UnitTags.Boss };
        var shot = PlaceOn(tank.gameObject, 1, 4).GetComponent<TankShot>();

        Frames(2);
        var first = Field<System.Collections.Generic.List<GameObject>>(shot, "_targets")[0].GetComponent<BaseMonster>();
        // The first target is killed after the shot has picked its targets, so the shot must skip
        // the dead one rather than fail.
        first.SendMessage("SetDamage", new Message(null, new Damage(1000, FXEvents.OnDamage)));
        Seconds(2);

        // Each survivor loses 10% of its 200 health, that is 20, once and only once.
        Assert.All(creeps.Where(c => c != first), c => Assert.Equal(180f, c.health));
        Assert.Null(GameObject.Find("TankShot(Clone)"));
    }

    [Fact]
    public void AnAudioControllerPlaysItsQueueInTurnAndCountsWhatPlayed()
    {
        LoadGame();
        var gun = PlaceOn(Prefab("GunTower"), 5, 2);
        var sound = gun.GetComponent<AudioController>();
        Frames(1);
        Assert.Equal("gun_place", gun.GetComponent<AudioSource>().clip.name);

        sound.AddToQueue(AudioEvent.OnUpgrade);
        // Passing false does not add a second OnUpgrade while one is queued, so the queue holds
        // one entry.
        sound.AddToQueue(AudioEvent.OnUpgrade, false);
        Assert.Single(sound.playQueue);
        Seconds(0.5f);
        Assert.True(sound.CheckForPlaying(AudioEvent.OnUpgrade));
        Assert.Equal("gun_upgrade", gun.GetComponent<AudioSource>().clip.name);
        Seconds(0.5f);
        // Place and upgrade have each been played exactly once.
        Assert.Equal((1, 1), (sound.GetPlayedCount(AudioEvent.OnPlace), sound.GetPlayedCount(AudioEvent.OnUpgrade)));
        Assert.True(sound.CheckForLastPlayed(AudioEvent.OnUpgrade));
    }

    [Fact]
    public void TheMusicMovesThroughItsPlaylistAndFadesToTheBossAndBack()
    {
        PlayerPrefs.SetFloat("VolumeMusic", 1);
        LoadGame();
        var music = Find<AudioManager>("Music");
        Assert.Equal("battle_1", music.Audio.clip.name);
        // At 60.5 s the playlist has moved from the first battle track to the second.
        Seconds(60.5f);
        Assert.Equal("battle_2", music.Audio.clip.name);

        music.SendMessage("BossInScene");
        Seconds(0.5f);
        // Half a second after the boss arrives the volume is still fading. After 3.5 s in all, the
        // boss track plays at full volume.
        Assert.True(music.Audio.volume < 1);
        Seconds(3);
        Assert.Equal(("boss", 1f), (music.Audio.clip.name, music.Audio.volume));

        music.SendMessage("BossOutScene");
        Seconds(3);
        Assert.Equal("battle_1", music.Audio.clip.name);
    }

    [Fact]
    public void TheMenuMusicStartsAgainWhenItEnds()
    {
        Engine(Scenes.Menu);
        var audio = Find<AudioMainMenu>("MenuMusic").Audio;
        // After 90.5 s the menu theme must be playing again rather than stopped at its end.
        Seconds(90.5f);
        Assert.True(audio.isPlaying);
        Assert.Equal("menu_theme", audio.clip.name);
    }

    /// <summary>
    /// Loads a level and steps one frame so that its components start.
    /// </summary>
    static void Engine(int level) { StandIn.Engine.LoadLevel(level); Frames(1); }

    [Fact]
    public void AnFXControllerShowsEachQueuedEffectForItsWaitAndCountsIt()
    {
        LoadGame();
        var go = new GameObject("Effects");
        // The object stays inactive until fxList is set, so the FXController does not start before
        // it has its effects. On activation the flash is hidden.
        go.SetActive(false);
        var flash = new GameObject("Flash").AddComponent<ParticleSystem>();
        flash.transform.parent = go.transform;
        flash.duration = 0.5f;
        var fx = go.AddComponent<FXController>();
        fx.fxList = new[] { new FXSet(FXEvents.OnAttack, flash) };
        go.SetActive(true);
        Assert.False(flash.gameObject.activeSelf);

        fx.AddToQueue(FXEvents.OnAttack);
        Frames(1);
        Assert.True(flash.gameObject.activeSelf && fx.CheckForPlaying(FXEvents.OnAttack));
        // The flash lasts 0.5 s, so by 0.6 s it has been hidden again and the event is recorded as
        // played.
        Seconds(0.6f);
        Assert.False(flash.gameObject.activeSelf);
        Assert.True(fx.GetEverPlayed(FXEvents.OnAttack));

        fx.PlayEventAtPosition(FXEvents.OnAttack, new Vector3(2, 0, 3));
        Frames(1);
        Assert.True(flash.gameObject.activeSelf && fx.CheckForPlaying(FXEvents.OnAttack));
        // PlayEventAtPosition moves the effect to the given point before showing it.
        Assert.Equal(new Vector3(2, 0, 3), flash.transform.position);
        Seconds(0.6f);
        Assert.False(flash.gameObject.activeSelf);
    }

    [Fact]
    public void AnAnimationControllerPlaysTheSetsClipAndCountsDownToTheNext()
    {
        LoadGame();
        var go = new GameObject("Animated");
        var animation = go.AddComponent<Animation>();
        var set = go.AddComponent<AnimationSet>();
        set.ev = AnimationEvent.onAttack;
        set.clip = new AnimationClip { name = "attack", length = 1 };
        set.waitTime = 1;
        var controller = go.AddComponent<AnimationController>();
        controller.animation = animation;
        controller.animations = new[] { set };

        controller.PlayEvent(AnimationEvent.onAttack);
        Assert.True(animation.isPlaying);
        Seconds(0.5f);
        // Half of the one-second wait has passed, leaving about 0.5 s before the next animation.
        Assert.Equal(0.5f, controller.timeRestToNextAnim, 1);

        controller.StopEvent(AnimationEvent.onAttack);
        Assert.False(animation.isPlaying);
        Assert.True(controller.CheckForLastPlayed(AnimationEvent.onAttack));
    }

    [Fact]
    public void BunkerLightsTurnOnceASecondInOppositeWays()
    {
        LoadGame();
        var one = new GameObject("Light1").AddComponent<BunkerLight_anim_01>();
        var two = new GameObject("Light2").AddComponent<BunkerLight_anim_02>();
        Seconds(0.25f);
        // After a quarter second the two lights face opposite ways, one up and one down.
        Assert.Equal(1f, one.transform.forward.y, 1);
        Assert.Equal(-1f, two.transform.forward.y, 1);
    }
}
