/*
 * Defines a fixed 256-byte controller record whose fields sit at explicit byte offsets, so the
 * struct matches a raw block of the same size field for field, plus the ControllerTypes codes
 * meant for one of its bytes. The record runs from a header type and revision and a few controller
 * setting bytes, through five groups of date bytes and a block of 16-bit pressure and timing
 * values, to a long run of reserved bytes and two profile-table bytes at offsets 128 and 129. The
 * type declares no methods, so every field is read and written directly, and nothing checks the
 * values it holds.
 */
using System;
using System.Runtime.InteropServices;

namespace evtaTia
{

    /// <summary>
    /// Values are stored in the single byte controllerType of EvtaTiaStruct, so they must stay
    /// within 0 to 255.
    /// </summary>
    public enum ControllerTypes
    {
        /// <summary>
        /// Zero is what a zero-initialised EvtaTiaStruct gives for controllerType, so a record that
        /// was never set reads as TypeNoController.
        /// </summary>
        TypeNoController = 0, //(DEFAULT MODE AMV IS AT 100% OPEN FULL FLOW)
        //2 POINT AUTOMATIC INLINE PRESSURE CONTROL UNITS WITH NO INPUT VALUE
        Type2PointNoInputs = 1, //(BASIC INSTALLATION, NO FLOW CONTROL)
        //2 POINT AUTOMATIC INLINE PRESSURE CONTROL IN DOWNSTREAM TAPPING
        Type2Point1PressureChannel = 2,  //(BASIC INSTALLATION, NO FLOW CONTROL, HIGH & LOW INLINE PRESURE)
        //2 POINT AUTOMATIC INLINE PRESSURE & FLOW CONTROL IN UPSTREAM TAPPING
        Type2Point2Pressure1Flow = 3, //(BASIC INSTALLATION, 2 POINT INLINE & UPSTREAM PRESSURE & 2 & 3, 2 POINT FLOW CONTROL AMV 2)
        //ALL VALVES SET TO FULL MODULATION CONTROL
        TypeFullModulation = 4,
    }

    /// <summary>
    /// Size forces the struct to exactly 256 bytes even though the last declared field ends at
    /// offset 129. Bytes 130 to 255 have no field, so they cannot be read or set through this
    /// struct. A new field needs an offset that neither overlaps an existing field nor runs past
    /// 255.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 256)]
    public struct EvtaTiaStruct
    {
          
        /*SYRIRIO*/
        [FieldOffset(0)] public UInt16 headerType; /*16*/
        /// <summary>
        /// Each UInt16 spans two bytes, here offsets 2 and 3, and is laid out in the host machine's
        /// byte order when the struct is copied to or from a raw buffer.
        /// </summary>
        [FieldOffset(2)] public UInt16 headerRevision; /*16*/
        /// <summary>
        /// Stored as a raw byte, so assigning a ControllerTypes value needs a cast, and a byte
        /// above 4 reads back as a number with no named member.
        /// </summary>
        [FieldOffset(4)] public byte controllerType; /*8*/
        [FieldOffset(5)] public byte reserved; /*8*/
        [FieldOffset(6)] public byte actuatorPolarity; /*8*/
        /// <summary>
        /// Five date groups follow, each six bytes: three bST bytes, then three gMT bytes. Group n
        /// therefore starts at 7 + 6 × (n − 1); for group 3 that is 7 + 12 = 19, matching
        /// bSTDate3b0, with gMTDate3b0 three bytes later at 22.
        /// </summary>
        [FieldOffset(7)] public Byte bSTDate1b0; /*8*/ /*RR*/
        [FieldOffset(8)] public Byte bSTDate1b1; /*8*/ /*DDD*/
        [FieldOffset(9)] public Byte bSTDate1b2; /*8*/ /*HHHH*/
        [FieldOffset(10)] public Byte gMTDate1b0; /*8*/ /*RR*/
        [FieldOffset(11)] public Byte gMTDate1b1; /*8*/ /*DDD*/
        [FieldOffset(12)] public Byte gMTDate1b2; /*8*/ /*HHHH*/

        [FieldOffset(13)] public Byte bSTDate2b0; /*8*/ /*RR*/
        [FieldOffset(14)] public Byte bSTDate2b1; /*8*/ /*DDD*/
        [FieldOffset(15)] public Byte bSTDate2b2; /*8*/ /*HHHH*/
        [FieldOffset(16)] public Byte gMTDate2b0; /*8*/ /*RR*/
        [FieldOffset(17)] public Byte gMTDate2b1; /*8*/ /*DDD*/
        [FieldOffset(18)] public Byte gMTDate2b2; /*8*/ /*HHHH*/

