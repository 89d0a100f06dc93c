using Microsoft.Win32;

namespace BelroRen.RegistryManagement
{
    /// <summary>
    /// Reads the suite's settings kept in the current user's registry.
    /// </summary>
    public static class RegistryUtility
    {
        private const string SuiteKey = @"Software\" + global::BelroRen.BelroRen.PriteMex + @"\" + global::BelroRen.BelroRen.CyviRelSuite;

        /// <summary>
        /// True when the TechnicianMode value of the suite's key is set to 1.
        /// </summary>
        public static bool GetTechnicianMode()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(SuiteKey))
            {
                object value = key == null ? null : key.GetValue("TechnicianMode");
                return value != null && value.ToString() == "1";
            }
        }
    }
}
