/*
 * Holds one logger's configuration as three marshalled binary layouts: a main header, one
 * hardware-channel header per physical channel and one file data header per recording file. It
 * offers typed getters and setters over their raw byte fields. Headers arrive as byte blocks
 * through the CopyByteArrayInto methods, after SetLoggerHeader has sized the channel and file
 * arrays from the main header's counts, and the static CopyInto methods turn them back into bytes.
 * Each CreateUpload method builds one command packet (two-byte code, two-byte length, payload)
 * from the current values; when uploadModifyLoggerHeader exists, it also writes the same values
 * into that second instance, so the instance tracks what was sent. Times are kept as seconds,
 * minutes, hours, day, month and two-digit year, and a download time-correction offset shifts
 * real, start and last-data times as they are read out. Most per-file and per-channel accessors
 * ignore out-of-range indexes and report through a bool.
 */
using System;
using System.Runtime.InteropServices;
using timeConvert;
using standardTypeByteArrayConversions;

namespace valbeLia
{
	/// <summary>
	/// Each instance holds one logger configuration. The constructor always starts from
	/// SetDefaultHeader, so a new object has 4 channel headers and 8 file headers before any
	/// downloaded bytes are loaded into it.
	/// </summary>
	public class ValbeLia
	{
		/// <summary>
		/// Second instance that mirrors each value a CreateUpload method packs. It is created by
		/// InitialiseUploadModifyLoggerHeader and cleared by SetDefaultHeader. While it is null,
		/// the upload builders only produce packets and record nothing.
		/// </summary>
		public ValbeLia uploadModifyLoggerHeader;
		/// <summary>
		/// Seconds added to real, start and last-data times when they are read.
		/// ApplyDataTimeCorrection stores it negated and SetLoggerHeader zeroes it. Zero means no
		/// shift, and the readers then skip the tick conversion entirely.
		/// </summary>
		private long downloadedDataTimeCorrectionOffsetSeconds;
		/// <summary>
		/// Ticks of the PC time captured when SetLoggerHeader ran, taken in the same time mode
		/// later used for uploads. GetRealTimeError measures the logger clock against this value.
		/// </summary>
		public long downloadTimeTicks;

		/// <summary>
		/// Main header, filled by marshalling raw bytes. Its hardwareChannels and recordingChannels
		/// counts decide the sizes SetLoggerHeader gives the two arrays below.
		/// </summary>
		public ValbeLiaStruct  loggerHeader;
		/// <summary>
		/// One entry per hardware channel, indexed from zero by the accessors. The whole array is
		/// replaced, and so emptied, each time SetLoggerHeader runs.
		/// </summary>
		public GCRLoggerHardwareChannelHeaderStruct[]  loggerChannelHeaders;
		/// <summary>
		/// One entry per recording file, indexed from zero. SetLoggerDataHeaderCount fills each
		/// entry with default rates, times, a disabled status and a channel chosen by index.
		/// </summary>
		public GCRLoggerFileDataHeaderStruct[]  loggerFileDataHeaders;

		/// <summary>
		/// Logging modes offered for analogue channels whatever the flow mode.
		/// GetLoggingModeValuesAnalogue hands out this same array reference, so a caller that
		/// writes into it changes the list for every later caller.
		/// </summary>
		private readonly int[] loggingModeSinglePhaseValuesAnalogue = new int[] { (int)LoggingModes.Average, (int)LoggingModes.Instantaneous, (int)LoggingModes.Minimum, (int)LoggingModes.Maximum };


		/// <summary>
		/// Digital mode list used by the default branch of GetLoggingModeValuesDigital, which
		/// covers undefined, common and any unlisted flow modes. It has no PIT entries.
		/// </summary>
		private readonly int[] loggingModeSinglePhaseValuesDigital = new int[] { (int)LoggingModes.Count, (int)LoggingModes.MinimumCount, (int)LoggingModes.MaximumCount, (int)LoggingModes.MinimumEvent, (int)LoggingModes.MaximumEvent, (int)LoggingModes.Event };
		/// <summary>
		/// Digital modes for TimedSinglePhase: the six counting and event modes plus both PIT
		/// modes.
		/// </summary>
		private readonly int[] loggingModeSinglePhaseTimeBasedValuessDigital = new int[] { (int)LoggingModes.Count, (int)LoggingModes.MinimumCount, (int)LoggingModes.MaximumCount, (int)LoggingModes.MinimumEvent, (int)LoggingModes.MaximumEvent, (int)LoggingModes.Event, (int)LoggingModes.PIT, (int)LoggingModes.PITCumulative };
		/// <summary>
		/// For TimedMultiPhase only the two PIT modes are offered.
		/// </summary>
		private readonly int[] loggingModeTimeBasedValuesDigital = new int[] { (int)LoggingModes.PIT, (int)LoggingModes.PITCumulative };
		/// <summary>
		/// For PulseTimed only plain PIT is offered.
		/// </summary>
		private readonly int[] loggingModePITValuesDigital = new int[] { (int)LoggingModes.PIT };
		/// <summary>
		/// For the StateTime flow mode only the StateTime logging mode is offered.
		/// </summary>
		private readonly int[] loggingModeStateValuesDigital = new int[] { (int)LoggingModes.StateTime };

		/// <summary>
		/// Transient modes offered to callers. ThresholdFast and ROCFast are decoded and stored by
		/// the transient accessors but do not appear in this list.
		/// </summary>
		private readonly int[] loggingModeTransientValues = new int[] { (int)TransientLoggingModes.Simple, (int)TransientLoggingModes.ThresholdSlow, (int)TransientLoggingModes.ROCSlow };


		public int[] GetLoggingModeValuesAnalogue()
		{
			return loggingModeSinglePhaseValuesAnalogue;
		}

		public int[] GetLoggingModeValuesTransient()
		{
			return loggingModeTransientValues;
		}

		/// <summary>
		/// Chooses the digital mode list from the main header's flowModes byte, so the answer
		/// changes after a header download or SetDefaultHeader. An unknown byte falls through to
		/// the default list.
		/// </summary>
		public int[]  GetLoggingModeValuesDigital()
		{
            switch (loggerHeader.flowModes)
            {
                case (byte)FlowModes.TimedSinglePhase:
                    return loggingModeSinglePhaseTimeBasedValuessDigital;
                case (byte)FlowModes.TimedMultiPhase:
                    return loggingModeTimeBasedValuesDigital;
                case (byte)FlowModes.PulseTimed:
                    return loggingModePITValuesDigital;
                case (byte)FlowModes.StateTime:
                    return loggingModeStateValuesDigital;
                case (byte)FlowModes.Undefined:
                case (byte)FlowModes.CommonBazooka:
                default:
                    return loggingModeSinglePhaseValuesDigital;
            }
		}



		/// <summary>
		/// Construction always goes through SetDefaultHeader, which reads the logger time mode from
		/// the configuration singleton, so that singleton is consulted whenever an instance is
		/// built.
		/// </summary>
		public ValbeLia ()
		{
			SetDefaultHeader();
		}

		/// <summary>
		/// Rebuilds a default configuration: a zeroed main header, 4 hardware channels, 8 recording
		/// files, timed single-phase flow mode and PIT divider 1. The channels are then set up as
		/// digital, with unitsPerPulse 10000 and units 256, except channel index 1, which is made a
		/// pressure channel. Any previous shadow header is dropped.
		/// </summary>
		public void SetDefaultHeader()
		{
			// start fresh with the values in the loggerHeader
			loggerHeader = new ValbeLiaStruct();
			// Dropped before SetLoggerHeader runs, so the real-time packet built inside that call
			// does not write into an old shadow instance.
			uploadModifyLoggerHeader = null;

			// set the  loggerHeader
			byte[]  header = new byte[GetLoggerHeaderSize()];
			for (int j=0; j < header.Length; j++)
				header[j] = 0;
			CopyByteArrayIntoLoggerHeader(header);

			// The counts must be set before SetLoggerHeader, because that call sizes the channel
			// and file arrays from them. With 8 files over 4 channels, files 0 to 7 get channels
			// 0, 1, 2, 3, 0, 1, 2, 3.
			loggerHeader.hardwareChannels = 4;
			loggerHeader.recordingChannels = 8;
			loggerHeader.flowModes = (byte)FlowModes.TimedSinglePhase;
			loggerHeader.pitPulseDivider = 1;
			// Besides storing the header, this call re-validates the identity, rebuilds both
			// arrays with file defaults and records downloadTimeTicks using the configured time
			// mode.
			SetLoggerHeader(loggerHeader, ConfigurationStore.Configuration.GetInstance().GetLoggerTimeMode());

			// This loop has to come after SetLoggerHeader, because that call replaces
			// loggerChannelHeaders with zeroed entries.
			for (int j=0; j < loggerHeader.hardwareChannels; j++)
			{
				loggerChannelHeaders[j].channelType = (ushort)HardwareChannelType.Digital;
				loggerChannelHeaders[j].unitsPerPulse = 10000;
				loggerChannelHeaders[j].units = 256;
			}
			// Index 1, the second channel, is overridden after the loop so it ends up as the one
			// pressure channel.
			loggerChannelHeaders[1].channelType = (ushort)HardwareChannelType.Pressure;

			// The offset is already zero after SetLoggerHeader; this call keeps a fresh
			// configuration free of any time shift.
			ApplyDataTimeCorrection(0);
		}

		/// <summary>
		/// Resizes the channel header array to the given count, keeping the leading entries.
		/// Growing from 4 to 6 keeps entries 0 to 3 and adds two zeroed ones; shrinking to 2 keeps
		/// entries 0 and 1. The file headers and their hardwareChannelNumber values are left
		/// untouched.
		/// </summary>
		public void UpdateDefaultHeaderChannelCount(int  channels)
		{
			// set the  loggerHeader
			if (loggerChannelHeaders != null)
			{
				// Keeps a reference to the old array so its entries can be copied after the field
				// is replaced.
				GCRLoggerHardwareChannelHeaderStruct[] bkloggerChannelHeaders  = loggerChannelHeaders;
				if (loggerChannelHeaders.Length > channels)
				{
					loggerChannelHeaders = new GCRLoggerHardwareChannelHeaderStruct[channels];
					for (int i = 0; i < channels; i++)
						loggerChannelHeaders[i] = bkloggerChannelHeaders[i];
				}
				else if (loggerChannelHeaders.Length < channels)
				{
					// Only the old entries are copied; the added slots keep the zero value of the
					// struct.
					int oldcount = loggerChannelHeaders.Length;
					loggerChannelHeaders = new GCRLoggerHardwareChannelHeaderStruct[channels];
					for (int i = 0; i < oldcount; i++)
						loggerChannelHeaders[i] = bkloggerChannelHeaders[i];
				}
			}
			else
			{
				// With no array yet, this only allocates zeroed entries of the requested count.
				SetLoggerHardwareChannelHeaderCount(channels);
			}
			// Updated in every branch, so the header count and the array length agree afterwards.
			// The cast keeps only the low 16 bits of the count.
			loggerHeader.hardwareChannels = (ushort)channels;
		}

		/// <summary>
		/// Stores the negation, so an offset of 3600 gives -3600 and each corrected time read later
		/// comes out one hour earlier. Passing zero turns the correction off.
		/// </summary>
		public void ApplyDataTimeCorrection(long timeOffsetSeconds)
		{
			downloadedDataTimeCorrectionOffsetSeconds = -timeOffsetSeconds;
		}



		/// <summary>
		/// Returns the count from the main header, not the array length. After SetLoggerHeader or
		/// UpdateDefaultHeaderChannelCount the two agree.
		/// </summary>
		public int GetLoggerHardwareChannelHeaderCount()
		{
			return (loggerHeader.hardwareChannels);
		}

		/// <summary>
		/// Allocates a new zeroed array only when the array is missing or its length differs.
		/// Calling with the current length keeps the existing entries.
		/// </summary>
		public void SetLoggerHardwareChannelHeaderCount(int channelCount)
		{
			if ((loggerChannelHeaders == null) || (loggerChannelHeaders.Length != channelCount))
				loggerChannelHeaders = new GCRLoggerHardwareChannelHeaderStruct[channelCount];
		}



		/// <summary>
		/// Returns the recording-file count from the main header, which SetLoggerHeader also used
		/// to size the file array.
		/// </summary>
		public int GetLoggerDataHeaderCount()
		{
			return (loggerHeader.recordingChannels);
		}

		/// <summary>
		/// Makes sure the file header array has headerCount entries, then resets every entry to
		/// defaults even when the array is reused. Each entry gets channel i modulo the hardware
		/// channel count, file number 0, start time bytes 0,0,0,1,1,10 and stop time bytes
		/// 0,0,0,1,2,10 (month 2 instead of 1), disabled status, sample rate 30 in mode 0, logging
		/// rate 15 in mode 1, and cyclic on.
		/// </summary>
		public void SetLoggerDataHeaderCount(int headerCount)
		{
			if ((loggerFileDataHeaders == null) || (loggerFileDataHeaders.Length != headerCount))
				loggerFileDataHeaders = new GCRLoggerFileDataHeaderStruct[headerCount];

			// clear all the headers ...
			for (byte i=0; i < headerCount; i++)
			{
				loggerFileDataHeaders[i].hardwareChannelNumber = 0;
				// Guards against a zero channel count, where the modulo would throw; with no
				// channels, every file stays on channel 0.
				if (loggerHeader.hardwareChannels > 0)
					loggerFileDataHeaders[i].hardwareChannelNumber = (byte)(i % loggerHeader.hardwareChannels);
				loggerFileDataHeaders[i].fileNumber = 0;

				loggerFileDataHeaders[i].startTimeb0 = 0;
				loggerFileDataHeaders[i].startTimeb1 = 0;
				loggerFileDataHeaders[i].startTimeb2 = 0;
				loggerFileDataHeaders[i].startTimeb3 = 1;
				loggerFileDataHeaders[i].startTimeb4 = 1;
				loggerFileDataHeaders[i].startTimeb5 = 10;

				loggerFileDataHeaders[i].stopTimeb0 = 0;
				loggerFileDataHeaders[i].stopTimeb1 = 0;
				loggerFileDataHeaders[i].stopTimeb2 = 0;
				loggerFileDataHeaders[i].stopTimeb3 = 1;
				loggerFileDataHeaders[i].stopTimeb4 = 2;
				loggerFileDataHeaders[i].stopTimeb5 = 10;

				// Every file starts disabled, so CreateUploadFileRecordingStateFileByteArray sends
				// Disable_File for it until its status is changed.
				loggerFileDataHeaders[i].recordingStatus = (ushort)RecordingStatus.Disabled;
				loggerFileDataHeaders[i].sampleRateMode = 0;
				loggerFileDataHeaders[i].sampleRate = 30;
				loggerFileDataHeaders[i].loggingRateMode = 1;
				loggerFileDataHeaders[i].loggingRate = 15;
                loggerFileDataHeaders[i].cyclic = (byte)Cyclic.True;
			}
		}

		/// <summary>
		/// Adopts a downloaded main header and resets everything that depends on it. The order
		/// matters: the identity is cleaned first, then both arrays are discarded and rebuilt from
		/// the header's counts with file defaults, then the current PC time for realTimeMode is
		/// captured in downloadTimeTicks and the correction is cleared. Channel and file header
		/// bytes must be loaded after this call, because it replaces both arrays.
		/// </summary>
		public void SetLoggerHeader(ValbeLiaStruct  header, int realTimeMode)
		{
			loggerHeader = header;
			// Round-trips the identity through ValidateIdentity, so bytes outside the allowed set
			// become '_' and all 64 identity bytes are rewritten with zero padding.
			SetIdentityString(GetIdentityString());

			// Nulling both arrays forces the two count calls below to allocate, even when the
			// counts match the old arrays.
			loggerChannelHeaders = null;
			loggerFileDataHeaders = null;

			SetLoggerHardwareChannelHeaderCount(loggerHeader.hardwareChannels);
			SetLoggerDataHeaderCount(loggerHeader.recordingChannels);

            // Reuses the real-time packet builder just to read the clock in the right mode. It
            // also writes that time into uploadModifyLoggerHeader when one exists.
            CreateUploadRealTimeByteArray(out byte[] uploadData, realTimeMode);
            // Payload bytes 4 to 9 hold seconds, minutes, hours, day, month and two-digit year,
            // following the four-byte command header.
            int[] temp = new int[6];
            temp[0] = uploadData[4];
            temp[1] = uploadData[5];
            temp[2] = uploadData[6];
            temp[3] = uploadData[7];
            temp[4] = uploadData[8];
            temp[5] = uploadData[9];
			downloadTimeTicks = timeConvert.TimeCoversions.TimeArraySMHDMYToTicks(temp);
			// Cleared last, so reads straight after a header load stay uncorrected until
			// ApplyDataTimeCorrection is called.
			downloadedDataTimeCorrectionOffsetSeconds = 0;
		}

		/// <summary>
		/// hardwareChannel is one-based here, so channel 1 writes index 0, unlike the zero-based
		/// accessors further down.
		/// </summary>
		public void SetLoggerHardwareChannelHeader(int hardwareChannel, GCRLoggerHardwareChannelHeaderStruct header)
		{
			if (loggerChannelHeaders.Length >= (hardwareChannel - 1))
				loggerChannelHeaders[hardwareChannel - 1] = header;
		}

		/// <summary>
		/// dataSet is one-based here: set 1 writes index 0 of the file header array.
		/// </summary>
		public void SetLoggerDataHeader(int dataSet, GCRLoggerFileDataHeaderStruct header)
		{
			if (loggerFileDataHeaders.Length >= (dataSet - 1))
				loggerFileDataHeaders[dataSet - 1] = header;
		}

		/// <summary>
		/// The size comes from the marshalled layout of the struct, which is the number of bytes
		/// one header block occupies in the byte arrays these methods read and write.
		/// </summary>
		public static int GetLoggerHeaderSize()
		{
			return (Marshal.SizeOf(typeof(ValbeLiaStruct)));
		}

		public static int GetLoggerHardwareChannelHeaderSize()
		{
			return (Marshal.SizeOf(typeof(GCRLoggerHardwareChannelHeaderStruct)));
		}

		public static int GetLoggerRecordingDataHeaderSize()
		{
			return (Marshal.SizeOf(typeof(GCRLoggerFileDataHeaderStruct)));
		}

		/// <summary>
		/// Replaces the main header with the struct marshalled from the start of data. An array
		/// shorter than the header is ignored and leaves the header unchanged; a longer one
		/// contributes only its first GetLoggerHeaderSize bytes. The new counts do not resize the
		/// arrays; SetLoggerHeader does that.
		/// </summary>
		public void CopyByteArrayIntoLoggerHeader(byte[] data)
		{
			if (data.Length >= GetLoggerHeaderSize())
			{
				// Pinning keeps the array at a fixed address while PtrToStructure reads from it,
				// and the handle is freed straight after.
				GCHandle  h = GCHandle.Alloc(data, GCHandleType.Pinned);
				loggerHeader = (ValbeLiaStruct)  Marshal.PtrToStructure(h.AddrOfPinnedObject(), typeof(ValbeLiaStruct));
				h.Free();
			}
		}

		/// <summary>
		/// Decodes one channel header from data starting at dataStartIndex. The block is first
		/// copied into its own array so the pinned pointer starts exactly at the block. Nothing
		/// changes when data is too short or channel is past the end of the array, and the array
		/// itself must already exist.
		/// </summary>
		public void CopyByteArrayIntoLoggerHardwareChannelHeader(int channel, byte[] data, int dataStartIndex)
		{
			if (data.Length >= dataStartIndex + GetLoggerHardwareChannelHeaderSize())
			{
				byte[] tempdata = new byte[GetLoggerHardwareChannelHeaderSize()];

				for (int i = 0; i < tempdata.Length; i++)
					tempdata[i] = data[i + dataStartIndex];

				GCHandle  h = GCHandle.Alloc(tempdata, GCHandleType.Pinned);
				// The index check comes after the copy, so an out-of-range channel costs the copy
				// but stores nothing.
				if (loggerChannelHeaders.Length > channel)
					loggerChannelHeaders[channel] = (GCRLoggerHardwareChannelHeaderStruct)  Marshal.PtrToStructure(h.AddrOfPinnedObject(), typeof(GCRLoggerHardwareChannelHeaderStruct));
				h.Free();
			}
		}

		/// <summary>
		/// Same scheme as the channel version: one file header block is cut out at dataStartIndex
		/// and marshalled into loggerFileDataHeaders[fileNumber] when that index exists.
		/// </summary>
		public void CopyByteArrayIntoLoggerFileDataHeader(int fileNumber, byte[] data, int dataStartIndex)
		{
			if (data.Length >= dataStartIndex + GetLoggerRecordingDataHeaderSize())
			{
				byte[] tempdata = new byte[GetLoggerRecordingDataHeaderSize()];

				for (int i = 0; i < tempdata.Length; i++)
					tempdata[i] = data[i + dataStartIndex];

				GCHandle  h = GCHandle.Alloc(tempdata, GCHandleType.Pinned);
				if (loggerFileDataHeaders.Length > fileNumber)
					loggerFileDataHeaders[fileNumber] = (GCRLoggerFileDataHeaderStruct)  Marshal.PtrToStructure(h.AddrOfPinnedObject(), typeof(GCRLoggerFileDataHeaderStruct));
				h.Free();
			}
		}

		/// <summary>
		/// Builds a display string from the five version bytes as raw characters: V, two bytes, a
		/// dot, then three bytes. For example, bytes '1','2','3','4','5' give V12.345. Nothing is
		/// checked, so zero bytes appear as NUL characters in the result.
		/// </summary>
		public string GetFirmwareVersionString()
		{
			char c;
			string rstring;

			c = (char)loggerHeader.firmwareVersion0;
			rstring = "V" + c.ToString();

			c = (char)(loggerHeader.firmwareVersion1);
			rstring += c.ToString();
			rstring += ".";

			c = (char)(loggerHeader.firmwareVersion2);
			rstring += c.ToString();

			c = (char)(loggerHeader.firmwareVersion3);
			rstring += c.ToString();

			c = (char)(loggerHeader.firmwareVersion4);
			rstring += c.ToString();

			return (rstring);
		}

		/// <summary>
		/// Parses the five version bytes into numbers. Bytes 0 to 3 that are not ASCII digits (48
		/// to 57) are rewritten to '0' in the header itself, so this getter changes loggerHeader.
		/// The major number comes from bytes 0 and 1; the minor number from bytes 2 and 3, plus
		/// byte 4 when it is a digit. Example: '1','2','3','4','5' gives 12, 345, release;
		/// '0','1','0','2','b' gives 1, 2, not release.
		/// </summary>
		public void GetFirmwareVersion(out int majorVersion, out int minorVersion, out bool isRelease)
		{
			string vPart;

			majorVersion = 0;
			minorVersion = 0;
			isRelease = true;

			// Clamping first means Convert.ToInt32 sees only digits for the first four characters.
			if ((loggerHeader.firmwareVersion0 < 48) || (loggerHeader.firmwareVersion0 > 57))
				loggerHeader.firmwareVersion0 = 48;

			if ((loggerHeader.firmwareVersion1 < 48) || (loggerHeader.firmwareVersion1 > 57))
				loggerHeader.firmwareVersion1 = 48;

			if ((loggerHeader.firmwareVersion2 < 48) || (loggerHeader.firmwareVersion2 > 57))
				loggerHeader.firmwareVersion2 = 48;

			if ((loggerHeader.firmwareVersion3 < 48) || (loggerHeader.firmwareVersion3 > 57))
				loggerHeader.firmwareVersion3 = 48;

			vPart = "";
			vPart += ((char)(loggerHeader.firmwareVersion0)).ToString();
			vPart += ((char)(loggerHeader.firmwareVersion1)).ToString();
			vPart.Trim();
			if (vPart.Length > 0)
				majorVersion = Convert.ToInt32(vPart);

			vPart = "";
			vPart += ((char)(loggerHeader.firmwareVersion2)).ToString();
			vPart += ((char)(loggerHeader.firmwareVersion3)).ToString();
			// A fifth digit extends the minor number: '3','4','5' makes 345 rather than 34.
			if ((loggerHeader.firmwareVersion4 >= 48) && (loggerHeader.firmwareVersion4 <= 57))
				vPart += ((char)(loggerHeader.firmwareVersion4)).ToString();
			isRelease = true;
			// A lower-case (97 to 122) or upper-case (65 to 90) ASCII letter in byte 4 marks a
			// non-release build. Any other non-digit is simply left out of the minor number and
			// leaves the build marked as a release.
			if (( (loggerHeader.firmwareVersion4 >= 97) && (loggerHeader.firmwareVersion4 <= 122) ) || ( (loggerHeader.firmwareVersion4 >= 65) && (loggerHeader.firmwareVersion4 <= 90) ))
				isRelease = false;
			// Bytes 2 and 3 were clamped to digits, so vPart has at least two digits to parse.
			minorVersion = Convert.ToInt32(vPart); 
		}

		/// <summary>
		/// Concatenates the 16 product-type bytes as characters, without trimming or dropping zero
		/// bytes. The result is always 16 characters long and may end in NULs.
		/// </summary>
		public string GetProductType()
		{
			string rstring = "";

			rstring += ((char)(loggerHeader.productType0)).ToString();
			rstring += ((char)(loggerHeader.productType1)).ToString();
			rstring += ((char)(loggerHeader.productType2)).ToString();
			rstring += ((char)(loggerHeader.productType3)).ToString();

			rstring += ((char)(loggerHeader.productType4)).ToString();
			rstring += ((char)(loggerHeader.productType5)).ToString();
			rstring += ((char)(loggerHeader.productType6)).ToString();
			rstring += ((char)(loggerHeader.productType7)).ToString();

			rstring += ((char)(loggerHeader.productType8)).ToString();
			rstring += ((char)(loggerHeader.productType9)).ToString();
			rstring += ((char)(loggerHeader.productType10)).ToString();
			rstring += ((char)(loggerHeader.productType11)).ToString();

			rstring += ((char)(loggerHeader.productType12)).ToString();
			rstring += ((char)(loggerHeader.productType13)).ToString();
			rstring += ((char)(loggerHeader.productType14)).ToString();
			rstring += ((char)(loggerHeader.productType15)).ToString();

			return (rstring);
		}

		/// <summary>
		/// Stores the trimmed text as 16 bytes, cutting longer text and zero-padding shorter text.
		/// Each character keeps only its low 8 bits. Example: '  ABC ' stores 'A','B','C' followed
		/// by 13 zeros.
		/// </summary>
		public void SetProductType(string productType)
		{
			// create a fill string
			byte[]  fillString = new byte[16];

			// fill in with ASCII chars
			productType = productType.TrimStart();
			productType = productType.TrimEnd();

			for (int i = 0; i < 16; i++)
			{
				fillString[i] = 0;
				if (i < productType.Length)
					fillString[i] = (byte)(productType[i]);
			}

			loggerHeader.productType0 = fillString[ 0];
			loggerHeader.productType1 = fillString[ 1];
			loggerHeader.productType2 = fillString[ 2];
			loggerHeader.productType3 = fillString[ 3];
			loggerHeader.productType4 = fillString[ 4];
			loggerHeader.productType5 = fillString[ 5];
			loggerHeader.productType6 = fillString[ 6];
			loggerHeader.productType7 = fillString[ 7];
			loggerHeader.productType8 = fillString[ 8];
			loggerHeader.productType9 = fillString[ 9];
			loggerHeader.productType10 = fillString[10];
			loggerHeader.productType11 = fillString[11];
			loggerHeader.productType12 = fillString[12];
			loggerHeader.productType13 = fillString[13];
			loggerHeader.productType14 = fillString[14];
			loggerHeader.productType15 = fillString[15];
		}

		public void SetLoggerSerial(ushort loggerSerial)
		{
			loggerHeader.loggerSerial = loggerSerial;
		}

		public ushort GetLoggerSerial()
		{
			return (loggerHeader.loggerSerial);
		}

