/*
 * Pairs a received header block with its data bytes; both start null.
 */
namespace serialComms
{
    public class GCRRxBinaryBlock
    {
        public GCRRxBinaryDataHeaderBlock Info;
        public byte[] Data;

        public GCRRxBinaryBlock()
        {
            Info = null;
            Data = null;
        }
    }
}
