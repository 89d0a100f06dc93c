/*
 * Maps the first 30 bytes of a 256-byte header block as fifteen 16-bit fields at explicit offsets.
 * These are a generic type and revision, a product code, then type, revision and length triples
 * for the logger, telemetry, alarm and control headers. A three-value ProductType enum, implicitly
 * numbered 0 to 2, sits beside it.
 */
using System;
using System.Runtime.InteropServices;

namespace tormeTro
{

    public enum ProductType
    {
        Logger,
        TransientLogger,
        PRV
    }

    /// <summary>
    /// Size keeps the struct at 256 bytes, although its fields end at offset 29.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 256)]
    public struct TormeTroStruct
    {
        // Headers and their structure are found in api sybevan.h file!
        [FieldOffset(0)] public UInt16 genericHeaderType; /* 16 */
        [FieldOffset(2)] public UInt16 genericHeaderRevision; /* 16 */

        [FieldOffset(4)] public UInt16 productCode; /* 16 */

        [FieldOffset(6)] public UInt16 loggerHeaderType; /* 16 */
        [FieldOffset(8)] public UInt16 loggerHeaderRevision; /* 16 */
        [FieldOffset(10)] public UInt16 loggerHeaderLength; /* 16 */

        [FieldOffset(12)] public UInt16 telemetryHeaderType; /* 16 */
        [FieldOffset(14)] public UInt16 telemetryHeaderRevision; /* 16 */
        [FieldOffset(16)] public UInt16 telemetryHeaderLength; /* 16 */

        [FieldOffset(18)] public UInt16 alarmHeaderType; /* 16 */
        [FieldOffset(20)] public UInt16 alarmHeaderRevision; /* 16 */
        [FieldOffset(22)] public UInt16 alarmHeaderLength; /* 16 */

        [FieldOffset(24)] public UInt16 controlHeaderType; /*16 */
        [FieldOffset(26)] public UInt16 controlHeaderRevision; /* 16 */
        [FieldOffset(28)] public UInt16 controlHeaderLength; /* 16 */
    }

}
