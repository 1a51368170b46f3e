/*
 * Static counters for the current run, covering distance, coins, keys, end position, door
 * positions and opened doors, with meters and stars derived from the distance.
 */
using UnityEngine;

namespace MixyCreeps
{
    public static class RunData
    {
        public static float Distance;
        public static int Coins = 0;
        public static int Keys;
        public static float EndPosition;
        public static float[] DoorPositions;
        internal static int OpenedDoorCount;

        /// <summary>
        /// Distance is scaled by 0.1 and floored, so 257 gives 25 meters.
        /// </summary>
        public static int Meters => Mathf.FloorToInt(Distance * 0.1f);

        /// <summary>
        /// One star for each door position the distance has strictly passed: doors at 100, 200 and
        /// 300 with a distance of 250 give 2 stars, and a null array gives 0.
        /// </summary>
        public static int Stars
        {
            get
            {
                int stars = 0;

                if (DoorPositions != null)
                {
                    foreach (float doorPosition in DoorPositions)
                    {
                        if (Distance > doorPosition)
                        {
                            stars++;
                        }
                    }
                }

                return stars;
            }
        }


        /// <summary>
        /// DoorPositions is not reset here, so it keeps whatever array was last assigned.
        /// </summary>
        public static void Reset()
        {
            Keys = 0;
            Coins = 0;
            Distance = 0;
            EndPosition = 0;
            OpenedDoorCount = 0;
        }
    }

}
