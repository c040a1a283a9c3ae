/*
 * Checks path finding on the shared ground grid, the block check that keeps a path open, and the
 * XML round trip of a saved world.
 */
using System.Collections.Generic;
using System.IO;
using Assets.Source.Scripts.HelpTools;
using Assets.Source.Scripts.MoveTools;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GridTests
{
    /// <summary>
    /// Each test starts from an empty grid, because the tests write to the static array.
    /// </summary>
    public GridTests() { Const.GroundArray = new bool[Const.Length, Const.Width]; }

    [Fact]
    public void FindWayLeadsFromTheStartCellThroughTheExitOffTheMap()
    {
        List<Vector3> way = new FindWay().GetWay(new Position2(0, 4));

        Assert.Equal(new Vector3(1.5f, 0, 4.5f), way[0]);
        // The second-to-last point is the exit cell's centre, and the last point lies far off the
        // map, so creeps walk out of view.
        Assert.Equal(new Vector3(14.5f, 0, 4.5f), way[way.Count - 2]);
        Assert.Equal(new Vector3(28.5f, 0, 4.5f), way[way.Count - 1]);
        // Every step between the first point and the exit is exactly one cell long.
        for (int i = 1; i < way.Count - 1; i++)
            Assert.Equal(1f, Vector3.Distance(way[i - 1], way[i]), 3);
    }

    [Fact]
    public void FindWayGoesAroundBlockedCells()
    {
        // Column 5 is blocked on every row but the last, so the path must pass through the one gap
        // at (5.5, 0, 8.5).
        for (int y = 0; y < Const.Width - 1; y++) Const.GroundArray[5, y] = true;

        List<Vector3> way = new FindWay().GetWay(new Position2(0, 4));

        Assert.Contains(new Vector3(5.5f, 0, 8.5f), way);
        Assert.DoesNotContain(way, p => PositionTools.WorldToPosition(p).X == 5 && PositionTools.WorldToPosition(p).Y < 8);
    }

    [Fact]
    public void CheckOnBlockRefusesTheCellThatClosesTheLastPathAndLeavesTheGridAsItWas()
    {
        for (int y = 0; y < Const.Width - 1; y++) Const.GroundArray[5, y] = true;

        // Blocking the gap would close the last path, so it is refused. Cell 8,2 leaves a way open
        // and is accepted. Neither check leaves its cell marked.
        Assert.False(CheckOnBlock.Check(new Position2(0, 4), new Position2(5, 8)));
        Assert.True(CheckOnBlock.Check(new Position2(0, 4), new Position2(8, 2)));
        Assert.False(Const.GroundArray[5, 8]);
        Assert.False(Const.GroundArray[8, 2]);
    }
}

public class SerializatorTests
{
    [Fact]
    public void WorldStateRoundTripsThroughXml()
    {
        var ws = new WorldState();
        ws.AddTower(new Tower(2, "GunTower", new Vector3(3.5f, 0, 4.5f), 12, 0.8f, 2, new ShopItemSaved(false, 150)));
        ws.AddBoost(new BoostSaved(4.5f, "Boost", new Vector3(1, 0, 2), 5, 1, 2, new ShopItemSaved(false, 30)));
        ws.AddBoostButton(new BoostButtonSaved("BoostButton", true, 5, 3, 2));
        ws.AddSkillButton(new SkillButtonSaved("SkillButton", 3));
        ws.BaseHP = 17;
        string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        Serializator.SaveXml(ws, path);
        WorldState back = Serializator.DeXml(path);

        Tower tower = back.towers[0];
        // The level, name, position, power and shop cost must survive saving and loading.
        Assert.Equal((2, "GunTower", new Vector3(3.5f, 0, 4.5f), 12f, 150f), (tower.level, tower.name, tower.position, tower.power, tower.shopItem.cost));
        Assert.Equal((4.5f, "Boost"), (back.boosts[0].remainTime, back.boosts[0].name));
        Assert.Equal((true, 3f), (back.boostButtons[0].locked, back.boostButtons[0].remainUnlockTime));
        Assert.Equal(3, back.skillButtons[0].buyCount);
        Assert.Equal(17f, back.BaseHP);
    }
}
