/*
 * Defines two fixed-size binary header layouts: a 256-byte file data header and a 128-byte
 * hardware channel header. Every field is pinned to an explicit byte offset. In both structs the
 * offsets cover each byte from zero to the declared size with no gaps or overlaps, so a raw header
 * block and the struct map onto each other byte for byte. The structs only hold values: they have
 * no methods and do no conversion, range checking or byte-order handling.
 */
using System;
using System.Runtime.InteropServices;


namespace valbeLia
{
    /// <summary>
    /// A 256-byte header whose fields sit at fixed offsets with no alignment padding, so several
    /// multi-byte fields start off their natural boundary, for example phaseLevel at 34 and
    /// totalCount at 92. Every field is a primitive value type, so the struct holds no references,
    /// and assigning it copies all 256 bytes. When the struct is laid over raw bytes, its
    /// multi-byte fields take the host's byte order, so a block stored in the other order would
    /// give those fields with their bytes reversed.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 256)]
    public struct GCRLoggerFileDataHeaderStruct
    {
        [FieldOffset(0)]
        public UInt16 headerType;    // E103 for GCRLogger II fileData types
        [FieldOffset(2)]
        public UInt16 headerRevision; // Revision of this header

        /// <summary>
        /// fileNumber and hardwareChannelNumber are single bytes, so each is limited to 0 to 255.
        /// </summary>
        [FieldOffset(4)]
        public byte fileNumber;
        [FieldOffset(5)]
        public byte hardwareChannelNumber;

        /// <summary>
        /// The start time is kept as six separate bytes at offsets 6 to 11 rather than as one
        /// integer, so host byte order does not apply to it and code that needs the time must
        /// combine startTimeb0 to startTimeb5 itself. stopTime (12 to 17), realTime (18 to 23) and
        /// lastDataTime (86 to 91) use the same six-byte form.
        /// </summary>
        [FieldOffset(6)]
        public byte startTimeb0;
        [FieldOffset(7)]
        public byte startTimeb1;
        [FieldOffset(8)]
        public byte startTimeb2;
        [FieldOffset(9)]
        public byte startTimeb3;
        [FieldOffset(10)]
        public byte startTimeb4;
        [FieldOffset(11)]
        public byte startTimeb5;

        [FieldOffset(12)]
        public byte stopTimeb0;
        [FieldOffset(13)]
        public byte stopTimeb1;
        [FieldOffset(14)]
        public byte stopTimeb2;
        [FieldOffset(15)]
        public byte stopTimeb3;
        [FieldOffset(16)]
        public byte stopTimeb4;
        [FieldOffset(17)]
        public byte stopTimeb5;

        [FieldOffset(18)]
        public byte realTimeb0;
        [FieldOffset(19)]
        public byte realTimeb1;
        [FieldOffset(20)]
        public byte realTimeb2;
        [FieldOffset(21)]
        public byte realTimeb3;
        [FieldOffset(22)]
        public byte realTimeb4;
        [FieldOffset(23)]
        public byte realTimeb5;

        /// <summary>
        /// Offsets 24 to 31 hold eight one-byte mode and flag fields, two of them reserved, which
        /// brings the next two-byte field back onto an even offset at 32.
        /// </summary>
        [FieldOffset(24)]
        public byte fileType;
        [FieldOffset(25)]
        public byte reserved1;
        [FieldOffset(26)]
        public byte cyclic;
        [FieldOffset(27)]
        public byte sampleMode;
        [FieldOffset(28)]
        public byte loggingMode; // Auto or manual
        [FieldOffset(29)]
        public byte dataFormat;
        [FieldOffset(30)]
        public byte reserved2;
        [FieldOffset(31)]
        public byte phaseMode;

        [FieldOffset(32)]
        public UInt16 phaseUnits;

        /// <summary>
        /// phaseLevel and phaseHysteresis are four-byte values at 34 and 38, which are not
        /// multiples of four; explicit layout allows this, and bytes 34 to 41 must stay contiguous
        /// for every later field to keep its offset.
        /// </summary>
        [FieldOffset(34)]
        public UInt32 phaseLevel;

        [FieldOffset(38)]
        public UInt32 phaseHysteresis;

