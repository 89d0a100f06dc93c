// Stands in for a data logger on a serial line, and for the Hayes modem in front of it when
// started with "modem". It answers the logger protocol written down at the top of
// 003_norvetor/src/serialComms/SerialCommsBase.cs from the headers and recordings it holds:
// two recording files (pressure and a digital total, one sample a minute, made from its own
// clock and a simple signal, whose latest values are the channels' last readings), a belvozo,
// talvovik, syririo, telemetry header and pritalix. An upload changes the talvovik (identity,
// clock, stop/restart/disable of a file, a channel's calibration) and the syririo (manual
// control pressure, which it takes as its target and present pressure). As a modem it
// dials (CONNECT, then the bytes go to the logger), hangs up, and keeps SMS: +CMGS stores a
// sent one (printed as "SMS <pdu>"), +CMGL lists the received ones, +CMGD deletes one.
// It prints each data request ("data <file> <from> <length>").
// Usage: LoggerStandIn.exe <port> [modem] [badchecksum=N] [nack=N] [silent] [failafter=N]
//   badchecksum=N  the first N reply frames go out with a wrong checksum
//   nack=N         the first N commands are answered with a nack
//   silent         logger commands get no answer
//   failafter=N    the replies to logger commands after the first N go out with a wrong checksum
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text;
using System.Threading;
using valbeLia;

namespace LoggerStandIn
{
    public class Program
    {
        const byte Ack = 0x06;
        const byte Nack = 0x15;
        const int UploadBlockSize = 256;
        const int ReplyBlockSize = 1024;
        const int RecordingMinutes = 60;

        static SerialPort port;
        static bool modem, silent, connected, echo = true, verbose = true, smsBody;
        static int badChecksums, nacks, failAfter = -1;
        static StringBuilder modemLine = new StringBuilder();
        static SortedDictionary<int, string> receivedSms = new SortedDictionary<int, string>();
        static int nextSmsReference = 1;
        static DateTime lastByteTime = DateTime.Now;

        static List<byte> protocolBytes = new List<byte>();
        static bool uploading;
        static int uploadBlockCount;

        static tormeTro.TormeTroStruct generic;
        static ValbeLia logger = new ValbeLia();
        static byte[] controllerHeader, telemetryHeader, alarmsHeader;
        static TimeSpan clockOffset = TimeSpan.Zero;
        static DateTime[] recordStart = new DateTime[8];
        static DateTime[] recordStop = new DateTime[8];

        static int Main(string[] args)
        {
            foreach (string arg in args)
            {
                if (arg == "modem") modem = true;
                if (arg == "silent") silent = true;
                if (arg.StartsWith("badchecksum=")) badChecksums = int.Parse(arg.Substring(12));
                if (arg.StartsWith("nack=")) nacks = int.Parse(arg.Substring(5));
                if (arg.StartsWith("failafter=")) failAfter = int.Parse(arg.Substring(10));
            }
            Settings.SettingsManager.Initialize("LoggerStandIn");
            SetUpHeaders();
            receivedSms[1] = "07911326040000F0040B911346610089F60000208062917314080CC8F71D14969741F977FD07";
            receivedSms[2] = "07911326040000F0040B911346610089F6000020806291731408054F79D87D01";

            port = new SerialPort(args[0], 115200, Parity.None, 8, StopBits.One);
            port.ReadTimeout = 100;
            port.Open();
            Console.WriteLine("ready " + args[0]);
            for (;;)
            {
                int value;
                try
                {
                    value = port.ReadByte();
                }
                catch (TimeoutException)
                {
                    // "+++" followed by a second of quiet takes a connected modem to command mode.
                    if (modem && connected && (DateTime.Now - lastByteTime).TotalMilliseconds > 800 && EndsWithPlusPlusPlus())
                    {
                        // Only the silence after the last '+' is checked here, as more than 800 ms
                        // without a byte; a Hayes modem also needs a guard time of silence before
                        // the first '+' before it treats "+++" as an escape.
                        connected = false;
                        protocolBytes.Clear();
                        ModemResult("0", "OK");
                    }
                    continue;
                }
                lastByteTime = DateTime.Now;
                if (modem && !connected)
                {
                    ModemByte((byte)value);
                }
                else
                {
                    ProtocolByte((byte)value);
                }
            }
        }

