/*
 * Holds the acknowledge and negative-acknowledge byte sequences with separate length fields; a new
 * instance starts with null sequences and zero lengths.
 */
using System;

namespace serialComms
{
    public class AckNackComms
    {
        public byte[] AckString;
        public byte[] NackString;
        public Int16 AckStringLength;
        public Int16 NackStringLength;

        public AckNackComms()
        {
            AckString = null;
            NackString = null;
            AckStringLength = 0;
            NackStringLength =0;
        }
    }
}