        [FieldOffset(19)] public Byte bSTDate3b0; /*8*/ /*RR*/
        [FieldOffset(20)] public Byte bSTDate3b1; /*8*/ /*DDD*/
        [FieldOffset(21)] public Byte bSTDate3b2; /*8*/ /*HHHH*/
        [FieldOffset(22)] public Byte gMTDate3b0; /*8*/ /*RR*/
        [FieldOffset(23)] public Byte gMTDate3b1; /*8*/ /*DDD*/
        [FieldOffset(24)] public Byte gMTDate3b2; /*8*/ /*HHHH*/

         [FieldOffset(25)]  public Byte bSTDate4b0; /*8*/ /*RR*/
        [FieldOffset(26)] public Byte bSTDate4b1; /*8*/ /*DDD*/
        [FieldOffset(27)] public Byte bSTDate4b2; /*8*/ /*HHHH*/
        [FieldOffset(28)] public Byte gMTDate4b0; /*8*/ /*RR*/
        [FieldOffset(29)] public Byte gMTDate4b1; /*8*/ /*DDD*/
        [FieldOffset(30)] public Byte gMTDate4b2; /*8*/ /*HHHH*/

        /// <summary>
        /// The fifth group ends at offset 36, so the date area covers bytes 7 to 36, thirty bytes
        /// in all.
        /// </summary>
        [FieldOffset(31)] public Byte bSTDate5b0; /*8*/ /*RR*/
        [FieldOffset(32)] public Byte bSTDate5b1; /*8*/ /*DDD*/
        [FieldOffset(33)] public Byte bSTDate5b2; /*8*/ /*HHHH*/
        [FieldOffset(34)] public Byte gMTDate5b0; /*8*/ /*RR*/
        [FieldOffset(35)] public Byte gMTDate5b1; /*8*/ /*DDD*/
        [FieldOffset(36)] public Byte gMTDate5b2; /*8*/ /*HHHH*/

        /// <summary>
        /// Signed, unlike the bytes around it, so it holds -128 to 127; it is the only sbyte in the
        /// record.
        /// </summary>
        [FieldOffset(37)] public sbyte daylightSavingAdjust; /*8*/

        /// <summary>
        /// From here to offset 63 the record is 16-bit values at even offsets, apart from the two
        /// start-time bytes at 58 and 59.
        /// </summary>
        [FieldOffset(38)] public UInt16 targetPressureState; /*16*/
        [FieldOffset(40)] public UInt16 presentPressureState; /*16*/
        [FieldOffset(42)] public UInt16 timedManualOverridePressure; /*16*/

        [FieldOffset(44)] public UInt16 manualOverrideDuration; /*16*/
        [FieldOffset(46)] public UInt16 manualControlPressure; /*16*/

        [FieldOffset(48)] public UInt16 controlRate; /*16*/
        [FieldOffset(50)] public UInt16 flowAveragingTime; /*16*/
        [FieldOffset(52)] public UInt16 deadband; /*16*/
        [FieldOffset(54)] public UInt16 lowOverridePressuredm; /*16*/
        [FieldOffset(56)] public UInt16 flowFaultTime; /*16*/
        /// <summary>
        /// Hours and minutes take one byte each, so each can hold 0 to 255; this type applies no
        /// narrower range.
        /// </summary>
        [FieldOffset(58)] public Byte manualOverrideStartTimeHours; /*8*/
        [FieldOffset(59)] public Byte manualOverrideStartTimeMinutes; //8*/

        [FieldOffset(60)] public UInt16 offsetOverridePressure; /*16*/
        [FieldOffset(62)] public UInt16 offsetOverrideDuration; /*16*/

        /// <summary>
        /// Bytes 64 to 127 are sixty-four separately named reserved bytes that nothing in this code
        /// gives a meaning. Together they fill the gap that puts the profile-table fields at offset
        /// 128.
        /// </summary>
        [FieldOffset(64)] public byte Reserved6; /*8*/
        [FieldOffset(65)] public byte Reserved7; /*8*/
        [FieldOffset(66)] public byte Reserved8; /*8*/
        [FieldOffset(67)] public byte Reserved9; /*8*/
        [FieldOffset(68)] public byte Reserved10; /*8*/
        [FieldOffset(69)] public byte Reserved11; /*8*/

