using System;

namespace Version
{
    /// <summary>
    /// A very small utility for FieldPrint and GCR to retrieve the current version number.
    /// </summary>
    /// <remarks>
    /// The version number is composed from 3 numbers, separated by
    /// dots, such as "3.4.1".
    /// </remarks>
    public class Version
    {
        /// <summary>
        /// Returns the fixed version string.
        /// </summary>
        /// <returns></returns>
        public static string GetVersion()
        {
            return versionString;
        }

        /// <summary>
        /// Fixed in code and returned unchanged; nothing here reads the assembly version, so a
        /// release must edit this string.
        /// </summary>
        private static string versionString = "1.0.0";


    }
}
