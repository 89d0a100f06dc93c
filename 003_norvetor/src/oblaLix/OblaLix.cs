/*
 * Holds one record of eight alarm settings and reads and writes its fields through index-based
 * accessors. It converts the record to and from raw bytes with the interop marshaller. Per alarm
 * there is a packed enable/file word, a packed persistence/priority word, three float levels, and
 * two SMS recipients, each with a 16-bit enable/minutes word and a 20-byte number field. Switch
 * statements map alarm index 0 to 7, and recipient index 0 to 1, onto the struct's numbered
 * fields, and unmatched indices read as zero or write nothing. Two Create methods pack one alarm
 * into a command array with a four-byte header. If InitialiseUploadModifyAlarmsHeader has run
 * first, they also copy the packed values into a second instance.
 */
using System;
using standardTypeByteArrayConversions;


namespace oblaLix
{
    /// <summary>
    /// Wraps one pritalix block. Eight alarms (index 0 to 7), each with two SMS recipients
    /// (index 0 and 1), are reached through setters and getters that pack fields into the block's
    /// raw words.
    /// </summary>
    public class OblaLix
    {
        /// <summary>
        /// Null until InitialiseUploadModifyAlarmsHeader runs. While it is null, the two
        /// Create…ByteArray methods only build their command arrays. Once set, it is a second
        /// OblaLix that those methods write into just after packing each alarm. It therefore holds
        /// the values placed into upload commands, on top of whatever record it was seeded with.
        /// </summary>
        public OblaLix uploadModifyAlarmsHeader;

        /// <summary>
        /// The record that every accessor reads and writes. Its marshalled layout fixes the byte
        /// image that CopyAlarmsHeaderIntoByteArray produces and CopyByteArrayIntoAlarmsHeader
        /// reads. The order and types of the fields in OblaLixStruct therefore decide where each
        /// value sits in the raw block.
        /// </summary>
        public OblaLixStruct alarmsHeader;

        /// <summary>
        /// Builds a record with every field zero by marshalling an all-zero buffer of the struct's
        /// size, then marks all sixteen SMS slots as disabled. Afterwards each SMS word reads
        /// 0x8000, so GetAlarmSendSMSEnabled is false and GetAlarmSMSPersistenceTimeMinutes is 0
        /// for every alarm and recipient. The enable/file words, persistence/priority words, levels
        /// and number bytes all read as zero.
        /// </summary>
        public OblaLix()
        {
            // Gives the field a value before any method touches it. A few steps later it is
            // replaced by the record marshalled from the zero buffer.
            this.alarmsHeader = new OblaLixStruct();

            // Starts with no mirror, so constructing an OblaLix never builds a nested one. Only
            // InitialiseUploadModifyAlarmsHeader creates it, which keeps construction from
            // recursing.
            this.uploadModifyAlarmsHeader = null;

            // Sized from the marshalled layout, so the buffer always passes the length check in
            // CopyByteArrayIntoAlarmsHeader and covers every field.
            byte[] alarmsHeaderDataArray = new byte[GetAlarmsHeaderSize()];

            // Every byte ends as zero, so each numeric field, flag bit and number byte in the
            // record starts at zero after marshalling.
            for (int i = 0; i < alarmsHeaderDataArray.Length; i++)
            {
                alarmsHeaderDataArray[i] = 0;
            }

            // Marshalling the zero buffer sets every field from its bytes, including fields in
            // OblaLixStruct that the accessors in this class never reach.
            this.CopyByteArrayIntoAlarmsHeader(alarmsHeaderDataArray);

            // Disabling sets bit 15 of each SMS enable/time word for alarm indices 0 to 7, one
            // call for each recipient.
            for (int i = 0; i < 8; i++)
            {
                // Starting from zero, each call reads a 0 word, sets bit 15 and writes 0x8000
                // back. The minutes part stays 0 for both recipients.
                this.SetAlarmSendSMSEnabled(i, 0, false);
                this.SetAlarmSendSMSEnabled(i, 1, false);
            }
        }

        /// <summary>
        /// Replaces the whole record in one assignment, with no checks, so every accessor
        /// afterwards works on the given header. InitialiseUploadModifyAlarmsHeader uses it to seed
        /// the mirror from the current record. That replaces the zeroed, SMS-disabled record the
        /// mirror's constructor set up.
        /// </summary>
        public void SetAlarmsHeader(OblaLixStruct header)
        {
            this.alarmsHeader = header;
        }

        /// <summary>
        /// Returns the constant 512, which does not depend on OblaLixStruct. GetAlarmsHeaderSize
        /// instead measures the struct's marshalled layout.
        /// </summary>
        public static int GetAlarmsHeaderSizeV1()
        {
            return 512;
        }

        /// <summary>
        /// The size follows the marshalled layout of OblaLixStruct. Changing any field in
        /// the struct changes this size and every offset in the raw block.
        /// </summary>
        public static int GetAlarmsHeaderSize()
        {
            // Marshal.SizeOf measures the unmanaged layout, including any padding from the
            // struct's layout settings, not the managed object size.
            return System.Runtime.InteropServices.Marshal.SizeOf(typeof(OblaLixStruct));
        }

        /// <summary>
        /// Loads the record from raw bytes. An array shorter than the marshalled size is ignored
        /// without any error, and the current record stays as it was. A longer array is accepted,
        /// and only its first GetAlarmsHeaderSize bytes are read. A null array throws when its
        /// Length is read.
        /// </summary>
        public void CopyByteArrayIntoAlarmsHeader(byte[] data)
        {
            if (data.Length >= GetAlarmsHeaderSize())
            {
                // Pinning stops the garbage collector from moving the array while the marshaller
                // reads from its raw address. The address is only valid while the handle is held.
                System.Runtime.InteropServices.GCHandle pinnedData = System.Runtime.InteropServices.GCHandle.Alloc(
                    data,
                    System.Runtime.InteropServices.GCHandleType.Pinned);

                // PtrToStructure builds a record from the pinned bytes and assigns it to
                // alarmsHeader, so all fields change together rather than one by one.
                this.alarmsHeader = (OblaLixStruct)System.Runtime.InteropServices.Marshal.PtrToStructure(
                                                                        pinnedData.AddrOfPinnedObject(),
                                                                        typeof(OblaLixStruct));

                // Releases the pin so the array can be moved or collected again. Each Alloc needs
                // this matching Free.
                pinnedData.Free();
            }
        }

        /// <summary>
        /// Turns a record into bytes: it allocates an array of exactly the marshalled size,
        /// marshals the header into it and returns that size, which equals byteArray.Length.
        /// Because it is static, it works on any header, such as the one held by the mirror. Bytes
        /// produced here can be loaded back through CopyByteArrayIntoAlarmsHeader.
        /// </summary>
        public static int CopyAlarmsHeaderIntoByteArray(OblaLixStruct header, out byte[] byteArray)
        {
            // Same computation as GetAlarmsHeaderSize, so the array always fits exactly what the
            // marshaller writes.
            int headerSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(OblaLixStruct));

            byteArray = new byte[headerSize];

            // Pinned for the same reason as in CopyByteArrayIntoAlarmsHeader: StructureToPtr
            // writes through the raw address.
            System.Runtime.InteropServices.GCHandle pinnedData = System.Runtime.InteropServices.GCHandle.Alloc(
                byteArray,
                System.Runtime.InteropServices.GCHandleType.Pinned);

            // Passing false tells StructureToPtr not to free anything the destination held before.
            // The buffer was just allocated, so there is nothing to free.
            System.Runtime.InteropServices.Marshal.StructureToPtr(header,
                                                                  pinnedData.AddrOfPinnedObject(),
                                                                  false);

            // The pin is released before returning, and the array keeps the marshalled bytes.
            pinnedData.Free();

            return headerSize;
        }

        
        /// <summary>
        /// Fixed at 8, matching the cases 0 to 7 in each per-alarm switch; the count is not read
        /// from the record. Looping from 0 to GetAlarmCount() minus 1 reaches every alarm slot.
        /// </summary>
        public int GetAlarmCount()
        {
            return 8;
        }

        /// <summary>
        /// The alarm type is the low byte of the enable/file word. Example: word 0x8305 gives type
        /// 0x05. An index outside 0 to 7 reads the word as 0 and returns 0.
        /// </summary>
        public byte GetAlarmType(int alarmNumber)
        {
            return (byte)(this.GetAlarmEnableFile(alarmNumber) & 0xFF);
        }

        /// <summary>
        /// Read-modify-write on the enable/file word, so the file number and clear-enable bit
        /// survive. Example: 0x8305 with type 0x07 becomes 0x8307. For an index outside 0 to 7, the
        /// read gives 0 and the write does nothing.
        /// </summary>
        public void SetAlarmtype(int alarmNumber, byte alarmType)
        {
            ushort temp = this.GetAlarmEnableFile(alarmNumber);

            // Keeps the high byte, which holds the file number in bits 8 to 11, bits 12 to 14, and
            // the clear-enable flag in bit 15.
            temp &= 0xFF00;
            temp |= alarmType;

            this.SetAlarmEnableFile(alarmNumber, temp);
        }

        /// <summary>
        /// True when bit 15 of the enable/file word is set. Here a set bit means enabled, the
        /// reverse of the SMS enable flag. Example: 0x8305 gives true and 0x0305 gives false.
        /// </summary>
        public bool GetAlarmClearEnabled(int alarmNumber)
        {
            return (this.GetAlarmEnableFile(alarmNumber) & 0x8000) == 0x8000;
        }

        /// <summary>
        /// Clears bit 15 first and sets it again only when enabled is true. The result depends only
        /// on the argument, never on the old flag, and the lower 15 bits pass through unchanged.
        /// </summary>
        public void SetAlarmClearEnabled(int alarmNumber, bool enabled)
        {
            ushort temp = this.GetAlarmEnableFile(alarmNumber);

            temp &= 0x7FFF;

            if (enabled) temp |= 0x8000;

            this.SetAlarmEnableFile(alarmNumber, temp);
        }

        public ushort GetAlarmFileNumber(int alarmNumber)
        {
            // Shifts bits 8 to 11 down and masks them, giving 0 to 15. Example: 0x8305 shifts to
            // 0x83 and masks to 0x03, so 3. Bits 12 to 14 are not part of the result, and only the
            // raw GetAlarmEnableFile exposes them.
            return (byte)((ushort)((this.GetAlarmEnableFile(alarmNumber) >> 8) & 0x0F));
        }

        /// <summary>
        /// Only the low four bits of fileNumber are stored. Example: fileNumber 18 (0x12) shifts to
        /// 0x1200 and masks to 0x0200, so GetAlarmFileNumber later returns 2. The type byte, bits
        /// 12 to 14 and the clear-enable flag are preserved.
        /// </summary>
        public void SetAlarmFileNumber(int alarmNumber, ushort fileNumber)
        {
            ushort temp = this.GetAlarmEnableFile(alarmNumber);

            // Clears only bits 8 to 11 of the old word, leaving the type byte, bits 12 to 14 and
            // bit 15.
            temp &= 0xF0FF;

            // The shift happens on a ushort, so any bits pushed past bit 15 are lost. The mask
            // then drops bits 12 to 15, which came from fileNumber bits 4 to 7.
            fileNumber <<= 8;
            fileNumber &= 0x0F00;
            temp |= fileNumber;

            this.SetAlarmEnableFile(alarmNumber, temp);
        }

        /// <summary>
        /// Raw access to one alarm's enable/file word, and the source for the type, clear-enable
        /// and file-number getters. Index 0 maps to alarm1EnableFile and so on up to index 7 for
        /// alarm8EnableFile. Any other index returns 0, which makes the bit getters report type 0,
        /// file 0 and clear disabled.
        /// </summary>
        public ushort GetAlarmEnableFile(int alarmNumber)
        {
            ushort alarmEnableFile;

            switch (alarmNumber)
            {
                case 0: alarmEnableFile = this.alarmsHeader.alarm1EnableFile; break;
                case 1: alarmEnableFile = this.alarmsHeader.alarm2EnableFile; break;
                case 2: alarmEnableFile = this.alarmsHeader.alarm3EnableFile; break;
                case 3: alarmEnableFile = this.alarmsHeader.alarm4EnableFile; break;
                case 4: alarmEnableFile = this.alarmsHeader.alarm5EnableFile; break;
                case 5: alarmEnableFile = this.alarmsHeader.alarm6EnableFile; break;
                case 6: alarmEnableFile = this.alarmsHeader.alarm7EnableFile; break;
                case 7: alarmEnableFile = this.alarmsHeader.alarm8EnableFile; break;

                default: alarmEnableFile = 0; break;
            }

            return alarmEnableFile;            
        }

