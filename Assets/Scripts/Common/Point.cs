/*
 * Integer board cell with value equality. The float constructor floors each coordinate, so (2.7,
 * -0.2) becomes (2, -1). A cell is valid when both coordinates are non-negative, and Invalid (-1,
 * -1) marks the absence of a cell.
 */
using UnityEngine;

namespace Assets.Scripts.Common
{
    /// <summary>
    /// A cell of the board.
    /// </summary>
    public struct Point
    {
        public static readonly Point Invalid = new Point(-1, -1);

        public int X;
        public int Y;

        public Point(int x, int y)
        {
            this.X = x;
            this.Y = y;
        }

        public Point(float x, float y)
        {
            this.X = Mathf.FloorToInt(x);
            this.Y = Mathf.FloorToInt(y);
        }

        public bool IsValid { get { return this.X >= 0 && this.Y >= 0; } }

        public static bool operator ==(Point p1, Point p2)
        {
            return p1.X == p2.X && p1.Y == p2.Y;
        }

        public static bool operator !=(Point p1, Point p2)
        {
            return !(p1 == p2);
        }

        public override bool Equals(object obj)
        {
            return obj is Point && this == (Point)obj;
        }

        public override int GetHashCode()
        {
            // Shifting X by 16 keeps cells apart on a small board: (1,0) hashes to 65536 and (0,1)
            // hashes to 1.
            return (this.X << 16) ^ this.Y;
        }
    }
}
