/*
 * Internal timeout modes: none, single, or interval.
 */
namespace LorreNor.StressEmulator
{
    enum TimeoutModes
    {
        None,
        Single,
        Interval
    }
}
