/*
 * Finds the port names of devices whose manufacturer contains FTDI. It asks WMI for every Plug and
 * Play device with "(COM" in its caption, then cuts each name out of the caption's parentheses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;

namespace serialComms
{
    public class FTDIPortManager
    {
        private const string CaptionProperty = "Caption";
        private const string ManufacturerProperty = "Manufacturer";
        
        private const char ComStartChar = '(';
        private const char ComEndChar = ')';
        private const string FTDITag = "FTDI";

        /// <summary>
        /// Returns the text between the first '(' and the first ')'; for "USB Serial Port (COM5)"
        /// that is "COM5". A caption with an earlier pair of parentheses yields that pair's text
        /// instead.
        /// </summary>
        private static String RetrievePortName(String caption)
        {
            Int32 startIndex = caption.IndexOf(ComStartChar);
            Int32 endIndex = caption.IndexOf(ComEndChar);
            return caption.Substring(startIndex + 1, endIndex - startIndex - 1);
        }

        public static List<String> AutoDetectFTDIPorts()
        {
            List<String> ports = new List<String>();
            try
            {
                // Generates a query that gets a list of all ports and vendor names on the system.
                System.Management.ManagementObjectSearcher searcher = new System.Management.ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity WHERE Caption like '%(COM%'");
                foreach (ManagementObject queryObj in searcher.Get().Cast<ManagementObject>())
                {
                    PropertyDataCollection serialPortCollection = queryObj.Properties;
                    // The manufacturer check ignores case through ToUpper, and devices with no
                    // manufacturer value are skipped.
                    if ((serialPortCollection[ManufacturerProperty].Value != null) &&
                        serialPortCollection[ManufacturerProperty].Value.ToString().ToUpper().Contains(FTDITag))
                    {
                        ports.Add(RetrievePortName(serialPortCollection[CaptionProperty].Value.ToString()));
                    }
                }                
            }
            catch
            {
            }
            // Any exception, from WMI or from a malformed caption, ends the scan silently. The
            // list returned then holds only the ports found before it, possibly none.
            return ports;
        }
    }
}