        /// <summary>
        /// Writes the whole word, replacing every packed field at once. An index outside 0 to 7
        /// matches no case, so the call has no effect and raises no error. The bit setters rely on
        /// this after merging their bits, and CreateUploadAlarmsByteArray uses it to copy the
        /// packed word into the mirror.
        /// </summary>
        public void SetAlarmEnableFile(int alarmNumber, ushort alarmEnableFile)
        {
            switch (alarmNumber)
            {
                case 0: this.alarmsHeader.alarm1EnableFile = alarmEnableFile; break;
                case 1: this.alarmsHeader.alarm2EnableFile = alarmEnableFile; break;
                case 2: this.alarmsHeader.alarm3EnableFile = alarmEnableFile; break;
                case 3: this.alarmsHeader.alarm4EnableFile = alarmEnableFile; break;
                case 4: this.alarmsHeader.alarm5EnableFile = alarmEnableFile; break;
                case 5: this.alarmsHeader.alarm6EnableFile = alarmEnableFile; break;
                case 6: this.alarmsHeader.alarm7EnableFile = alarmEnableFile; break;
                case 7: this.alarmsHeader.alarm8EnableFile = alarmEnableFile; break;
            }
        }

        public byte GetAlarmPersistance(int alarmNumber)
        {
            // The persistence value is the low byte of the persistence/priority word, from 0 to
            // 255. Example: word 0x0A1E gives 0x1E, which is 30.
            return (byte)(this.GetAlarmPersistancePriority(alarmNumber) & 0xFF);
        }

        /// <summary>
        /// Replaces the low byte and keeps the priority byte. Example: 0x0A1E with minutes 45
        /// (0x2D) becomes 0x0A2D. The byte parameter limits the stored value to 255.
        /// </summary>
        public void SetAlarmPersistance(int alarmNumber, byte minutes)
        {
            ushort temp = this.GetAlarmPersistancePriority(alarmNumber);

            temp &= 0xFF00;
            temp |= minutes;

            this.SetAlarmPersistancePriority(alarmNumber, temp);
        }

        public byte GetAlarmPriority(int alarmNumber)
        {
            // The priority is the high byte of the same word. Example: 0x0A1E masks to 0x0A00 and
            // shifts to 0x0A, so the priority is 10.
            return (byte)((ushort)(this.GetAlarmPersistancePriority(alarmNumber) & 0xFF00) >> 8);
        }

        /// <summary>
        /// Builds the new high byte first, then merges it with the kept low byte. Example: for word
        /// 0x0A1E with priority 3, temp becomes 0x0300, temp2 becomes 0x001E, and 0x031E is stored.
        /// An index outside 0 to 7 reads 0, and the write is dropped.
        /// </summary>
        public void SetAlarmPriority(int alarmNumber, byte priority)
        {
            ushort temp = (ushort)priority;

            // A byte shifted left by 8 fits exactly in a ushort, so no priority bit is lost.
            temp <<= 8;

            ushort temp2 = this.GetAlarmPersistancePriority(alarmNumber);

            // Keeps only the persistence byte, so the old priority is fully replaced rather than
            // ORed with the new one.
            temp2 &= 0x00FF;

            temp2 |= temp;

            this.SetAlarmPersistancePriority(alarmNumber, temp2);
        }

        /// <summary>
        /// Raw persistence/priority word for one alarm, with index 0 to 7 mapping to the alarm1 to
        /// alarm8 fields. Other indices return 0. The persistence and priority accessors and
        /// CreateUploadAlarmsByteArray all read through here.
        /// </summary>
        public ushort GetAlarmPersistancePriority(int alarmNumber)
        {
            ushort persistancePriority;

            switch (alarmNumber)
            {
                case 0: persistancePriority = this.alarmsHeader.alarm1PersistancePriority; break;
                case 1: persistancePriority = this.alarmsHeader.alarm2PersistancePriority; break;
                case 2: persistancePriority = this.alarmsHeader.alarm3PersistancePriority; break;
                case 3: persistancePriority = this.alarmsHeader.alarm4PersistancePriority; break;
                case 4: persistancePriority = this.alarmsHeader.alarm5PersistancePriority; break;
                case 5: persistancePriority = this.alarmsHeader.alarm6PersistancePriority; break;
                case 6: persistancePriority = this.alarmsHeader.alarm7PersistancePriority; break;
                case 7: persistancePriority = this.alarmsHeader.alarm8PersistancePriority; break;

                default: persistancePriority = 0; break;
            }

            return persistancePriority;            
        }

        /// <summary>
        /// Whole-word write with no check, and an invalid index does nothing. The byte setters call
        /// it after merging a new byte, and the mirror receives the uploaded word through it.
        /// </summary>
        public void SetAlarmPersistancePriority(int alarmNumber, ushort alarmPersistancePriority)
        {
            switch (alarmNumber)
            {
                case 0: this.alarmsHeader.alarm1PersistancePriority = alarmPersistancePriority; break;
                case 1: this.alarmsHeader.alarm2PersistancePriority = alarmPersistancePriority; break;
                case 2: this.alarmsHeader.alarm3PersistancePriority = alarmPersistancePriority; break;
                case 3: this.alarmsHeader.alarm4PersistancePriority = alarmPersistancePriority; break;
                case 4: this.alarmsHeader.alarm5PersistancePriority = alarmPersistancePriority; break;
                case 5: this.alarmsHeader.alarm6PersistancePriority = alarmPersistancePriority; break;
                case 6: this.alarmsHeader.alarm7PersistancePriority = alarmPersistancePriority; break;
                case 7: this.alarmsHeader.alarm8PersistancePriority = alarmPersistancePriority; break;
            }
        }

        /// <summary>
        /// Returns the stored float for that alarm unchanged, with no scaling, unlike
        /// GetAlarmDailyDemand for the high level. An index outside 0 to 7 returns 0.
        /// </summary>
        public float GetAlarmLowLevel(int alarmNumber)
        {
            float lowLevel;

            switch(alarmNumber)
            {
                case 0: lowLevel = this.alarmsHeader.alarm1LowLevel; break;
                case 1: lowLevel = this.alarmsHeader.alarm2LowLevel; break;
                case 2: lowLevel = this.alarmsHeader.alarm3LowLevel; break;
                case 3: lowLevel = this.alarmsHeader.alarm4LowLevel; break;
                case 4: lowLevel = this.alarmsHeader.alarm5LowLevel; break;
                case 5: lowLevel = this.alarmsHeader.alarm6LowLevel; break;
                case 6: lowLevel = this.alarmsHeader.alarm7LowLevel; break;
                case 7: lowLevel = this.alarmsHeader.alarm8LowLevel; break;

                default: lowLevel = 0; break;
            }

            return lowLevel;            
        }

        /// <summary>
        /// Stores the float as given, with no comparison against the high level or hysteresis. An
        /// invalid index is ignored.
        /// </summary>
        public void SetAlarmLowLevel(int alarmNumber, float alarmLowLevel)
        {
            switch(alarmNumber)
            {
                case 0: this.alarmsHeader.alarm1LowLevel = alarmLowLevel; break;
                case 1: this.alarmsHeader.alarm2LowLevel = alarmLowLevel; break;
                case 2: this.alarmsHeader.alarm3LowLevel = alarmLowLevel; break;
                case 3: this.alarmsHeader.alarm4LowLevel = alarmLowLevel; break;
                case 4: this.alarmsHeader.alarm5LowLevel = alarmLowLevel; break;
                case 5: this.alarmsHeader.alarm6LowLevel = alarmLowLevel; break;
                case 6: this.alarmsHeader.alarm7LowLevel = alarmLowLevel; break;
                case 7: this.alarmsHeader.alarm8LowLevel = alarmLowLevel; break;                
            }
        }

        public float GetAlarmDailyDemand(int alarmNumber)
        {
            // Daily demand is not a separate field: it reads the high-level float and divides by
            // 1000. Example: a stored high level of 2500 returns 2.5. Setting a daily demand
            // therefore also changes GetAlarmHighLevel and the high-level bytes in the upload
            // command.
            return this.GetAlarmHighLevel(alarmNumber) / 1000.0f;
        }

        public void SetAlarmDailyDemand(int alarmNumber, float dailyDemandm3)
        {
            // Multiplies by 1000 and stores the product as the high level. Example: 2.5 is stored
            // as 2500. An index outside 0 to 7 stores nothing.
            this.SetAlarmHighLevel(alarmNumber, dailyDemandm3 * 1000.0f);
        }

        /// <summary>
        /// Raw high-level float, which is also the value behind GetAlarmDailyDemand. An index
        /// outside 0 to 7 returns 0.
        /// </summary>
        public float GetAlarmHighLevel(int alarmNumber)
        {
            float highLevel;

            switch(alarmNumber)
            {
                case 0: highLevel = this.alarmsHeader.alarm1HighLevel; break;
                case 1: highLevel = this.alarmsHeader.alarm2HighLevel; break;
                case 2: highLevel = this.alarmsHeader.alarm3HighLevel; break;
                case 3: highLevel = this.alarmsHeader.alarm4HighLevel; break;
                case 4: highLevel = this.alarmsHeader.alarm5HighLevel; break;
                case 5: highLevel = this.alarmsHeader.alarm6HighLevel; break;
                case 6: highLevel = this.alarmsHeader.alarm7HighLevel; break;
                case 7: highLevel = this.alarmsHeader.alarm8HighLevel; break;

                default: highLevel = 0; break;
            }

            return highLevel;            
        }

        /// <summary>
        /// Overwrites the high level for one alarm, and with it the daily demand derived from it.
        /// An index outside 0 to 7 is ignored.
        /// </summary>
        public void SetAlarmHighLevel(int alarmNumber, float alarmHighLevel)
        {
            switch (alarmNumber)
            {
                case 0: this.alarmsHeader.alarm1HighLevel = alarmHighLevel; break;
                case 1: this.alarmsHeader.alarm2HighLevel = alarmHighLevel; break;
                case 2: this.alarmsHeader.alarm3HighLevel = alarmHighLevel; break;
                case 3: this.alarmsHeader.alarm4HighLevel = alarmHighLevel; break;
                case 4: this.alarmsHeader.alarm5HighLevel = alarmHighLevel; break;
                case 5: this.alarmsHeader.alarm6HighLevel = alarmHighLevel; break;
                case 6: this.alarmsHeader.alarm7HighLevel = alarmHighLevel; break;
                case 7: this.alarmsHeader.alarm8HighLevel = alarmHighLevel; break;
            }
        }


        /// <summary>
        /// Raw hysteresis float for one alarm, packed as the last float in the alarm upload
        /// command. An index outside 0 to 7 returns 0.
        /// </summary>
        public float GetAlarmHysteresisLevel(int alarmNumber)
        {
            float hysteresisLevel;

            switch(alarmNumber)
            {
                case 0: hysteresisLevel = this.alarmsHeader.alarm1HysteresisLevel; break;
                case 1: hysteresisLevel = this.alarmsHeader.alarm2HysteresisLevel; break;
                case 2: hysteresisLevel = this.alarmsHeader.alarm3HysteresisLevel; break;
                case 3: hysteresisLevel = this.alarmsHeader.alarm4HysteresisLevel; break;
                case 4: hysteresisLevel = this.alarmsHeader.alarm5HysteresisLevel; break;
                case 5: hysteresisLevel = this.alarmsHeader.alarm6HysteresisLevel; break;
                case 6: hysteresisLevel = this.alarmsHeader.alarm7HysteresisLevel; break;
                case 7: hysteresisLevel = this.alarmsHeader.alarm8HysteresisLevel; break;

                default: hysteresisLevel = 0; break;
            }

            return hysteresisLevel;            
        }

