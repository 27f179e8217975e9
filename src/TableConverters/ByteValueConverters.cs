/*
 * Converts byte counts into binary megabytes or gigabytes, either rounded to a whole unsigned
 * number or kept as an exact double.
 */
using System;

namespace IAStorUtil.TableConverters
{
    public static class ByteValueConverters
    {
        public static uint ConvertBytesToMB(ulong bytes)
        {
            // Math.Round rounds halves to even, so 2621440 bytes (2.5 MB) gives 2.
            return (uint)Math.Round((double)bytes / (1024 * 1024));
        }

        public static uint ConvertBytesToGB(ulong bytes)
        {
            return (uint)Math.Round((double)bytes / (1024 * 1024 * 1024));
        }

        public static double ConvertBytesToGBPrecise(ulong bytes)
        {
            return (double)bytes / (1024 * 1024 * 1024);
        }
    }
}
