/*
 * Describes one 192-byte controller profile block laid out at explicit byte offsets, alongside
 * three small code enums whose values all fit in a byte. The block has a short header: time mode,
 * three start bytes, three end bytes, an enable byte and a control-mode byte. Then comes a time
 * table of sixteen four-byte entries, a flow table of sixteen pairs of flow and pressure-state
 * words, and sixteen comment bytes. Each table is preceded by its own 16-bit active-points field.
 * Many 16-bit fields sit at odd offsets, which the explicit layout permits because each field is
 * placed at exactly the byte it names.
 */
namespace evtaTia
{
    /// <summary>
    /// Values 0 to 6 name single days and 7 to 9 name day groups; they are written in hex but are
    /// plain 0 to 9.
    /// </summary>
    public enum ProfileTimeMode
    {
        Monday = 0x00,
        Tuesday = 0x01,
        Wednesday = 0x02,
        Thursday = 0x03,
        Friday = 0x04,
        Saturday = 0x05,
        Sunday = 0x06,
        Weekdays = 0x07,
        Weekends = 0x08,
        Everyday = 0x09
    }

    /// <summary>
    /// Three period kinds, numbered 0 to 2.
    /// </summary>
    public enum ProfileTimeModePeriodType
    {
        Permanent = 0x00,
        Yearly = 0x01,
        Dates = 0x02
    }

    /// <summary>
    /// Seven control modes, numbered 0 to 6. The semicolon after the enum body is accepted by C#
    /// and has no effect.
    /// </summary>
    public enum PRVControlMode
    {
        NoControl = 0x00,
        ManualControl = 0x01,
        TimeControl = 0x02,	/* Time Based Control*/
        FlowControl = 0x03,	/* Flow Based Control*/
        TimeFlowControl = 0x04,	/* Combined Flow & Time Control*/
        FlowControlTimeOverride = 0x05,	/* Flow control with time override if flow not present*/
        FlowTimeBackup = 0x06	/* Time control with flow backup override*/
    };



    /// <summary>
    /// Size pins the block at 192 bytes, while the last field, comment15, ends at offset 158, so
    /// bytes 159 to 191 have no field.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit, Size = 192)]
    public struct SYBEVANControllerProfileHeaderStruct
    {

        /// <summary>
        /// Holds a raw byte that nothing here ties to ProfileTimeMode, so a cast is needed, and
        /// values above 9 read back as unnamed numbers.
        /// </summary>
        [System.Runtime.InteropServices.FieldOffset(0)] public byte profileTimeMode;
        /// <summary>
        /// Start and end are each three separate bytes rather than one integer, so any value built
        /// from them depends on how the caller combines b0, b1 and b2.
        /// </summary>
        [System.Runtime.InteropServices.FieldOffset(1)] public byte profileStartb0;
        [System.Runtime.InteropServices.FieldOffset(2)] public byte profileStartb1;
        [System.Runtime.InteropServices.FieldOffset(3)] public byte profileStartb2;
        [System.Runtime.InteropServices.FieldOffset(4)] public byte profileEndb0;
        [System.Runtime.InteropServices.FieldOffset(5)] public byte profileEndb1;
        [System.Runtime.InteropServices.FieldOffset(6)] public byte profileEndb2;
        /// <summary>
        /// A plain byte; the type does not restrict it to 0 or 1.
        /// </summary>
        [System.Runtime.InteropServices.FieldOffset(7)] public byte controlEnabled;
        /// <summary>
        /// One byte is wide enough for every PRVControlMode value, 0 to 6, but the field stays a
        /// raw byte and needs a cast.
        /// </summary>
        [System.Runtime.InteropServices.FieldOffset(8)] public byte controlMode;
        /// <summary>
        /// Two-byte reserved field covering offsets 9 and 10, which puts timeTableActivePoints at
        /// the odd offset 11.
        /// </summary>
        [System.Runtime.InteropServices.FieldOffset(9)] public ushort reserved;
        /// <summary>
        /// 16-bit active-points field ahead of the time table; the struct has room for exactly
        /// sixteen entries, offsets 13 to 76.
        /// </summary>
        [System.Runtime.InteropServices.FieldOffset(11)] public ushort timeTableActivePoints;

