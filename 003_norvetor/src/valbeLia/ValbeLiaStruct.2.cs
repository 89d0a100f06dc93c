/*
 * Maps one fixed 512-byte binary record onto named fields, each pinned to an explicit byte offset,
 * so a block of raw bytes and this struct share one layout. The record runs from two 16-bit values
 * at the start, through long runs of single-byte fields that form fixed-width byte areas, to modem
 * settings near the end. The type has no methods and holds no shared state; it only fixes where
 * each value sits. Any change to an offset, a field type or the declared size changes the binary
 * format itself, so offsets must stay in step with the data being read or written.
 */
using System;
using System.Xml.Serialization;
using valbeLia;
using System.Runtime.InteropServices;


/* Binary file talvovik definition.*/

namespace valbeLia
{
    /// <summary>
    /// LayoutKind.Explicit means the runtime uses only the FieldOffset values below, not
    /// declaration order, to place fields, and Size = 512 fixes the total so Marshal.SizeOf reports
    /// 512. The last field, modemBaudRate, ends at byte 424 (offset 422 plus 2), so bytes 424 to
    /// 511 belong to no named field but are still part of the struct's size. Every member is a
    /// primitive value type with no references, so default(ValbeLiaStruct) is 512 zero bytes, and
    /// no two fields share an offset, so none overwrite each other.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 512)]
    public struct ValbeLiaStruct
    {
        /// <summary>
        /// A 16-bit value occupying bytes 0 and 1. If the struct is filled by copying raw bytes
        /// over it, this and every other multi-byte field takes the host's byte order, so on a
        /// little-endian machine the bytes 0x01 0x00 read as 1 and not as 256.
        /// </summary>
        [FieldOffset(0)]
        public UInt16 headerType;
        /// <summary>
        /// A 16-bit value at bytes 2 and 3, directly after headerType with no gap, so the two
        /// together fill the first four bytes before the loggerID run begins.
        /// </summary>
        [FieldOffset(2)]
        public UInt16 headerRevision;
        /// <summary>
        /// The 64 single-byte fields loggerID0 to loggerID63 form one contiguous area, with
        /// loggerIDn at offset 4 + n; for example loggerID10 sits at 14 and loggerID63 at 67.
        /// Because they are separate fields rather than an array, code that treats them as a
        /// sequence has to name each one or read the 64 bytes starting at offset 4 as a block.
        /// </summary>
        [FieldOffset(4)]
        public byte loggerID0;
        [FieldOffset(5)]
        public byte loggerID1;
        [FieldOffset(6)]
        public byte loggerID2;
        [FieldOffset(7)]
        public byte loggerID3;
        [FieldOffset(8)]
        public byte loggerID4;
        [FieldOffset(9)]
        public byte loggerID5;
        [FieldOffset(10)]
        public byte loggerID6;
        [FieldOffset(11)]
        public byte loggerID7;
        [FieldOffset(12)]
        public byte loggerID8;
        [FieldOffset(13)]
        public byte loggerID9;
        [FieldOffset(14)]
        public byte loggerID10;
        [FieldOffset(15)]
        public byte loggerID11;
        [FieldOffset(16)]
        public byte loggerID12;
        [FieldOffset(17)]
        public byte loggerID13;
        [FieldOffset(18)]
        public byte loggerID14;
        [FieldOffset(19)]
        public byte loggerID15;
        [FieldOffset(20)]
        public byte loggerID16;
        [FieldOffset(21)]
        public byte loggerID17;
        [FieldOffset(22)]
        public byte loggerID18;
        [FieldOffset(23)]
        public byte loggerID19;
        [FieldOffset(24)]
        public byte loggerID20;
        [FieldOffset(25)]
        public byte loggerID21;
        [FieldOffset(26)]
        public byte loggerID22;
        [FieldOffset(27)]
        public byte loggerID23;
        [FieldOffset(28)]
        public byte loggerID24;
        [FieldOffset(29)]
        public byte loggerID25;
        [FieldOffset(30)]
        public byte loggerID26;
        [FieldOffset(31)]
        public byte loggerID27;
        [FieldOffset(32)]
        public byte loggerID28;
        [FieldOffset(33)]
        public byte loggerID29;
        [FieldOffset(34)]
        public byte loggerID30;
        [FieldOffset(35)]
        public byte loggerID31;
        [FieldOffset(36)]
        public byte loggerID32;
        [FieldOffset(37)]
        public byte loggerID33;
        [FieldOffset(38)]
        public byte loggerID34;
        [FieldOffset(39)]
        public byte loggerID35;
        [FieldOffset(40)]
        public byte loggerID36;
        [FieldOffset(41)]
        public byte loggerID37;
        [FieldOffset(42)]
        public byte loggerID38;
        [FieldOffset(43)]
        public byte loggerID39;
        [FieldOffset(44)]
        public byte loggerID40;
        [FieldOffset(45)]
        public byte loggerID41;
        [FieldOffset(46)]
        public byte loggerID42;
        [FieldOffset(47)]
        public byte loggerID43;
        [FieldOffset(48)]
        public byte loggerID44;
        [FieldOffset(49)]
        public byte loggerID45;
        [FieldOffset(50)]
        public byte loggerID46;
        [FieldOffset(51)]
        public byte loggerID47;
        [FieldOffset(52)]
        public byte loggerID48;
        [FieldOffset(53)]
        public byte loggerID49;
        [FieldOffset(54)]
        public byte loggerID50;
        [FieldOffset(55)]
        public byte loggerID51;
        [FieldOffset(56)]
        public byte loggerID52;
        [FieldOffset(57)]
        public byte loggerID53;
        [FieldOffset(58)]
        public byte loggerID54;
        [FieldOffset(59)]
        public byte loggerID55;
        [FieldOffset(60)]
        public byte loggerID56;
        [FieldOffset(61)]
        public byte loggerID57;
        [FieldOffset(62)]
        public byte loggerID58;
        [FieldOffset(63)]
        public byte loggerID59;
        [FieldOffset(64)]
        public byte loggerID60;
        [FieldOffset(65)]
        public byte loggerID61;
        [FieldOffset(66)]
        public byte loggerID62;
        [FieldOffset(67)]
        public byte loggerID63;
        /// <summary>
        /// Sits at 68 and 69, right after loggerID63 at 67. As an unsigned 16-bit field it holds 0
        /// to 65535; a value above that cannot be stored here.
        /// </summary>
        [FieldOffset(68)]
        public UInt16 loggerSerial;
        /// <summary>
        /// Three single bytes at 70, 71 and 72 are grouped under the loggerDOM name with suffixes
        /// 0x, 1x and 2x. The code gives them no further structure, so how the three combine is
        /// decided by whatever reads or writes them.
        /// </summary>
        [FieldOffset(70)]
        public byte loggerDOM0x; // backup date of manufacture in use
        [FieldOffset(71)]
        public byte loggerDOM1x;
        [FieldOffset(72)]
        public byte loggerDOM2x;
        /// <summary>
        /// The existing note puts the signal value in bits 0 to 4 and a flag in bit 5. Under that
        /// split, csq &amp; 0x1F extracts the value and (csq &amp; 0x20) != 0 tests the flag; for
        /// example the byte 0x25 (37) gives value 5 with bit 5 set, and 0x05 gives value 5 with bit
        /// 5 clear. Bits 6 and 7 are not covered by that note.
        /// </summary>
        [FieldOffset(73)]
        public byte csq; // cellular signal quality value reported by modem in bits 0 to 4, bit 5 indicates use 3G/4G coverage thresholds AT+CESQ command
        /// <summary>
        /// A 32-bit field at 74 to 77. Offset 74 is not a multiple of four; the explicit layout
        /// places it there anyway, and anything copying the record must keep that position. With 32
        /// bits, a flag at bit k is tested as (diagnosticsStatus &amp; (1u &lt;&lt; k)) != 0, for k
        /// from 0 to 31.
        /// </summary>
        [FieldOffset(74)]
        public UInt32 diagnosticsStatus; // sets fault bits for the file
        /// <summary>
        /// Six consecutive bytes, realTimeb0 at 78 through realTimeb5 at 83. The struct stores them
        /// as separate raw bytes with no combined value, so any meaning spanning them is applied
        /// outside this type.
        /// </summary>
        [FieldOffset(78)]
        public byte realTimeb0;
        [FieldOffset(79)]
        public byte realTimeb1;
        [FieldOffset(80)]
        public byte realTimeb2;
        [FieldOffset(81)]
        public byte realTimeb3;
        [FieldOffset(82)]
        public byte realTimeb4;
        [FieldOffset(83)]
        public byte realTimeb5;
        /// <summary>
        /// Two unsigned 16-bit counts, hardwareChannels at 84 to 85 and recordingChannels at 86 to
        /// 87, each holding 0 to 65535. The struct enforces no relation between them; any rule
        /// linking the two has to be checked by the code that uses them.
        /// </summary>
        [FieldOffset(84)]
        public UInt16 hardwareChannels;
        [FieldOffset(86)]
        public UInt16 recordingChannels;
        /// <summary>
        /// Another unsigned 16-bit value at 88 to 89. It is the last field before the two six-byte
        /// bt blocks, which start at 90.
        /// </summary>
        [FieldOffset(88)]
        public UInt16 outputs;
        /// <summary>
        /// The bt1 block spans 90 to 95: a threshold byte, an amp-hour byte, three date bytes at 92
        /// to 94 and a reading byte at 95. Each is a single byte, so each holds 0 to 255, and any
        /// scaling to real units happens outside this struct.
        /// </summary>
        [FieldOffset(90)]
        public byte bt1BatteryVoltageThreshold;
        [FieldOffset(91)]
        public byte bt1BatteryAmpHour;
        [FieldOffset(92)]
        public byte bt1DateOfNewBattery0x;
        [FieldOffset(93)]
        public byte bt1DateOfNewBattery1x;
        [FieldOffset(94)]
        public byte bt1DateOfNewBattery2x;
        [FieldOffset(95)]
        public byte bt1BatteryVoltageReading;
        /// <summary>
        /// The bt2 block repeats the bt1 layout exactly, six bytes further on: each bt2 field sits
        /// at its bt1 counterpart's offset plus 6. For example bt1BatteryAmpHour is at 91 and
        /// bt2BatteryAmpHour at 97. Code handling both blocks can rely on that fixed stride as long
        /// as neither block changes size.
        /// </summary>
        [FieldOffset(96)]
        public byte bt2BatteryVoltageThreshold;
        [FieldOffset(97)]
        public byte bt2BatteryAmpHour;
        [FieldOffset(98)]
        public byte bt2DateOfNewBattery0x;
        [FieldOffset(99)]
        public byte bt2DateOfNewBattery1x;
        [FieldOffset(100)]
        public byte bt2DateOfNewBattery2x;
        [FieldOffset(101)]
        public byte bt2BatteryVoltageReading;
        /// <summary>
        /// The 256 single-byte fields scratchPad0 to scratchPad255 form the largest area of the
        /// record, with scratchPadN at offset 102 + N; for example scratchPad100 sits at 202 and
        /// scratchPad255 at 357. The struct gives these bytes no structure of their own.
        /// </summary>
        [FieldOffset(102)]
        public byte scratchPad0;
        [FieldOffset(103)]
        public byte scratchPad1;
        [FieldOffset(104)]
        public byte scratchPad2;
        [FieldOffset(105)]
        public byte scratchPad3;
        [FieldOffset(106)]
        public byte scratchPad4;
        [FieldOffset(107)]
        public byte scratchPad5;
        [FieldOffset(108)]
        public byte scratchPad6;
        [FieldOffset(109)]
        public byte scratchPad7;
        [FieldOffset(110)]
        public byte scratchPad8;
        [FieldOffset(111)]
        public byte scratchPad9;
        [FieldOffset(112)]
        public byte scratchPad10;
        [FieldOffset(113)]
        public byte scratchPad11;
        [FieldOffset(114)]
        public byte scratchPad12;
        [FieldOffset(115)]
        public byte scratchPad13;
        [FieldOffset(116)]
        public byte scratchPad14;
        [FieldOffset(117)]
        public byte scratchPad15;
        [FieldOffset(118)]
        public byte scratchPad16;
        [FieldOffset(119)]
        public byte scratchPad17;
        [FieldOffset(120)]
        public byte scratchPad18;
        [FieldOffset(121)]
        public byte scratchPad19;
        [FieldOffset(122)]
        public byte scratchPad20;
        [FieldOffset(123)]
        public byte scratchPad21;
        [FieldOffset(124)]
        public byte scratchPad22;
        [FieldOffset(125)]
        public byte scratchPad23;
        [FieldOffset(126)]
        public byte scratchPad24;
        [FieldOffset(127)]
        public byte scratchPad25;
        [FieldOffset(128)]
        public byte scratchPad26;
        [FieldOffset(129)]
        public byte scratchPad27;
        [FieldOffset(130)]
        public byte scratchPad28;
        [FieldOffset(131)]
        public byte scratchPad29;
        [FieldOffset(132)]
        public byte scratchPad30;
        [FieldOffset(133)]
        public byte scratchPad31;
        [FieldOffset(134)]
        public byte scratchPad32;
        [FieldOffset(135)]
        public byte scratchPad33;
        [FieldOffset(136)]
        public byte scratchPad34;
        [FieldOffset(137)]
        public byte scratchPad35;
        [FieldOffset(138)]
        public byte scratchPad36;
        [FieldOffset(139)]
        public byte scratchPad37;
        [FieldOffset(140)]
        public byte scratchPad38;
        [FieldOffset(141)]
        public byte scratchPad39;
        [FieldOffset(142)]
        public byte scratchPad40;
        [FieldOffset(143)]
        public byte scratchPad41;
        [FieldOffset(144)]
        public byte scratchPad42;
        [FieldOffset(145)]
        public byte scratchPad43;
        [FieldOffset(146)]
        public byte scratchPad44;
        [FieldOffset(147)]
        public byte scratchPad45;
        [FieldOffset(148)]
        public byte scratchPad46;
        [FieldOffset(149)]
        public byte scratchPad47;
        [FieldOffset(150)]
        public byte scratchPad48;
        [FieldOffset(151)]
        public byte scratchPad49;
        [FieldOffset(152)]
        public byte scratchPad50;
        [FieldOffset(153)]
        public byte scratchPad51;
        [FieldOffset(154)]
        public byte scratchPad52;
        [FieldOffset(155)]
        public byte scratchPad53;
        [FieldOffset(156)]
        public byte scratchPad54;
        [FieldOffset(157)]
        public byte scratchPad55;
        [FieldOffset(158)]
        public byte scratchPad56;
        [FieldOffset(159)]
        public byte scratchPad57;
        [FieldOffset(160)]
        public byte scratchPad58;
        [FieldOffset(161)]
        public byte scratchPad59;
        [FieldOffset(162)]
        public byte scratchPad60;
        [FieldOffset(163)]
        public byte scratchPad61;
        [FieldOffset(164)]
        public byte scratchPad62;
        [FieldOffset(165)]
        public byte scratchPad63;
        [FieldOffset(166)]
        public byte scratchPad64;
        [FieldOffset(167)]
        public byte scratchPad65;
        [FieldOffset(168)]
        public byte scratchPad66;
        [FieldOffset(169)]
        public byte scratchPad67;
        [FieldOffset(170)]
        public byte scratchPad68;
        [FieldOffset(171)]
        public byte scratchPad69;
        [FieldOffset(172)]
        public byte scratchPad70;
        [FieldOffset(173)]
        public byte scratchPad71;
        [FieldOffset(174)]
        public byte scratchPad72;
        [FieldOffset(175)]
        public byte scratchPad73;
        [FieldOffset(176)]
        public byte scratchPad74;
        [FieldOffset(177)]
        public byte scratchPad75;
        [FieldOffset(178)]
        public byte scratchPad76;
        [FieldOffset(179)]
        public byte scratchPad77;
        [FieldOffset(180)]
        public byte scratchPad78;
        [FieldOffset(181)]
        public byte scratchPad79;
        [FieldOffset(182)]
        public byte scratchPad80;
        [FieldOffset(183)]
        public byte scratchPad81;
        [FieldOffset(184)]
        public byte scratchPad82;
        [FieldOffset(185)]
        public byte scratchPad83;
        [FieldOffset(186)]
        public byte scratchPad84;
        [FieldOffset(187)]
        public byte scratchPad85;
        [FieldOffset(188)]
        public byte scratchPad86;
        [FieldOffset(189)]
        public byte scratchPad87;
        [FieldOffset(190)]
        public byte scratchPad88;
        [FieldOffset(191)]
        public byte scratchPad89;
        [FieldOffset(192)]
        public byte scratchPad90;
        [FieldOffset(193)]
        public byte scratchPad91;
        [FieldOffset(194)]
        public byte scratchPad92;
        [FieldOffset(195)]
        public byte scratchPad93;
        [FieldOffset(196)]
        public byte scratchPad94;
        [FieldOffset(197)]
        public byte scratchPad95;
        [FieldOffset(198)]
        public byte scratchPad96;
        [FieldOffset(199)]
        public byte scratchPad97;
        [FieldOffset(200)]
        public byte scratchPad98;
        [FieldOffset(201)]
        public byte scratchPad99;
        [FieldOffset(202)]
        public byte scratchPad100;
        [FieldOffset(203)]
        public byte scratchPad101;
        [FieldOffset(204)]
        public byte scratchPad102;
        [FieldOffset(205)]
        public byte scratchPad103;
        [FieldOffset(206)]
        public byte scratchPad104;
        [FieldOffset(207)]
        public byte scratchPad105;
        [FieldOffset(208)]
        public byte scratchPad106;
        [FieldOffset(209)]
        public byte scratchPad107;
        [FieldOffset(210)]
        public byte scratchPad108;
        [FieldOffset(211)]
        public byte scratchPad109;
        [FieldOffset(212)]
        public byte scratchPad110;
        [FieldOffset(213)]
        public byte scratchPad111;
        [FieldOffset(214)]
        public byte scratchPad112;
        [FieldOffset(215)]
        public byte scratchPad113;
        [FieldOffset(216)]
        public byte scratchPad114;
        [FieldOffset(217)]
        public byte scratchPad115;
        [FieldOffset(218)]
        public byte scratchPad116;
        [FieldOffset(219)]
        public byte scratchPad117;
        [FieldOffset(220)]
        public byte scratchPad118;
        [FieldOffset(221)]
        public byte scratchPad119;
        [FieldOffset(222)]
        public byte scratchPad120;
        [FieldOffset(223)]
        public byte scratchPad121;
        [FieldOffset(224)]
        public byte scratchPad122;
        [FieldOffset(225)]
        public byte scratchPad123;
        [FieldOffset(226)]
        public byte scratchPad124;
        [FieldOffset(227)]
        public byte scratchPad125;
        [FieldOffset(228)]
        public byte scratchPad126;
        [FieldOffset(229)]
        public byte scratchPad127;
        [FieldOffset(230)]
        public byte scratchPad128;
        [FieldOffset(231)]
        public byte scratchPad129;
        [FieldOffset(232)]
        public byte scratchPad130;
        [FieldOffset(233)]
        public byte scratchPad131;
        [FieldOffset(234)]
        public byte scratchPad132;
        [FieldOffset(235)]
        public byte scratchPad133;
        [FieldOffset(236)]
        public byte scratchPad134;
        [FieldOffset(237)]
        public byte scratchPad135;
        [FieldOffset(238)]
        public byte scratchPad136;
        [FieldOffset(239)]
        public byte scratchPad137;
        [FieldOffset(240)]
        public byte scratchPad138;
        [FieldOffset(241)]
        public byte scratchPad139;
        [FieldOffset(242)]
        public byte scratchPad140;
        [FieldOffset(243)]
        public byte scratchPad141;
        [FieldOffset(244)]
        public byte scratchPad142;
        [FieldOffset(245)]
        public byte scratchPad143;
        [FieldOffset(246)]
        public byte scratchPad144;
        [FieldOffset(247)]
        public byte scratchPad145;
        [FieldOffset(248)]
        public byte scratchPad146;
        [FieldOffset(249)]
        public byte scratchPad147;
        [FieldOffset(250)]
        public byte scratchPad148;
        [FieldOffset(251)]
        public byte scratchPad149;
        [FieldOffset(252)]
        public byte scratchPad150;
        [FieldOffset(253)]
        public byte scratchPad151;
        [FieldOffset(254)]
        public byte scratchPad152;
        [FieldOffset(255)]
        public byte scratchPad153;
        [FieldOffset(256)]
        public byte scratchPad154;
        [FieldOffset(257)]
        public byte scratchPad155;
        [FieldOffset(258)]
        public byte scratchPad156;
        [FieldOffset(259)]
        public byte scratchPad157;
        [FieldOffset(260)]
        public byte scratchPad158;
        [FieldOffset(261)]
        public byte scratchPad159;
        [FieldOffset(262)]
        public byte scratchPad160;
        [FieldOffset(263)]
        public byte scratchPad161;
        [FieldOffset(264)]
        public byte scratchPad162;
        [FieldOffset(265)]
        public byte scratchPad163;
        [FieldOffset(266)]
        public byte scratchPad164;
        [FieldOffset(267)]
        public byte scratchPad165;
        [FieldOffset(268)]
        public byte scratchPad166;
        [FieldOffset(269)]
        public byte scratchPad167;
        [FieldOffset(270)]
        public byte scratchPad168;
        [FieldOffset(271)]
        public byte scratchPad169;
        [FieldOffset(272)]
        public byte scratchPad170;
        [FieldOffset(273)]
        public byte scratchPad171;
        [FieldOffset(274)]
        public byte scratchPad172;
        [FieldOffset(275)]
        public byte scratchPad173;
        [FieldOffset(276)]
        public byte scratchPad174;
        [FieldOffset(277)]
        public byte scratchPad175;
        [FieldOffset(278)]
        public byte scratchPad176;
        [FieldOffset(279)]
        public byte scratchPad177;
        [FieldOffset(280)]
        public byte scratchPad178;
        [FieldOffset(281)]
        public byte scratchPad179;
        [FieldOffset(282)]
        public byte scratchPad180;
        [FieldOffset(283)]
        public byte scratchPad181;
        [FieldOffset(284)]
        public byte scratchPad182;
        [FieldOffset(285)]
        public byte scratchPad183;
        [FieldOffset(286)]
        public byte scratchPad184;
        [FieldOffset(287)]
        public byte scratchPad185;
        [FieldOffset(288)]
        public byte scratchPad186;
        [FieldOffset(289)]
        public byte scratchPad187;
        [FieldOffset(290)]
        public byte scratchPad188;
        [FieldOffset(291)]
        public byte scratchPad189;
        [FieldOffset(292)]
        public byte scratchPad190;
        [FieldOffset(293)]
        public byte scratchPad191;
        [FieldOffset(294)]
        public byte scratchPad192;
        [FieldOffset(295)]
        public byte scratchPad193;
        [FieldOffset(296)]
        public byte scratchPad194;
        [FieldOffset(297)]
        public byte scratchPad195;
        [FieldOffset(298)]
        public byte scratchPad196;
        [FieldOffset(299)]
        public byte scratchPad197;
        [FieldOffset(300)]
        public byte scratchPad198;
        [FieldOffset(301)]
        public byte scratchPad199;
        [FieldOffset(302)]
        public byte scratchPad200;
        [FieldOffset(303)]
        public byte scratchPad201;
        [FieldOffset(304)]
        public byte scratchPad202;
        [FieldOffset(305)]
        public byte scratchPad203;
        [FieldOffset(306)]
        public byte scratchPad204;
        [FieldOffset(307)]
        public byte scratchPad205;
        [FieldOffset(308)]
        public byte scratchPad206;
        [FieldOffset(309)]
        public byte scratchPad207;
        [FieldOffset(310)]
        public byte scratchPad208;
        [FieldOffset(311)]
        public byte scratchPad209;
        [FieldOffset(312)]
        public byte scratchPad210;
        [FieldOffset(313)]
        public byte scratchPad211;
        [FieldOffset(314)]
        public byte scratchPad212;
        [FieldOffset(315)]
        public byte scratchPad213;
        [FieldOffset(316)]
        public byte scratchPad214;
        [FieldOffset(317)]
        public byte scratchPad215;
        [FieldOffset(318)]
        public byte scratchPad216;
        [FieldOffset(319)]
        public byte scratchPad217;
        [FieldOffset(320)]
        public byte scratchPad218;
        [FieldOffset(321)]
        public byte scratchPad219;
        [FieldOffset(322)]
        public byte scratchPad220;
        [FieldOffset(323)]
        public byte scratchPad221;
        [FieldOffset(324)]
        public byte scratchPad222;
        [FieldOffset(325)]
        public byte scratchPad223;
        [FieldOffset(326)]
        public byte scratchPad224;
        [FieldOffset(327)]
        public byte scratchPad225;
        [FieldOffset(328)]
        public byte scratchPad226;
        [FieldOffset(329)]
        public byte scratchPad227;
        [FieldOffset(330)]
        public byte scratchPad228;
        [FieldOffset(331)]
        public byte scratchPad229;
        [FieldOffset(332)]
        public byte scratchPad230;
        [FieldOffset(333)]
        public byte scratchPad231;
        [FieldOffset(334)]
        public byte scratchPad232;
        [FieldOffset(335)]
        public byte scratchPad233;
        [FieldOffset(336)]
        public byte scratchPad234;
        [FieldOffset(337)]
        public byte scratchPad235;
        [FieldOffset(338)]
        public byte scratchPad236;
        [FieldOffset(339)]
        public byte scratchPad237;
        [FieldOffset(340)]
        public byte scratchPad238;
        [FieldOffset(341)]
        public byte scratchPad239;
        [FieldOffset(342)]
        public byte scratchPad240;
        [FieldOffset(343)]
        public byte scratchPad241;
        [FieldOffset(344)]
        public byte scratchPad242;
        [FieldOffset(345)]
        public byte scratchPad243;
        [FieldOffset(346)]
        public byte scratchPad244;
        [FieldOffset(347)]
        public byte scratchPad245;
        [FieldOffset(348)]
        public byte scratchPad246;
        [FieldOffset(349)]
        public byte scratchPad247;
        [FieldOffset(350)]
        public byte scratchPad248;
        [FieldOffset(351)]
        public byte scratchPad249;
        [FieldOffset(352)]
        public byte scratchPad250;
        [FieldOffset(353)]
        public byte scratchPad251;
        [FieldOffset(354)]
        public byte scratchPad252;
        [FieldOffset(355)]
        public byte scratchPad253;
        [FieldOffset(356)]
        public byte scratchPad254;
        /// <summary>
        /// The last scratchPad byte, at 357. Its offset is 102 + 255, so the area ends here and the
        /// display fields begin at 358.
        /// </summary>
        [FieldOffset(357)]
        public byte scratchPad255;
        /// <summary>
        /// A single byte at 358, placed immediately after the scratchPad area and before the
        /// sixteen displayEnable bytes.
        /// </summary>
        [FieldOffset(358)]
        public byte displayType;
        /// <summary>
        /// The sixteen bytes displayEnable0 to displayEnable15 sit at 359 + N, so displayEnable15
        /// is at 374. That is one byte per index from 0 to 15, each able to hold any value from 0
        /// to 255.
        /// </summary>
        [FieldOffset(359)]
        public byte displayEnable0;
        [FieldOffset(360)]
        public byte displayEnable1;
        [FieldOffset(361)]
        public byte displayEnable2;
        [FieldOffset(362)]
        public byte displayEnable3;
        [FieldOffset(363)]
        public byte displayEnable4;
        [FieldOffset(364)]
        public byte displayEnable5;
        [FieldOffset(365)]
        public byte displayEnable6;
        [FieldOffset(366)]
        public byte displayEnable7;
        [FieldOffset(367)]
        public byte displayEnable8;
        [FieldOffset(368)]
        public byte displayEnable9;
        [FieldOffset(369)]
        public byte displayEnable10;
        [FieldOffset(370)]
        public byte displayEnable11;
        [FieldOffset(371)]
        public byte displayEnable12;
        [FieldOffset(372)]
        public byte displayEnable13;
        [FieldOffset(373)]
        public byte displayEnable14;
        [FieldOffset(374)]
        public byte displayEnable15;
        /// <summary>
        /// Offset 375 is odd, so this 16-bit field is not 2-byte aligned. Explicit layout allows
        /// that placement, and the field still covers exactly bytes 375 and 376.
        /// </summary>
        [FieldOffset(375)]
        public UInt16 supportedDataDnlds;
        /// <summary>
        /// A single byte at 377 that fills the gap between supportedDataDnlds, which ends at 376,
        /// and khz32Count, which starts at 378.
        /// </summary>
        [FieldOffset(377)]
        public byte flowModes;
        /// <summary>
        /// An unsigned 16-bit field at 378 to 379, range 0 to 65535. Unsigned arithmetic on it in
        /// an unchecked context wraps, so 65535 + 1 becomes 0.
        /// </summary>
        [FieldOffset(378)]
        public UInt16 khz32Count;
        /// <summary>
        /// An unsigned 32-bit field at 380 to 383, which is 4-byte aligned, range 0 to 4294967295.
        /// It is the widest unsigned field in the record besides diagnosticsStatus.
        /// </summary>
        [FieldOffset(380)]
        public UInt32 hz32Count;
        /// <summary>
        /// A single byte at 384. Holding 0 to 255, it is the last named value before the reserved
        /// bytes begin at 385.
        /// </summary>
        [FieldOffset(384)]
        public byte pitPulseDivider;
        /// <summary>
        /// The fifteen bytes reserved10 to reserved24 sit at 375 + N, so reserved10 is at 385 and
        /// reserved24 at 399. Numbering starts at 10, not 0, and no reserved0 to reserved9 exist in
        /// this struct. They keep productType0 anchored at offset 400.
        /// </summary>
        [FieldOffset(385)]
        public byte reserved10;
        [FieldOffset(386)]
        public byte reserved11;
        [FieldOffset(387)]
        public byte reserved12;
        [FieldOffset(388)]
        public byte reserved13;
        [FieldOffset(389)]
        public byte reserved14;
        [FieldOffset(390)]
        public byte reserved15;
        [FieldOffset(391)]
        public byte reserved16;
        [FieldOffset(392)]
        public byte reserved17;
        [FieldOffset(393)]
        public byte reserved18;
        [FieldOffset(394)]
        public byte reserved19;
        [FieldOffset(395)]
        public byte reserved20;
        [FieldOffset(396)]
        public byte reserved21;
        [FieldOffset(397)]
        public byte reserved22;
        [FieldOffset(398)]
        public byte reserved23;
        /// <summary>
        /// The last reserved byte, at 399. Removing or resizing any field at or before this point
        /// would shift productType and everything after it.
        /// </summary>
        [FieldOffset(399)]
        public byte reserved24;
        /// <summary>
        /// The sixteen bytes productType0 to productType15 sit at 400 + N, ending at 415. They are
        /// stored as separate bytes, so reading them as one sequence means taking bytes 400 to 415
        /// together.
        /// </summary>
        [FieldOffset(400)]
        public byte productType0;
        [FieldOffset(401)]
        public byte productType1;
        [FieldOffset(402)]
        public byte productType2;
        [FieldOffset(403)]
        public byte productType3;
        [FieldOffset(404)]
        public byte productType4;
        [FieldOffset(405)]
        public byte productType5;
        [FieldOffset(406)]
        public byte productType6;
        [FieldOffset(407)]
        public byte productType7;
        [FieldOffset(408)]
        public byte productType8;
        [FieldOffset(409)]
        public byte productType9;
        [FieldOffset(410)]
        public byte productType10;
        [FieldOffset(411)]
        public byte productType11;
        [FieldOffset(412)]
        public byte productType12;
        [FieldOffset(413)]
        public byte productType13;
        [FieldOffset(414)]
        public byte productType14;
        [FieldOffset(415)]
        public byte productType15;
        /// <summary>
        /// The five bytes firmwareVersion0 to firmwareVersion4 sit at 416 + N, so the last is at
        /// 420. The struct gives no rule for how they combine.
        /// </summary>
        [FieldOffset(416)]
        public byte firmwareVersion0;
        [FieldOffset(417)]
        public byte firmwareVersion1;
        [FieldOffset(418)]
        public byte firmwareVersion2;
        [FieldOffset(419)]
        public byte firmwareVersion3;
        [FieldOffset(420)]
        public byte firmwareVersion4;
        /// <summary>
        /// modemType is a single byte at 421. The block comment that follows it lists the codes 0
        /// to 5, but the byte can hold any value up to 255, and the struct does not reject codes
        /// outside that list. modemBaudRate follows at 422 to 423 as a signed 16-bit value, which
        /// makes -1 storable; its range is -32768 to 32767. Together they end the named fields at
        /// byte 424, and the remaining bytes up to 512 stay unnamed.
        /// </summary>
        [FieldOffset(421)]
        public byte modemType;
        /*
		0 - not used
		1 - always
		2 - conditional dependent
		3 - cellular modem
		4 - iridium modem
		5 - conditional independent
		*/
        [FieldOffset(422)]
        public Int16 modemBaudRate; // -1 - not used 0 - autodetect
    }
}