        /// <summary>
        /// The phase window start and end are each kept as two separate bytes (42 to 43 and 44 to
        /// 45) rather than as UInt16 values, so host byte order does not affect them.
        /// </summary>
        [FieldOffset(42)]
        public byte phaseWindowStartTime0;
        [FieldOffset(43)]
        public byte phaseWindowStartTime1;
        [FieldOffset(44)]
        public byte phaseWindowEndTime0;
        [FieldOffset(45)]
        public byte phaseWindowEndTime1;

        [FieldOffset(46)]
        public byte reserved3;
        [FieldOffset(47)]
        public byte reserved4;

        [FieldOffset(48)]
        public UInt16 hardwareChannelType;

        [FieldOffset(50)]
        public UInt16 recordingStatus;

        /// <summary>
        /// Two X/Y pairs follow: loggerCal at 52 to 55 and sampleCal at 56 to 59, each part an
        /// unsigned 16-bit value from 0 to 65535.
        /// </summary>
        [FieldOffset(52)]
        public UInt16 loggerCalX;
        [FieldOffset(54)]
        public UInt16 loggerCalY;

        [FieldOffset(56)]
        public UInt16 sampleCalX;
        [FieldOffset(58)]
        public UInt16 sampleCalY;
        
        /// <summary>
        /// Four unsigned 32-bit address fields run from 60 to 75, so each can hold up to
        /// 4294967295.
        /// </summary>
        [FieldOffset(60)]
        public UInt32 memoryFirstAddress;
        [FieldOffset(64)]
        public UInt32 memoryLastAddress;

        [FieldOffset(68)]
        public UInt32 dataStartAddress;
        [FieldOffset(72)]
        public UInt32 dataPointerAddress;

        /// <summary>
        /// memoryLoops at 76 is only two bytes wide, which puts lastSampledData at 78 and
        /// lastLoggedData at 82, two more four-byte values that are not on a four-byte boundary.
        /// </summary>
        [FieldOffset(76)]
        public UInt16 memoryLoops;

        [FieldOffset(78)]
        public UInt32 lastSampledData;
        [FieldOffset(82)]
        public UInt32 lastLoggedData;

        [FieldOffset(86)]
        public byte lastDataTimeb0;
        [FieldOffset(87)]
        public byte lastDataTimeb1;
        [FieldOffset(88)]
        public byte lastDataTimeb2;
        [FieldOffset(89)]
        public byte lastDataTimeb3;
        [FieldOffset(90)]
        public byte lastDataTimeb4;
        [FieldOffset(91)]
        public byte lastDataTimeb5;

        /// <summary>
        /// totalCount is an eight-byte unsigned value spanning 92 to 99, the only 64-bit field in
        /// this header.
        /// </summary>
        [FieldOffset(92)]
        public UInt64 totalCount;

        [FieldOffset(100)]
        public byte sampleRate;
        [FieldOffset(101)]
        public byte sampleRateMode;
        [FieldOffset(102)]
        public byte loggingRate;
        [FieldOffset(103)]
        public byte loggingRateMode;
        /// <summary>
        /// The rate-of-change value and both thresholds are signed Int16 (range -32768 to 32767),
        /// while transientRecordingDuration is unsigned. The same two bytes, 0xFF 0xFF, therefore
        /// read as -1 in a threshold but as 65535 in the duration.
        /// </summary>
        [FieldOffset(104)]
        public Int16 transientRoc;
        [FieldOffset(106)]
        public Int16 transientThreshold1;
        [FieldOffset(108)]
        public Int16 transientThreshold2;
        [FieldOffset(110)]
        public UInt16 transientRecordingDuration;
        /// <summary>
        /// Reserved bytes 112 to 127 make the named fields end exactly at the halfway point of the
        /// 256-byte header.
        /// </summary>
        [FieldOffset(112)]
        public byte reserved5;
        [FieldOffset(113)]
        public byte reserved6;
        [FieldOffset(114)]
        public byte reserved7;
        [FieldOffset(115)]
        public byte reserved8;
        [FieldOffset(116)]
        public byte reserved9;
        [FieldOffset(117)]
        public byte reserved10;
        [FieldOffset(118)]
        public byte reserved11;
        [FieldOffset(119)]
        public byte reserved12;
        [FieldOffset(120)]
        public byte reserved13;
        [FieldOffset(121)]
        public byte reserved14;
        [FieldOffset(122)]
        public byte reserved15;
        [FieldOffset(123)]
        public byte reserved16;
        [FieldOffset(124)]
        public byte reserved17;
        [FieldOffset(125)]
        public byte reserved18;
        [FieldOffset(126)]
        public byte reserved19;
        [FieldOffset(127)]
        public byte reserved20;

