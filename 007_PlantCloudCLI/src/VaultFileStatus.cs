/*
 * Describes a file's document-control state as short-backed bit flags, where the single-bit
 * members can be combined. Several members are named combinations whose values are sums of those
 * bits.
 */
using System;

namespace PlantCloudCLI
{
    [Flags]
    public enum VaultFileStatus : short
    {
        NoDocControl = 1,
        DeletedByServer = 2,
        CheckoutByOther = 8,
        NotCheckout = 16,
        Offline = 512,
        OutOfSync = 128,
        LifeCycleLocked = 2048,
        Locked = 4096,
        FileStorageRemoved = 16384,
        /// <summary>
        /// Each combined member is the sum of its parts, for example 36 = CheckoutByUser 4 +
        /// SameHeadRevision 32, and 72 = CheckoutByOther 8 + NotSameHeadRevision 64.
        /// </summary>
        CheckoutByUserSameVersion = 36,
        CheckoutByUserNotSameVersion = 68,
        CheckoutByOtherSameVersion = 40,
        CheckoutByOtherNotSameVersion = 72,
        NotCheckoutSameVersion = 48,
        NotCheckoutNotSameVersion = 80,
        CheckoutByUserOffline = 516,
        NoDocControlOffline = 513,
        DeletedByServerOffline = 514,
        /// <summary>
        /// 1104 = NewerVersion 1024 + NotSameHeadRevision 64 + NotCheckout 16.
        /// </summary>
        NotCheckoutNewerVersion = 1104,
        OutOfSyncOffline = 640,
        CheckoutByUser = 4,
        SameHeadRevision = 32,
        NotSameHeadRevision = 64,
        OutOfSync_t = 256,
        NewerVersion = 1024,
        NoLocalMetadata = 8192,
        /// <summary>
        /// As a short, -1 has every bit set, so a bitwise test on this value reports every flag as
        /// present.
        /// </summary>
        SpecFileOutsideProject = -1,
    }
}