        /// <summary>
        /// Stores the hysteresis as given, with no relation enforced to the low or high level. An
        /// invalid index is ignored.
        /// </summary>
        public void SetAlarmHysteresisLevel(int alarmNumber, float alarmHysteresisLevel)
        {
            switch (alarmNumber)
            {
                case 0: this.alarmsHeader.alarm1HysteresisLevel = alarmHysteresisLevel; break;
                case 1: this.alarmsHeader.alarm2HysteresisLevel = alarmHysteresisLevel; break;
                case 2: this.alarmsHeader.alarm3HysteresisLevel = alarmHysteresisLevel; break;
                case 3: this.alarmsHeader.alarm4HysteresisLevel = alarmHysteresisLevel; break;
                case 4: this.alarmsHeader.alarm5HysteresisLevel = alarmHysteresisLevel; break;
                case 5: this.alarmsHeader.alarm6HysteresisLevel = alarmHysteresisLevel; break;
                case 6: this.alarmsHeader.alarm7HysteresisLevel = alarmHysteresisLevel; break;
                case 7: this.alarmsHeader.alarm8HysteresisLevel = alarmHysteresisLevel; break;
            }
        }

        /// <summary>
        /// Converts a number string into the fixed 20-byte field format. Each character is cast to
        /// a byte, so only its low 8 bits are kept. Characters past the 20th are dropped, and
        /// positions after the end of the string are zero. Example: "42" followed by CR gives bytes
        /// for '4', '2' and 13, then seventeen zeros. A null string throws when its Length is read.
        /// </summary>
        public void StringToSMSByteArray(string simNumber, out byte[] simNumberString)
        {
            simNumberString = new byte[20];

            for (int i = 0; i < 20; i++)
            {
                // Zeroing each position first leaves the unused tail as zero bytes, which the
                // per-slot getters later strip with TrimEnd.
                simNumberString[i] = 0;

                if (i < simNumber.Length)
                {
                    simNumberString[i] = (byte)simNumber[i];
                }
            }
        }

        /// <summary>
        /// Returns the stored number without its CR terminator. The per-slot getter has already
        /// removed trailing zero bytes, and then every trailing character 13 is trimmed here.
        /// Example: stored bytes '4', '2', 13 and zeros read back as "42". Paired with
        /// SetSMSNumberString, which adds the terminator again, a get followed by a set leaves
        /// numbers of up to 19 characters stored unchanged.
        /// </summary>
        public string GetSMSNumberString(int alarmNumber, int smsNumber)
        {
            const char stringTerminateByte = (char)13;

            string smsString = this.GetSMSNumberStringForUpload(alarmNumber, smsNumber);

            return smsString.TrimEnd(stringTerminateByte);
        }

        /// <summary>
        /// Same lookup without trimming the CR, so the terminator stays in the string packed into
        /// the SMS upload command. Both indices are zero-based and are shifted to one-based before
        /// being combined as alarm times ten plus recipient. Example: alarm 2, recipient 1 gives
        /// 3*10+2 = 32. A key with no case returns the initial string, which has no characters.
        /// </summary>
        public string GetSMSNumberStringForUpload(int alarmNumber, int smsNumber)
        {
            alarmNumber += 1;
            smsNumber += 1;

            // The key is only unique while smsNumber is 0 or 1, so callers keep it in that range.
            // For example, alarm 0 with smsNumber 10 also gives 21, the key for alarm 1, recipient
            // 0.
            int alarmNumberSmsNumber = (alarmNumber * 10) + smsNumber;

            string smsNumberString = "";

            switch (alarmNumberSmsNumber)
            {
                case 11: smsNumberString = this.GetSMS11NumberString(); break;
                case 12: smsNumberString = this.GetSMS12NumberString(); break;
                case 21: smsNumberString = this.GetSMS21NumberString(); break;
                case 22: smsNumberString = this.GetSMS22NumberString(); break;
                case 31: smsNumberString = this.GetSMS31NumberString(); break;
                case 32: smsNumberString = this.GetSMS32NumberString(); break;
                case 41: smsNumberString = this.GetSMS41NumberString(); break;
                case 42: smsNumberString = this.GetSMS42NumberString(); break;
                case 51: smsNumberString = this.GetSMS51NumberString(); break;
                case 52: smsNumberString = this.GetSMS52NumberString(); break;
                case 61: smsNumberString = this.GetSMS61NumberString(); break;
                case 62: smsNumberString = this.GetSMS62NumberString(); break;
                case 71: smsNumberString = this.GetSMS71NumberString(); break;
                case 72: smsNumberString = this.GetSMS72NumberString(); break;
                case 81: smsNumberString = this.GetSMS81NumberString(); break;
                case 82: smsNumberString = this.GetSMS82NumberString(); break;
            }

            return smsNumberString;
        }

        /// <summary>
        /// Normalises the terminator before storing: trailing CR characters are removed and exactly
        /// one is appended. "42", "42" plus CR and "42" plus two CRs are therefore all stored as
        /// '4', '2', 13. The field holds 20 bytes, so a number of 20 or more characters loses its
        /// terminator and everything past the 20th character. A null string throws at TrimEnd,
        /// before anything is stored.
        /// </summary>
        public void SetSMSNumberString(int alarmNumber, int smsNumber, string smsNumberString)
        {
            alarmNumber += 1;
            smsNumber += 1;

            int alarmNumberSmsNumber = (alarmNumber * 10) + smsNumber;

            const char stringTerminateByte = (char)13;

            smsNumberString = smsNumberString.TrimEnd(stringTerminateByte);

            smsNumberString += stringTerminateByte;

            // Uses the same key scheme as GetSMSNumberStringForUpload. A key with no case stores
            // nothing, and the slot's old number stays.
            switch (alarmNumberSmsNumber)
            {
                case 11: this.SetSMS11NumberString(smsNumberString); break;
                case 12: this.SetSMS12NumberString(smsNumberString); break;
                case 21: this.SetSMS21NumberString(smsNumberString); break;
                case 22: this.SetSMS22NumberString(smsNumberString); break;
                case 31: this.SetSMS31NumberString(smsNumberString); break;
                case 32: this.SetSMS32NumberString(smsNumberString); break;
                case 41: this.SetSMS41NumberString(smsNumberString); break;
                case 42: this.SetSMS42NumberString(smsNumberString); break;
                case 51: this.SetSMS51NumberString(smsNumberString); break;
                case 52: this.SetSMS52NumberString(smsNumberString); break;
                case 61: this.SetSMS61NumberString(smsNumberString); break;
                case 62: this.SetSMS62NumberString(smsNumberString); break;
                case 71: this.SetSMS71NumberString(smsNumberString); break;
                case 72: this.SetSMS72NumberString(smsNumberString); break;
                case 81: this.SetSMS81NumberString(smsNumberString); break;
                case 82: this.SetSMS82NumberString(smsNumberString); break;
            }
        }

        /// <summary>
        /// Bit 15 set means disabled, so a cleared bit means sending is enabled. The code always
        /// sets the bit first, then clears it when enabled is true, and the 15 minute bits are
        /// untouched. Example: 0x003C (60 minutes, enabled) becomes 0x803C when disabled and 0x003C
        /// again when enabled. An invalid index pair reads 0, and the write is dropped.
        /// </summary>
        public void SetAlarmSendSMSEnabled(int alarmNumber, int smsNumber, bool enabled)
        {
            ushort alarmTimeEnabled = this.GetAlarmTimeEnabled(alarmNumber, smsNumber);

            alarmTimeEnabled |= 0x8000;

            if(enabled)
            {
                alarmTimeEnabled &= 0x7FFF;
            }

            this.SetAlarmTimeEnabled(alarmNumber, smsNumber, alarmTimeEnabled);
        }

        public bool GetAlarmSendSMSEnabled(int alarmNumber, int smsNumber)
        {
            // Inverts bit 15: set gives false and clear gives true. An invalid index pair reads a
            // 0 word, so this reports true even though no slot exists.
            return ((this.GetAlarmTimeEnabled(alarmNumber, smsNumber) & 0x8000) == 0x8000) ? (false) : (true);
        }

        public int GetAlarmSMSPersistenceTimeMinutes(int alarmNumber, int smsNumber)
        {
            // Returns the low 15 bits, 0 to 32767, with the enable flag masked off. Example:
            // 0x803C gives 60 whatever the flag.
            return (this.GetAlarmTimeEnabled(alarmNumber, smsNumber) & 0x7FFF);
        }

        /// <summary>
        /// Order matters: the flag is read before the new minutes overwrite the word, then written
        /// back, so the enable state survives the update. Bit 15 of timeMinutes is never kept. For
        /// example, an enabled slot given 0x8010 ends as 0x0010, and a disabled slot given 16 ends
        /// as 0x8010.
        /// </summary>
        public void SetAlarmSMSPersistenceTimeMinutes(int alarmNumber, int smsNumber, ushort timeMinutes)
        {
            bool enabled = this.GetAlarmSendSMSEnabled(alarmNumber, smsNumber);

            this.SetAlarmTimeEnabled(alarmNumber, smsNumber, timeMinutes);

            this.SetAlarmSendSMSEnabled(alarmNumber, smsNumber, enabled);
        }

        /// <summary>
        /// Raw 16-bit SMS word for one alarm and recipient, found through the one-based alarm times
        /// ten plus recipient key. An unmatched key returns 0. The enable and minutes accessors
        /// read through it, and its value is packed for both recipients in the SMS upload command.
        /// </summary>
        public ushort GetAlarmTimeEnabled(int alarmNumber, int smsNumber)
        {
            ushort alarmTimeEnabled = 0;

            alarmNumber += 1;
            smsNumber += 1;

            int alarmNumberSmsNumber = (alarmNumber * 10) + smsNumber;

            switch (alarmNumberSmsNumber)
            {
                case 11: alarmTimeEnabled = this.alarmsHeader.SMS11EnableTime; break;
                case 12: alarmTimeEnabled = this.alarmsHeader.SMS12EnableTime; break;
                case 21: alarmTimeEnabled = this.alarmsHeader.SMS21EnableTime; break;
                case 22: alarmTimeEnabled = this.alarmsHeader.SMS22EnableTime; break;
                case 31: alarmTimeEnabled = this.alarmsHeader.SMS31EnableTime; break;
                case 32: alarmTimeEnabled = this.alarmsHeader.SMS32EnableTime; break;
                case 41: alarmTimeEnabled = this.alarmsHeader.SMS41EnableTime; break;
                case 42: alarmTimeEnabled = this.alarmsHeader.SMS42EnableTime; break;
                case 51: alarmTimeEnabled = this.alarmsHeader.SMS51EnableTime; break;
                case 52: alarmTimeEnabled = this.alarmsHeader.SMS52EnableTime; break;
                case 61: alarmTimeEnabled = this.alarmsHeader.SMS61EnableTime; break;
                case 62: alarmTimeEnabled = this.alarmsHeader.SMS62EnableTime; break;
                case 71: alarmTimeEnabled = this.alarmsHeader.SMS71EnableTime; break;
                case 72: alarmTimeEnabled = this.alarmsHeader.SMS72EnableTime; break;
                case 81: alarmTimeEnabled = this.alarmsHeader.SMS81EnableTime; break;
                case 82: alarmTimeEnabled = this.alarmsHeader.SMS82EnableTime; break;
            }

            return alarmTimeEnabled;
        }

        /// <summary>
        /// Writes the whole word, flag and minutes together, and an unmatched key stores nothing.
        /// SetAlarmSMSPersistenceTimeMinutes relies on this overwriting bit 15 before it re-applies
        /// the saved flag.
        /// </summary>
        public void SetAlarmTimeEnabled(int alarmNumber, int smsNumber, ushort timeEnabled)
        {
            alarmNumber += 1;
            smsNumber += 1;

            int alarmNumberSmsNumber = (alarmNumber * 10) + smsNumber;

            switch (alarmNumberSmsNumber)
            {
                case 11: this.alarmsHeader.SMS11EnableTime = timeEnabled; break;
                case 12: this.alarmsHeader.SMS12EnableTime = timeEnabled; break;
                case 21: this.alarmsHeader.SMS21EnableTime = timeEnabled; break;
                case 22: this.alarmsHeader.SMS22EnableTime = timeEnabled; break;
                case 31: this.alarmsHeader.SMS31EnableTime = timeEnabled; break;
                case 32: this.alarmsHeader.SMS32EnableTime = timeEnabled; break;
                case 41: this.alarmsHeader.SMS41EnableTime = timeEnabled; break;
                case 42: this.alarmsHeader.SMS42EnableTime = timeEnabled; break;
                case 51: this.alarmsHeader.SMS51EnableTime = timeEnabled; break;
                case 52: this.alarmsHeader.SMS52EnableTime = timeEnabled; break;
                case 61: this.alarmsHeader.SMS61EnableTime = timeEnabled; break;
                case 62: this.alarmsHeader.SMS62EnableTime = timeEnabled; break;
                case 71: this.alarmsHeader.SMS71EnableTime = timeEnabled; break;
                case 72: this.alarmsHeader.SMS72EnableTime = timeEnabled; break;
                case 81: this.alarmsHeader.SMS81EnableTime = timeEnabled; break;
                case 82: this.alarmsHeader.SMS82EnableTime = timeEnabled; break;
            }
        }