        /// <summary>
        /// The scratch pad fills offsets 128 to 255 as 128 separate bytes, so scratchPadN sits at
        /// offset 128 + N; for example, scratchPad100 is at 228. scratchPad127 ends at byte 256,
        /// which matches Size. No byte of the 256 is unassigned, so a new field has to take the
        /// place of scratch pad or reserved bytes.
        /// </summary>
        [FieldOffset(128)]
        public byte scratchPad0;
        [FieldOffset(129)]
        public byte scratchPad1;
        [FieldOffset(130)]
        public byte scratchPad2;
        [FieldOffset(131)]
        public byte scratchPad3;
        [FieldOffset(132)]
        public byte scratchPad4;
        [FieldOffset(133)]
        public byte scratchPad5;
        [FieldOffset(134)]
        public byte scratchPad6;
        [FieldOffset(135)]
        public byte scratchPad7;
        [FieldOffset(136)]
        public byte scratchPad8;
        [FieldOffset(137)]
        public byte scratchPad9;
        [FieldOffset(138)]
        public byte scratchPad10;
        [FieldOffset(139)]
        public byte scratchPad11;
        [FieldOffset(140)]
        public byte scratchPad12;
        [FieldOffset(141)]
        public byte scratchPad13;
        [FieldOffset(142)]
        public byte scratchPad14;
        [FieldOffset(143)]
        public byte scratchPad15;
        [FieldOffset(144)]
        public byte scratchPad16;
        [FieldOffset(145)]
        public byte scratchPad17;
        [FieldOffset(146)]
        public byte scratchPad18;
        [FieldOffset(147)]
        public byte scratchPad19;
        [FieldOffset(148)]
        public byte scratchPad20;
        [FieldOffset(149)]
        public byte scratchPad21;
        [FieldOffset(150)]
        public byte scratchPad22;
        [FieldOffset(151)]
        public byte scratchPad23;
        [FieldOffset(152)]
        public byte scratchPad24;
        [FieldOffset(153)]
        public byte scratchPad25;
        [FieldOffset(154)]
        public byte scratchPad26;
        [FieldOffset(155)]
        public byte scratchPad27;
        [FieldOffset(156)]
        public byte scratchPad28;
        [FieldOffset(157)]
        public byte scratchPad29;
        [FieldOffset(158)]
        public byte scratchPad30;
        [FieldOffset(159)]
        public byte scratchPad31;
        [FieldOffset(160)]
        public byte scratchPad32;
        [FieldOffset(161)]
        public byte scratchPad33;
        [FieldOffset(162)]
        public byte scratchPad34;
        [FieldOffset(163)]
        public byte scratchPad35;
        [FieldOffset(164)]
        public byte scratchPad36;
        [FieldOffset(165)]
        public byte scratchPad37;
        [FieldOffset(166)]
        public byte scratchPad38;
        [FieldOffset(167)]
        public byte scratchPad39;
        [FieldOffset(168)]
        public byte scratchPad40;
        [FieldOffset(169)]
        public byte scratchPad41;
        [FieldOffset(170)]
        public byte scratchPad42;
        [FieldOffset(171)]
        public byte scratchPad43;
        [FieldOffset(172)]
        public byte scratchPad44;
        [FieldOffset(173)]
        public byte scratchPad45;
        [FieldOffset(174)]
        public byte scratchPad46;
        [FieldOffset(175)]
        public byte scratchPad47;
        [FieldOffset(176)]
        public byte scratchPad48;
        [FieldOffset(177)]
        public byte scratchPad49;
        [FieldOffset(178)]
        public byte scratchPad50;
        [FieldOffset(179)]
        public byte scratchPad51;
        [FieldOffset(180)]
        public byte scratchPad52;
        [FieldOffset(181)]
        public byte scratchPad53;
        [FieldOffset(182)]
        public byte scratchPad54;
        [FieldOffset(183)]
        public byte scratchPad55;
        [FieldOffset(184)]
        public byte scratchPad56;
        [FieldOffset(185)]
        public byte scratchPad57;
        [FieldOffset(186)]
        public byte scratchPad58;
        [FieldOffset(187)]
        public byte scratchPad59;
        [FieldOffset(188)]
        public byte scratchPad60;
        [FieldOffset(189)]
        public byte scratchPad61;
        [FieldOffset(190)]
        public byte scratchPad62;
        [FieldOffset(191)]
        public byte scratchPad63;
        [FieldOffset(192)]
        public byte scratchPad64;
        [FieldOffset(193)]
        public byte scratchPad65;
        [FieldOffset(194)]
        public byte scratchPad66;
        [FieldOffset(195)]
        public byte scratchPad67;
        [FieldOffset(196)]
        public byte scratchPad68;
        [FieldOffset(197)]
        public byte scratchPad69;
        [FieldOffset(198)]
        public byte scratchPad70;
        [FieldOffset(199)]
        public byte scratchPad71;
        [FieldOffset(200)]
        public byte scratchPad72;
        [FieldOffset(201)]
        public byte scratchPad73;
        [FieldOffset(202)]
        public byte scratchPad74;
        [FieldOffset(203)]
        public byte scratchPad75;
        [FieldOffset(204)]
        public byte scratchPad76;
        [FieldOffset(205)]
        public byte scratchPad77;
        [FieldOffset(206)]
        public byte scratchPad78;
        [FieldOffset(207)]
        public byte scratchPad79;
        [FieldOffset(208)]
        public byte scratchPad80;
        [FieldOffset(209)]
        public byte scratchPad81;
        [FieldOffset(210)]
        public byte scratchPad82;
        [FieldOffset(211)]
        public byte scratchPad83;
        [FieldOffset(212)]
        public byte scratchPad84;
        [FieldOffset(213)]
        public byte scratchPad85;
        [FieldOffset(214)]
        public byte scratchPad86;
        [FieldOffset(215)]
        public byte scratchPad87;
        [FieldOffset(216)]
        public byte scratchPad88;
        [FieldOffset(217)]
        public byte scratchPad89;
        [FieldOffset(218)]
        public byte scratchPad90;
        [FieldOffset(219)]
        public byte scratchPad91;
        [FieldOffset(220)]
        public byte scratchPad92;
        [FieldOffset(221)]
        public byte scratchPad93;
        [FieldOffset(222)]
        public byte scratchPad94;
        [FieldOffset(223)]
        public byte scratchPad95;
        [FieldOffset(224)]
        public byte scratchPad96;
        [FieldOffset(225)]
        public byte scratchPad97;
        [FieldOffset(226)]
        public byte scratchPad98;
        [FieldOffset(227)]
        public byte scratchPad99;
        [FieldOffset(228)]
        public byte scratchPad100;
        [FieldOffset(229)]
        public byte scratchPad101;
        [FieldOffset(230)]
        public byte scratchPad102;
        [FieldOffset(231)]
        public byte scratchPad103;
        [FieldOffset(232)]
        public byte scratchPad104;
        [FieldOffset(233)]
        public byte scratchPad105;
        [FieldOffset(234)]
        public byte scratchPad106;
        [FieldOffset(235)]
        public byte scratchPad107;
        [FieldOffset(236)]
        public byte scratchPad108;
        [FieldOffset(237)]
        public byte scratchPad109;
        [FieldOffset(238)]
        public byte scratchPad110;
        [FieldOffset(239)]
        public byte scratchPad111;
        [FieldOffset(240)]
        public byte scratchPad112;
        [FieldOffset(241)]
        public byte scratchPad113;
        [FieldOffset(242)]
        public byte scratchPad114;
        [FieldOffset(243)]
        public byte scratchPad115;
        [FieldOffset(244)]
        public byte scratchPad116;
        [FieldOffset(245)]
        public byte scratchPad117;
        [FieldOffset(246)]
        public byte scratchPad118;
        [FieldOffset(247)]
        public byte scratchPad119;
        [FieldOffset(248)]
        public byte scratchPad120;
        [FieldOffset(249)]
        public byte scratchPad121;
        [FieldOffset(250)]
        public byte scratchPad122;
        [FieldOffset(251)]
        public byte scratchPad123;
        [FieldOffset(252)]
        public byte scratchPad124;
        [FieldOffset(253)]
        public byte scratchPad125;
        [FieldOffset(254)]
        public byte scratchPad126;
        [FieldOffset(255)]
        public byte scratchPad127;
    }

