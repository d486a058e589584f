/*
 * Plain data holding a game part number, a duration and an extra offset. Fields left out by a
 * constructor keep their zero defaults; for example, the two-argument form leaves ExtOffset at 0.
 */
using Game;
using UnityEngine;

namespace System.Game.Account
{
    public class AwardOfflineDuration
    {
        public int GamePart;
        public double Duration;
        public float ExtOffset;

        public AwardOfflineDuration()
        {
        }

        public AwardOfflineDuration(int gamePart, double duration)
        {
            GamePart = gamePart;
            Duration = duration;
        }

        public AwardOfflineDuration(int gamePart, double duration, float extOffset)
        {
            GamePart = gamePart;
            Duration = duration;
            ExtOffset = extOffset;
        }
    }
}
