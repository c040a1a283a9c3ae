/*
 * Tests whether a tower on a given cell would still leave a way from a start cell: it marks the
 * cell in the shared ground grid, asks FindWay for a path, then clears the mark.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Source.Scripts.MoveTools;

namespace Assets.Source.Scripts.HelpTools
{
    public class CheckOnBlock : MonoBehaviour
    {
        private static readonly FindWay FindWay = new FindWay();
        private static List<Vector3> _path = null;

        //--------------------------------------------------
        public static bool Check( Position2 from, Position2 posTower )
        {
            Const.GroundArray[posTower.X, posTower.Y] = true;

            _path = FindWay.GetWay(from);

            // The cell is reset to false, whatever it held before the check.
            Const.GroundArray[posTower.X, posTower.Y] = false;

            // True only when GetWay returned at least one point; the path also stays in the static
            // _path.
            return _path.Count != 0;
        }
    }
}
