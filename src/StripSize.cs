/*
 * Lists strip sizes from 2KB to 64MB, each as its own single bit, with zero meaning unknown.
 */
namespace IAStorUtil
{
    public enum StripSize
    {
        SSUnknown = 0x0,
        /// <summary>
        /// Bit n pairs with 2KB doubled n times, so SS1MB is bit 9, value 512.
        /// </summary>
        SS2KB   = 1 << 0,
        SS4KB   = 1 << 1,
        SS8KB   = 1 << 2,
        SS16KB  = 1 << 3,
        SS32KB  = 1 << 4,
        SS64KB  = 1 << 5,
        SS128KB = 1 << 6,
        SS256KB = 1 << 7,
        SS512KB = 1 << 8,
        SS1MB   = 1 << 9,
        SS2MB   = 1 << 10,
        SS4MB   = 1 << 11,
        SS8MB   = 1 << 12,
        SS16MB  = 1 << 13,
        SS32MB  = 1 << 14,
        SS64MB  = 1 << 15,
    }
}
