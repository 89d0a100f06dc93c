/*
 * Keeps alarm records in AlarmStore.bin under a database folder. Each record is a fixed 150-byte
 * struct that is marshalled to and from bytes and stored through the base record store as record
 * type 0. Write methods fill a struct from their parameters, pack the location string into the 64
 * identity bytes, convert the struct to bytes and pass it to CreateUpdateRecord. Read methods walk
 * records with ReadFirstRecord and ReadNextRecord, decode only type-0 records and filter them by
 * alarm-type family; the Next readers continue from the read position kept by the base store, so a
 * First call must come before them and every reader shares that position. AcknowledgeAlarm and
 * SetAlarmClosedLoop patch single status bytes in place by offset, and FileUpdated lets callers
 * poll the file's last-write time for changes.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using GeneralUtils;

namespace RecordStore
{
	/// <summary>
	/// Relies on the base class for fileName, record reading and writing, and file open and close;
	/// this class adds only the alarm record layout, its encoding and the type filters.
	/// </summary>
	public class AlarmStore : RecordTypeStore
	{
		/// <summary>
		/// FILETIME value of the file's last write, taken at construction or at the latest
		/// FileUpdated call that saw a change; -1 stands for a missing file.
		/// </summary>
		private long lastUpdateTimeUTC;
		
		/// <summary>
		/// Values are stored in the ushort alarmType field. Each logger clear code is its raise
		/// code plus 32768 (0x8000), e.g. loggerInBand 2 becomes loggerInBandClear 32770, and data
		/// codes sit in 128–132. A new member must also be added to IsDataAlarm or IsLoggerAlarm,
		/// or the filtered readers will skip it.
		/// </summary>
		public enum alarmTypes
		{
			loggerLowLevel =0,
			loggerHighLevel = 1,
			loggerInBand = 2,
			loggerOutOfBand = 3,
			loggerMaxDailyDemand = 4,
			loggerLowLevelClear = 32768,
			loggerHighLevelClear = 32769,
			loggerInBandClear = 32770,
			loggerOutOfBandClear = 32771,
			loggerMaxDailyDemandClear = 32772,
			dataLowLowLevel = 128,
			dataLowLevel = 129,
			dataHighLevel = 130,
			dataHighHighLevel = 131,
			dataTransientEvent =132
		}

	/// <summary>
	/// The explicit offsets fix the on-disk layout at 150 bytes. Marshal.SizeOf returns this size,
	/// and the byte patches in AcknowledgeAlarm and SetAlarmClosedLoop depend on it, so moving or
	/// resizing fields changes how existing files are read.
	/// </summary>
	[StructLayout(LayoutKind.Explicit,Size =150)]
		public struct AlarmRecordTypeStruct
		{
			/// <summary>
			/// The 64 loggerID bytes hold the location string, one byte per char and zero-padded;
			/// SetAlarmIdentityString fills them and GetAlarmIdentityString reads them.
			/// </summary>
			[FieldOffset(0)]   public byte loggerID0;
			[FieldOffset(1)]   public byte loggerID1;
			[FieldOffset(2)]   public byte loggerID2;
			[FieldOffset(3)]   public byte loggerID3;
			[FieldOffset(4)]   public byte loggerID4;
			[FieldOffset(5)]   public byte loggerID5;
			[FieldOffset(6)]   public byte loggerID6;
			[FieldOffset(7)]   public byte loggerID7;
			[FieldOffset(8)]   public byte loggerID8;
			[FieldOffset(9)]   public byte loggerID9;
			[FieldOffset(10)]   public byte loggerID10;
			[FieldOffset(11)]   public byte loggerID11;
			[FieldOffset(12)]   public byte loggerID12;
			[FieldOffset(13)]   public byte loggerID13;
			[FieldOffset(14)]   public byte loggerID14;
			[FieldOffset(15)]   public byte loggerID15;
			[FieldOffset(16)]   public byte loggerID16;
			[FieldOffset(17)]   public byte loggerID17;
			[FieldOffset(18)]   public byte loggerID18;
			[FieldOffset(19)]   public byte loggerID19;
			[FieldOffset(20)]   public byte loggerID20;
			[FieldOffset(21)]   public byte loggerID21;
			[FieldOffset(22)]   public byte loggerID22;
			[FieldOffset(23)]   public byte loggerID23;
			[FieldOffset(24)]   public byte loggerID24;
			[FieldOffset(25)]   public byte loggerID25;
			[FieldOffset(26)]   public byte loggerID26;
			[FieldOffset(27)]   public byte loggerID27;
			[FieldOffset(28)]   public byte loggerID28;
			[FieldOffset(29)]   public byte loggerID29;
			[FieldOffset(30)]   public byte loggerID30;
			[FieldOffset(31)]   public byte loggerID31;
			[FieldOffset(32)]   public byte loggerID32;
			[FieldOffset(33)]   public byte loggerID33;
			[FieldOffset(34)]   public byte loggerID34;
			[FieldOffset(35)]   public byte loggerID35;
			[FieldOffset(36)]   public byte loggerID36;
			[FieldOffset(37)]   public byte loggerID37;
			[FieldOffset(38)]   public byte loggerID38;
			[FieldOffset(39)]   public byte loggerID39;
			[FieldOffset(40)]   public byte loggerID40;
			[FieldOffset(41)]   public byte loggerID41;
			[FieldOffset(42)]   public byte loggerID42;
			[FieldOffset(43)]   public byte loggerID43;
			[FieldOffset(44)]   public byte loggerID44;
			[FieldOffset(45)]   public byte loggerID45;
			[FieldOffset(46)]   public byte loggerID46;
			[FieldOffset(47)]   public byte loggerID47;
			[FieldOffset(48)]   public byte loggerID48;
			[FieldOffset(49)]   public byte loggerID49;
			[FieldOffset(50)]   public byte loggerID50;
			[FieldOffset(51)]   public byte loggerID51;
			[FieldOffset(52)]   public byte loggerID52;
			[FieldOffset(53)]   public byte loggerID53;
			[FieldOffset(54)]   public byte loggerID54;
			[FieldOffset(55)]   public byte loggerID55;
			[FieldOffset(56)]   public byte loggerID56;
			[FieldOffset(57)]   public byte loggerID57;
			[FieldOffset(58)]   public byte loggerID58;
			[FieldOffset(59)]   public byte loggerID59;
			[FieldOffset(60)]   public byte loggerID60;
			[FieldOffset(61)]   public byte loggerID61;
			[FieldOffset(62)]   public byte loggerID62;
			[FieldOffset(63)]   public byte loggerID63;
			[FieldOffset(64)]   public byte fileNumber;
			[FieldOffset(65)]   public byte channelNumber;
			/// <summary>
			/// Holds an alarmTypes value; a ushort is needed so the clear codes at 32768 and above
			/// fit.
			/// </summary>
			[FieldOffset(66)]   public ushort alarmType;
			/// <summary>
			/// Three 8-byte tick values sit at offsets 68, 76 and 84. Logger alarms leave start and
			/// end at 0 and put the converted reading time in valueTimeTicks.
			/// </summary>
			[FieldOffset(68)]   public Int64 dataAlarmStartTimeTicks;
			[FieldOffset(76)]   public Int64 dataAlarmEndTimeTicks;
			[FieldOffset(84)]   public Int64 valueTimeTicks;
			[FieldOffset(92)]   public float value;
			[FieldOffset(96)]   public int sensorTypeCode;
			[FieldOffset(100)]  public float lowAlarmLevel;
			[FieldOffset(104)]  public float highAlarmLevel;
			[FieldOffset(108)]  public float hysteresis;
			[FieldOffset(109)]  public byte alarmConditionNo;
			/// <summary>
			/// Offset 146 is record size 150 minus 4, the byte that SetAlarmClosedLoop sets to 1.
			/// </summary>
			[FieldOffset(146)] public byte closedLoopActioned;
			[FieldOffset(147)] public byte csq;
			[FieldOffset(148)] public byte batTenths;
			/// <summary>
			/// Offset 149 is record size 150 minus 1, the byte that AcknowledgeAlarm sets to 1 and
			/// that CompareRecordData leaves out.
			/// </summary>
			[FieldOffset(149)] public byte alarmStatus;
			
			
		}
		/// <summary>
		/// The file name is the folder joined with a backslash, so databasePath should not end in
		/// one. The write time is captured at construction so that the first FileUpdated call
		/// reports only changes made after that point.
		/// </summary>
		public AlarmStore(string databasePath)
			: base(databasePath + "\\" + "AlarmStore.bin")
		{
		    lastUpdateTimeUTC = GetFileUpdateTime();
		}
		
		/// <summary>
		/// Returns -1 when the file does not exist. FileUpdated only compares the value for
		/// equality, so its time base does not matter.
		/// </summary>
		private long GetFileUpdateTime()
		{
		    long updateTime = -1;
		    if(File.Exists(this.fileName))
		    {
		        updateTime = File.GetLastWriteTime(this.fileName).ToFileTimeUtc();
		    }
		    return updateTime;
		    
		}
		
		/// <summary>
		/// Reports each change once: on a different time it stores the new time, so a second call
		/// with no further write returns false. Deleting the file also counts as a change, because
		/// the time then becomes -1.
		/// </summary>
		public bool FileUpdated()
		{
		    bool updated = false;
		    long updateTime = GetFileUpdateTime();
		    if(updateTime != lastUpdateTimeUTC)
		    {
		        lastUpdateTimeUTC = updateTime;
		        updated = true;
		    }
		    return updated;
		}

		/// <summary>
		/// Static, so a record can be decoded without an instance.
		/// </summary>
		public static string GetAlarmIdentityString(ref AlarmStore.AlarmRecordTypeStruct alarm)
		{
			string identity="";

			// Each byte becomes the char with the same code, in the range 0–255.
			identity += ((char)alarm.loggerID0).ToString();
			identity += ((char)alarm.loggerID1).ToString();
			identity += ((char)alarm.loggerID2).ToString();
			identity += ((char)alarm.loggerID3).ToString();
			identity += ((char)alarm.loggerID4).ToString();
			identity += ((char)alarm.loggerID5).ToString();
			identity += ((char)alarm.loggerID6).ToString();
			identity += ((char)alarm.loggerID7).ToString();
			identity += ((char)alarm.loggerID8).ToString();
			identity += ((char)alarm.loggerID9).ToString();
			identity += ((char)alarm.loggerID10).ToString();
			identity += ((char)alarm.loggerID11).ToString();
			identity += ((char)alarm.loggerID12).ToString();
			identity += ((char)alarm.loggerID13).ToString();
			identity += ((char)alarm.loggerID14).ToString();
			identity += ((char)alarm.loggerID15).ToString();
			identity += ((char)alarm.loggerID16).ToString();
			identity += ((char)alarm.loggerID17).ToString();
			identity += ((char)alarm.loggerID18).ToString();
			identity += ((char)alarm.loggerID19).ToString();
			identity += ((char)alarm.loggerID20).ToString();
			identity += ((char)alarm.loggerID21).ToString();
			identity += ((char)alarm.loggerID22).ToString();
			identity += ((char)alarm.loggerID23).ToString();
			identity += ((char)alarm.loggerID24).ToString();
			identity += ((char)alarm.loggerID25).ToString();
			identity += ((char)alarm.loggerID26).ToString();
			identity += ((char)alarm.loggerID27).ToString();
			identity += ((char)alarm.loggerID28).ToString();
			identity += ((char)alarm.loggerID29).ToString();
			identity += ((char)alarm.loggerID30).ToString();
			identity += ((char)alarm.loggerID31).ToString();
			identity += ((char)alarm.loggerID32).ToString();
			identity += ((char)alarm.loggerID33).ToString();
			identity += ((char)alarm.loggerID34).ToString();
			identity += ((char)alarm.loggerID35).ToString();
			identity += ((char)alarm.loggerID36).ToString();
			identity += ((char)alarm.loggerID37).ToString();
			identity += ((char)alarm.loggerID38).ToString();
			identity += ((char)alarm.loggerID39).ToString();
			identity += ((char)alarm.loggerID40).ToString();
			identity += ((char)alarm.loggerID41).ToString();
			identity += ((char)alarm.loggerID42).ToString();
			identity += ((char)alarm.loggerID43).ToString();
			identity += ((char)alarm.loggerID44).ToString();
			identity += ((char)alarm.loggerID45).ToString();
			identity += ((char)alarm.loggerID46).ToString();
			identity += ((char)alarm.loggerID47).ToString();
			identity += ((char)alarm.loggerID48).ToString();
			identity += ((char)alarm.loggerID49).ToString();
			identity += ((char)alarm.loggerID50).ToString();
			identity += ((char)alarm.loggerID51).ToString();
			identity += ((char)alarm.loggerID52).ToString();
			identity += ((char)alarm.loggerID53).ToString();
			identity += ((char)alarm.loggerID54).ToString();
			identity += ((char)alarm.loggerID55).ToString();
			identity += ((char)alarm.loggerID56).ToString();
			identity += ((char)alarm.loggerID57).ToString();
			identity += ((char)alarm.loggerID58).ToString();
			identity += ((char)alarm.loggerID59).ToString();
			identity += ((char)alarm.loggerID60).ToString();
			identity += ((char)alarm.loggerID61).ToString();
			identity += ((char)alarm.loggerID62).ToString();
			identity += ((char)alarm.loggerID63).ToString();
			// Removes every zero char, not only trailing ones; for example, bytes 'A','B',0,'C'
			// followed by zeros give "ABC".
			string trimmedIdentity = "";
			for (int i=0; i< identity.Length;i++)
			{
				if(identity[i]>0)
				{
					trimmedIdentity += identity[i];
				}
			}
			return (trimmedIdentity);
		}

		/// <summary>
		/// Writes at most 64 chars: longer strings are cut at 64 and shorter ones are zero-padded.
		/// A name reads back unchanged through GetAlarmIdentityString only if it has no more than
		/// 64 chars, none of them zero or above 255.
		/// </summary>
		public void SetAlarmIdentityString(string identity, ref AlarmStore.AlarmRecordTypeStruct alarm)
		{
			Byte[] identityBytes = new Byte[64];
			for (int i=0; i<64;i++)
			{
				identityBytes[i] = 0;
				if(i<identity.Length)
				{
					// In an unchecked context the cast keeps only the low 8 bits of each char.
					identityBytes[i] = (Byte)identity[i];
				}
			}

			alarm.loggerID0 = identityBytes[0];
			alarm.loggerID1 = identityBytes[1];
			alarm.loggerID2 = identityBytes[2];
			alarm.loggerID3 = identityBytes[3];
			alarm.loggerID4 = identityBytes[4];
			alarm.loggerID5 = identityBytes[5];
			alarm.loggerID6 = identityBytes[6];
			alarm.loggerID7 = identityBytes[7];
			alarm.loggerID8 = identityBytes[8];
			alarm.loggerID9 = identityBytes[9];

			alarm.loggerID10 = identityBytes[10];
			alarm.loggerID11 = identityBytes[11];
			alarm.loggerID12 = identityBytes[12];
			alarm.loggerID13 = identityBytes[13];
			alarm.loggerID14 = identityBytes[14];
			alarm.loggerID15 = identityBytes[15];
			alarm.loggerID16 = identityBytes[16];
			alarm.loggerID17 = identityBytes[17];
			alarm.loggerID18 = identityBytes[18];
			alarm.loggerID19 = identityBytes[19];

			alarm.loggerID20 = identityBytes[20];
			alarm.loggerID21 = identityBytes[21];
			alarm.loggerID22 = identityBytes[22];
			alarm.loggerID23 = identityBytes[23];
			alarm.loggerID24 = identityBytes[24];
			alarm.loggerID25 = identityBytes[25];
			alarm.loggerID26 = identityBytes[26];
			alarm.loggerID27 = identityBytes[27];
			alarm.loggerID28 = identityBytes[28];
			alarm.loggerID29 = identityBytes[29];

			alarm.loggerID30 = identityBytes[30];
			alarm.loggerID31 = identityBytes[31];
			alarm.loggerID32 = identityBytes[32];
			alarm.loggerID33 = identityBytes[33];
			alarm.loggerID34 = identityBytes[34];
			alarm.loggerID35 = identityBytes[35];
			alarm.loggerID36 = identityBytes[36];
			alarm.loggerID37 = identityBytes[37];
			alarm.loggerID38 = identityBytes[38];
			alarm.loggerID39 = identityBytes[39];

			alarm.loggerID40 = identityBytes[40];
			alarm.loggerID41 = identityBytes[41];
			alarm.loggerID42 = identityBytes[42];
			alarm.loggerID43 = identityBytes[43];
			alarm.loggerID44 = identityBytes[44];
			alarm.loggerID45 = identityBytes[45];
			alarm.loggerID46 = identityBytes[46];
			alarm.loggerID47 = identityBytes[47];
			alarm.loggerID48 = identityBytes[48];
			alarm.loggerID49 = identityBytes[49];

			alarm.loggerID50 = identityBytes[50];
			alarm.loggerID51 = identityBytes[51];
			alarm.loggerID52 = identityBytes[52];
			alarm.loggerID53 = identityBytes[53];
			alarm.loggerID54 = identityBytes[54];
			alarm.loggerID55 = identityBytes[55];
			alarm.loggerID56 = identityBytes[56];
			alarm.loggerID57 = identityBytes[57];
			alarm.loggerID58 = identityBytes[58];
			alarm.loggerID59 = identityBytes[59];
			
			alarm.loggerID60 = identityBytes[60];
			alarm.loggerID61 = identityBytes[61];
			alarm.loggerID62 = identityBytes[62];
			alarm.loggerID63 = identityBytes[63];
		}


		/// <summary>
		/// Serializes into a new array of Marshal.SizeOf bytes (150) and returns that length.
		/// </summary>
		public static int CopyAlarmRecordStructIntoByteArray(ref AlarmStore.AlarmRecordTypeStruct alarm, out Byte[] byteArray)
		{
			int size = Marshal.SizeOf(typeof(AlarmStore.AlarmRecordTypeStruct));
			byteArray = new byte[size];
			// Pinning keeps the array from moving while StructureToPtr writes through its address,
			// and the handle is freed right after. The struct has only value fields, so fDeleteOld
			// has nothing to release.
			GCHandle handle = GCHandle.Alloc(byteArray,GCHandleType.Pinned);
			Marshal.StructureToPtr(alarm,handle.AddrOfPinnedObject(),false);
			handle.Free();
			return(size);
			
		}
		
		/// <summary>
		/// If the array is shorter than 150 bytes, alarm stays all zero, and its alarmType 0 reads
		/// as loggerLowLevel. Longer arrays are decoded from their first 150 bytes only.
		/// </summary>
		public void CopyByteArrayIntoAlarmRecordStruct(Byte[] byteArray, out AlarmStore.AlarmRecordTypeStruct alarm)
		{
			int size = Marshal.SizeOf(typeof(AlarmStore.AlarmRecordTypeStruct));
			alarm = new AlarmStore.AlarmRecordTypeStruct();
			if(byteArray.Length >= size)
			{
				GCHandle handle = GCHandle.Alloc(byteArray,GCHandleType.Pinned);
			
				alarm = (AlarmStore.AlarmRecordTypeStruct)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(AlarmStore.AlarmRecordTypeStruct));
				handle.Free();
			}
		}
		
		public bool WriteLoggerLevelAlarm(string location, byte fileNumber, byte channelNumber, byte sensorType, alarmTypes alarmType, Int64 valueTimeUTC, float value, float lowLevel, float highLevel, float hysteresis, byte csq, byte batTenths, byte alarmConditionNo)
		{
			Int64 valueTimeTicks;

			// ToFileTimeUtc of this earlier reference is 0, so timeOffset equals the FILETIME of
			// the later reference: 145,731 days, or 125,911,584,000,000,000 hundred-nanosecond
			// units.
			DateTime offsetBaseDateTime = new DateTime(1601, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			DateTime referenceDateTime = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			Int64 timeOffset = referenceDateTime.ToFileTimeUtc() - offsetBaseDateTime.ToFileTimeUtc();
			// valueTimeUTC is scaled by tickSecond and then shifted by timeOffset, so it counts
			// from the later reference and the result counts from the earlier one. For example,
			// valueTimeUTC 0 gives exactly timeOffset.
			valueTimeTicks = valueTimeUTC*timeConvert.TimeCoversions.tickSecond;  //Convert to file time
			valueTimeTicks += timeOffset;       //Convert to Time ovject instance start time reference (epoch)

			// Start and end ticks are passed as 0, because a logger alarm carries only its reading
			// time.
			return(WriteDataLevelAlarm(location, fileNumber, channelNumber, sensorType, alarmType, 0, 0, valueTimeTicks, value, lowLevel, highLevel, hysteresis, csq, batTenths, alarmConditionNo)); 

		}

		
		/// <summary>
		/// Fields not set here stay zero from the new struct, including closedLoopActioned and
		/// alarmStatus, so a new record has neither byte that the two patch methods set. The bool
		/// returned is whatever CreateUpdateRecord returns.
		/// </summary>
		public bool WriteDataLevelAlarm(string location, byte fileNumber, byte channelNumber, byte sensorType, alarmTypes alarmType, Int64 startTimeTicks, Int64 endTimeTicks, Int64 valueTimeTicks, float value, float lowLevel, float highLevel, float hysteresis, byte csq, byte batTenths, byte alarmConditionNo)
		{
			
			AlarmStore.AlarmRecordTypeStruct dataLevelAlarm = new AlarmStore.AlarmRecordTypeStruct();
			dataLevelAlarm.alarmType = (ushort) alarmType;
			SetAlarmIdentityString(location, ref dataLevelAlarm);
			dataLevelAlarm.fileNumber = fileNumber;
			dataLevelAlarm.channelNumber = channelNumber;
			dataLevelAlarm.sensorTypeCode = sensorType;
			dataLevelAlarm.dataAlarmStartTimeTicks = startTimeTicks;
			dataLevelAlarm.dataAlarmEndTimeTicks = endTimeTicks;
			dataLevelAlarm.valueTimeTicks = valueTimeTicks;
			dataLevelAlarm.value = value;
			dataLevelAlarm.lowAlarmLevel = lowLevel;
			dataLevelAlarm.highAlarmLevel = highLevel;
			dataLevelAlarm.hysteresis = hysteresis;
			dataLevelAlarm.csq = csq;
			dataLevelAlarm.batTenths = batTenths;
			dataLevelAlarm.alarmConditionNo = alarmConditionNo;
			return (WriteAlarmItem(ref dataLevelAlarm));

		}

		/// <summary>
		/// Start and end are both set to startTimeTicks, marking a single instant. The level fields
		/// and the sensor code stay zero, and the result of WriteAlarmItem is not returned.
		/// </summary>
		public void WriteDataTransientEventAlarm(string location, Int64 startTimeTicks)
		{
			AlarmStore.AlarmRecordTypeStruct dataLevelAlarm = new AlarmStore.AlarmRecordTypeStruct();
			dataLevelAlarm.alarmType = (ushort) alarmTypes.dataTransientEvent;
			SetAlarmIdentityString(location, ref dataLevelAlarm);
			dataLevelAlarm.fileNumber = 0;
			dataLevelAlarm.channelNumber = 0;
			dataLevelAlarm.dataAlarmStartTimeTicks = startTimeTicks;
			dataLevelAlarm.dataAlarmEndTimeTicks = startTimeTicks;
			dataLevelAlarm.valueTimeTicks = 0;
			dataLevelAlarm.value = 0;
			WriteAlarmItem(ref dataLevelAlarm);

		}

		/// <summary>
		/// Compares indexes 0 to Length − 2, so the last byte is ignored. For 150-byte records that
		/// is alarmStatus, and two records that differ only there compare equal. recordData must be
		/// at least blockData.Length − 1 long, and a blockData of 0 or 1 bytes gives true without
		/// any comparison.
		/// </summary>
		public override bool CompareRecordData(byte[] blockData, byte[] recordData)
		{
			bool same = true;
			for(int i=0;((i<blockData.Length-1)&&same);i++)
			{
				if(blockData[i]!=recordData[i]){
					same=false;
				}
			}
			return(same);
		}
		
		/// <summary>
		/// Record type 0 is the only type that ReadFirstAlarmRecord and ReadNextAlarmRecord decode.
		/// </summary>
		private bool WriteAlarmItem(ref AlarmStore.AlarmRecordTypeStruct levelAlarm)
		{
			byte[] byteArray;
			CopyAlarmRecordStructIntoByteArray(ref levelAlarm, out byteArray);
			return(CreateUpdateRecord(0,byteArray));

		}


		/// <summary>
		/// Reads forward until it finds a data-type alarm or gets a negative position. When the
		/// position is negative, the returned alarm is whatever the last read left, which is zeroed
		/// at the end.
		/// </summary>
		public Int64 ReadFirstDataAlarmRecord(out AlarmRecordTypeStruct alarm)
		{
			Int64 position;
			bool isDataAlarm;
			
			position = ReadFirstAlarmRecord(out alarm);

			isDataAlarm = IsDataAlarm(ref alarm);
			
			while((position >= 0)
			      && !isDataAlarm)
			{
				position = ReadNextAlarmRecord(out alarm);
				isDataAlarm = IsDataAlarm(ref alarm);
			}
			
			return(position);
		}
		
		/// <summary>
		/// Starts after the base store's current read position, so a First read must have set that
		/// position. Any other reader called in between moves the same position.
		/// </summary>
		public Int64 ReadNextDataAlarmRecord(out AlarmRecordTypeStruct alarm)
		{
			Int64 position;
			bool isDataAlarm;
			position = ReadNextAlarmRecord(out alarm);
			
			isDataAlarm = IsDataAlarm(ref alarm);
			
			while((position >= 0)
			      && !isDataAlarm)
			{
				position = ReadNextAlarmRecord(out alarm);
				isDataAlarm = IsDataAlarm(ref alarm);
			}

			return(position);
		}

		/// <summary>
		/// A record that is not type 0, or one too short to decode, comes back zeroed with
		/// alarmType 0 (loggerLowLevel), so this filter accepts it as a logger alarm, while the
		/// data filter skips it.
		/// </summary>
		public Int64 ReadFirstLoggerAlarmRecord(out AlarmRecordTypeStruct alarm)
		{
			Int64 position;
			bool isAlarm;
			
			position = ReadFirstAlarmRecord(out alarm);

			isAlarm = IsLoggerAlarm(ref alarm);
			
			while((position >= 0)
			      && !isAlarm)
			{
				position = ReadNextAlarmRecord(out alarm);
				isAlarm = IsLoggerAlarm(ref alarm);
			}
			
			return(position);
		}
		
		/// <summary>
		/// Works like ReadNextDataAlarmRecord but uses IsLoggerAlarm as the filter.
		/// </summary>
		public Int64 ReadNextLoggerAlarmRecord(out AlarmRecordTypeStruct alarm)
		{
			Int64 position;
			bool isAlarm;
			position = ReadNextAlarmRecord(out alarm);
			
			isAlarm = IsLoggerAlarm(ref alarm);

			while((position >= 0)
			      && !isAlarm)
			{
				position = ReadNextAlarmRecord(out alarm);
				isAlarm = IsLoggerAlarm(ref alarm);
			}
			return(position);
		}

		
		/// <summary>
		/// True only for codes 128–132.
		/// </summary>
		private bool IsDataAlarm(ref AlarmStore.AlarmRecordTypeStruct alarm)
		{
			alarmTypes alc = (alarmTypes) alarm.alarmType;
			bool result;

			switch(alc)
			{
				case alarmTypes.dataLowLowLevel:
				case alarmTypes.dataLowLevel:
				case alarmTypes.dataHighLevel:
				case alarmTypes.dataHighHighLevel:
				case alarmTypes.dataTransientEvent:
					result = true;
					break;
				default:
					result = false;
					break;
			}
			return result;
		}

		/// <summary>
		/// True for 0–4 and 32768–32772. Any other value, including codes not in the enum, counts
		/// as neither a logger nor a data alarm.
		/// </summary>
		private bool IsLoggerAlarm(ref AlarmStore.AlarmRecordTypeStruct alarm)
		{
			AlarmStore.alarmTypes alc = (AlarmStore.alarmTypes) alarm.alarmType;
			bool result;
			
			switch(alc)
			{
				case AlarmStore.alarmTypes.loggerLowLevel:
				case AlarmStore.alarmTypes.loggerHighLevel:
				case AlarmStore.alarmTypes.loggerInBand:
				case AlarmStore.alarmTypes.loggerOutOfBand:
				case AlarmStore.alarmTypes.loggerMaxDailyDemand:
				case AlarmStore.alarmTypes.loggerLowLevelClear:
				case AlarmStore.alarmTypes.loggerHighLevelClear:
				case AlarmStore.alarmTypes.loggerInBandClear:
				case AlarmStore.alarmTypes.loggerOutOfBandClear:
				case AlarmStore.alarmTypes.loggerMaxDailyDemandClear:
					result = true;
					break;
				default:
					result = false;
					break;
			}
			return result;
		}
		
		/// <summary>
		/// Returns the base store's position, where a negative value ends iteration. The alarm is
		/// zeroed first, so the out value is defined even when no type-0 record is read.
		/// </summary>
		public Int64 ReadFirstAlarmRecord(out AlarmRecordTypeStruct alarm)
		{
			Int64 position;
			ushort recordType = 0;
			Byte[] byteArray;

			alarm = new AlarmRecordTypeStruct();;	

			position = ReadFirstRecord(out recordType, out byteArray);
			if((position >= 0)
			   &&(recordType == 0))
			{
				CopyByteArrayIntoAlarmRecordStruct(byteArray, out alarm);
			}
			return(position);
		}
		
		/// <summary>
		/// ReadNextRecord takes no position, so it continues from state kept in the base store
		/// after the last First or Next read.
		/// </summary>
		public Int64 ReadNextAlarmRecord(out AlarmRecordTypeStruct alarm)
		{
			Int64 position;
			ushort recordType=0;
			Byte[] byteArray;
			alarm = new AlarmRecordTypeStruct();;	
			position = ReadNextRecord(out recordType, out byteArray);
			if((position >= 0)
			   &&(recordType == 0))
			{
				CopyByteArrayIntoAlarmRecordStruct(byteArray, out alarm);
			}
			return(position);
		}

		/// <summary>
		/// Sets one byte to 1 in place, at recordPosition + 150 − 1, which is alarmStatus at offset
		/// 149 of the record; the rest of the record is not rewritten. CloseFile runs even when
		/// OpenExistingFileWrite returns false.
		/// </summary>
		public bool AcknowledgeAlarm(Int64 recordPosition)
		{
			bool result = true;
			int recordSize;
			Byte[] buff = new Byte[1];
			recordSize  = Marshal.SizeOf(typeof(AlarmStore.AlarmRecordTypeStruct));

			buff[0] = 1;

			if(OpenExistingFileWrite())
			{
				UpdateRecord(recordPosition+recordSize-1,buff);
			}

			CloseFile();
			
			return(result);
		}

		/// <summary>
		/// Makes the same in-place patch at recordPosition + 150 − 4, which is the
		/// closedLoopActioned byte at offset 146.
		/// </summary>
		public bool SetAlarmClosedLoop(Int64 recordPosition)
		{
			bool result = true;
			int recordSize;
			Byte[] buff = new Byte[1];
			recordSize  = Marshal.SizeOf(typeof(AlarmStore.AlarmRecordTypeStruct));

			buff[0] = 1;

			if(OpenExistingFileWrite())
			{
				UpdateRecord(recordPosition+recordSize-4,buff);
			}

			CloseFile();
			
			return(result);
		}
	}
}
