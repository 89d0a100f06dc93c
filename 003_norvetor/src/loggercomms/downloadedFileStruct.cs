/*
 * Holds one downloaded file's number, name and identity string as a plain value record.
 */
using System;
using System.Security.Cryptography;

using System.Management;

namespace loggercomms
{    
    public struct downloadedFileStruct
    {
        public int fileNumber;
        public String filename;
        public String identity;
    } ;
}
