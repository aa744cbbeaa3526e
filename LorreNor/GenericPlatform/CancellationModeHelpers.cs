/*
 * Tests a CancellationMode flag combination at rising strictness: OutOfService satisfies every
 * check, while each stricter check accepts fewer of the terminating flags. For example,
 * LazyTerminating alone makes IsTerminating true but IsImmediatelyTeminating and
 * IsForceTerminating false, whereas ForceTerminating makes all three true.
 */
namespace LorreNor.GenericPlatform
{
    public static class CancellationModeHelpers
    {
        /// <summary>
        /// Each test needs every bit of the named flag to be set, not just any overlapping bit.
        /// </summary>
        internal static bool IsOutOfService(this CancellationMode mode) => (mode & CancellationMode.OutOfService) == CancellationMode.OutOfService;

        internal static bool IsTerminating(this CancellationMode mode) => (mode & CancellationMode.OutOfService) == CancellationMode.OutOfService ||
            (mode & CancellationMode.LazyTerminating) == CancellationMode.LazyTerminating ||
            (mode & CancellationMode.ImmediatelyTerminating) == CancellationMode.ImmediatelyTerminating ||
            (mode & CancellationMode.ForceTerminating) == CancellationMode.ForceTerminating;

        internal static bool IsImmediatelyTeminating(this CancellationMode mode) => (mode & CancellationMode.OutOfService) == CancellationMode.OutOfService ||
            (mode & CancellationMode.ImmediatelyTerminating) == CancellationMode.ImmediatelyTerminating ||
            (mode & CancellationMode.ForceTerminating) == CancellationMode.ForceTerminating;

        internal static bool IsForceTerminating(this CancellationMode mode) => (mode & CancellationMode.OutOfService) == CancellationMode.OutOfService ||
            (mode & CancellationMode.ForceTerminating) == CancellationMode.ForceTerminating;
    }
}
