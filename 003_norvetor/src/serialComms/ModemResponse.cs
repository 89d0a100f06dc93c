/*
 * Holds a response byte buffer with a short position and number. Number starts at -1, not zero.
 */
using System;

namespace serialComms
{
    public class ModemResponse
    {
        public byte[] Buffer;
        public short Position;
        public short Number;

        public ModemResponse()
        {
            Buffer   = null;
            Position = 0x0000;
            Number   = -1;
        }
    }
}
