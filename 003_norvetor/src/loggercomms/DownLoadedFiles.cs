/*
 * Stores downloadedFileStruct values in a CollectionBase list with typed access; the indexer casts
 * each stored object back, and Remove drops the first equal element.
 */
using System.Collections.Generic;

namespace loggercomms
{   
    public class DownloadedFiles : System.Collections.CollectionBase
    {
        public downloadedFileStruct this[int index]
        {
            get { return (downloadedFileStruct)List[index]; }
            set { List[index] = value; }
        }

        public int Add(downloadedFileStruct value)
        {
            return (List.Add(value));
        }

        public void Remove(downloadedFileStruct value)
        {
            List.Remove(value);
        }

        }
}