        /// <summary>
        /// Rebuilds the number for key 11 (alarm index 0, recipient index 0) from its twenty byte
        /// fields in order. Each byte is cast to a char, so values 0 to 255 become the same code
        /// points. Only trailing zero bytes are stripped, and any CR terminator stays for
        /// GetSMSNumberString to remove. Example: '4', '2', 13 and seventeen zeros give "42" plus
        /// CR.
        /// </summary>
        public string GetSMS11NumberString()
        {
            string simNumber = "";

            simNumber += (char)(this.alarmsHeader.sms11number0);
            simNumber += (char)(this.alarmsHeader.sms11number1);
            simNumber += (char)(this.alarmsHeader.sms11number2);
            simNumber += (char)(this.alarmsHeader.sms11number3);
            simNumber += (char)(this.alarmsHeader.sms11number4);
            simNumber += (char)(this.alarmsHeader.sms11number5);
            simNumber += (char)(this.alarmsHeader.sms11number6);
            simNumber += (char)(this.alarmsHeader.sms11number7);
            simNumber += (char)(this.alarmsHeader.sms11number8);
            simNumber += (char)(this.alarmsHeader.sms11number9);
            simNumber += (char)(this.alarmsHeader.sms11number10);
            simNumber += (char)(this.alarmsHeader.sms11number11);
            simNumber += (char)(this.alarmsHeader.sms11number12);
            simNumber += (char)(this.alarmsHeader.sms11number13);
            simNumber += (char)(this.alarmsHeader.sms11number14);
            simNumber += (char)(this.alarmsHeader.sms11number15);
            simNumber += (char)(this.alarmsHeader.sms11number16);
            simNumber += (char)(this.alarmsHeader.sms11number17);
            simNumber += (char)(this.alarmsHeader.sms11number18);
            simNumber += (char)(this.alarmsHeader.sms11number19);

            // Only zero bytes at the end are removed. A zero byte between other bytes stays in the
            // result as char 0.
            return simNumber.TrimEnd('\0');
        }

        /// <summary>
        /// Stores a string into key 11's twenty byte fields through StringToSMSByteArray, writing
        /// all twenty. A shorter new number therefore leaves no tail of the old one. No terminator
        /// is added here; SetSMSNumberString appends it before calling.
        /// </summary>
        public void SetSMS11NumberString(string simNumber)
        {
            byte[] simNumberString;
            // The helper always returns exactly 20 bytes, so the indices 0 to 19 below are always
            // in range.
            this.StringToSMSByteArray(simNumber, out simNumberString);

            this.alarmsHeader.sms11number0 = simNumberString[0];
            this.alarmsHeader.sms11number1 = simNumberString[1];
            this.alarmsHeader.sms11number2 = simNumberString[2];
            this.alarmsHeader.sms11number3 = simNumberString[3];
            this.alarmsHeader.sms11number4 = simNumberString[4];
            this.alarmsHeader.sms11number5 = simNumberString[5];
            this.alarmsHeader.sms11number6 = simNumberString[6];
            this.alarmsHeader.sms11number7 = simNumberString[7];
            this.alarmsHeader.sms11number8 = simNumberString[8];
            this.alarmsHeader.sms11number9 = simNumberString[9];
            this.alarmsHeader.sms11number10 = simNumberString[10];
            this.alarmsHeader.sms11number11 = simNumberString[11];
            this.alarmsHeader.sms11number12 = simNumberString[12];
            this.alarmsHeader.sms11number13 = simNumberString[13];
            this.alarmsHeader.sms11number14 = simNumberString[14];
            this.alarmsHeader.sms11number15 = simNumberString[15];
            this.alarmsHeader.sms11number16 = simNumberString[16];
            this.alarmsHeader.sms11number17 = simNumberString[17];
            this.alarmsHeader.sms11number18 = simNumberString[18];
            this.alarmsHeader.sms11number19 = simNumberString[19];
        }

        /// <summary>
        /// Slot for key 12, alarm index 0 and recipient index 1. It reads the same way as the key
        /// 11 getter: twenty bytes in field order, each cast to a char, trailing zeros stripped,
        /// and any CR kept for the upload path.
        /// </summary>
        public string GetSMS12NumberString()
        {
            string simNumber = "";

            simNumber += (char)(this.alarmsHeader.sms12number0);
            simNumber += (char)(this.alarmsHeader.sms12number1);
            simNumber += (char)(this.alarmsHeader.sms12number2);
            simNumber += (char)(this.alarmsHeader.sms12number3);
            simNumber += (char)(this.alarmsHeader.sms12number4);
            simNumber += (char)(this.alarmsHeader.sms12number5);
            simNumber += (char)(this.alarmsHeader.sms12number6);
            simNumber += (char)(this.alarmsHeader.sms12number7);
            simNumber += (char)(this.alarmsHeader.sms12number8);
            simNumber += (char)(this.alarmsHeader.sms12number9);
            simNumber += (char)(this.alarmsHeader.sms12number10);
            simNumber += (char)(this.alarmsHeader.sms12number11);
            simNumber += (char)(this.alarmsHeader.sms12number12);
            simNumber += (char)(this.alarmsHeader.sms12number13);
            simNumber += (char)(this.alarmsHeader.sms12number14);
            simNumber += (char)(this.alarmsHeader.sms12number15);
            simNumber += (char)(this.alarmsHeader.sms12number16);
            simNumber += (char)(this.alarmsHeader.sms12number17);
            simNumber += (char)(this.alarmsHeader.sms12number18);
            simNumber += (char)(this.alarmsHeader.sms12number19);
                        
            return simNumber.TrimEnd('\0');
        }

        /// <summary>
        /// Writes key 12's twenty fields from the padded, truncated bytes of StringToSMSByteArray.
        /// Every field is written, so a string with no characters clears the slot to zeros.
        /// </summary>
        public void SetSMS12NumberString(string simNumber)
        {
            byte[] simNumberString;
            this.StringToSMSByteArray(simNumber, out simNumberString);

            this.alarmsHeader.sms12number0 = simNumberString[0];
            this.alarmsHeader.sms12number1 = simNumberString[1];
            this.alarmsHeader.sms12number2 = simNumberString[2];
            this.alarmsHeader.sms12number3 = simNumberString[3];
            this.alarmsHeader.sms12number4 = simNumberString[4];
            this.alarmsHeader.sms12number5 = simNumberString[5];
            this.alarmsHeader.sms12number6 = simNumberString[6];
            this.alarmsHeader.sms12number7 = simNumberString[7];
            this.alarmsHeader.sms12number8 = simNumberString[8];
            this.alarmsHeader.sms12number9 = simNumberString[9];
            this.alarmsHeader.sms12number10 = simNumberString[10];
            this.alarmsHeader.sms12number11 = simNumberString[11];
            this.alarmsHeader.sms12number12 = simNumberString[12];
            this.alarmsHeader.sms12number13 = simNumberString[13];
            this.alarmsHeader.sms12number14 = simNumberString[14];
            this.alarmsHeader.sms12number15 = simNumberString[15];
            this.alarmsHeader.sms12number16 = simNumberString[16];
            this.alarmsHeader.sms12number17 = simNumberString[17];
            this.alarmsHeader.sms12number18 = simNumberString[18];
            this.alarmsHeader.sms12number19 = simNumberString[19];
        }

        /// <summary>
        /// Alarm index 1, recipient index 0, reached when GetSMSNumberStringForUpload computes
        /// 2*10+1 = 21. The field order matches the order SetSMS21NumberString writes, so a set
        /// then get returns the input cut to 20 characters, with trailing zero characters removed.
        /// </summary>
        public string GetSMS21NumberString()
        {
            string simNumber = "";

            simNumber += (char)(this.alarmsHeader.sms21number0);
            simNumber += (char)(this.alarmsHeader.sms21number1);
            simNumber += (char)(this.alarmsHeader.sms21number2);
            simNumber += (char)(this.alarmsHeader.sms21number3);
            simNumber += (char)(this.alarmsHeader.sms21number4);
            simNumber += (char)(this.alarmsHeader.sms21number5);
            simNumber += (char)(this.alarmsHeader.sms21number6);
            simNumber += (char)(this.alarmsHeader.sms21number7);
            simNumber += (char)(this.alarmsHeader.sms21number8);
            simNumber += (char)(this.alarmsHeader.sms21number9);
            simNumber += (char)(this.alarmsHeader.sms21number10);
            simNumber += (char)(this.alarmsHeader.sms21number11);
            simNumber += (char)(this.alarmsHeader.sms21number12);
            simNumber += (char)(this.alarmsHeader.sms21number13);
            simNumber += (char)(this.alarmsHeader.sms21number14);
            simNumber += (char)(this.alarmsHeader.sms21number15);
            simNumber += (char)(this.alarmsHeader.sms21number16);
            simNumber += (char)(this.alarmsHeader.sms21number17);
            simNumber += (char)(this.alarmsHeader.sms21number18);
            simNumber += (char)(this.alarmsHeader.sms21number19);
                        
            return simNumber.TrimEnd('\0');
        }

        /// <summary>
        /// Key 21 writer. Characters are narrowed to bytes, so a character above 255 keeps only its
        /// low 8 bits and reads back as a different character.
        /// </summary>
        public void SetSMS21NumberString(string simNumber)
        {
            byte[] simNumberString;
            this.StringToSMSByteArray(simNumber, out simNumberString);

            this.alarmsHeader.sms21number0 = simNumberString[0];
            this.alarmsHeader.sms21number1 = simNumberString[1];
            this.alarmsHeader.sms21number2 = simNumberString[2];
            this.alarmsHeader.sms21number3 = simNumberString[3];
            this.alarmsHeader.sms21number4 = simNumberString[4];
            this.alarmsHeader.sms21number5 = simNumberString[5];
            this.alarmsHeader.sms21number6 = simNumberString[6];
            this.alarmsHeader.sms21number7 = simNumberString[7];
            this.alarmsHeader.sms21number8 = simNumberString[8];
            this.alarmsHeader.sms21number9 = simNumberString[9];
            this.alarmsHeader.sms21number10 = simNumberString[10];
            this.alarmsHeader.sms21number11 = simNumberString[11];
            this.alarmsHeader.sms21number12 = simNumberString[12];
            this.alarmsHeader.sms21number13 = simNumberString[13];
            this.alarmsHeader.sms21number14 = simNumberString[14];
            this.alarmsHeader.sms21number15 = simNumberString[15];
            this.alarmsHeader.sms21number16 = simNumberString[16];
            this.alarmsHeader.sms21number17 = simNumberString[17];
            this.alarmsHeader.sms21number18 = simNumberString[18];
            this.alarmsHeader.sms21number19 = simNumberString[19];
        }

        /// <summary>
        /// Alarm index 1, recipient index 1, key 2*10+2. A slot not written since construction
        /// holds twenty zero bytes and yields a string with no characters.
        /// </summary>
        public string GetSMS22NumberString()
        {
            string simNumber = "";

            simNumber += (char)(this.alarmsHeader.sms22number0);
            simNumber += (char)(this.alarmsHeader.sms22number1);
            simNumber += (char)(this.alarmsHeader.sms22number2);
            simNumber += (char)(this.alarmsHeader.sms22number3);
            simNumber += (char)(this.alarmsHeader.sms22number4);
            simNumber += (char)(this.alarmsHeader.sms22number5);
            simNumber += (char)(this.alarmsHeader.sms22number6);
            simNumber += (char)(this.alarmsHeader.sms22number7);
            simNumber += (char)(this.alarmsHeader.sms22number8);
            simNumber += (char)(this.alarmsHeader.sms22number9);
            simNumber += (char)(this.alarmsHeader.sms22number10);
            simNumber += (char)(this.alarmsHeader.sms22number11);
            simNumber += (char)(this.alarmsHeader.sms22number12);
            simNumber += (char)(this.alarmsHeader.sms22number13);
            simNumber += (char)(this.alarmsHeader.sms22number14);
            simNumber += (char)(this.alarmsHeader.sms22number15);
            simNumber += (char)(this.alarmsHeader.sms22number16);
            simNumber += (char)(this.alarmsHeader.sms22number17);
            simNumber += (char)(this.alarmsHeader.sms22number18);
            simNumber += (char)(this.alarmsHeader.sms22number19);
                        
            return simNumber.TrimEnd('\0');
        }

