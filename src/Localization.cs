/*
 * Provides UI text through a single shared instance. Keys are looked up in a dictionary loaded
 * from the tab-separated file CLMData\Localisation.csv under the startup folder, or in a built-in
 * English table while nothing has been loaded from that file. In the file, the first row holds
 * culture codes, the second row holds language names, and each later row holds a key in column 0
 * followed by one translation per column. ReadLanguagesFromFile chooses the column by culture
 * code, fills the translations and builds the name-to-code list shown as LanguageCollection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace CLMDevice
{
    public class Localization
    {
        /// <summary>
        /// Consulted only while _dictLanguages is empty.
        /// </summary>
        private Dictionary<string, string> _dictDefaultLanguage;
        private readonly Dictionary<string, string> _dictLanguages;
        /// <summary>
        /// Maps a language display name to its culture code, sorted by name.
        /// </summary>
        private readonly SortedList<string, string> _languagelist;
        /// <summary>
        /// Stays "English" until a file row replaces it.
        /// </summary>
        private string _selectlang = "English";
        private readonly string _localizationFile = Path.Combine(Application.StartupPath, "CLMData\\Localisation.csv");
        /// <summary>
        /// Set by the constructor itself, so the first GetLocalization call both creates and stores
        /// the instance.
        /// </summary>
        private static Localization _localization;

        private Localization()
        {
            //load the default language
            InitDefaultLanguage();

            _dictLanguages = new Dictionary<string, string>();
            _languagelist = new SortedList<string, string>();

            //load langauge files
            ReadLanguagesFromFile("en-US");

            _localization = this;
        }

        [System.Diagnostics.DebuggerHidden]
        public static Localization GetLocalization()
        {
            // The object returned here is the one the constructor has just stored, so later calls
            // get the same instance.
            if(_localization == null)
            { return new Localization(); }
            return _localization;
        }

        /// <summary>
        /// Built-in keys and English texts; GetText falls back to these only when the file supplied
        /// no entries at all.
        /// </summary>
        private void InitDefaultLanguage()
        {
            _dictDefaultLanguage = new Dictionary<string, string>
                                       {
                                           {"MenuFile", "&File"},
                                           {"MenuSettings", "&Settings"},
                                           {"MenuWindow", "&Window"},
                                           {"MenuHelp", "&Help"},

                                           {"FileSubMenuOpen", "&Open"},
                                           {"FileSubMenuNew", "&New"},
                                           {"FileSubMenuClose", "&Close"},
                                           {"FileSubMenuExit", "&Exit"},

                                           {"SettingsSubMenuLanguageOption", "Language Option"},


                                           {"BtnNew", "New"},
                                           {"BtnDelete", "Delete"},
                                           {"BtnSettings", "Settings"},

                                           {"TbOverView", "OverView"},
                                           {"TbData", "Data"},
                                           {"TbGraph", "Graph"},
                                           {"Rename", "Rename"},

                                           {"Devices", "Devices"},

                                           {"columnActualValue", "ActualValue"},
                                           {"columnValue", "ValueName"},
                                           {"columnMin", "Min"},
                                           {"columnMax", "Max"},
                                           {"columnUnit", "Unit"},

                                           {"Graph", "Graph"},

                                           {"DeviceCategory", "&Device Category"},
                                           {"DeviceName", "Device &Name"},
                                           {"FileName", "&File Name"},
  
                                       
                                           {"SelectDevice", "Select Device"},
                                           {"Cancel", "&Cancel"},

                                           {"SettingsForm", "Settings Form"},
                                           {"Apply", "&Apply"},

                                      
                                       

                                           {"Properties", "Properties"},
                                           {"Close", "Close"},

                                           {"Language", "Language"},
                                           {"LanguageOptions", "LanguageOptions"},
                                           {"SaveRate", "&Save Rate"},
                                           {"FileMsg", "The file has already been assigned to another device." },
                                           {"GenerateFileLabel", "Generate File Everyday"},
                                           {"Time", "Time"},
                                           {"Values", "Values"},
                                           {"Settings", "Settings"},
                                           {"CLM", "CLM"},
                                           {"DUPLICATE_DEVICE_NAME","This device name already exists"},
                                           {"DUPLICATE_LOGFILE_NAME","The logfile is already in use"},
                                           {"APPNAME","WinCLM"},



                                           {"STATUSBAR.STATUS","Status:"},
                                           

                                           {"Licence_Text","This program uses Zgraph library version 5.0 under LGPL licence."},
                                           {"About","About"}
                                       };
        }

        /// <summary>
        /// Reads the Languages file
        /// </summary>
        /// <param name="culture"></param>
        public void ReadLanguagesFromFile(string culture)
        {
            // Calling again with the current culture does nothing; the first call from the
            // constructor runs because Culture starts null.
            if(Culture == culture)
            { return; }
            // Culture is set before the file is checked, so when the file is missing a later call
            // with the same culture still returns early and leaves the defaults in use.
            Culture = culture;
            _dictLanguages.Clear();
            _languagelist.Clear();
            // English is always listed, even without a file; if the file also names "English", the
            // ContainsKey check keeps this entry.
            _languagelist.Add("English", "en-US");
            // If no header cell equals the culture, this stays 0, the key column, and every key
            // then translates to itself.
            int columIndex = 0;
            if (File.Exists(_localizationFile))
            {
                // The file is decoded with Windows code page 1250.
                using (var sr = new StreamReader(_localizationFile, System.Text.Encoding.GetEncoding(1250)))
                {
                    string line;
                    line = sr.ReadLine();
                    //the first line holds the culture codes
                    string[] header = line.Split(new[] { '\t' });

                    // determine the index number of the culture to import
                    for (int index = 0; index < header.Length; index++)
                    {
                        // Exact, case-sensitive match; the first matching column is used.
                        if (header[index].Equals(culture))
                        {
                            columIndex = index;
                            break;
                        }
                    }

                    //the second line holds the language names
                    line = sr.ReadLine();
                    string[] columns = line.Split(new[] { '\t' });
                    // The display name of the chosen column becomes Language.
                    _selectlang = columns[columIndex];

                    //read the rest of the entries in the language list
                    for (int index = 0; index < columns.Length; index++)
                    {
                        // Blank cells are skipped, and a name that is already listed keeps its
                        // first code.
                        if (!string.IsNullOrEmpty(columns[index]) && !_languagelist.ContainsKey(columns[index]))
                        {
                            _languagelist.Add(columns[index], header[index]);
                        }
                    }

                    //read the entries in the language
                    string entries = sr.ReadToEnd();
                    
                    // CRLF and bare LF line ends both split the entries.
                    string[] entry = entries.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
                    string[] valpair;
                    foreach (string pair in entry)
                    {
                        // Column 0 is the key and columIndex selects the translation.
                        valpair = pair.Split(new[] { '\t' });
                        try
                        {
                            // Empty translations are not stored, so with a loaded file GetText
                            // returns an empty string for those keys.
                            if (!string.IsNullOrEmpty(valpair[columIndex]))
                            {
                                _dictLanguages.Add(valpair[0], valpair[columIndex]);
                            }
                        }
                        catch (IndexOutOfRangeException e2)
                        {
                            // A row with too few cells for the chosen column is traced and
                            // skipped; the other rows still load.
                            System.Diagnostics.Trace.WriteLine(e2.Message);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Get the Text from the diconary
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetText(string key)
        {
            string val;
            if (_dictLanguages.Count > 0)
            {
                // Once any file entry is loaded the built-in table is ignored, so a key the file
                // lacks returns an empty string even when a default exists.
                return  !_dictLanguages.TryGetValue(key, out val) ? string.Empty : val;
            }
            return !_dictDefaultLanguage.TryGetValue(key, out val) ? string.Empty : val;
        }

        public SortedList<string,string> LanguageCollection
        {
            get { return _languagelist; }
        }

        public string GetLanguageShortCut(string fullName)
        {
           string shortCut;

            // An unknown display name gives "en-US".
            return !_languagelist.TryGetValue(fullName,out shortCut) ? "en-US" : shortCut;
        }

        /// <summary>
        /// Gets the Language name
        /// </summary>
        public string Language
        {
            get { return _selectlang; }
        }

        /// <summary>
        /// Gets the culture
        /// </summary>
        public string Culture { get; private set; }
    }
}
