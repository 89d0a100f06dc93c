/*
 * Connects the base GCR serial comms class to a LoggerComms form. Every progress-bar callback the
 * base class raises is passed straight to the form, and the end of a transfer is reported to the
 * form as success or failure. The constructor also records, in the inherited isSiloLogger flag,
 * whether the configured software protocol is silo.
 */
using ConfigurationStore;

namespace loggercomms
{
    public class GCRComs : serialComms.GCRLoggerSerialComms
    {
        private LoggerComms parentForm;

        /// <summary>
        /// The port function goes to the base constructor. The protocol is read from the
        /// configuration singleton once here, and this class does not read it again.
        /// </summary>
        public GCRComs(LoggerComms parent, serialComms.SerialModemCommsTransport.PortFunction portFunction) : base(portFunction)
        {
            parentForm = parent;
            isSiloLogger = false;
            Configuration.SWProtocol protocol;
            protocol = Configuration.GetInstance().GetSWProtocol();
            if (protocol == Configuration.SWProtocol.silo)
            {
                isSiloLogger = true;
            }
            else
            {
                isSiloLogger = false;
            }
        }

        /// <summary>
        /// Each override from here on only forwards to the form with the same arguments and returns
        /// the form's result, so the form owns the progress-bar state.
        /// </summary>
        public override void InitialiseProgressBar(int blocksExpected)
        {
            parentForm.InitialiseProgressBar(blocksExpected);
        }

        public override int GetProgressBarCurrentPosition()
        {
            return (parentForm.GetProgressBarCurrentPosition());
        }

        public override int GetProgressBarMaxPosition()
        {
            return (parentForm.GetProgressBarMaxPosition());
        }

        public override void UpdateProgressBarSending()
        {
            parentForm.UpdateProgressBarSending();
        }

        public override void UpdateProgressBarReceiving()
        {
            parentForm.UpdateProgressBarReceiving();
        }

        public override void UpdateProgressBarReceivingPartial(int partialDivisionsInBlock)
        {
            parentForm.UpdateProgressBarReceivingPartial(partialDivisionsInBlock);
        }

        public override void UpdateProgressBarSendingPartial(int partialDivisionsInBlock)
        {
            parentForm.UpdateProgressBarSendingPartial(partialDivisionsInBlock);
        }

        /// <summary>
        /// Only OK counts as success; every other result code, including retry or
        /// unknown values, is reported to the form as finished with errors.
        /// </summary>
        public override void CommsFinished()
        {
            if (mCommsResult == serialComms.CommsResult.OK)
            {
                parentForm.StateFinished();
            }
            else
            {
                parentForm.StateFinishedWithErrors();
            }
        }

    }
}