        /// <summary>
        /// Key 22 writer. Input longer than 20 characters is cut at 20, so a CR that
        /// SetSMSNumberString appended after a 20-character number is not stored.
        /// </summary>
        public void SetSMS22NumberString(string simNumber)
        {
            byte[] simNumberString;
            this.StringToSMSByteArray(simNumber, out simNumberString);

            this.alarmsHeader.sms22number0 = simNumberString[0];
            this.alarmsHeader.sms22number1 = simNumberString[1];
            this.alarmsHeader.sms22number2 = simNumberString[2];
            this.alarmsHeader.sms22number3 = simNumberString[3];
            this.alarmsHeader.sms22number4 = simNumberString[4];
            this.alarmsHeader.sms22number5 = simNumberString[5];
            this.alarmsHeader.sms22number6 = simNumberString[6];
            this.alarmsHeader.sms22number7 = simNumberString[7];
            this.alarmsHeader.sms22number8 = simNumberString[8];
            this.alarmsHeader.sms22number9 = simNumberString[9];
            this.alarmsHeader.sms22number10 = simNumberString[10];
            this.alarmsHeader.sms22number11 = simNumberString[11];
            this.alarmsHeader.sms22number12 = simNumberString[12];
            this.alarmsHeader.sms22number13 = simNumberString[13];
            this.alarmsHeader.sms22number14 = simNumberString[14];
            this.alarmsHeader.sms22number15 = simNumberString[15];
            this.alarmsHeader.sms22number16 = simNumberString[16];
            this.alarmsHeader.sms22number17 = simNumberString[17];
            this.alarmsHeader.sms22number18 = simNumberString[18];
            this.alarmsHeader.sms22number19 = simNumberString[19];
        }

        /// <summary>
        /// Alarm index 2, recipient index 0. Each byte becomes one char, so the result length is 20
        /// minus the number of trailing zero bytes.
        /// </summary>
        public string GetSMS31NumberString()
        {
            string simNumber = "";

            simNumber += (char)(this.alarmsHeader.sms31number0);
            simNumber += (char)(this.alarmsHeader.sms31number1);
            simNumber += (char)(this.alarmsHeader.sms31number2);
            simNumber += (char)(this.alarmsHeader.sms31number3);
            simNumber += (char)(this.alarmsHeader.sms31number4);
            simNumber += (char)(this.alarmsHeader.sms31number5);
            simNumber += (char)(this.alarmsHeader.sms31number6);
            simNumber += (char)(this.alarmsHeader.sms31number7);
            simNumber += (char)(this.alarmsHeader.sms31number8);
            simNumber += (char)(this.alarmsHeader.sms31number9);
            simNumber += (char)(this.alarmsHeader.sms31number10);
            simNumber += (char)(this.alarmsHeader.sms31number11);
            simNumber += (char)(this.alarmsHeader.sms31number12);
            simNumber += (char)(this.alarmsHeader.sms31number13);
            simNumber += (char)(this.alarmsHeader.sms31number14);
            simNumber += (char)(this.alarmsHeader.sms31number15);
            simNumber += (char)(this.alarmsHeader.sms31number16);
            simNumber += (char)(this.alarmsHeader.sms31number17);
            simNumber += (char)(this.alarmsHeader.sms31number18);
            simNumber += (char)(this.alarmsHeader.sms31number19);
                        
            return simNumber.TrimEnd('\0');
        }

        /// <summary>
        /// Key 31 writer. It copies byte i of the converted array into field i, for i from 0 to 19.
        /// </summary>
        public void SetSMS31NumberString(string simNumber)
        {
            byte[] simNumberString;
            this.StringToSMSByteArray(simNumber, out simNumberString);

            this.alarmsHeader.sms31number0 = simNumberString[0];
            this.alarmsHeader.sms31number1 = simNumberString[1];
            this.alarmsHeader.sms31number2 = simNumberString[2];
            this.alarmsHeader.sms31number3 = simNumberString[3];
            this.alarmsHeader.sms31number4 = simNumberString[4];
            this.alarmsHeader.sms31number5 = simNumberString[5];
            this.alarmsHeader.sms31number6 = simNumberString[6];
            this.alarmsHeader.sms31number7 = simNumberString[7];
            this.alarmsHeader.sms31number8 = simNumberString[8];
            this.alarmsHeader.sms31number9 = simNumberString[9];
            this.alarmsHeader.sms31number10 = simNumberString[10];
            this.alarmsHeader.sms31number11 = simNumberString[11];
            this.alarmsHeader.sms31number12 = simNumberString[12];
            this.alarmsHeader.sms31number13 = simNumberString[13];
            this.alarmsHeader.sms31number14 = simNumberString[14];
            this.alarmsHeader.sms31number15 = simNumberString[15];
            this.alarmsHeader.sms31number16 = simNumberString[16];
            this.alarmsHeader.sms31number17 = simNumberString[17];
            this.alarmsHeader.sms31number18 = simNumberString[18];
            this.alarmsHeader.sms31number19 = simNumberString[19];
        }

        /// <summary>
        /// Alarm index 2, recipient index 1, key 3*10+2 = 32. Only trailing zero bytes are trimmed,
        /// so a slot filled with 20 non-zero bytes comes back at full length with no terminator.
        /// </summary>
        public string GetSMS32NumberString()
        {
            string simNumber = "";

            simNumber += (char)(this.alarmsHeader.sms32number0);
            simNumber += (char)(this.alarmsHeader.sms32number1);
            simNumber += (char)(this.alarmsHeader.sms32number2);
            simNumber += (char)(this.alarmsHeader.sms32number3);
            simNumber += (char)(this.alarmsHeader.sms32number4);
            simNumber += (char)(this.alarmsHeader.sms32number5);
            simNumber += (char)(this.alarmsHeader.sms32number6);
            simNumber += (char)(this.alarmsHeader.sms32number7);
            simNumber += (char)(this.alarmsHeader.sms32number8);
            simNumber += (char)(this.alarmsHeader.sms32number9);
            simNumber += (char)(this.alarmsHeader.sms32number10);
            simNumber += (char)(this.alarmsHeader.sms32number11);
            simNumber += (char)(this.alarmsHeader.sms32number12);
            simNumber += (char)(this.alarmsHeader.sms32number13);
            simNumber += (char)(this.alarmsHeader.sms32number14);
            simNumber += (char)(this.alarmsHeader.sms32number15);
            simNumber += (char)(this.alarmsHeader.sms32number16);
            simNumber += (char)(this.alarmsHeader.sms32number17);
            simNumber += (char)(this.alarmsHeader.sms32number18);
            simNumber += (char)(this.alarmsHeader.sms32number19);
                        
            return simNumber.TrimEnd('\0');
        }

        /// <summary>
        /// Key 32 writer. A null string throws inside StringToSMSByteArray before any field is
        /// assigned, so the slot keeps its old number.
        /// </summary>
        public void SetSMS32NumberString(string simNumber)
        {
            byte[] simNumberString;
            this.StringToSMSByteArray(simNumber, out simNumberString);

            this.alarmsHeader.sms32number0 = simNumberString[0];
            this.alarmsHeader.sms32number1 = simNumberString[1];
            this.alarmsHeader.sms32number2 = simNumberString[2];
            this.alarmsHeader.sms32number3 = simNumberString[3];
            this.alarmsHeader.sms32number4 = simNumberString[4];
            this.alarmsHeader.sms32number5 = simNumberString[5];
            this.alarmsHeader.sms32number6 = simNumberString[6];
            this.alarmsHeader.sms32number7 = simNumberString[7];
            this.alarmsHeader.sms32number8 = simNumberString[8];
            this.alarmsHeader.sms32number9 = simNumberString[9];
            this.alarmsHeader.sms32number10 = simNumberString[10];
            this.alarmsHeader.sms32number11 = simNumberString[11];
            this.alarmsHeader.sms32number12 = simNumberString[12];
            this.alarmsHeader.sms32number13 = simNumberString[13];
            this.alarmsHeader.sms32number14 = simNumberString[14];
            this.alarmsHeader.sms32number15 = simNumberString[15];
            this.alarmsHeader.sms32number16 = simNumberString[16];
            this.alarmsHeader.sms32number17 = simNumberString[17];
            this.alarmsHeader.sms32number18 = simNumberString[18];
            this.alarmsHeader.sms32number19 = simNumberString[19];
        }

        /// <summary>
        /// Alarm index 3, recipient index 0. The result serves both display, through
        /// GetSMSNumberString, and the SMS upload command, where the kept terminator is sent as a
        /// byte.
        /// </summary>
        public string GetSMS41NumberString()
        {
            string simNumber = "";

            simNumber += (char)(this.alarmsHeader.sms41number0);
            simNumber += (char)(this.alarmsHeader.sms41number1);
            simNumber += (char)(this.alarmsHeader.sms41number2);
            simNumber += (char)(this.alarmsHeader.sms41number3);
            simNumber += (char)(this.alarmsHeader.sms41number4);
            simNumber += (char)(this.alarmsHeader.sms41number5);
            simNumber += (char)(this.alarmsHeader.sms41number6);
            simNumber += (char)(this.alarmsHeader.sms41number7);
            simNumber += (char)(this.alarmsHeader.sms41number8);
            simNumber += (char)(this.alarmsHeader.sms41number9);
            simNumber += (char)(this.alarmsHeader.sms41number10);
            simNumber += (char)(this.alarmsHeader.sms41number11);
            simNumber += (char)(this.alarmsHeader.sms41number12);
            simNumber += (char)(this.alarmsHeader.sms41number13);
            simNumber += (char)(this.alarmsHeader.sms41number14);
            simNumber += (char)(this.alarmsHeader.sms41number15);
            simNumber += (char)(this.alarmsHeader.sms41number16);
            simNumber += (char)(this.alarmsHeader.sms41number17);
            simNumber += (char)(this.alarmsHeader.sms41number18);
            simNumber += (char)(this.alarmsHeader.sms41number19);
                        
            return simNumber.TrimEnd('\0');
        }

        /// <summary>
        /// Key 41 writer. All twenty fields are replaced together from one converted array.
        /// </summary>
        public void SetSMS41NumberString(string simNumber)
        {
            byte[] simNumberString;
            this.StringToSMSByteArray(simNumber, out simNumberString);

            this.alarmsHeader.sms41number0 = simNumberString[0];
            this.alarmsHeader.sms41number1 = simNumberString[1];
            this.alarmsHeader.sms41number2 = simNumberString[2];
            this.alarmsHeader.sms41number3 = simNumberString[3];
            this.alarmsHeader.sms41number4 = simNumberString[4];
            this.alarmsHeader.sms41number5 = simNumberString[5];
            this.alarmsHeader.sms41number6 = simNumberString[6];
            this.alarmsHeader.sms41number7 = simNumberString[7];
            this.alarmsHeader.sms41number8 = simNumberString[8];
            this.alarmsHeader.sms41number9 = simNumberString[9];
            this.alarmsHeader.sms41number10 = simNumberString[10];
            this.alarmsHeader.sms41number11 = simNumberString[11];
            this.alarmsHeader.sms41number12 = simNumberString[12];
            this.alarmsHeader.sms41number13 = simNumberString[13];
            this.alarmsHeader.sms41number14 = simNumberString[14];
            this.alarmsHeader.sms41number15 = simNumberString[15];
            this.alarmsHeader.sms41number16 = simNumberString[16];
            this.alarmsHeader.sms41number17 = simNumberString[17];
            this.alarmsHeader.sms41number18 = simNumberString[18];
            this.alarmsHeader.sms41number19 = simNumberString[19];
        }

