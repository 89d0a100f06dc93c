/*
 * Keeps a small per-device text file of up to four configuration lines, each identified by its
 * first character: L, P, T or R. The file name comes from a telephone number and an optional
 * folder through CreateFTPUploadFilename. Every write goes through UpdateFTPUploadFileStrings,
 * which first reads the current file with ReadFTPUploadFile so that, in merge mode, a blank
 * argument keeps the stored line, and then deletes and rewrites the file. MergeFTPUploadFile
 * chains the two to carry the lines of one file into another. File errors inside the try blocks
 * are swallowed, so a missing file reads as four empty strings.
 */
using System;
using System.IO;
using System.Text;

namespace GPRSFTPFileManager
{
    internal class GPRSFTPFileManager
    {
        /// <summary>
        /// Joins the folder, a backslash, "config", the number and "_A.txt": folder "out" with
        /// number "555" gives out\config555_A.txt, while an empty folder gives config555_A.txt. A
        /// null folder throws, since its Length is read.
        /// </summary>
        public string CreateFTPUploadFilename(string telNumber, string folder)
        {
            string returnValue = "";

            if (folder.Length > 0)
            {
                returnValue = folder;
                returnValue += "\\";
            }
            returnValue += "config";
            returnValue += telNumber;
            returnValue += "_A.txt";

            return returnValue;
        }

        /// <summary>
        /// Copies the source file's lines onto the target in merge mode, so any letter the source
        /// lacks keeps the target's existing line. A missing source therefore leaves the target's
        /// content as it was, although the target is still deleted and rewritten.
        /// </summary>
        public void MergeFTPUploadFile(string sourceFile, string targetFile)
        {
            string srcUploadConfigLogger = "";
            string srcUploadConfigController = "";
            string srcUploadConfigTelemetry = "";
            string srcUploadConfigRequest = "";

            ReadFTPUploadFile(sourceFile, out srcUploadConfigLogger, out srcUploadConfigController, out srcUploadConfigTelemetry, out srcUploadConfigRequest);
            UpdateFTPUploadFile(srcUploadConfigLogger, srcUploadConfigController, srcUploadConfigTelemetry, srcUploadConfigRequest, targetFile);
        }

        public void UpdateFTPUploadFile(string uploadConfigLogger, string uploadConfigController, string uploadConfigTelemetry, string uploadConfigRequest, string telNumber, string destinationFolder)
        {
            string filename = CreateFTPUploadFilename(telNumber, destinationFolder);
            UpdateFTPUploadFile(uploadConfigLogger, uploadConfigController, uploadConfigTelemetry, uploadConfigRequest, filename);
        }

        /// <summary>
        /// Always merges, so an empty argument keeps the line already stored for that letter.
        /// </summary>
        public void UpdateFTPUploadFile(string uploadConfigLogger, string uploadConfigController, string uploadConfigTelemetry, string uploadConfigRequest, string fileName)
        {
            UpdateFTPUploadFileStrings(uploadConfigLogger, uploadConfigController, uploadConfigTelemetry, uploadConfigRequest, fileName, true);
        }