    /// <summary>
    /// A 128-byte per-channel header with the same explicit, padding-free layout as the file
    /// header, covering offsets 0 to 127 exactly. The first 64 bytes hold scaling values, a
    /// five-point calibration table and a calibration date. The second 64 bytes hold the last
    /// reading, pulse counts and a meter reading time, then reserved bytes and sensorType. Signed
    /// and unsigned fields are mixed, so the same bytes decode differently depending on which field
    /// they fall in.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 128)]
    public struct GCRLoggerHardwareChannelHeaderStruct
    {
        [FieldOffset(0)]
        // Set by chips it tells what kind of sensor is attached to the chip
        // See definitions on GCRLogger.h
        public UInt16 channelType;

        /// <summary>
        /// unitsPerPulse, X and Y are unsigned 32-bit values at 2, 6 and 10, none of them on a
        /// four-byte boundary. offset at 14 is the one signed 32-bit field among them, so it can
        /// hold values below zero.
        /// </summary>
        [FieldOffset(2)]
        public UInt32 unitsPerPulse; // ADC value of the Smart card connector. 

        [FieldOffset(6)]
        public UInt32 X;

        [FieldOffset(10)]
        public UInt32 Y;

        [FieldOffset(14)]
        public Int32 offset;

        /// <summary>
        /// units at 18 is two bytes, which places the signed high and low values at 20 and 24.
        /// </summary>
        [FieldOffset(18)]
        public UInt16 units;

