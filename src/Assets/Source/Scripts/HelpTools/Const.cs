/*
 * Static board settings shared by the helpers: a 15 by 9 grid of 1-unit cells, a small draw
 * height, and an occupancy array.
 */
namespace Assets.Source.Scripts.HelpTools
{
    public class Const
    {
        public static int Length = 15;
        public static int Width = 9;
        public static float Metric = 1f;
        public static float Height = 0.01f;

        /// <summary>
        /// Sized once when the type initializes, so later changes to Length or Width do not resize
        /// it.
        /// </summary>
        public static bool[,] GroundArray = new bool[Length, Width];
    }
}