        public void UpdateFTPUploadFileStrings(string uploadConfigLogger, string uploadConfigController, string uploadConfigTelemetry, string uploadConfigRequest, string fileName, bool mergeUpdate)
        {
            // if mergeUpdate is TRUE then any empty parameter will just be left alone, and not overwritten.  This will allow a resend of the RA.txt
            // file without the status string being left empty in the one reported from this device.  If mergeUpdate is FALSE then the strings will
            // be updated as they are - including blanks - in the uploaded file.
            // read existing file
            string oldUploadConfigLogger = "";
            string oldUploadConfigController = "";
            string oldUploadConfigTelemetry = "";
            string oldUploadConfigRequest = "";

            // The old values are only used in merge mode. Arguments must not be null, because
            // their Length is read outside the try.
            this.ReadFTPUploadFile(fileName, out oldUploadConfigLogger, out oldUploadConfigController, out oldUploadConfigTelemetry, out oldUploadConfigRequest);
            if (mergeUpdate)
            {
                // update existing string if new string is unspecified
                if (uploadConfigLogger.Length == 0)
                {
                    uploadConfigLogger = oldUploadConfigLogger;
                }
                if (uploadConfigController.Length == 0)
                {
                    uploadConfigController = oldUploadConfigController;
                }
                if (uploadConfigTelemetry.Length == 0)
                {
                    uploadConfigTelemetry = oldUploadConfigTelemetry;
                }
                if (uploadConfigRequest.Length == 0)
                {
                    uploadConfigRequest = oldUploadConfigRequest;
                }
            }

            // write to file
            try
            {
                if (File.Exists(fileName))
                {
                    // The file is deleted before the length test. If no string is longer than one
                    // character, the call leaves no file at all rather than an empty one.
                    File.Delete(fileName);
                }

                // A value must be at least two characters long to be written; a single character,
                // such as a bare letter, counts as blank.
                if ((uploadConfigLogger.Length > 1) || (uploadConfigController.Length > 1) || (uploadConfigTelemetry.Length > 1) || (uploadConfigRequest.Length > 1))
                {
                    FileStream myStream = File.Create(fileName);
                    // On a freshly created file this seek stays at position 0.
                    myStream.Seek(0, SeekOrigin.End);
                    byte[] newLine = System.Text.Encoding.ASCII.GetBytes(Environment.NewLine);
                    string uploadConfigStr;
                    if (uploadConfigLogger.Length > 1)
                    {
                        uploadConfigStr = uploadConfigLogger;
                        // Values read back by ReadFTPUploadFile already start with their letter,
                        // so the prefix is added only when it is missing: "12,34" is written as
                        // "L12,34", while "L12,34" is written unchanged. Lines come out in the
                        // fixed order L, P, T, R, each ending in Environment.NewLine.
                        if (uploadConfigStr[0] != 'L')
                        {
                            uploadConfigStr = "L";
                            uploadConfigStr += uploadConfigLogger;
                        }
                        byte[] lc = new ASCIIEncoding().GetBytes(uploadConfigStr);
                        myStream.Write(lc, 0, lc.Length);
                        myStream.Write(newLine, 0, newLine.Length);
                    }
                    if (uploadConfigController.Length > 1)
                    {
                        uploadConfigStr = uploadConfigController;
                        if (uploadConfigStr[0] != 'P')
                        {
                            uploadConfigStr = "P";
                            uploadConfigStr += uploadConfigController;
                        }
                        byte[] pc = new ASCIIEncoding().GetBytes(uploadConfigStr);
                        myStream.Write(pc, 0, pc.Length);
                        myStream.Write(newLine, 0, newLine.Length);
                    }
                    if (uploadConfigTelemetry.Length > 1)
                    {
                        uploadConfigStr = uploadConfigTelemetry;
                        if (uploadConfigStr[0] != 'T')
                        {
                            uploadConfigStr = "T";
                            uploadConfigStr += uploadConfigTelemetry;
                        }
                        byte[] tc = new ASCIIEncoding().GetBytes(uploadConfigStr);
                        myStream.Write(tc, 0, tc.Length);
                        myStream.Write(newLine, 0, newLine.Length);
                    }
                    if (uploadConfigRequest.Length > 1)
                    {
                        uploadConfigStr = uploadConfigRequest;
                        if (uploadConfigStr[0] != 'R')
                        {
                            uploadConfigStr = "R";
                            uploadConfigStr += uploadConfigRequest;
                        }
                        byte[] rc = new ASCIIEncoding().GetBytes(uploadConfigStr);
                        myStream.Write(rc, 0, rc.Length);
                        myStream.Write(newLine, 0, newLine.Length);
                    }
                    myStream.Flush();
                    myStream.Close();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads the file that CreateFTPUploadFilename names for this number and folder.
        /// </summary>
        public void ReadFTPUploadFile(string telNumber, string sourceFolder, out string uploadConfigLogger, out string uploadConfigController, out string uploadConfigTelemetry, out string uploadConfigRequest)
        {
            string filename = CreateFTPUploadFilename(telNumber, sourceFolder);
            ReadFTPUploadFile(filename, out uploadConfigLogger, out uploadConfigController, out uploadConfigTelemetry, out uploadConfigRequest);
        }

        public void ReadFTPUploadFile(string fileName, out string uploadConfigLogger, out string uploadConfigController, out string uploadConfigTelemetry, out string uploadConfigRequest)
        {
            // Cleared first so every out value is defined even when the file cannot be opened and
            // the exception is swallowed.
            uploadConfigLogger = "";
            uploadConfigController = "";
            uploadConfigTelemetry = "";
            uploadConfigRequest = "";
            try
            {
                using (StreamReader sr = new StreamReader(fileName, System.Text.Encoding.ASCII))
                {
                    String tempLine;
                    while ((tempLine = sr.ReadLine()) != null)
                    {
                        if (tempLine.Length == 0)
                        {
                            continue;
                        }
                        // Lines are sorted by their first character only, and lines with any other
                        // leading character are ignored. When a letter repeats, the last such line
                        // wins. The returned strings keep their leading letter, which is why the
                        // writer checks before adding a prefix.
                        if (tempLine[0] == 'L')
                        {
                            uploadConfigLogger = tempLine;
                        }
                        if (tempLine[0] == 'P')
                        {
                            uploadConfigController = tempLine;
                        }
                        if (tempLine[0] == 'T')
                        {
                            uploadConfigTelemetry = tempLine;
                        }
                        if (tempLine[0] == 'R')
                        {
                            uploadConfigRequest = tempLine;
                        }
                    }
                    sr.Close();
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
