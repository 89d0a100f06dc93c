#region Using Directives


#endregion

namespace BelroRen.Serializations
{
    /// <summary>
    /// offset is passed by ref so an implementation can move it past the bytes it handled, letting
    /// calls be chained over one buffer.
    /// </summary>
    public interface ISerializable
    {
        #region Metadata Functions

        /// <summary>
        /// How large the class is after serialization.
        /// </summary>
        int Size
        {
            // Byte count, which a caller can use to size the buffer before Serialize.
            get;
        }

        #endregion

        #region Implemented

        /// <summary>
        /// Defines how the class should be serialized.
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="offset"></param>
        void Serialize(byte[] bytes, ref int offset);

        /// <summary>
        /// Defines how the class should be deserialized.
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="offset"></param>
        void Deserialize(byte[] bytes, ref int offset);

        #endregion
    }
}
