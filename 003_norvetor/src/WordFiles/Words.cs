namespace WordFiles
{
    using System;
    using Microsoft.Win32;
    using System.IO;
    using System.Xml;
    using System.Windows.Forms;

    /// <summary>
    /// Singleton text table indexed by word number. The English file sets the size and fills every
    /// entry. The current language file is then read over it, so any number the translation lacks
    /// keeps its English text.
    /// </summary>
    public class Words
    {
        /// <summary>
        /// The default name of the language configuration file.
        /// </summary>
        private const string DefaultLanguageConfigFile = "Locale.xml";

        /// <summary>
        /// Stores the name of the default language file.
        /// </summary>
        private static readonly string s_languageConfigFile = "Locale.xml";

        /// <summary>
        /// The current WordFile name (the English (default) language version)
        /// </summary>
        private static string fileName;

        /// <summary>
        /// The current WordFile name (the currently selected language).
        /// </summary>
        /// <remarks>
        /// The value is read from the language configuration file. 
        /// NOTE that this value will also be set (by SetWordFileName) if the user selects ANOTHER
        /// WordFile to load (e.g. the "capture settings"
        /// </remarks>
        private static string fileNameLanguageExtension;

        /// <summary>
        /// The file name of the file that has the English language wordFile
        /// </summary>
        private string fileNameEnglish;

        /// <summary>
        /// The file name of the file that has the Current language wordFile
        /// </summary>
        private string fileNameCurrent;

        /// <summary>
        /// Stores the current language text (to english language by default)
        /// Load fileNameEnglish into this and then if the selected language
        /// is not English (there is more text), then over-write the text
        /// with the selected text.
        /// </summary>
        private string[] textArray;

        private static Words singleton = null;

        private Words()
        {
            // The static fileName and fileNameLanguageExtension are read here, once, when the
            // singleton is first built. SetWordFileName must therefore run before the first
            // GetInstance call, and later changes take effect only after LoadWords is called on
            // the instance.
            this.LoadWords();
        }

        /// <summary>
        /// Save a value, indicating which language (specified by its shortLanguageName) is being used, 
        /// to the language configuration file.
        /// </summary>
        /// <param name="shortLanguageName">The language's short name</param>
        /// <returns>true if the value was saved, otherwise false.</returns>
        public static bool SaveLanguageConfiguration(string shortLanguageName)
        {
            bool isSaved = false;

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.IndentChars = "    " ; // "\t";
            try
            {
                // The file is rewritten in full each time; any exception on the way makes the
                // method return false.
                using (XmlWriter writer = XmlWriter.Create(Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.Config, s_languageConfigFile), settings))
                {
                    writer.WriteStartDocument();
                    // These element names must match the ones LoadLanguageConfiguration looks for.
                    writer.WriteStartElement("GCRLanguageConfiguration");

                    writer.WriteStartElement("Locale");

                    writer.WriteElementString("language", shortLanguageName);

                    writer.WriteEndElement();

                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Flush();
                    writer.Close();
                    isSaved = true;
                }
            }
            catch (Exception)
            {
                isSaved = false;
            }

            return isSaved;
        }

        /// <summary>
        /// Load which language is being used from the language configuration file.
        /// </summary>
        /// <returns>true if the value was loaded and parsed, otherwise false.</returns>
        public static bool LoadLanguageConfiguration()
        {
            // Reset to "eng" first, so a missing file, a read error or a file without a language
            // element leaves English selected.
            fileNameLanguageExtension = "eng" ;
            bool configCorrupted = false;

            try
            {
                string path = Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.Config, s_languageConfigFile);
                FileInfo fi = new FileInfo(path);

                if (fi.Exists)
                {
                    // open the file and load them as text values
                    XmlTextReader reader = new XmlTextReader(path);
                    // With no resolver, external DTDs and entities named in the file are not
                    // fetched.
                    reader.XmlResolver = null;
                    XmlReaderSettings settings = new XmlReaderSettings();
                    XmlReader xmlReader = XmlReader.Create(reader, settings);

                    while (xmlReader.Read())
                    {
                        if (xmlReader.IsStartElement())
                        {
                            switch (xmlReader.Name)
                            {
                                case "GCRLanguageConfiguration":
                                    // The returned flag becomes true once the root element written
                                    // by SaveLanguageConfiguration is read. It stays false when
                                    // the file is absent or has another root.
                                    configCorrupted = true;
                                    break;

                                case "language":
                                    // When more than one language element is present, the last one
                                    // read wins.
                                    fileNameLanguageExtension = xmlReader.ReadElementString();
                                    break;
                            }
                        }
                    }
                    xmlReader.Close();
                }
            }
            catch
            { }

            return configCorrupted;
        }

        /// <summary>
        /// Open the common file format "Words file" to get the language name.
        /// </summary>
        /// <param name="fileName">full wordFile name, including path</param>
        /// <returns>the Language element, which contains the name of the language.</returns>
        public static string GetFileLanguage(string fileName)
        {
            string languageString = "";

            try
            {
                // The path is opened as given, unlike the word files, which are resolved through
                // SettingsManager.GetPath.
                XmlTextReader reader = new XmlTextReader(fileName);
                reader.XmlResolver = null;
                XmlReaderSettings settings = new XmlReaderSettings();
                XmlReader xmlReader = XmlReader.Create(reader, settings);
                // Reading stops at the first non-empty Language element. An unreadable file, or
                // one without that element, returns "".
                while (xmlReader.Read() && (languageString == ""))
                {
                    if (xmlReader.IsStartElement())
                    {
                        switch (xmlReader.Name)
                        {
                            case "WordFile":
                            case "Description": // skip the next read before the language string            
                                break;
                            case "Language":
                                languageString = xmlReader.ReadElementContentAsString();
                                break;
                        }
                    }
                }
                xmlReader.Close();
            }
            catch
            { }

            return languageString;
        }

        /// <summary>
        /// Specify the file name of the language file.
        /// Such as the shortname of the DLG file, without the extension.
        /// This will be applied to both the English language file and the
        /// currently selected language.
        /// </summary>
        /// <param name="wordfileName"></param>
        /// <param name="languageExtension">This is inserted between the file name and the file extension.</param>
        public static void SetWordFileName(string wordfileName, string languageExtension)
        {
            // Only the static names change; an existing instance keeps its loaded text until
            // LoadWords is called.
            fileName = wordfileName;
            fileNameLanguageExtension = languageExtension;
        }

        /// <summary>
        /// Specify the file name of the language file.
        /// Such as the shortname of the DLG file, without the extension.
        /// This will be applied to both the English language file and the
        /// currently selected language
        /// This form does NOT SET THE LANGUAGE FILE EXTENSION, just the base
        /// name. The decoration of the file name is automatic based on the
        /// saved selected language extension.
        /// </summary>
        /// <param name="wordfileName"></param>
        public static void SetWordFileName(string wordfileName)
        {
            // The extension is then reloaded from the language configuration file, falling back to
            // "eng".
            fileName = wordfileName;

            // Use the saved language extension
            LoadLanguageConfiguration();
        }

        /// <summary>
        /// load the array of text values from the file
        /// </summary>
        public bool LoadWords()
        {
            return LoadWords(true);
        }

        // enables me to load (and discard) that words file even if it
        // does not exist.
        public bool LoadWords(bool displayErrorIfNotExist)
        {
            // name for English words file (has the ".eng" extension)
            fileNameEnglish = fileName;
            // The English name is always the base name plus ".eng", whatever extension is
            // selected.
            fileNameEnglish += ".eng";

            // name for current language words file (includes the languageExtension)
            fileNameCurrent = fileName;
            fileNameCurrent += ".";
            fileNameCurrent += fileNameLanguageExtension; // "eng" "es" "fr"

            // open the English file to find out how many words there are
            long wordsCount = this.LoadWords(fileNameEnglish, true);

            // The first pass is used only for its count, which is the highest word number plus
            // one. A file holding w0 to w9 with w4 missing gives 10, and w4 keeps the empty string
            // set below.
            if (wordsCount > 0)
            {
                // set the array to this count and initialize to empty strings
                textArray = new string[wordsCount];
                for (int i = 0; i < textArray.Length; i++)
                {
                    textArray[i] = "";
                }

                // re-open the English file to get all its words 
                this.LoadWords(fileNameEnglish, true);

                // open the current language file to get all its words
                this.LoadWords(fileNameCurrent, displayErrorIfNotExist);
            }
            // When the English file yields no words, textArray is left as it was, null on a first
            // load, and Get then returns the error text for every index.
            return wordsCount > 0;
        }

        // stop the WordFile error from being shown so many times
        private long LoadWords(string fileName, bool displayErrorIfNotExist)
        {
            // Always asks to store; whether a word lands depends only on the current size of
            // textArray.
            return this.LoadWords(fileName, true, displayErrorIfNotExist);
        }

        /// <summary>
        /// load a file (English or current language) and then, if there is no error
        /// and the file has some words in it, either find out many words there are
        /// or lad the words as language strings into the language string array.
        /// </summary>
        /// <param name="fileName">the full file name of the language file to open, including the path</param>
        /// <param name="storeWords">if true, the strings will be stored as language strings in the textArray
        ///                          if false, the strings will be dumped, different strings mean more words</param>
        /// <param name="displayErrorIfNotExist">If the word file cannot be loaded, should an error be displayed
        /// warning the user (useful if the calling user is loading a file selected by the user)</param>
        /// <returns>if there is no error opening or parsing the file</returns>
        private long LoadWords(string fileName, bool storeWords, bool displayErrorIfNotExist)
        {
            long loadWordsCount = 0;

            try
            {
                XmlTextReader reader = new XmlTextReader(Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.Config, fileName));
                reader.XmlResolver = null;
                XmlReaderSettings settings = new XmlReaderSettings();

                XmlReader xmlReader = XmlReader.Create(reader, settings);
                while (xmlReader.Read())
                {
                    if (xmlReader.IsStartElement())
                    {
                        string element = xmlReader.Name;
                        switch (element)
                        {
                            case "WordFile":
                                // don't actually use name, we know who we are
                                break;

                            case "Description":
                                // don't use description at this time
                                xmlReader.ReadElementContentAsString();
                                break;

                            case "Language":
                                // don't use language at this time
                                xmlReader.ReadElementContentAsString();
                                break;

                            // Any other element is taken as a word: the first character is dropped
                            // and the rest parsed, so "w12" is number 12. A name that does not
                            // parse throws, which ends reading this file and keeps the count
                            // reached so far.
                            default:  // convert to Int64, the number after the w
                                element = element.Remove(0, 1);
                                Int64 elementNum = Convert.ToInt64(element);

                                // read the element into the storeString if storeWords is true
                                // and the index is not larger than the number of elements in the array.
                                // (for performance reasons, do not check for storing words if our array
                                // has not been allocated)
                                if (storeWords && (textArray != null) && (elementNum >= 0) && (elementNum < textArray.Length))
                                {
                                    string loadString = xmlReader.ReadElementContentAsString();
                                    // "{{hot}}" becomes "&", which Windows Forms uses in control
                                    // text to mark the access key.
                                    textArray[elementNum] = loadString.Replace("{{hot}}", "&");
                                }
                                // incrememt wordsCount if the number is larger than any read
                                if (elementNum >= loadWordsCount)
                                {
                                    // The count grows from every word number read, stored or not,
                                    // which is what lets the sizing pass work.
                                    loadWordsCount = elementNum + 1;
                                }
                                break;
                        }
                    }
                }
                xmlReader.Close();
            }
            catch (Exception ex)
            {
                // English loads always pass true, so only errors from the current language file
                // can be silenced by the caller.
                if (displayErrorIfNotExist)
                {
                    MessageBox.Show(ex.Message, "Word File Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            return loadWordsCount;
        }

        /// <summary>
        /// Copy all the words into a string array
        /// </summary>
        /// <returns>The copied string</returns>
        public string[] Copy()
        {
            // Returns null, not an empty array, when nothing is loaded. Strings are immutable, so
            // copying the references gives an independent array.
            string[] stringCopy = null;
            if ((textArray != null) && (textArray.Length > 0))
            {
                stringCopy = new string[textArray.Length];
                for (int i = 0; i < textArray.Length; i++)
                {
                    stringCopy[i] = textArray[i];
                }
            }
            return stringCopy;
        }

        /// <summary>
        /// Save these words to file specified by the saveFileName.
        /// </summary>
        /// <param name="saveFileName">The wordfile name to save (common format)</param>
        /// <param name="saveExtension">The language extension appended to the file name</param>
        /// <param name="saveFileDescription">The description of the file (common format)</param>
        /// <param name="saveLanguageName">The name of the language (common format)</param>
        /// <param name="saveWords">The words to save (dynamic size of array)</param>
        private static void SaveWords(string saveFileName, string saveExtension, string saveFileDescription, string saveLanguageName, string[] saveWords)
        {
            string wordString;

            // add the extension to the file name
            string wordFileName = saveFileName;
            wordFileName += ".";
            wordFileName += saveExtension;

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.IndentChars = "    "; // "\t";
            try
            {
                XmlWriter writer = XmlWriter.Create(Settings.SettingsManager.GetPath(Settings.SettingTypesEnum.Config, wordFileName), settings);
                try
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("WordFile");
                    writer.WriteElementString("Description", saveFileDescription);
                    writer.WriteElementString("Language", saveLanguageName);

                    // Every index is written, w0 to wN-1, so a file saved here has no gaps. Any
                    // "&" is escaped by the writer and reads back unchanged.
                    for (int i = 0; i < saveWords.Length; i++)
                    {
                        wordString = "w";
                        wordString += Convert.ToString(i);			// w0, w1, w2... etc
                        writer.WriteElementString(wordString, saveWords[i]);	// w0="Cancel", w1="Cut", w2="Copy"
                    }

                    writer.WriteEndElement();
                    writer.WriteEndDocument();

                    writer.Flush();
                    writer.Close();
                }
                finally
                {
                    ((IDisposable)writer).Dispose();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Save this Words instance to the file name in the textArray
        /// </summary>
        /// <param name="saveFileDescription">The wordfile name to save (common format)</param>
        /// <param name="saveLanguageName">The name of the language (common format)</param>
        public void SaveWords(string saveFileDescription, string saveLanguageName)
        {
            // Writes the merged table, English fallbacks included, over the current language file
            // (base name plus extension). Errors are swallowed, so the caller gets no failure
            // signal.
            SaveWords(fileName, fileNameLanguageExtension, saveFileDescription, saveLanguageName, textArray);
        }

        public static string GetTextPrompt(int index)
        {
            Words words = Words.GetInstance();
            return words.GetPrompt(index);
        }

        public static string GetTextButton(int index)
        {
            Words words = Words.GetInstance();
            return words.GetButton(index);
        }

        public static string GetText(int index)
        {
            Words words = Words.GetInstance();
            return words.Get(index);
        }

        public static string GetTextD(int index, Int64 dValue1)
        {
            Words words = Words.GetInstance();
            string input = words.Get(index);
            string s;
            s = System.Convert.ToString(dValue1);
            // For an index past the table, Get returns "*Word File Error*", and the replacement
            // leaves that text as it is.
            return input.Replace("{{d1}}", s);
        }

        public static string GetTextDPrompt(int index, Int64 dValue1)
        {
            return GetTextD(index, dValue1) + ":";
        }

        public static string GetTextDD(int index, Int64 dValue1, Int64 dValue2)
        {
            Words words = Words.GetInstance();
            string input = words.Get(index);
            string s1, s2;
            s1 = System.Convert.ToString(dValue1);
            s2 = System.Convert.ToString(dValue2);
            return input.Replace("{{d1}}", s1).Replace("{{d2}}", s2);
        }

        public static string GetTextDDD(int index, Int64 dValue1, Int64 dValue2, Int64 dValue3)
        {
            Words words = Words.GetInstance();
            string input = words.Get(index);
            string s1, s2, s3;
            s1 = System.Convert.ToString(dValue1);
            s2 = System.Convert.ToString(dValue2);
            s3 = System.Convert.ToString(dValue3);
            return input.Replace("{{d1}}", s1).Replace("{{d2}}", s2).Replace("{{d3}}", s3);
        }

        public static string GetTextF(int index, double fValue1)
        {
            Words words = Words.GetInstance();
            string input = words.Get(index);
            string s;
            // Convert.ToString formats with the current culture, so 2.5 may appear as "2,5".
            s = System.Convert.ToString(fValue1);
            return input.Replace("{{f1}}", s);
        }

        public static string GetTextFF(int index, double fValue1, double fValue2)
        {
            Words words = Words.GetInstance();
            string input = words.Get(index);
            string s1, s2;
            s1 = System.Convert.ToString(fValue1);
            s2 = System.Convert.ToString(fValue2);
            return input.Replace("{{f1}}", s1).Replace("{{f2}}", s2);
        }

        public static string GetTextFFF(int index, double fValue1, double fValue2, double fValue3)
        {
            Words words = Words.GetInstance();
            string input = words.Get(index);
            string s1, s2, s3;
            s1 = System.Convert.ToString(fValue1);
            s2 = System.Convert.ToString(fValue2);
            s3 = System.Convert.ToString(fValue3);
            return input.Replace("{{f1}}", s1).Replace("{{f2}}", s2).Replace("{{f3}}", s3);
        }

        public static string GetTextS(int index, string sValue1)
        {
            Words words = Words.GetInstance();
            return (words.Get(index).Replace("{{s1}}", sValue1));
        }

        public static string GetTextSS(int index, string sValue1, string sValue2)
        {
            Words words = Words.GetInstance();
            // Placeholders are replaced in order, so a first value that contains "{{s2}}" is
            // itself replaced by the second value. A null value removes its placeholder.
            return (words.Get(index).Replace("{{s1}}", sValue1).Replace("{{s2}}", sValue2));
        }

        public static string GetTextSSS(int index, string sValue1, string sValue2, string sValue3)
        {
            Words words = Words.GetInstance();
            return (words.Get(index).Replace("{{s1}}", sValue1).Replace("{{s2}}", sValue2).Replace("{{s3}}", sValue3));
        }

        /// <summary>
        /// Get a translated string from the loaded word file.
        /// </summary>
        /// <param name="index">The index of the string to retrieve</param>
        /// <returns>the (translated) string</returns>
        public string Get(int index)
        {
            string returnString = "*Word File Error*";
            // An index past the end, or a table that never loaded, gives the marker text instead
            // of throwing.
            if ((textArray != null) && (index < textArray.Length))
            {
                returnString = textArray[index];
            }
            return returnString;
        }

        /// <summary>
        /// Get a translated string from the loaded word file.
        /// </summary>
        /// <param name="index">The index of the string to retrieve</param>
        /// <returns>the (translated) string</returns>
        public string GetPrompt(int index) // append a colon to the result
        {
            return (Get(index) + ":");
        }

        /// <summary>
        /// Get a translated string from the loaded word file.
        /// </summary>
        /// <param name="index">The index of the string to retrieve</param>
        /// <returns>The button string</returns>
        public string GetButton(int index)  // append an ellipsis ("...") to the result
        {
            return (Get(index) + "...");
        }

        /// <summary>
        /// Static-init - keep the singleton.
        /// </summary>
        private class Nested
        {
            /// <summary>
            /// Runs once, on first use of Nested, which is the first GetInstance call. The runtime
            /// runs a type initializer only once, even across threads.
            /// </summary>
            static Nested()
            {
                instance = GetSingleton();
            }

            internal static Words Instance
            {
                get
                {
                    if (instance == null)
                    {
                        instance = GetSingleton();
                    }
                    return instance;
                }
            }

            private static Words GetSingleton()
            {
                if (singleton == null)
                {
                    singleton = new Words();
                }

                return singleton;
            }

            private static Words instance;
        }

        /// <summary>
        /// Static method to the singleton.
        /// </summary>
        public static Words GetInstance()
        {
            return Nested.Instance;
        }
    }
}
