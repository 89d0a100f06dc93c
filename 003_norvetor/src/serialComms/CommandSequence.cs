/*
 * Holds a list of comms-mode steps with per-step wait times and a pointer into them; a new
 * instance has no steps and starts at pointer 0.
 */
using System;

namespace serialComms
{
    public class CommandSequence
    {
        public CommModeTypes CommsMode;
        public CommModeTypes[] CommandSequenceString;
        public Int64[] WaitTimeMilliSecs;
        public int CommandSequencePointer;

        public CommandSequence()
        {
            CommsMode = CommModeTypes.CommodeWriteCommandString;
            CommandSequenceString = null;
            WaitTimeMilliSecs = null;
            CommandSequencePointer = 0;
        }
    }
}