        static bool EndsWithPlusPlusPlus()
        {
            int count = protocolBytes.Count;
            return count >= 3 && protocolBytes[count - 1] == '+' && protocolBytes[count - 2] == '+' && protocolBytes[count - 3] == '+';
        }

        #region Modem
        static void ModemByte(byte value)
        {
            if (smsBody)
            {
                // A modem in PDU mode drops the message when ESC (0x1B) arrives instead of Ctrl-Z
                // (0x1A). In this stub every byte other than 0x1A, ESC included, goes into the
                // stored text, and the length given after "AT+CMGS=" is never read.
                if (value == 0x1A)
                {
                    smsBody = false;
                    Console.WriteLine("SMS " + modemLine);
                    modemLine.Clear();
                    Write("\r\n+CMGS: " + (nextSmsReference++) + "\r\n");
                    ModemResult("0", "OK");
                }
                else
                {
                    modemLine.Append((char)value);
                }
                return;
            }
            if (echo)
            {
                port.Write(new byte[] { value }, 0, 1);
            }
            if (value != '\r')
            {
                modemLine.Append((char)value);
                return;
            }
            string line = modemLine.ToString();
            modemLine.Clear();
            int at = line.ToUpper().IndexOf("AT");
            if (at >= 0)
            {
                ModemCommand(line.Substring(at).ToUpper());
            }
        }

        static void ModemCommand(string command)
        {
            if (command.StartsWith("ATD"))
            {
                // A real modem dials the number and can answer NO CARRIER, BUSY or NO ANSWER. This
                // stub ignores the number, always connects and always reports CONNECT 9600,
                // whatever speed the serial port runs at.
                connected = true;
                protocolBytes.Clear();
                ModemResult("1", "CONNECT 9600");
            }
            else if (command.StartsWith("AT+CMGS="))
            {
                smsBody = true;
                Write("\r\n> ");
            }
            else if (command.StartsWith("AT+CMGL"))
            {
                // The status argument of AT+CMGL is ignored: every stored message is listed, each
                // with status 1 (received, read). A modem lists only the messages that match the
                // status it was asked for.
                foreach (KeyValuePair<int, string> sms in receivedSms)
                {
                    Write("\r\n+CMGL: " + sms.Key + ",1,," + (sms.Value.Length / 2 - 8) + "\r\n" + sms.Value);
                }
                Write("\r\n");
                ModemResult("0", "OK");
            }
            else if (command.StartsWith("AT+CMGD="))
            {
                int index;
                bool deleted = int.TryParse(command.Substring(8), out index) && receivedSms.Remove(index);
                ModemResult(deleted ? "0" : "4", deleted ? "OK" : "ERROR");
            }
            else if (command.StartsWith("AT+CSCA?"))
            {
                // This is a fixed reply. A modem answers AT+CSCA? with the service-centre number
                // stored on its SIM.
                Write("\r\n+CSCA: \"+447700900100\",145\r\n");
                ModemResult("0", "OK");
            }
            else if (command.StartsWith("AT+CSQ"))
            {
                // This is a fixed signal-quality reply. A modem reports the measured signal
                // strength and bit error rate here.
                Write("\r\n+CSQ: 20,0\r\n");
                ModemResult("0", "OK");
            }
            else
            {
                // Any other command gets OK, unknown ones included; a Hayes modem answers ERROR to
                // a command it does not recognise.
                if (command.StartsWith("ATZ"))
                {
                    echo = true;
                    verbose = true;
                }
                int e = command.IndexOf('E', 2);
                if (e > 0 && e + 1 < command.Length && char.IsDigit(command[e + 1])) echo = command[e + 1] != '0';
                int v = command.IndexOf('V', 2);
                if (v > 0 && v + 1 < command.Length && char.IsDigit(command[v + 1])) verbose = command[v + 1] != '0';
                ModemResult("0", "OK");
            }
        }

        static void ModemResult(string numeric, string text)
        {
            Write(verbose ? "\r\n" + text + "\r\n" : numeric + "\r");
        }

        static void Write(string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            port.Write(bytes, 0, bytes.Length);
        }
        #endregion