		/// <summary>
		/// Reads all 64 identity bytes, drops zero bytes wherever they are, then trims surrounding
		/// whitespace. A zero in the middle does not end the string: 'AB', 0, 'CD' yields 'ABCD'.
		/// </summary>
		public string GetIdentityString()
		{
			string rstring = "";

			rstring += ((char)(loggerHeader.loggerID0)).ToString();
			rstring += ((char)(loggerHeader.loggerID1)).ToString();
			rstring += ((char)(loggerHeader.loggerID2)).ToString();
			rstring += ((char)(loggerHeader.loggerID3)).ToString();
			rstring += ((char)(loggerHeader.loggerID4)).ToString();
			rstring += ((char)(loggerHeader.loggerID5)).ToString();
			rstring += ((char)(loggerHeader.loggerID6)).ToString();
			rstring += ((char)(loggerHeader.loggerID7)).ToString();

			rstring += ((char)(loggerHeader.loggerID8)).ToString();
			rstring += ((char)(loggerHeader.loggerID9)).ToString();
			rstring += ((char)(loggerHeader.loggerID10)).ToString();
			rstring += ((char)(loggerHeader.loggerID11)).ToString();
			rstring += ((char)(loggerHeader.loggerID12)).ToString();
			rstring += ((char)(loggerHeader.loggerID13)).ToString();
			rstring += ((char)(loggerHeader.loggerID14)).ToString();
			rstring += ((char)(loggerHeader.loggerID15)).ToString();
        
			rstring += ((char)(loggerHeader.loggerID16)).ToString();
			rstring += ((char)(loggerHeader.loggerID17)).ToString();
			rstring += ((char)(loggerHeader.loggerID18)).ToString();
			rstring += ((char)(loggerHeader.loggerID19)).ToString();
			rstring += ((char)(loggerHeader.loggerID20)).ToString();
			rstring += ((char)(loggerHeader.loggerID21)).ToString();
			rstring += ((char)(loggerHeader.loggerID22)).ToString();
			rstring += ((char)(loggerHeader.loggerID23)).ToString();
        
			rstring += ((char)(loggerHeader.loggerID24)).ToString();
			rstring += ((char)(loggerHeader.loggerID25)).ToString();
			rstring += ((char)(loggerHeader.loggerID26)).ToString();
			rstring += ((char)(loggerHeader.loggerID27)).ToString();
			rstring += ((char)(loggerHeader.loggerID28)).ToString();
			rstring += ((char)(loggerHeader.loggerID29)).ToString();
			rstring += ((char)(loggerHeader.loggerID30)).ToString();
			rstring += ((char)(loggerHeader.loggerID31)).ToString();
        
			rstring += ((char)(loggerHeader.loggerID32)).ToString();
			rstring += ((char)(loggerHeader.loggerID33)).ToString();
			rstring += ((char)(loggerHeader.loggerID34)).ToString();
			rstring += ((char)(loggerHeader.loggerID35)).ToString();
			rstring += ((char)(loggerHeader.loggerID36)).ToString();
			rstring += ((char)(loggerHeader.loggerID37)).ToString();
			rstring += ((char)(loggerHeader.loggerID38)).ToString();
			rstring += ((char)(loggerHeader.loggerID39)).ToString();
        
			rstring += ((char)(loggerHeader.loggerID40)).ToString();
			rstring += ((char)(loggerHeader.loggerID41)).ToString();
			rstring += ((char)(loggerHeader.loggerID42)).ToString();
			rstring += ((char)(loggerHeader.loggerID43)).ToString();
			rstring += ((char)(loggerHeader.loggerID44)).ToString();
			rstring += ((char)(loggerHeader.loggerID45)).ToString();
			rstring += ((char)(loggerHeader.loggerID46)).ToString();
			rstring += ((char)(loggerHeader.loggerID47)).ToString();
    
			rstring += ((char)(loggerHeader.loggerID48)).ToString();
			rstring += ((char)(loggerHeader.loggerID49)).ToString();
			rstring += ((char)(loggerHeader.loggerID50)).ToString();
			rstring += ((char)(loggerHeader.loggerID51)).ToString();
			rstring += ((char)(loggerHeader.loggerID52)).ToString();
			rstring += ((char)(loggerHeader.loggerID53)).ToString();
			rstring += ((char)(loggerHeader.loggerID54)).ToString();
			rstring += ((char)(loggerHeader.loggerID55)).ToString();
        
			rstring += ((char)(loggerHeader.loggerID56)).ToString();
			rstring += ((char)(loggerHeader.loggerID57)).ToString();
			rstring += ((char)(loggerHeader.loggerID58)).ToString();
			rstring += ((char)(loggerHeader.loggerID59)).ToString();
			rstring += ((char)(loggerHeader.loggerID60)).ToString();
			rstring += ((char)(loggerHeader.loggerID61)).ToString();
			rstring += ((char)(loggerHeader.loggerID62)).ToString();
			rstring += ((char)(loggerHeader.loggerID63)).ToString();

			string rstring2 = "";

			for (int i = 0; i < rstring.Length; i++)
				if (rstring[i] != 0)
					rstring2 += (rstring[i].ToString());

			rstring2 = rstring2.TrimStart();
			rstring2 = rstring2.TrimEnd();
			return (rstring2);
		}

		/// <summary>
		/// Returns the trimmed identity limited to 64 characters. Every character other than ASCII
		/// letters, digits, space, '-', '+', '_' and '$' is replaced by '_'. Example: 'Site #4'
		/// becomes 'Site _4', and a 70-character input keeps only its first 64.
		/// </summary>
		public string ValidateIdentity(string identity)
		{
			string rstring = "";
			byte[]  realString = new byte[64];

			identity = identity.TrimStart();
			identity = identity.TrimEnd();

			// realString also does the cut to 64 characters; zero marks the unused slots after the
			// input ends.
			for (int i = 0; i < 64; i++)
			{
				if (i < identity.Length)
				{
					if (((identity[i] >= '0') && (identity[i] <= '9')) ||
						((identity[i] >= 'A') && (identity[i] <= 'Z')) ||
						((identity[i] >= 'a') && (identity[i] <= 'z')) ||
						(identity[i] == ' ') || (identity[i] == '-') || (identity[i] == '+') || (identity[i] == '_') || (identity[i] == '$'))
						realString[i] = (byte)identity[i];
					else
						realString[i] = (byte)'_';
				}
				else
					realString[i] = 0;
			}

			// Zero bytes are skipped here. A NUL inside the input would already have become '_',
			// so only the padding is dropped.
			for (int i = 0; i < 64; i++)
				if (realString[i] != 0)
					rstring += ((char)(realString[i])).ToString();
			return (rstring);
		}

		/// <summary>
		/// Writes a validated identity into the 64 identity bytes, zero-padded. Validation runs
		/// inside this setter, so callers can pass raw text and still get only the allowed
		/// characters stored.
		/// </summary>
		public void SetIdentityString(string identity)
		{
			identity = ValidateIdentity(identity);

			// create a fill string
			byte[]  fillString = new byte[64];
 
			// fill in with ASCII chars
			identity = identity.TrimStart();
			identity = identity.TrimEnd();

			// Characters past 64 cannot occur after ValidateIdentity, so every character lands in
			// a slot and the remaining slots become zero.
			for (int i = 0; i < 64; i++)
			{
				fillString[i] = 0;
				if (i < identity.Length)
					fillString[i] = (byte)identity[i];
			}

			loggerHeader.loggerID0 = fillString[0];
			loggerHeader.loggerID1 = fillString[1];
			loggerHeader.loggerID2 = fillString[2];
			loggerHeader.loggerID3 = fillString[3];
			loggerHeader.loggerID4 = fillString[4];
			loggerHeader.loggerID5 = fillString[5];
			loggerHeader.loggerID6 = fillString[6];
			loggerHeader.loggerID7 = fillString[7];
			loggerHeader.loggerID8 = fillString[8];
			loggerHeader.loggerID9 = fillString[9];
			loggerHeader.loggerID10 = fillString[10];

			loggerHeader.loggerID11 = fillString[11];
			loggerHeader.loggerID12 = fillString[12];
			loggerHeader.loggerID13 = fillString[13];
			loggerHeader.loggerID14 = fillString[14];
			loggerHeader.loggerID15 = fillString[15];
			loggerHeader.loggerID16 = fillString[16];
			loggerHeader.loggerID17 = fillString[17];
			loggerHeader.loggerID18 = fillString[18];
			loggerHeader.loggerID19 = fillString[19];
			loggerHeader.loggerID20 = fillString[20];

			loggerHeader.loggerID21 = fillString[21];
			loggerHeader.loggerID22 = fillString[22];
			loggerHeader.loggerID23 = fillString[23];
			loggerHeader.loggerID24 = fillString[24];
			loggerHeader.loggerID25 = fillString[25];
			loggerHeader.loggerID26 = fillString[26];
			loggerHeader.loggerID27 = fillString[27];
			loggerHeader.loggerID28 = fillString[28];
			loggerHeader.loggerID29 = fillString[29];
			loggerHeader.loggerID30 = fillString[30];

			loggerHeader.loggerID31 = fillString[31];

			loggerHeader.loggerID32 = fillString[32];
			loggerHeader.loggerID33 = fillString[33];
			loggerHeader.loggerID34 = fillString[34];
			loggerHeader.loggerID35 = fillString[35];
			loggerHeader.loggerID36 = fillString[36];
			loggerHeader.loggerID37 = fillString[37];
			loggerHeader.loggerID38 = fillString[38];
			loggerHeader.loggerID39 = fillString[39];
			loggerHeader.loggerID40 = fillString[40];
			loggerHeader.loggerID41 = fillString[41];

			loggerHeader.loggerID42 = fillString[42];
			loggerHeader.loggerID43 = fillString[43];
			loggerHeader.loggerID44 = fillString[44];
			loggerHeader.loggerID45 = fillString[45];
			loggerHeader.loggerID46 = fillString[46];
			loggerHeader.loggerID47 = fillString[47];
			loggerHeader.loggerID48 = fillString[48];
			loggerHeader.loggerID49 = fillString[49];
			loggerHeader.loggerID50 = fillString[50];
			loggerHeader.loggerID51 = fillString[51];

			loggerHeader.loggerID52 = fillString[52];
			loggerHeader.loggerID53 = fillString[53];
			loggerHeader.loggerID54 = fillString[54];
			loggerHeader.loggerID55 = fillString[55];
			loggerHeader.loggerID56 = fillString[56];
			loggerHeader.loggerID57 = fillString[57];
			loggerHeader.loggerID58 = fillString[58];
			loggerHeader.loggerID59 = fillString[59];
			loggerHeader.loggerID60 = fillString[60];
			loggerHeader.loggerID61 = fillString[61];

			loggerHeader.loggerID62 = fillString[62];
			loggerHeader.loggerID63 = fillString[63];
		}

		/// <summary>
		/// Returns the date of manufacture as day, month and two-digit year. If those bytes do not
		/// form a real date (with the year taken as 2000 plus the byte), they are replaced by 1, 1,
		/// 1 both in the result and in the header through SetDOM. For example, 31, 2, 5 becomes 1,
		/// 1, 1.
		/// </summary>
		public bool GetDOM(out int[] dom)
		{
			bool ok = true;

			dom = new int[3];
			dom[0] = (loggerHeader.loggerDOM0x);
			dom[1] = (loggerHeader.loggerDOM1x);
			dom[2] = (loggerHeader.loggerDOM2x);
			try
			{
				// The DateTime is built only for validation. It throws on day 0, month 13 or 30
				// February, which sends control to the catch.
				System.DateTime rtime = new System.DateTime(dom[2] + 2000, dom[1], dom[0], 0, 0, 0);
			}
			catch
			{
				dom[0] = 1;
				dom[1] = 1;
				dom[2] = 1;
				SetDOM(dom);
			}
			return (ok);
		}

		/// <summary>
		/// Expects day, month and year at indexes 0 to 2 of the array.
		/// </summary>
		public void SetDOM(int[] dom)
		{
			SetDOM(dom[0], dom[1], dom[2]);
		}

		/// <summary>
		/// Only the last two digits of the year are kept; day and month are cast to bytes without
		/// checks.
		/// </summary>
		public void SetDOM(int day, int month, int year)
		{
			loggerHeader.loggerDOM0x = (byte)day;
			loggerHeader.loggerDOM1x = (byte)month;
			loggerHeader.loggerDOM2x = (byte)(year % 100);
		}

		/// <summary>
		/// Reads the logger real-time bytes into seconds, minutes, hours, day, month and two-digit
		/// year. A zero day or month keeps the default 1, 1, 1 for the date part, and a combination
		/// DateTime rejects turns every field into 1. A non-zero correction offset is then applied;
		/// with offset -3600, 00:30:00 on day 2 becomes 23:30:00 on day 1.
		/// </summary>
		public bool GetRealTime(out int[] realTime)
		{
			bool ok = true;
			realTime = new int[6];

			realTime[3] = 1;
			realTime[4] = 1;
			realTime[5] = 1;

			realTime[0] = loggerHeader.realTimeb0;
			realTime[1] = loggerHeader.realTimeb1;
			realTime[2] = loggerHeader.realTimeb2;
			// The date bytes are used only as a group, so a stored day without a month does not
			// mix with the defaults.
			if ((loggerHeader.realTimeb3 > 0) && (loggerHeader.realTimeb4 > 0) && (loggerHeader.realTimeb5 >= 0))
			{
				realTime[3] = loggerHeader.realTimeb3;
				realTime[4] = loggerHeader.realTimeb4;
				realTime[5] = loggerHeader.realTimeb5;
			}

			try
			{
				System.DateTime rtime = new System.DateTime(realTime[5] + 2000, realTime[4], realTime[3], realTime[2], realTime[1], realTime[0]);
			}
			catch
			{
				realTime[0] = 1;
				realTime[1] = 1;
				realTime[2] = 1;
				realTime[3] = 1;
				realTime[4] = 1;
				realTime[5] = 1;
			}

			// The shift is done through ticks rather than field by field: the array becomes ticks,
			// the offset is added in ticks, and the result is converted back into the same array.
			if (downloadedDataTimeCorrectionOffsetSeconds != 0)
				TimeCoversions.TicksToTimeArraySMHDMY((TimeCoversions.TimeArraySMHDMYToTicks(realTime) + (downloadedDataTimeCorrectionOffsetSeconds * TimeCoversions.tickSecond)), realTime);
			return (ok);
		}

		/// <summary>
		/// Stores the six values as bytes with the year reduced to two digits. There is no
		/// validation here, so GetRealTime is where impossible values get replaced.
		/// </summary>
		public void SetRealTime(int[] realTime)
		{
			loggerHeader.realTimeb0 = (byte)realTime[0];
			loggerHeader.realTimeb1 = (byte)realTime[1];
			loggerHeader.realTimeb2 = (byte)realTime[2];
			loggerHeader.realTimeb3 = (byte)realTime[3];
			loggerHeader.realTimeb4 = (byte)realTime[4];
			loggerHeader.realTimeb5 = (byte)(realTime[5] % 100);
		}

		/// <summary>
		/// Returns the seconds between the logger clock and downloadTimeTicks, with a five-second
		/// dead band: +12 gives 7, -20 gives -15, and anything from -5 to +5 gives 0. The
		/// correction offset is set to zero for the read so the raw logger time is compared, then
		/// restored.
		/// </summary>
		public long GetRealTimeError()
		{
			long ticksError = 0;

			long timeOffset = downloadedDataTimeCorrectionOffsetSeconds;
			// Without this, GetRealTime would add the correction and the error would include it.
			downloadedDataTimeCorrectionOffsetSeconds = 0;

			int[] recordTimeArray;
			if (GetRealTime(out recordTimeArray) == true)
			{
				ticksError = timeConvert.TimeCoversions.TimeArraySMHDMYToTicks(recordTimeArray);
				ticksError -= downloadTimeTicks;
				// Ticks become whole seconds here; integer division truncates toward zero, so 2.9
				// seconds counts as 2.
				ticksError /= timeConvert.TimeCoversions.tickSecond;
				if (ticksError > 0)
				{
					if (ticksError > 5)
						ticksError -= 5;
					else
						ticksError = 0;
				}
				else
				{
					if (ticksError < -5)
						ticksError += 5;
					else
						ticksError = 0;
				}
			}
			// Restored before returning, so later reads keep the correction.
			downloadedDataTimeCorrectionOffsetSeconds = timeOffset;
			return (ticksError);
		}

		/// <summary>
		/// This is the guarded accessor pattern used throughout: a null array, or an index outside
		/// 0 to Length-1, leaves the out value at its default and returns false.
		/// </summary>
		public bool GetRecordingStatus(int fileNumber, out RecordingStatus recordingStatus)
		{
			bool ok = false;
			recordingStatus = RecordingStatus.Disabled;

			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
			{
				recordingStatus = (RecordingStatus)(loggerFileDataHeaders[fileNumber].recordingStatus);
				ok = true;
			}
			return (ok);
		}

		public void SetRecordingStatus(int fileNumber, RecordingStatus recordingStatus)
		{
			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
			{
				loggerFileDataHeaders[fileNumber].recordingStatus = (ushort)recordingStatus;
			}
		}

		/// <summary>
		/// Returns the zero-based hardware channel a file records from. Other methods use it to
		/// look up the channel type that decides how the file's loggingMode byte is read.
		/// </summary>
		public bool GetHardwareChannel(int fileNumber, out byte hardwareChannel)
		{
			bool ok = false;
			hardwareChannel = 0;

			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
			{
				hardwareChannel = loggerFileDataHeaders[fileNumber].hardwareChannelNumber;
				ok = true;
			}
			return (ok);
		}

		/// <summary>
		/// Only the low 8 bits of the channel are stored.
		/// </summary>
		public void SetHardwareChannel(int fileNumber, int hardwareChannel)
		{
			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
				loggerFileDataHeaders[fileNumber].hardwareChannelNumber = (byte)hardwareChannel;
		}

		/// <summary>
		/// Sets the file's logger calibration pair, which GetFileCal returns for average, PIT,
		/// state and any non-minimum, non-maximum mode.
		/// </summary>
		public void SetLoggerCal(int fileNumber, ushort loggerCalX, ushort loggerCalY)
		{
			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
			{
				loggerFileDataHeaders[fileNumber].loggerCalX = loggerCalX;
				loggerFileDataHeaders[fileNumber].loggerCalY = loggerCalY;
			}
		}

		/// <summary>
		/// Same layout as GetRealTime, and with no stored date the default is 00:00:00 on day 1,
		/// month 1, year 1. Unlike GetRealTime, the values are not checked against a calendar, and
		/// the correction offset is applied only when the file exists.
		/// </summary>
		public bool GetLastDataTime(int fileNumber, out int[] lastTime)
		{
			bool ok = false;
			lastTime = new int[6];
			lastTime[0] = 0;
			lastTime[1] = 0;
			lastTime[2] = 0;
			lastTime[3] = 1;
			lastTime[4] = 1;
			lastTime[5] = 1;

			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
			{
				lastTime[0] = loggerFileDataHeaders[fileNumber].lastDataTimeb0;
				lastTime[1] = loggerFileDataHeaders[fileNumber].lastDataTimeb1;
				lastTime[2] = loggerFileDataHeaders[fileNumber].lastDataTimeb2;
				if ((loggerFileDataHeaders[fileNumber].lastDataTimeb3 > 0) && (loggerFileDataHeaders[fileNumber].lastDataTimeb4 > 0) && (loggerFileDataHeaders[fileNumber].lastDataTimeb5 >= 0))
				{
					lastTime[3] = loggerFileDataHeaders[fileNumber].lastDataTimeb3;
					lastTime[4] = loggerFileDataHeaders[fileNumber].lastDataTimeb4;
					lastTime[5] = loggerFileDataHeaders[fileNumber].lastDataTimeb5;
				}

				if (downloadedDataTimeCorrectionOffsetSeconds != 0)
					TimeCoversions.TicksToTimeArraySMHDMY((TimeCoversions.TimeArraySMHDMYToTicks(lastTime) + (downloadedDataTimeCorrectionOffsetSeconds * TimeCoversions.tickSecond)), lastTime);
				ok = true;
			}
			return (ok);
		}

		/// <summary>
		/// The year keeps its last two digits; the other parts are cast to bytes without checks.
		/// </summary>
		public void SetLastDataTime(int fileNumber, int seconds, int minutes, int hours, int days, int months, int years)
		{
			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
			{
				loggerFileDataHeaders[fileNumber].lastDataTimeb0 = (byte)seconds;
				loggerFileDataHeaders[fileNumber].lastDataTimeb1 = (byte)minutes;
				loggerFileDataHeaders[fileNumber].lastDataTimeb2 = (byte)hours;
				loggerFileDataHeaders[fileNumber].lastDataTimeb3 = (byte)days;
				loggerFileDataHeaders[fileNumber].lastDataTimeb4 = (byte)months;
				loggerFileDataHeaders[fileNumber].lastDataTimeb5 = (byte)(years % 100);
			}
		}

		/// <summary>
		/// Reads a file's start time with the correction offset applied, so an uploaded start time
		/// built from it carries that shift. With no stored date, the date part is day 1, month 1,
		/// year 1.
		/// </summary>
		public bool GetRecordStartTime(int fileNumber, out int[] startTime)
		{
			bool ok = false;
			startTime = new int[6];
			startTime[0] = 0;
			startTime[1] = 0;
			startTime[2] = 0;
			startTime[3] = 1;
			startTime[4] = 1;
			startTime[5] = 1;

			if ((loggerFileDataHeaders != null) && (loggerFileDataHeaders.Length > fileNumber))
			{
				startTime[0] = loggerFileDataHeaders[fileNumber].startTimeb0;
				startTime[1] = loggerFileDataHeaders[fileNumber].startTimeb1;
				startTime[2] = loggerFileDataHeaders[fileNumber].startTimeb2;
				if ((loggerFileDataHeaders[fileNumber].startTimeb3 > 0) && (loggerFileDataHeaders[fileNumber].startTimeb4 > 0) && (loggerFileDataHeaders[fileNumber].startTimeb5 >= 0))
				{
					startTime[3] = loggerFileDataHeaders[fileNumber].startTimeb3;
					startTime[4] = loggerFileDataHeaders[fileNumber].startTimeb4;
					startTime[5] = loggerFileDataHeaders[fileNumber].startTimeb5;
				}

				if (downloadedDataTimeCorrectionOffsetSeconds != 0)
					TimeCoversions.TicksToTimeArraySMHDMY((TimeCoversions.TimeArraySMHDMYToTicks(startTime) + (downloadedDataTimeCorrectionOffsetSeconds * TimeCoversions.tickSecond)), startTime);

				ok = true;
			}
			return (ok);
		}

		public void SetRecordStartTime(int fileNumber, int seconds, int minutes, int hours, int days, int months, int years)
		{
			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
			{
				loggerFileDataHeaders[fileNumber].startTimeb0 = (byte)seconds;
				loggerFileDataHeaders[fileNumber].startTimeb1 = (byte)minutes;
				loggerFileDataHeaders[fileNumber].startTimeb2 = (byte)hours;
				loggerFileDataHeaders[fileNumber].startTimeb3 = (byte)days;
				loggerFileDataHeaders[fileNumber].startTimeb4 = (byte)months;
				loggerFileDataHeaders[fileNumber].startTimeb5 = (byte)(years % 100);
			}
		}

		/// <summary>
		/// Reads a file's stop time without the correction offset. Bit 7 of the seconds byte is the
		/// stop-disabled flag, so it is masked off here. The default date is day 2, month 1, year
		/// 1.
		/// </summary>
		public bool GetRecordStopTime(int fileNumber, out int[] stopTime)
		{
			bool ok = false;
			stopTime = new int[6];
			stopTime[0] = 0;
			stopTime[1] = 0;
			stopTime[2] = 0;
			stopTime[3] = 2;
			stopTime[4] = 1;
			stopTime[5] = 1;

			if ((loggerFileDataHeaders != null) && (loggerFileDataHeaders.Length > fileNumber))
			{
				stopTime[0] = loggerFileDataHeaders[fileNumber].stopTimeb0 & 0x7F;
				stopTime[1] = loggerFileDataHeaders[fileNumber].stopTimeb1;
				stopTime[2] = loggerFileDataHeaders[fileNumber].stopTimeb2;
				if ((loggerFileDataHeaders[fileNumber].stopTimeb3 > 0) && (loggerFileDataHeaders[fileNumber].stopTimeb4 > 0) && (loggerFileDataHeaders[fileNumber].stopTimeb5 >= 0))
				{
					stopTime[3] = loggerFileDataHeaders[fileNumber].stopTimeb3;
					stopTime[4] = loggerFileDataHeaders[fileNumber].stopTimeb4;
					stopTime[5] = loggerFileDataHeaders[fileNumber].stopTimeb5;
				}
				ok = true;
			}
			return (ok);
		}

		/// <summary>
		/// Keeps the stored stop-disabled bit while writing the new seconds, so changing the time
		/// does not change whether stopping is enabled. Passing seconds with bit 7 set also sets
		/// the flag, which SetStopEnabled can later override.
		/// </summary>
		public void SetRecordStopTime(int fileNumber, int seconds, int minutes, int hours, int days, int months, int years)
		{
			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
			{
				// Captures only bit 7 before the seconds byte is overwritten.
				byte enableBit = (byte)(loggerFileDataHeaders[fileNumber].stopTimeb0 & 0x80);

				loggerFileDataHeaders[fileNumber].stopTimeb0 = (byte)seconds;
				loggerFileDataHeaders[fileNumber].stopTimeb0 |= enableBit;
				loggerFileDataHeaders[fileNumber].stopTimeb1 = (byte)minutes;
				loggerFileDataHeaders[fileNumber].stopTimeb2 = (byte)hours;
				loggerFileDataHeaders[fileNumber].stopTimeb3 = (byte)days;
				loggerFileDataHeaders[fileNumber].stopTimeb4 = (byte)months;
				loggerFileDataHeaders[fileNumber].stopTimeb5 = (byte)(years % 100);
			}
		}

		/// <summary>
		/// Stopping counts as enabled when bit 7 of the stop seconds byte is clear; a set bit means
		/// disabled.
		/// </summary>
		public bool GetStopEnabled(int fileNumber, out bool enabled)
		{
			bool ok = false;
			enabled = false;

			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
			{
				enabled = !((loggerFileDataHeaders[fileNumber].stopTimeb0 & 0x80) == 0x80);
				ok = true;
			}
			return (ok);
		}

		/// <summary>
		/// Clears bit 7, then sets it only to disable, leaving the seconds in bits 0 to 6
		/// untouched.
		/// </summary>
		public void SetStopEnabled(int fileNumber, bool enabled)
		{
			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
			{
				loggerFileDataHeaders[fileNumber].stopTimeb0 &= 0x7F;
				if (!enabled)
					loggerFileDataHeaders[fileNumber].stopTimeb0 |= 0x80;
			}
		}

		/// <summary>
		/// Returns the raw logging rate mode and value bytes. When the file is missing, the
		/// defaults are mode Minutes and value 15.
		/// </summary>
		public bool GetDataLoggingRateModeValue(int fileNumber, out byte loggingRateMode, out byte loggingRateValue)
		{
			bool ok = false;
			loggingRateMode = (byte)LoggingRateModes.Minutes;
			loggingRateValue = 15;

			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
			{
				loggingRateMode = loggerFileDataHeaders[fileNumber].loggingRateMode;
				loggingRateValue = loggerFileDataHeaders[fileNumber].loggingRate;
			}
			return (ok);
		}

		/// <summary>
		/// Expands the file's logging rate into the four-slot form [seconds, minutes, hours,
		/// milliseconds], where one slot holds the value. The fallback for a missing file is 15 in
		/// the minutes slot.
		/// </summary>
		public bool GetDataLoggingRate(int fileNumber, out int[] loggingRate)
		{
			bool ok = false;
			loggingRate = new int[4];
			loggingRate[0] = 0;
			loggingRate[1] = 15;
			loggingRate[2] = 0;
			loggingRate[3] = 0;
	
			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
			{
				GetDataLoggingRateFromModeAndValue(out loggingRate, loggerFileDataHeaders[fileNumber].loggingRateMode, loggerFileDataHeaders[fileNumber].loggingRate);
				ok = true;
			}
			return (ok);
		}

		/// <summary>
		/// Places the value in the slot that matches its mode; an unknown mode gives 15 minutes.
		/// For example, mode Hours with value 2 gives [0, 0, 2, 0].
		/// </summary>
		public void GetDataLoggingRateFromModeAndValue(out int[] loggingRate, byte loggingRateMode, byte loggingRateValue)
		{
			loggingRate = new int[4];
			loggingRate[0] = 0;
			loggingRate[1] = 0;
			loggingRate[2] = 0;
			loggingRate[3] = 0;
	
			switch (loggingRateMode)
			{
				case (byte)LoggingRateModes.Seconds :
					loggingRate[0] = loggingRateValue;
					break;
				case (byte)LoggingRateModes.Minutes :
					loggingRate[1] = loggingRateValue;
					break;
				case (byte)LoggingRateModes.Hours :
					loggingRate[2] = loggingRateValue;
					break;
				case (byte)LoggingRateModes.Milliseconds :
					loggingRate[3] = loggingRateValue;
					break;
				default :
					loggingRate[1] = 15;
					break;
			}
		}

