/*
 * Defines a 768-byte value type whose fields are pinned to exact byte offsets, so a block of raw
 * bytes can be read or written as named settings. A 4-byte header of two UInt16 values comes
 * first. Eight 32-byte alarm records follow at offsets 4 to 259, then sixteen 22-byte SMS records
 * at offsets 260 to 611. Each alarm record holds two UInt16 fields, three float levels and 16
 * spare bytes. Each SMS record holds a UInt16 followed by twenty single-byte fields. No methods
 * are declared, so all reading, writing and checking of these values happens in code that uses the
 * struct.
 */
using System;
using System.Runtime.InteropServices;

namespace oblaLix
{
    /// <summary>
    /// With explicit layout the runtime places each field exactly at its FieldOffset. Size forces
    /// the struct to 768 bytes even though the last field ends at byte 611, so bytes 612 to 767
    /// belong to every copy but have no field. Marshal.SizeOf for this type gives 768, and
    /// marshaled copies cover that whole span. Multi-byte fields filled by marshaling or by
    /// reinterpreting memory take the host's native byte order. Changing any offset or the size
    /// moves where every reader of the raw bytes finds each value.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 768)]
    public struct OblaLixStruct
    {
        // OblaLix is an array of alarms with two different formats.
        // Spare space is provided so I can more easily add things to the
        // OblaLix in the future
        [FieldOffset(0)] public UInt16 headerType;
        /// <summary>
        /// headerRevision sits right after the 2-byte headerType and closes a 4-byte header. The
        /// first alarm record starts at byte 4, so growing the header would shift every later
        /// offset.
        /// </summary>
        [FieldOffset(2)] public UInt16 headerRevision;
        /// <summary>
        /// Alarm 1 occupies bytes 4 to 35. Every alarm record has the same 32-byte shape: a UInt16
        /// at +0, a UInt16 at +2, three floats at +4, +8 and +12, and two UInt64 spares at +16 and
        /// +24. So alarm n starts at 4 + 32 × (n − 1); for alarm 3 that gives 4 + 64 = 68.
        /// </summary>
        [FieldOffset(4)] public UInt16 alarm1EnableFile;
        /// <summary>
        /// This 2-byte field sits directly behind the enable field. The struct stores it as a plain
        /// UInt16 and gives it no further structure, so any meaning packed into its bits is decided
        /// by the code that reads it.
        /// </summary>
        [FieldOffset(6)] public UInt16 alarm1PersistancePriority;
        /// <summary>
        /// The three levels are 4-byte single-precision floats at +4, +8 and +12 of the record.
        /// Nothing here orders them or checks that the low level is below the high level, and any
        /// float bit pattern, including NaN, can be stored.
        /// </summary>
        [FieldOffset(8)] public float alarm1LowLevel;
        [FieldOffset(12)] public float alarm1HighLevel;
        /// <summary>
        /// HysteresisLevel ends at byte 19, so alarm 1's spare area begins at byte 20, which is 16
        /// bytes into the record.
        /// </summary>
        [FieldOffset(16)] public float alarm1HysteresisLevel;
        /// <summary>
        /// The two spares together reserve 16 bytes per record. The suffixes _0 and _8 match each
        /// spare's byte position inside that reserved area, which is bytes 20 and 28 for alarm 1.
        /// New per-alarm fields placed in these bytes leave every later offset unchanged.
        /// </summary>
        [FieldOffset(20)] public UInt64 alarm1Spare_0;
        /// <summary>
        /// Spare_8 ends at byte 35, the last byte of alarm 1, so alarm 2 begins at 36 with no gap.
        /// Offset 28 is not a multiple of 8, which explicit layout permits for a UInt64.
        /// </summary>
        [FieldOffset(28)] public UInt64 alarm1Spare_8;
        /// <summary>
        /// Alarm 2 spans bytes 36 to 67, exactly 32 bytes after alarm 1, with the same field order
        /// and relative offsets.
        /// </summary>
        [FieldOffset(36)] public UInt16 alarm2EnableFile;
        [FieldOffset(38)] public UInt16 alarm2PersistancePriority;
        [FieldOffset(40)] public float alarm2LowLevel;
        [FieldOffset(44)] public float alarm2HighLevel;
        [FieldOffset(48)] public float alarm2HysteresisLevel;
        [FieldOffset(52)] public UInt64 alarm2Spare_0;
        [FieldOffset(60)] public UInt64 alarm2Spare_8;
        /// <summary>
        /// Alarm 3 spans bytes 68 to 99, since 4 + 32 × 2 = 68.
        /// </summary>
        [FieldOffset(68)] public UInt16 alarm3EnableFile;
        [FieldOffset(70)] public UInt16 alarm3PersistancePriority;
        [FieldOffset(72)] public float alarm3LowLevel;
        [FieldOffset(76)] public float alarm3HighLevel;
        [FieldOffset(80)] public float alarm3HysteresisLevel;
        [FieldOffset(84)] public UInt64 alarm3Spare_0;
        [FieldOffset(92)] public UInt64 alarm3Spare_8;
        /// <summary>
        /// Alarm 4 spans bytes 100 to 131, since 4 + 32 × 3 = 100.
        /// </summary>
        [FieldOffset(100)] public UInt16 alarm4EnableFile;
        [FieldOffset(102)] public UInt16 alarm4PersistancePriority;
        [FieldOffset(104)] public float alarm4LowLevel;
        [FieldOffset(108)] public float alarm4HighLevel;
        [FieldOffset(112)] public float alarm4HysteresisLevel;
        [FieldOffset(116)] public UInt64 alarm4Spare_0;
        [FieldOffset(124)] public UInt64 alarm4Spare_8;
        /// <summary>
        /// Alarm 5 spans bytes 132 to 163, since 4 + 32 × 4 = 132.
        /// </summary>
        [FieldOffset(132)] public UInt16 alarm5EnableFile;
        [FieldOffset(134)] public UInt16 alarm5PersistancePriority;
        [FieldOffset(136)] public float alarm5LowLevel;
        [FieldOffset(140)] public float alarm5HighLevel;
        [FieldOffset(144)] public float alarm5HysteresisLevel;
        [FieldOffset(148)] public UInt64 alarm5Spare_0;
        [FieldOffset(156)] public UInt64 alarm5Spare_8;
        /// <summary>
        /// Alarm 6 spans bytes 164 to 195, since 4 + 32 × 5 = 164.
        /// </summary>
        [FieldOffset(164)] public UInt16 alarm6EnableFile;
        [FieldOffset(166)] public UInt16 alarm6PersistancePriority;
        [FieldOffset(168)] public float alarm6LowLevel;
        [FieldOffset(172)] public float alarm6HighLevel;
        [FieldOffset(176)] public float alarm6HysteresisLevel;
        [FieldOffset(180)] public UInt64 alarm6Spare_0;
        [FieldOffset(188)] public UInt64 alarm6Spare_8;
        /// <summary>
        /// Alarm 7 spans bytes 196 to 227, since 4 + 32 × 6 = 196.
        /// </summary>
        [FieldOffset(196)] public UInt16 alarm7EnableFile;
        [FieldOffset(198)] public UInt16 alarm7PersistancePriority;
        [FieldOffset(200)] public float alarm7LowLevel;
        [FieldOffset(204)] public float alarm7HighLevel;
        [FieldOffset(208)] public float alarm7HysteresisLevel;
        [FieldOffset(212)] public UInt64 alarm7Spare_0;
        [FieldOffset(220)] public UInt64 alarm7Spare_8;
        /// <summary>
        /// Alarm 8 is the last of the eight records and spans bytes 228 to 259, since 4 + 32 × 7 =
        /// 228.
        /// </summary>
        [FieldOffset(228)] public UInt16 alarm8EnableFile;
        [FieldOffset(230)] public UInt16 alarm8PersistancePriority;
        [FieldOffset(232)] public float alarm8LowLevel;
        [FieldOffset(236)] public float alarm8HighLevel;
        [FieldOffset(240)] public float alarm8HysteresisLevel;
        [FieldOffset(244)] public UInt64 alarm8Spare_0;
        /// <summary>
        /// alarm8Spare_8 covers bytes 252 to 259 and ends the alarm region, which is why the SMS
        /// region starts at 260.
        /// </summary>
        [FieldOffset(252)] public UInt64 alarm8Spare_8;
        /// <summary>
        /// The SMS records start here. Each is 22 bytes: a UInt16 at +0 and twenty byte fields at
        /// +2 to +21. Record k, counting from 0, starts at 260 + 22 × k; SMS12 is k = 1 at 282, and
        /// SMS82 is k = 15 at 590. The records are named in pairs, 11 and 12 through 81 and 82,
        /// sixteen in all.
        /// </summary>
        [FieldOffset(260)] public UInt16 SMS11EnableTime;
        /// <summary>
        /// The twenty bytes are separate fields rather than an array, so they live inline in the
        /// value and every copy of the struct carries them. Code that walks them must name each
        /// field in turn or read the raw bytes starting at offset 262.
        /// </summary>
        [FieldOffset(262)] public byte sms11number0;
        [FieldOffset(263)] public byte sms11number1;
        [FieldOffset(264)] public byte sms11number2;
        [FieldOffset(265)] public byte sms11number3;
        [FieldOffset(266)] public byte sms11number4;
        [FieldOffset(267)] public byte sms11number5;
        [FieldOffset(268)] public byte sms11number6;
        [FieldOffset(269)] public byte sms11number7;
        [FieldOffset(270)] public byte sms11number8;
        [FieldOffset(271)] public byte sms11number9;
        [FieldOffset(272)] public byte sms11number10;
        [FieldOffset(273)] public byte sms11number11;
        [FieldOffset(274)] public byte sms11number12;
        [FieldOffset(275)] public byte sms11number13;
        [FieldOffset(276)] public byte sms11number14;
        [FieldOffset(277)] public byte sms11number15;
        [FieldOffset(278)] public byte sms11number16;
        [FieldOffset(279)] public byte sms11number17;
        [FieldOffset(280)] public byte sms11number18;
        /// <summary>
        /// sms11number19 at byte 281 is the last byte of SMS11, so SMS12EnableTime follows at 282
        /// with no gap.
        /// </summary>
        [FieldOffset(281)] public byte sms11number19;
        /// <summary>
        /// SMS12 spans bytes 282 to 303, since 260 + 22 × 1 = 282.
        /// </summary>
        [FieldOffset(282)] public UInt16 SMS12EnableTime;
        [FieldOffset(284)] public byte sms12number0;
        [FieldOffset(285)] public byte sms12number1;
        [FieldOffset(286)] public byte sms12number2;
        [FieldOffset(287)] public byte sms12number3;
        [FieldOffset(288)] public byte sms12number4;
        [FieldOffset(289)] public byte sms12number5;
        [FieldOffset(290)] public byte sms12number6;
        [FieldOffset(291)] public byte sms12number7;
        [FieldOffset(292)] public byte sms12number8;
        [FieldOffset(293)] public byte sms12number9;
        [FieldOffset(294)] public byte sms12number10;
        [FieldOffset(295)] public byte sms12number11;
        [FieldOffset(296)] public byte sms12number12;
        [FieldOffset(297)] public byte sms12number13;
        [FieldOffset(298)] public byte sms12number14;
        [FieldOffset(299)] public byte sms12number15;
        [FieldOffset(300)] public byte sms12number16;
        [FieldOffset(301)] public byte sms12number17;
        [FieldOffset(302)] public byte sms12number18;
        [FieldOffset(303)] public byte sms12number19;
        /// <summary>
        /// SMS21 spans bytes 304 to 325, since 260 + 22 × 2 = 304. Because 260 and 22 are both
        /// even, every EnableTime field lands on an even offset.
        /// </summary>
        [FieldOffset(304)] public UInt16 SMS21EnableTime;
        [FieldOffset(306)] public byte sms21number0;
        [FieldOffset(307)] public byte sms21number1;
        [FieldOffset(308)] public byte sms21number2;
        [FieldOffset(309)] public byte sms21number3;
        [FieldOffset(310)] public byte sms21number4;
        [FieldOffset(311)] public byte sms21number5;
        [FieldOffset(312)] public byte sms21number6;
        [FieldOffset(313)] public byte sms21number7;
        [FieldOffset(314)] public byte sms21number8;
        [FieldOffset(315)] public byte sms21number9;
        [FieldOffset(316)] public byte sms21number10;
        [FieldOffset(317)] public byte sms21number11;
        [FieldOffset(318)] public byte sms21number12;
        [FieldOffset(319)] public byte sms21number13;
        [FieldOffset(320)] public byte sms21number14;
        [FieldOffset(321)] public byte sms21number15;
        [FieldOffset(322)] public byte sms21number16;
        [FieldOffset(323)] public byte sms21number17;
        [FieldOffset(324)] public byte sms21number18;
        [FieldOffset(325)] public byte sms21number19;
        /// <summary>
        /// SMS22 spans bytes 326 to 347, since 260 + 22 × 3 = 326.
        /// </summary>
        [FieldOffset(326)] public UInt16 SMS22EnableTime;
        [FieldOffset(328)] public byte sms22number0;
        [FieldOffset(329)] public byte sms22number1;
        [FieldOffset(330)] public byte sms22number2;
        [FieldOffset(331)] public byte sms22number3;
        [FieldOffset(332)] public byte sms22number4;
        [FieldOffset(333)] public byte sms22number5;
        [FieldOffset(334)] public byte sms22number6;
        [FieldOffset(335)] public byte sms22number7;
        [FieldOffset(336)] public byte sms22number8;
        [FieldOffset(337)] public byte sms22number9;
        [FieldOffset(338)] public byte sms22number10;
        [FieldOffset(339)] public byte sms22number11;
        [FieldOffset(340)] public byte sms22number12;
        [FieldOffset(341)] public byte sms22number13;
        [FieldOffset(342)] public byte sms22number14;
        [FieldOffset(343)] public byte sms22number15;
        [FieldOffset(344)] public byte sms22number16;
        [FieldOffset(345)] public byte sms22number17;
        [FieldOffset(346)] public byte sms22number18;
        [FieldOffset(347)] public byte sms22number19;
        /// <summary>
        /// SMS31 spans bytes 348 to 369, since 260 + 22 × 4 = 348.
        /// </summary>
        [FieldOffset(348)] public UInt16 SMS31EnableTime;
        [FieldOffset(350)] public byte sms31number0;
        [FieldOffset(351)] public byte sms31number1;
        [FieldOffset(352)] public byte sms31number2;
        [FieldOffset(353)] public byte sms31number3;
        [FieldOffset(354)] public byte sms31number4;
        [FieldOffset(355)] public byte sms31number5;
        [FieldOffset(356)] public byte sms31number6;
        [FieldOffset(357)] public byte sms31number7;
        [FieldOffset(358)] public byte sms31number8;
        [FieldOffset(359)] public byte sms31number9;
        [FieldOffset(360)] public byte sms31number10;
        [FieldOffset(361)] public byte sms31number11;
        [FieldOffset(362)] public byte sms31number12;
        [FieldOffset(363)] public byte sms31number13;
        [FieldOffset(364)] public byte sms31number14;
        [FieldOffset(365)] public byte sms31number15;
        [FieldOffset(366)] public byte sms31number16;
        [FieldOffset(367)] public byte sms31number17;
        [FieldOffset(368)] public byte sms31number18;
        [FieldOffset(369)] public byte sms31number19;
        /// <summary>
        /// SMS32 spans bytes 370 to 391, since 260 + 22 × 5 = 370.
        /// </summary>
        [FieldOffset(370)] public UInt16 SMS32EnableTime;
        [FieldOffset(372)] public byte sms32number0;
        [FieldOffset(373)] public byte sms32number1;
        [FieldOffset(374)] public byte sms32number2;
        [FieldOffset(375)] public byte sms32number3;
        [FieldOffset(376)] public byte sms32number4;
        [FieldOffset(377)] public byte sms32number5;
        [FieldOffset(378)] public byte sms32number6;
        [FieldOffset(379)] public byte sms32number7;
        [FieldOffset(380)] public byte sms32number8;
        [FieldOffset(381)] public byte sms32number9;
        [FieldOffset(382)] public byte sms32number10;
        [FieldOffset(383)] public byte sms32number11;
        [FieldOffset(384)] public byte sms32number12;
        [FieldOffset(385)] public byte sms32number13;
        [FieldOffset(386)] public byte sms32number14;
        [FieldOffset(387)] public byte sms32number15;
        [FieldOffset(388)] public byte sms32number16;
        [FieldOffset(389)] public byte sms32number17;
        [FieldOffset(390)] public byte sms32number18;
        [FieldOffset(391)] public byte sms32number19;
        /// <summary>
        /// SMS41 spans bytes 392 to 413, since 260 + 22 × 6 = 392.
        /// </summary>
        [FieldOffset(392)] public UInt16 SMS41EnableTime;
        [FieldOffset(394)] public byte sms41number0;
        [FieldOffset(395)] public byte sms41number1;
        [FieldOffset(396)] public byte sms41number2;
        [FieldOffset(397)] public byte sms41number3;
        [FieldOffset(398)] public byte sms41number4;
        [FieldOffset(399)] public byte sms41number5;
        [FieldOffset(400)] public byte sms41number6;
        [FieldOffset(401)] public byte sms41number7;
        [FieldOffset(402)] public byte sms41number8;
        [FieldOffset(403)] public byte sms41number9;
        [FieldOffset(404)] public byte sms41number10;
        [FieldOffset(405)] public byte sms41number11;
        [FieldOffset(406)] public byte sms41number12;
        [FieldOffset(407)] public byte sms41number13;
        [FieldOffset(408)] public byte sms41number14;
        [FieldOffset(409)] public byte sms41number15;
        [FieldOffset(410)] public byte sms41number16;
        [FieldOffset(411)] public byte sms41number17;
        [FieldOffset(412)] public byte sms41number18;
        [FieldOffset(413)] public byte sms41number19;
        /// <summary>
        /// SMS42 spans bytes 414 to 435, since 260 + 22 × 7 = 414.
        /// </summary>
        [FieldOffset(414)] public UInt16 SMS42EnableTime;
        [FieldOffset(416)] public byte sms42number0;
        [FieldOffset(417)] public byte sms42number1;
        [FieldOffset(418)] public byte sms42number2;
        [FieldOffset(419)] public byte sms42number3;
        [FieldOffset(420)] public byte sms42number4;
        [FieldOffset(421)] public byte sms42number5;
        [FieldOffset(422)] public byte sms42number6;
        [FieldOffset(423)] public byte sms42number7;
        [FieldOffset(424)] public byte sms42number8;
        [FieldOffset(425)] public byte sms42number9;
        [FieldOffset(426)] public byte sms42number10;
        [FieldOffset(427)] public byte sms42number11;
        [FieldOffset(428)] public byte sms42number12;
        [FieldOffset(429)] public byte sms42number13;
        [FieldOffset(430)] public byte sms42number14;
        [FieldOffset(431)] public byte sms42number15;
        [FieldOffset(432)] public byte sms42number16;
        [FieldOffset(433)] public byte sms42number17;
        [FieldOffset(434)] public byte sms42number18;
        [FieldOffset(435)] public byte sms42number19;
        /// <summary>
        /// SMS51 spans bytes 436 to 457, since 260 + 22 × 8 = 436.
        /// </summary>
        [FieldOffset(436)] public UInt16 SMS51EnableTime;
        [FieldOffset(438)] public byte sms51number0;
        [FieldOffset(439)] public byte sms51number1;
        [FieldOffset(440)] public byte sms51number2;
        [FieldOffset(441)] public byte sms51number3;
        [FieldOffset(442)] public byte sms51number4;
        [FieldOffset(443)] public byte sms51number5;
        [FieldOffset(444)] public byte sms51number6;
        [FieldOffset(445)] public byte sms51number7;
        [FieldOffset(446)] public byte sms51number8;
        [FieldOffset(447)] public byte sms51number9;
        [FieldOffset(448)] public byte sms51number10;
        [FieldOffset(449)] public byte sms51number11;
        [FieldOffset(450)] public byte sms51number12;
        [FieldOffset(451)] public byte sms51number13;
        [FieldOffset(452)] public byte sms51number14;
        [FieldOffset(453)] public byte sms51number15;
        [FieldOffset(454)] public byte sms51number16;
        [FieldOffset(455)] public byte sms51number17;
        [FieldOffset(456)] public byte sms51number18;
        [FieldOffset(457)] public byte sms51number19;
        /// <summary>
        /// SMS52 spans bytes 458 to 479, since 260 + 22 × 9 = 458.
        /// </summary>
        [FieldOffset(458)] public UInt16 SMS52EnableTime;
        [FieldOffset(460)] public byte sms52number0;
        [FieldOffset(461)] public byte sms52number1;
        [FieldOffset(462)] public byte sms52number2;
        [FieldOffset(463)] public byte sms52number3;
        [FieldOffset(464)] public byte sms52number4;
        [FieldOffset(465)] public byte sms52number5;
        [FieldOffset(466)] public byte sms52number6;
        [FieldOffset(467)] public byte sms52number7;
        [FieldOffset(468)] public byte sms52number8;
        [FieldOffset(469)] public byte sms52number9;
        [FieldOffset(470)] public byte sms52number10;
        [FieldOffset(471)] public byte sms52number11;
        [FieldOffset(472)] public byte sms52number12;
        [FieldOffset(473)] public byte sms52number13;
        [FieldOffset(474)] public byte sms52number14;
        [FieldOffset(475)] public byte sms52number15;
        [FieldOffset(476)] public byte sms52number16;
        [FieldOffset(477)] public byte sms52number17;
        [FieldOffset(478)] public byte sms52number18;
        [FieldOffset(479)] public byte sms52number19;
        /// <summary>
        /// SMS61 spans bytes 480 to 501, since 260 + 22 × 10 = 480.
        /// </summary>
        [FieldOffset(480)] public UInt16 SMS61EnableTime;
        [FieldOffset(482)] public byte sms61number0;
        [FieldOffset(483)] public byte sms61number1;
        [FieldOffset(484)] public byte sms61number2;
        [FieldOffset(485)] public byte sms61number3;
        [FieldOffset(486)] public byte sms61number4;
        [FieldOffset(487)] public byte sms61number5;
        [FieldOffset(488)] public byte sms61number6;
        [FieldOffset(489)] public byte sms61number7;
        [FieldOffset(490)] public byte sms61number8;
        [FieldOffset(491)] public byte sms61number9;
        [FieldOffset(492)] public byte sms61number10;
        [FieldOffset(493)] public byte sms61number11;
        [FieldOffset(494)] public byte sms61number12;
        [FieldOffset(495)] public byte sms61number13;
        [FieldOffset(496)] public byte sms61number14;
        [FieldOffset(497)] public byte sms61number15;
        [FieldOffset(498)] public byte sms61number16;
        [FieldOffset(499)] public byte sms61number17;
        [FieldOffset(500)] public byte sms61number18;
        [FieldOffset(501)] public byte sms61number19;
        /// <summary>
        /// SMS62 spans bytes 502 to 523, since 260 + 22 × 11 = 502.
        /// </summary>
        [FieldOffset(502)] public UInt16 SMS62EnableTime;
        [FieldOffset(504)] public byte sms62number0;
        [FieldOffset(505)] public byte sms62number1;
        [FieldOffset(506)] public byte sms62number2;
        [FieldOffset(507)] public byte sms62number3;
        [FieldOffset(508)] public byte sms62number4;
        [FieldOffset(509)] public byte sms62number5;
        [FieldOffset(510)] public byte sms62number6;
        [FieldOffset(511)] public byte sms62number7;
        [FieldOffset(512)] public byte sms62number8;
        [FieldOffset(513)] public byte sms62number9;
        [FieldOffset(514)] public byte sms62number10;
        [FieldOffset(515)] public byte sms62number11;
        [FieldOffset(516)] public byte sms62number12;
        [FieldOffset(517)] public byte sms62number13;
        [FieldOffset(518)] public byte sms62number14;
        [FieldOffset(519)] public byte sms62number15;
        [FieldOffset(520)] public byte sms62number16;
        [FieldOffset(521)] public byte sms62number17;
        [FieldOffset(522)] public byte sms62number18;
        [FieldOffset(523)] public byte sms62number19;
        /// <summary>
        /// SMS71 spans bytes 524 to 545, since 260 + 22 × 12 = 524.
        /// </summary>
        [FieldOffset(524)] public UInt16 SMS71EnableTime;
        [FieldOffset(526)] public byte sms71number0;
        [FieldOffset(527)] public byte sms71number1;
        [FieldOffset(528)] public byte sms71number2;
        [FieldOffset(529)] public byte sms71number3;
        [FieldOffset(530)] public byte sms71number4;
        [FieldOffset(531)] public byte sms71number5;
        [FieldOffset(532)] public byte sms71number6;
        [FieldOffset(533)] public byte sms71number7;
        [FieldOffset(534)] public byte sms71number8;
        [FieldOffset(535)] public byte sms71number9;
        [FieldOffset(536)] public byte sms71number10;
        [FieldOffset(537)] public byte sms71number11;
        [FieldOffset(538)] public byte sms71number12;
        [FieldOffset(539)] public byte sms71number13;
        [FieldOffset(540)] public byte sms71number14;
        [FieldOffset(541)] public byte sms71number15;
        [FieldOffset(542)] public byte sms71number16;
        [FieldOffset(543)] public byte sms71number17;
        [FieldOffset(544)] public byte sms71number18;
        [FieldOffset(545)] public byte sms71number19;
        /// <summary>
        /// SMS72 spans bytes 546 to 567, since 260 + 22 × 13 = 546.
        /// </summary>
        [FieldOffset(546)] public UInt16 SMS72EnableTime;
        [FieldOffset(548)] public byte sms72number0;
        [FieldOffset(549)] public byte sms72number1;
        [FieldOffset(550)] public byte sms72number2;
        [FieldOffset(551)] public byte sms72number3;
        [FieldOffset(552)] public byte sms72number4;
        [FieldOffset(553)] public byte sms72number5;
        [FieldOffset(554)] public byte sms72number6;
        [FieldOffset(555)] public byte sms72number7;
        [FieldOffset(556)] public byte sms72number8;
        [FieldOffset(557)] public byte sms72number9;
        [FieldOffset(558)] public byte sms72number10;
        [FieldOffset(559)] public byte sms72number11;
        [FieldOffset(560)] public byte sms72number12;
        [FieldOffset(561)] public byte sms72number13;
        [FieldOffset(562)] public byte sms72number14;
        [FieldOffset(563)] public byte sms72number15;
        [FieldOffset(564)] public byte sms72number16;
        [FieldOffset(565)] public byte sms72number17;
        [FieldOffset(566)] public byte sms72number18;
        [FieldOffset(567)] public byte sms72number19;
        /// <summary>
        /// SMS81 spans bytes 568 to 589, since 260 + 22 × 14 = 568.
        /// </summary>
        [FieldOffset(568)] public UInt16 SMS81EnableTime;
        [FieldOffset(570)] public byte sms81number0;
        [FieldOffset(571)] public byte sms81number1;
        [FieldOffset(572)] public byte sms81number2;
        [FieldOffset(573)] public byte sms81number3;
        [FieldOffset(574)] public byte sms81number4;
        [FieldOffset(575)] public byte sms81number5;
        [FieldOffset(576)] public byte sms81number6;
        [FieldOffset(577)] public byte sms81number7;
        [FieldOffset(578)] public byte sms81number8;
        [FieldOffset(579)] public byte sms81number9;
        [FieldOffset(580)] public byte sms81number10;
        [FieldOffset(581)] public byte sms81number11;
        [FieldOffset(582)] public byte sms81number12;
        [FieldOffset(583)] public byte sms81number13;
        [FieldOffset(584)] public byte sms81number14;
        [FieldOffset(585)] public byte sms81number15;
        [FieldOffset(586)] public byte sms81number16;
        [FieldOffset(587)] public byte sms81number17;
        [FieldOffset(588)] public byte sms81number18;
        [FieldOffset(589)] public byte sms81number19;
        /// <summary>
        /// SMS82 is the sixteenth and last SMS record, spanning bytes 590 to 611, since 260 + 22 ×
        /// 15 = 590.
        /// </summary>
        [FieldOffset(590)] public UInt16 SMS82EnableTime;
        [FieldOffset(592)] public byte sms82number0;
        [FieldOffset(593)] public byte sms82number1;
        [FieldOffset(594)] public byte sms82number2;
        [FieldOffset(595)] public byte sms82number3;
        [FieldOffset(596)] public byte sms82number4;
        [FieldOffset(597)] public byte sms82number5;
        [FieldOffset(598)] public byte sms82number6;
        [FieldOffset(599)] public byte sms82number7;
        [FieldOffset(600)] public byte sms82number8;
        [FieldOffset(601)] public byte sms82number9;
        [FieldOffset(602)] public byte sms82number10;
        [FieldOffset(603)] public byte sms82number11;
        [FieldOffset(604)] public byte sms82number12;
        [FieldOffset(605)] public byte sms82number13;
        [FieldOffset(606)] public byte sms82number14;
        [FieldOffset(607)] public byte sms82number15;
        [FieldOffset(608)] public byte sms82number16;
        [FieldOffset(609)] public byte sms82number17;
        [FieldOffset(610)] public byte sms82number18;
        /// <summary>
        /// sms82number19 at byte 611 is the last declared byte. The remaining 156 bytes, 612 to
        /// 767, make up the declared 768, and a new field placed there moves no existing offset.
        /// </summary>
        [FieldOffset(611)] public byte sms82number19;
    };
}