        [FieldOffset(70)] public byte Reserved12; /*8*/
        [FieldOffset(71)] public byte Reserved13; /*8*/
        [FieldOffset(72)] public byte Reserved14; /*8*/
        [FieldOffset(73)] public byte Reserved15; /*8*/
        [FieldOffset(74)] public byte Reserved16; /*8*/
        [FieldOffset(75)] public byte Reserved17; /*8*/
        [FieldOffset(76)] public byte Reserved18; /*8*/
        [FieldOffset(77)] public byte Reserved19; /*8*/

        [FieldOffset(78)] public byte Reserved20; /*8*/
        [FieldOffset(79)] public byte Reserved21; /*8*/
        [FieldOffset(80)] public byte Reserved22; /*8*/
        [FieldOffset(81)] public byte Reserved23; /*8*/
        [FieldOffset(82)] public byte Reserved24; /*8*/
        [FieldOffset(83)] public byte Reserved25; /*8*/
        [FieldOffset(84)] public byte Reserved26; /*8*/
        [FieldOffset(85)] public byte Reserved27; /*8*/

        [FieldOffset(86)] public byte Reserved28; /*8*/
        [FieldOffset(87)] public byte Reserved29; /*8*/
        [FieldOffset(88)] public byte Reserved30; /*8*/
        [FieldOffset(89)] public byte Reserved31; /*8*/
        [FieldOffset(90)] public byte Reserved32; /*8*/
        [FieldOffset(91)] public byte Reserved33; /*8*/
        [FieldOffset(92)] public byte Reserved34; /*8*/
        [FieldOffset(93)] public byte Reserved35; /*8*/

        [FieldOffset(94)] public byte Reserved36; /*8*/
        [FieldOffset(95)] public byte Reserved37; /*8*/
        [FieldOffset(96)] public byte Reserved38; /*8*/
        [FieldOffset(97)] public byte Reserved39; /*8*/
        [FieldOffset(98)] public byte Reserved40; /*8*/
        [FieldOffset(99)] public byte Reserved41; /*8*/

        [FieldOffset(100)] public byte Reserved42; /*8*/
        [FieldOffset(101)] public byte Reserved43; /*8*/
        [FieldOffset(102)] public byte Reserved44; /*8*/
        [FieldOffset(103)] public byte Reserved45; /*8*/
        [FieldOffset(104)] public byte Reserved46; /*8*/
        [FieldOffset(105)] public byte Reserved47; /*8*/
        [FieldOffset(106)] public byte Reserved48; /*8*/
        [FieldOffset(107)] public byte Reserved49; /*8*/

        [FieldOffset(108)] public byte Reserved50; /*8*/
        [FieldOffset(109)] public byte Reserved51; /*8*/
        [FieldOffset(110)] public byte Reserved52; /*8*/
        [FieldOffset(111)] public byte Reserved53; /*8*/
        [FieldOffset(112)] public byte Reserved54; /*8*/
        [FieldOffset(113)] public byte Reserved55; /*8*/
        [FieldOffset(114)] public byte Reserved56; /*8*/
        [FieldOffset(115)] public byte Reserved57; /*8*/

        [FieldOffset(116)] public byte Reserved58; /*8*/
        [FieldOffset(117)] public byte Reserved59; /*8*/
        [FieldOffset(118)] public byte Reserved60; /*8*/
        [FieldOffset(119)] public byte Reserved61; /*8*/
        [FieldOffset(120)] public byte Reserved62; /*8*/
        [FieldOffset(121)] public byte Reserved63; /*8*/
        [FieldOffset(122)] public byte Reserved64; /*8*/
        [FieldOffset(123)] public byte Reserved65; /*8*/

        [FieldOffset(124)] public byte Reserved66; /*8*/
        [FieldOffset(125)] public byte Reserved67; /*8*/
        [FieldOffset(126)] public byte Reserved68; /*8*/
        [FieldOffset(127)] public byte Reserved69; /*8*/

        /*PROFILE TABLES*/
        [FieldOffset(128)] public byte numberOfControlProfilesprNc; /*8*/
        /// <summary>
        /// Both profile bytes can hold 0 to 255; the struct itself does not tie
        /// activeControlProfile to numberOfControlProfilesprNc.
        /// </summary>
        [FieldOffset(129)] public byte activeControlProfile; /*8*/

    };



}
