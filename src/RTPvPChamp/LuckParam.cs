/*
 * Maps a luck level to a modifier as a step function. value applies until the level reaches the
 * first point, and each later point the level has reached replaces it. When valid is false, the
 * caller's default is returned untouched.
 */
using System;
using UnityEngine;
using static GameBattle.GameUtility;


namespace RTPvPChamp
{
    [Serializable]
    public class LuckParam : CloneObject<LuckParam>
    {
        [Serializable]
        public class Point : CloneObject<Point>
        {
            public float value;
            public int   level;
        }

        public bool    valid;
        public float   value;
        public Point[] points = new Point[0];

        public int GetValue(int level, int @default)
        {
            if (!valid)
            {
                return @default;
            }
            // Mathf.RoundToInt rounds halves to the even integer, so a rate of 2.5 gives 2 and 3.5
            // gives 4.
            return Mathf.RoundToInt(GetRate(level, 0.0f));
        }

        public float GetRate(int level, float @default)
        {
            if (!valid)
            {
                return @default;
            }
            float res = this.value;
            // Points must be in ascending level order, because the loop stops at the first point
            // above the level. Example: value 0.1 with points (10, 0.2) and (20, 0.3) gives 0.1 at
            // level 5, 0.2 at level 15 and 0.3 at level 25.
            for (int i = 0; i < points.Length; ++i)
            {
                var point = points[i];
                if (level < point.level)
                {
                    break;
                }
                res = point.value;
            }
            return res;
        }

        protected override void DeepCopy(LuckParam clone)
        {
            // Gives the clone its own points array, so editing the clone's points leaves this
            // instance unchanged.
            CloneArray(points, ref clone.points);
        }
    }
}