		/// <summary>
		/// Stores a logging rate from the first positive unit, checked in the order seconds,
		/// minutes, hours, milliseconds. It then derives a sample rate from the period: more than
		/// 60 s uses the 30 s sample rate, more than 5 s uses the 5 s rate, and anything else uses
		/// 1 s. Example: minutes 15 gives period 900 and the 30 s rate; seconds 10 gives the 5 s
		/// rate; seconds 5 gives 1 s.
		/// </summary>
		public void SetDataLoggingRate(int fileNumber, int seconds, int minutes, int hours, int milliseconds)
		{
			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
			{
				int period = 0;
				if (seconds > 0)
				{
					loggerFileDataHeaders[fileNumber].loggingRate = (byte)seconds;
					loggerFileDataHeaders[fileNumber].loggingRateMode = (byte)LoggingRateModes.Seconds;
					period = seconds;
					// Clearing milliseconds makes the sample-rate choice below take the seconds
					// branch, even when a millisecond value was also passed.
					milliseconds = 0;
				}
				else if (minutes > 0)
				{
					loggerFileDataHeaders[fileNumber].loggingRate = (byte)minutes;
					loggerFileDataHeaders[fileNumber].loggingRateMode = (byte)LoggingRateModes.Minutes;
					period = minutes * 60;
					milliseconds = 0;
				}
				else if (hours > 0)
				{
					loggerFileDataHeaders[fileNumber].loggingRate = (byte)hours;
					loggerFileDataHeaders[fileNumber].loggingRateMode = (byte)LoggingRateModes.Hours;
					period = hours * 3600;
					milliseconds = 0;
				}
				else if (milliseconds > 0)
				{
					// Values over 255 keep only their low 8 bits, as in the other branches.
					loggerFileDataHeaders[fileNumber].loggingRate = (byte)milliseconds;
					loggerFileDataHeaders[fileNumber].loggingRateMode = (byte)LoggingRateModes.Milliseconds;
					// The period stays in milliseconds here but plays no part, because this branch
					// always leads to the millisecond sample rate below.
					period = milliseconds;
				}

				// When every argument is zero, the logging rate bytes are left as they were, the
				// period is 0, and the 1 s sample rate with mode Seconds is still written.
				if (milliseconds == 0)
				{
					byte time;
					// Thresholds are strict: a 60 s period picks the 5 s rate, and only 61 s or
					// more picks 30 s.
					if (period > 60)
						time = (byte)SampleRates.SampleRate30s;
					else if (period > 5)
						time = (byte)SampleRates.SampleRate5s;
					else
						time = (byte)SampleRates.SampleRate1s;

					loggerFileDataHeaders[fileNumber].sampleRate = time;
					loggerFileDataHeaders[fileNumber].sampleRateMode = (byte)LoggingRateModes.Seconds;
				}
				else
				{
					loggerFileDataHeaders[fileNumber].sampleRate = (byte)SampleRates.SampleRate1s;
					loggerFileDataHeaders[fileNumber].sampleRateMode = (byte)LoggingRateModes.Milliseconds;
				}
			}
		}

		/// <summary>
		/// Converts a stored mode and value to seconds as a double. Minutes 15 gives 900, Hours 2
		/// gives 7200 and Milliseconds 250 gives 0.25. An unknown mode gives 900, matching the
		/// 15-minute fallback used elsewhere.
		/// </summary>
		public static double DecodeHeaderLoggerRateModeAndValue(byte mode, byte value)
		{
			double result = 0;
	
			switch (mode)
			{
				case (byte)LoggingRateModes.Seconds :
					result =  (double)value;
					break;
				case (byte)LoggingRateModes.Minutes :
					result = (double)value;
					result *= 60;
					break;
				case (byte)LoggingRateModes.Hours :
					result = (double)value;
					result *= 60 * 60;
					break;
				case (byte)LoggingRateModes.Milliseconds :
					result = (double)value;
					result /= 1000;
					break;
				default :
					result =  15 * 60;
					break;
			}
			return (result);
		}

		/// <summary>
		/// Static counterpart of GetDataLoggingRateFromModeAndValue for callers without an
		/// instance, with the same slot layout and 15-minute fallback.
		/// </summary>
		public static void DecodeHeaderLoggerRateModeAndValue(byte mode, byte value, out int[] loggingRate)
		{
			loggingRate = new int[4];
			loggingRate[0] = 0;
			loggingRate[1] = 0;
			loggingRate[2] = 0;
			loggingRate[3] = 0;
	
			switch (mode)
			{
				case (byte)LoggingRateModes.Seconds :
					loggingRate[0] = value;
					break;
				case (byte)LoggingRateModes.Minutes :
					loggingRate[1] = value;
					break;
				case (byte)LoggingRateModes.Hours :
					loggingRate[2] = value;
					break;
				case (byte)LoggingRateModes.Milliseconds :
					loggingRate[3] = value;
					break;
				default :
					loggingRate[1] = 15;
					break;
			}
		}

		/// <summary>
		/// Returns the sample rate in the [seconds, minutes, hours, milliseconds] form. Once the
		/// file is found, all slots are cleared first, so an unknown mode gives exactly 15 in the
		/// minutes slot.
		/// </summary>
		public bool GetDataSampleRate(int fileNumber, out int[] sampleRate)
		{
			bool ok = false;
			sampleRate = new int[4];
			sampleRate[0] = 0;
			sampleRate[1] = 15;
			sampleRate[2] = 0;
			sampleRate[3] = 0;
	
			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
			{
				sampleRate[0] = 0;
				sampleRate[1] = 0;
				sampleRate[2] = 0;
				sampleRate[3] = 0;

				switch (loggerFileDataHeaders[fileNumber].sampleRateMode)
				{
					case (byte)LoggingRateModes.Seconds :
						sampleRate[0] = loggerFileDataHeaders[fileNumber].sampleRate;
						break;
					case (byte)LoggingRateModes.Minutes :
						sampleRate[1] = loggerFileDataHeaders[fileNumber].sampleRate;
						break;
					case (byte)LoggingRateModes.Hours :
						sampleRate[2] = loggerFileDataHeaders[fileNumber].sampleRate;
						break;
					case (byte)LoggingRateModes.Milliseconds :
						sampleRate[3] = loggerFileDataHeaders[fileNumber].sampleRate;
						break;
					default :
						sampleRate[1] = 15;
						break;
				}
				ok = true;
			}
			return (ok);
		}

		/// <summary>
		/// Takes the first positive unit in the order seconds, minutes, hours, milliseconds. When
		/// all are zero, it stores the 1 s sample-rate value with the Milliseconds mode, whereas
		/// SetDataLoggingRate pairs that value with Seconds.
		/// </summary>
		public void SetDataSampleRate(int fileNumber, int seconds, int minutes, int hours, int milliseconds)
		{
			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
			{
				if (seconds > 0)
				{
					loggerFileDataHeaders[fileNumber].sampleRate = (byte)seconds;
					loggerFileDataHeaders[fileNumber].sampleRateMode = (byte)LoggingRateModes.Seconds;
				}
				else if (minutes > 0)
				{
					loggerFileDataHeaders[fileNumber].sampleRate = (byte)minutes;
					loggerFileDataHeaders[fileNumber].sampleRateMode = (byte)LoggingRateModes.Minutes;
				}
				else if (hours > 0)
				{
					loggerFileDataHeaders[fileNumber].sampleRate = (byte)hours;
					loggerFileDataHeaders[fileNumber].sampleRateMode = (byte)LoggingRateModes.Hours;
				}
				else if (milliseconds > 0)
				{
					loggerFileDataHeaders[fileNumber].sampleRate = (byte)milliseconds;
					loggerFileDataHeaders[fileNumber].sampleRateMode = (byte)LoggingRateModes.Milliseconds;
				}
				else
				{
					loggerFileDataHeaders[fileNumber].sampleRate = (byte)SampleRates.SampleRate1s;
					loggerFileDataHeaders[fileNumber].sampleRateMode = (byte)LoggingRateModes.Milliseconds;
				}
			}
		}

		/// <summary>
		/// A missing file reports cyclic. A stored zero means not cyclic.
		/// </summary>
		public bool GetIsCyclic(int fileNumber, out bool isCyclic)
		{
			bool ok = false;
			isCyclic = true;

			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
			{
                // Any non-zero byte counts as cyclic, not only the value Cyclic.True writes.
                isCyclic = loggerFileDataHeaders[fileNumber].cyclic == 0 ? false : true;
				ok = true;
			}
			return (ok);
		}

		public void SetIsCyclic(int fileNumber, bool cyclic)
		{
			// Writes exactly 0 or 1, so a value read back and uploaded stays in that form.
			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
                loggerFileDataHeaders[fileNumber].cyclic = (byte)(cyclic == false ? 0 : 1);
		}

		/// <summary>
		/// Reads the file's phase mode byte; a missing file reports 0.
		/// </summary>
		public bool GetPhaseMode(int fileNumber, out byte phaseMode)
		{
			bool ok = false;
			phaseMode = 0;

			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
			{
				phaseMode = loggerFileDataHeaders[fileNumber].phaseMode;
			}
			return (ok);
		}

		public void SetPhaseMode(int fileNumber, byte phaseMode)
		{
			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
				loggerFileDataHeaders[fileNumber].phaseMode = phaseMode;
		}

		/// <summary>
		/// Returns the phase window as start and end minutes and hours, each a raw byte, with no
		/// range check against 0 to 59 or 0 to 23.
		/// </summary>
		public bool GetPhaseWindow(int fileNumber, out byte startMinutes, out byte startHours, out byte endMinutes, out byte endHours)
		{
			bool ok = false;

				startMinutes = 0;
				startHours = 0;
				endMinutes = 0;
				endHours = 0;

			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
			{
				startMinutes = (loggerFileDataHeaders[fileNumber].phaseWindowStartTime0);
				startHours = (loggerFileDataHeaders[fileNumber].phaseWindowStartTime1);
				endMinutes = (loggerFileDataHeaders[fileNumber].phaseWindowEndTime0);
				endHours = (loggerFileDataHeaders[fileNumber].phaseWindowEndTime1);
				ok = true;
			}
			return (ok);
		}

		public void SetPhaseWindow(int fileNumber, byte startMinutes, byte startHours, byte endMinutes, byte endHours)
		{
			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
			{
				loggerFileDataHeaders[fileNumber].phaseWindowStartTime0 = startMinutes;
				loggerFileDataHeaders[fileNumber].phaseWindowStartTime1 = startHours;
				loggerFileDataHeaders[fileNumber].phaseWindowEndTime0 = endMinutes;
				loggerFileDataHeaders[fileNumber].phaseWindowEndTime1 = endHours;
			}
		}

		/// <summary>
		/// Returns the phase threshold units, level and hysteresis as stored. The upload packet
		/// sends them in this same order.
		/// </summary>
		public bool GetPhaseThreshold(int fileNumber, out ushort phaseUnits, out uint phaseLevel, out uint phaseHysteresis)
		{
			bool ok = false;

				phaseUnits = 0;
				phaseLevel = 0;
				phaseHysteresis = 0;

			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
			{
				phaseUnits = loggerFileDataHeaders[fileNumber].phaseUnits;
				phaseLevel = loggerFileDataHeaders[fileNumber].phaseLevel;
				phaseHysteresis = loggerFileDataHeaders[fileNumber].phaseHysteresis;
				ok = true;
			}
			return (ok);
		}

		public void SetPhaseThreshold(int fileNumber, ushort phaseUnits, uint phaseLevel, uint phaseHysteresis)
		{
			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
			{
				loggerFileDataHeaders[fileNumber].phaseUnits = phaseUnits;
				loggerFileDataHeaders[fileNumber].phaseLevel = phaseLevel;
				loggerFileDataHeaders[fileNumber].phaseHysteresis = phaseHysteresis;
			}
		}

		/// <summary>
		/// Channel type for a zero-based channel. A missing channel reports Digital, so the mode
		/// decoders treat unknown channels as digital.
		/// </summary>
		public bool GetHardwareChannelType(int hardwareChannel, out HardwareChannelType channelType)
		{
			bool ok = false;
			channelType = HardwareChannelType.Digital;

			if ((loggerChannelHeaders != null) && (hardwareChannel >= 0) && (loggerChannelHeaders.Length > hardwareChannel))
			{
				channelType = (HardwareChannelType)(loggerChannelHeaders[hardwareChannel].channelType);
				ok = true;
			}
			return (ok);
		}

		public void SetHardwareChannelType(int hardwareChannel, HardwareChannelType channelType)
		{
			if ((loggerChannelHeaders != null) && (hardwareChannel >= 0) && (loggerChannelHeaders.Length > hardwareChannel))
				loggerChannelHeaders[hardwareChannel].channelType = (ushort)channelType;
		}

		/// <summary>
		/// Pulse scaling for a digital channel, sent as a 32-bit value by
		/// CreateUploadDigitalUnitsPulseByteArray.
		/// </summary>
		public bool GetHardwareChannelUnitsPulse(int hardwareChannel, out uint unitsPulse)
		{
			bool ok = false;

			unitsPulse = 0;

			if ((loggerChannelHeaders != null) && (hardwareChannel >= 0) && (loggerChannelHeaders.Length > hardwareChannel))
			{
				unitsPulse = loggerChannelHeaders[hardwareChannel].unitsPerPulse;
				ok = true;
			}
			return (ok);
		}

		public void SetHardwareChannelUnitsPulse(int hardwareChannel, uint unitsPulse)
		{
			if ((loggerChannelHeaders != null) && (hardwareChannel >= 0) && (loggerChannelHeaders.Length > hardwareChannel))
				loggerChannelHeaders[hardwareChannel].unitsPerPulse = unitsPulse;
		}

		/// <summary>
		/// Returns the channel calibration pair. A stored X of 0 is reported as 1, so a caller
		/// dividing by X never divides by zero, while Y comes back unchanged. The upload packet
		/// built from this getter sends that 1.
		/// </summary>
		public bool GetHardwareChannelCal(int hardwareChannel, out uint calX, out uint calY)
		{
			bool ok = false;

			calX = 0;
			calY = 0;

			if ((loggerChannelHeaders != null) && (hardwareChannel >= 0) && (loggerChannelHeaders.Length > hardwareChannel))
			{
				calX = loggerChannelHeaders[hardwareChannel].X;
				calY = loggerChannelHeaders[hardwareChannel].Y;
				if (calX == 0)
					calX = 1;
				ok = true;
			}
			return (ok);
		}

		public void SetHardwareChannelCal(int hardwareChannel, uint calX, uint calY)
		{
			if ((loggerChannelHeaders != null) && (hardwareChannel >= 0) && (loggerChannelHeaders.Length > hardwareChannel))
			{
				loggerChannelHeaders[hardwareChannel].X = calX;
				loggerChannelHeaders[hardwareChannel].Y = calY;
			}
		}

		/// <summary>
		/// Signed per-channel offset, read and written as stored with no scaling.
		/// </summary>
		public bool GetHardwareChannelOffset(int hardwareChannel, out int offset)
		{
			bool ok = false;

			offset = 0;

			if ((loggerChannelHeaders != null) && (hardwareChannel >= 0) && (loggerChannelHeaders.Length > hardwareChannel))
			{
				offset = loggerChannelHeaders[hardwareChannel].offset;
				ok = true;
			}
			return (ok);
		}

		public void SetHardwareChannelOffset(int hardwareChannel, int  offset)
		{
			if ((loggerChannelHeaders != null) && (hardwareChannel >= 0) && (loggerChannelHeaders.Length > hardwareChannel))
				loggerChannelHeaders[hardwareChannel].offset = offset;
		}

		/// <summary>
		/// Raw 16-bit units word. Only its low 12 bits reach the logger, because
		/// CreateUploadUnitsByteArray puts the sensor type in the top 4 bits.
		/// </summary>
		public bool GetHardwareChannelUnits(int hardwareChannel, out ushort units)
		{
			bool ok = false;

			units = 0;

			if ((loggerChannelHeaders != null) && (hardwareChannel >= 0) && (loggerChannelHeaders.Length > hardwareChannel))
			{
				units = loggerChannelHeaders[hardwareChannel].units;
				ok = true;
			}
			return (ok);
		}

		public void SetHardwareChannelUnits(int hardwareChannel, ushort units)
		{
			if ((loggerChannelHeaders != null) && (hardwareChannel >= 0) && (loggerChannelHeaders.Length > hardwareChannel))
				loggerChannelHeaders[hardwareChannel].units = units;
		}

		/// <summary>
		/// Engineering-unit values for the low and high ends of the mA/mV range. The eng-units
		/// upload sends high before low.
		/// </summary>
		public bool GetHardwareChannelmAmVEngUnitsRange(int hardwareChannel, out int low, out int high)
		{
			bool ok = false;

			low = 0;
			high = 0;

			if ((loggerChannelHeaders != null) && (hardwareChannel >= 0) && (loggerChannelHeaders.Length > hardwareChannel))
			{
				low = loggerChannelHeaders[hardwareChannel].mAmVEngUnitsValueLow;
				high = loggerChannelHeaders[hardwareChannel].mAmVEngUnitsValueHigh;
				ok = true;
			}
			return (ok);
		}

		public void SetHardwareChannelmAmVEngUnitsRange(int hardwareChannel, int  low, int high)
		{
			if ((loggerChannelHeaders != null) && (hardwareChannel >= 0) && (loggerChannelHeaders.Length > hardwareChannel))
			{
				loggerChannelHeaders[hardwareChannel].mAmVEngUnitsValueLow = low;
				loggerChannelHeaders[hardwareChannel].mAmVEngUnitsValueHigh = high;
			}
		}

		public bool GetHardwareChannelmAmVEngUnits(int hardwareChannel, out ushort units)
		{
			bool ok = false;

			units = 0;

			if ((loggerChannelHeaders != null) && (hardwareChannel >= 0) && (loggerChannelHeaders.Length > hardwareChannel))
			{
				units = loggerChannelHeaders[hardwareChannel].mAmVEngUnits;
				ok = true;
			}
			return (ok);
		}

		public void SetHardwareChannelmAmVEngUnits(int hardwareChannel, ushort units)
		{
			if ((loggerChannelHeaders != null) && (hardwareChannel >= 0) && (loggerChannelHeaders.Length > hardwareChannel))
				loggerChannelHeaders[hardwareChannel].mAmVEngUnits = units;
		}

		/// <summary>
		/// Raw low and high readings of the mA/mV range. The raw upload sends low before high, the
		/// opposite order to the engineering-unit packet.
		/// </summary>
		public bool GetHardwareChannelmARawRange(int hardwareChannel, out int low, out int high)
		{
			bool ok = false;

			low = 0;
			high = 0;

			if ((loggerChannelHeaders != null) && (hardwareChannel >= 0) && (loggerChannelHeaders.Length > hardwareChannel))
			{
				low = loggerChannelHeaders[hardwareChannel].mAmVLow;
				high = loggerChannelHeaders[hardwareChannel].mAmVHigh;
				ok = true;
			}
			return (ok);
		}

		public void SetHardwareChannelmARawRange(int hardwareChannel, int  low, int high)
		{
			if ((loggerChannelHeaders != null) && (hardwareChannel >= 0) && (loggerChannelHeaders.Length > hardwareChannel))
			{
				loggerChannelHeaders[hardwareChannel].mAmVLow = low;
				loggerChannelHeaders[hardwareChannel].mAmVHigh = high;
			}
		}

		/// <summary>
		/// The sensor type depends on firmware. When the major number is above 1, or is 1 with a
		/// minor above 2, the stored byte is used. Otherwise it is derived from the channel type:
		/// digital channels report Reed, pressure channels report mA420, and other types keep the
		/// stored byte. The firmware is parsed on every call, which also normalises the version
		/// bytes.
		/// </summary>
		public bool GetHardwareChannelSensor(int hardwareChannel, out byte sensorType)
		{
			bool ok = false;

			sensorType = 0;

			if ((loggerChannelHeaders != null) && (hardwareChannel >= 0) && (loggerChannelHeaders.Length > hardwareChannel))
			{
                GetFirmwareVersion(out int  ma, out int mi, out bool isr);
				// Major and minor are compared as integers: 2.0 and 1.3 use the stored byte, while
				// 1.2 and 0.9 use the derived one.
				if ((ma > 1) || ((ma == 1) && (mi > 2)))
                    sensorType = loggerChannelHeaders[hardwareChannel].sensorType;
				else
				{
					HardwareChannelType hardwareChannelType;
					GetHardwareChannelType(hardwareChannel, out hardwareChannelType);

					switch (hardwareChannelType)
					{
						case HardwareChannelType.Digital:
							sensorType = (byte)HardwareChannelSensorTypes.Reed;
							break;
						case HardwareChannelType.Pressure:
							sensorType = (byte)HardwareChannelSensorTypes.mA420;
							break;
						case HardwareChannelType.mA420:
						default:
                            sensorType = loggerChannelHeaders[hardwareChannel].sensorType;
							break;
					}
				}
				ok = true;
			}
			return (ok);
		}

		public void SetHardwareChannelSensor(int hardwareChannel, byte sensorType)
		{
			if ((loggerChannelHeaders != null) && (hardwareChannel >= 0) && (loggerChannelHeaders.Length > hardwareChannel))
				loggerChannelHeaders[hardwareChannel].sensorType = sensorType;
		}

		/// <summary>
		/// Total pulses since start, exposed read-only through this accessor.
		/// </summary>
		public bool GetHardwareChannelTotalFlowPulsesFromStart(int hardwareChannel, out long totalFlowPulsesFromStart)
		{
			bool ok = false;

			totalFlowPulsesFromStart = 0;

			if ((loggerChannelHeaders != null) && (hardwareChannel >= 0) && (loggerChannelHeaders.Length > hardwareChannel))
			{
				totalFlowPulsesFromStart = loggerChannelHeaders[hardwareChannel].totalFlowPulsesFromStart;
				ok = true;
			}
			return (ok);
		}

		/// <summary>
		/// Meter reading as a signed 64-bit count, uploaded with CopyInt64IntoByteArray.
		/// </summary>
		public bool GetHardwareChannelMeterPulses(int hardwareChannel, out long meterReadingPulses)
		{
			bool ok = false;

			meterReadingPulses = 0;

			if ((loggerChannelHeaders != null) && (hardwareChannel >= 0) && (loggerChannelHeaders.Length > hardwareChannel))
			{
				meterReadingPulses = loggerChannelHeaders[hardwareChannel].meterReadingPulses;
				ok = true;
			}
			return (ok);
		}

		public void SetHardwareChannelMeterPulses(int hardwareChannel, long meterReadingPulses)
		{
			if ((loggerChannelHeaders != null) && (hardwareChannel >= 0) && (loggerChannelHeaders.Length > hardwareChannel))
				loggerChannelHeaders[hardwareChannel].meterReadingPulses = meterReadingPulses;
		}

		/// <summary>
		/// Returns the logger's real time, with the correction applied, rather than a per-channel
		/// time.
		/// </summary>
		public bool GetHardwareChannelMeterPulsesTime(int hardwareChannel, out int[] meterReadTime)
		{
			return (GetRealTime(out meterReadTime));
		}

		/// <summary>
		/// Per-channel meter reading time, without correction. The default date is day 2, month 1,
		/// year 1.
		/// </summary>
		public bool GetHardwareChannelMeterTime(int hardwareChannel, out int[] meterReadTime)
		{
			bool ok = false;
			meterReadTime = new int[6];
			meterReadTime[0] = 0;
			meterReadTime[1] = 0;
			meterReadTime[2] = 0;
			meterReadTime[3] = 2;
			meterReadTime[4] = 1;
			meterReadTime[5] = 1;
	
			if ((loggerChannelHeaders != null) && (hardwareChannel >= 0) && (loggerChannelHeaders.Length > hardwareChannel))
			{
				meterReadTime[0] = loggerChannelHeaders[hardwareChannel].meterReadingTimeb0;
				meterReadTime[1] = loggerChannelHeaders[hardwareChannel].meterReadingTimeb1;
				meterReadTime[2] = loggerChannelHeaders[hardwareChannel].meterReadingTimeb2;
				if ((loggerChannelHeaders[hardwareChannel].meterReadingTimeb3 > 0) && (loggerChannelHeaders[hardwareChannel].meterReadingTimeb4 > 0) && (loggerChannelHeaders[hardwareChannel].meterReadingTimeb5 >= 0))
				{
					meterReadTime[3] = loggerChannelHeaders[hardwareChannel].meterReadingTimeb3;
					meterReadTime[4] = loggerChannelHeaders[hardwareChannel].meterReadingTimeb4;
					meterReadTime[5] = loggerChannelHeaders[hardwareChannel].meterReadingTimeb5;
				}
				ok = true;
			}
			return (ok);
		}

		/// <summary>
		/// Copies the 14 analogue calibration fields of one channel; a missing channel returns
		/// every field as 1. The out struct is fully assigned up front, which C# requires before
		/// the method can return.
		/// </summary>
		public bool GetHardwareChannelPressureCal(int hardwareChannel, out PressureCalStruct pressureCal)
		{
			bool ok = false;
			pressureCal.analogueCalibrationPointCount = 1;
			pressureCal.analogueCalibrationFSD  = 1;
			pressureCal.analogueCalibrationShiftValue  = 1;
			pressureCal.decimalPoints  = 1;
			pressureCal.analogueCalibrationX0  = 1;
			pressureCal.analogueCalibrationX1  = 1;
			pressureCal.analogueCalibrationX2  = 1;
			pressureCal.analogueCalibrationX3  = 1;
			pressureCal.analogueCalibrationX4  = 1;
			pressureCal.analogueCalibrationY0  = 1;
			pressureCal.analogueCalibrationY1  = 1;
			pressureCal.analogueCalibrationY2  = 1;
			pressureCal.analogueCalibrationY3  = 1;
			pressureCal.analogueCalibrationY4  = 1;

			if ((loggerChannelHeaders != null) && (hardwareChannel >= 0) && (loggerChannelHeaders.Length > hardwareChannel))
			{
				pressureCal.analogueCalibrationPointCount = loggerChannelHeaders[hardwareChannel].analogueCalibrationPointCount;
				pressureCal.analogueCalibrationFSD  = loggerChannelHeaders[hardwareChannel].analogueCalibrationFSD;
				pressureCal.analogueCalibrationShiftValue  = loggerChannelHeaders[hardwareChannel].analogueCalibrationShiftValue;
				pressureCal.decimalPoints  = loggerChannelHeaders[hardwareChannel].decimalPoints;
				pressureCal.analogueCalibrationX0  = loggerChannelHeaders[hardwareChannel].analogueCalibrationX0;
				pressureCal.analogueCalibrationX1  = loggerChannelHeaders[hardwareChannel].analogueCalibrationX1;
				pressureCal.analogueCalibrationX2  = loggerChannelHeaders[hardwareChannel].analogueCalibrationX2;
				pressureCal.analogueCalibrationX3  = loggerChannelHeaders[hardwareChannel].analogueCalibrationX3;
				pressureCal.analogueCalibrationX4  = loggerChannelHeaders[hardwareChannel].analogueCalibrationX4;
				pressureCal.analogueCalibrationY0  = loggerChannelHeaders[hardwareChannel].analogueCalibrationY0;
				pressureCal.analogueCalibrationY1  = loggerChannelHeaders[hardwareChannel].analogueCalibrationY1;
				pressureCal.analogueCalibrationY2  = loggerChannelHeaders[hardwareChannel].analogueCalibrationY2;
				pressureCal.analogueCalibrationY3  = loggerChannelHeaders[hardwareChannel].analogueCalibrationY3;
				pressureCal.analogueCalibrationY4  = loggerChannelHeaders[hardwareChannel].analogueCalibrationY4;
				ok = true;
			}
			return (ok);
		}

