#region Using Directives


#endregion

namespace BelroRen
{
    /// <summary>
    /// Suite-wide names and the unlock code. These are const, so their values are compiled into
    /// referencing assemblies, which must be rebuilt after a change.
    /// </summary>
    public static class BelroRen
    {
        /// <summary>
        /// The Company Name
        /// </summary>
        public const string PriteMex = "Pritemex Data Ltd";

        /// <summary>
        /// The CyviRel Suite Name
        /// </summary>
        public const string CyviRelSuite = "CyviRel";

        /// <summary>
        /// The CyviRelLite Suite Name
        /// </summary>
        public const string CyviRelLiteSuite = "CyviRelLite";

        /// <summary>
        /// The RenlaDex Suite Name
        /// </summary>
        public const string RenlaDex = "RenlaDex";

        /// <summary>
        /// The Chilkat License Key
        /// </summary>
        public const string ChilkatLicenseKey = "YOUR_CHILKAT_UNLOCK_CODE";
    }
}