        /// <summary>
        /// Alarm index 3, recipient index 1, key 4*10+2 = 42. The bytes are read in field order 0
        /// to 19, which is the order they are sent in the upload command.
        /// </summary>
        public string GetSMS42NumberString()
        {
            string simNumber = "";

            simNumber += (char)(this.alarmsHeader.sms42number0);
            simNumber += (char)(this.alarmsHeader.sms42number1);
            simNumber += (char)(this.alarmsHeader.sms42number2);
            simNumber += (char)(this.alarmsHeader.sms42number3);
            simNumber += (char)(this.alarmsHeader.sms42number4);
            simNumber += (char)(this.alarmsHeader.sms42number5);
            simNumber += (char)(this.alarmsHeader.sms42number6);
            simNumber += (char)(this.alarmsHeader.sms42number7);
            simNumber += (char)(this.alarmsHeader.sms42number8);
            simNumber += (char)(this.alarmsHeader.sms42number9);
            simNumber += (char)(this.alarmsHeader.sms42number10);
            simNumber += (char)(this.alarmsHeader.sms42number11);
            simNumber += (char)(this.alarmsHeader.sms42number12);
            simNumber += (char)(this.alarmsHeader.sms42number13);
            simNumber += (char)(this.alarmsHeader.sms42number14);
            simNumber += (char)(this.alarmsHeader.sms42number15);
            simNumber += (char)(this.alarmsHeader.sms42number16);
            simNumber += (char)(this.alarmsHeader.sms42number17);
            simNumber += (char)(this.alarmsHeader.sms42number18);
            simNumber += (char)(this.alarmsHeader.sms42number19);
                        
            return simNumber.TrimEnd('\0');
        }

        /// <summary>
        /// Key 42 writer. It stores exactly what StringToSMSByteArray produced: the first 20
        /// characters narrowed to bytes, zero-padded.
        /// </summary>
        public void SetSMS42NumberString(string simNumber)
        {
            byte[] simNumberString;
            this.StringToSMSByteArray(simNumber, out simNumberString);

            this.alarmsHeader.sms42number0 = simNumberString[0];
            this.alarmsHeader.sms42number1 = simNumberString[1];
            this.alarmsHeader.sms42number2 = simNumberString[2];
            this.alarmsHeader.sms42number3 = simNumberString[3];
            this.alarmsHeader.sms42number4 = simNumberString[4];
            this.alarmsHeader.sms42number5 = simNumberString[5];
            this.alarmsHeader.sms42number6 = simNumberString[6];
            this.alarmsHeader.sms42number7 = simNumberString[7];
            this.alarmsHeader.sms42number8 = simNumberString[8];
            this.alarmsHeader.sms42number9 = simNumberString[9];
            this.alarmsHeader.sms42number10 = simNumberString[10];
            this.alarmsHeader.sms42number11 = simNumberString[11];
            this.alarmsHeader.sms42number12 = simNumberString[12];
            this.alarmsHeader.sms42number13 = simNumberString[13];
            this.alarmsHeader.sms42number14 = simNumberString[14];
            this.alarmsHeader.sms42number15 = simNumberString[15];
            this.alarmsHeader.sms42number16 = simNumberString[16];
            this.alarmsHeader.sms42number17 = simNumberString[17];
            this.alarmsHeader.sms42number18 = simNumberString[18];
            this.alarmsHeader.sms42number19 = simNumberString[19];
        }

        /// <summary>
        /// Alarm index 4, recipient index 0, key 51. A stored CR is not removed here, so callers
        /// wanting the bare number go through GetSMSNumberString.
        /// </summary>
        public string GetSMS51NumberString()
        {
            string simNumber = "";

            simNumber += (char)(this.alarmsHeader.sms51number0);
            simNumber += (char)(this.alarmsHeader.sms51number1);
            simNumber += (char)(this.alarmsHeader.sms51number2);
            simNumber += (char)(this.alarmsHeader.sms51number3);
            simNumber += (char)(this.alarmsHeader.sms51number4);
            simNumber += (char)(this.alarmsHeader.sms51number5);
            simNumber += (char)(this.alarmsHeader.sms51number6);
            simNumber += (char)(this.alarmsHeader.sms51number7);
            simNumber += (char)(this.alarmsHeader.sms51number8);
            simNumber += (char)(this.alarmsHeader.sms51number9);
            simNumber += (char)(this.alarmsHeader.sms51number10);
            simNumber += (char)(this.alarmsHeader.sms51number11);
            simNumber += (char)(this.alarmsHeader.sms51number12);
            simNumber += (char)(this.alarmsHeader.sms51number13);
            simNumber += (char)(this.alarmsHeader.sms51number14);
            simNumber += (char)(this.alarmsHeader.sms51number15);
            simNumber += (char)(this.alarmsHeader.sms51number16);
            simNumber += (char)(this.alarmsHeader.sms51number17);
            simNumber += (char)(this.alarmsHeader.sms51number18);
            simNumber += (char)(this.alarmsHeader.sms51number19);
                        
            return simNumber.TrimEnd('\0');
        }

        /// <summary>
        /// Key 51 writer. Any string shorter than 20 characters leaves zeros in the unused fields,
        /// which the getter strips.
        /// </summary>
        public void SetSMS51NumberString(string simNumber)
        {
            byte[] simNumberString;
            this.StringToSMSByteArray(simNumber, out simNumberString);

            this.alarmsHeader.sms51number0 = simNumberString[0];
            this.alarmsHeader.sms51number1 = simNumberString[1];
            this.alarmsHeader.sms51number2 = simNumberString[2];
            this.alarmsHeader.sms51number3 = simNumberString[3];
            this.alarmsHeader.sms51number4 = simNumberString[4];
            this.alarmsHeader.sms51number5 = simNumberString[5];
            this.alarmsHeader.sms51number6 = simNumberString[6];
            this.alarmsHeader.sms51number7 = simNumberString[7];
            this.alarmsHeader.sms51number8 = simNumberString[8];
            this.alarmsHeader.sms51number9 = simNumberString[9];
            this.alarmsHeader.sms51number10 = simNumberString[10];
            this.alarmsHeader.sms51number11 = simNumberString[11];
            this.alarmsHeader.sms51number12 = simNumberString[12];
            this.alarmsHeader.sms51number13 = simNumberString[13];
            this.alarmsHeader.sms51number14 = simNumberString[14];
            this.alarmsHeader.sms51number15 = simNumberString[15];
            this.alarmsHeader.sms51number16 = simNumberString[16];
            this.alarmsHeader.sms51number17 = simNumberString[17];
            this.alarmsHeader.sms51number18 = simNumberString[18];
            this.alarmsHeader.sms51number19 = simNumberString[19];
        }

        /// <summary>
        /// Alarm index 4, recipient index 1, key 5*10+2 = 52. It reads the twenty fields the same
        /// way as the other per-slot getters.
        /// </summary>
        public string GetSMS52NumberString()
        {
            string simNumber = "";

            simNumber += (char)(this.alarmsHeader.sms52number0);
            simNumber += (char)(this.alarmsHeader.sms52number1);
            simNumber += (char)(this.alarmsHeader.sms52number2);
            simNumber += (char)(this.alarmsHeader.sms52number3);
            simNumber += (char)(this.alarmsHeader.sms52number4);
            simNumber += (char)(this.alarmsHeader.sms52number5);
            simNumber += (char)(this.alarmsHeader.sms52number6);
            simNumber += (char)(this.alarmsHeader.sms52number7);
            simNumber += (char)(this.alarmsHeader.sms52number8);
            simNumber += (char)(this.alarmsHeader.sms52number9);
            simNumber += (char)(this.alarmsHeader.sms52number10);
            simNumber += (char)(this.alarmsHeader.sms52number11);
            simNumber += (char)(this.alarmsHeader.sms52number12);
            simNumber += (char)(this.alarmsHeader.sms52number13);
            simNumber += (char)(this.alarmsHeader.sms52number14);
            simNumber += (char)(this.alarmsHeader.sms52number15);
            simNumber += (char)(this.alarmsHeader.sms52number16);
            simNumber += (char)(this.alarmsHeader.sms52number17);
            simNumber += (char)(this.alarmsHeader.sms52number18);
            simNumber += (char)(this.alarmsHeader.sms52number19);
                        
            return simNumber.TrimEnd('\0');
        }

        /// <summary>
        /// Key 52 writer. Each field is assigned from the matching index of the 20-byte array, so
        /// field 0 holds the first character.
        /// </summary>
        public void SetSMS52NumberString(string simNumber)
        {
            byte[] simNumberString;
            this.StringToSMSByteArray(simNumber, out simNumberString);

            this.alarmsHeader.sms52number0 = simNumberString[0];
            this.alarmsHeader.sms52number1 = simNumberString[1];
            this.alarmsHeader.sms52number2 = simNumberString[2];
            this.alarmsHeader.sms52number3 = simNumberString[3];
            this.alarmsHeader.sms52number4 = simNumberString[4];
            this.alarmsHeader.sms52number5 = simNumberString[5];
            this.alarmsHeader.sms52number6 = simNumberString[6];
            this.alarmsHeader.sms52number7 = simNumberString[7];
            this.alarmsHeader.sms52number8 = simNumberString[8];
            this.alarmsHeader.sms52number9 = simNumberString[9];
            this.alarmsHeader.sms52number10 = simNumberString[10];
            this.alarmsHeader.sms52number11 = simNumberString[11];
            this.alarmsHeader.sms52number12 = simNumberString[12];
            this.alarmsHeader.sms52number13 = simNumberString[13];
            this.alarmsHeader.sms52number14 = simNumberString[14];
            this.alarmsHeader.sms52number15 = simNumberString[15];
            this.alarmsHeader.sms52number16 = simNumberString[16];
            this.alarmsHeader.sms52number17 = simNumberString[17];
            this.alarmsHeader.sms52number18 = simNumberString[18];
            this.alarmsHeader.sms52number19 = simNumberString[19];
        }

        /// <summary>
        /// Alarm index 5, recipient index 0, key 61. Byte values above 127 become chars 128 to 255,
        /// not multi-byte decodings.
        /// </summary>
        public string GetSMS61NumberString()
        {
            string simNumber = "";

            simNumber += (char)(this.alarmsHeader.sms61number0);
            simNumber += (char)(this.alarmsHeader.sms61number1);
            simNumber += (char)(this.alarmsHeader.sms61number2);
            simNumber += (char)(this.alarmsHeader.sms61number3);
            simNumber += (char)(this.alarmsHeader.sms61number4);
            simNumber += (char)(this.alarmsHeader.sms61number5);
            simNumber += (char)(this.alarmsHeader.sms61number6);
            simNumber += (char)(this.alarmsHeader.sms61number7);
            simNumber += (char)(this.alarmsHeader.sms61number8);
            simNumber += (char)(this.alarmsHeader.sms61number9);
            simNumber += (char)(this.alarmsHeader.sms61number10);
            simNumber += (char)(this.alarmsHeader.sms61number11);
            simNumber += (char)(this.alarmsHeader.sms61number12);
            simNumber += (char)(this.alarmsHeader.sms61number13);
            simNumber += (char)(this.alarmsHeader.sms61number14);
            simNumber += (char)(this.alarmsHeader.sms61number15);
            simNumber += (char)(this.alarmsHeader.sms61number16);
            simNumber += (char)(this.alarmsHeader.sms61number17);
            simNumber += (char)(this.alarmsHeader.sms61number18);
            simNumber += (char)(this.alarmsHeader.sms61number19);
                        
            return simNumber.TrimEnd('\0');
        }

        /// <summary>
        /// Key 61 writer. The slot is overwritten in full, with no merge with the old number.
        /// </summary>
        public void SetSMS61NumberString(string simNumber)
        {
            byte[] simNumberString;
            this.StringToSMSByteArray(simNumber, out simNumberString);

            this.alarmsHeader.sms61number0 = simNumberString[0];
            this.alarmsHeader.sms61number1 = simNumberString[1];
            this.alarmsHeader.sms61number2 = simNumberString[2];
            this.alarmsHeader.sms61number3 = simNumberString[3];
            this.alarmsHeader.sms61number4 = simNumberString[4];
            this.alarmsHeader.sms61number5 = simNumberString[5];
            this.alarmsHeader.sms61number6 = simNumberString[6];
            this.alarmsHeader.sms61number7 = simNumberString[7];
            this.alarmsHeader.sms61number8 = simNumberString[8];
            this.alarmsHeader.sms61number9 = simNumberString[9];
            this.alarmsHeader.sms61number10 = simNumberString[10];
            this.alarmsHeader.sms61number11 = simNumberString[11];
            this.alarmsHeader.sms61number12 = simNumberString[12];
            this.alarmsHeader.sms61number13 = simNumberString[13];
            this.alarmsHeader.sms61number14 = simNumberString[14];
            this.alarmsHeader.sms61number15 = simNumberString[15];
            this.alarmsHeader.sms61number16 = simNumberString[16];
            this.alarmsHeader.sms61number17 = simNumberString[17];
            this.alarmsHeader.sms61number18 = simNumberString[18];
            this.alarmsHeader.sms61number19 = simNumberString[19];
        }