        /// <summary>
        /// Each time entry is four bytes: two time bytes, then a 16-bit state. Entry n starts at 13
        /// + 4 × (n − 1); for entry 5 that is 13 + 16 = 29, matching timeTableTime5b0, with
        /// timeTableState5 at 31.
        /// </summary>
        [System.Runtime.InteropServices.FieldOffset(13)] public byte timeTableTime1b0;
        [System.Runtime.InteropServices.FieldOffset(14)] public byte timeTableTime1b1;
        /// <summary>
        /// The state word starts at an odd offset and spans bytes 15 and 16, in host byte order
        /// when copied to or from a buffer.
        /// </summary>
        [System.Runtime.InteropServices.FieldOffset(15)] public ushort timeTableState1;
        [System.Runtime.InteropServices.FieldOffset(17)] public byte timeTableTime2b0;
        [System.Runtime.InteropServices.FieldOffset(18)] public byte timeTableTime2b1;
        [System.Runtime.InteropServices.FieldOffset(19)] public ushort timeTableState2;
        [System.Runtime.InteropServices.FieldOffset(21)] public byte timeTableTime3b0;
        [System.Runtime.InteropServices.FieldOffset(22)] public byte timeTableTime3b1;
        [System.Runtime.InteropServices.FieldOffset(23)] public ushort timeTableState3;
        [System.Runtime.InteropServices.FieldOffset(25)] public byte timeTableTime4b0;
        [System.Runtime.InteropServices.FieldOffset(26)] public byte timeTableTime4b1;
        [System.Runtime.InteropServices.FieldOffset(27)] public ushort timeTableState4;
        [System.Runtime.InteropServices.FieldOffset(29)] public byte timeTableTime5b0;
        [System.Runtime.InteropServices.FieldOffset(30)] public byte timeTableTime5b1;
        [System.Runtime.InteropServices.FieldOffset(31)] public ushort timeTableState5;
        [System.Runtime.InteropServices.FieldOffset(33)] public byte timeTableTime6b0;
        [System.Runtime.InteropServices.FieldOffset(34)] public byte timeTableTime6b1;
        [System.Runtime.InteropServices.FieldOffset(35)] public ushort timeTableState6;
        [System.Runtime.InteropServices.FieldOffset(37)] public byte timeTableTime7b0;
        [System.Runtime.InteropServices.FieldOffset(38)] public byte timeTableTime7b1;
        [System.Runtime.InteropServices.FieldOffset(39)] public ushort timeTableState7;
        [System.Runtime.InteropServices.FieldOffset(41)] public byte timeTableTime8b0;
        [System.Runtime.InteropServices.FieldOffset(42)] public byte timeTableTime8b1;
        [System.Runtime.InteropServices.FieldOffset(43)] public ushort timeTableState8;
        [System.Runtime.InteropServices.FieldOffset(45)] public byte timeTableTime9b0;
        [System.Runtime.InteropServices.FieldOffset(46)] public byte timeTableTime9b1;
        [System.Runtime.InteropServices.FieldOffset(47)] public ushort timeTableState9;
        [System.Runtime.InteropServices.FieldOffset(49)] public byte timeTableTime10b0;
        [System.Runtime.InteropServices.FieldOffset(50)] public byte timeTableTime10b1;
        [System.Runtime.InteropServices.FieldOffset(51)] public ushort timeTableState10;
        [System.Runtime.InteropServices.FieldOffset(53)] public byte timeTableTime11b0;
        [System.Runtime.InteropServices.FieldOffset(54)] public byte timeTableTime11b1;
        [System.Runtime.InteropServices.FieldOffset(55)] public ushort timeTableState11;
        [System.Runtime.InteropServices.FieldOffset(57)] public byte timeTableTime12b0;
        [System.Runtime.InteropServices.FieldOffset(58)] public byte timeTableTime12b1;
        [System.Runtime.InteropServices.FieldOffset(59)] public ushort timeTableState12;
        [System.Runtime.InteropServices.FieldOffset(61)] public byte timeTableTime13b0;
        [System.Runtime.InteropServices.FieldOffset(62)] public byte timeTableTime13b1;
        [System.Runtime.InteropServices.FieldOffset(63)] public ushort timeTableState13;
        [System.Runtime.InteropServices.FieldOffset(65)] public byte timeTableTime14b0;
        [System.Runtime.InteropServices.FieldOffset(66)] public byte timeTableTime14b1;
        [System.Runtime.InteropServices.FieldOffset(67)] public ushort timeTableState14;
        [System.Runtime.InteropServices.FieldOffset(69)] public byte timeTableTime15b0;
        [System.Runtime.InteropServices.FieldOffset(70)] public byte timeTableTime15b1;
        [System.Runtime.InteropServices.FieldOffset(71)] public ushort timeTableState15;
        [System.Runtime.InteropServices.FieldOffset(73)] public byte timeTableTime16b0;
        [System.Runtime.InteropServices.FieldOffset(74)] public byte timeTableTime16b1;
        /// <summary>
        /// Last time entry; its state occupies 75 and 76, leaving 77 as the first byte after the
        /// table.
        /// </summary>
        [System.Runtime.InteropServices.FieldOffset(75)] public ushort timeTableState16;
        /// <summary>
        /// 16-bit active-points field for the flow table; the fields after it provide sixteen
        /// pairs.
        /// </summary>
        [System.Runtime.InteropServices.FieldOffset(77)] public ushort flowTableActivePoints;
        /// <summary>
        /// Each flow entry is a flow word followed by a pressure-state word, four bytes per pair.
        /// Pair n's flow sits at 79 + 4 × (n − 1); for pair 16 that is 79 + 60 = 139, with its
        /// pressure state at 141.
        /// </summary>
        [System.Runtime.InteropServices.FieldOffset(79)] public ushort flowTableFlow1;
        [System.Runtime.InteropServices.FieldOffset(81)] public ushort flowTablePressureState1;
        [System.Runtime.InteropServices.FieldOffset(83)] public ushort flowTableFlow2;
        [System.Runtime.InteropServices.FieldOffset(85)] public ushort flowTablePressureState2;
        [System.Runtime.InteropServices.FieldOffset(87)] public ushort flowTableFlow3;
        [System.Runtime.InteropServices.FieldOffset(89)] public ushort flowTablePressureState3;
        [System.Runtime.InteropServices.FieldOffset(91)] public ushort flowTableFlow4;
        [System.Runtime.InteropServices.FieldOffset(93)] public ushort flowTablePressureState4;
        [System.Runtime.InteropServices.FieldOffset(95)] public ushort flowTableFlow5;
        [System.Runtime.InteropServices.FieldOffset(97)] public ushort flowTablePressureState5;
        [System.Runtime.InteropServices.FieldOffset(99)] public ushort flowTableFlow6;
        [System.Runtime.InteropServices.FieldOffset(101)] public ushort flowTablePressureState6;
        [System.Runtime.InteropServices.FieldOffset(103)] public ushort flowTableFlow7;
        [System.Runtime.InteropServices.FieldOffset(105)] public ushort flowTablePressureState7;
        [System.Runtime.InteropServices.FieldOffset(107)] public ushort flowTableFlow8;
        [System.Runtime.InteropServices.FieldOffset(109)] public ushort flowTablePressureState8;
        [System.Runtime.InteropServices.FieldOffset(111)] public ushort flowTableFlow9;
        [System.Runtime.InteropServices.FieldOffset(113)] public ushort flowTablePressureState9;
        [System.Runtime.InteropServices.FieldOffset(115)] public ushort flowTableFlow10;
        [System.Runtime.InteropServices.FieldOffset(117)] public ushort flowTablePressureState10;
        [System.Runtime.InteropServices.FieldOffset(119)] public ushort flowTableFlow11;
        [System.Runtime.InteropServices.FieldOffset(121)] public ushort flowTablePressureState11;
        [System.Runtime.InteropServices.FieldOffset(123)] public ushort flowTableFlow12;
        [System.Runtime.InteropServices.FieldOffset(125)] public ushort flowTablePressureState12;
        [System.Runtime.InteropServices.FieldOffset(127)] public ushort flowTableFlow13;
        [System.Runtime.InteropServices.FieldOffset(129)] public ushort flowTablePressureState13;
        [System.Runtime.InteropServices.FieldOffset(131)] public ushort flowTableFlow14;
        [System.Runtime.InteropServices.FieldOffset(133)] public ushort flowTablePressureState14;
        [System.Runtime.InteropServices.FieldOffset(135)] public ushort flowTableFlow15;
        [System.Runtime.InteropServices.FieldOffset(137)] public ushort flowTablePressureState15;
        [System.Runtime.InteropServices.FieldOffset(139)] public ushort flowTableFlow16;
        /// <summary>
        /// The flow table ends at offset 142, so the comment bytes start directly at 143.
        /// </summary>
        [System.Runtime.InteropServices.FieldOffset(141)] public ushort flowTablePressureState16;
        /// <summary>
        /// Sixteen comment bytes at offsets 143 to 158, each a separate field, so text goes in and
        /// out one byte at a time. No terminator or text encoding is set by this type.
        /// </summary>
        [System.Runtime.InteropServices.FieldOffset(143)] public byte comment0;
        [System.Runtime.InteropServices.FieldOffset(144)] public byte comment1;
        [System.Runtime.InteropServices.FieldOffset(145)] public byte comment2;
        [System.Runtime.InteropServices.FieldOffset(146)] public byte comment3;
        [System.Runtime.InteropServices.FieldOffset(147)] public byte comment4;
        [System.Runtime.InteropServices.FieldOffset(148)] public byte comment5;
        [System.Runtime.InteropServices.FieldOffset(149)] public byte comment6;
        [System.Runtime.InteropServices.FieldOffset(150)] public byte comment7;
        [System.Runtime.InteropServices.FieldOffset(151)] public byte comment8;
        [System.Runtime.InteropServices.FieldOffset(152)] public byte comment9;
        [System.Runtime.InteropServices.FieldOffset(153)] public byte comment10;
        [System.Runtime.InteropServices.FieldOffset(154)] public byte comment11;
        [System.Runtime.InteropServices.FieldOffset(155)] public byte comment12;
        [System.Runtime.InteropServices.FieldOffset(156)] public byte comment13;
        [System.Runtime.InteropServices.FieldOffset(157)] public byte comment14;
        /// <summary>
        /// Final declared byte, at offset 158; the rest of the 192 bytes follows with no field.
        /// </summary>
        [System.Runtime.InteropServices.FieldOffset(158)] public byte comment15;


    }

}
