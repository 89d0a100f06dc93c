/*
 * Plain field holder for timeout periods and counters, including long auto-abort period and count
 * fields, all starting at zero or false.
 */
namespace serialComms
{
    public class Timeouts
    {
        public int TimeoutPeriod;
        public int TimeoutCount;
        public int ModemTimeoutCount;
        public int TimeoutPeriodBackup;
        public bool TimeoutPeriodExtended;
        public long AutoAbortTimeoutPeriod;
        public long AutoAbortTimeoutCount;

        public Timeouts()
        {
            TimeoutPeriod = 0;
            TimeoutCount = 0;
            ModemTimeoutCount = 0;
            TimeoutPeriodBackup = 0;
            TimeoutPeriodExtended = false;
            AutoAbortTimeoutPeriod = 0;
            AutoAbortTimeoutCount = 0;
        }
    }
}
