/// <summary>
/// This file is for defining the data structure for the TalvoVik.
/// </summary>
namespace valbeLia
{
    #region Supporting Enums

    /// <summary>
    /// Implicit values 0 to 2, so order matters if they are stored or sent.
    /// </summary>
    public enum FileDataSizeTypes
    {
        SYBEVANBinaryFixedSizeData,
        SYBEVANBinaryFlagsSizeData,
        SYBEVANBinaryMSBSizeData
    }

    /// <summary>
    /// Implicit values 0 to 5, so inserting a member shifts the values of all later ones.
    /// </summary>
    public enum FileLoggingTypes
    {
        StandardLoggingFile,
        TransientLoggingFile,
        BazookaFile,
        GprsLoggerFile,
        Dg3File,
        GpsFile
    }

    #endregion
}