		/// <summary>
		/// Writes all 14 calibration fields of the channel at once, so a partly filled struct also
		/// overwrites the fields it left at zero.
		/// </summary>
		public void SetHardwareChannelPressureCal(int hardwareChannel, PressureCalStruct pressureCal)
		{
			if ((loggerChannelHeaders != null) && (hardwareChannel >= 0) && (loggerChannelHeaders.Length > hardwareChannel))
			{
				loggerChannelHeaders[hardwareChannel].analogueCalibrationPointCount = pressureCal.analogueCalibrationPointCount;
				loggerChannelHeaders[hardwareChannel].analogueCalibrationFSD = pressureCal.analogueCalibrationFSD;
				loggerChannelHeaders[hardwareChannel].analogueCalibrationShiftValue = pressureCal.analogueCalibrationShiftValue;
				loggerChannelHeaders[hardwareChannel].decimalPoints = pressureCal.decimalPoints;
				loggerChannelHeaders[hardwareChannel].analogueCalibrationX0 = pressureCal.analogueCalibrationX0;
				loggerChannelHeaders[hardwareChannel].analogueCalibrationX1 = pressureCal.analogueCalibrationX1;
				loggerChannelHeaders[hardwareChannel].analogueCalibrationX2 = pressureCal.analogueCalibrationX2;
				loggerChannelHeaders[hardwareChannel].analogueCalibrationX3 = pressureCal.analogueCalibrationX3;
				loggerChannelHeaders[hardwareChannel].analogueCalibrationX4 = pressureCal.analogueCalibrationX4;
				loggerChannelHeaders[hardwareChannel].analogueCalibrationY0 = pressureCal.analogueCalibrationY0;
				loggerChannelHeaders[hardwareChannel].analogueCalibrationY1 = pressureCal.analogueCalibrationY1;
				loggerChannelHeaders[hardwareChannel].analogueCalibrationY2 = pressureCal.analogueCalibrationY2;
				loggerChannelHeaders[hardwareChannel].analogueCalibrationY3 = pressureCal.analogueCalibrationY3;
				loggerChannelHeaders[hardwareChannel].analogueCalibrationY4 = pressureCal.analogueCalibrationY4;
			}
		}

		/// <summary>
		/// A date whose day, month and year bytes are all 255, or all 0, counts as absent; any
		/// other mix is returned as is. The array is indexed without a bounds check, so the channel
		/// index must exist.
		/// </summary>
		public bool GetLastCalDate(int hardwareChannel, out byte day, out byte month, out byte year)
		{
			bool hasDate = false;
 
			day = 0;
			month = 0;
			year = 0;

			if (((loggerChannelHeaders[hardwareChannel].calibrationDateDD == 255) && (loggerChannelHeaders[hardwareChannel].calibrationDateMM == 255) && (loggerChannelHeaders[hardwareChannel].calibrationDateYY == 255)) ||
				((loggerChannelHeaders[hardwareChannel].calibrationDateDD == 0) && (loggerChannelHeaders[hardwareChannel].calibrationDateMM == 0) && (loggerChannelHeaders[hardwareChannel].calibrationDateYY == 0)))
				hasDate = false;
			else
			{
				day = (loggerChannelHeaders[hardwareChannel].calibrationDateDD);
				month = (loggerChannelHeaders[hardwareChannel].calibrationDateMM);
				year = (loggerChannelHeaders[hardwareChannel].calibrationDateYY);
				hasDate = true;
			}
			return (hasDate);
		}

		/// <summary>
		/// Battery 1 selects the second battery's bytes and any other value selects the first. An
		/// invalid date is replaced by 1, 1, 1 in the result and written back through
		/// SetBatteryDate, so reading can change the header.
		/// </summary>
		public bool GetBatteryDate(int battery, out int[] batteryDate)
		{
			bool ok = true;

			batteryDate = new int[3];
			byte bt2DateOfNewBattery0x, bt2DateOfNewBattery1x, bt2DateOfNewBattery2x;
			if ((battery != 0) && (battery == 1))
			{
				bt2DateOfNewBattery0x = (loggerHeader.bt2DateOfNewBattery0x);
				bt2DateOfNewBattery1x = (loggerHeader.bt2DateOfNewBattery1x);
				bt2DateOfNewBattery2x = (loggerHeader.bt2DateOfNewBattery2x);
			}
			else
			{
				bt2DateOfNewBattery0x = (loggerHeader.bt1DateOfNewBattery0x);
				bt2DateOfNewBattery1x = (loggerHeader.bt1DateOfNewBattery1x);
				bt2DateOfNewBattery2x = (loggerHeader.bt1DateOfNewBattery2x);
			}
			batteryDate[0] = bt2DateOfNewBattery0x;
			batteryDate[1] = bt2DateOfNewBattery1x;
			batteryDate[2] = bt2DateOfNewBattery2x;

			try
			{
				System.DateTime rtime = new System.DateTime(batteryDate[2] + 2000, batteryDate[1], batteryDate[0], 0, 0, 0);
			}
			catch
			{
				batteryDate[0] = 1;
				batteryDate[1] = 1;
				batteryDate[2] = 1;
				SetBatteryDate(battery, batteryDate);
			}
			return (ok);
		}

		public void SetBatteryDate(int battery, int[] batteryDate)
		{
			SetBatteryDate(battery, batteryDate[0], batteryDate[1], batteryDate[2]);
		}

		/// <summary>
		/// Uses the same battery selection as the getter and keeps only the last two digits of the
		/// year.
		/// </summary>
		public void SetBatteryDate(int battery, int day, int month, int year)
		{
			if ((battery != 0) && (battery == 1))
			{
				loggerHeader.bt2DateOfNewBattery0x = (byte)day;
				loggerHeader.bt2DateOfNewBattery1x = (byte)month;
				loggerHeader.bt2DateOfNewBattery2x = (byte)(year % 100);
			}
			else
			{
				loggerHeader.bt1DateOfNewBattery0x = (byte)day;
				loggerHeader.bt1DateOfNewBattery1x = (byte)month;
				loggerHeader.bt1DateOfNewBattery2x = (byte)(year % 100);
			}
		}

		/// <summary>
		/// Same battery selection as GetBatteryDate: 1 means the second battery and any other value
		/// means the first.
		/// </summary>
		public bool GetBattery(int battery, out byte batteryVoltageReading, out byte batteryAmpere, out byte batteryThreshold)
		{
			bool ok = true;                  

			if ((battery != 0) && (battery == 1))
			{
				batteryVoltageReading = (loggerHeader.bt2BatteryVoltageReading);
				batteryAmpere = (loggerHeader.bt2BatteryAmpHour);
				batteryThreshold  = (loggerHeader.bt2BatteryVoltageThreshold);
			}
			else
			{
				batteryVoltageReading = (loggerHeader.bt1BatteryVoltageReading);
				batteryAmpere = (loggerHeader.bt1BatteryAmpHour);
				batteryThreshold  = (loggerHeader.bt1BatteryVoltageThreshold);
			}

			return (ok);
		}

		public void SetBatteryVoltage(int battery, byte batteryVoltageReading)
		{
			if ((battery != 0) && (battery == 1))
			{
				loggerHeader.bt2BatteryVoltageReading = (batteryVoltageReading);
			}
			else
			{
				loggerHeader.bt1BatteryVoltageReading = (batteryVoltageReading);
			}
		}

		/// <summary>
		/// Sets the amp-hour and threshold bytes only; the voltage reading has its own setter.
		/// </summary>
		public void SetBattery(int battery, byte batteryAmpere, byte batteryThreshold)
		{
			if ((battery != 0) && (battery == 1))
			{
				loggerHeader.bt2BatteryVoltageThreshold = (batteryThreshold);
				loggerHeader.bt2BatteryAmpHour = (batteryAmpere);
			}
			else
			{
				loggerHeader.bt1BatteryVoltageThreshold = (batteryThreshold);
				loggerHeader.bt1BatteryAmpHour = (batteryAmpere);
			}
		}

		/// <summary>
		/// Raw sample-mode byte. For digital channels, a non-zero value turns the minimum and
		/// maximum modes into their event variants in GetLoggingMode.
		/// </summary>
		public void SetSampleMode(int fileNumber, byte sampleMode)
		{
			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
				loggerFileDataHeaders[fileNumber].sampleMode = sampleMode;
		}

		public bool GetSampleMode(int fileNumber, out byte sampleMode)
		{
			bool ok = false;

			sampleMode = 0;

			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
			{
				sampleMode = loggerFileDataHeaders[fileNumber].sampleMode;
				ok = true;
			}
			return (ok);
		}

		/// <summary>
		/// Raw logging-mode byte without interpretation. Its meaning depends on the channel type
		/// and on whether the file is transient.
		/// </summary>
		public bool GetLoggingModeRaw(int fileNumber, out byte loggingMode)
		{
			bool ok = false;

			loggingMode = 0;

			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
			{
				loggingMode = loggerFileDataHeaders[fileNumber].loggingMode;
				ok = true;
			}
			return (ok);
		}

		public void SetLoggingModeRaw(int fileNumber, byte loggingMode)
		{
			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
				loggerFileDataHeaders[fileNumber].loggingMode = loggingMode;
		}

		/// <summary>
		/// Translates the raw loggingMode byte into LoggingModes through the file's channel type.
		/// Digital bytes go through DigitalLoggerModes, with sampleMode choosing between the count
		/// and event variants of minimum and maximum. mA420 and pressure bytes go through
		/// AnalogueLoggerModes. A byte not listed, or another channel type, leaves Average while
		/// still returning true.
		/// </summary>
		public bool GetLoggingMode(int fileNumber, out LoggingModes loggingMode)
		{
			bool ok = false;

			loggingMode = LoggingModes.Average;

			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
			{
				byte  hardwareChannel;
				// The channel lookups report 0 and Digital on failure, so an out-of-range channel
				// number decodes as digital.
				GetHardwareChannel(fileNumber, out hardwareChannel);

				HardwareChannelType channelType;
				GetHardwareChannelType(hardwareChannel, out channelType);
				switch (channelType)
				{
					case HardwareChannelType.Digital:
						// sampleMode only matters for the digital minimum and maximum bytes.
						bool isSample = (loggerFileDataHeaders[fileNumber].sampleMode != 0);

						switch (loggerFileDataHeaders[fileNumber].loggingMode)
						{
							case (byte)DigitalLoggerModes.Count :
								loggingMode = LoggingModes.Count;
								break;
							case (byte)DigitalLoggerModes.Event :
								loggingMode = LoggingModes.Event;
								break;
							case (byte)DigitalLoggerModes.Cumulative :
								loggingMode = LoggingModes.Cumulative;
								break;
							case (byte)DigitalLoggerModes.Minimum :
								if (isSample)
									loggingMode = LoggingModes.MinimumEvent;
								else
									loggingMode = LoggingModes.MinimumCount;
								break;
							case (byte)DigitalLoggerModes.Maximum :
								if (isSample)
									loggingMode = LoggingModes.MaximumEvent;
								else
									loggingMode = LoggingModes.MaximumCount;
								break;
							case (byte)DigitalLoggerModes.PIT :
								loggingMode = LoggingModes.PIT;
								break;
							case (byte)DigitalLoggerModes.PITCumulative :
								loggingMode = LoggingModes.PITCumulative;
								break;
							case (byte)DigitalLoggerModes.State :
								loggingMode = LoggingModes.StateTime;
								break;
						}
						break;

					case HardwareChannelType.mA420:
					case HardwareChannelType.Pressure:
						switch (loggerFileDataHeaders[fileNumber].loggingMode)
						{
							case (byte)AnalogueLoggerModes.Average :
								loggingMode = LoggingModes.Average;
								break;
							case (byte)AnalogueLoggerModes.Instantaneous :
								loggingMode = LoggingModes.Instantaneous;
								break;
							case (byte)AnalogueLoggerModes.Minimum :
								loggingMode = LoggingModes.Minimum;
								break;
							case (byte)AnalogueLoggerModes.Maximum :
								loggingMode = LoggingModes.Maximum;
								break;
						}
						break;
				}
				ok = true;
			}
			return (ok);
		}

		/// <summary>
		/// Used when preparing a configuration: plain PIT is turned into PITCumulative and written
		/// back into the file header, so this getter can change the raw byte.
		/// </summary>
		public bool GetLoggingModeForLoggerConfiguration(int fileNumber, out LoggingModes loggingMode)
		{
			bool  ok = GetLoggingMode(fileNumber, out loggingMode);

			if (loggingMode == LoggingModes.PIT)
			{
				loggingMode = LoggingModes.PITCumulative;
				SetLoggingMode(fileNumber, loggingMode);
			}

			return (ok);
		}

		/// <summary>
		/// Encodes a LoggingModes value into the raw byte for the file's channel type. sampleMode
		/// is cleared first and set to Sample only for MinimumEvent and MaximumEvent, which keeps
		/// both bytes consistent with GetLoggingMode. A mode that does not fit the channel type
		/// leaves the loggingMode byte unchanged but still clears sampleMode.
		/// </summary>
		public void SetLoggingMode(int fileNumber, LoggingModes loggingMode)
		{
			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
			{
				loggerFileDataHeaders[fileNumber].sampleMode = 0;
				byte  hardwareChannel;
				GetHardwareChannel(fileNumber, out hardwareChannel);

				HardwareChannelType channelType;
				GetHardwareChannelType(hardwareChannel, out channelType);

				switch (channelType)
				{
					case HardwareChannelType.Digital :
						switch (loggingMode)
						{
							case LoggingModes.Count :
								loggerFileDataHeaders[fileNumber].loggingMode = (byte)DigitalLoggerModes.Count;
								break;
							case LoggingModes.Event :
								loggerFileDataHeaders[fileNumber].loggingMode = (byte)DigitalLoggerModes.Event;
								break;
							case LoggingModes.Cumulative :
								loggerFileDataHeaders[fileNumber].loggingMode = (byte)DigitalLoggerModes.Cumulative;
								break;
							case LoggingModes.MinimumCount :
								loggerFileDataHeaders[fileNumber].loggingMode = (byte)DigitalLoggerModes.Minimum;
								break;
							case LoggingModes.MaximumCount :
								loggerFileDataHeaders[fileNumber].loggingMode = (byte)DigitalLoggerModes.Maximum;
								break;
							case LoggingModes.MinimumEvent :
								loggerFileDataHeaders[fileNumber].loggingMode = (byte)DigitalLoggerModes.Minimum;
								loggerFileDataHeaders[fileNumber].sampleMode = (byte)DigitalLoggerSampleModes.Sample;
								break;
							case LoggingModes.MaximumEvent :
								loggerFileDataHeaders[fileNumber].loggingMode = (byte)DigitalLoggerModes.Maximum;
								loggerFileDataHeaders[fileNumber].sampleMode = (byte)DigitalLoggerSampleModes.Sample;
								break;
							case LoggingModes.PIT :
								loggerFileDataHeaders[fileNumber].loggingMode = (byte)DigitalLoggerModes.PIT;
								break;
							case LoggingModes.PITCumulative :
								loggerFileDataHeaders[fileNumber].loggingMode = (byte)DigitalLoggerModes.PITCumulative;
								break;
							case LoggingModes.StateTime :
								loggerFileDataHeaders[fileNumber].loggingMode = (byte)DigitalLoggerModes.State;
								break;
						}
						break;
					case HardwareChannelType.mA420:
					case HardwareChannelType.Pressure:
						switch (loggingMode)
						{
							case LoggingModes.Average :
								loggerFileDataHeaders[fileNumber].loggingMode = (byte)AnalogueLoggerModes.Average;
								break;
							case LoggingModes.Instantaneous :
								loggerFileDataHeaders[fileNumber].loggingMode = (byte)AnalogueLoggerModes.Instantaneous;
								break;
							case LoggingModes.Minimum :
								loggerFileDataHeaders[fileNumber].loggingMode = (byte)AnalogueLoggerModes.Minimum;
								break;
							case LoggingModes.Maximum :
								loggerFileDataHeaders[fileNumber].loggingMode = (byte)AnalogueLoggerModes.Maximum;
								break;
						}
						break;
				}
			}
		}

		/// <summary>
		/// Reads the loggingMode byte as a TransientLoggingModes value for digital, pressure and
		/// mA420 channels alike. An unlisted byte gives Simple.
		/// </summary>
		public bool GetTransientLoggingMode(int fileNumber, out TransientLoggingModes loggingMode)
		{
			bool ok = false;

			loggingMode = TransientLoggingModes.Simple;

			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
			{
				byte  hardwareChannel;
				GetHardwareChannel(fileNumber, out hardwareChannel);

				HardwareChannelType channelType;
				GetHardwareChannelType(hardwareChannel, out channelType);
				switch (channelType)
				{
					case HardwareChannelType.Digital:
					case HardwareChannelType.Pressure:
					case HardwareChannelType.mA420:
						switch (loggerFileDataHeaders[fileNumber].loggingMode)
						{
							case (byte)TransientLoggingModes.Simple :
								loggingMode = TransientLoggingModes.Simple;
								break;
							case (byte)TransientLoggingModes.ThresholdSlow :
								loggingMode = TransientLoggingModes.ThresholdSlow;
								break;
							case (byte)TransientLoggingModes.ROCSlow :
								loggingMode = TransientLoggingModes.ROCSlow;
								break;
							case (byte)TransientLoggingModes.ThresholdFast :
								loggingMode = TransientLoggingModes.ThresholdFast;
								break;
							case (byte)TransientLoggingModes.ROCFast :
								loggingMode = TransientLoggingModes.ROCFast;
								break;
						}
						break;
				}
				ok = true;
			}
			return (ok);
		}

		/// <summary>
		/// Calls SetLoggingMode with Average first, which clears sampleMode and, on analogue
		/// channels, writes the Average byte. It then overwrites loggingMode with the transient
		/// value. An unlisted mode leaves whatever SetLoggingMode wrote.
		/// </summary>
		public void SetTransientLoggingMode(int fileNumber, TransientLoggingModes loggingMode)
		{
			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
			{
				byte  hardwareChannel;
				GetHardwareChannel(fileNumber, out hardwareChannel);

				HardwareChannelType channelType;
				GetHardwareChannelType(hardwareChannel, out channelType);

				// This must come before the switch; otherwise the Average byte would replace the
				// transient value just written.
				SetLoggingMode(fileNumber, LoggingModes.Average);

				switch (channelType)
				{
					case HardwareChannelType.Digital:
					case HardwareChannelType.Pressure:
					case HardwareChannelType.mA420:
						switch (loggingMode)
						{
							case TransientLoggingModes.Simple :
								loggerFileDataHeaders[fileNumber].loggingMode = (byte)TransientLoggingModes.Simple;
								break;
							case TransientLoggingModes.ThresholdSlow :
								loggerFileDataHeaders[fileNumber].loggingMode = (byte)TransientLoggingModes.ThresholdSlow;
								break;
							case TransientLoggingModes.ROCSlow :
								loggerFileDataHeaders[fileNumber].loggingMode = (byte)TransientLoggingModes.ROCSlow;
								break;
							case TransientLoggingModes.ThresholdFast :
								loggerFileDataHeaders[fileNumber].loggingMode = (byte)TransientLoggingModes.ThresholdFast;
								break;
							case TransientLoggingModes.ROCFast :
								loggerFileDataHeaders[fileNumber].loggingMode = (byte)TransientLoggingModes.ROCFast;
								break;
						}
						break;
				}
			}
		}

		/// <summary>
		/// Returns the duration as stored; a missing file reports 1.
		/// </summary>
		public bool GetTransientDuration(int fileNumber, out ushort duration)
		{
			bool ok = false;

			duration = 1;

			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
			{
				duration = loggerFileDataHeaders[fileNumber].transientRecordingDuration;
				ok = true;
			}
			return (ok);
		}

		public void SetTransientDuration(int fileNumber, ushort duration)
		{
			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
			{
				loggerFileDataHeaders[fileNumber].transientRecordingDuration = duration;
			}
		}

		/// <summary>
		/// Stored as tenths, so a raw 125 reads as 12.5.
		/// </summary>
		public bool GetTransientROC(int fileNumber, out double roc)
		{
			bool ok = false;

			roc = 1;

			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
			{
				roc = loggerFileDataHeaders[fileNumber].transientRoc;
				roc = roc / 10;
				ok = true;
			}
			return (ok);
		}

		/// <summary>
		/// Scaled by 10 and truncated toward zero into a short: 1.25 stores 12 and reads back as
		/// 1.2.
		/// </summary>
		public void SetTransientROC(int fileNumber, double roc)
		{
			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
			{
				roc *= 10;
				loggerFileDataHeaders[fileNumber].transientRoc = (short)roc;
			}
		}

		/// <summary>
		/// First transient threshold, stored in tenths like the ROC value.
		/// </summary>
		public bool GetTransientThreshold1(int fileNumber, out double threshold)
		{
			bool ok = false;

			threshold = 1;

			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
			{
				threshold = loggerFileDataHeaders[fileNumber].transientThreshold1;
				threshold = threshold / 10;
				ok = true;
			}
			return (ok);
		}

		/// <summary>
		/// Scales by 10 and truncates into the short, so 3.07 stores 30.
		/// </summary>
		public void SetTransientThreshold1(int fileNumber, double threshold)
		{
			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
			{
				threshold *= 10;
				loggerFileDataHeaders[fileNumber].transientThreshold1 = (short)threshold;
			}
		}

		/// <summary>
		/// Second transient threshold, stored in tenths.
		/// </summary>
		public bool GetTransientThreshold2(int fileNumber, out double threshold)
		{
			bool ok = false;

			threshold = 1;

			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
			{
				threshold = loggerFileDataHeaders[fileNumber].transientThreshold2;
				threshold = threshold / 10;
				ok = true;
			}
			return (ok);
		}

		/// <summary>
		/// Same tenths scaling as the first threshold.
		/// </summary>
		public void SetTransientThreshold2(int fileNumber, double threshold)
		{
			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
			{
				threshold *= 10;
				loggerFileDataHeaders[fileNumber].transientThreshold2 = (short)threshold;
			}
		}

		/// <summary>
		/// Marks file index 3 as transient when at least four files exist.
		/// GetFirstTransientFileNumber defaults to the same index.
		/// </summary>
		public void SetDefaultTransientFile()
		{
			if ((loggerFileDataHeaders != null) && (loggerFileDataHeaders.Length > 3))
				loggerFileDataHeaders[3].fileType = (byte)FileLoggingTypes.TransientLoggingFile;
		}

		/// <summary>
		/// Maps the raw fileType byte to a known FileLoggingTypes value; an unknown byte reports
		/// StandardLoggingFile.
		/// </summary>
		public bool GetFileType(int fileNumber, out FileLoggingTypes loggingType)
		{
			bool ok = false;

			loggingType = FileLoggingTypes.StandardLoggingFile;

			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
			{
				switch (loggerFileDataHeaders[fileNumber].fileType)
				{
					case (byte)FileLoggingTypes.StandardLoggingFile :
						loggingType = FileLoggingTypes.StandardLoggingFile;
						break;
					case (byte)FileLoggingTypes.TransientLoggingFile :
						loggingType = FileLoggingTypes.TransientLoggingFile;
						break;
					case (byte)FileLoggingTypes.BazookaFile :
						loggingType = FileLoggingTypes.BazookaFile;
						break;
					case (byte)FileLoggingTypes.GprsLoggerFile :
						loggingType = FileLoggingTypes.GprsLoggerFile;
						break;
					case (byte)FileLoggingTypes.Dg3File :
						loggingType = FileLoggingTypes.Dg3File;
						break;
					case (byte)FileLoggingTypes.GpsFile :
						loggingType = FileLoggingTypes.GpsFile;
						break;
				}
				ok = true;
			}
			return (ok);
		}

		/// <summary>
		/// Returns a file's memory layout fields. The top bit of memoryLoops is masked off, so a
		/// stored 0x8003 reports 3 loops.
		/// </summary>
		public bool GetMemoryAddresses(int fileNumber, out uint memoryFirstAddress, out uint memoryLastAddress, out uint dataStartAddress, out uint dataPointerAddress, out ushort memoryLoops)
		{
			bool ok = false;

			memoryFirstAddress = 0;
			memoryLastAddress = 0;
			dataStartAddress = 0;
			dataPointerAddress = 0;
			memoryLoops = 0;

			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
			{
				memoryFirstAddress = loggerFileDataHeaders[fileNumber].memoryFirstAddress;
				memoryLastAddress = loggerFileDataHeaders[fileNumber].memoryLastAddress;
				dataStartAddress = loggerFileDataHeaders[fileNumber].dataStartAddress;
				dataPointerAddress = loggerFileDataHeaders[fileNumber].dataPointerAddress;
				memoryLoops = loggerFileDataHeaders[fileNumber].memoryLoops;
				memoryLoops = (ushort)(memoryLoops & 0x7FFF);
				ok = true;
			}
			return (ok);
		}

		/// <summary>
		/// Scans files 0 to recordingChannels-1 for the first transient file. If none is found, it
		/// returns false with the default index 3.
		/// </summary>
		public bool GetFirstTransientFileNumber(out int firstTransientFileNumber)
		{
			bool ok = false;
			firstTransientFileNumber = 3;

			if (loggerFileDataHeaders != null)
			{
				int  fileCount = GetLoggerDataHeaderCount();
				for (int i = 0; i < fileCount; i++)
				{
					FileLoggingTypes fileLoggingType;
					if (GetFileType(i, out fileLoggingType) == true)
						if (fileLoggingType == FileLoggingTypes.TransientLoggingFile)
						{
							firstTransientFileNumber = i;
							// Setting i past fileCount ends the loop at the first match, so a
							// later transient file cannot replace it.
							i = fileCount + 1;
							ok = true;
						}
				}
			}
			return (ok);
		}

		/// <summary>
		/// Returns a size and data-size type for the file, based on its logging mode and channel
		/// type. Digital and unknown channel types share one branch, and a mode that branch does
		/// not list keeps the initial 33020 with the flags type. Only the cumulative,
		/// PIT-cumulative and state modes get 33019 with the fixed type, and plain PIT gets the MSB
		/// type.
		/// </summary>
		public ushort GetFileDefaultDataSize(int fileNumber, out FileDataSizeTypes fileDataSizeType)
		{
			ushort  fileDataSize = 33020;
			fileDataSizeType = FileDataSizeTypes.SYBEVANBinaryFlagsSizeData;

			LoggingModes loggingMode;
			GetLoggingMode(fileNumber, out loggingMode);

			byte  hardwareChannel;
			GetHardwareChannel(fileNumber, out hardwareChannel);

			HardwareChannelType channelType;
			GetHardwareChannelType(hardwareChannel, out channelType);

			switch (channelType)
			{
				case HardwareChannelType.Digital :
				default :
					switch (loggingMode)
					{
						case LoggingModes.Count :
						case LoggingModes.Event :
						case LoggingModes.MinimumCount :
						case LoggingModes.MinimumEvent :
						case LoggingModes.MaximumCount :
						case LoggingModes.MaximumEvent :
							fileDataSize = 33020;
							fileDataSizeType = FileDataSizeTypes.SYBEVANBinaryFlagsSizeData;
							break;
						case LoggingModes.Cumulative :
						case LoggingModes.PITCumulative :
						case LoggingModes.StateTime :
							fileDataSize = 33019;
							fileDataSizeType = FileDataSizeTypes.SYBEVANBinaryFixedSizeData;
							break;
						case LoggingModes.PIT :
							fileDataSize = 33020;
							fileDataSizeType = FileDataSizeTypes.SYBEVANBinaryMSBSizeData;
							break;
					}
					break;

				case HardwareChannelType.Pressure :
				case HardwareChannelType.mA420 :
					switch (loggingMode)
					{
						case LoggingModes.Average :
						case LoggingModes.Instantaneous :
						case LoggingModes.Minimum :
						case LoggingModes.Maximum :
							fileDataSize = 33020;
							fileDataSizeType = FileDataSizeTypes.SYBEVANBinaryFlagsSizeData;
							break;
					}
					break;
			}
			return (fileDataSize);
		}

		/// <summary>
		/// Minimum and maximum modes, counting and event variants alike, use the sample calibration
		/// pair, and every other mode uses the logger pair. Zeros are replaced by 1 so the pair can
		/// serve as a divisor; the defaults for a missing file are also 1 and 1.
		/// </summary>
		public bool GetFileCal(int fileNumber, out ushort calX, out ushort calY)
		{
			bool ok = false;

			calX = 1;
			calY = 1;
			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
			{
				LoggingModes loggingMode;
				GetLoggingMode(fileNumber, out loggingMode);

				switch (loggingMode)
				{
					case LoggingModes.Minimum:
					case LoggingModes.Maximum:
					case LoggingModes.MinimumCount:
					case LoggingModes.MaximumCount:
					case LoggingModes.MinimumEvent:
					case LoggingModes.MaximumEvent:
						calX = loggerFileDataHeaders[fileNumber].sampleCalX;
						calY = loggerFileDataHeaders[fileNumber].sampleCalY;
						break;

					case LoggingModes.PIT:
					case LoggingModes.PITCumulative:
					case LoggingModes.StateTime:
						calX = loggerFileDataHeaders[fileNumber].loggerCalX;
						calY = loggerFileDataHeaders[fileNumber].loggerCalY;
						break;

					case LoggingModes.Average:
					default:
						calX = loggerFileDataHeaders[fileNumber].loggerCalX;
						calY = loggerFileDataHeaders[fileNumber].loggerCalY;
						break;

				}
				if (calX == 0)
					calX = 1;
				if (calY == 0)
					calY = 1;
			}
			return (ok);
		}


