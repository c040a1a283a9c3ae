using Assets.Source.Scripts.HelpTools;

namespace Assets.Source.Scripts.MoveTools
{
    /// <summary>
    /// Отвечает за проверку на валидность перемещения для измена и так далее
    /// </summary>
    public class CrossCheck
    {
        /// <summary>
        /// Проверяет ячейку на валидность перемещения, смотрим на значение в массиве 
        /// </summary>
        /// <param name="x"> позиция по X </param>
        /// <param name="y"> позиция по Z </param>
        public static bool Check(int x, int y)
        {
            // true in GroundArray marks a blocked cell, so Check returns true only for free cells.
            // There is no bounds check, so x and y must lie inside the array.
            var value = true;

            if (Const.GroundArray[x, y] == value) return false;
            return true;
        }
        /// <summary>
        /// Проверяет, что ячейка находится в допустимых размерах игрового поля
        /// </summary>
        public static bool CheckInCell(Position2 pos)
        {
            // The field is 15 by 9 (X 0 to 14, Y 0 to 8). (14,4) is left out because it is the
            // exit cell that FindWay targets by default.
            return (pos.X <= 14 && pos.X >= 0 && pos.Y >= 0 && pos.Y <= 8 && !(pos.X==14 && pos.Y==4));
        }
    }
}