        /// <summary>
        /// Alarm index 5, recipient index 1, key 6*10+2 = 62. The returned string is at most 20
        /// characters long, which the SMS upload loop depends on to fill exactly 20 bytes.
        /// </summary>
        public string GetSMS62NumberString()
        {
            string simNumber = "";

            simNumber += (char)(this.alarmsHeader.sms62number0);
            simNumber += (char)(this.alarmsHeader.sms62number1);
            simNumber += (char)(this.alarmsHeader.sms62number2);
            simNumber += (char)(this.alarmsHeader.sms62number3);
            simNumber += (char)(this.alarmsHeader.sms62number4);
            simNumber += (char)(this.alarmsHeader.sms62number5);
            simNumber += (char)(this.alarmsHeader.sms62number6);
            simNumber += (char)(this.alarmsHeader.sms62number7);
            simNumber += (char)(this.alarmsHeader.sms62number8);
            simNumber += (char)(this.alarmsHeader.sms62number9);
            simNumber += (char)(this.alarmsHeader.sms62number10);
            simNumber += (char)(this.alarmsHeader.sms62number11);
            simNumber += (char)(this.alarmsHeader.sms62number12);
            simNumber += (char)(this.alarmsHeader.sms62number13);
            simNumber += (char)(this.alarmsHeader.sms62number14);
            simNumber += (char)(this.alarmsHeader.sms62number15);
            simNumber += (char)(this.alarmsHeader.sms62number16);
            simNumber += (char)(this.alarmsHeader.sms62number17);
            simNumber += (char)(this.alarmsHeader.sms62number18);
            simNumber += (char)(this.alarmsHeader.sms62number19);
                        
            return simNumber.TrimEnd('\0');
        }

        /// <summary>
        /// Key 62 writer. Characters past the 20th are dropped by StringToSMSByteArray, not
        /// rejected.
        /// </summary>
        public void SetSMS62NumberString(string simNumber)
        {
            byte[] simNumberString;
            this.StringToSMSByteArray(simNumber, out simNumberString);

            this.alarmsHeader.sms62number0 = simNumberString[0];
            this.alarmsHeader.sms62number1 = simNumberString[1];
            this.alarmsHeader.sms62number2 = simNumberString[2];
            this.alarmsHeader.sms62number3 = simNumberString[3];
            this.alarmsHeader.sms62number4 = simNumberString[4];
            this.alarmsHeader.sms62number5 = simNumberString[5];
            this.alarmsHeader.sms62number6 = simNumberString[6];
            this.alarmsHeader.sms62number7 = simNumberString[7];
            this.alarmsHeader.sms62number8 = simNumberString[8];
            this.alarmsHeader.sms62number9 = simNumberString[9];
            this.alarmsHeader.sms62number10 = simNumberString[10];
            this.alarmsHeader.sms62number11 = simNumberString[11];
            this.alarmsHeader.sms62number12 = simNumberString[12];
            this.alarmsHeader.sms62number13 = simNumberString[13];
            this.alarmsHeader.sms62number14 = simNumberString[14];
            this.alarmsHeader.sms62number15 = simNumberString[15];
            this.alarmsHeader.sms62number16 = simNumberString[16];
            this.alarmsHeader.sms62number17 = simNumberString[17];
            this.alarmsHeader.sms62number18 = simNumberString[18];
            this.alarmsHeader.sms62number19 = simNumberString[19];
        }

        /// <summary>
        /// Alarm index 6, recipient index 0, key 71. With bytes '7', 13 and zeros, it returns "7"
        /// plus CR, and GetSMSNumberString reduces that to "7".
        /// </summary>
        public string GetSMS71NumberString()
        {
            string simNumber = "";

            simNumber += (char)(this.alarmsHeader.sms71number0);
            simNumber += (char)(this.alarmsHeader.sms71number1);
            simNumber += (char)(this.alarmsHeader.sms71number2);
            simNumber += (char)(this.alarmsHeader.sms71number3);
            simNumber += (char)(this.alarmsHeader.sms71number4);
            simNumber += (char)(this.alarmsHeader.sms71number5);
            simNumber += (char)(this.alarmsHeader.sms71number6);
            simNumber += (char)(this.alarmsHeader.sms71number7);
            simNumber += (char)(this.alarmsHeader.sms71number8);
            simNumber += (char)(this.alarmsHeader.sms71number9);
            simNumber += (char)(this.alarmsHeader.sms71number10);
            simNumber += (char)(this.alarmsHeader.sms71number11);
            simNumber += (char)(this.alarmsHeader.sms71number12);
            simNumber += (char)(this.alarmsHeader.sms71number13);
            simNumber += (char)(this.alarmsHeader.sms71number14);
            simNumber += (char)(this.alarmsHeader.sms71number15);
            simNumber += (char)(this.alarmsHeader.sms71number16);
            simNumber += (char)(this.alarmsHeader.sms71number17);
            simNumber += (char)(this.alarmsHeader.sms71number18);
            simNumber += (char)(this.alarmsHeader.sms71number19);
                        
            return simNumber.TrimEnd('\0');
        }

        /// <summary>
        /// Key 71 writer. No terminator is added here, so a direct call stores the string as given,
        /// padded with zeros.
        /// </summary>
        public void SetSMS71NumberString(string simNumber)
        {
            byte[] simNumberString;
            this.StringToSMSByteArray(simNumber, out simNumberString);

            this.alarmsHeader.sms71number0 = simNumberString[0];
            this.alarmsHeader.sms71number1 = simNumberString[1];
            this.alarmsHeader.sms71number2 = simNumberString[2];
            this.alarmsHeader.sms71number3 = simNumberString[3];
            this.alarmsHeader.sms71number4 = simNumberString[4];
            this.alarmsHeader.sms71number5 = simNumberString[5];
            this.alarmsHeader.sms71number6 = simNumberString[6];
            this.alarmsHeader.sms71number7 = simNumberString[7];
            this.alarmsHeader.sms71number8 = simNumberString[8];
            this.alarmsHeader.sms71number9 = simNumberString[9];
            this.alarmsHeader.sms71number10 = simNumberString[10];
            this.alarmsHeader.sms71number11 = simNumberString[11];
            this.alarmsHeader.sms71number12 = simNumberString[12];
            this.alarmsHeader.sms71number13 = simNumberString[13];
            this.alarmsHeader.sms71number14 = simNumberString[14];
            this.alarmsHeader.sms71number15 = simNumberString[15];
            this.alarmsHeader.sms71number16 = simNumberString[16];
            this.alarmsHeader.sms71number17 = simNumberString[17];
            this.alarmsHeader.sms71number18 = simNumberString[18];
            this.alarmsHeader.sms71number19 = simNumberString[19];
        }

        /// <summary>
        /// Alarm index 6, recipient index 1, key 7*10+2 = 72. The per-slot pattern is the same:
        /// twenty chars, trailing zeros removed.
        /// </summary>
        public string GetSMS72NumberString()
        {
            string simNumber = "";

            simNumber += (char)(this.alarmsHeader.sms72number0);
            simNumber += (char)(this.alarmsHeader.sms72number1);
            simNumber += (char)(this.alarmsHeader.sms72number2);
            simNumber += (char)(this.alarmsHeader.sms72number3);
            simNumber += (char)(this.alarmsHeader.sms72number4);
            simNumber += (char)(this.alarmsHeader.sms72number5);
            simNumber += (char)(this.alarmsHeader.sms72number6);
            simNumber += (char)(this.alarmsHeader.sms72number7);
            simNumber += (char)(this.alarmsHeader.sms72number8);
            simNumber += (char)(this.alarmsHeader.sms72number9);
            simNumber += (char)(this.alarmsHeader.sms72number10);
            simNumber += (char)(this.alarmsHeader.sms72number11);
            simNumber += (char)(this.alarmsHeader.sms72number12);
            simNumber += (char)(this.alarmsHeader.sms72number13);
            simNumber += (char)(this.alarmsHeader.sms72number14);
            simNumber += (char)(this.alarmsHeader.sms72number15);
            simNumber += (char)(this.alarmsHeader.sms72number16);
            simNumber += (char)(this.alarmsHeader.sms72number17);
            simNumber += (char)(this.alarmsHeader.sms72number18);
            simNumber += (char)(this.alarmsHeader.sms72number19);
                        
            return simNumber.TrimEnd('\0');
        }

        /// <summary>
        /// Key 72 writer. Twenty assignments copy the converted bytes in index order.
        /// </summary>
        public void SetSMS72NumberString(string simNumber)
        {
            byte[] simNumberString;
            this.StringToSMSByteArray(simNumber, out simNumberString);

            this.alarmsHeader.sms72number0 = simNumberString[0];
            this.alarmsHeader.sms72number1 = simNumberString[1];
            this.alarmsHeader.sms72number2 = simNumberString[2];
            this.alarmsHeader.sms72number3 = simNumberString[3];
            this.alarmsHeader.sms72number4 = simNumberString[4];
            this.alarmsHeader.sms72number5 = simNumberString[5];
            this.alarmsHeader.sms72number6 = simNumberString[6];
            this.alarmsHeader.sms72number7 = simNumberString[7];
            this.alarmsHeader.sms72number8 = simNumberString[8];
            this.alarmsHeader.sms72number9 = simNumberString[9];
            this.alarmsHeader.sms72number10 = simNumberString[10];
            this.alarmsHeader.sms72number11 = simNumberString[11];
            this.alarmsHeader.sms72number12 = simNumberString[12];
            this.alarmsHeader.sms72number13 = simNumberString[13];
            this.alarmsHeader.sms72number14 = simNumberString[14];
            this.alarmsHeader.sms72number15 = simNumberString[15];
            this.alarmsHeader.sms72number16 = simNumberString[16];
            this.alarmsHeader.sms72number17 = simNumberString[17];
            this.alarmsHeader.sms72number18 = simNumberString[18];
            this.alarmsHeader.sms72number19 = simNumberString[19];
        }

        /// <summary>
        /// Alarm index 7, recipient index 0, key 81, the last alarm index the key scheme maps.
        /// </summary>
        public string GetSMS81NumberString()
        {
            string simNumber = "";

            simNumber += (char)(this.alarmsHeader.sms81number0);
            simNumber += (char)(this.alarmsHeader.sms81number1);
            simNumber += (char)(this.alarmsHeader.sms81number2);
            simNumber += (char)(this.alarmsHeader.sms81number3);
            simNumber += (char)(this.alarmsHeader.sms81number4);
            simNumber += (char)(this.alarmsHeader.sms81number5);
            simNumber += (char)(this.alarmsHeader.sms81number6);
            simNumber += (char)(this.alarmsHeader.sms81number7);
            simNumber += (char)(this.alarmsHeader.sms81number8);
            simNumber += (char)(this.alarmsHeader.sms81number9);
            simNumber += (char)(this.alarmsHeader.sms81number10);
            simNumber += (char)(this.alarmsHeader.sms81number11);
            simNumber += (char)(this.alarmsHeader.sms81number12);
            simNumber += (char)(this.alarmsHeader.sms81number13);
            simNumber += (char)(this.alarmsHeader.sms81number14);
            simNumber += (char)(this.alarmsHeader.sms81number15);
            simNumber += (char)(this.alarmsHeader.sms81number16);
            simNumber += (char)(this.alarmsHeader.sms81number17);
            simNumber += (char)(this.alarmsHeader.sms81number18);
            simNumber += (char)(this.alarmsHeader.sms81number19);
                        
            return simNumber.TrimEnd('\0');
        }