		public byte GetDisplayType()
		{
			return (loggerHeader.displayType);
		}

		/// <summary>
		/// Display type bytes 0, 1 and 2 mean a display is present; 255 and any other value mean
		/// none.
		/// </summary>
		public bool LoggerHasDisplay()
		{
			bool result;

			switch (loggerHeader.displayType)
			{
				case 0 :
				case 1 :
				case 2 :
				{
					result = true;
					break;
				}
				case 255 :
				default :
				{
					result = false;
					break;
				}
			}

			return (result);
		}

		/// <summary>
		/// Counts channel headers whose channelType is 1 across the whole array, not up to the
		/// header count.
		/// </summary>
		public int GetDigitalChannelCount()
		{
			int channels = 0;

			if (loggerChannelHeaders != null)
			{
				for (int i = 0; i < loggerChannelHeaders.Length; i++)
				{
					if (loggerChannelHeaders[i].channelType == 1)
						channels++;
				}
			}
			return (channels);
		}

		/// <summary>
		/// Counts channel headers whose channelType is 3, scanning the full array in the same way.
		/// </summary>
		public int Get420mAChannelCount()
		{
			int channels = 0;

			if (loggerChannelHeaders != null)
			{
				for (int i = 0; i < loggerChannelHeaders.Length; i++)
				{
					if (loggerChannelHeaders[i].channelType == 3)
						channels++;
				}
			}
			return (channels);
		}

		/// <summary>
		/// Each display position has a left byte in the even displayEnable fields (0, 2, up to 14)
		/// and a right byte in the odd ones. Within a byte, the low 5 bits are the mode and the top
		/// 3 bits are the channel. Positions outside 0 to 7 read as 0.
		/// </summary>
		public byte GetDisplayModeLeft(int position)
		{
			byte displayModeLeft  = 0;

			switch (position)
			{
				case 0 :
					displayModeLeft = loggerHeader.displayEnable0;
					break;
				case 1 :
					displayModeLeft = loggerHeader.displayEnable2;
					break;
				case 2 :
					displayModeLeft = loggerHeader.displayEnable4;
					break;
				case 3 :
					displayModeLeft = loggerHeader.displayEnable6;
					break;
				case 4 :
					displayModeLeft = loggerHeader.displayEnable8;
					break;
				case 5 :
					displayModeLeft = loggerHeader.displayEnable10;
					break;
				case 6 :
					displayModeLeft = loggerHeader.displayEnable12;
					break;
				case 7 :
					displayModeLeft = loggerHeader.displayEnable14;
					break;
			}
			// Keeps bits 0 to 4: a byte of 0x65 (channel 3, mode 5) gives mode 5.
			displayModeLeft &= 31;// 0x1F;
			return (displayModeLeft);
		}

		/// <summary>
		/// Right-hand mode from the odd displayEnable fields, with the same bit split as the left
		/// side.
		/// </summary>
		public byte GetDisplayModeRight(int position)
		{
			byte displayModeLeft = 0;

			switch (position)
			{
				case 0 :
					displayModeLeft = loggerHeader.displayEnable1;
					break;
				case 1 :
					displayModeLeft = loggerHeader.displayEnable3;
					break;
				case 2 :
					displayModeLeft = loggerHeader.displayEnable5;
					break;
				case 3 :
					displayModeLeft = loggerHeader.displayEnable7;
					break;
				case 4 :
					displayModeLeft = loggerHeader.displayEnable9;
					break;
				case 5 :
					displayModeLeft = loggerHeader.displayEnable11;
					break;
				case 6 :
					displayModeLeft = loggerHeader.displayEnable13;
					break;
				case 7 :
					displayModeLeft = loggerHeader.displayEnable15;
					break;
			}
			displayModeLeft &= 31;// 0x1F;
			return (displayModeLeft);
		}

		/// <summary>
		/// Rewrites a position's mode while keeping its channel. With channel 3 stored and mode 9
		/// passed, the byte becomes (3 &lt;&lt; 5) | 9 = 105. Positions outside 0 to 7 change
		/// nothing.
		/// </summary>
		public void SetDisplayModeLeft(int position, byte displayMode)
		{
			byte displayModeLeft = GetDisplayChannelLeft(position);

			// Moves the channel back to bits 5 to 7; it came from a 3-bit field, so nothing is
			// lost past bit 7.
			displayModeLeft <<= 5;
			displayMode &= 31;// 0x1F;
			displayModeLeft |= displayMode;
			switch (position)
			{
				case 0 :
					loggerHeader.displayEnable0 = displayModeLeft;
					break;
				case 1 :
					loggerHeader.displayEnable2 = displayModeLeft;
					break;
				case 2 :
					loggerHeader.displayEnable4 = displayModeLeft;
					break;
				case 3 :
					loggerHeader.displayEnable6 = displayModeLeft;
					break;
				case 4 :
					loggerHeader.displayEnable8 = displayModeLeft;
					break;
				case 5 :
					loggerHeader.displayEnable10 = displayModeLeft;
					break;
				case 6 :
					loggerHeader.displayEnable12 = displayModeLeft;
					break;
				case 7 :
					loggerHeader.displayEnable14 = displayModeLeft;
					break;
			}
		}

		/// <summary>
		/// Right-side twin of SetDisplayModeLeft, writing the odd displayEnable fields.
		/// </summary>
		public void SetDisplayModeRight(int position, byte displayMode)
		{
			byte displayModeLeft = GetDisplayChannelRight(position);

			displayModeLeft <<= 5;
			displayMode &= 31;// 0x1F;
			displayModeLeft |= displayMode;

			switch (position)
			{
				case 0 :
					loggerHeader.displayEnable1 =displayModeLeft;
					break;
				case 1 :
					loggerHeader.displayEnable3 = displayModeLeft;
					break;
				case 2 :
					loggerHeader.displayEnable5 = displayModeLeft;
					break;
				case 3 :
					loggerHeader.displayEnable7 = displayModeLeft;
					break;
				case 4 :
					loggerHeader.displayEnable9 = displayModeLeft;
					break;
				case 5 :
					loggerHeader.displayEnable11 = displayModeLeft;
					break;
				case 6 :
					loggerHeader.displayEnable13 = displayModeLeft;
					break;
				case 7 :
					loggerHeader.displayEnable15 = displayModeLeft;
					break;
			}
		}

		/// <summary>
		/// Takes the top 3 bits of the left byte, so channel values range from 0 to 7; 0x65 gives
		/// 3.
		/// </summary>
		public byte GetDisplayChannelLeft(int position)
		{
			byte displayChannelLeft = 0;

			switch (position)
			{
				case 0 :
					displayChannelLeft = loggerHeader.displayEnable0;
					break;
				case 1 :
					displayChannelLeft = loggerHeader.displayEnable2;
					break;
				case 2 :
					displayChannelLeft = loggerHeader.displayEnable4;
					break;
				case 3 :
					displayChannelLeft = loggerHeader.displayEnable6;
					break;
				case 4 :
					displayChannelLeft = loggerHeader.displayEnable8;
					break;
				case 5 :
					displayChannelLeft = loggerHeader.displayEnable10;
					break;
				case 6 :
					displayChannelLeft = loggerHeader.displayEnable12;
					break;
				case 7 :
					displayChannelLeft = loggerHeader.displayEnable14;
					break;
			}
			displayChannelLeft &= 224;// 0xE0;
			displayChannelLeft >>= 5;
			return (displayChannelLeft);
		}

		/// <summary>
		/// Right-side channel from the odd fields, with the same 3-bit extraction.
		/// </summary>
		public byte GetDisplayChannelRight(int position)
		{
			byte displayChannelLeft = 0;

			switch (position)
			{
				case 0 :
					displayChannelLeft = loggerHeader.displayEnable1;
					break;
				case 1 :
					displayChannelLeft = loggerHeader.displayEnable3;
					break;
				case 2 :
					displayChannelLeft = loggerHeader.displayEnable5;
					break;
				case 3 :
					displayChannelLeft = loggerHeader.displayEnable7;
					break;
				case 4 :
					displayChannelLeft = loggerHeader.displayEnable9;
					break;
				case 5 :
					displayChannelLeft = loggerHeader.displayEnable11;
					break;
				case 6 :
					displayChannelLeft = loggerHeader.displayEnable13;
					break;
				case 7 :
					displayChannelLeft = loggerHeader.displayEnable15;
					break;
			}
			displayChannelLeft &= 224;// 0xE0;
			displayChannelLeft >>= 5;
			return (displayChannelLeft);
		}

		/// <summary>
		/// Rewrites a position's channel while keeping its mode. The byte shift keeps only the low
		/// 3 bits of channel, so channel 9 is stored as 1.
		/// </summary>
		public void SetDisplayChannelLeft(int position, byte channel)
		{
			byte displayModeLeft = GetDisplayModeLeft(position);
			channel <<= 5;
			displayModeLeft |= channel;
			switch (position)
			{
				case 0 :
					loggerHeader.displayEnable0 = displayModeLeft;
					break;
				case 1 :
					loggerHeader.displayEnable2 = displayModeLeft;
					break;
				case 2 :
					loggerHeader.displayEnable4 = displayModeLeft;
					break;
				case 3 :
					loggerHeader.displayEnable6 = displayModeLeft;
					break;
				case 4 :
					loggerHeader.displayEnable8 = displayModeLeft;
					break;
				case 5 :
					loggerHeader.displayEnable10 = displayModeLeft;
					break;
				case 6 :
					loggerHeader.displayEnable12 = displayModeLeft;
					break;
				case 7 :
					loggerHeader.displayEnable14 = displayModeLeft;
					break;
			}
		}

		/// <summary>
		/// Right-side twin: keeps the right mode bits and places the channel in bits 5 to 7 of the
		/// odd field.
		/// </summary>
		public void SetDisplayChannelRight(int position, byte channel)
		{
			byte displayModeLeft = GetDisplayModeRight(position);
			channel <<= 5;
			displayModeLeft |= channel;
			switch (position)
			{
				case 0 :
					loggerHeader.displayEnable1 = displayModeLeft;
					break;
				case 1 :
					loggerHeader.displayEnable3 = displayModeLeft;
					break;
				case 2 :
					loggerHeader.displayEnable5 = displayModeLeft;
					break;
				case 3 :
					loggerHeader.displayEnable7 = displayModeLeft;
					break;
				case 4 :
					loggerHeader.displayEnable9 = displayModeLeft;
					break;
				case 5 :
					loggerHeader.displayEnable11 = displayModeLeft;
					break;
				case 6 :
					loggerHeader.displayEnable13 = displayModeLeft;
					break;
				case 7 :
					loggerHeader.displayEnable15 = displayModeLeft;
					break;
			}
		}

		/// <summary>
		/// A stored divider of 0 is reported as 1 and written back as 1, so the value can be used
		/// as a divisor.
		/// </summary>
		public byte GetPITPulseDivider()
		{
			if (loggerHeader.pitPulseDivider == 0)
				loggerHeader.pitPulseDivider = 1;
			return (loggerHeader.pitPulseDivider);
		}

		/// <summary>
		/// Clamps to the range 1 to 100 before storing: 0 becomes 1 and 150 becomes 100.
		/// </summary>
		public void SetPITPulseDivider(byte pitPulseDivider)
		{
			if (pitPulseDivider < 1)
				pitPulseDivider = 1;
			if (pitPulseDivider > 100)
				pitPulseDivider = 100;
			loggerHeader.pitPulseDivider = pitPulseDivider;
		}

		/// <summary>
		/// Makes a single-line preview: at most 80 characters up to the first NUL, with carriage
		/// returns and line feeds turned into spaces, then '...' appended whether or not anything
		/// was cut. For example, 'ab\r\ncd' gives 'ab  cd...'.
		/// </summary>
		public string CreateScratchPadDisplayString(string scratchPadString)
		{
			string displayScratchPadString = "";
			int length = scratchPadString.Length;
			if (length > 80)
				length = 80;
			// Setting i to length in the else branch stops the copy at the first NUL.
			for (int i = 0; i < length; i++)
				if (scratchPadString[i] != 0)
					displayScratchPadString += (scratchPadString[i].ToString());
				else
					i = length;
			displayScratchPadString = displayScratchPadString.Replace('\r', ' ');
			displayScratchPadString = displayScratchPadString.Replace('\n', ' ');
			displayScratchPadString += "...";
			return (displayScratchPadString);
		}

		/// <summary>
		/// Builds the header scratch pad as a 256-character string from bytes 0 to 254 plus a
		/// forced NUL; byte 255 is not read. The length is always 256, which
		/// CreateUploadLoggerScratchPadByteArray relies on when it indexes all 256 characters.
		/// </summary>
		public string GetScratchPadString()
		{
			char[] str = new char[256];
			str[0 ] = (char)(loggerHeader.scratchPad0);
			str[1 ] = (char)(loggerHeader.scratchPad1);
			str[2 ] = (char)(loggerHeader.scratchPad2);
			str[3 ] = (char)(loggerHeader.scratchPad3);
			str[4 ] = (char)(loggerHeader.scratchPad4);
			str[5 ] = (char)(loggerHeader.scratchPad5);
			str[6 ] = (char)(loggerHeader.scratchPad6);
			str[7 ] = (char)(loggerHeader.scratchPad7);
			str[8 ] = (char)(loggerHeader.scratchPad8);
			str[9 ] = (char)(loggerHeader.scratchPad9);
			str[10] = (char)(loggerHeader.scratchPad10);
			str[11] = (char)(loggerHeader.scratchPad11);
			str[12] = (char)(loggerHeader.scratchPad12);
			str[13] = (char)(loggerHeader.scratchPad13);
			str[14] = (char)(loggerHeader.scratchPad14);
			str[15] = (char)(loggerHeader.scratchPad15);

			str[16 ] = (char)(loggerHeader.scratchPad16);
			str[17 ] = (char)(loggerHeader.scratchPad17);
			str[18 ] = (char)(loggerHeader.scratchPad18);
			str[19 ] = (char)(loggerHeader.scratchPad19);
			str[20 ] = (char)(loggerHeader.scratchPad20);
			str[21 ] = (char)(loggerHeader.scratchPad21);
			str[22 ] = (char)(loggerHeader.scratchPad22);
			str[23 ] = (char)(loggerHeader.scratchPad23);
			str[24 ] = (char)(loggerHeader.scratchPad24);
			str[25 ] = (char)(loggerHeader.scratchPad25);
			str[26 ] = (char)(loggerHeader.scratchPad26);
			str[27 ] = (char)(loggerHeader.scratchPad27);
			str[28 ] = (char)(loggerHeader.scratchPad28);
			str[29 ] = (char)(loggerHeader.scratchPad29);
			str[30 ] = (char)(loggerHeader.scratchPad30);
			str[31 ] = (char)(loggerHeader.scratchPad31);

			str[32 ] = (char)(loggerHeader.scratchPad32);
			str[33 ] = (char)(loggerHeader.scratchPad33);
			str[34 ] = (char)(loggerHeader.scratchPad34);
			str[35 ] = (char)(loggerHeader.scratchPad35);
			str[36 ] = (char)(loggerHeader.scratchPad36);
			str[37 ] = (char)(loggerHeader.scratchPad37);
			str[38 ] = (char)(loggerHeader.scratchPad38);
			str[39 ] = (char)(loggerHeader.scratchPad39);
			str[40 ] = (char)(loggerHeader.scratchPad40);
			str[41 ] = (char)(loggerHeader.scratchPad41);
			str[42 ] = (char)(loggerHeader.scratchPad42);
			str[43 ] = (char)(loggerHeader.scratchPad43);
			str[44 ] = (char)(loggerHeader.scratchPad44);
			str[45 ] = (char)(loggerHeader.scratchPad45);
			str[46 ] = (char)(loggerHeader.scratchPad46);
			str[47 ] = (char)(loggerHeader.scratchPad47);

			str[48 ] = (char)(loggerHeader.scratchPad48);
			str[49 ] = (char)(loggerHeader.scratchPad49);
			str[50 ] = (char)(loggerHeader.scratchPad50);
			str[51 ] = (char)(loggerHeader.scratchPad51);
			str[52 ] = (char)(loggerHeader.scratchPad52);
			str[53 ] = (char)(loggerHeader.scratchPad53);
			str[54 ] = (char)(loggerHeader.scratchPad54);
			str[55 ] = (char)(loggerHeader.scratchPad55);
			str[56 ] = (char)(loggerHeader.scratchPad56);
			str[57 ] = (char)(loggerHeader.scratchPad57);
			str[58 ] = (char)(loggerHeader.scratchPad58);
			str[59 ] = (char)(loggerHeader.scratchPad59);
			str[60 ] = (char)(loggerHeader.scratchPad60);
			str[61 ] = (char)(loggerHeader.scratchPad61);
			str[62 ] = (char)(loggerHeader.scratchPad62);
			str[63 ] = (char)(loggerHeader.scratchPad63);

			str[64 ] = (char)(loggerHeader.scratchPad64);
			str[65 ] = (char)(loggerHeader.scratchPad65);
			str[66 ] = (char)(loggerHeader.scratchPad66);
			str[67 ] = (char)(loggerHeader.scratchPad67);
			str[68 ] = (char)(loggerHeader.scratchPad68);
			str[69 ] = (char)(loggerHeader.scratchPad69);
			str[70 ] = (char)(loggerHeader.scratchPad70);
			str[71 ] = (char)(loggerHeader.scratchPad71);
			str[72 ] = (char)(loggerHeader.scratchPad72);
			str[73 ] = (char)(loggerHeader.scratchPad73);
			str[74 ] = (char)(loggerHeader.scratchPad74);
			str[75 ] = (char)(loggerHeader.scratchPad75);
			str[76 ] = (char)(loggerHeader.scratchPad76);
			str[77 ] = (char)(loggerHeader.scratchPad77);
			str[78 ] = (char)(loggerHeader.scratchPad78);
			str[79 ] = (char)(loggerHeader.scratchPad79);

			str[80 ] = (char)(loggerHeader.scratchPad80);
			str[81 ] = (char)(loggerHeader.scratchPad81);
			str[82 ] = (char)(loggerHeader.scratchPad82);
			str[83 ] = (char)(loggerHeader.scratchPad83);
			str[84 ] = (char)(loggerHeader.scratchPad84);
			str[85 ] = (char)(loggerHeader.scratchPad85);
			str[86 ] = (char)(loggerHeader.scratchPad86);
			str[87 ] = (char)(loggerHeader.scratchPad87);
			str[88 ] = (char)(loggerHeader.scratchPad88);
			str[89 ] = (char)(loggerHeader.scratchPad89);
			str[90 ] = (char)(loggerHeader.scratchPad90);
			str[91 ] = (char)(loggerHeader.scratchPad91);
			str[92 ] = (char)(loggerHeader.scratchPad92);
			str[93 ] = (char)(loggerHeader.scratchPad93);
			str[94 ] = (char)(loggerHeader.scratchPad94);
			str[95 ] = (char)(loggerHeader.scratchPad95);

			str[96 ] = (char)(loggerHeader.scratchPad96);
			str[97 ] = (char)(loggerHeader.scratchPad97);
			str[98 ] = (char)(loggerHeader.scratchPad98);
			str[99 ] = (char)(loggerHeader.scratchPad99);
			str[100] = (char)(loggerHeader.scratchPad100);
			str[101] = (char)(loggerHeader.scratchPad101);
			str[102] = (char)(loggerHeader.scratchPad102);
			str[103] = (char)(loggerHeader.scratchPad103);
			str[104] = (char)(loggerHeader.scratchPad104);
			str[105] = (char)(loggerHeader.scratchPad105);
			str[106] = (char)(loggerHeader.scratchPad106);
			str[107] = (char)(loggerHeader.scratchPad107);
			str[108] = (char)(loggerHeader.scratchPad108);
			str[109] = (char)(loggerHeader.scratchPad109);
			str[110] = (char)(loggerHeader.scratchPad110);
			str[111] = (char)(loggerHeader.scratchPad111);

			str[112] = (char)(loggerHeader.scratchPad112);
			str[113] = (char)(loggerHeader.scratchPad113);
			str[114] = (char)(loggerHeader.scratchPad114);
			str[115] = (char)(loggerHeader.scratchPad115);
			str[116] = (char)(loggerHeader.scratchPad116);
			str[117] = (char)(loggerHeader.scratchPad117);
			str[118] = (char)(loggerHeader.scratchPad118);
			str[119] = (char)(loggerHeader.scratchPad119);
			str[120] = (char)(loggerHeader.scratchPad120);
			str[121] = (char)(loggerHeader.scratchPad121);
			str[122] = (char)(loggerHeader.scratchPad122);
			str[123] = (char)(loggerHeader.scratchPad123);
			str[124] = (char)(loggerHeader.scratchPad124);
			str[125] = (char)(loggerHeader.scratchPad125);
			str[126] = (char)(loggerHeader.scratchPad126);
			str[127] = (char)(loggerHeader.scratchPad127);

			str[128] = (char)(loggerHeader.scratchPad128);
			str[129] = (char)(loggerHeader.scratchPad129);
			str[130] = (char)(loggerHeader.scratchPad130);
			str[131] = (char)(loggerHeader.scratchPad131);
			str[132] = (char)(loggerHeader.scratchPad132);
			str[133] = (char)(loggerHeader.scratchPad133);
			str[134] = (char)(loggerHeader.scratchPad134);
			str[135] = (char)(loggerHeader.scratchPad135);
			str[136] = (char)(loggerHeader.scratchPad136);
			str[137] = (char)(loggerHeader.scratchPad137);
			str[138] = (char)(loggerHeader.scratchPad138);
			str[139] = (char)(loggerHeader.scratchPad139);
			str[140] = (char)(loggerHeader.scratchPad140);
			str[141] = (char)(loggerHeader.scratchPad141);
			str[142] = (char)(loggerHeader.scratchPad142);
			str[143] = (char)(loggerHeader.scratchPad143);

			str[144] = (char)(loggerHeader.scratchPad144);
			str[145] = (char)(loggerHeader.scratchPad145);
			str[146] = (char)(loggerHeader.scratchPad146);
			str[147] = (char)(loggerHeader.scratchPad147);
			str[148] = (char)(loggerHeader.scratchPad148);
			str[149] = (char)(loggerHeader.scratchPad149);
			str[150] = (char)(loggerHeader.scratchPad150);
			str[151] = (char)(loggerHeader.scratchPad151);
			str[152] = (char)(loggerHeader.scratchPad152);
			str[153] = (char)(loggerHeader.scratchPad153);
			str[154] = (char)(loggerHeader.scratchPad154);
			str[155] = (char)(loggerHeader.scratchPad155);
			str[156] = (char)(loggerHeader.scratchPad156);
			str[157] = (char)(loggerHeader.scratchPad157);
			str[158] = (char)(loggerHeader.scratchPad158);
			str[159] = (char)(loggerHeader.scratchPad159);

			str[160] = (char)(loggerHeader.scratchPad160);
			str[161] = (char)(loggerHeader.scratchPad161);
			str[162] = (char)(loggerHeader.scratchPad162);
			str[163] = (char)(loggerHeader.scratchPad163);
			str[164] = (char)(loggerHeader.scratchPad164);
			str[165] = (char)(loggerHeader.scratchPad165);
			str[166] = (char)(loggerHeader.scratchPad166);
			str[167] = (char)(loggerHeader.scratchPad167);
			str[168] = (char)(loggerHeader.scratchPad168);
			str[169] = (char)(loggerHeader.scratchPad169);
			str[170] = (char)(loggerHeader.scratchPad170);
			str[171] = (char)(loggerHeader.scratchPad171);
			str[172] = (char)(loggerHeader.scratchPad172);
			str[173] = (char)(loggerHeader.scratchPad173);
			str[174] = (char)(loggerHeader.scratchPad174);
			str[175] = (char)(loggerHeader.scratchPad175);

			str[176] = (char)(loggerHeader.scratchPad176);
			str[177] = (char)(loggerHeader.scratchPad177);
			str[178] = (char)(loggerHeader.scratchPad178);
			str[179] = (char)(loggerHeader.scratchPad179);
			str[180] = (char)(loggerHeader.scratchPad180);
			str[181] = (char)(loggerHeader.scratchPad181);
			str[182] = (char)(loggerHeader.scratchPad182);
			str[183] = (char)(loggerHeader.scratchPad183);
			str[184] = (char)(loggerHeader.scratchPad184);
			str[185] = (char)(loggerHeader.scratchPad185);
			str[186] = (char)(loggerHeader.scratchPad186);
			str[187] = (char)(loggerHeader.scratchPad187);
			str[188] = (char)(loggerHeader.scratchPad188);
			str[189] = (char)(loggerHeader.scratchPad189);
			str[190] = (char)(loggerHeader.scratchPad190);
			str[191] = (char)(loggerHeader.scratchPad191);

			str[192] = (char)(loggerHeader.scratchPad192);
			str[193] = (char)(loggerHeader.scratchPad193);
			str[194] = (char)(loggerHeader.scratchPad194);
			str[195] = (char)(loggerHeader.scratchPad195);
			str[196] = (char)(loggerHeader.scratchPad196);
			str[197] = (char)(loggerHeader.scratchPad197);
			str[198] = (char)(loggerHeader.scratchPad198);
			str[199] = (char)(loggerHeader.scratchPad199);
			str[200] = (char)(loggerHeader.scratchPad200);
			str[201] = (char)(loggerHeader.scratchPad201);
			str[202] = (char)(loggerHeader.scratchPad202);
			str[203] = (char)(loggerHeader.scratchPad203);
			str[204] = (char)(loggerHeader.scratchPad204);
			str[205] = (char)(loggerHeader.scratchPad205);
			str[206] = (char)(loggerHeader.scratchPad206);
			str[207] = (char)(loggerHeader.scratchPad207);

			str[208] = (char)(loggerHeader.scratchPad208);
			str[209] = (char)(loggerHeader.scratchPad209);
			str[210] = (char)(loggerHeader.scratchPad210);
			str[211] = (char)(loggerHeader.scratchPad211);
			str[212] = (char)(loggerHeader.scratchPad212);
			str[213] = (char)(loggerHeader.scratchPad213);
			str[214] = (char)(loggerHeader.scratchPad214);
			str[215] = (char)(loggerHeader.scratchPad215);
			str[216] = (char)(loggerHeader.scratchPad216);
			str[217] = (char)(loggerHeader.scratchPad217);
			str[218] = (char)(loggerHeader.scratchPad218);
			str[219] = (char)(loggerHeader.scratchPad219);
			str[220] = (char)(loggerHeader.scratchPad220);
			str[221] = (char)(loggerHeader.scratchPad221);
			str[222] = (char)(loggerHeader.scratchPad222);
			str[223] = (char)(loggerHeader.scratchPad223);

			str[224] = (char)(loggerHeader.scratchPad224);
			str[225] = (char)(loggerHeader.scratchPad225);
			str[226] = (char)(loggerHeader.scratchPad226);
			str[227] = (char)(loggerHeader.scratchPad227);
			str[228] = (char)(loggerHeader.scratchPad228);
			str[229] = (char)(loggerHeader.scratchPad229);
			str[230] = (char)(loggerHeader.scratchPad230);
			str[231] = (char)(loggerHeader.scratchPad231);
			str[232] = (char)(loggerHeader.scratchPad232);
			str[233] = (char)(loggerHeader.scratchPad233);
			str[234] = (char)(loggerHeader.scratchPad234);
			str[235] = (char)(loggerHeader.scratchPad235);
			str[236] = (char)(loggerHeader.scratchPad236);
			str[237] = (char)(loggerHeader.scratchPad237);
			str[238] = (char)(loggerHeader.scratchPad238);
			str[239] = (char)(loggerHeader.scratchPad239);

			str[240] = (char)(loggerHeader.scratchPad240);
			str[241] = (char)(loggerHeader.scratchPad241);
			str[242] = (char)(loggerHeader.scratchPad242);
			str[243] = (char)(loggerHeader.scratchPad243);
			str[244] = (char)(loggerHeader.scratchPad244);
			str[245] = (char)(loggerHeader.scratchPad245);
			str[246] = (char)(loggerHeader.scratchPad246);
			str[247] = (char)(loggerHeader.scratchPad247);
			str[248] = (char)(loggerHeader.scratchPad248);
			str[249] = (char)(loggerHeader.scratchPad249);
			str[250] = (char)(loggerHeader.scratchPad250);
			str[251] = (char)(loggerHeader.scratchPad251);
			str[252] = (char)(loggerHeader.scratchPad252);
			str[253] = (char)(loggerHeader.scratchPad253);
			str[254] = (char)(loggerHeader.scratchPad254);
			str[255] = '\0';

			// At the first control character other than line feed or carriage return, that
			// character and everything after it become NUL. The inner loop leaves i at 256, which
			// also ends the outer loop. NUL is itself a control character, so anything stored
			// after the first zero byte is dropped. For example, 'AB', 0x01, 'CD' becomes 'AB'
			// followed by 254 NULs.
			for (int i = 0; i < 256; i++)
			{
				if (Char.GetUnicodeCategory(str[i]) == System.Globalization.UnicodeCategory.Control)
				{
					if ((str[i] != '\n') && (str[i] != '\r'))
					{
						while (i < 256)
							str[i++] = '\0';
					}
				}
			}
			// The NULs stay inside the string, so callers see a fixed-length value rather than a
			// trimmed one.
			return (new string(str).ToString());
		}

