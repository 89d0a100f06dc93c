using System.Windows.Forms;
using valbeLia;
using loggercomms;
// ReSharper disable LocalizableElement

namespace formcomms
{
    /// <summary>
    /// Inherits from CyviRelLoggerComms
    /// </summary>
    public class FormLoggerComms : cyviRel.CyviRelLoggerComms
    {
        #region Private Data
        /// <summary>
        /// This is the dialog that all the UI callbacks below are forwarded to. It is set once in
        /// the constructor and never changes.
        /// </summary>
        private readonly FormComms parentForm;
        #endregion

        #region Constructors
        public FormLoggerComms(FormComms parent, loggercomms.CommsStateMachine.commsCommandStruct command, byte[] data, int dataLength)
            : base(command, data, dataLength)
        {
            this.parentForm = parent;
        }
        public FormLoggerComms(FormComms parent, string portName, loggercomms.CommsStateMachine.commsCommandStruct command, byte[] data, int dataLength)
            : base(portName, command, data, dataLength)
        {
            this.parentForm = parent;
        }
        #endregion

        #region Pure Virtual Routines

        /// <summary>
        /// Function is : FinishOK
        /// </summary>
        /// <remarks>Called when comms have completed</remarks>
        public override void FinishOK()
        {
            // The progress bar is reset to an empty range before the dialog closes with an OK
            // result.
            parentForm.InitialiseProgressBar(0);
            parentForm.DialogResult = DialogResult.OK;
            parentForm.Close();
        }
        /// <summary>
        /// Function is : FinishError
        /// </summary>
        /// <remarks>Called when comms have not completed</remarks>
        /// <param name="errorText">The error text.</param>
        public override void FinishError(string errorText)
        {
            // The error is shown owned by the dialog, before it closes, so that the message
            // appears in front of the form. Cancel tells the caller that the transfer did not
            // complete.
            MessageBox.Show(parentForm, errorText, WordFiles.Words.GetText(93), MessageBoxButtons.OK, MessageBoxIcon.Error);
            parentForm.DialogResult = DialogResult.Cancel;
            parentForm.Close();
        }
        /// <summary>
        /// Function is : SetsetCommsTitleText
        /// </summary>
        /// <param name="text">What to say up the top</param>
        public override void SetCommsTitleText(string text)
        {
            // Each override in this class only forwards to the matching public method on the form.
            // The form sets its controls directly, with no cross-thread marshalling, so these
            // callbacks must be made on the UI thread.
            parentForm.SetCommsTitleText(text);
        }
        /// <summary>
        /// Function is : SetStateText
        /// </summary>
        /// <param name="text">What to say on screen</param>
        public override void SetStateText(string text)
        {
            parentForm.SetStateText(text);
        }
        /// <summary>
        /// Function is : InitialiseProgressBar
        /// </summary>
        /// <remarks>Resets the progress bar and sets its maximum</remarks>
        /// <param name="blocksExpected">The blocks expected.</param>
        public override void InitialiseProgressBar(int blocksExpected)
        {
            parentForm.InitialiseProgressBar(blocksExpected);
        }
        /// <summary>
        /// Function is : GetProgressBarCurrentPosition
        /// </summary>
        /// <returns>progress bar position</returns>
        public override int GetProgressBarCurrentPosition()
        {
            return parentForm.GetProgressBarCurrentPosition();
        }
        /// <summary>
        /// Function is : GetProgressBarMaxPosition
        /// </summary>
        /// <returns>progress bar position</returns>
        public override int GetProgressBarMaxPosition()
        {
            return parentForm.GetProgressBarMaxPosition();
        }
        /// <summary>
        /// Function is : UpdateProgressBarSending
        /// </summary>
        /// <remarks>Called to increment progress bar by one, when sending</remarks>
        public override void UpdateProgressBarSending()
        {
            parentForm.UpdateProgressBarSending();
        }
        /// <summary>
        /// Function is : UpdateProgressBarReceiving
        /// </summary>
        /// <remarks>Called to increment progress bar by one, when receiving </remarks>
        public override void UpdateProgressBarReceiving()
        {
            parentForm.UpdateProgressBarReceiving();
        }
        /// <summary>
        /// Function is : UpdateProgressBarReceivingPartial
        /// </summary>
        /// <param name="partialDivisionsInBlock">The partial divisions in block.</param>
        public override void UpdateProgressBarReceivingPartial(int partialDivisionsInBlock)
        {
            parentForm.UpdateProgressBarReceivingPartial(partialDivisionsInBlock);
        }
        /// <summary>
        /// Function is : UpdateProgressBarSendingPartial
        /// </summary>
        /// <param name="partialDivisionsInBlock">The partial divisions in block.</param>
        public override void UpdateProgressBarSendingPartial(int partialDivisionsInBlock)
        {
            parentForm.UpdateProgressBarSendingPartial(partialDivisionsInBlock);
        }
        #endregion
    }
}
