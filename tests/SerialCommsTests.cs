/*
 * Runs the serial comms layer end to end against a separate logger process joined to it by a socat
 * pseudo-terminal pair. StandInLogger starts socat and waits for both link files. It then launches
 * LoggerStandIn.exe under mono on the logger end with the given fault options, waits for it to
 * print "ready", and sets the configuration's direct port to the PC end. RecordingLoggerComms
 * turns the session's finish and SMS callbacks into fields, and Run pumps the Windows Forms
 * message loop until a callback sets Finished. Each test wraps a StandInLogger in a using block so
 * both processes are killed when the test ends.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ConfigurationStore;
using loggercomms;
using serialComms;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A socat pseudo-terminal pair with the stand-in logger (stubs/LoggerStandIn) on one end; the
    /// other end is put into the settings as the direct port. The test process itself must run with
    /// LD_PRELOAD naming stubs/ptyioctl's library, or Mono cannot open the pty.
    /// </summary>
    internal sealed class StandInLogger : IDisposable
    {
        /// <summary>
        /// Path of the PC-side pty link; the SMS sessions pass it directly instead of relying on
        /// the configured direct port.
        /// </summary>
        public readonly string PortName;
        private readonly Process socat;
        private readonly Process standIn;
        /// <summary>
        /// Filled from the thread that raises OutputDataReceived while tests read it, so every
        /// access locks on the builder itself.
        /// </summary>
        private readonly StringBuilder output = new StringBuilder();

        public StandInLogger(string options)
        {
            // A fresh folder per instance keeps the two link names from clashing with an earlier
            // test's ptys.
            string folder = TestSettings.NewFolder();
            PortName = Path.Combine(folder, "ttyPC");
            string loggerPort = Path.Combine(folder, "ttyLogger");
            // raw with echo=0 passes bytes through unchanged and does not send written data back
            // to the writer; UseShellExecute false lets HasExited and Kill act on socat directly.
            socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + PortName + " pty,raw,echo=0,link=" + loggerPort) { UseShellExecute = false });
            // Polls for up to 50 × 100 ms = 5 s; if the links never appear the loop just ends and
            // the failure shows up below as a missing "ready".
            for (int wait = 0; wait < 50 && !(File.Exists(PortName) && File.Exists(loggerPort)); wait++)
            {
                Thread.Sleep(100);
            }
            // CodeBase, not Location: the test runner runs a shadow copy of the test assembly.
            string standInExe = Path.Combine(Path.GetDirectoryName(new Uri(typeof(StandInLogger).Assembly.CodeBase).LocalPath), "LoggerStandIn.exe");
            // The options go unquoted after the logger port, so "nack=9" arrives as one extra
            // argument and an empty string adds nothing but a trailing space.
            ProcessStartInfo start = new ProcessStartInfo("mono", standInExe + " " + loggerPort + " " + options);
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            standIn = Process.Start(start);
            // e.Data is null when the stream ends; AppendLine then adds an empty line.
            standIn.OutputDataReceived += (sender, e) => { lock (output) { output.AppendLine(e.Data); } };
            // Reading starts only here, after the handler is attached, so no early line is lost.
            standIn.BeginOutputReadLine();
            // Waits up to 300 × 100 ms = 30 s for "ready" to appear anywhere in the output.
            for (int wait = 0; wait < 300 && !Output.Contains("ready"); wait++)
            {
                Thread.Sleep(100);
            }
            if (!Output.Contains("ready"))
            {
                // Disposes first because the failing assert throws out of the constructor, and the
                // using block never receives an object to dispose.
                Dispose();
                Assert.True(false, "the stand-in did not start (is LD_PRELOAD set to stubs/ptyioctl's library?)");
            }
            // Done last, once the logger end is answering.
            Configuration.GetInstance().SetScorpionDirectPortName(PortName);
        }

        public string Output
        {
            // Returns a copy taken under the lock, so callers can search it while more lines
            // arrive.
            get { lock (output) { return output.ToString(); } }
        }

        public void Dispose()
        {
            if (!standIn.HasExited) standIn.Kill();
            if (!socat.HasExited) socat.Kill();
            // Waits for both so neither process outlives the test that started it.
            standIn.WaitForExit();
            socat.WaitForExit();
        }
    }

    /// <summary>
    /// LoggerComms as the programs subclass it, keeping what the session ends with.
    /// </summary>
    internal class RecordingLoggerComms : LoggerComms
    {
        /// <summary>
        /// Set by either finish callback; Run polls it to decide when the session is over.
        /// </summary>
        public bool Finished;
        public string ErrorText;
        public string SmsListing;

        public RecordingLoggerComms(CommsStateMachine.commsCommandStruct command, byte[] data, int dataLength)
            : base(command, data, dataLength)
        {
        }

        public RecordingLoggerComms(string portName, CommsStateMachine.commsCommandStruct command, byte[] data, int dataLength)
            : base(portName, command, data, dataLength)
        {
        }

        public override void FinishOK()
        {
            // ErrorText stays null here, which is how the tests recognise success.
            Finished = true;
        }

        public override void FinishError(string errorText)
        {
            Finished = true;
            ErrorText = errorText;
        }

        public override bool ProcessSMSMessages(string filename)
        {
            // Reads the file during the callback and returns true.
            SmsListing = File.ReadAllText(filename);
            return true;
        }

        /// <summary>
        /// Starts the session and runs the message loop its timer needs until it ends.
        /// </summary>
        public RecordingLoggerComms Run()
        {
            // Must run on this thread: the loop below calls Application.DoEvents so the session's
            // timer ticks can be handled here.
            StartComms();
            Stopwatch clock = Stopwatch.StartNew();
            // Gives up after 120 s; the 2 ms sleep keeps the loop from spinning the CPU between
            // events.
            while (!Finished && clock.Elapsed.TotalSeconds < 120)
            {
                Application.DoEvents();
                Thread.Sleep(2);
            }
            // Fails the test when the time limit ran out before either finish callback.
            Assert.True(Finished, "the session did not end");
            return this;
        }

        /// <summary>
        /// Every command built here uses GCRLogger; fields not set keep their defaults, and callers
        /// add commandStateData themselves.
        /// </summary>
        public static CommsStateMachine.commsCommandStruct Command(CommsStateMachine.commsCommands command, Configuration.portType portType, string telNumber)
        {
            CommsStateMachine.commsCommandStruct commsCommand = new CommsStateMachine.commsCommandStruct();
            commsCommand.command = command;
            commsCommand.loggerType = CommsStateMachine.loggerTypes.GCRLogger;
            commsCommand.portType = portType;
            commsCommand.telNumber = telNumber;
            return commsCommand;
        }
    }

    /// <summary>
    /// These tests set the process-wide configuration (database folder, direct port), so they run
    /// alone.
    /// </summary>
    [CollectionDefinition("Serial comms", DisableParallelization = true)]
    public class SerialCommsCollection
    {
    }

    [Collection("Serial comms")]
    public class SerialCommsTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with an empty database
        /// folder.
        /// </summary>
        public SerialCommsTests()
        {
            string database = TestSettings.NewFolder();
            Configuration.GetInstance().GetConfiguration().Database1.databasePath = database;
        }

        [Fact]
        public void DownloadGivesTheRecordingsAndAnUploadChangesTheLoggerHeader()
        {
            // Empty options run the logger with no fault.
            using (new StandInLogger(""))
            {
                RecordingLoggerComms download = new RecordingLoggerComms(
                    RecordingLoggerComms.Command(CommsStateMachine.commsCommands.HeadersAllData, Configuration.portType.serial, ""), new byte[0], 0).Run();
                Assert.Null(download.ErrorText);
                Assert.Equal("STAND-IN LOGGER", download.GetValbeLia().GetIdentityString());
                Assert.True(download.GetOblaLix() != null && download.GetEvtaTia() != null && download.GetGCRTelemetryHeader() != null);
                Assert.Equal(2, download.downloadedDataFiles.Count);
                foreach (downloadedFileStruct file in download.downloadedDataFiles)
                {
                    gcrdatabase.gcrDataFileInfo[] info;
                    Assert.True(gcrdatabase.GCRDatabase.GetGCRDataFileData(file.filename, out info));
                    int[] start = info[0].dataStartTime;
                    // dataStartTime is read back to front: index 5 is the year, then month, day,
                    // hour, minute and second; a year below 100 gets 2000 added.
                    DateTime startTime = new DateTime(start[5] < 100 ? start[5] + 2000 : start[5], start[4], start[3], start[2], start[1], start[0]);
                    Assert.True(info[0].data.Length >= 59);
                    for (int sample = 0; sample < info[0].data.Length; sample++)
                    {
                        // One sample per minute from the start, so sample 3 must equal
                        // Signal(fileNumber, startTime + 3 min).
                        Assert.Equal(LoggerStandIn.Program.Signal(file.fileNumber, startTime.AddMinutes(sample)), (long)info[0].data[sample]);
                    }
                }

                // The upload is built as the configuration pages build it.
                valbeLia.ValbeLia header = download.GetValbeLia();
                // The download's header is edited and re-encoded, so the upload carries the
                // changed identity.
                header.SetIdentityString("CHANGED SITE");
                header.SetScratchPadString(new string('s', 200));
                GCRUploadCommandStringBuilder builder = new GCRUploadCommandStringBuilder(true);
                byte[] upload;
                // InitGCRUploadString returns the first write position; each UpdateGCRUploadString
                // below appends one record there and advances position and count by ref.
                int position = builder.InitGCRUploadString(out upload, 2500);
                int count = 0;
                byte[] record;
                header.CreateUploadIdentityByteArray(out record);
                builder.UpdateGCRUploadString(upload, ref position, record, record.Length, ref count);
                header.CreateUploadLoggerScratchPadByteArray(out record);
                builder.UpdateGCRUploadString(upload, ref position, record, record.Length, ref count);
                // The end-of-parameters record is appended last, after the identity and scratch
                // pad records.
                header.CreateUploadEndOfParametersFileByteArray(out record);
                builder.UpdateGCRUploadString(upload, ref position, record, record.Length, ref count);
                int uploadCount;
                // Sets uploadCount, the byte count handed to the upload session along with the
                // buffer.
                builder.TerminateGCRUploadString(0, 2, upload, 0, position, count, out uploadCount);

                RecordingLoggerComms uploadComms = new RecordingLoggerComms(
                    RecordingLoggerComms.Command(CommsStateMachine.commsCommands.loggerUpload, Configuration.portType.serial, ""), upload, uploadCount).Run();
                Assert.Null(uploadComms.ErrorText);
                // The upload session's own header shows the new identity.
                Assert.Equal("CHANGED SITE", uploadComms.GetValbeLia().GetIdentityString());
            }
        }

        [Theory]
        [InlineData("badchecksum=1", null)]
        [InlineData("badchecksum=9", "RXCRC")]
        [InlineData("nack=9", "TXRetryError")]
        [InlineData("silent", "Timeout")]
        public void ReplyFaultsAreRetriedThenEndTheSession(string fault, string errorText)
        {
            using (new StandInLogger(fault))
            {
                RecordingLoggerComms comms = new RecordingLoggerComms(
                    RecordingLoggerComms.Command(CommsStateMachine.commsCommands.GenericAndLoggerHeader, Configuration.portType.serial, ""), new byte[0], 0).Run();
                // A single bad checksum still ends with no error, while nine end with "RXCRC";
                // nine NACKs give "TXRetryError" and a logger that never replies gives "Timeout".
                Assert.Equal(errorText, comms.ErrorText);
            }
        }

        [Fact]
        public void ModemDialsDownloadsAndHangsUpAndHandlesSMS()
        {
            // Kept in a variable because the SMS sessions need its PortName and the asserts read
            // its Output.
            using (StandInLogger standIn = new StandInLogger("modem"))
            {
                RecordingLoggerComms download = new RecordingLoggerComms(
                    RecordingLoggerComms.Command(CommsStateMachine.commsCommands.GenericAndLoggerHeader, Configuration.portType.modem, "01234567"), new byte[0], 0).Run();
                Assert.Null(download.ErrorText);
                Assert.Equal("STAND-IN LOGGER", download.GetValbeLia().GetIdentityString());

                CommsStateMachine.commsCommandStruct send = RecordingLoggerComms.Command(CommsStateMachine.commsCommands.cyviRelSendSMSMessage, Configuration.portType.logger232port, "+447700900123");
                send.commandStateData = new byte[] { 0x12, 0x34, 0xAB };
                // These sessions take the port name directly, with null data and zero length.
                Assert.Null(new RecordingLoggerComms(standIn.PortName, send, null, 0).Run().ErrorText);
                // Checked as substrings of the logger process's printed output.
                Assert.Contains("SMS 0791", standIn.Output);
                Assert.Contains("031234AB", standIn.Output);

                CommsStateMachine.commsCommandStruct list = RecordingLoggerComms.Command(CommsStateMachine.commsCommands.cyviRelListSMSMessages, Configuration.portType.logger232port, "");
                // The listing reaches SmsListing through ProcessSMSMessages.
                Assert.Contains("+CMGL: 2,", new RecordingLoggerComms(standIn.PortName, list, null, 0).Run().SmsListing);

                // Sent with commandStateData { 0, 1 }; the listing that follows shows entry 1 gone
                // and entry 2 still present.
                CommsStateMachine.commsCommandStruct delete = RecordingLoggerComms.Command(CommsStateMachine.commsCommands.cyviRelSendLoggerData, Configuration.portType.logger232port, "");
                delete.commandStateData = new byte[] { 0, 1 };
                Assert.Null(new RecordingLoggerComms(standIn.PortName, delete, null, 0).Run().ErrorText);
                string listing = new RecordingLoggerComms(standIn.PortName, list, null, 0).Run().SmsListing;
                Assert.DoesNotContain("+CMGL: 1,", listing);
                Assert.Contains("+CMGL: 2,", listing);
            }
        }
    }
}
