/*
 * Converts between grid cells and world coordinates, mapping cell X to world x and cell Y to world
 * z.
 */
using UnityEngine;

namespace Assets.Source.Scripts.HelpTools
{
    public class PositionTools
    {
        public static Vector3 PositionToWorld( Position2 pos, float height )
        {
            // Returns the cell centre: cell (2,3) with Metric 1 gives (2.5, height, 3.5).
            return new Vector3(pos.X * Const.Metric + Const.Metric / 2, height, pos.Y * Const.Metric + Const.Metric / 2);
        }

        public static Position2 WorldToPosition( Vector3 pos )
        {
            // Each coordinate is truncated to int before dividing, so (2.7, y, 3.9) maps back to
            // cell (2,3).
            return new Position2((int)pos.x / (int)Const.Metric, (int)pos.z / (int)Const.Metric);
        }
    }
}
