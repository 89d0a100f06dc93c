/*
 * Unit tests for the non-graph parts of the program: signal correlation, word-file loading with a
 * translation laid over English, general and per-location configuration stores, unit lists with a
 * saved default, time conversions in UTC and local time, and the decoders for relative-value data,
 * hex pairs and 7-bit and 8-bit SMS messages. Tests that touch files put a Guid in the name, so
 * each run writes and reads its own copy.
 */
using System;
using System.IO;
using System.Text;
using Xunit;

namespace Tests
{
    public class CorrelatorTests
    {
        [Fact]
        public void CrossCorrelationPeaksAtTheKnownLag()
        {
            // The second series is the first delayed by this many samples, so the
            // cross-correlation should peak at index 7.
            const int lag = 7;
            float[] first = new float[200];
            float[] second = new float[200];
            // A fixed seed keeps the noise, and so the result, the same on every run.
            Random random = new Random(3);
            for (int i = 0; i < first.Length; i++)
            {
                first[i] = (float)random.NextDouble();
            }
            for (int i = 0; i < second.Length; i++)
            {
                // The first lag slots of the second series are zero, and slot i holds first[i -
                // 7]; for example, second[7] equals first[0].
                second[i] = i >= lag ? first[i - lag] : 0f;
            }
            float[] rxy, ryx;
            new correlator.CrossCorrelator().DoCorrelation(ref first, ref second, out rxy, out ryx);
            int best = 0;
            // Only lags 1 to 49 are searched, with lag 0 as the starting best; a peak elsewhere
            // would fail the test.
            for (int j = 1; j < 50; j++)
            {
                if (rxy[j] > rxy[best]) best = j;
            }
            Assert.Equal(lag, best);
            // At the true lag the other direction should correlate less, which shows that the two
            // outputs are not simply swapped.
            Assert.True(ryx[lag] < rxy[lag]);
        }
    }

    public class WordsFileTests
    {
        [Fact]
        public void EnglishSetsTheCountAndTheTranslationIsReadOverIt()
        {
            string name = "words" + Guid.NewGuid().ToString("N");
            string home = TestSettings.Home;
            string config = Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.Config, name);
            // One element a line, as SaveWords writes them.
            File.WriteAllText(config + ".eng", "<WordFile>\n<Description>d</Description>\n<Language>English</Language>\n"
                + "<w0>Cancel</w0>\n<w1>Channel {{d1}}</w1>\n<w2>{{hot}}Open</w2>\n<w3>Stop</w3>\n</WordFile>");
            // The French file overrides w0 and w3 and adds w7, which lies past the four words the
            // English file defines.
            File.WriteAllText(config + ".fr", "<WordFile>\n<Language>Francais</Language>\n<w0>Annuler</w0>\n<w3>Arret</w3>\n<w7>Hors</w7>\n</WordFile>");
            // The "fr" suffix selects the translation file, while the English file under the same
            // name supplies the word count.
            WordFiles.Words.SetWordFileName(name, "fr");
            // Passing true lets Activator call a non-public constructor; the instance loads the
            // files chosen above.
            WordFiles.Words words = (WordFiles.Words)Activator.CreateInstance(typeof(WordFiles.Words), true);

