/*
 * Maps a creep type name to its object pool and returns an object taken from that pool.
 */
using UnityEngine;

public class PoolCreeps : MonoBehaviour
{
	public Pool BesPool;
    public Pool BossPool;
    public Pool DemonPool;
    public Pool FatmanPool;
    public Pool HarpyPool;

    public GameObject getCreepByName(string name)
    {
        // Matching is exact and case-sensitive; any other name, such as one ending in "(Clone)",
        // is logged and null is returned to the caller.
        switch (name)
        {
            case "Bes":
                return BesPool.GetFromPool();
            case "Boss":
                return BossPool.GetFromPool();
            case "Demon":
                return DemonPool.GetFromPool();
            case "Fatman":
                return FatmanPool.GetFromPool();
            case "Harpy":
                return HarpyPool.GetFromPool();
            default:
                Debug.Log(string.Format("There is no pool for {0}", name));
                return null;
        }
    }
}