        #region Logger protocol
        static void ProtocolByte(byte value)
        {
            protocolBytes.Add(value);
            if (uploading)
            {
                UploadByte(value);
                return;
            }
            // A command ends with its two end bytes after "GMRG" (or "SILO") and the sync pair.
            int count = protocolBytes.Count;
            if (value != 0x43 || count < 2 || protocolBytes[count - 2] != 0x43)
            {
                return;
            }
            string text = Encoding.ASCII.GetString(protocolBytes.ToArray());
            int start = Math.Max(text.LastIndexOf("GMRGAA"), text.LastIndexOf("SILOAA"));
            if (start < 0)
            {
                protocolBytes.Clear();
                return;
            }
            byte[] frame = Unescape(protocolBytes, start + 6, count - 2);
            protocolBytes.Clear();
            if (silent)
            {
                return;
            }
            if (failAfter == 0)
            {
                badChecksums = int.MaxValue;
            }
            failAfter--;
            if (nacks > 0 || !ChecksumGood(frame))
            {
                nacks--;
                port.Write(new byte[] { Nack }, 0, 1);
                return;
            }
            Command(frame);
        }

        static void Command(byte[] frame)
        {
            byte[] body = new byte[frame.Length - 12];
            Array.Copy(frame, 10, body, 0, body.Length);
            UpdateRecordings();
            switch ((char)body[0])
            {
                case 'g':
                    byte[] genericBytes;
                    tormeTro.TormeTro.CopyGenericHeaderIntoByteArray(generic, out genericBytes);
                    Reply(genericBytes, null);
                    break;
                case 'l':
                    Reply(LoggerHeaderBytes(), null);
                    break;
                case 'f':
                    Reply(FileHeaderBytes(body[1]), null);
                    break;
                case 'c':
                    Reply(controllerHeader, null);
                    break;
                case 't':
                    Reply(telemetryHeader, null);
                    break;
                case 'A':
                    Reply(alarmsHeader, null);
                    break;
                case 'a':
                    Console.WriteLine("data " + body[1] + " 0 all");
                    Reply(FileHeaderBytes(body[1]), FileData(body[1], 0, int.MaxValue));
                    break;
                case 'd':
                    Console.WriteLine("data " + body[1] + " " + BitConverter.ToUInt32(body, 2) + " " + BitConverter.ToUInt32(body, 6));
                    Reply(FileHeaderBytes(body[1]), FileData(body[1], (int)BitConverter.ToUInt32(body, 2), (int)BitConverter.ToUInt32(body, 6)));
                    break;
                case 'w':
                    port.Write(new byte[] { (byte)'w' }, 0, 1);
                    uploading = true;
                    uploadBlockCount = 0;
                    break;
            }
        }

        /// <summary>
        /// Data frames (type 1) first, then the header frames (type 0), then the empty end frame;
        /// each waits for the ack and is sent again after a nack.
        /// </summary>
        static void Reply(byte[] header, byte[] data)
        {
            uint address = 0;
            if (data != null)
            {
                for (int offset = 0; offset < data.Length; offset += ReplyBlockSize)
                {
                    int length = Math.Min(ReplyBlockSize, data.Length - offset);
                    SendFrame(1, address, data, offset, length);
                    address += (uint)length;
                }
            }
            for (int offset = 0; offset < header.Length; offset += ReplyBlockSize)
            {
                int length = Math.Min(ReplyBlockSize, header.Length - offset);
                SendFrame(0, address, header, offset, length);
                address += (uint)length;
            }
            SendFrame(0, address, header, 0, 0);
        }

        static void SendFrame(byte type, uint address, byte[] source, int offset, int length)
        {
            List<byte> plain = new List<byte>();
            plain.Add(0);
            plain.Add(type);
            plain.AddRange(BitConverter.GetBytes(address));
            plain.AddRange(BitConverter.GetBytes((uint)length));
            for (int i = 0; i < length; i++) plain.Add(source[offset + i]);
            ushort crc = Crc(plain, 0, plain.Count);
            for (int tries = 0; tries < 5; tries++)
            {
                List<byte> frame = new List<byte>();
                frame.Add(0x41);
                frame.Add(0x41);
                List<byte> escaped = new List<byte>(plain);
                escaped.Add((byte)(badChecksums > 0 ? ~crc & 0xFF : crc & 0xFF));
                escaped.Add((byte)(crc >> 8));
                badChecksums--;
                foreach (byte b in escaped)
                {
                    if (b == 0x41 || b == 0x43 || b == 0x45)
                    {
                        frame.Add(0x45);
                        frame.Add((byte)(b + 0x10));
                    }
                    else
                    {
                        frame.Add(b);
                    }
                }
                frame.Add(0x43);
                frame.Add(0x43);
                port.Write(frame.ToArray(), 0, frame.Count);
                if (ReadAckNack() == Ack)
                {
                    return;
                }
            }
        }

