/*
 * Packs a device address, a type, a 32-bit address and a length into a 10-byte header, and reads
 * one back from a BinaryReader in the same field order. Serialize and Deserialize must keep that
 * order and those widths in step. Each reports failure by returning null or false instead of
 * throwing.
 */
using System;
using System.IO;
using System.Linq;

namespace serialComms
{
    public class GCRRxBinaryDataHeaderBlock
    {
        public byte     DeviceAddress;
        public byte     Type;
        public uint     Address;
        public int      Length;

        public GCRRxBinaryDataHeaderBlock()
        {
            DeviceAddress = 0x00;
            Type = 0x00;
            Address = 0x00;
            Length = 0x00;
        }

        public byte[] Serialize()
        {
            byte[] bytes = null;

            try
            {
                using (MemoryStream s = new MemoryStream())
                {
                    using (BinaryWriter w = new BinaryWriter(s))
                    {
                        w.Write(DeviceAddress);
                        w.Write(Type);
                        w.Write(Address);
                        // BinaryWriter writes little-endian, so the bytes come out as 1+1+4+4 =
                        // 10. The writer is disposed before ToArray so everything it wrote is in
                        // the stream.
                        w.Write(Length);
                    }
                    bytes = s.ToArray();
                }
            }
            catch
            {
                bytes = null;
            }

            return bytes;
        }

        public bool Deserialize(System.IO.BinaryReader reader)
        {
            try
            {
                // Read the object's fields from the binary reader.
                DeviceAddress = reader.ReadByte();
                Type  = reader.ReadByte();
                Address = reader.ReadUInt32();
                // A read past the end of the stream throws and returns false. Any fields already
                // read stay overwritten.
                Length = reader.ReadInt32();
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
