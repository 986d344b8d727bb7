// A plain stand-in for the Unity engine, written for these scripts: vectors and the maths they call.
using System;
using System.Globalization;

namespace UnityEngine {
    public struct Vector3 {
        public float x, y, z;

        public Vector3 (float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
        public static Vector3 right { get { return new Vector3 (1, 0, 0); } }
        public static Vector3 left { get { return new Vector3 (-1, 0, 0); } }
        public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
        public static Vector3 down { get { return new Vector3 (0, -1, 0); } }

        internal static Vector3 Scale (Vector3 a, Vector3 b) {
            return new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z);
        }

        public static Vector3 operator + (Vector3 a, Vector3 b) {
            return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator - (Vector3 a, Vector3 b) {
            return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator * (Vector3 a, float d) {
            return new Vector3 (a.x * d, a.y * d, a.z * d);
        }

        /// <summary>
        /// Exact comparison in this stub, unlike Unity, whose == counts vectors within a tiny
        /// distance of each other as equal.
        /// </summary>
        public static bool operator == (Vector3 a, Vector3 b) {
            return a.x == b.x && a.y == b.y && a.z == b.z;
        }

        public static bool operator != (Vector3 a, Vector3 b) {
            return !(a == b);
        }

        public override bool Equals (object other) {
            return other is Vector3 vector && this == vector;
        }

        public override int GetHashCode () {
            return HashCode.Combine (x, y, z);
        }

        public override string ToString () {
            return string.Format (CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
        }
    }

    public struct Vector2 {
        public float x, y;

        public Vector2 (float x, float y) {
            this.x = x;
            this.y = y;
        }
    }

    public static class Mathf {
        public static float Abs (float f) {
            return Math.Abs (f);
        }

        public static float Sign (float f) {
            return f >= 0f ? 1f : -1f;
        }
    }
}