        [FieldOffset(20)]
        public Int32 mAmVEngUnitsValueHigh;

        [FieldOffset(24)]
        public Int32 mAmVEngUnitsValueLow;

        /// <summary>
        /// mAmVEngUnits at 28 is a two-byte value. The later mAmVLow and mAmVHigh at 84 and 88 are
        /// separate fields of the same width as the high and low values here; they use the int
        /// keyword, which is the same type as Int32.
        /// </summary>
        [FieldOffset(28)]
        public UInt16 mAmVEngUnits;

        /// <summary>
        /// prePowerTime is one byte (0 to 255), and the reserved byte at 31 brings the calibration
        /// fields onto an even offset at 32.
        /// </summary>
        [FieldOffset(30)]
        public byte prePowerTime;
        [FieldOffset(31)]
        public byte reserved;

        /// <summary>
        /// The point count, FSD and shift value are unsigned 16-bit values at 32, 34 and 36.
        /// decimalPoints at 38 and notUsed at 39 are single bytes that keep the table starting at
        /// 40.
        /// </summary>
        [FieldOffset(32)]
        public UInt16 analogueCalibrationPointCount;

        [FieldOffset(34)]
        public UInt16 analogueCalibrationFSD;

        [FieldOffset(36)]
        public UInt16 analogueCalibrationShiftValue;

        [FieldOffset(38)]
        public byte decimalPoints;

        [FieldOffset(39)]
        public byte notUsed;

        /// <summary>
        /// The calibration table stores the five X values as one run and the five Y values as a
        /// second run, not as interleaved pairs. Xi is at 40 + 2i and Yi is at 50 + 2i, so X3 is at
        /// 46 and its partner Y3 is at 56. Code that walks the table by index has to use both base
        /// offsets.
        /// </summary>
        [FieldOffset(40)]
        public UInt16 analogueCalibrationX0;

        [FieldOffset(42)]
        public UInt16 analogueCalibrationX1;

        [FieldOffset(44)]
        public UInt16 analogueCalibrationX2;

        [FieldOffset(46)]
        public UInt16 analogueCalibrationX3;

        [FieldOffset(48)]
        public UInt16 analogueCalibrationX4;

        [FieldOffset(50)]
        public UInt16 analogueCalibrationY0;

        [FieldOffset(52)]
        public UInt16 analogueCalibrationY1;

        [FieldOffset(54)]
        public UInt16 analogueCalibrationY2;

        [FieldOffset(56)]
        public UInt16 analogueCalibrationY3;

        [FieldOffset(58)]
        public UInt16 analogueCalibrationY4;

        /// <summary>
        /// The calibration date is three single bytes at 60 to 62, so each part is limited to 0 to
        /// 255. The year part has only one byte, and reserved4 at 63 completes the first 64 bytes.
        /// </summary>
        [FieldOffset(60)]
        public byte calibrationDateDD;
        [FieldOffset(61)]
        public byte calibrationDateMM;
        [FieldOffset(62)]
        public byte calibrationDateYY;