		/// <summary>
		/// Pads the string with NULs to 256 characters and stores the first 256 as bytes, each
		/// character keeping its low 8 bits. Longer strings are cut at 256.
		/// </summary>
		public void SetScratchPadString(string scratchPadstring)
		{
			for (int i = scratchPadstring.Length; i < 256; i++)
				scratchPadstring += '\0';

			loggerHeader.scratchPad0 = (byte)scratchPadstring[0 ];
			loggerHeader.scratchPad1 = (byte)scratchPadstring[1 ];
			loggerHeader.scratchPad2 = (byte)scratchPadstring[2 ];
			loggerHeader.scratchPad3 = (byte)scratchPadstring[3 ];
			loggerHeader.scratchPad4 = (byte)scratchPadstring[4 ];
			loggerHeader.scratchPad5 = (byte)scratchPadstring[5 ];
			loggerHeader.scratchPad6 = (byte)scratchPadstring[6 ];
			loggerHeader.scratchPad7 = (byte)scratchPadstring[7 ];
			loggerHeader.scratchPad8 = (byte)scratchPadstring[8 ];
			loggerHeader.scratchPad9 = (byte)scratchPadstring[9 ];
			loggerHeader.scratchPad10 = (byte)scratchPadstring[10];
			loggerHeader.scratchPad11 = (byte)scratchPadstring[11];
			loggerHeader.scratchPad12 = (byte)scratchPadstring[12];
			loggerHeader.scratchPad13 = (byte)scratchPadstring[13];
			loggerHeader.scratchPad14 = (byte)scratchPadstring[14];
			loggerHeader.scratchPad15 = (byte)scratchPadstring[15];

			loggerHeader.scratchPad16 = (byte)scratchPadstring[16];
			loggerHeader.scratchPad17 = (byte)scratchPadstring[17];
			loggerHeader.scratchPad18 = (byte)scratchPadstring[18];
			loggerHeader.scratchPad19 = (byte)scratchPadstring[19];
			loggerHeader.scratchPad20 = (byte)scratchPadstring[20];
			loggerHeader.scratchPad21 = (byte)scratchPadstring[21];
			loggerHeader.scratchPad22 = (byte)scratchPadstring[22];
			loggerHeader.scratchPad23 = (byte)scratchPadstring[23];
			loggerHeader.scratchPad24 = (byte)scratchPadstring[24];
			loggerHeader.scratchPad25 = (byte)scratchPadstring[25];
			loggerHeader.scratchPad26 = (byte)scratchPadstring[26];
			loggerHeader.scratchPad27 = (byte)scratchPadstring[27];
			loggerHeader.scratchPad28 = (byte)scratchPadstring[28];
			loggerHeader.scratchPad29 = (byte)scratchPadstring[29];
			loggerHeader.scratchPad30 = (byte)scratchPadstring[30];
			loggerHeader.scratchPad31 = (byte)scratchPadstring[31];

			loggerHeader.scratchPad32 = (byte)scratchPadstring[32];
			loggerHeader.scratchPad33 = (byte)scratchPadstring[33];
			loggerHeader.scratchPad34 = (byte)scratchPadstring[34];
			loggerHeader.scratchPad35 = (byte)scratchPadstring[35];
			loggerHeader.scratchPad36 = (byte)scratchPadstring[36];
			loggerHeader.scratchPad37 = (byte)scratchPadstring[37];
			loggerHeader.scratchPad38 = (byte)scratchPadstring[38];
			loggerHeader.scratchPad39 = (byte)scratchPadstring[39];
			loggerHeader.scratchPad40 = (byte)scratchPadstring[40];
			loggerHeader.scratchPad41 = (byte)scratchPadstring[41];
			loggerHeader.scratchPad42 = (byte)scratchPadstring[42];
			loggerHeader.scratchPad43 = (byte)scratchPadstring[43];
			loggerHeader.scratchPad44 = (byte)scratchPadstring[44];
			loggerHeader.scratchPad45 = (byte)scratchPadstring[45];
			loggerHeader.scratchPad46 = (byte)scratchPadstring[46];
			loggerHeader.scratchPad47 = (byte)scratchPadstring[47];

			loggerHeader.scratchPad48 = (byte)scratchPadstring[48];
			loggerHeader.scratchPad49 = (byte)scratchPadstring[49];
			loggerHeader.scratchPad50 = (byte)scratchPadstring[50];
			loggerHeader.scratchPad51 = (byte)scratchPadstring[51];
			loggerHeader.scratchPad52 = (byte)scratchPadstring[52];
			loggerHeader.scratchPad53 = (byte)scratchPadstring[53];
			loggerHeader.scratchPad54 = (byte)scratchPadstring[54];
			loggerHeader.scratchPad55 = (byte)scratchPadstring[55];
			loggerHeader.scratchPad56 = (byte)scratchPadstring[56];
			loggerHeader.scratchPad57 = (byte)scratchPadstring[57];
			loggerHeader.scratchPad58 = (byte)scratchPadstring[58];
			loggerHeader.scratchPad59 = (byte)scratchPadstring[59];
			loggerHeader.scratchPad60 = (byte)scratchPadstring[60];
			loggerHeader.scratchPad61 = (byte)scratchPadstring[61];
			loggerHeader.scratchPad62 = (byte)scratchPadstring[62];
			loggerHeader.scratchPad63 = (byte)scratchPadstring[63];

			loggerHeader.scratchPad64 = (byte)scratchPadstring[64];
			loggerHeader.scratchPad65 = (byte)scratchPadstring[65];
			loggerHeader.scratchPad66 = (byte)scratchPadstring[66];
			loggerHeader.scratchPad67 = (byte)scratchPadstring[67];
			loggerHeader.scratchPad68 = (byte)scratchPadstring[68];
			loggerHeader.scratchPad69 = (byte)scratchPadstring[69];
			loggerHeader.scratchPad70 = (byte)scratchPadstring[70];
			loggerHeader.scratchPad71 = (byte)scratchPadstring[71];
			loggerHeader.scratchPad72 = (byte)scratchPadstring[72];
			loggerHeader.scratchPad73 = (byte)scratchPadstring[73];
			loggerHeader.scratchPad74 = (byte)scratchPadstring[74];
			loggerHeader.scratchPad75 = (byte)scratchPadstring[75];
			loggerHeader.scratchPad76 = (byte)scratchPadstring[76];
			loggerHeader.scratchPad77 = (byte)scratchPadstring[77];
			loggerHeader.scratchPad78 = (byte)scratchPadstring[78];
			loggerHeader.scratchPad79 = (byte)scratchPadstring[79];

			loggerHeader.scratchPad80 = (byte)scratchPadstring[80];
			loggerHeader.scratchPad81 = (byte)scratchPadstring[81];
			loggerHeader.scratchPad82 = (byte)scratchPadstring[82];
			loggerHeader.scratchPad83 = (byte)scratchPadstring[83];
			loggerHeader.scratchPad84 = (byte)scratchPadstring[84];
			loggerHeader.scratchPad85 = (byte)scratchPadstring[85];
			loggerHeader.scratchPad86 = (byte)scratchPadstring[86];
			loggerHeader.scratchPad87 = (byte)scratchPadstring[87];
			loggerHeader.scratchPad88 = (byte)scratchPadstring[88];
			loggerHeader.scratchPad89 = (byte)scratchPadstring[89];
			loggerHeader.scratchPad90 = (byte)scratchPadstring[90];
			loggerHeader.scratchPad91 = (byte)scratchPadstring[91];
			loggerHeader.scratchPad92 = (byte)scratchPadstring[92];
			loggerHeader.scratchPad93 = (byte)scratchPadstring[93];
			loggerHeader.scratchPad94 = (byte)scratchPadstring[94];
			loggerHeader.scratchPad95 = (byte)scratchPadstring[95];

			loggerHeader.scratchPad96 = (byte)scratchPadstring[96];
			loggerHeader.scratchPad97 = (byte)scratchPadstring[97];
			loggerHeader.scratchPad98 = (byte)scratchPadstring[98];
			loggerHeader.scratchPad99 = (byte)scratchPadstring[99];
			loggerHeader.scratchPad100 = (byte)scratchPadstring[100];
			loggerHeader.scratchPad101 = (byte)scratchPadstring[101];
			loggerHeader.scratchPad102 = (byte)scratchPadstring[102];
			loggerHeader.scratchPad103 = (byte)scratchPadstring[103];
			loggerHeader.scratchPad104 = (byte)scratchPadstring[104];
			loggerHeader.scratchPad105 = (byte)scratchPadstring[105];
			loggerHeader.scratchPad106 = (byte)scratchPadstring[106];
			loggerHeader.scratchPad107 = (byte)scratchPadstring[107];
			loggerHeader.scratchPad108 = (byte)scratchPadstring[108];
			loggerHeader.scratchPad109 = (byte)scratchPadstring[109];
			loggerHeader.scratchPad110 = (byte)scratchPadstring[110];
			loggerHeader.scratchPad111 = (byte)scratchPadstring[111];

			loggerHeader.scratchPad112 = (byte)scratchPadstring[112];
			loggerHeader.scratchPad113 = (byte)scratchPadstring[113];
			loggerHeader.scratchPad114 = (byte)scratchPadstring[114];
			loggerHeader.scratchPad115 = (byte)scratchPadstring[115];
			loggerHeader.scratchPad116 = (byte)scratchPadstring[116];
			loggerHeader.scratchPad117 = (byte)scratchPadstring[117];
			loggerHeader.scratchPad118 = (byte)scratchPadstring[118];
			loggerHeader.scratchPad119 = (byte)scratchPadstring[119];
			loggerHeader.scratchPad120 = (byte)scratchPadstring[120];
			loggerHeader.scratchPad121 = (byte)scratchPadstring[121];
			loggerHeader.scratchPad122 = (byte)scratchPadstring[122];
			loggerHeader.scratchPad123 = (byte)scratchPadstring[123];
			loggerHeader.scratchPad124 = (byte)scratchPadstring[124];
			loggerHeader.scratchPad125 = (byte)scratchPadstring[125];
			loggerHeader.scratchPad126 = (byte)scratchPadstring[126];
			loggerHeader.scratchPad127 = (byte)scratchPadstring[127];

			loggerHeader.scratchPad128 = (byte)scratchPadstring[128];
			loggerHeader.scratchPad129 = (byte)scratchPadstring[129];
			loggerHeader.scratchPad130 = (byte)scratchPadstring[130];
			loggerHeader.scratchPad131 = (byte)scratchPadstring[131];
			loggerHeader.scratchPad132 = (byte)scratchPadstring[132];
			loggerHeader.scratchPad133 = (byte)scratchPadstring[133];
			loggerHeader.scratchPad134 = (byte)scratchPadstring[134];
			loggerHeader.scratchPad135 = (byte)scratchPadstring[135];
			loggerHeader.scratchPad136 = (byte)scratchPadstring[136];
			loggerHeader.scratchPad137 = (byte)scratchPadstring[137];
			loggerHeader.scratchPad138 = (byte)scratchPadstring[138];
			loggerHeader.scratchPad139 = (byte)scratchPadstring[139];
			loggerHeader.scratchPad140 = (byte)scratchPadstring[140];
			loggerHeader.scratchPad141 = (byte)scratchPadstring[141];
			loggerHeader.scratchPad142 = (byte)scratchPadstring[142];
			loggerHeader.scratchPad143 = (byte)scratchPadstring[143];

			loggerHeader.scratchPad144 = (byte)scratchPadstring[144];
			loggerHeader.scratchPad145 = (byte)scratchPadstring[145];
			loggerHeader.scratchPad146 = (byte)scratchPadstring[146];
			loggerHeader.scratchPad147 = (byte)scratchPadstring[147];
			loggerHeader.scratchPad148 = (byte)scratchPadstring[148];
			loggerHeader.scratchPad149 = (byte)scratchPadstring[149];
			loggerHeader.scratchPad150 = (byte)scratchPadstring[150];
			loggerHeader.scratchPad151 = (byte)scratchPadstring[151];
			loggerHeader.scratchPad152 = (byte)scratchPadstring[152];
			loggerHeader.scratchPad153 = (byte)scratchPadstring[153];
			loggerHeader.scratchPad154 = (byte)scratchPadstring[154];
			loggerHeader.scratchPad155 = (byte)scratchPadstring[155];
			loggerHeader.scratchPad156 = (byte)scratchPadstring[156];
			loggerHeader.scratchPad157 = (byte)scratchPadstring[157];
			loggerHeader.scratchPad158 = (byte)scratchPadstring[158];
			loggerHeader.scratchPad159 = (byte)scratchPadstring[159];

			loggerHeader.scratchPad160 = (byte)scratchPadstring[160];
			loggerHeader.scratchPad161 = (byte)scratchPadstring[161];
			loggerHeader.scratchPad162 = (byte)scratchPadstring[162];
			loggerHeader.scratchPad163 = (byte)scratchPadstring[163];
			loggerHeader.scratchPad164 = (byte)scratchPadstring[164];
			loggerHeader.scratchPad165 = (byte)scratchPadstring[165];
			loggerHeader.scratchPad166 = (byte)scratchPadstring[166];
			loggerHeader.scratchPad167 = (byte)scratchPadstring[167];
			loggerHeader.scratchPad168 = (byte)scratchPadstring[168];
			loggerHeader.scratchPad169 = (byte)scratchPadstring[169];
			loggerHeader.scratchPad170 = (byte)scratchPadstring[170];
			loggerHeader.scratchPad171 = (byte)scratchPadstring[171];
			loggerHeader.scratchPad172 = (byte)scratchPadstring[172];
			loggerHeader.scratchPad173 = (byte)scratchPadstring[173];
			loggerHeader.scratchPad174 = (byte)scratchPadstring[174];
			loggerHeader.scratchPad175 = (byte)scratchPadstring[175];

			loggerHeader.scratchPad176 = (byte)scratchPadstring[176];
			loggerHeader.scratchPad177 = (byte)scratchPadstring[177];
			loggerHeader.scratchPad178 = (byte)scratchPadstring[178];
			loggerHeader.scratchPad179 = (byte)scratchPadstring[179];
			loggerHeader.scratchPad180 = (byte)scratchPadstring[180];
			loggerHeader.scratchPad181 = (byte)scratchPadstring[181];
			loggerHeader.scratchPad182 = (byte)scratchPadstring[182];
			loggerHeader.scratchPad183 = (byte)scratchPadstring[183];
			loggerHeader.scratchPad184 = (byte)scratchPadstring[184];
			loggerHeader.scratchPad185 = (byte)scratchPadstring[185];
			loggerHeader.scratchPad186 = (byte)scratchPadstring[186];
			loggerHeader.scratchPad187 = (byte)scratchPadstring[187];
			loggerHeader.scratchPad188 = (byte)scratchPadstring[188];
			loggerHeader.scratchPad189 = (byte)scratchPadstring[189];
			loggerHeader.scratchPad190 = (byte)scratchPadstring[190];
			loggerHeader.scratchPad191 = (byte)scratchPadstring[191];

			loggerHeader.scratchPad192 = (byte)scratchPadstring[192];
			loggerHeader.scratchPad193 = (byte)scratchPadstring[193];
			loggerHeader.scratchPad194 = (byte)scratchPadstring[194];
			loggerHeader.scratchPad195 = (byte)scratchPadstring[195];
			loggerHeader.scratchPad196 = (byte)scratchPadstring[196];
			loggerHeader.scratchPad197 = (byte)scratchPadstring[197];
			loggerHeader.scratchPad198 = (byte)scratchPadstring[198];
			loggerHeader.scratchPad199 = (byte)scratchPadstring[199];
			loggerHeader.scratchPad200 = (byte)scratchPadstring[200];
			loggerHeader.scratchPad201 = (byte)scratchPadstring[201];
			loggerHeader.scratchPad202 = (byte)scratchPadstring[202];
			loggerHeader.scratchPad203 = (byte)scratchPadstring[203];
			loggerHeader.scratchPad204 = (byte)scratchPadstring[204];
			loggerHeader.scratchPad205 = (byte)scratchPadstring[205];
			loggerHeader.scratchPad206 = (byte)scratchPadstring[206];
			loggerHeader.scratchPad207 = (byte)scratchPadstring[207];

			loggerHeader.scratchPad208 = (byte)scratchPadstring[208];
			loggerHeader.scratchPad209 = (byte)scratchPadstring[209];
			loggerHeader.scratchPad210 = (byte)scratchPadstring[210];
			loggerHeader.scratchPad211 = (byte)scratchPadstring[211];
			loggerHeader.scratchPad212 = (byte)scratchPadstring[212];
			loggerHeader.scratchPad213 = (byte)scratchPadstring[213];
			loggerHeader.scratchPad214 = (byte)scratchPadstring[214];
			loggerHeader.scratchPad215 = (byte)scratchPadstring[215];
			loggerHeader.scratchPad216 = (byte)scratchPadstring[216];
			loggerHeader.scratchPad217 = (byte)scratchPadstring[217];
			loggerHeader.scratchPad218 = (byte)scratchPadstring[218];
			loggerHeader.scratchPad219 = (byte)scratchPadstring[219];
			loggerHeader.scratchPad220 = (byte)scratchPadstring[220];
			loggerHeader.scratchPad221 = (byte)scratchPadstring[221];
			loggerHeader.scratchPad222 = (byte)scratchPadstring[222];
			loggerHeader.scratchPad223 = (byte)scratchPadstring[223];

			loggerHeader.scratchPad224 = (byte)scratchPadstring[224];
			loggerHeader.scratchPad225 = (byte)scratchPadstring[225];
			loggerHeader.scratchPad226 = (byte)scratchPadstring[226];
			loggerHeader.scratchPad227 = (byte)scratchPadstring[227];
			loggerHeader.scratchPad228 = (byte)scratchPadstring[228];
			loggerHeader.scratchPad229 = (byte)scratchPadstring[229];
			loggerHeader.scratchPad230 = (byte)scratchPadstring[230];
			loggerHeader.scratchPad231 = (byte)scratchPadstring[231];
			loggerHeader.scratchPad232 = (byte)scratchPadstring[232];
			loggerHeader.scratchPad233 = (byte)scratchPadstring[233];
			loggerHeader.scratchPad234 = (byte)scratchPadstring[234];
			loggerHeader.scratchPad235 = (byte)scratchPadstring[235];
			loggerHeader.scratchPad236 = (byte)scratchPadstring[236];
			loggerHeader.scratchPad237 = (byte)scratchPadstring[237];
			loggerHeader.scratchPad238 = (byte)scratchPadstring[238];
			loggerHeader.scratchPad239 = (byte)scratchPadstring[239];

			loggerHeader.scratchPad240 = (byte)scratchPadstring[240];
			loggerHeader.scratchPad241 = (byte)scratchPadstring[241];
			loggerHeader.scratchPad242 = (byte)scratchPadstring[242];
			loggerHeader.scratchPad243 = (byte)scratchPadstring[243];
			loggerHeader.scratchPad244 = (byte)scratchPadstring[244];
			loggerHeader.scratchPad245 = (byte)scratchPadstring[245];
			loggerHeader.scratchPad246 = (byte)scratchPadstring[246];
			loggerHeader.scratchPad247 = (byte)scratchPadstring[247];
			loggerHeader.scratchPad248 = (byte)scratchPadstring[248];
			loggerHeader.scratchPad249 = (byte)scratchPadstring[249];
			loggerHeader.scratchPad250 = (byte)scratchPadstring[250];
			loggerHeader.scratchPad251 = (byte)scratchPadstring[251];
			loggerHeader.scratchPad252 = (byte)scratchPadstring[252];
			loggerHeader.scratchPad253 = (byte)scratchPadstring[253];
			loggerHeader.scratchPad254 = (byte)scratchPadstring[254];
			loggerHeader.scratchPad255 = (byte)scratchPadstring[255];
		}

		/// <summary>
		/// File scratch pad: bytes 0 to 126 plus a forced NUL make a 128-character string, and byte
		/// 127 is not read. The same control-character cut as GetScratchPadString applies. A
		/// missing file gives an empty string and false.
		/// </summary>
		public bool GetFileScratchPad(int fileNumber, out string scratchPadstring)
		{
			bool ok = false;
			scratchPadstring = "";

			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
			{
				ok = true;
				char[] str = new char[128];
				str[0 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad0);
				str[1 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad1);
				str[2 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad2);
				str[3 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad3);
				str[4 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad4);
				str[5 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad5);
				str[6 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad6);
				str[7 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad7);
				str[8 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad8);
				str[9 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad9);
				str[10] = (char)(loggerFileDataHeaders[fileNumber].scratchPad10);
				str[11] = (char)(loggerFileDataHeaders[fileNumber].scratchPad11);
				str[12] = (char)(loggerFileDataHeaders[fileNumber].scratchPad12);
				str[13] = (char)(loggerFileDataHeaders[fileNumber].scratchPad13);
				str[14] = (char)(loggerFileDataHeaders[fileNumber].scratchPad14);
				str[15] = (char)(loggerFileDataHeaders[fileNumber].scratchPad15);

				str[16 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad16);
				str[17 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad17);
				str[18 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad18);
				str[19 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad19);
				str[20 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad20);
				str[21 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad21);
				str[22 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad22);
				str[23 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad23);
				str[24 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad24);
				str[25 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad25);
				str[26 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad26);
				str[27 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad27);
				str[28 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad28);
				str[29 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad29);
				str[30 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad30);
				str[31 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad31);

				str[32 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad32);
				str[33 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad33);
				str[34 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad34);
				str[35 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad35);
				str[36 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad36);
				str[37 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad37);
				str[38 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad38);
				str[39 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad39);
				str[40 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad40);
				str[41 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad41);
				str[42 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad42);
				str[43 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad43);
				str[44 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad44);
				str[45 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad45);
				str[46 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad46);
				str[47 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad47);

				str[48 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad48);
				str[49 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad49);
				str[50 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad50);
				str[51 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad51);
				str[52 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad52);
				str[53 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad53);
				str[54 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad54);
				str[55 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad55);
				str[56 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad56);
				str[57 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad57);
				str[58 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad58);
				str[59 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad59);
				str[60 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad60);
				str[61 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad61);
				str[62 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad62);
				str[63 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad63);

				str[64 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad64);
				str[65 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad65);
				str[66 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad66);
				str[67 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad67);
				str[68 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad68);
				str[69 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad69);
				str[70 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad70);
				str[71 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad71);
				str[72 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad72);
				str[73 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad73);
				str[74 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad74);
				str[75 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad75);
				str[76 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad76);
				str[77 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad77);
				str[78 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad78);
				str[79 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad79);

				str[80 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad80);
				str[81 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad81);
				str[82 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad82);
				str[83 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad83);
				str[84 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad84);
				str[85 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad85);
				str[86 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad86);
				str[87 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad87);
				str[88 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad88);
				str[89 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad89);
				str[90 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad90);
				str[91 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad91);
				str[92 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad92);
				str[93 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad93);
				str[94 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad94);
				str[95 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad95);

				str[96 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad96);
				str[97 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad97);
				str[98 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad98);
				str[99 ] = (char)(loggerFileDataHeaders[fileNumber].scratchPad99);
				str[100] = (char)(loggerFileDataHeaders[fileNumber].scratchPad100);
				str[101] = (char)(loggerFileDataHeaders[fileNumber].scratchPad101);
				str[102] = (char)(loggerFileDataHeaders[fileNumber].scratchPad102);
				str[103] = (char)(loggerFileDataHeaders[fileNumber].scratchPad103);
				str[104] = (char)(loggerFileDataHeaders[fileNumber].scratchPad104);
				str[105] = (char)(loggerFileDataHeaders[fileNumber].scratchPad105);
				str[106] = (char)(loggerFileDataHeaders[fileNumber].scratchPad106);
				str[107] = (char)(loggerFileDataHeaders[fileNumber].scratchPad107);
				str[108] = (char)(loggerFileDataHeaders[fileNumber].scratchPad108);
				str[109] = (char)(loggerFileDataHeaders[fileNumber].scratchPad109);
				str[110] = (char)(loggerFileDataHeaders[fileNumber].scratchPad110);
				str[111] = (char)(loggerFileDataHeaders[fileNumber].scratchPad111);

				str[112] = (char)(loggerFileDataHeaders[fileNumber].scratchPad112);
				str[113] = (char)(loggerFileDataHeaders[fileNumber].scratchPad113);
				str[114] = (char)(loggerFileDataHeaders[fileNumber].scratchPad114);
				str[115] = (char)(loggerFileDataHeaders[fileNumber].scratchPad115);
				str[116] = (char)(loggerFileDataHeaders[fileNumber].scratchPad116);
				str[117] = (char)(loggerFileDataHeaders[fileNumber].scratchPad117);
				str[118] = (char)(loggerFileDataHeaders[fileNumber].scratchPad118);
				str[119] = (char)(loggerFileDataHeaders[fileNumber].scratchPad119);
				str[120] = (char)(loggerFileDataHeaders[fileNumber].scratchPad120);
				str[121] = (char)(loggerFileDataHeaders[fileNumber].scratchPad121);
				str[122] = (char)(loggerFileDataHeaders[fileNumber].scratchPad122);
				str[123] = (char)(loggerFileDataHeaders[fileNumber].scratchPad123);
				str[124] = (char)(loggerFileDataHeaders[fileNumber].scratchPad124);
				str[125] = (char)(loggerFileDataHeaders[fileNumber].scratchPad125);
				str[126] = (char)(loggerFileDataHeaders[fileNumber].scratchPad126);
				str[127] = '\0';

				// Same truncation rule as the header scratch pad, applied over 128 characters.
				for (int i = 0; i < 128; i++)
				{
					if (Char.GetUnicodeCategory(str[i]) == System.Globalization.UnicodeCategory.Control)
					{
						if ((str[i] != '\n') && (str[i] != '\r'))
						{
							while (i < 128)
								str[i++] = '\0';
						}
					}
				}
				string str2 = new string(str);
				scratchPadstring = str2.ToString();
			}
			return (ok);
		}

