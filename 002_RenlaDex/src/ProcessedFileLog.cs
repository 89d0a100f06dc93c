/*
 * Keeps a record count for each file in memory; the constructor loads it from a comma-separated
 * log file, and it is written back only when Save is called. AddItem replaces any entry of the
 * same name and stamps it with the current UTC time. RemoveOldEntries drops entries older than two
 * days, and GetFileProcessedRecordCount returns 0 for an unknown file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace RenlaDex
{
    /// <summary>
    /// Remembers how many records of each file were processed, keyed by file name, with one entry
    /// per name. The entries are kept in the log file, one "name,count,ticks" line each, so a restart
    /// does not process a file again.
    /// </summary>
    class ProcessedFileLog
    {
        private string logfilename;
    
        public struct ProcessedFileLogStruct
        {
            public string filename;
            public int recordcount;
            public long lastupdatetimeticks;
        }
        List<ProcessedFileLogStruct> files = new List<ProcessedFileLogStruct>();


        public ProcessedFileLog(string filename)
        {
            logfilename = filename;
            if (File.Exists(logfilename))
            {
                foreach (string line in File.ReadAllLines(logfilename))
                {
                    // A line that does not split into exactly three fields is skipped, for example
                    // one whose name contains a comma. A non-numeric count or ticks field makes
                    // the parse throw out of the constructor.
                    string[] fields = line.Split(',');
                    if (fields.Length == 3)
                    {
                        ProcessedFileLogStruct item = new ProcessedFileLogStruct();
                        item.filename = fields[0];
                        item.recordcount = int.Parse(fields[1]);
                        item.lastupdatetimeticks = long.Parse(fields[2]);
                        files.Add(item);
                    }
                }
            }
        }

        public void Save()
        {
            List<string> lines = new List<string>();
            foreach (ProcessedFileLogStruct item in files)
            {
                lines.Add(item.filename + "," + item.recordcount.ToString() + "," + item.lastupdatetimeticks.ToString());
            }
            // Rewrites the whole file from the current entries, so entries removed in memory also
            // disappear from disk.
            File.WriteAllLines(logfilename, lines);
        }

        public void AddItem(string filename, int recordcount)
        {
            ProcessedFileLogStruct item = new ProcessedFileLogStruct();

            int index = -1;
            
            item.filename = filename;
            item.recordcount = recordcount;
            item.lastupdatetimeticks = DateTime.UtcNow.Ticks;

            // The search stops at the first match, which keeps one entry per name as long as
            // entries are added only here; the new entry is then appended at the end.
            for (int i = 0; i < files.Count() && index == -1; i++)
            {
                if (files[i].filename == item.filename)
                {
                    index = i;
                }
            }
            if (index > -1)
            {
                files.RemoveAt(index);
            }
            files.Add(item);
        }

        public void RemoveOldEntries()
        {
            int index;

            // The cutoff is two days before now in UTC, which matches the UtcNow ticks stamped by
            // AddItem.
            long oneDayAgoTicks = (DateTime.UtcNow - new TimeSpan(2, 0, 0, 0)).Ticks;

            if (files.Count > 0)
            {
                // Each pass rescans from the start and removes the first expired entry, and the
                // loop stops on a pass that finds none. With three expired entries the loop runs
                // four passes.
                do
                {
                    index = -1;
                    for (int i = 0; i < files.Count() && index == -1; i++)
                    {
                        if (files[i].lastupdatetimeticks < oneDayAgoTicks)
                        {
                            index = i;
                        }
                    }
                    if (index > -1)
                    {
                        files.RemoveAt(index);
                    }
                } while (index > -1);
            }
        }
        
        public int GetFileProcessedRecordCount(string filename)
        {
            int recordcount = 0;
            // Every entry is scanned, so if a name appeared twice the last matching count would
            // win.
            foreach (ProcessedFileLogStruct pfls in files)
            {
                if (pfls.filename == filename)
                {
                    recordcount = pfls.recordcount;
                }
            }
            return recordcount;
        }
    }
}
