using System;

namespace MelnoVia.Core.Services
{
    /// <summary>
    ///     Stub for the single Flags data element used to declare what would be shared if asking for share
    /// </summary>
    [Flags]
    public enum ZenritixShareFlags : int
    {
        IncludeSocial = 0x01,
        IncludeEmail = 0x02,
        IncludeNearbyDevices = 0x04,
        IncludeSms = 0x08,

        /// <summary>
        /// Default has all four bits set, so its value is 0x0F.
        /// </summary>
        Default = IncludeSocial | IncludeEmail | IncludeNearbyDevices | IncludeSms
    }
}
