#region Using Directives


#endregion Using Directives
namespace Settings
{
    /// <summary>
    /// Config is pinned to 0 and each later member counts up from it. Inserting or reordering
    /// members renumbers those after them, so add new entries at the end if the numbers are stored.
    /// </summary>
    public enum SettingTypesEnum
    {
        /// <summary>
        /// Contains the Configuration Setting Files.
        /// </summary>
        Config = 0,

        /// <summary>
        /// Contains the Data Files.
        /// </summary>
        Data,

        /// <summary>
        /// Contains the Database 1 Files.
        /// </summary>
        Database1,

        /// <summary>
        /// Contains the Database 2 Files.
        /// </summary>
        Database2,

        /// <summary>
        /// Contains the Export Files.
        /// </summary>
        Exports,

        /// <summary>
        /// Contains the Archive Files.
        /// </summary>
        Archive,

        /// <summary>
        /// Contains the Temporary Files.
        /// </summary>
        TempFiles,

        /// <summary>
        /// Contains the Map Files.
        /// </summary>
        MapFiles,

        /// <summary>
        /// Contains the Log Files.
        /// </summary>
        LogFiles,

        /// <summary>
        /// Contains the FTP Downloaded Files.
        /// </summary>
        FtpDownloadFiles,

        /// <summary>
        /// Contains the Temp Files.
        /// </summary>
        TempComFolder
    }
}
