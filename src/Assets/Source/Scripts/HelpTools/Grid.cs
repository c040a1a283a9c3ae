/*
 * Draws the board as red editor gizmos at Const.Height: one line along z for each column edge and
 * one line along x for each row edge, scaled by Const.Metric.
 */
using UnityEngine;

namespace Assets.Source.Scripts.HelpTools
{
    public class Grid : MonoBehaviour
    {
        private void OnDrawGizmos()
        {
            Gizmos.color = Color.red;
            // Uses <= so the far edge is drawn too: with Length 15 this gives 16 lines, from x=0
            // to x=15.
            for (var i = 0; i <= Const.Length; i++)
            {
                Gizmos.DrawLine(
                    new Vector3(i*Const.Metric, Const.Height, 0), 
                    new Vector3(i*Const.Metric, Const.Height, Const.Width*Const.Metric));
            }
            for (var j = 0; j <= Const.Width; j++)
            {
                Gizmos.DrawLine(
                    new Vector3(0, Const.Height, j*Const.Metric),
                    new Vector3(Const.Length*Const.Metric, Const.Height, j*Const.Metric));
            }
        }
    }
}
