/*
 * Holds one command's values: its type, a received character or text, and a transmit block with
 * its length, end-of-file flag, byte count before an address change and first address.
 */
namespace serialComms
{
    public class RxDataFormat
    {
        public CommandTypes CommandType;
        public byte         ReceiveChar;
        public string       ReceiveText;

        public byte   [] TxData;
        public int       TxDataLength;
        public bool      TxDataEndOfFileBlock;
        public int       BytesBeforeAddressChange;
        public ushort    TxDataFirstAddress;

        public RxDataFormat()
        {
            CommandType = CommandTypes.TxCommand;
            // 0x20 is the ASCII space character.
            ReceiveChar = 0x20;
            ReceiveText = null;

            TxData               = null;
            TxDataLength         = 0;
            TxDataEndOfFileBlock = false;
            BytesBeforeAddressChange = 0x00;
            TxDataFirstAddress = 0x00;
        }
    }
}
