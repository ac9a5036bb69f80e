/*
 * Marks product states for COM callers; the last three reuse StatusCode numbers: Swapped 227,
 * Disabled 228, RentalExpired 242.
 */
using System.Runtime.InteropServices;

namespace FenroNor.Swp
{
    [Guid("0EE78BDE-E3B9-4301-B6AA-671E1E4E0FC5")]
    [ComVisible(true)]
    public enum ProductStatus
    {
        Trial = 0,
        TrialExpired = 1,
        Active = 2,
        Swapped = StatusCode.Swapped,
        Disabled = StatusCode.Disabled,
        RentalExpired = StatusCode.RentalExpired
    }
}
