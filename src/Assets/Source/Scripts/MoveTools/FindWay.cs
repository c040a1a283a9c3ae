/*
 * Finds a route across a 15-by-9 grid (X 0–14, Y 0–8) with an A* search, treating cells whose
 * Const.GroundArray value is true as blocked. GetWay resets the open and closed sets, which are
 * keyed "x_y", seeds the start and calls HandlingOpenFields. That method expands the four
 * neighbours of a cell through AnalyzeCell, closes the cell and recurses into the open cell with
 * the lowest F from FindMinF. When AnalyzeCell first adds the target, CreateListWay builds
 * _wayList from parent links and sets _flStopFind to end the recursion. If the open set runs
 * empty, the result is an empty list.
 */
using System;
using System.Collections.Generic;
using Assets.Source.Scripts.HelpTools;
using UnityEngine;

namespace Assets.Source.Scripts.MoveTools
{
    public class FindWay
    {
        private readonly Dictionary<string, Field> _openField =
            new Dictionary<string, Field>();
        private readonly Dictionary<string, Field> _closeField =
           new Dictionary<string, Field>();

        /// <summary>
        /// GetWay returns this same list object, so a later search clears the list an earlier
        /// caller received.
        /// </summary>
        private List<Vector3> _wayList = new List<Vector3>();
        private Position2 _from;
        private Position2 _to;
        private bool _flStopFind;


        public void SetPoints(Position2 from, Position2 to)
        {
            _from = from;
            _to = to;
            _openField.Add(_from.X + "_" + _from.Y, (new Field(_from)));
        }
        public List<Vector3> GetWay(Position2 from, Position2 to)
        {
            _openField.Clear();
            _closeField.Clear();
            _wayList.Clear();
            SetPoints(from, to);
            HandlingOpenFields(new Field(_from));
            _flStopFind = false;
            return _wayList;
        }
        public List<Vector3> GetWay(Position2 from)
        {
            _openField.Clear();
            _closeField.Clear();
            _wayList.Clear();
            SetPoints(from, new Position2(14, 4));
            HandlingOpenFields(new Field(_from));
            _flStopFind = false;
            return _wayList;
        }
        private void AnalyzeCell(Field current, int price, int xPos, int yPos)
        {
            var positionStr = xPos + "_" + yPos;
            // Closed cells are never revisited. For the same reason a start equal to the target is
            // never reported as reached, and that search ends with an empty list.
            if(_closeField.ContainsKey(positionStr))
            {
                return;
            }

            // Only free (false) cells enter the open set. A blocked target is never added, so the
            // search exhausts the open set and returns an empty list.
            if (Const.GroundArray[xPos, yPos] == false)
            {
                if (_openField.ContainsKey(positionStr))
                {
                    // A cheaper route to a cell that is already open re-parents it and recomputes
                    // F. H keeps the value set when the cell was first added.
                    if (_openField[positionStr].G > current.G + price)
                    {
                        _openField[positionStr].Parent = current;
                        _openField[positionStr].G = current.G + price;
                        var f = _openField[positionStr].G + Manhattan(_openField[positionStr].Pos, _to);
                        _openField[positionStr].F = f;
                    }

                }
                else
                {
                    var field = new Field(new Position2(xPos, yPos));
                    field.G = current.G + price;
                    field.H = Manhattan(field.Pos, _to);
                    field.F = field.G + field.H;
                    field.Parent = current;
                    _openField.Add(positionStr, field);
                    if (EquallyPosition(new Position2(xPos, yPos), _to))
                    {
                        CreateListWay(current, xPos, yPos);
                    }
                }
            }
        }
        private void HandlingOpenFields(Field current)
        {

            // Moving right costs 9 and the other three directions cost 10, so among otherwise
            // equal routes the search favours steps toward higher X. The bounds checks keep
            // neighbours inside 0–14 and 0–8.
            if (current.Pos.X < 14)
                AnalyzeCell(current, 9, current.Pos.X + 1, current.Pos.Y);
            if (current.Pos.X > 0)
                AnalyzeCell(current, 10, current.Pos.X - 1, current.Pos.Y);
            if (current.Pos.Y > 0)
                AnalyzeCell(current, 10, current.Pos.X, current.Pos.Y - 1);
            if (current.Pos.Y < 8)
                AnalyzeCell(current, 10, current.Pos.X, current.Pos.Y + 1);

            _closeField.Add(current.Pos.X + "_" + current.Pos.Y, current);
            _openField.Remove(current.Pos.X + "_" + current.Pos.Y);

            // если true то это конец если конец у нас нехи то путь
            if (_openField.Count == 0)
            {
                _wayList = new List<Vector3>();
                return;
            }
            if (!_flStopFind)
            {
                HandlingOpenFields(FindMinF());
            }

        }

        /// <summary>
        /// Manhattan distance times 10, e.g. (0,4) to (14,4) gives 140.
        /// </summary>
        private int Manhattan(Position2 from, Position2 to)
        {
            return ((Math.Abs(to.X - from.X) + Math.Abs(to.Y - from.Y)) * 10);
        }

        private bool EquallyPosition(Position2 pos1, Position2 pos2)
        {
            if (pos1.X == pos2.X && pos1.Y == pos2.Y)
            {
                return true;
            }
            return false;
        }

        // делаем окончательное перемещение, вызывается в самом конце
        private void CreateListWay(Field field, int xPos, int yPos)
        {

            // The list is built backwards and then reversed. For start S, with target T reached
            // from cell C, it becomes [first step after S, …, C, T, world point of cell (28,4)].
            // The loop stops at S, whose Parent is null, so S itself is left out.
            var pf = field;
            _wayList.Add(PositionTools.PositionToWorld(new Position2(28, 4), 0));
            // тут прошлось сделать некукково, так как без такого - не выходило состовить путь на позицию выхода из карты,
            // видимо потому что расчет (FindMinF) идет от тойже позиции. рабоатет
            _wayList.Add(PositionTools.PositionToWorld(new Position2(xPos, yPos), 0));

            while (pf.Parent != null)
            {
                _wayList.Add(PositionTools.PositionToWorld(pf.Pos, 0));
                pf = pf.Parent;
            }
            _flStopFind = true;
            _wayList.Reverse();
        }

        private Field FindMinF()
        {

            // Zero means nothing has been chosen yet. Only the start has F 0, and it is already
            // removed from the open set when this runs. On ties, the first cell met in dictionary
            // order is kept.
            var minF = 0;
            Field result = null;
            // перебор всех объектов в словаре, поиск минимального F
            foreach (var item in _openField)
            {
                if (item.Value.F < minF || minF == 0)
                {
                    minF = item.Value.F;
                    result = item.Value;
                }
            }
            return result;
        }

    }

    /// <summary>
    /// Search node: G is the cost from the start, H the Manhattan estimate to the target, F their
    /// sum, and Parent the cell it was reached from.
    /// </summary>
    internal class Field
    {
        public Field(int g, int h, int f, Field parent, Position2 pos)
        {
            G = g;
            H = h;
            F = f;
            Parent = parent;
            Pos = pos;
        }

        public Field(Position2 pos)
        {
            Pos = pos;
            G = 0;
            H = 0;
            F = 0;
            Parent = null;
        }


        public int G { get; set; }
        public int H { get; set; }
        public int F { get; set; }
        public Field Parent { get; set; }
        public Position2 Pos { get; private set; }
    }
}
