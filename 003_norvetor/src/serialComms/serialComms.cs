/*
 * Declares the enumerations the serial code uses for acknowledge handling, the step a transfer is
 * in, the kind of command sent, the bit mode and the outcome of an exchange. None sets explicit
 * values, so each member is numbered from zero in declared order, and reordering members changes
 * those numbers.
 */
using System.Management;
using System.Threading;

namespace serialComms
{
    /// <summary>
    /// AckNackOff is first, so it is 0 and the default value.
    /// </summary>
    public enum AckNackModes
    {
        AckNackOff,
        AckNackLogger
    };

    public enum CommModeTypes
    {
        CommodeWriteCommandString,
        CommodeReceiveResponseChar,
        CommodeCommsFinished,
        CommodeReceiveModemResponse,
        CommodeWriteModemCommandString,
        CommodeReceiveIncomingCallBlock,
        CommodeReceiveTextBlock,
        CommodeCommsWait,
        CommodeStoreModemResponse,
        CommodeReceiveCsqBlock,
        CommodeWriteGCRBinaryData,
        CommodeReceiveGCRBinaryAckNack,
        CommodeReceiveGCRBinaryFrame,
        CommodeReceiveGCRBinaryResponseChar,
        CommodeWriteGCRBinaryDataGetAck,
        CommodeReceiveGCRBinaryDataRequestResponse
    } ;

    public enum CommandTypes
    {
        TxModemCommandRxModemResponse,
        TxCommand,
        TxCommandRxText,
        TxCommandRxChar,
        TxWait,
        TxCommandRxCsq,
        RxText,
        TxCommandRxCharTxGCRBinary,
        TxCommandRxGCRBinary,
        TxCommandRxGCRBinaryCharTGCRXBinary,
        TxCommandRxGCRBinaryCharTGCRXBinaryRGCRXBinaryack,
        TxCommandRxDataresponseRGCRXBinary
    };

     public enum CommsBitModeTypes
    {
        /// <summary>
        /// CommsBitModen81 is first, so it is 0 and the value a field of this type holds before
        /// assignment.
        /// </summary>
        CommsBitModen81,
        CommsBitModee71,
        CommsBitModee81,
        CommsBitModeo81,
        CommsBitModen71,
        CommsBitModeo71
    } ;



    /// <summary>
    /// OK is the first member and therefore 0, so a default or never-assigned CommsResult reads as
    /// success rather than as a failure.
    /// </summary>
    public enum CommsResult
    {
        OK,
        RXBlockRetry,
        RXCRC,
        Timeout,
        RXBlockAddressError,
        Aborted,
        FramingError,
        OverrunError,
        ParityError,
        ReadWrongChar,
        ModemNoCarrier,
        ModemCommandError,
        ModemUnexpectedRingError,
        BinaryNackError,
        TXRetryError,
        ModemTimeout,
        OpenPortError                       
    } ;


}
