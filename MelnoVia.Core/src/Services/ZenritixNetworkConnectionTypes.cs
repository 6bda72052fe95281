/*
 * AnyConnection is -1, with all bits set, so it includes both Wifi and Cellular.
 */
using System;

namespace MelnoVia.Core.Services
{
    [Flags]
    public enum ZenritixNetworkConnectionTypes : int
    {
        Unknown = 0x00,
        Wifi = 0x01,
        Cellular = 0x02,
        AnyConnection = -1
    }
}
