/*
 * Builds and parses upload file names of the form SMS<number>_<two hex digits>.txt, and writes one
 * message per file as an ASCII line. The two digits are a data coding scheme: 04 for 8-bit data
 * and 00 otherwise.
 */
using System;
using System.IO;
using System.Text;
using System.Globalization;//This needed to parse the Hex number

namespace SMSFileManager
{
	public class SMSFileManager
	{
        public string CreateSMSUploadFilename(string telNumber, string folder, bool is8bit)
        {
            string result = "";
            // An empty folder yields a bare file name.
            if(folder.Length > 0)
            {
                result = folder;
                result += @"\";
            }
            result += @"SMS";
            result += telNumber;
            if(is8bit)
            {
                result += "_04.txt";
            }
            else
            {
                result += "_00.txt";
            }

            return result;
        }

        public bool DecodeSMSUploadFilename(string filename, out string smsNumber, out byte dataCodingScheme)
        {
            bool result = false;
            smsNumber = "";
            dataCodingScheme = 0;
            const string SMSUPLOADFILEPREFIX = "SMS";
            // Expects a bare name without a folder, longer than the "SMS" prefix plus the
            // seven-character "_xx.txt" suffix.
            if((filename.Length > SMSUPLOADFILEPREFIX.Length + 6 + 1)&&
                (filename[0] == 'S') &&
                    (filename[1] == 'M') &&
                    (filename[2] == 'S'))
            {
                // For "SMS447700_04.txt" the number is "447700", and the last six characters
                // "04.txt" give "04", parsed as hex 4. A non-hex pair makes Byte.Parse throw.
                smsNumber = filename.Remove(0, SMSUPLOADFILEPREFIX.Length);
                smsNumber = smsNumber.Remove(smsNumber.Length-6-1, 6+1);
                string s = filename.Remove(0, filename.Length-6);
                s = s.Remove(2, s.Length-2);
                dataCodingScheme = Byte.Parse(s, System.Globalization.NumberStyles.HexNumber);
                result = true;
            }
            return result;
        }

        public void UpdateSMSUploadFile(string smsMessageString, string fileName, bool is8bitdata)
        {
            try
            {
                // Any existing file is replaced; any I/O error is swallowed and nothing is
                // reported.
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }

                FileStream fs = File.Create(fileName);
                fs.Seek(0L, SeekOrigin.End);
                byte[] newline = System.Text.Encoding.ASCII.GetBytes(Environment.NewLine);
                Encoding asciiEncoding = new ASCIIEncoding();
                // Characters outside ASCII become '?'.
                byte[] Byte_array = asciiEncoding.GetBytes(smsMessageString);
                fs.Write(Byte_array, 0, Byte_array.Length);
                fs.Write(newline, 0, newline.Length);
                fs.Close();
            }
            catch (Exception)
            {
            }
        }
    }
}
