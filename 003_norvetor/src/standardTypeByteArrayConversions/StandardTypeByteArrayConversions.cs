/*
 * Writes the raw bytes of a 64-, 32- or 16-bit integer or a float into a caller's byte array at a
 * given offset. Each method returns the number of bytes written, so a caller can add the result to
 * its offset and write the next field. Each method marshals the value into a pinned temporary
 * buffer of Marshal.SizeOf bytes, frees the pin, then copies the buffer byte by byte. The bytes
 * come out in the machine's native order, least significant first on little-endian hardware.
 */
using System;
using System.Runtime.InteropServices;

namespace standardTypeByteArrayConversions
{
    public class StandardTypeByteArrayConversions
    {
        /// <summary>
        /// Writes 8 bytes. Example: on a little-endian machine, value 0x0102030405060708 at start
        /// index 4 puts 0x08 in byteArray[4] and 0x01 in byteArray[11], and 8 is returned.
        /// byteArray must hold at least start index plus 8 elements; otherwise
        /// IndexOutOfRangeException is thrown part way, after the bytes that fit have been written.
        /// </summary>
        public static int CopyInt64IntoByteArray(Int64 value, byte[] byteArray, int byteArrayStart_index)
        {
            int index;
            int structSize = Marshal.SizeOf(typeof(Int64));
            byte[] copyHeaderBuffer = new byte[structSize];
            GCHandle handle = GCHandle.Alloc(copyHeaderBuffer, GCHandleType.Pinned);
            Marshal.StructureToPtr(value, handle.AddrOfPinnedObject(), false);
            // Freeing the pin before the copy does no harm, because the loop reads the managed
            // array and not the pointer.
            handle.Free();
            for (index = 0; index < structSize; index++)
            {
                byteArray[byteArrayStart_index + index] = copyHeaderBuffer[index];
            }
            return (structSize);
        }

        /// <summary>
        /// Works like the Int64 version for unsigned values and writes 8 bytes.
        /// </summary>
        public static int CopyUInt64IntoByteArray(UInt64 value, byte[] byteArray, int byteArrayStart_index)
        {
            int index;
            int structSize = Marshal.SizeOf(typeof(UInt64));
            byte[] copyHeaderBuffer = new byte[structSize];
            GCHandle handle = GCHandle.Alloc(copyHeaderBuffer, GCHandleType.Pinned);
            Marshal.StructureToPtr(value, handle.AddrOfPinnedObject(), false);
            handle.Free();
            for (index = 0; index < structSize; index++)
            {
                byteArray[byteArrayStart_index + index] = copyHeaderBuffer[index];
            }
            return (structSize);
        }

        /// <summary>
        /// Writes 4 bytes; value 1 on little-endian hardware gives 01 00 00 00.
        /// </summary>
        public static int CopyInt32IntoByteArray(Int32 value, byte[] byteArray, int byteArrayStart_index)
        {
            int index;
            int structSize = Marshal.SizeOf(typeof(Int32));
            byte[] copyHeaderBuffer = new byte[structSize];
            GCHandle handle = GCHandle.Alloc(copyHeaderBuffer, GCHandleType.Pinned);
            Marshal.StructureToPtr(value, handle.AddrOfPinnedObject(), false);
            handle.Free();
            for (index = 0; index < structSize; index++)
            {
                byteArray[byteArrayStart_index + index] = copyHeaderBuffer[index];
            }
            return (structSize);
        }

        /// <summary>
        /// Unsigned 4-byte version with the same layout as CopyInt32IntoByteArray.
        /// </summary>
        public static int CopyUInt32IntoByteArray(UInt32 value, byte[] byteArray, int byteArrayStart_index)
        {
            int index;
            int structSize = Marshal.SizeOf(typeof(UInt32));
            byte[] copyHeaderBuffer = new byte[structSize];
            GCHandle handle = GCHandle.Alloc(copyHeaderBuffer, GCHandleType.Pinned);
            Marshal.StructureToPtr(value, handle.AddrOfPinnedObject(), false);
            handle.Free();
            for (index = 0; index < structSize; index++)
            {
                byteArray[byteArrayStart_index + index] = copyHeaderBuffer[index];
            }
            return (structSize);
        }

        /// <summary>
        /// Writes 2 bytes; value -2 gives FE FF on little-endian hardware.
        /// </summary>
        public static int CopyInt16IntoByteArray(Int16 value, byte[] byteArray, int byteArrayStart_index)
        {
            int index;
            int structSize = Marshal.SizeOf(typeof(Int16));
            byte[] copyHeaderBuffer = new byte[structSize];
            GCHandle handle = GCHandle.Alloc(copyHeaderBuffer, GCHandleType.Pinned);
            Marshal.StructureToPtr(value, handle.AddrOfPinnedObject(), false);
            handle.Free();
            for (index = 0; index < structSize; index++)
            {
                byteArray[byteArrayStart_index + index] = copyHeaderBuffer[index];
            }
            return (structSize);
        }

        /// <summary>
        /// Unsigned 2-byte version with the same layout as CopyInt16IntoByteArray.
        /// </summary>
        public static int CopyUInt16IntoByteArray(UInt16 value, byte[] byteArray, int byteArrayStart_index)
        {
            int index;
            int structSize = Marshal.SizeOf(typeof(UInt16));
            byte[] copyHeaderBuffer = new byte[structSize];
            GCHandle handle = GCHandle.Alloc(copyHeaderBuffer, GCHandleType.Pinned);
            Marshal.StructureToPtr(value, handle.AddrOfPinnedObject(), false);
            handle.Free();
            for (index = 0; index < structSize; index++)
            {
                byteArray[byteArrayStart_index + index] = copyHeaderBuffer[index];
            }
            return (structSize);
        }

        /// <summary>
        /// Writes the 4-byte IEEE 754 single-precision pattern; 1.0f is 0x3F800000, stored as 00 00
        /// 80 3F on little-endian hardware.
        /// </summary>
        public static int CopyFloatIntoByteArray(float value, byte[] byteArray, int byteArrayStart_index)
        {
            int index;
            int structSize = Marshal.SizeOf(typeof(float));
            byte[] copyHeaderBuffer = new byte[structSize];
            GCHandle handle = GCHandle.Alloc(copyHeaderBuffer, GCHandleType.Pinned);
            Marshal.StructureToPtr(value, handle.AddrOfPinnedObject(), false);
            handle.Free();
            for (index = 0; index < structSize; index++)
            {
                byteArray[byteArrayStart_index + index] = copyHeaderBuffer[index];
            }
            return (structSize);
        }

    }
}