		/// <summary>
		/// Pads to 128 characters with NUL and stores the first 128 as bytes.
		/// </summary>
		public void SetFileScratchPad(int fileNumber, string scratchPadstring)
		{
			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
			{
				for (int i = scratchPadstring.Length; i < 128; i++)
					scratchPadstring += '\0';

				loggerFileDataHeaders[fileNumber].scratchPad0 = (byte)scratchPadstring[0 ];
				loggerFileDataHeaders[fileNumber].scratchPad1 = (byte)scratchPadstring[1 ];
				loggerFileDataHeaders[fileNumber].scratchPad2 = (byte)scratchPadstring[2 ];
				loggerFileDataHeaders[fileNumber].scratchPad3 = (byte)scratchPadstring[3 ];
				loggerFileDataHeaders[fileNumber].scratchPad4 = (byte)scratchPadstring[4 ];
				loggerFileDataHeaders[fileNumber].scratchPad5 = (byte)scratchPadstring[5 ];
				loggerFileDataHeaders[fileNumber].scratchPad6 = (byte)scratchPadstring[6 ];
				loggerFileDataHeaders[fileNumber].scratchPad7 = (byte)scratchPadstring[7 ];
				loggerFileDataHeaders[fileNumber].scratchPad8 = (byte)scratchPadstring[8 ];
				loggerFileDataHeaders[fileNumber].scratchPad9 = (byte)scratchPadstring[9 ];
				loggerFileDataHeaders[fileNumber].scratchPad10 = (byte)scratchPadstring[10];
				loggerFileDataHeaders[fileNumber].scratchPad11 = (byte)scratchPadstring[11];
				loggerFileDataHeaders[fileNumber].scratchPad12 = (byte)scratchPadstring[12];
				loggerFileDataHeaders[fileNumber].scratchPad13 = (byte)scratchPadstring[13];
				loggerFileDataHeaders[fileNumber].scratchPad14 = (byte)scratchPadstring[14];
				loggerFileDataHeaders[fileNumber].scratchPad15 = (byte)scratchPadstring[15];

				loggerFileDataHeaders[fileNumber].scratchPad16 = (byte)scratchPadstring[16];
				loggerFileDataHeaders[fileNumber].scratchPad17 = (byte)scratchPadstring[17];
				loggerFileDataHeaders[fileNumber].scratchPad18 = (byte)scratchPadstring[18];
				loggerFileDataHeaders[fileNumber].scratchPad19 = (byte)scratchPadstring[19];
				loggerFileDataHeaders[fileNumber].scratchPad20 = (byte)scratchPadstring[20];
				loggerFileDataHeaders[fileNumber].scratchPad21 = (byte)scratchPadstring[21];
				loggerFileDataHeaders[fileNumber].scratchPad22 = (byte)scratchPadstring[22];
				loggerFileDataHeaders[fileNumber].scratchPad23 = (byte)scratchPadstring[23];
				loggerFileDataHeaders[fileNumber].scratchPad24 = (byte)scratchPadstring[24];
				loggerFileDataHeaders[fileNumber].scratchPad25 = (byte)scratchPadstring[25];
				loggerFileDataHeaders[fileNumber].scratchPad26 = (byte)scratchPadstring[26];
				loggerFileDataHeaders[fileNumber].scratchPad27 = (byte)scratchPadstring[27];
				loggerFileDataHeaders[fileNumber].scratchPad28 = (byte)scratchPadstring[28];
				loggerFileDataHeaders[fileNumber].scratchPad29 = (byte)scratchPadstring[29];
				loggerFileDataHeaders[fileNumber].scratchPad30 = (byte)scratchPadstring[30];
				loggerFileDataHeaders[fileNumber].scratchPad31 = (byte)scratchPadstring[31];

				loggerFileDataHeaders[fileNumber].scratchPad32 = (byte)scratchPadstring[32];
				loggerFileDataHeaders[fileNumber].scratchPad33 = (byte)scratchPadstring[33];
				loggerFileDataHeaders[fileNumber].scratchPad34 = (byte)scratchPadstring[34];
				loggerFileDataHeaders[fileNumber].scratchPad35 = (byte)scratchPadstring[35];
				loggerFileDataHeaders[fileNumber].scratchPad36 = (byte)scratchPadstring[36];
				loggerFileDataHeaders[fileNumber].scratchPad37 = (byte)scratchPadstring[37];
				loggerFileDataHeaders[fileNumber].scratchPad38 = (byte)scratchPadstring[38];
				loggerFileDataHeaders[fileNumber].scratchPad39 = (byte)scratchPadstring[39];
				loggerFileDataHeaders[fileNumber].scratchPad40 = (byte)scratchPadstring[40];
				loggerFileDataHeaders[fileNumber].scratchPad41 = (byte)scratchPadstring[41];
				loggerFileDataHeaders[fileNumber].scratchPad42 = (byte)scratchPadstring[42];
				loggerFileDataHeaders[fileNumber].scratchPad43 = (byte)scratchPadstring[43];
				loggerFileDataHeaders[fileNumber].scratchPad44 = (byte)scratchPadstring[44];
				loggerFileDataHeaders[fileNumber].scratchPad45 = (byte)scratchPadstring[45];
				loggerFileDataHeaders[fileNumber].scratchPad46 = (byte)scratchPadstring[46];
				loggerFileDataHeaders[fileNumber].scratchPad47 = (byte)scratchPadstring[47];

				loggerFileDataHeaders[fileNumber].scratchPad48 = (byte)scratchPadstring[48];
				loggerFileDataHeaders[fileNumber].scratchPad49 = (byte)scratchPadstring[49];
				loggerFileDataHeaders[fileNumber].scratchPad50 = (byte)scratchPadstring[50];
				loggerFileDataHeaders[fileNumber].scratchPad51 = (byte)scratchPadstring[51];
				loggerFileDataHeaders[fileNumber].scratchPad52 = (byte)scratchPadstring[52];
				loggerFileDataHeaders[fileNumber].scratchPad53 = (byte)scratchPadstring[53];
				loggerFileDataHeaders[fileNumber].scratchPad54 = (byte)scratchPadstring[54];
				loggerFileDataHeaders[fileNumber].scratchPad55 = (byte)scratchPadstring[55];
				loggerFileDataHeaders[fileNumber].scratchPad56 = (byte)scratchPadstring[56];
				loggerFileDataHeaders[fileNumber].scratchPad57 = (byte)scratchPadstring[57];
				loggerFileDataHeaders[fileNumber].scratchPad58 = (byte)scratchPadstring[58];
				loggerFileDataHeaders[fileNumber].scratchPad59 = (byte)scratchPadstring[59];
				loggerFileDataHeaders[fileNumber].scratchPad60 = (byte)scratchPadstring[60];
				loggerFileDataHeaders[fileNumber].scratchPad61 = (byte)scratchPadstring[61];
				loggerFileDataHeaders[fileNumber].scratchPad62 = (byte)scratchPadstring[62];
				loggerFileDataHeaders[fileNumber].scratchPad63 = (byte)scratchPadstring[63];

				loggerFileDataHeaders[fileNumber].scratchPad64 = (byte)scratchPadstring[64];
				loggerFileDataHeaders[fileNumber].scratchPad65 = (byte)scratchPadstring[65];
				loggerFileDataHeaders[fileNumber].scratchPad66 = (byte)scratchPadstring[66];
				loggerFileDataHeaders[fileNumber].scratchPad67 = (byte)scratchPadstring[67];
				loggerFileDataHeaders[fileNumber].scratchPad68 = (byte)scratchPadstring[68];
				loggerFileDataHeaders[fileNumber].scratchPad69 = (byte)scratchPadstring[69];
				loggerFileDataHeaders[fileNumber].scratchPad70 = (byte)scratchPadstring[70];
				loggerFileDataHeaders[fileNumber].scratchPad71 = (byte)scratchPadstring[71];
				loggerFileDataHeaders[fileNumber].scratchPad72 = (byte)scratchPadstring[72];
				loggerFileDataHeaders[fileNumber].scratchPad73 = (byte)scratchPadstring[73];
				loggerFileDataHeaders[fileNumber].scratchPad74 = (byte)scratchPadstring[74];
				loggerFileDataHeaders[fileNumber].scratchPad75 = (byte)scratchPadstring[75];
				loggerFileDataHeaders[fileNumber].scratchPad76 = (byte)scratchPadstring[76];
				loggerFileDataHeaders[fileNumber].scratchPad77 = (byte)scratchPadstring[77];
				loggerFileDataHeaders[fileNumber].scratchPad78 = (byte)scratchPadstring[78];
				loggerFileDataHeaders[fileNumber].scratchPad79 = (byte)scratchPadstring[79];

				loggerFileDataHeaders[fileNumber].scratchPad80 = (byte)scratchPadstring[80];
				loggerFileDataHeaders[fileNumber].scratchPad81 = (byte)scratchPadstring[81];
				loggerFileDataHeaders[fileNumber].scratchPad82 = (byte)scratchPadstring[82];
				loggerFileDataHeaders[fileNumber].scratchPad83 = (byte)scratchPadstring[83];
				loggerFileDataHeaders[fileNumber].scratchPad84 = (byte)scratchPadstring[84];
				loggerFileDataHeaders[fileNumber].scratchPad85 = (byte)scratchPadstring[85];
				loggerFileDataHeaders[fileNumber].scratchPad86 = (byte)scratchPadstring[86];
				loggerFileDataHeaders[fileNumber].scratchPad87 = (byte)scratchPadstring[87];
				loggerFileDataHeaders[fileNumber].scratchPad88 = (byte)scratchPadstring[88];
				loggerFileDataHeaders[fileNumber].scratchPad89 = (byte)scratchPadstring[89];
				loggerFileDataHeaders[fileNumber].scratchPad90 = (byte)scratchPadstring[90];
				loggerFileDataHeaders[fileNumber].scratchPad91 = (byte)scratchPadstring[91];
				loggerFileDataHeaders[fileNumber].scratchPad92 = (byte)scratchPadstring[92];
				loggerFileDataHeaders[fileNumber].scratchPad93 = (byte)scratchPadstring[93];
				loggerFileDataHeaders[fileNumber].scratchPad94 = (byte)scratchPadstring[94];
				loggerFileDataHeaders[fileNumber].scratchPad95 = (byte)scratchPadstring[95];

				loggerFileDataHeaders[fileNumber].scratchPad96 = (byte)scratchPadstring[96];
				loggerFileDataHeaders[fileNumber].scratchPad97 = (byte)scratchPadstring[97];
				loggerFileDataHeaders[fileNumber].scratchPad98 = (byte)scratchPadstring[98];
				loggerFileDataHeaders[fileNumber].scratchPad99 = (byte)scratchPadstring[99];
				loggerFileDataHeaders[fileNumber].scratchPad100 = (byte)scratchPadstring[100];
				loggerFileDataHeaders[fileNumber].scratchPad101 = (byte)scratchPadstring[101];
				loggerFileDataHeaders[fileNumber].scratchPad102 = (byte)scratchPadstring[102];
				loggerFileDataHeaders[fileNumber].scratchPad103 = (byte)scratchPadstring[103];
				loggerFileDataHeaders[fileNumber].scratchPad104 = (byte)scratchPadstring[104];
				loggerFileDataHeaders[fileNumber].scratchPad105 = (byte)scratchPadstring[105];
				loggerFileDataHeaders[fileNumber].scratchPad106 = (byte)scratchPadstring[106];
				loggerFileDataHeaders[fileNumber].scratchPad107 = (byte)scratchPadstring[107];
				loggerFileDataHeaders[fileNumber].scratchPad108 = (byte)scratchPadstring[108];
				loggerFileDataHeaders[fileNumber].scratchPad109 = (byte)scratchPadstring[109];
				loggerFileDataHeaders[fileNumber].scratchPad110 = (byte)scratchPadstring[110];
				loggerFileDataHeaders[fileNumber].scratchPad111 = (byte)scratchPadstring[111];

				loggerFileDataHeaders[fileNumber].scratchPad112 = (byte)scratchPadstring[112];
				loggerFileDataHeaders[fileNumber].scratchPad113 = (byte)scratchPadstring[113];
				loggerFileDataHeaders[fileNumber].scratchPad114 = (byte)scratchPadstring[114];
				loggerFileDataHeaders[fileNumber].scratchPad115 = (byte)scratchPadstring[115];
				loggerFileDataHeaders[fileNumber].scratchPad116 = (byte)scratchPadstring[116];
				loggerFileDataHeaders[fileNumber].scratchPad117 = (byte)scratchPadstring[117];
				loggerFileDataHeaders[fileNumber].scratchPad118 = (byte)scratchPadstring[118];
				loggerFileDataHeaders[fileNumber].scratchPad119 = (byte)scratchPadstring[119];
				loggerFileDataHeaders[fileNumber].scratchPad120 = (byte)scratchPadstring[120];
				loggerFileDataHeaders[fileNumber].scratchPad121 = (byte)scratchPadstring[121];
				loggerFileDataHeaders[fileNumber].scratchPad122 = (byte)scratchPadstring[122];
				loggerFileDataHeaders[fileNumber].scratchPad123 = (byte)scratchPadstring[123];
				loggerFileDataHeaders[fileNumber].scratchPad124 = (byte)scratchPadstring[124];
				loggerFileDataHeaders[fileNumber].scratchPad125 = (byte)scratchPadstring[125];
				loggerFileDataHeaders[fileNumber].scratchPad126 = (byte)scratchPadstring[126];
				loggerFileDataHeaders[fileNumber].scratchPad127 = (byte)scratchPadstring[127];
			}
		}

		/// <summary>
		/// Creates the shadow instance that the upload builders write into. It is a fresh object
		/// given this main header, so its identity is re-validated and its channel and file arrays
		/// are rebuilt with defaults rather than copied. Only values later passed through the
		/// CreateUpload methods reach those arrays.
		/// </summary>
		public void InitialiseUploadModifyLoggerHeader()
		{
			uploadModifyLoggerHeader = new ValbeLia();
			uploadModifyLoggerHeader.SetLoggerHeader(loggerHeader, ConfigurationStore.Configuration.GetInstance().GetLoggerTimeMode());
		}

		/// <summary>
		/// Allocates dataLength + 4 bytes and writes the header little-endian: code low byte, code
		/// high byte, length low byte, length high byte. It returns 4, the index of the first
		/// payload byte. Example: a 6-byte payload gives a 10-byte array whose bytes 2 and 3 are 6
		/// and 0.
		/// </summary>
		private int InitUploadCommandArray(ushort commandCode, int dataLength, out byte[] commandArray)
		{
			int index = 4;
			commandArray = new byte[dataLength + 4];
			commandArray[0] = (byte)(commandCode & 0xff);
			commandArray[1] = (byte)(commandCode >> 8);
			commandArray[2] = (byte)((dataLength >> 0) & 0xFF);
			commandArray[3] = (byte)((dataLength >> 8) & 0xFF);
			return (index);
		}

		/// <summary>
		/// Packs the current time as the six-byte real-time payload. A realTimeMode from -23 to 23
		/// is taken as an hour offset added to the PC's local time, so mode 2 at 10:15 local sends
		/// 12:15. Any other value uses TimeCoversionsLocal.GetCurrenLoggingTimeNow. The shadow
		/// header, if present, gets the same time.
		/// </summary>
		public void CreateUploadRealTimeByteArray(out byte[] commandArray, int realTimeMode)
		{
			int  index = InitUploadCommandArray((ushort)SYBEVANUploadCommands.Real_Time, 6, out commandArray);

			if ((realTimeMode > -24) && (realTimeMode < 24))
			{
				// Read once, so all six fields come from the same instant.
				System.DateTime currentDateTime = System.DateTime.Now;
				currentDateTime = currentDateTime.AddHours(realTimeMode);
				commandArray[index++] = (byte)(currentDateTime.Second);
				commandArray[index++] = (byte)(currentDateTime.Minute);
				commandArray[index++] = (byte)(currentDateTime.Hour);
				commandArray[index++] = (byte)(currentDateTime.Day);
				commandArray[index++] = (byte)(currentDateTime.Month);
				commandArray[index++] = (byte)(currentDateTime.Year % 100);

				// Keeps the shadow's real time equal to the time actually packed.
				if (uploadModifyLoggerHeader != null)
				{
					uploadModifyLoggerHeader.loggerHeader.realTimeb0 = (byte)(currentDateTime.Second);
					uploadModifyLoggerHeader.loggerHeader.realTimeb1 = (byte)(currentDateTime.Minute);
					uploadModifyLoggerHeader.loggerHeader.realTimeb2 = (byte)(currentDateTime.Hour);
					uploadModifyLoggerHeader.loggerHeader.realTimeb3 = (byte)(currentDateTime.Day);
					uploadModifyLoggerHeader.loggerHeader.realTimeb4 = (byte)(currentDateTime.Month);
					uploadModifyLoggerHeader.loggerHeader.realTimeb5 = (byte)(currentDateTime.Year % 100);
				}
			}
			else
			{
				// Outside the ±23 range, the time comes from the logging-time helper instead of PC
				// local time plus an offset.
				System.DateTime currentDateTime = timeConvert.TimeCoversionsLocal.GetCurrenLoggingTimeNow();
				commandArray[index++] = (byte)(currentDateTime.Second);
				commandArray[index++] = (byte)(currentDateTime.Minute);
				commandArray[index++] = (byte)(currentDateTime.Hour);
				commandArray[index++] = (byte)(currentDateTime.Day);
				commandArray[index++] = (byte)(currentDateTime.Month);
				commandArray[index++] = (byte)(currentDateTime.Year % 100);

				if (uploadModifyLoggerHeader != null)
				{
					uploadModifyLoggerHeader.loggerHeader.realTimeb0 = (byte)(currentDateTime.Second);
					uploadModifyLoggerHeader.loggerHeader.realTimeb1 = (byte)(currentDateTime.Minute);
					uploadModifyLoggerHeader.loggerHeader.realTimeb2 = (byte)(currentDateTime.Hour);
					uploadModifyLoggerHeader.loggerHeader.realTimeb3 = (byte)(currentDateTime.Day);
					uploadModifyLoggerHeader.loggerHeader.realTimeb4 = (byte)(currentDateTime.Month);
					uploadModifyLoggerHeader.loggerHeader.realTimeb5 = (byte)(currentDateTime.Year % 100);
				}
			}
		}

		/// <summary>
		/// Start-time packet of 7 bytes: file number, then seconds through two-digit year. The time
		/// comes from GetRecordStartTime, so it includes any correction offset; an out-of-range
		/// file sends the default 00:00:00 on day 1, month 1, year 1.
		/// </summary>
		public void CreateUploadStartRecordTimeByteArray(out byte[] commandArray, byte fileNumber)
		{
			int  index = InitUploadCommandArray((ushort)SYBEVANUploadCommands.Start_Record_Time, 7, out commandArray);

			int[]  localStartTime;
			GetRecordStartTime(fileNumber, out localStartTime);

			// Start Time
			commandArray[index++] = fileNumber;
			commandArray[index++] = (byte)(localStartTime[0]);
			commandArray[index++] = (byte)(localStartTime[1]);
			commandArray[index++] = (byte)(localStartTime[2]);
			commandArray[index++] = (byte)(localStartTime[3]);
			commandArray[index++] = (byte)(localStartTime[4]);
			commandArray[index++] = (byte)(localStartTime[5]);

			if (uploadModifyLoggerHeader != null)
				uploadModifyLoggerHeader.SetRecordStartTime(fileNumber, localStartTime[0], localStartTime[1], localStartTime[2], localStartTime[3], localStartTime[4], localStartTime[5]);
		}

		public void CreateUploadStopRecordTimeByteArray(out byte[] commandArray, byte fileNumber)
		{
			// Stop-time packet of 7 bytes: file number, then the six time bytes.
			int  index = InitUploadCommandArray((ushort)SYBEVANUploadCommands.Stop_Record_Time, 7, out commandArray);

			int[]  localStopTime;
			GetRecordStopTime(fileNumber, out localStopTime);

			// Stop Time
			bool stopEnabled;
			GetStopEnabled(fileNumber, out stopEnabled);

			// Bit 7 of the seconds byte is restored when stopping is disabled, because
			// GetRecordStopTime stripped it.
			if (!stopEnabled)
				localStopTime[0] |= 0x80;

			commandArray[index++] = fileNumber;
			commandArray[index++] = (byte)(localStopTime[0]);
			commandArray[index++] = (byte)(localStopTime[1]);
			commandArray[index++] = (byte)(localStopTime[2]);
			commandArray[index++] = (byte)(localStopTime[3]);
			commandArray[index++] = (byte)(localStopTime[4]);
			commandArray[index++] = (byte)(localStopTime[5]);

			// SetStopEnabled runs after SetRecordStopTime so the shadow's flag ends up matching
			// stopEnabled, whatever bit the seconds value carried.
			if (uploadModifyLoggerHeader != null)
			{
				uploadModifyLoggerHeader.SetRecordStopTime(fileNumber, localStopTime[0], localStopTime[1], localStopTime[2], localStopTime[3], localStopTime[4], localStopTime[5]);
				uploadModifyLoggerHeader.SetStopEnabled(fileNumber, stopEnabled);
			}
		}

		/// <summary>
		/// Rate packet of 5 bytes: file, sample rate, sample mode, logging rate, logging mode. A
		/// missing file sends the 30 s sample value with mode 0, and 15 with mode 1.
		/// </summary>
		public void CreateUploadSampleRateByteArray(out byte[] commandArray, byte fileNumber)
		{
			int  index = InitUploadCommandArray((ushort)SYBEVANUploadCommands.Sample_Rate, 5, out commandArray);

			byte sampleRateMode = 0;
			byte loggingRateMode = 1;
			byte sampleRateValue = (byte)SampleRates.SampleRate30s;
			byte loggingRateValue = 15;

			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
			{
				sampleRateMode = loggerFileDataHeaders[fileNumber].sampleRateMode;
				loggingRateMode = loggerFileDataHeaders[fileNumber].loggingRateMode;
				sampleRateValue = loggerFileDataHeaders[fileNumber].sampleRate;
				loggingRateValue = loggerFileDataHeaders[fileNumber].loggingRate;
			}

			// Data Rate
			commandArray[index++] = fileNumber;
			commandArray[index++] = sampleRateValue;
			commandArray[index++] = sampleRateMode;
			commandArray[index++] = loggingRateValue;
			commandArray[index++] = loggingRateMode;

			// The shadow array is indexed directly, so fileNumber must exist in the shadow.
			if (uploadModifyLoggerHeader != null)
			{
				uploadModifyLoggerHeader.loggerFileDataHeaders[fileNumber].sampleRateMode = sampleRateMode;
				uploadModifyLoggerHeader.loggerFileDataHeaders[fileNumber].loggingRateMode = loggingRateMode;
				uploadModifyLoggerHeader.loggerFileDataHeaders[fileNumber].sampleRate = sampleRateValue;
				uploadModifyLoggerHeader.loggerFileDataHeaders[fileNumber].loggingRate = loggingRateValue;
			}
		}

		/// <summary>
		/// Two-byte payload of the file number and its hardware channel; channel 0 is sent for a
		/// missing file.
		/// </summary>
		public void CreateUploadHardwareChannelByteArray(out byte[] commandArray, byte fileNumber)
		{
			int  index = InitUploadCommandArray((ushort)SYBEVANUploadCommands.Hardware_Channel, 2, out commandArray);

			commandArray[index++] = fileNumber;
			byte hardwareChannel = 0;

			if ((loggerFileDataHeaders != null) && (fileNumber >= 0) && (loggerFileDataHeaders.Length > fileNumber))
				GetHardwareChannel(fileNumber, out hardwareChannel);
			commandArray[index++] = hardwareChannel;

			if (uploadModifyLoggerHeader != null)
				uploadModifyLoggerHeader.SetHardwareChannel(fileNumber, hardwareChannel);
		}

		/// <summary>
		/// Sends the cyclic flag as 0 or 1. A missing file sends 1, because GetIsCyclic defaults to
		/// cyclic.
		/// </summary>
		public void CreateUploadBlockCyclicByteArray(out byte[] commandArray, byte fileNumber)
		{
			int  index = InitUploadCommandArray((ushort)SYBEVANUploadCommands.Block_Cyclic, 2, out commandArray);

			bool isCyclic;
			GetIsCyclic(fileNumber, out isCyclic);

			commandArray[index++] = fileNumber;
			commandArray[index++] = (byte)(isCyclic == false ? 0 : 1);

			if (uploadModifyLoggerHeader != null)
				uploadModifyLoggerHeader.SetIsCyclic(fileNumber, isCyclic);
		}

		/// <summary>
		/// Sends the raw sample-mode and logging-mode bytes, so transient and standard modes go
		/// through unchanged.
		/// </summary>
		public void CreateUploadLoggingModeByteArray(out byte[] commandArray, byte fileNumber)
		{
			int  index = InitUploadCommandArray((ushort)SYBEVANUploadCommands.Logging_Mode, 3, out commandArray);

			byte sampleMode = 0;
			GetSampleMode(fileNumber, out sampleMode);
			byte loggingMode = 0;
			GetLoggingModeRaw(fileNumber, out loggingMode);

			commandArray[index++] = fileNumber;
			commandArray[index++] = sampleMode;
			commandArray[index++] = loggingMode;

			if (uploadModifyLoggerHeader != null)
			{
				uploadModifyLoggerHeader.SetSampleMode(fileNumber, sampleMode);
				uploadModifyLoggerHeader.SetLoggingModeRaw(fileNumber, loggingMode);
			}
		}

		/// <summary>
		/// The payload is the channel number and a zero byte; nothing is read from or mirrored into
		/// a header.
		/// </summary>
		public void CreateUploadPrePowerTimeByteArray(out byte[] commandArray, byte channel)
		{
			int  index = InitUploadCommandArray((ushort)SYBEVANUploadCommands.Pre_Power_Time, 2, out commandArray);

			commandArray[index++] = channel;
			commandArray[index++] = 0;
		}

		/// <summary>
		/// Two bytes: the file number and its raw phase mode.
		/// </summary>
		public void CreateUploadPhaseModeByteArray(out byte[] commandArray, byte fileNumber)
		{
			int  index = InitUploadCommandArray((ushort)SYBEVANUploadCommands.Phase_Mode, 2, out commandArray);

			byte phaseMode;
			GetPhaseMode(fileNumber, out phaseMode);

			commandArray[index++] = fileNumber;
			commandArray[index++] = phaseMode;
			if (uploadModifyLoggerHeader != null)
				uploadModifyLoggerHeader.SetPhaseMode(fileNumber, phaseMode);
		}

		/// <summary>
		/// The window packet order is start minutes, start hours, end minutes, end hours, after the
		/// file number.
		/// </summary>
		public void CreateUploadWindowStartEndByteArray(out byte[] commandArray, byte fileNumber)
		{
			int  index = InitUploadCommandArray((ushort)SYBEVANUploadCommands.Window_Start_End, 5, out commandArray);

			byte startMinutes, startHours, endMinutes, endHours;
			GetPhaseWindow(fileNumber, out startMinutes, out startHours, out endMinutes, out endHours);

			commandArray[index++] = fileNumber;
			commandArray[index++] = startMinutes;
			commandArray[index++] = startHours;
			commandArray[index++] = endMinutes;
			commandArray[index++] = endHours;
			if (uploadModifyLoggerHeader != null)
				uploadModifyLoggerHeader.SetPhaseWindow(fileNumber, startMinutes, startHours, endMinutes, endHours);
		}

		/// <summary>
		/// 11-byte payload: file (1 byte), units as 16 bits (2), level and hysteresis as 32 bits (4
		/// each). Each Copy call returns a count that advances index past the value it wrote.
		/// </summary>
		public void CreateUploadPhaseThresholdByteArray(out byte[] commandArray, byte fileNumber)
		{
			int  index = InitUploadCommandArray((ushort)SYBEVANUploadCommands.Phase_Threshold_Level, 11, out commandArray);

			ushort phaseUnits;
			uint phaseLevel;
			uint phaseHysteresis;
			GetPhaseThreshold(fileNumber, out phaseUnits, out phaseLevel, out phaseHysteresis);

			commandArray[index++] = fileNumber;
			index += standardTypeByteArrayConversions.StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(phaseUnits, commandArray, index);
			index += standardTypeByteArrayConversions.StandardTypeByteArrayConversions.CopyUInt32IntoByteArray(phaseLevel, commandArray, index);
			index += standardTypeByteArrayConversions.StandardTypeByteArrayConversions.CopyUInt32IntoByteArray(phaseHysteresis, commandArray, index);
			if (uploadModifyLoggerHeader != null)
				uploadModifyLoggerHeader.SetPhaseThreshold(fileNumber, phaseUnits, phaseLevel, phaseHysteresis);
		}

		/// <summary>
		/// 5 bytes: the channel, then units per pulse as a 32-bit value.
		/// </summary>
		public void CreateUploadDigitalUnitsPulseByteArray(out byte[] commandArray, byte hardwareChannel)
		{
			int  index = InitUploadCommandArray((ushort)SYBEVANUploadCommands.Digital_Units_Pulse, 5, out commandArray);

			uint unitsPulse;
			GetHardwareChannelUnitsPulse(hardwareChannel, out unitsPulse);
			commandArray[index++] = hardwareChannel;
			index += standardTypeByteArrayConversions.StandardTypeByteArrayConversions.CopyUInt32IntoByteArray(unitsPulse, commandArray, index);
			if (uploadModifyLoggerHeader != null)
				uploadModifyLoggerHeader.SetHardwareChannelUnitsPulse(hardwareChannel, unitsPulse);
		}