        static int ReadAckNack()
        {
            DateTime until = DateTime.Now.AddSeconds(3);
            while (DateTime.Now < until)
            {
                try
                {
                    int value = port.ReadByte();
                    if (value == Ack || value == Nack) return value;
                }
                catch (TimeoutException)
                {
                }
            }
            return -1;
        }

        /// <summary>
        /// The upload packet comes in blocks: each full block is acked; the last one, which ends
        /// the packet, is acked only if the packet's checksum is good and then applied.
        /// </summary>
        static void UploadByte(byte value)
        {
            uploadBlockCount++;
            int count = protocolBytes.Count;
            int start = protocolBytes.IndexOf(0x41);
            if (value == 0x43 && count >= 2 && protocolBytes[count - 2] == 0x43 && start >= 0)
            {
                byte[] frame = Unescape(protocolBytes, start + 2, count - 2);
                protocolBytes.Clear();
                uploadBlockCount = 0;
                if (!ChecksumGood(frame))
                {
                    port.Write(new byte[] { Nack }, 0, 1);
                    return;
                }
                uploading = false;
                port.Write(new byte[] { Ack }, 0, 1);
                ApplyUpload(frame);
            }
            else if (uploadBlockCount == UploadBlockSize)
            {
                uploadBlockCount = 0;
                port.Write(new byte[] { Ack }, 0, 1);
            }
        }

        /// <summary>
        /// Each upload record is the command code, the payload length and the payload.
        /// </summary>
        static void ApplyUpload(byte[] frame)
        {
            int position = 10;
            while (position + 4 <= frame.Length - 2)
            {
                SYBEVANUploadCommands code = (SYBEVANUploadCommands)BitConverter.ToUInt16(frame, position);
                int length = BitConverter.ToUInt16(frame, position + 2);
                position += 4;
                Console.WriteLine("upload " + code);
                switch (code)
                {
                    case SYBEVANUploadCommands.Identity:
                        logger.SetIdentityString(Encoding.ASCII.GetString(frame, position, length).TrimEnd('\0'));
                        break;
                    case SYBEVANUploadCommands.Real_Time:
                        clockOffset = new DateTime(2000 + frame[position + 5], frame[position + 4], frame[position + 3], frame[position + 2], frame[position + 1], frame[position]) - DateTime.Now;
                        break;
                    case SYBEVANUploadCommands.Stop:
                        logger.SetRecordingStatus(frame[position], RecordingStatus.Stopped);
                        recordStop[frame[position]] = Now();
                        break;
                    case SYBEVANUploadCommands.Restart:
                        logger.SetRecordingStatus(frame[position], RecordingStatus.Recording);
                        recordStart[frame[position]] = MinuteOf(Now());
                        break;
                    case SYBEVANUploadCommands.Disable_File:
                        logger.SetRecordingStatus(frame[position], RecordingStatus.Disabled);
                        break;
                    case SYBEVANUploadCommands.Analogue_Calibration:
                        SetCalibration(frame, position);
                        break;
                    case ManualControlPressure:
                        // Manual control pressure, in decimetres: the target and present
                        // pressure of the syririo follow it.
                        Array.Copy(frame, position, controllerHeader, 46, 2);
                        Array.Copy(frame, position, controllerHeader, 38, 2);
                        Array.Copy(frame, position, controllerHeader, 40, 2);
                        break;
                }
                position += length;
            }
        }

        const SYBEVANUploadCommands ManualControlPressure = (SYBEVANUploadCommands)269;

