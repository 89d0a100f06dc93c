using System;
using System.Linq;

namespace RalveRa
{
    /// <summary>
    /// Restores logged Int16 readings from bytes that may be run-length and relative encoded.
    /// </summary>
    class DataCompression
    {
        public DataCompression()
        {

        }
        public void DeCompress(byte[] data, out System.Int16[] uncompressedData, ushort compressionFlags)
        {
            uncompressedData = null;    // start with uncompressed

            byte[] runLengthUncompressedData = null;    // place holder of uncompressed data
            // Only the low two bits are examined; 3 means run-length first, any other value
            // relative only.
            int compressionTypeRelative = (compressionFlags & 0b0000000000000011);

            // run length compression flagged
            if (compressionTypeRelative == 3)
            {
                // decode it back to original stream
                RunLengthDecode(data, out runLengthUncompressedData);

                // now we have the stream back, decode it to find eliminated zeroes

                RelativeDecode(runLengthUncompressedData, out uncompressedData);
            }
            else
            {
                RelativeDecode(data, out uncompressedData);
            }
        }
        /// <summary>
        /// Each byte normally adds a signed delta to the running value; 80 introduces an absolute
        /// 16-bit value and 0b00100000 a delta carried in the next byte.
        /// </summary>
        public void RelativeDecode(byte[] data, out System.Int16[] uncompressedData)
        {
            byte lsByte, msByte;
            // The running value is not reset between passes; the second pass also ends on the same
            // value.
            Int16 lastValue = 0;
            ulong wIdx = 0;
             uncompressedData = null;
            // to get this efficient, we iterate twice
            // first time, count our data, second time, we just copy it.
            for (int iter = 0; iter < 2; iter++)
            {
                if (iter == 1)
                {
                    // create output data here.
                    uncompressedData = new Int16[wIdx];
                }
                // Reset on both passes so the second pass writes from index zero.
                wIdx = 0;

                for (int rIdx = 0; rIdx < data.Length; rIdx++)
                {
                    if (data[rIdx] == 80)
                    {
                        // An absolute value needs two bytes after the marker; if fewer remain it
                        // is silently dropped.
                        if (data.Length > (rIdx + 2))
                        {
                            lsByte = data[rIdx + 1];
                            // check for the embedded runlength from Lora support issue
                            if (lsByte == 0b00100000)
                            {
                                rIdx++;     // get to the next element
                                lsByte = data[rIdx + 1];
                                // A byte escaped with 0b00100000 carries an offset of 16, e.g.
                                // 0x20 0x25 yields 0x15.
                                lsByte -= 16;  // remove the embedded run length.
                            }
                            if (data.Length <= (rIdx + 2))
                            {
                                break;
                            }
                            msByte = data[rIdx + 2];
                            // check for the embedded runlength from Lora support issue
                            if (msByte == 0b00100000)
                            {
                                rIdx++;     // get to the next element
                                if (data.Length <= (rIdx + 2))
                                {
                                    break;
                                }
                                msByte = data[rIdx + 2];
                                msByte -= 16;  // remove the embedded run length.
                            }
                            // Little-endian: low byte first, so bytes 0x34 0x12 give 0x1234.
                            lastValue = msByte;
                            lastValue <<= 8;
                            lastValue += lsByte;
                            rIdx += 2;
                            if (iter == 1)
                            {
                                uncompressedData[wIdx] = lastValue;
                            }
                            wIdx++;
                        }

                    }
                    else if (data[rIdx] == 0b00100000)
                    {
                        // next IS the embedded count
                        if (data.Length > (rIdx + 1))
                        {
                            // Stored with an offset of 16, so a byte of 18 adds +2 and 14 adds -2.
                            sbyte runLength = (sbyte)data[rIdx + 1];
                            lastValue += runLength; // total is count
                                                    // need to remove the offset here
                            lastValue -= 16;

                            rIdx++; // get to that runlength
                            if (iter == 1)
                            {
                                uncompressedData[wIdx] = lastValue;
                            }
                            wIdx++;

                        }
                    }
                    else
                    {
                        // this is the way it always was
                        sbyte sbData = (sbyte)data[rIdx];
                        lastValue += sbData;
                        if (iter == 1)
                        {
                            uncompressedData[wIdx] = lastValue; // our relative data
                        }
                        wIdx++;
                    }
                }
            }
        }
        /// <summary>
        /// Three equal bytes in a row are followed by a count of further copies of that byte.
        /// </summary>
        private void RunLengthDecode(byte[] data, out byte[] uncompressedData)
        {
            int matchCount = 0;
            byte lsByte, msByte;
            ushort runLength = 0;
            ulong wIdx = 0;
            uncompressedData = null;
            // we iterate twice to make sure we don't run off if there is more expansion than anticipated.
            // first time through compute the sizes of the arrays
            for (int iter = 0; iter < 2; iter++)
            {
                if (iter == 1)
                {
                    // create output data here.
                    uncompressedData = new byte[wIdx];
                }
                matchCount = 0; // keep track of our matching characters.
                wIdx = 0;

                // index through the input data
                for (int rIdx = 0; rIdx < data.Length; rIdx++)
                {
                    if (matchCount == 3)   // we have a runLength
                    {
                        // get the low order byte of runlength
                        lsByte = data[rIdx];
                        // With the top bit set the count takes two bytes, high seven bits first,
                        // up to 32767; otherwise it is 0 to 127.
                        if ((lsByte & 0x80) == 0x80)
                        {
                            if (rIdx + 1 >= data.Length)
                            {
                                // A two-byte count cut off at the end of input is ignored.
                                break;
                            }
                            lsByte = (byte)(lsByte & 0x7f);
                            rIdx++; // get to the next byte
                            msByte = data[rIdx];
                            runLength = lsByte;
                            runLength <<= 8;
                            runLength |= msByte;
                        }
                        else
                        {
                            runLength = lsByte;
                        }

                        // we set the length in this step
                        if (iter == 1)
                        {
                            for (int fillIdx = 0; fillIdx < runLength; fillIdx++)
                            {
                                // Copies the last written byte; a count of zero adds nothing and
                                // restarts match counting.
                                uncompressedData[wIdx + (uint)fillIdx] = uncompressedData[wIdx - 1];
                            }
                        }
                        wIdx += runLength; // set our location to move on
                        matchCount = 0;
                    }
                    else
                    {
                        // matchCount != 0 keeps the byte right after a count from matching the
                        // byte before it.
                        if ((rIdx > 0) && (data[rIdx] == data[rIdx - 1]) && matchCount != 0)
                        {
                            // this is a match, so we can just specify it.
                            if (iter == 1)
                            {
                                uncompressedData[wIdx] = data[rIdx];
                            }
                            matchCount++;
                            wIdx++;
                        }
                        else
                        {
                            if (iter == 1)
                            {
                                uncompressedData[wIdx] = data[rIdx];
                            }
                            // Any differing byte starts a new potential run of one.
                            matchCount = 1;
                            wIdx++;
                        }
                    }
                }
            }
        }
    }
}
