/*
 * Result of a contingent lookup; SurfTimeWatcher grants time only for TimeAvailiable and treats
 * the others as zero.
 */
namespace TeldaVik.Profile.SurfTime
{
    public enum SurfTimeBalloutType { TimeAvailiable, DailyContingentExhausted, EndOfAvailiableBlock }

}
