/*
 * Plays the game from the logo with PretendPlayer acting on each frame for twenty seconds, then
 * checks that the tutorial gun stands on cell 3,4, a wave was saved and killed creeps paid.
 */
using Assets.Source.Scripts.HelpTools;
using UnityEngine;
using Xunit;

public class ExampleTests : GameTest
{
    [Fact]
    public void ThePretendPlayerPutsTheTutorialGunOnItsCellAndItsFirstWaveIsFought()
    {
        Engine(Scenes.Logo);
        var player = new PretendPlayer();
        for (int i = 0; i < 30 * 20; i++)
        {
            player.Act();
            Frames(1);
        }

        Assert.Equal(Scenes.Game, Application.loadedLevel);
        Assert.True(Const.GroundArray[3, 4]);
        Assert.Equal(new Position2(3, 4).X, PositionTools.WorldToPosition(TowersStore.Towers[0].transform.position).X);
        Assert.True(PlayerPrefs.GetInt("WaveNumber") >= 1);
        // The gun costs 50 of the starting 90, so any experience above 40 came from kills.
        Assert.True(Experience > 40, "killed creeps pay: " + Experience);
    }

    /// <summary>
    /// Unlike LoadGame, this steps no frame, because the loop above steps every frame.
    /// </summary>
    static void Engine(int level) => StandIn.Engine.LoadLevel(level);
}
