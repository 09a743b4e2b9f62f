/*
 * Integer 2D vector with component-wise addition, subtraction, scaling by an int, equality and a
 * squared length. When a Vector2 is mixed in, its components are truncated toward zero before the
 * arithmetic, so (1,1) + (2.7,-1.9) gives (3,0).
 */
using UnityEngine;

namespace GameLogicScripts.GameDataManagement.CommonGameUi.UiHelpScripts
{
    public struct IntVector2
    {
        public int x;
        public int y;

        public IntVector2(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public static IntVector2 operator +(IntVector2 a, IntVector2 b)
        {
            return new IntVector2(a.x + b.x, a.y + b.y);
        }
        
        public static IntVector2 operator +(IntVector2 a, Vector2 b)
        {
            return new IntVector2(a.x + (int) b.x, a.y + (int) b.y);
        }
        
        public static IntVector2 operator -(IntVector2 a, IntVector2 b)
        {
            return new IntVector2(a.x - b.x, a.y - b.y);
        }
        
        public static IntVector2 operator -(IntVector2 a, Vector2 b)
        {
            return new IntVector2(a.x - (int)b.x, a.y - (int)b.y);
        }

        public static IntVector2 operator *(IntVector2 a, int b)
        {
            return new IntVector2(a.x * b, a.y * b);
        }

        public static bool operator ==(IntVector2 a, IntVector2 b)
        {
            return a.x == b.x && a.y == b.y;
        }

        public static bool operator !=(IntVector2 a, IntVector2 b)
        {
            return a.x != b.x || !(a.y == b.y);
        }
        
        public int SqrMagnitude
        {
            // Squared length in integer math, so (3,4) gives 25; large components overflow int and
            // wrap.
            get { return x*x + y*y; }
        }

        public bool Equals(IntVector2 other)
        {
            return x == other.x && y == other.y;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            return obj is IntVector2 && Equals((IntVector2) obj);
        }

        public override int GetHashCode()
        {
            // Multiplies x by 397 and XORs in y, wrapping on overflow because of unchecked; equal
            // vectors get equal hashes, as Equals requires.
            unchecked
            {
                return (x*397) ^ y;
            }
        }
    }
}
