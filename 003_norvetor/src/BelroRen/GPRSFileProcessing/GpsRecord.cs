/*
 * Holds one GPS position record as fixed-width fields and copies it to and from a byte buffer at
 * an offset the caller holds, so several ISerializable records can sit end to end in one buffer.
 * Serialize and Deserialize walk the same field order, and each moves offset forward by exactly
 * Size bytes.
 */
using System;
using BelroRen.Serializations;

namespace BelroRen.GPRSFileProcessing
{
    /// <summary>
    /// GPS position of a GPSLocation block: logger time, GPS UTC time "hhmmss", latitude "ddmm.mmmmmm" N/S and
    /// longitude "dddmm.mmmmmm" E/W as ASCII, the same order as the per file GPS UTC time block.
    /// </summary>
    public class GpsRecord : ISerializable
    {
        /// <summary>
        /// Field widths in bytes, matching the ASCII formats hhmmss, ddmm.mmmmmm and dddmm.mmmmmm
        /// given in the summary.
        /// </summary>
        private const int gpsUtcLength = 6;
        private const int latitudeLength = 11;
        private const int longitudeLength = 12;

        public byte LoggerTimeHours;
        public byte LoggerTimeMinutes;
        public byte LoggerTimeSeconds;
        public byte[] GpsUtcBytes = new byte[gpsUtcLength];
        public byte[] LatitudeBytes = new byte[latitudeLength];
        public byte NorthOrSouth;
        public byte[] LongitudeBytes = new byte[longitudeLength];
        public byte EastOrWest;

        public int Size
        {
            // 3 time bytes + 6 + 11 + 1 + 12 + 1 = 34 bytes. The caller's buffer must hold this
            // many bytes from offset, or the writes and copies throw.
            get { return 3 + gpsUtcLength + latitudeLength + 1 + longitudeLength + 1; }
        }

        public void Serialize(byte[] bytes, ref int offset)
        {
            bytes[offset++] = LoggerTimeHours;
            bytes[offset++] = LoggerTimeMinutes;
            bytes[offset++] = LoggerTimeSeconds;
            // Array.Copy always copies a fixed count, so each array field must keep at least its
            // declared length.
            Array.Copy(GpsUtcBytes, 0, bytes, offset, gpsUtcLength);
            offset += gpsUtcLength;
            Array.Copy(LatitudeBytes, 0, bytes, offset, latitudeLength);
            offset += latitudeLength;
            bytes[offset++] = NorthOrSouth;
            Array.Copy(LongitudeBytes, 0, bytes, offset, longitudeLength);
            offset += longitudeLength;
            bytes[offset++] = EastOrWest;
        }

        public void Deserialize(byte[] bytes, ref int offset)
        {
            LoggerTimeHours = bytes[offset++];
            LoggerTimeMinutes = bytes[offset++];
            LoggerTimeSeconds = bytes[offset++];
            // Copies into the arrays that already exist, overwriting their old contents instead of
            // replacing them.
            Array.Copy(bytes, offset, GpsUtcBytes, 0, gpsUtcLength);
            offset += gpsUtcLength;
            Array.Copy(bytes, offset, LatitudeBytes, 0, latitudeLength);
            offset += latitudeLength;
            NorthOrSouth = bytes[offset++];
            Array.Copy(bytes, offset, LongitudeBytes, 0, longitudeLength);
            offset += longitudeLength;
            EastOrWest = bytes[offset++];
        }
    }
}