        /// <summary>
        /// Key 81 writer. A null string throws before any field changes, so the old number stays
        /// intact.
        /// </summary>
        public void SetSMS81NumberString(string simNumber)
        {
            byte[] simNumberString;
            this.StringToSMSByteArray(simNumber, out simNumberString);

            this.alarmsHeader.sms81number0 = simNumberString[0];
            this.alarmsHeader.sms81number1 = simNumberString[1];
            this.alarmsHeader.sms81number2 = simNumberString[2];
            this.alarmsHeader.sms81number3 = simNumberString[3];
            this.alarmsHeader.sms81number4 = simNumberString[4];
            this.alarmsHeader.sms81number5 = simNumberString[5];
            this.alarmsHeader.sms81number6 = simNumberString[6];
            this.alarmsHeader.sms81number7 = simNumberString[7];
            this.alarmsHeader.sms81number8 = simNumberString[8];
            this.alarmsHeader.sms81number9 = simNumberString[9];
            this.alarmsHeader.sms81number10 = simNumberString[10];
            this.alarmsHeader.sms81number11 = simNumberString[11];
            this.alarmsHeader.sms81number12 = simNumberString[12];
            this.alarmsHeader.sms81number13 = simNumberString[13];
            this.alarmsHeader.sms81number14 = simNumberString[14];
            this.alarmsHeader.sms81number15 = simNumberString[15];
            this.alarmsHeader.sms81number16 = simNumberString[16];
            this.alarmsHeader.sms81number17 = simNumberString[17];
            this.alarmsHeader.sms81number18 = simNumberString[18];
            this.alarmsHeader.sms81number19 = simNumberString[19];
        }

        /// <summary>
        /// Alarm index 7, recipient index 1, key 8*10+2 = 82, the highest key any SMS switch
        /// accepts.
        /// </summary>
        public string GetSMS82NumberString()
        {
            string simNumber = "";

            simNumber += (char)(this.alarmsHeader.sms82number0);
            simNumber += (char)(this.alarmsHeader.sms82number1);
            simNumber += (char)(this.alarmsHeader.sms82number2);
            simNumber += (char)(this.alarmsHeader.sms82number3);
            simNumber += (char)(this.alarmsHeader.sms82number4);
            simNumber += (char)(this.alarmsHeader.sms82number5);
            simNumber += (char)(this.alarmsHeader.sms82number6);
            simNumber += (char)(this.alarmsHeader.sms82number7);
            simNumber += (char)(this.alarmsHeader.sms82number8);
            simNumber += (char)(this.alarmsHeader.sms82number9);
            simNumber += (char)(this.alarmsHeader.sms82number10);
            simNumber += (char)(this.alarmsHeader.sms82number11);
            simNumber += (char)(this.alarmsHeader.sms82number12);
            simNumber += (char)(this.alarmsHeader.sms82number13);
            simNumber += (char)(this.alarmsHeader.sms82number14);
            simNumber += (char)(this.alarmsHeader.sms82number15);
            simNumber += (char)(this.alarmsHeader.sms82number16);
            simNumber += (char)(this.alarmsHeader.sms82number17);
            simNumber += (char)(this.alarmsHeader.sms82number18);
            simNumber += (char)(this.alarmsHeader.sms82number19);
                        
            return simNumber.TrimEnd('\0');
        }

        /// <summary>
        /// Key 82 writer. It fills all twenty fields from the converted array, so the previous
        /// number is fully replaced.
        /// </summary>
        public void SetSMS82NumberString(string simNumber)
        {
            byte[] simNumberString;
            this.StringToSMSByteArray(simNumber, out simNumberString);

            this.alarmsHeader.sms82number0 = simNumberString[0];
            this.alarmsHeader.sms82number1 = simNumberString[1];
            this.alarmsHeader.sms82number2 = simNumberString[2];
            this.alarmsHeader.sms82number3 = simNumberString[3];
            this.alarmsHeader.sms82number4 = simNumberString[4];
            this.alarmsHeader.sms82number5 = simNumberString[5];
            this.alarmsHeader.sms82number6 = simNumberString[6];
            this.alarmsHeader.sms82number7 = simNumberString[7];
            this.alarmsHeader.sms82number8 = simNumberString[8];
            this.alarmsHeader.sms82number9 = simNumberString[9];
            this.alarmsHeader.sms82number10 = simNumberString[10];
            this.alarmsHeader.sms82number11 = simNumberString[11];
            this.alarmsHeader.sms82number12 = simNumberString[12];
            this.alarmsHeader.sms82number13 = simNumberString[13];
            this.alarmsHeader.sms82number14 = simNumberString[14];
            this.alarmsHeader.sms82number15 = simNumberString[15];
            this.alarmsHeader.sms82number16 = simNumberString[16];
            this.alarmsHeader.sms82number17 = simNumberString[17];
            this.alarmsHeader.sms82number18 = simNumberString[18];
            this.alarmsHeader.sms82number19 = simNumberString[19];
        }

        /// <summary>
        /// Creates the mirror and seeds it with the current record through SetAlarmsHeader,
        /// replacing the defaults its constructor set. Call this before the Create…ByteArray
        /// methods if their values should be recorded. Calling it again starts a new mirror from
        /// the record at that moment in place of the earlier one.
        /// </summary>
        public void InitialiseUploadModifyAlarmsHeader()
        {
            this.uploadModifyAlarmsHeader = new OblaLix();
            this.uploadModifyAlarmsHeader.SetAlarmsHeader(this.alarmsHeader);
        }

        /// <summary>
        /// Allocates dataLength plus 4 bytes and writes a four-byte header: the command code low
        /// byte then high byte, then dataLength low byte then high byte. It returns 4, the index
        /// where the payload starts. Example: code 0x0300 with length 33 gives header bytes 0x00,
        /// 0x03, 0x21, 0x00 in a 37-byte array. Only bits 0 to 15 of dataLength reach the header.
        /// </summary>
        private int InitUploadCommandArray(ushort commandCode, int dataLength, out byte[] commandArray)
        {
            int arrayIndex = 4;

            commandArray = new byte[dataLength + 4];

            commandArray[0] = (byte)(commandCode & 0xFF);
            commandArray[1] = (byte)(commandCode >> 8);
            commandArray[2] = (byte)(dataLength & 0xFF);
            commandArray[3] = (byte)(dataLength >> 8);

            return arrayIndex;
        }

        /// <summary>
        /// Builds one alarm's settings command: a header with code 0x0300 and 33 payload bytes,
        /// then the alarm index as one byte, the enable/file word, the persistence/priority word,
        /// the low, high and hysteresis floats, and 16 zero bytes. The 33 counts 1+2+2+4+4+4+16.
        /// StandardTypeByteArrayConversions writes the multi-byte values, and each count it returns
        /// advances arrayIndex.
        /// </summary>
        public void CreateUploadAlarmsByteArray(out byte[] commandArray, int alarmNumber)
        {
            int arrayIndex = this.InitUploadCommandArray(0x0300, 33, out commandArray);

            // Only the low 8 bits of alarmNumber are written, and the valid indices 0 to 7 pass
            // through unchanged. An index outside that range still builds a command, with zero
            // words and levels.
            commandArray[arrayIndex++] = (byte)alarmNumber;

            // The values are read once into locals, so the command and the mirror receive the same
            // numbers.
            ushort alarmEnableFile = this.GetAlarmEnableFile(alarmNumber);
            ushort alarmPersistencePriority = this.GetAlarmPersistancePriority(alarmNumber);
            float alarmLowLevel = this.GetAlarmLowLevel(alarmNumber);
            float alarmHighLevel = this.GetAlarmHighLevel(alarmNumber);
            float alarmHysteresis = this.GetAlarmHysteresisLevel(alarmNumber);

            arrayIndex += StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(alarmEnableFile, commandArray, arrayIndex);
            arrayIndex += StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(alarmPersistencePriority, commandArray, arrayIndex);
            arrayIndex += StandardTypeByteArrayConversions.CopyFloatIntoByteArray(alarmLowLevel, commandArray, arrayIndex);
            arrayIndex += StandardTypeByteArrayConversions.CopyFloatIntoByteArray(alarmHighLevel, commandArray, arrayIndex);
            arrayIndex += StandardTypeByteArrayConversions.CopyFloatIntoByteArray(alarmHysteresis, commandArray, arrayIndex);

            // Pads the payload to its declared length, after which arrayIndex equals the array's
            // length of 37.
            for (int i = 0; i < 16; i++) commandArray[arrayIndex++] = 0;

            // Copies exactly the five values just packed, at the same alarm index, into the
            // mirror. Its other alarms and its SMS fields are left as they were.
            if (this.uploadModifyAlarmsHeader != null)
            {
                this.uploadModifyAlarmsHeader.SetAlarmEnableFile(alarmNumber, alarmEnableFile);
                this.uploadModifyAlarmsHeader.SetAlarmPersistancePriority(alarmNumber, alarmPersistencePriority);
                this.uploadModifyAlarmsHeader.SetAlarmLowLevel(alarmNumber, alarmLowLevel);
                this.uploadModifyAlarmsHeader.SetAlarmHighLevel(alarmNumber, alarmHighLevel);
                this.uploadModifyAlarmsHeader.SetAlarmHysteresisLevel(alarmNumber, alarmHysteresis);
            }
        }

        /// <summary>
        /// Builds one alarm's SMS command: a header with code 0x0301 and 64 payload bytes, then the
        /// alarm index byte. For recipient 0 and then recipient 1 it writes a 16-bit enable/minutes
        /// word and a 20-byte number field, followed by 19 zero bytes. The 64 counts
        /// 1+(2+20)+(2+20)+19. The numbers come from GetSMSNumberStringForUpload, so a stored CR is
        /// sent along with the digits.
        /// </summary>
        public void CreateUploadAlarmsSMSByteArray(out byte[] commandArray, int alarmNumber)
        {
            int arrayIndex = this.InitUploadCommandArray(0x0301, 64, out commandArray);

            commandArray[arrayIndex++] = (byte)alarmNumber;

            arrayIndex += StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(this.GetAlarmTimeEnabled(alarmNumber, 0), commandArray, arrayIndex);

            string smsString = this.GetSMSNumberStringForUpload(alarmNumber, 0);

            // Copies at most 20 characters, each narrowed to a byte. The per-slot getters never
            // return more than 20 characters, so every character is copied.
            int i = 0;
            for (; i < smsString.Length && i < 20; i++)
            {
                commandArray[arrayIndex++] = (byte)smsString[i];
            }

            // Padding starts at the string's length and fills the field up to 20 bytes, so a
            // 20-character string gets none. Example: "42" plus CR has length 3, so 17 zeros
            // follow.
            i = smsString.Length;
            for (; i < 20; i++)
            {
                commandArray[arrayIndex++] = 0;
            }

            
            // The second recipient's word follows directly after the first recipient's 20-byte
            // field. With two bytes per word, recipient 0 occupies array positions 5 to 26,
            // recipient 1 occupies 27 to 48, and the trailing zeros fill 49 to 67.
            arrayIndex += StandardTypeByteArrayConversions.CopyUInt16IntoByteArray(this.GetAlarmTimeEnabled(alarmNumber, 1), commandArray, arrayIndex);

            smsString = this.GetSMSNumberStringForUpload(alarmNumber, 1);

            i = 0;
            for (; i < smsString.Length && i < 20; i++)
            {
                commandArray[arrayIndex++] = (byte)smsString[i];
            }

            i = smsString.Length;
            for (; i < 20; i++)
            {
                commandArray[arrayIndex++] = 0;
            }


            // Fills the rest of the declared 64-byte payload, so arrayIndex ends at 68, the array
            // length.
            for (i = 0; i < 19; i++)
            {
                commandArray[arrayIndex++] = 0;
            }

            // Copies both recipients' raw words and numbers into the mirror, leaving its
            // alarm-level fields for CreateUploadAlarmsByteArray to update.
            if (this.uploadModifyAlarmsHeader != null)
            {
                this.uploadModifyAlarmsHeader.SetAlarmTimeEnabled(alarmNumber, 0, this.GetAlarmTimeEnabled(alarmNumber, 0));
                this.uploadModifyAlarmsHeader.SetAlarmTimeEnabled(alarmNumber, 1, this.GetAlarmTimeEnabled(alarmNumber, 1));

                // The numbers pass through GetSMSNumberString and SetSMSNumberString, which strip
                // and re-append the CR, so the mirror stores the same terminated form that was
                // packed. A 20-character number without a terminator gains one that the 20-byte
                // field cuts off again, so it also matches.
                this.uploadModifyAlarmsHeader.SetSMSNumberString(alarmNumber, 0, this.GetSMSNumberString(alarmNumber, 0));
                this.uploadModifyAlarmsHeader.SetSMSNumberString(alarmNumber, 1, this.GetSMSNumberString(alarmNumber, 1));
            }
        }
    }
}