            // Untranslated words keep their English text, placeholders such as {{d1}} pass through
            // unchanged, and {{hot}} becomes the & hotkey marker.
            Assert.Equal(new[] { "Annuler", "Channel {{d1}}", "&Open", "Arret" }, words.Copy());
            // Index 7 is outside the count set by English, so the translation's w7 is ignored and
            // Get returns the error text.
            Assert.Equal("*Word File Error*", words.Get(7));
            Assert.Equal("Francais", WordFiles.Words.GetFileLanguage(config + ".fr"));
        }
    }

    public class ConfigurationStoreTests
    {
        [Fact]
        public void GeneralConfigurationLoadsBackWhatWasSavedAndDefaultsWithoutAFile()
        {
            string home = TestSettings.Home;
            // A fresh file name means no configuration file exists yet, so the first load has
            // nothing to read.
            ConfigurationStore.Configuration.SetGeneralConfigurationFileName("Config" + Guid.NewGuid().ToString("N") + ".xml");
            ConfigurationStore.Configuration store = ConfigurationStore.Configuration.GetInstance();
            // The load fails but still leaves defaults in place, as the next two asserts show.
            Assert.False(store.LoadGeneralConfiguration());
            cyviRel.Configurations.GeneralConfiguration config = store.GetConfiguration();
            Assert.Equal("Main", config.Database1.databaseName);
            Assert.Equal(7, config.FileSelection.DataPeriod.DataSelectionDayCount);

            config.Database1.databaseName = "North";
            config.Communications.AlwaysDirect = true;
            config.FileSelection.DataPeriod.DataSelectionDayCount = 12;
            // These values are changed after the save, so the reload below must overwrite them
            // from the file.
            Assert.True(store.SaveGeneralConfiguration());
            config.Database1.databaseName = "changed";
            config.Communications.AlwaysDirect = false;

            // The asserts read the same config object taken before the save, so loading fills in
            // that instance rather than handing back a new one.
            Assert.True(store.LoadGeneralConfiguration());
            Assert.Equal("North", config.Database1.databaseName);
            Assert.True(config.Communications.AlwaysDirect);
            Assert.Equal(12, config.FileSelection.DataPeriod.DataSelectionDayCount);
        }

        [Fact]
        public void LocationConfigurationLoadsBackWhatWasSavedAndDefaultsWithoutAFile()
        {
            string folder = TestSettings.NewFolder();
            LocationConfigurationStore.LocationConfiguration location = new LocationConfigurationStore.LocationConfiguration("Site", folder);
            // The value is set to 5 first, so the assert that follows proves a failed load resets
            // it to the default of 21600 seconds (6 hours).
            location.DataCollector.DataCollectorCallTimeSeconds = 5;
            Assert.False(location.LoadLocationConfiguration());
            Assert.Equal(21600, location.DataCollector.DataCollectorCallTimeSeconds);

            location.TelNumbers.SimNumber = "07700900123";
            location.TelNumbers.PortMode = ConfigurationStore.Configuration.portType.smsComPort;
            location.Csv[2].ExportData = true;
            location.Csv[2].ExportFileFilename = "flow.csv";
            location.ExceedanceLevels[3].High = 4.5f;
            location.Position.Latitude = 51.5;
            Assert.True(location.SaveLocationConfiguration());

            // A second instance on the same folder proves that the values come from the saved file
            // and not from memory.
            LocationConfigurationStore.LocationConfiguration loaded = new LocationConfigurationStore.LocationConfiguration("Site", folder);
            Assert.True(loaded.LoadLocationConfiguration());
            Assert.Equal("07700900123", loaded.TelNumbers.SimNumber);
            Assert.Equal(ConfigurationStore.Configuration.portType.smsComPort, loaded.TelNumbers.PortMode);
            // Indexed entries such as Csv[2] and ExceedanceLevels[3] must survive the round trip
            // at the same positions.
            Assert.True(loaded.Csv[2].ExportData);
            Assert.Equal("flow.csv", loaded.Csv[2].ExportFileFilename);
            Assert.Equal(4.5f, loaded.ExceedanceLevels[3].High);
            Assert.Equal(51.5, loaded.Position.Latitude);
        }
    }

    public class UnitStoreTests
    {
        [Fact]
        public void UnitsAreFoundByGroupAndTheChosenDefaultIsKept()
        {
            string home = TestSettings.Home;
            string name = "units" + Guid.NewGuid().ToString("N") + ".xml";
            File.WriteAllText(Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.Config, name),
                "<Units><UnitBaseType baseType=\"1\" name=\"Metric\" /><UnitBaseType baseType=\"2\" name=\"Imperial\" />"
                + "<UnitType code=\"1\" name=\"Pressure\">"
                + "<Unit baseType=\"1\" name=\"Metre\" shortname=\"m\" factorX=\"1\" factorY=\"1\" offset=\"0\" />"
                + "<Unit baseType=\"1\" name=\"Bar\" shortname=\"bar\" factorX=\"10.2\" factorY=\"1\" offset=\"0\" />"
                + "<Unit baseType=\"2\" name=\"PSI\" shortname=\"psi\" factorX=\"1.42\" factorY=\"1\" offset=\"0\" />"
                + "<Unit baseType=\"0\" name=\"Percent\" shortname=\"%\" factorX=\"1\" factorY=\"1\" offset=\"0\" />"
                + "</UnitType></Units>");
            // The file defines one unit type (code 1) with two Metric units, one Imperial unit,
            // and Percent with base type 0.
            UnitStore.Units.SetUnitsFileName(name);
            UnitStore.Units units = (UnitStore.Units)Activator.CreateInstance(typeof(UnitStore.Units), true);

            UnitStore.Units.unitStruct unit;
            // Group (1, 1) counts 3: Metre, Bar and Percent. Group (2, 1) counts 2: PSI and
            // Percent. Base type 0 is counted in each group.
            Assert.Equal(3, units.GetCount(1, 1));
            Assert.Equal(2, units.GetCount(2, 1));
            Assert.Equal(2, units.GetUnit("PSI", 2, 1, out unit));
            Assert.Equal(1.42, unit.unitFactorX);
            // PSI is asked for in the Metric group, where it does not appear, so the result is -1.
            Assert.Equal(-1, units.GetUnit("PSI", 1, 1, out unit));
            units.GetDefaultUnit(1, 1, out unit);
            // With no default chosen yet, the first Metric unit in the file is taken as the
            // default.
            Assert.Equal("Metre", unit.unitName);

            units.SetDefaultUnit(1, 1, "Bar");
            Assert.True(units.SaveDefaultUnits());
            // A new instance reads the saved default back and returns Bar's full record, including
            // factorX 10.2.
            UnitStore.Units reloaded = (UnitStore.Units)Activator.CreateInstance(typeof(UnitStore.Units), true);
            reloaded.GetDefaultUnit(1, 1, out unit);
            Assert.Equal("Bar", unit.unitName);
            Assert.Equal(10.2, unit.unitFactorX);
        }
    }

    public class TimeConversionTests
    {
        [Fact]
        public void TicksAndComponentsConvertBothWays()
        {
            // Arguments go seconds, minutes, hours, day, month, year, and the two-digit year 24
            // stands for 2024; the result equals .NET's file time, which counts 100 ns ticks.
            long ticks = timeConvert.TimeCoversions.TimeDateToTicks(7, 5, 9, 29, 2, 24);
            Assert.Equal(new DateTime(2024, 2, 29, 9, 5, 7, DateTimeKind.Utc).ToFileTimeUtc(), ticks);
            int[] components = new int[6];
            timeConvert.TimeCoversions.TicksToTimeArraySMHDMY(ticks, components);
            // The array comes back in the same seconds-to-year order, but the year is given in
            // full as 2024.
            Assert.Equal(new[] { 7, 5, 9, 29, 2, 2024 }, components);
            Assert.Equal(ticks, timeConvert.TimeCoversions.TimeArraySMHDMYToTicks(components));

            // Out-of-range day and month fall back to 1; years 101 to 200 count from 1900.
            Assert.Equal(timeConvert.TimeCoversions.DateToTicks(1, 1, 2050), timeConvert.TimeCoversions.DateToTicks(0, 13, 150));
            // The sum is 3750 s (1 h 2 min 30 s) at 10,000,000 ticks a second, plus 250 ms as
            // 2,500,000 ticks, so the arguments read as milliseconds, seconds, minutes, hours.
            Assert.Equal(37500000000L + 2500000L, timeConvert.TimeCoversions.TimeToTicks(250, 30, 2, 1));

            string text;
            // The added 1,234,567 ticks are 0.1234567 s, and the string shows it to milliseconds
            // as .123.
            timeConvert.TimeCoversions.TicksToTimeString(ticks + 1234567, out text, true, true, false);
            Assert.Equal("09:05:07.123", text);

            int day, month, year;
            // 86400 seconds is one day counted from the start of 1980, which gives 2 January 1980,
            // a Wednesday; the day of the week is the return value.
            Assert.Equal((int)DayOfWeek.Wednesday, timeConvert.TimeCoversions.SecondsToDateComponents(86400, 1980, out day, out month, out year));
            Assert.Equal(new[] { 2, 1, 1980 }, new[] { day, month, year });

            long local = timeConvert.TimeCoversionsLocal.TimeDateToTicks(7, 5, 9, 29, 2, 24);
            // The local variant matches .NET's local file time for the same wall-clock components.
            Assert.Equal(new DateTime(2024, 2, 29, 9, 5, 7, DateTimeKind.Local).ToFileTime(), local);
            timeConvert.TimeCoversionsLocal.TicksToTimeArraySMHDMY(local, components);
            Assert.Equal(new[] { 7, 5, 9, 29, 2, 2024 }, components);
            // The local variant returns 0 for 31 April, an impossible date, instead of falling
            // back to day 1 as the UTC variant does; the year is passed here in full.
            Assert.Equal(0, timeConvert.TimeCoversionsLocal.TimeDateToTicks(0, 0, 0, 31, 4, 2024));
        }
    }

    public class DecodingTests
    {
        [Fact]
        public void RalveRaExpandsRunLengthThenRelativeValues()
        {
            // 80 + two bytes is an absolute value (16); 1 adds one; three equal bytes are
            // followed by a count of further copies (2).
            byte[] encoded = { 80, 16, 0, 1, 1, 1, 2 };
            short[] values;
            RalveRa.DataCompression compression = new RalveRa.DataCompression();
            // With the third argument 3, the count byte 2 after three equal 1 bytes adds two more
            // +1 steps: 16, 17, 18, 19, then 20 and 21.
            compression.DeCompress(encoded, out values, 3);
            Assert.Equal(new short[] { 16, 17, 18, 19, 20, 21 }, values);
            // With 0, runs are not expanded, so the final 2 acts as a plain step: 19 + 2 = 21,
            // giving five values.
            compression.DeCompress(encoded, out values, 0);
            Assert.Equal(new short[] { 16, 17, 18, 19, 21 }, values);

            // 0x20 carries a delta offset by 16, and escapes an absolute value's byte the same way.
            compression.RelativeDecode(new byte[] { 80, 0x20, 0x25, 0x01, 0x20, 14, 0xFF }, out values);
            // After the first value 0x0115, the pair 0x20, 14 gives the step 14 − 16 = −2
            // (0x0113), and 0xFF gives −1 (0x0112).
            Assert.Equal(new short[] { 0x0115, 0x0113, 0x0112 }, values);
        }

        [Fact]
        public void IntelHexPairsDecodeToBytes()
        {
            intelHexConversion.IntelHexConversion converter = new intelHexConversion.IntelHexConversion();
            Assert.Equal(0x3F, converter.DecodeIntelHex((byte)'3', (byte)'F'));
            Assert.Equal(0xA0, converter.DecodeIntelHex((byte)'a', (byte)'0'));
            // A non-hex character such as 'G' gives a zero high nibble instead of an exception,
            // and lowercase digits are accepted.
            Assert.Equal(0x0B, converter.DecodeIntelHex((byte)'G', (byte)'b'));
        }

        [Fact]
        public void DecoderReadsTheSevenBitTextTheBuilderPacked()
        {
            byte[] text = Encoding.ASCII.GetBytes("STATUS?");
            int length;
            byte[] pdu;
            new SMSBuilderDecoder.SMSBuilder().EncodeOutgoing7BitSMS("+447700900123".ToCharArray(), "07700900456".ToCharArray(),
                text, text.Length, out length, out pdu);
            string hex = Encoding.ASCII.GetString(pdu);
            // Service centre (7 octets, international), SMS-SUBMIT, reference 0, destination of
            // 11 digits padded with F, protocol 0, 7-bit coding, 7 septets.
            Assert.StartsWith("0791447700091032" + "0100" + "0B817007900054F6" + "0000" + "07", hex);
            // The reported length leaves out the 8 service-centre octets: the length byte and the
            // 7 octets it counts.
            Assert.Equal(hex.Length / 2 - 8, length);

            byte[] data = new byte[hex.Length / 2];
            intelHexConversion.IntelHexConversion converter = new intelHexConversion.IntelHexConversion();
            for (int i = 0; i < data.Length; i++)
            {
                // The PDU is ASCII hex, so each pair of characters becomes one octet.
                data[i] = converter.DecodeIntelHex(pdu[i * 2], pdu[i * 2 + 1]);
            }
            // User data starts at octet 21: 8 service-centre octets, then the first octet,
            // reference, address length, address type, 6 address octets, protocol and coding, with
            // the septet count at octet 20.
            byte[] userData = new byte[data.Length - 21];
            Array.Copy(data, 21, userData, 0, userData.Length);
            Assert.Equal("STATUS?", new string(new SMSBuilderDecoder.SMSDecoder().DecodePDU7BitSMSMessage(userData, data[20])));

            // Without a service centre the modem's own is used; 8-bit data is sent as it is.
            new SMSBuilderDecoder.SMSBuilder().EncodeOutgoing8BitSMS(null, "123".ToCharArray(), new byte[] { 0x1A, 0xFF }, 2, out length, out pdu);
            Assert.Equal("00" + "0100" + "038121F3" + "0004" + "02" + "1AFF", Encoding.ASCII.GetString(pdu));
            // 11 octets: two for the type and reference, four for the address, two for protocol
            // and coding, one for the length, and two of data. The leading 00 is not counted.
            Assert.Equal(11, length);
        }
    }
}