		/// <summary>
		/// 9 bytes: the channel, then X and Y as 32-bit values. A stored X of 0 goes out as 1
		/// through GetHardwareChannelCal, and the shadow receives that 1 too.
		/// </summary>
		public void CreateUploadAnalogueXXYYPulseByteArray(out byte[] commandArray, byte hardwareChannel)
		{
			int  index = InitUploadCommandArray((ushort)SYBEVANUploadCommands.Analogue_XX_YY_Pulse, 9, out commandArray);

			uint calX, calY;
			GetHardwareChannelCal(hardwareChannel, out calX, out calY);

			commandArray[index++] = hardwareChannel;
			index += standardTypeByteArrayConversions.StandardTypeByteArrayConversions.CopyUInt32IntoByteArray(calX, commandArray, index);
			index += standardTypeByteArrayConversions.StandardTypeByteArrayConversions.CopyUInt32IntoByteArray(calY, commandArray, index);
			if (uploadModifyLoggerHeader != null)
				uploadModifyLoggerHeader.SetHardwareChannelCal(hardwareChannel, calX, calY);
		}

		/// <summary>
		/// 11 bytes: the channel, high and low as 32-bit signed values (high first), then the
		/// 16-bit units.
		/// </summary>
		public void CreateUploadmAMvEngUnitsByteArray(out byte[] commandArray, byte hardwareChannel)
		{
			int  index = InitUploadCommandArray((ushort)SYBEVANUploadCommands.mAmV_Eng_Units, 11, out commandArray);

			int low, high;
			GetHardwareChannelmAmVEngUnitsRange(hardwareChannel, out low, out high);
			ushort units;
			GetHardwareChannelmAmVEngUnits(hardwareChannel, out units);

			commandArray[index++] = hardwareChannel;
			index += standardTypeByteArrayConversions.StandardTypeByteArrayConversions.CopyInt32IntoByteArray(high, commandArray, index);
			index += standardTypeByteArrayConversions.StandardTypeByteArrayConversions.CopyInt32IntoByteArray(low, commandArray, index);
			index += standardTypeByteArrayConversions.StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(units, commandArray, index);
			if (uploadModifyLoggerHeader != null)
			{
				uploadModifyLoggerHeader.SetHardwareChannelmAmVEngUnitsRange(hardwareChannel, low, high);
				uploadModifyLoggerHeader.SetHardwareChannelmAmVEngUnits(hardwareChannel, units);
			}
		}

		/// <summary>
		/// 64-byte identity payload, zero-padded. The string from GetIdentityString has its NULs
		/// removed and is trimmed, and since it is built from 64 bytes it never exceeds 64
		/// characters.
		/// </summary>
		public void CreateUploadIdentityByteArray(out byte[] commandArray)
		{
			int  index = InitUploadCommandArray((ushort)SYBEVANUploadCommands.Identity, 64, out commandArray);

			string identity = GetIdentityString();
			for (int i = 0; i < 64; i++)
			{
				// Zeroed explicitly so the tail past the identity is padding.
				commandArray[i+index] = 0;
				if (i < identity.Length)
					commandArray[i + index] = (byte)identity[i];
			}
			if (uploadModifyLoggerHeader != null)
				uploadModifyLoggerHeader.SetIdentityString(identity);
		}

		/// <summary>
		/// Sends the 256 scratch pad bytes taken from GetScratchPadString. Its fixed 256-character
		/// length keeps the index in range, and anything after a control-character cut goes out as
		/// zeros.
		/// </summary>
		public void CreateUploadLoggerScratchPadByteArray(out byte[] commandArray)
		{
			int  index = InitUploadCommandArray((ushort)SYBEVANUploadCommands.Logger_ScratchPad, 256, out commandArray);

			string scratchPadString = GetScratchPadString();
			for (int i = 0; i < 256; i++)
			{
				// Each character is cut to its low 8 bits; the header bytes it came from were
				// single bytes in the first place.
				commandArray[i + index] = (byte)scratchPadString[i];
			}
			if (uploadModifyLoggerHeader != null)
				uploadModifyLoggerHeader.SetScratchPadString(scratchPadString);
		}

		/// <summary>
		/// 129 bytes: the file number, then 128 scratch pad bytes. When the file does not exist,
		/// the payload bytes stay zero and the shadow receives an empty string.
		/// </summary>
		public void CreateUploadFileScratchPadByteArray(out byte[] commandArray, byte fileNumber)
		{
			int  index = InitUploadCommandArray((ushort)SYBEVANUploadCommands.File_ScratchPad, 129, out commandArray);

			commandArray[index++] = fileNumber;

			string scratchPadString;
			if (GetFileScratchPad(fileNumber, out scratchPadString))
			{
				for (int i = 0; i < 128; i++)
				{
					commandArray[i + index] = (byte)scratchPadString[i];
				}
			}
			if (uploadModifyLoggerHeader != null)
				uploadModifyLoggerHeader.SetFileScratchPad(fileNumber, scratchPadString);
		}

		/// <summary>
		/// 10 bytes: for battery one and then battery two, the threshold, amp-hours, and the day,
		/// month and year of the new-battery date. Reading the dates can first rewrite invalid ones
		/// to 1, 1, 1 in this header.
		/// </summary>
		public void CreateUploadBatteryVoltageThresholdByteArray(out byte[] commandArray)
		{
			int  index = InitUploadCommandArray((ushort)SYBEVANUploadCommands.Battery_Voltage_Threshold, 10, out commandArray);

			byte bt1BatteryVoltageReading, bt1BatteryAmpere, bt1BatteryThreshold;
			GetBattery(0, out bt1BatteryVoltageReading, out bt1BatteryAmpere, out bt1BatteryThreshold);
			byte bt2BatteryVoltageReading, bt2BatteryAmpere, bt2BatteryThreshold;
			GetBattery(1, out bt2BatteryVoltageReading, out bt2BatteryAmpere, out bt2BatteryThreshold);
			int[] bt1DateOfNewBattery;
			GetBatteryDate(0, out bt1DateOfNewBattery);
			int[] bt2DateOfNewBattery;
			GetBatteryDate(1, out bt2DateOfNewBattery);

			commandArray[index++] = bt1BatteryThreshold;
			commandArray[index++] = bt1BatteryAmpere;
			commandArray[index++] = (byte)(bt1DateOfNewBattery[0]);
			commandArray[index++] = (byte)(bt1DateOfNewBattery[1]);
			commandArray[index++] = (byte)(bt1DateOfNewBattery[2]);
			commandArray[index++] = bt2BatteryThreshold;
			commandArray[index++] = bt2BatteryAmpere;
			commandArray[index++] = (byte)(bt2DateOfNewBattery[0]);
			commandArray[index++] = (byte)(bt2DateOfNewBattery[1]);
			commandArray[index++] = (byte)(bt2DateOfNewBattery[2]);

			if (uploadModifyLoggerHeader != null)
			{
				uploadModifyLoggerHeader.SetBattery(0, bt1BatteryAmpere, bt1BatteryThreshold);
				uploadModifyLoggerHeader.SetBattery(1, bt2BatteryAmpere, bt2BatteryThreshold);
				uploadModifyLoggerHeader.SetBatteryDate(0, bt1DateOfNewBattery);
				uploadModifyLoggerHeader.SetBatteryDate(1, bt2DateOfNewBattery);
			}
		}

		/// <summary>
		/// Two-byte serial number written through the shared 16-bit copy.
		/// </summary>
		public void CreateUploadSerialNumberByteArray(out byte[] commandArray)
		{
			int  index = InitUploadCommandArray((ushort)SYBEVANUploadCommands.Serial_Number, 2, out commandArray);

			// load buffer with word value		
			index += standardTypeByteArrayConversions.StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(loggerHeader.loggerSerial, commandArray, index);

			if (uploadModifyLoggerHeader != null)
				uploadModifyLoggerHeader.loggerHeader.loggerSerial = loggerHeader.loggerSerial;
		}

		/// <summary>
		/// Chooses the packet from the file's status: Disabled sends Disable_File and any other
		/// status sends Restart. The shadow records the status either way.
		/// </summary>
		public void CreateUploadFileRecordingStateFileByteArray(out byte[] commandArray, byte fileNumber)
		{
			RecordingStatus recordingStatus;
			GetRecordingStatus(fileNumber, out recordingStatus);

			if (recordingStatus == RecordingStatus.Disabled)
				CreateUploadDisableFileByteArray(out commandArray, fileNumber);
			else
				CreateUploadRestartByteArray(out commandArray, fileNumber);
			if (uploadModifyLoggerHeader != null)
				uploadModifyLoggerHeader.SetRecordingStatus(fileNumber, recordingStatus);
		}

		/// <summary>
		/// One-byte payload naming the file to restart.
		/// </summary>
		public void CreateUploadRestartByteArray(out byte[] commandArray, byte fileNumber)
		{
			int  index = InitUploadCommandArray((ushort)SYBEVANUploadCommands.Restart, 1, out commandArray);

			commandArray[index++] = fileNumber;
		}

		/// <summary>
		/// One-byte payload naming the file to stop; it reads and mirrors nothing.
		/// </summary>
		public void CreateUploadStopByteArray(out byte[] commandArray, byte fileNumber)
		{
			int  index = InitUploadCommandArray((ushort)SYBEVANUploadCommands.Stop, 1, out commandArray);

			commandArray[index++] = fileNumber;
		}

		/// <summary>
		/// One-byte payload naming the file to disable.
		/// </summary>
		public void CreateUploadDisableFileByteArray(out byte[] commandArray, byte fileNumber)
		{
			int  index = InitUploadCommandArray((ushort)SYBEVANUploadCommands.Disable_File, 1, out commandArray);

			commandArray[index++] = fileNumber;
		}

		/// <summary>
		/// 3 bytes: the channel, then a 16-bit word with the sensor type in bits 12 to 15 and the
		/// units in bits 0 to 11. Example: sensor 2 and units 0x0105 give 0x2105.
		/// </summary>
		public void CreateUploadUnitsByteArray(out byte[] commandArray, int  hardwareChannel)
		{
			int  index = InitUploadCommandArray((ushort)SYBEVANUploadCommands.Unit_Index, 3, out commandArray);

			// load buffer with units value
			commandArray[index++] = (byte)hardwareChannel;
			ushort units;
			GetHardwareChannelUnits(hardwareChannel, out units);

			byte sensor;
			GetHardwareChannelSensor(hardwareChannel, out sensor);

			ushort unitsSensor;
			unitsSensor = sensor;
			unitsSensor <<= 12;

			// Bits 12 to 15 of the units are dropped here, and the shadow later receives this
			// masked value.
			units &= 0x0FFF;
			unitsSensor |= units;
			index += standardTypeByteArrayConversions.StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(unitsSensor, commandArray, index);

			if (uploadModifyLoggerHeader != null)
			{
				uploadModifyLoggerHeader.SetHardwareChannelUnits(hardwareChannel, units);
				uploadModifyLoggerHeader.SetHardwareChannelSensor(hardwareChannel, sensor);
			}
		}

		/// <summary>
		/// 9 bytes: the channel, then the 64-bit meter reading.
		/// </summary>
		public void CreateUploadMeterReadPulsesByteArray(out byte[] commandArray, int  hardwareChannel)
		{
			int  index = InitUploadCommandArray((ushort)SYBEVANUploadCommands.Meter_Read_Pulses, 9, out commandArray);

			commandArray[index++] = (byte)hardwareChannel;
			long meterReadingPulses;
			GetHardwareChannelMeterPulses(hardwareChannel, out meterReadingPulses);

			index += standardTypeByteArrayConversions.StandardTypeByteArrayConversions.CopyInt64IntoByteArray(meterReadingPulses, commandArray, index);

			if (uploadModifyLoggerHeader != null)
			{
				uploadModifyLoggerHeader.SetHardwareChannelMeterPulses(hardwareChannel, meterReadingPulses);
			}
		}

		/// <summary>
		/// 2 bytes: the channel and the sensor type, which for older firmware is derived from the
		/// channel type.
		/// </summary>
		public void CreateUploadSensorByteArray(out byte[] commandArray, int  hardwareChannel)
		{
			int  index = InitUploadCommandArray((ushort)SYBEVANUploadCommands.Sensor, 2, out commandArray);

			commandArray[index++] = (byte)hardwareChannel;
			byte sensor;
			GetHardwareChannelSensor(hardwareChannel, out sensor);

			commandArray[index++] = sensor;

			if (uploadModifyLoggerHeader != null)
				uploadModifyLoggerHeader.SetHardwareChannelSensor(hardwareChannel, sensor);
		}
				
		/// <summary>
		/// 16 display bytes in field order 0 to 15, so the left and right bytes of each position
		/// alternate.
		/// </summary>
		public void CreateUploadDisplayByteArray(out byte[] commandArray)
		{
			int  index = InitUploadCommandArray((ushort)SYBEVANUploadCommands.Display_Setup, 16, out commandArray);

			commandArray[index++] = loggerHeader.displayEnable0;
			commandArray[index++] = loggerHeader.displayEnable1;
			commandArray[index++] = loggerHeader.displayEnable2;
			commandArray[index++] = loggerHeader.displayEnable3;
			commandArray[index++] = loggerHeader.displayEnable4;
			commandArray[index++] = loggerHeader.displayEnable5;
			commandArray[index++] = loggerHeader.displayEnable6;
			commandArray[index++] = loggerHeader.displayEnable7;
			commandArray[index++] = loggerHeader.displayEnable8;
			commandArray[index++] = loggerHeader.displayEnable9;
			commandArray[index++] = loggerHeader.displayEnable10;
			commandArray[index++] = loggerHeader.displayEnable11;
			commandArray[index++] = loggerHeader.displayEnable12;
			commandArray[index++] = loggerHeader.displayEnable13;
			commandArray[index++] = loggerHeader.displayEnable14;
			commandArray[index++] = loggerHeader.displayEnable15;

			if (uploadModifyLoggerHeader != null)
			{
				uploadModifyLoggerHeader.loggerHeader.displayEnable0 = loggerHeader.displayEnable0;
				uploadModifyLoggerHeader.loggerHeader.displayEnable1 = loggerHeader.displayEnable1;
				uploadModifyLoggerHeader.loggerHeader.displayEnable2 = loggerHeader.displayEnable2;
				uploadModifyLoggerHeader.loggerHeader.displayEnable3 = loggerHeader.displayEnable3;
				uploadModifyLoggerHeader.loggerHeader.displayEnable4 = loggerHeader.displayEnable4;
				uploadModifyLoggerHeader.loggerHeader.displayEnable5 = loggerHeader.displayEnable5;
				uploadModifyLoggerHeader.loggerHeader.displayEnable6 = loggerHeader.displayEnable6;
				uploadModifyLoggerHeader.loggerHeader.displayEnable7 = loggerHeader.displayEnable7;
				uploadModifyLoggerHeader.loggerHeader.displayEnable8 = loggerHeader.displayEnable8;
				uploadModifyLoggerHeader.loggerHeader.displayEnable9 = loggerHeader.displayEnable9;
				uploadModifyLoggerHeader.loggerHeader.displayEnable10 = loggerHeader.displayEnable10;
				uploadModifyLoggerHeader.loggerHeader.displayEnable11 = loggerHeader.displayEnable11;
				uploadModifyLoggerHeader.loggerHeader.displayEnable12 = loggerHeader.displayEnable12;
				uploadModifyLoggerHeader.loggerHeader.displayEnable13 = loggerHeader.displayEnable13;
				uploadModifyLoggerHeader.loggerHeader.displayEnable14 = loggerHeader.displayEnable14;
				uploadModifyLoggerHeader.loggerHeader.displayEnable15 = loggerHeader.displayEnable15;
			}
		}

		/// <summary>
		/// 29 bytes: channel (1), point count, FSD and shift as 16-bit values (6), decimal points
		/// and the notUsed byte (2), then X0 to X4 and Y0 to Y4 as 16-bit values (20). The channel
		/// array is indexed directly, so the channel must exist.
		/// </summary>
		public void CreateUploadCalibrationByteArray(out byte[] commandArray, int  hardwareChannel)
		{
			int  index = InitUploadCommandArray((ushort)SYBEVANUploadCommands.Analogue_Calibration, 29, out commandArray);

			commandArray[index++] = (byte)hardwareChannel;
			index += standardTypeByteArrayConversions.StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(loggerChannelHeaders[hardwareChannel].analogueCalibrationPointCount, commandArray, index);
			index += standardTypeByteArrayConversions.StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(loggerChannelHeaders[hardwareChannel].analogueCalibrationFSD, commandArray, index);
			index += standardTypeByteArrayConversions.StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(loggerChannelHeaders[hardwareChannel].analogueCalibrationShiftValue, commandArray, index);
			commandArray[index++] = (byte)(loggerChannelHeaders[hardwareChannel].decimalPoints);
			commandArray[index++] = (byte)(loggerChannelHeaders[hardwareChannel].notUsed);
			index += standardTypeByteArrayConversions.StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(loggerChannelHeaders[hardwareChannel].analogueCalibrationX0, commandArray, index);
			index += standardTypeByteArrayConversions.StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(loggerChannelHeaders[hardwareChannel].analogueCalibrationX1, commandArray, index);
			index += standardTypeByteArrayConversions.StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(loggerChannelHeaders[hardwareChannel].analogueCalibrationX2, commandArray, index);
			index += standardTypeByteArrayConversions.StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(loggerChannelHeaders[hardwareChannel].analogueCalibrationX3, commandArray, index);
			index += standardTypeByteArrayConversions.StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(loggerChannelHeaders[hardwareChannel].analogueCalibrationX4, commandArray, index);
			index += standardTypeByteArrayConversions.StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(loggerChannelHeaders[hardwareChannel].analogueCalibrationY0, commandArray, index);
			index += standardTypeByteArrayConversions.StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(loggerChannelHeaders[hardwareChannel].analogueCalibrationY1, commandArray, index);
			index += standardTypeByteArrayConversions.StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(loggerChannelHeaders[hardwareChannel].analogueCalibrationY2, commandArray, index);
			index += standardTypeByteArrayConversions.StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(loggerChannelHeaders[hardwareChannel].analogueCalibrationY3, commandArray, index);
			index += standardTypeByteArrayConversions.StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(loggerChannelHeaders[hardwareChannel].analogueCalibrationY4, commandArray, index);

			if (uploadModifyLoggerHeader != null)
			{
				uploadModifyLoggerHeader.loggerChannelHeaders[hardwareChannel].analogueCalibrationPointCount = loggerChannelHeaders[hardwareChannel].analogueCalibrationPointCount;
				uploadModifyLoggerHeader.loggerChannelHeaders[hardwareChannel].analogueCalibrationFSD = loggerChannelHeaders[hardwareChannel].analogueCalibrationFSD;
				uploadModifyLoggerHeader.loggerChannelHeaders[hardwareChannel].analogueCalibrationShiftValue = loggerChannelHeaders[hardwareChannel].analogueCalibrationShiftValue;
				uploadModifyLoggerHeader.loggerChannelHeaders[hardwareChannel].decimalPoints = loggerChannelHeaders[hardwareChannel].decimalPoints;
				uploadModifyLoggerHeader.loggerChannelHeaders[hardwareChannel].analogueCalibrationX0 = loggerChannelHeaders[hardwareChannel].analogueCalibrationX0;
				uploadModifyLoggerHeader.loggerChannelHeaders[hardwareChannel].analogueCalibrationX1 = loggerChannelHeaders[hardwareChannel].analogueCalibrationX1;
				uploadModifyLoggerHeader.loggerChannelHeaders[hardwareChannel].analogueCalibrationX2 = loggerChannelHeaders[hardwareChannel].analogueCalibrationX2;
				uploadModifyLoggerHeader.loggerChannelHeaders[hardwareChannel].analogueCalibrationX3 = loggerChannelHeaders[hardwareChannel].analogueCalibrationX3;
				uploadModifyLoggerHeader.loggerChannelHeaders[hardwareChannel].analogueCalibrationY0 = loggerChannelHeaders[hardwareChannel].analogueCalibrationY0;
				uploadModifyLoggerHeader.loggerChannelHeaders[hardwareChannel].analogueCalibrationY1 = loggerChannelHeaders[hardwareChannel].analogueCalibrationY1;
				uploadModifyLoggerHeader.loggerChannelHeaders[hardwareChannel].analogueCalibrationY2 = loggerChannelHeaders[hardwareChannel].analogueCalibrationY2;
				uploadModifyLoggerHeader.loggerChannelHeaders[hardwareChannel].analogueCalibrationY3 = loggerChannelHeaders[hardwareChannel].analogueCalibrationY3;
			}
		}

		/// <summary>
		/// 7 bytes: the file, then ROC, threshold 1 and threshold 2 as 16-bit signed tenths. The
		/// getters return the stored value divided by 10, so multiplying back gives the stored
		/// short: raw 125 reads as 12.5 and is sent as 125.
		/// </summary>
		public void CreateUploadTransientROCThresholByteArray(out byte[] commandArray, byte fileNumber)
		{
			int  index = InitUploadCommandArray((ushort)SYBEVANUploadCommands.Transient_ROC_Thresholds, 7, out commandArray);

			short roc, threshold1, threshold2;
			double transientROC;
			GetTransientROC(fileNumber, out transientROC);
			transientROC *= 10;
			roc = (short)transientROC;
			double transientThrshold1;
			GetTransientThreshold1(fileNumber, out transientThrshold1);
			transientThrshold1 *= 10;
			threshold1 = (short)transientThrshold1;
			double transientThreshold2;
			GetTransientThreshold2(fileNumber, out transientThreshold2);
			transientThreshold2 *= 10;
			threshold2 = (short)transientThreshold2;

			commandArray[index++] = fileNumber;

			index += standardTypeByteArrayConversions.StandardTypeByteArrayConversions.CopyInt16IntoByteArray(roc, commandArray, index);
			index += standardTypeByteArrayConversions.StandardTypeByteArrayConversions.CopyInt16IntoByteArray(threshold1, commandArray, index);
			index += standardTypeByteArrayConversions.StandardTypeByteArrayConversions.CopyInt16IntoByteArray(threshold2, commandArray, index);
			if (uploadModifyLoggerHeader != null)
			{
				// The shadow setters multiply by 10 again, so the shadow ends with the same raw
				// shorts that were packed.
				uploadModifyLoggerHeader.SetTransientROC(fileNumber, transientROC / 10);
				uploadModifyLoggerHeader.SetTransientThreshold1(fileNumber, transientThrshold1 / 10);
				uploadModifyLoggerHeader.SetTransientThreshold2(fileNumber, transientThreshold2 / 10);
			}
		}

		/// <summary>
		/// 3 bytes: the file, then the 16-bit duration; a missing file sends 1.
		/// </summary>
		public void CreateUploadTransientROCDurationByteArray(out byte[] commandArray, byte fileNumber)
		{
			int  index = InitUploadCommandArray((ushort)SYBEVANUploadCommands.Transient_ROC_Duration, 3, out commandArray);

			ushort duration;
			GetTransientDuration(fileNumber, out duration);

			commandArray[index++] = fileNumber;
			index += standardTypeByteArrayConversions.StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(duration, commandArray, index);
			if (uploadModifyLoggerHeader != null)
				uploadModifyLoggerHeader.SetTransientDuration(fileNumber, duration);
		}

		/// <summary>
		/// 3 bytes of day, month and two-digit year. GetDOM first replaces an invalid date with 1,
		/// 1, 1 in this header.
		/// </summary>
		public void CreateUploadDateOfManufactureByteArray(out byte[] commandArray)
		{
			int  index = InitUploadCommandArray((ushort)SYBEVANUploadCommands.Date_Of_Manufacture, 3, out commandArray);

			int[] dom;
			GetDOM(out dom);

			commandArray[index++] = (byte)(dom[0]);
			commandArray[index++] = (byte)(dom[1]);
			commandArray[index++] = (byte)(dom[2]);
			if (uploadModifyLoggerHeader != null)
				uploadModifyLoggerHeader.SetDOM(dom);
		}

		/// <summary>
		/// 9 bytes: the channel, then the raw low and high readings as 32-bit signed values.
		/// </summary>
		public void CreateUploadmAMvRawByteArray(out byte[] commandArray, byte hardwareChannel)
		{
			int  index = InitUploadCommandArray((ushort)SYBEVANUploadCommands.mAmV_Raw, 9, out commandArray);

			int low, high;
			GetHardwareChannelmARawRange(hardwareChannel, out low, out high);

			commandArray[index++] = hardwareChannel;
			index += standardTypeByteArrayConversions.StandardTypeByteArrayConversions.CopyInt32IntoByteArray(low, commandArray, index);
			index += standardTypeByteArrayConversions.StandardTypeByteArrayConversions.CopyInt32IntoByteArray(high, commandArray, index);
			if (uploadModifyLoggerHeader != null)
			{
				uploadModifyLoggerHeader.SetHardwareChannelmARawRange(hardwareChannel, low, high);
			}
		}

		/// <summary>
		/// Sends the stored divider byte as is, without the zero-to-one step GetPITPulseDivider
		/// applies.
		/// </summary>
		public void CreateUploadPITPulseDividerByteArray(out byte[] commandArray)
		{
			int  index = InitUploadCommandArray((ushort)SYBEVANUploadCommands.Pit_Pulse_Divider, 1, out commandArray);

			commandArray[index++] = loggerHeader.pitPulseDivider;
			if (uploadModifyLoggerHeader != null)
				uploadModifyLoggerHeader.loggerHeader.pitPulseDivider = loggerHeader.pitPulseDivider;
		}

		/// <summary>
		/// Payload is a single zero byte.
		/// </summary>
		public void CreateUploadSMSDataRequestByteArray(out byte[] commandArray)
		{
			int  index = InitUploadCommandArray((ushort)SYBEVANUploadCommands.Request_Data, 1, out commandArray);

			commandArray[index++] = 0;
		}

		/// <summary>
		/// Header-only packet: 4 bytes carrying the command code and a length of 0.
		/// </summary>
		public void CreateUploadEndOfParametersFileByteArray(out byte[] commandArray)
		{
			InitUploadCommandArray((ushort)SYBEVANUploadCommands.Final_Upload, 0, out commandArray);
		}

		/// <summary>
		/// Reverse of CopyByteArrayIntoLoggerHeader: marshals the struct into a new pinned array of
		/// exactly its marshalled size and returns that size.
		/// </summary>
		public static int  CopyLoggerHeaderIntoByteArray(ValbeLiaStruct  header, out byte[]  byteArray)
		{
			int headerSize = Marshal.SizeOf(typeof(ValbeLiaStruct));
			byteArray = new byte[headerSize];

			GCHandle  h = GCHandle.Alloc(byteArray, GCHandleType.Pinned);
			Marshal.StructureToPtr(header, h.AddrOfPinnedObject(), false);
			h.Free();
			
			return (headerSize);
		}

		/// <summary>
		/// Channel header counterpart of CopyLoggerHeaderIntoByteArray, producing one block of
		/// GetLoggerHardwareChannelHeaderSize bytes.
		/// </summary>
		public static int  CopyLoggerHardwareChannelHeaderIntoByteArray(GCRLoggerHardwareChannelHeaderStruct  header, out byte[]  byteArray)
		{
			int headerSize = Marshal.SizeOf(typeof(GCRLoggerHardwareChannelHeaderStruct));
			byteArray = new byte[headerSize];

			GCHandle  h = GCHandle.Alloc(byteArray, GCHandleType.Pinned);
			Marshal.StructureToPtr(header, h.AddrOfPinnedObject(), false);
			h.Free();
			
			return (headerSize);
		}

		/// <summary>
		/// File header counterpart, producing one block of GetLoggerRecordingDataHeaderSize bytes
		/// that CopyByteArrayIntoLoggerFileDataHeader can read back.
		/// </summary>
		public static int  CopyLoggerFileDataHeaderIntoByteArray(GCRLoggerFileDataHeaderStruct  header, out byte[]  byteArray)
		{
			int headerSize = Marshal.SizeOf(typeof(GCRLoggerFileDataHeaderStruct));
			byteArray = new byte[headerSize];

			GCHandle  h = GCHandle.Alloc(byteArray, GCHandleType.Pinned);
			Marshal.StructureToPtr(header, h.AddrOfPinnedObject(), false);
			h.Free();
			
			return (headerSize);
		}
	}
}