        /// <summary>
        /// The channel, point count, full scale, shift, decimal points, a spare byte, then the
        /// five X and five Y words.
        /// </summary>
        static void SetCalibration(byte[] frame, int position)
        {
            int channel = frame[position];
            GCRLoggerHardwareChannelHeaderStruct header = logger.loggerChannelHeaders[channel];
            header.analogueCalibrationPointCount = BitConverter.ToUInt16(frame, position + 1);
            header.analogueCalibrationFSD = BitConverter.ToUInt16(frame, position + 3);
            header.analogueCalibrationShiftValue = BitConverter.ToUInt16(frame, position + 5);
            header.decimalPoints = frame[position + 7];
            ushort[] words = new ushort[10];
            for (int i = 0; i < 10; i++)
            {
                words[i] = BitConverter.ToUInt16(frame, position + 9 + 2 * i);
            }
            header.analogueCalibrationX0 = words[0];
            header.analogueCalibrationX1 = words[1];
            header.analogueCalibrationX2 = words[2];
            header.analogueCalibrationX3 = words[3];
            header.analogueCalibrationX4 = words[4];
            header.analogueCalibrationY0 = words[5];
            header.analogueCalibrationY1 = words[6];
            header.analogueCalibrationY2 = words[7];
            header.analogueCalibrationY3 = words[8];
            header.analogueCalibrationY4 = words[9];
            logger.loggerChannelHeaders[channel] = header;
        }

        static byte[] Unescape(List<byte> bytes, int from, int to)
        {
            List<byte> plain = new List<byte>();
            for (int i = from; i < to; i++)
            {
                if (bytes[i] == 0x45 && i + 1 < to)
                {
                    i++;
                    plain.Add((byte)(bytes[i] - 0x10));
                }
                else
                {
                    plain.Add(bytes[i]);
                }
            }
            return plain.ToArray();
        }

        static bool ChecksumGood(byte[] frame)
        {
            if (frame.Length < 12) return false;
            ushort crc = Crc(new List<byte>(frame), 0, frame.Length - 2);
            return frame[frame.Length - 2] == (crc & 0xFF) && frame[frame.Length - 1] == (crc >> 8);
        }

        static ushort Crc(List<byte> bytes, int start, int length)
        {
            ushort crc = 0;
            for (int i = start; i < start + length; i++)
            {
                crc ^= bytes[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (ushort)((crc & 1) == 1 ? (crc >> 1) ^ 0xA001 : crc >> 1);
                }
            }
            return crc;
        }
        #endregion

        #region Stored state
        static DateTime Now()
        {
            return DateTime.Now + clockOffset;
        }

        static DateTime MinuteOf(DateTime time)
        {
            return new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, 0);
        }

        /// <summary>
        /// File 0 logs the pressure channel as an average, file 1 the total of a digital channel;
        /// the other six files are disabled.
        /// </summary>
        static void SetUpHeaders()
        {
            logger.SetDefaultHeader();
            logger.SetIdentityString("STAND-IN LOGGER");
            logger.SetLoggerSerial(4321);
            logger.SetHardwareChannel(0, 1);
            logger.SetLoggingMode(0, LoggingModes.Average);
            logger.SetHardwareChannel(1, 0);
            logger.SetLoggingMode(1, LoggingModes.Cumulative);
            logger.SetHardwareChannelCal(1, 1, 1);
            for (int file = 0; file < 8; file++)
            {
                logger.loggerFileDataHeaders[file].fileNumber = (byte)file;
                logger.loggerFileDataHeaders[file].cyclic = 0;
                logger.loggerFileDataHeaders[file].memoryFirstAddress = 0;
                logger.loggerFileDataHeaders[file].memoryLastAddress = 65535;
                logger.SetDataLoggingRate(file, 0, 1, 0, 0);
                logger.SetRecordingStatus(file, file < 2 ? RecordingStatus.Recording : RecordingStatus.Disabled);
                recordStart[file] = MinuteOf(Now()).AddMinutes(-RecordingMinutes);
                logger.SetRecordStartTime(file, 0, recordStart[file].Minute, recordStart[file].Hour, recordStart[file].Day, recordStart[file].Month, recordStart[file].Year);
            }

            controllerHeader = new byte[evtaTia.EvtaTia.GetControllerHeaderSize()];
            telemetryHeader = new byte[gcrTelemetryHeader.GCRTelemetryHeader.GetTelemetryHeaderSize()];
            alarmsHeader = new byte[oblaLix.OblaLix.GetAlarmsHeaderSize()];
            generic = new tormeTro.TormeTroStruct();
            generic.genericHeaderType = 1;
            generic.loggerHeaderType = 1;
            generic.loggerHeaderLength = (ushort)(ValbeLia.GetLoggerHeaderSize() + logger.loggerHeader.hardwareChannels * ValbeLia.GetLoggerHardwareChannelHeaderSize());
            generic.telemetryHeaderType = 1;
            generic.telemetryHeaderLength = (ushort)telemetryHeader.Length;
            generic.alarmHeaderType = 1;
            generic.alarmHeaderLength = (ushort)alarmsHeader.Length;
            generic.controlHeaderType = 1;
            generic.controlHeaderLength = (ushort)controllerHeader.Length;
        }

