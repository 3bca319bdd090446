/*
 * Turns a byte count into text with a scaled unit.
 */
namespace DpackCollector.Utility.Classes
{
    using System;

    public static class CapacityHelper
    {
        public static string GetFriendlyCapacity(ulong bytes, int logBase = 1024, int decimalPlaces = 1)
        {
            if (bytes == 0)
            {
                return "0.0 bytes";
            }

            // The integer part of the logarithm picks the unit. Example: 1536 bytes gives a log of
            // about 1.06, so power is 1 and size is 1.5.
            double logged = Math.Log(bytes, logBase);
            int power = (int)logged;
            double size = bytes / Math.Pow(logBase, power);
            string unit = string.Empty;

            // A power above 8, which is possible only with a small logBase, matches no case and
            // leaves the unit empty.
            switch (power)
            {
                case 0:
                    unit = "byte";
                    break;

                case 1:
                    unit = "KB";
                    break;

                case 2:
                    unit = "MB";
                    break;

                case 3:
                    unit = "GB";
                    break;

                case 4:
                    unit = "TB";
                    break;

                case 5:
                    unit = "PB";
                    break;

                case 6:
                    unit = "EB";
                    break;

                case 7:
                    unit = "ZB";
                    break;

                case 8:
                    unit = "YB";
                    break;
            }

            // A suffix is added when bytes is not an exact multiple of the unit; 1536 % 1024 is
            // 512, so it applies there.
            if ((bytes % Math.Pow(logBase, power)) != 0)
            {
                unit = $"{unit}s";
            }

            // With decimalPlaces 1, this builds "{0:N1} {1}", which formats size with one decimal
            // place and culture group separators.
            string numFormat = $"{{0:N{decimalPlaces}}} {{1}}";

            return string.Format(numFormat, size, unit);
        }
    }
}
