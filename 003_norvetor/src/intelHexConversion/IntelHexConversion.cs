/*
 * Combines two input bytes into one byte through two 256-entry lookup tables that are built on
 * first use. The low table maps indices 0x31–0x39 to 1–9, and both 0x41–0x46 and 0x61–0x66 to
 * 10–15. The high table holds the same values times 16, and every other index, 0x30 included,
 * gives 0. Every public method builds the tables before reading them, so callers need no separate
 * set-up call.
 */
namespace intelHexConversion
{
    class IntelHexConversion
    {
        /// <summary>
        /// Indexed by an input byte; the value is that byte's contribution to the low four bits.
        /// Null until CreateConversionTables runs.
        /// </summary>
        private byte[] mIntelHexLowbyteConversion;
        /// <summary>
        /// Same indices as the low table, but each value is 16 times the low table's value, placing
        /// it in the high four bits.
        /// </summary>
        private byte[] mIntelHexHighbyteConversion;

        public IntelHexConversion()
        {
            mIntelHexLowbyteConversion = null;
            mIntelHexHighbyteConversion = null;
        }

        /// <summary>
        /// Builds the tables only if either is still null, so once both exist the call returns at
        /// once and the getters can call it every time. If only one were null, the refill rewrites
        /// both tables with the same values.
        /// </summary>
        public void CreateConversionTables()
        {
            if ((mIntelHexLowbyteConversion == null) || (mIntelHexHighbyteConversion == null))
            {
                if (mIntelHexLowbyteConversion == null)
                {
                    mIntelHexLowbyteConversion = new byte[256];
                }

                if (mIntelHexHighbyteConversion == null)
                {
                    mIntelHexHighbyteConversion = new byte[256];
                }

                // Prepopulate all values with zeros.
                for (int index = 0; index < 256; index++)
                {
                        mIntelHexLowbyteConversion[index] = 0x00;
                        mIntelHexHighbyteConversion[index] = 0x00;
                }

                mIntelHexLowbyteConversion[0x31] = 1;
                mIntelHexLowbyteConversion[0x32] = 2;
                mIntelHexLowbyteConversion[0x33] = 3;
                mIntelHexLowbyteConversion[0x34] = 4;
                mIntelHexLowbyteConversion[0x35] = 5;
                mIntelHexLowbyteConversion[0x36] = 6;
                mIntelHexLowbyteConversion[0x37] = 7;
                mIntelHexLowbyteConversion[0x38] = 8;
                mIntelHexLowbyteConversion[0x39] = 9;

                mIntelHexLowbyteConversion[0x41] = 10;
                mIntelHexLowbyteConversion[0x42] = 11;
                mIntelHexLowbyteConversion[0x43] = 12;
                mIntelHexLowbyteConversion[0x44] = 13;
                mIntelHexLowbyteConversion[0x45] = 14;
                mIntelHexLowbyteConversion[0x46] = 15;

                mIntelHexLowbyteConversion[0x61] = 10;
                mIntelHexLowbyteConversion[0x62] = 11;
                mIntelHexLowbyteConversion[0x63] = 12;
                mIntelHexLowbyteConversion[0x64] = 13;
                mIntelHexLowbyteConversion[0x65] = 14;
                mIntelHexLowbyteConversion[0x66] = 15;

                mIntelHexHighbyteConversion[0x31] = 16;
                mIntelHexHighbyteConversion[0x32] = 32;
                mIntelHexHighbyteConversion[0x33] = 48;
                mIntelHexHighbyteConversion[0x34] = 64;
                mIntelHexHighbyteConversion[0x35] = 80;
                mIntelHexHighbyteConversion[0x36] = 96;
                mIntelHexHighbyteConversion[0x37] = 112;
                mIntelHexHighbyteConversion[0x38] = 128;
                mIntelHexHighbyteConversion[0x39] = 144;

                mIntelHexHighbyteConversion[0x41] = 160;
                mIntelHexHighbyteConversion[0x42] = 176;
                mIntelHexHighbyteConversion[0x43] = 192;
                mIntelHexHighbyteConversion[0x44] = 208;
                mIntelHexHighbyteConversion[0x45] = 224;
                mIntelHexHighbyteConversion[0x46] = 240;

                mIntelHexHighbyteConversion[0x61] = 160;
                mIntelHexHighbyteConversion[0x62] = 176;
                mIntelHexHighbyteConversion[0x63] = 192;
                mIntelHexHighbyteConversion[0x64] = 208;
                mIntelHexHighbyteConversion[0x65] = 224;
                mIntelHexHighbyteConversion[0x66] = 240;
            }
        }

        /// <summary>
        /// Looks up each byte in its own table and ORs the results. The OR equals a sum because
        /// high values have zero low bits and low values stay below 16. Example: highByte 0x42 and
        /// lowByte 0x37 give 176 | 7 = 183. Bytes outside the mapped indices add 0 and raise no
        /// error.
        /// </summary>
        public byte DecodeIntelHex(byte highByte, byte lowByte)
        {
            CreateConversionTables();
            return ((byte)(mIntelHexHighbyteConversion[highByte]  | mIntelHexLowbyteConversion[lowByte]));
        }

        /// <summary>
        /// Returns the raw low-table entry, 0 to 15.
        /// </summary>
        public byte GetLowByteConversionValue(byte value)
        {
            CreateConversionTables();
            return (mIntelHexLowbyteConversion[value]);
        }

        /// <summary>
        /// Returns the raw high-table entry, a multiple of 16 from 0 to 240.
        /// </summary>
        public byte GetHighByteConversionValue(byte value)
        {
            CreateConversionTables();
            return (mIntelHexHighbyteConversion[value]);
        }
    }
}
