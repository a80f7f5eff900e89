/*
 * Small static helpers: random alphanumeric strings from one shared generator, a spelled-out
 * duration, and decimal rounding.
 */
using UnityEngine;
using QFSW.QC;
 
namespace JaldaTro.Utilities
{
    public static class Tools
    {
        // One generator for every call, so calls made very close together don't share a time seed.
        static System.Random random = new System.Random();

        /// <summary>
        /// Draws each character from the 62-character alphabet; a length of 0 gives an empty
        /// string.
        /// </summary>
        public static string RandomString(int length = 8)
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            char[] stringChars = new char[length];

            for (int i = 0; i < stringChars.Length; i++)
            {
                stringChars[i] = chars[random.Next(chars.Length)];
            }

            return new string(stringChars);
        }
        public static string TimeToString(float time)
        {
            string toString = "";
            int seconds, minutes, hours;
            // Example: 3725 seconds gives 62 total minutes, so hours 1, minutes 2 and seconds 5,
            // printed as "1 hour 2 minutes 5 seconds". Zero hours and minutes are omitted but
            // seconds always appear, so 0 gives "0 seconds".
            minutes = (int)time / 60;
            hours = minutes / 60;
            minutes %= 60;
            seconds = (int)time % 60;
            if (hours > 1)
            {
                toString += hours + " hours ";
            }
            else if (hours == 1)
            {
                toString += hours + " hour ";
            }
            if (minutes > 1)
            {
                toString += minutes + " minutes ";
            }
            else if (minutes == 1)
            {
                toString += minutes + " minute ";
            }

            if (seconds == 1)
            {
                toString += seconds + " second";
            }
            else
            {
                toString += seconds + " seconds";
            }

            return toString;
        }

        public static float Round(float value, int digits = 2)
        {
            // Example: 3.14159 with 2 digits becomes 314.159, rounds to 314, and divides back to
            // 3.14.
            float mult = Mathf.Pow(10.0f, digits);
            return Mathf.Round(value * mult) / mult;
        }
    }
}