        [FieldOffset(63)]
        public byte reserved4;

        #region should be start from 64 offset for 128 bytes of the structure

        /// <summary>
        /// lastReading is a signed 16-bit value at 64, the first field of the second 64-byte half.
        /// It is followed by the signed 32-bit totalFlowPulsesFromStart at 66 to 69.
        /// </summary>
        [FieldOffset(64)]
        // Scaled Last reading
        public Int16 lastReading;

        // This found under 3255 with firmware 888Nov2012 correctly
        [FieldOffset(66)]
        public Int32 totalFlowPulsesFromStart;

        /// <summary>
        /// meterReadingPulses is a signed 64-bit value spanning 70 to 77. It is followed by a
        /// six-byte time at 78 to 83 in the same separate-byte form as the times in the file
        /// header.
        /// </summary>
        [FieldOffset(70)]
        public Int64 meterReadingPulses;
        [FieldOffset(78)]
        public byte meterReadingTimeb0;
        [FieldOffset(79)]
        public byte meterReadingTimeb1;
        [FieldOffset(80)]
        public byte meterReadingTimeb2;
        [FieldOffset(81)]
        public byte meterReadingTimeb3;
        [FieldOffset(82)]
        public byte meterReadingTimeb4;
        [FieldOffset(83)]
        public byte meterReadingTimeb5;

        /// <summary>
        /// mAmVLow and mAmVHigh occupy 84 to 91 and, like the high and low values at 20 and 24, are
        /// signed.
        /// </summary>
        [FieldOffset(84)]
        public int mAmVLow;

        [FieldOffset(88)]
        public int mAmVHigh;

        /// <summary>
        /// Reserved bytes 92 to 125 are individual one-byte fields, so any of them can be renamed
        /// or retyped without moving the fields around them, as long as a wider type only takes
        /// over neighbouring reserved bytes.
        /// </summary>
        [FieldOffset(92)]
        public byte reserved13;

        [FieldOffset(93)]
        public byte reserved14;

        [FieldOffset(94)]
        public byte reserved15;

        [FieldOffset(95)]
        public byte reserved16;

        [FieldOffset(96)]
        public byte reserved17;

        [FieldOffset(97)]
        public byte reserved18;

        [FieldOffset(98)]
        public byte reserved19;

        [FieldOffset(99)]
        public byte reserved20;

        [FieldOffset(100)]
        public byte reserved21;

        [FieldOffset(101)]
        public byte reserved22;

        [FieldOffset(102)]
        public byte reserved23;

        [FieldOffset(103)]
        public byte reserved24;

        [FieldOffset(104)]
        public byte reserved25;

        [FieldOffset(105)]
        public byte reserved26;

        [FieldOffset(106)]
        public byte reserved27;

        [FieldOffset(107)]
        public byte reserved28;

        [FieldOffset(108)]
        public byte reserved29;

        [FieldOffset(109)]
        public byte reserved30;

        [FieldOffset(110)]
        public byte reserved31;

        [FieldOffset(111)]
        public byte reserved32;

        [FieldOffset(112)]
        public byte reserved33;

        [FieldOffset(113)]
        public byte reserved34;

        [FieldOffset(114)]
        public byte reserved35;

        [FieldOffset(115)]
        public byte reserved36;

        [FieldOffset(116)]
        public byte reserved37;

        [FieldOffset(117)]
        public byte reserved38;

        [FieldOffset(118)]
        public byte reserved39;

        [FieldOffset(119)]
        public byte reserved40;

        [FieldOffset(120)]
        public byte reserved41;

        [FieldOffset(121)]
        public byte reserved42;

        [FieldOffset(122)]
        public byte reserved43;

        [FieldOffset(123)]
        public byte reserved44;

        [FieldOffset(124)]
        public byte reserved45;

        [FieldOffset(125)]
        public byte reserved46;

        /// <summary>
        /// sensorType sits at 126, and reserved47 at 127 is the final byte, so the fields end at
        /// 128 as the declared Size requires.
        /// </summary>
        [FieldOffset(126)]
        public byte sensorType;

        [FieldOffset(127)]
        public byte reserved47;

        #endregion
    }

}
