/*
 * Checks creep waves end to end: spawning at the start cell, walking to the base, reuse of pooled
 * creeps, resuming from a saved wave, and rerouting round a new tower.
 */
using System.Linq;
using Assets.Source.Scripts.HelpTools;
using UnityEngine;
using Xunit;

public class WaveTests : GameTest
{
    [Fact]
    public void AWavesCreepsComeOutAtTheStartCellWalkThePathAndHurtTheBase()
    {
        LoadGame();
        var creep = FirstCreep().gameObject;
        // Creeps enter at cell (0,4), and the first wave is number 1.
        Assert.Equal(PositionTools.PositionToWorld(new Position2(0, 4), 0), creep.transform.position);
        Assert.Equal(1, PlayerPrefs.GetInt("WaveNumber"));
        Assert.Single(CreepsStore.Creeps);

        Seconds(25);
        var baseTower = Find<Base>("Base");
        Assert.True(baseTower.health < 20);
        // Damage to the base also lowers its level to match its health.
        Assert.Equal(baseTower.health, baseTower.level);
    }

    [Fact]
    public void APooledCreepThatDiedComesOutAgainWithItsHealth()
    {
        LoadGame();
        var spawn = GameObject.Find("Spawn");
        spawn.SendMessage("SendNextWave");
        var seen = new System.Collections.Generic.HashSet<GameObject>();
        // For 240 frames every live Fatman creep is killed as soon as it appears, so the wave ends
        // with the pool empty.
        for (int i = 0; i < 30 * 8; i++)
        {
            Frames(1);
            foreach (var creep in Active("FatmanPool").Where(c => c.GetComponent<Unit>().health > 0))
            {
                seen.Add(creep);
                creep.SendMessage("SetDamage", new Message(creep, 100f));
            }
        }
        Assert.Empty(Active("FatmanPool"));

        spawn.SendMessage("SendNextWave");
        Frames(1);

        var again = Active("FatmanPool").Single();
        // The next wave reuses a killed object, restored to its full health of 3.
        Assert.Contains(again, seen);
        Assert.Equal(3f, again.GetComponent<Unit>().health);
    }

    [Fact]
    public void AResumedGameSendsTheSavedWaveFirst()
    {
        PlayerPrefs.SetInt("WaveNumberSave", 4);
        LoadGame();

        // A saved wave number of 4 becomes the current wave, with its single creep and the boss
        // music.
        Assert.Equal(4, PlayerPrefs.GetInt("WaveNumber"));
        Assert.Single(Active("FatmanPool"));
        Assert.Equal("boss", Find<AudioManager>("Music").Audio.clip.name);
    }

    [Fact]
    public void APlacedTowerReroutesTheCreepsAroundItsCell()
    {
        LoadGame();
        var creep = FirstCreep();
        // After 29 frames the creep's planned path still runs through (6,4). Placing a tower there
        // must take that cell out of the path at once.
        Frames(29);
        Assert.Contains(PositionTools.PositionToWorld(new Position2(6, 4), 0), Field<System.Collections.Generic.List<Vector3>>(creep, "_path"));

        PlaceOn(Prefab("GunTower"), 6, 4);

        Assert.DoesNotContain(PositionTools.PositionToWorld(new Position2(6, 4), 0), Field<System.Collections.Generic.List<Vector3>>(creep, "_path"));
        Assert.True(Const.GroundArray[6, 4]);
    }
}