        static int SampleSize(int file)
        {
            FileDataSizeTypes sizeType;
            logger.GetFileDefaultDataSize(file, out sizeType);
            return sizeType == FileDataSizeTypes.SYBEVANBinaryFixedSizeData ? 4 : 2;
        }

        /// <summary>
        /// The simple signal: the pressure file follows the minute of the day, the total grows by
        /// the minute of the hour each minute.
        /// </summary>
        public static long Signal(int file, DateTime sampleTime)
        {
            int minuteOfDay = sampleTime.Hour * 60 + sampleTime.Minute;
            return file == 0 ? 1000 + minuteOfDay % 500 : 100000 + minuteOfDay * 7;
        }

        static int SampleCount(int file)
        {
            RecordingStatus status;
            logger.GetRecordingStatus(file, out status);
            if (status == RecordingStatus.Disabled) return 0;
            DateTime end = status == RecordingStatus.Stopped ? recordStop[file] : Now();
            return Math.Max(0, (int)((end - recordStart[file]).TotalMinutes));
        }

        /// <summary>
        /// Brings the clock, last data times and data pointers of the headers up to now.
        /// </summary>
        static void UpdateRecordings()
        {
            DateTime now = Now();
            logger.SetRealTime(new int[] { now.Second, now.Minute, now.Hour, now.Day, now.Month, now.Year });
            for (int file = 0; file < 8; file++)
            {
                int samples = SampleCount(file);
                DateTime last = recordStart[file].AddMinutes(samples);
                logger.SetLastDataTime(file, last.Second, last.Minute, last.Hour, last.Day, last.Month, last.Year);
                logger.loggerFileDataHeaders[file].dataStartAddress = 0;
                logger.loggerFileDataHeaders[file].dataPointerAddress = (uint)(samples * SampleSize(file));
            }
            // The pressure channel reads the pressure file's signal now, the digital channel the
            // pulses of the last minute.
            logger.loggerChannelHeaders[1].lastReading = (short)Signal(0, now);
            logger.loggerChannelHeaders[0].lastReading = (short)(Signal(1, now) - Signal(1, now.AddMinutes(-1)));
        }

        static byte[] FileData(int file, int from, int length)
        {
            List<byte> data = new List<byte>();
            for (int sample = 0; sample < SampleCount(file); sample++)
            {
                long value = Signal(file, recordStart[file].AddMinutes(sample));
                data.AddRange(SampleSize(file) == 4 ? BitConverter.GetBytes((uint)value) : BitConverter.GetBytes((ushort)value));
            }
            from = Math.Min(from, data.Count);
            return data.GetRange(from, Math.Min(length, data.Count - from)).ToArray();
        }

        static byte[] LoggerHeaderBytes()
        {
            List<byte> bytes = new List<byte>();
            byte[] part;
            ValbeLia.CopyLoggerHeaderIntoByteArray(logger.loggerHeader, out part);
            bytes.AddRange(part);
            for (int channel = 0; channel < logger.loggerHeader.hardwareChannels; channel++)
            {
                ValbeLia.CopyLoggerHardwareChannelHeaderIntoByteArray(logger.loggerChannelHeaders[channel], out part);
                bytes.AddRange(part);
            }
            return bytes.ToArray();
        }

        static byte[] FileHeaderBytes(int file)
        {
            List<byte> bytes = new List<byte>();
            byte[] part;
            for (int i = 0; i < logger.loggerHeader.recordingChannels; i++)
            {
                if (file == 255 || file == i)
                {
                    ValbeLia.CopyLoggerFileDataHeaderIntoByteArray(logger.loggerFileDataHeaders[i], out part);
                    bytes.AddRange(part);
                }
            }
            return bytes.ToArray();
        }
        #endregion
    }
}
