namespace Assets.Source.Scripts.HelpTools
{
    /// <summary>
    /// A cell of the ground grid: X along the length, Y along the width.
    /// </summary>
    public class Position2
    {
        public Position2(int x, int y)
        {
            X = x;
            Y = y;
        }

        public int X { get; private set; }
        public int Y { get; private set; }
    }
}
