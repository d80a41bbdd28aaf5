/*
 * Holds the UI text table as one process-wide object that maps control names and dotted message
 * keys to display strings. The first read of Instance builds the object and fills it with the
 * built-in English strings. Setting LanguageFile later replaces the whole table, either with the
 * entries of an XML file or, when the path is empty or missing, with the built-ins again.
 * getString looks up a key and returns the key itself when there is no entry. saveDefaultToFile
 * writes the current table in the same resources/language/resource layout that
 * populateKeysFromFile reads back.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Collections.Generic;

namespace Dropresize
{
    public sealed class LangUtil
    {
        /// <summary>
        /// Maps each key to its display text. The table is emptied and refilled as a whole whenever
        /// the language source changes; entries from two sources are never merged.
        /// </summary>
        private Dictionary<string, string> items = new Dictionary<string, string>();

        /* ============================ */
        // Singleton creation. With multi-threading consideration.
        // Refer to: http://msdn.microsoft.com/en-us/library/ms998558.aspx

        private static object syncRoot = new Object();

        /// <summary>
        /// Marked volatile so that a thread skipping the lock in the getter sees the assigned
        /// reference.
        /// </summary>
        private static volatile LangUtil instance = null;

        /// <summary>
        /// The constructor is private, so Instance is the only way to get the object.
        /// </summary>
        private LangUtil()
        {
        }

        public static LangUtil Instance
        {
            get {

                // The outer check avoids taking the lock on every read once the instance exists.
                // The inner check stops two threads that both saw null from each building a copy.
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                        {
                            instance = new LangUtil();
                            // Fills the new instance with the built-in strings. The table starts
                            // empty here, so none of the Add calls can hit a duplicate key.
                            instance.populateKeysDefault();
                        }
                    }
                }

                return instance;
            }
        }
        
        /* ----------------------------- */

        private string languageFile = "";
        /// <summary>
        /// Path of an XML translation file, and setting it reloads the table. The getter returns
        /// the last assigned path even if that file did not exist.
        /// </summary>
        public string LanguageFile
        {
            get { return languageFile; }
            set
            {
                languageFile = value;
                // Clearing first is required because populateKeysDefault uses Add, which throws on
                // a key that is already present.
                items.Clear();

                // A null or empty path, or one that does not exist on disk, falls back to the
                // English defaults rather than leaving the table empty.
                if (!String.IsNullOrEmpty(value) && File.Exists(value))
                {
                    populateKeysFromFile(value);
                }
                else
                {
                    populateKeysDefault();                    
                }
            }
        }

        /// <summary>
        /// Loads the built-in English strings. Keys that match control names label the form's
        /// controls, and dotted keys group messages by topic. Each key is added once here, so the
        /// method must only run on an empty table.
        /// </summary>
        private void populateKeysDefault()
        {
            /* Form Dropresize */

            // Main 
            items.Add("grpWatchFolders", "Watch Folders");
            items.Add("butAdd", "Add");
            items.Add("butRemove", "Remove");
            items.Add("butMoveUp", "Move Up");
            items.Add("butMoveDown", "Move Down");
            items.Add("butOpenFolder", "Open Folder");

            items.Add("grpOptions", "Options");
            items.Add("tabImages", "Images");

            // Images
            items.Add("chkResize", "Change Size");
            items.Add("chkAllowEnlarge", "Allow Enlarge");
            items.Add("lblResizeMethod", "Resize Method:");
            items.Add("lblPrefix", "Prefix:");
            items.Add("lblSuffix", "Suffix:");
            items.Add("lblPreview", "Filename Preview:");
            items.Add("preview.filename", "Sample");
            items.Add("preview.fileext", "jpg");
            items.Add("chkGreyscale", "Convert to Greyscale");

            items.Add("tabFolder", "Folder");
            items.Add("chkIncludeSubdirs", "Include Subfolders");
            items.Add("chkBackup", "Use Backup Folder");
            items.Add("butBrowseBackup", "Browse...");

            items.Add("chkRunExternalProgram", "Run program after resizing");
            items.Add("butBrowseExecutable", "Browse...");
            items.Add("lblExeParams", "Program parameters");
            items.Add("butTestRun", "Test Run");

            items.Add("tabJPEG", "JPEG");
            items.Add("lblQuality", "JPEG Image quality(%):");
            items.Add("chkIncludeExif", "Include EXIF Data/Metadata (leave checked if unsure)");

            items.Add("lblReminder", "* Dropresize will not resize images when this window is open.");

            items.Add("lnkVisitWebsite", "Visit Website...");
            items.Add("lnkVisitWebsite_newUpdate", "New version now available: ");
            items.Add("lnkAbout", "About the Software...");
            items.Add("lnkDonate", "Help keep Dropresize free! (PayPal Donation)");
            
            items.Add("butOK", "OK");
            items.Add("butCancel", "Cancel");
            items.Add("butApply", "Apply");

            items.Add("cmnConfigure", "Configure...");
            items.Add("cmnExit", "Exit");
 

            // resizeType
            items.Add("resizeType.longEnd", "Resize by Long End (default)");
            items.Add("resizeType.byWidth", "Resize by width");
            items.Add("resizeType.byHeight", "Resize by height");
            items.Add("resizeType.custom", "Custom size");

            // resizeMethod
            items.Add("resizeMethod.HighQualityBicubic", "High Quality Bicubic (default) - Best for reduction, sharper");
            items.Add("resizeMethod.Bicubic", "Bicubic - Best for reduction");
            items.Add("resizeMethod.NearestNeighbor", "Nearest Neighbor - Preserve hard edges");

            // Tray icon text
            items.Add("tray.text.busy", "Resizing images, please wait. ");
            items.Add("tray.text.ready", "Idle.");

            // Folder Browser Descriptions
            items.Add("folder.browser.description.watch", "Please choose the folder to be watched by Dropresize:");
            items.Add("folder.browser.description.backup", "Please choose the backup folder for the watch folder");

            // Software Updates
            items.Add("update.new.header", "Dropresize has a new version: ");
            // Each of these parts ends with a newline, so they can be joined one after another
            // after update.new.header into a multi-line message.
            items.Add("update.new.milestone", "- Milestone Release\n");
            items.Add("update.new.design", "- Major changes\n");
            items.Add("update.new.feature", "- New features\n");
            items.Add("update.new.bugfix", "- Bug fixes\n");
            items.Add("update.new.footer", "Click here to download update.");

            // Error messages
            items.Add("error.double.instance", "An instance of Dropresize is already running.\nPlease check your system tray.");
            items.Add("error.watchfolder.exists", "The watch folder already exists.");
            items.Add("error.watchfolder.inside", "You cannot put a watch folder inside an existing watch folder");
            items.Add("error.watchfolder.sameAndInside.backupfolder", "You cannot watch a backup folder nor its subfolders.");
            items.Add("error.backuppath.invalid", "A backup folder cannot be one of the watch folders,\nand it cannot be a subfolder of any watch folder.");
            // The doubled backslash and the escaped quote produce a literal backslash and a double
            // quote in the displayed text.
            items.Add("error.invalid.chars", "A filename can't contain any of the following characters: \\ / : * ? \" < > |");
            items.Add("confirmExit", "Are you sure you want to close Dropresize?");

        }

        /// <summary>
        /// Replaces the table with the resources in the XML file at path, one entry for each
        /// /resources/language/resource element. The first attribute is taken as the key and the
        /// second as the value, by position rather than by name, so a file must list key before
        /// value, as saveDefaultToFile writes them. A repeated key keeps its last value because the
        /// indexer overwrites.
        /// </summary>
        public void populateKeysFromFile(string path)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            // DTDs are ignored and no resolver is set, so loading the file fetches no external DTD
            // or entities.
            settings.DtdProcessing = DtdProcessing.Ignore;
            settings.XmlResolver = null;
            XPathDocument doc;
            using (XmlReader reader = XmlReader.Create(path, settings))
            {
                // The whole file is loaded into memory here, and the reader is closed before any
                // querying starts.
                doc = new XPathDocument(reader);
            }
            XPathNavigator nav = doc.CreateNavigator();
            XPathExpression expr = nav.Compile("/resources/language/resource");
            try
            {
                // Cleared again so that a direct call also gives a full replacement, not only a
                // call through LanguageFile.
                items.Clear();
                XPathNodeIterator iterator = nav.Select(expr);
                while (iterator.MoveNext())
                {
                    // Works on a clone so that stepping across attributes does not move the
                    // iterator's own position.
                    XPathNavigator nav2 = iterator.Current.Clone();
                    nav2.MoveToFirstAttribute();
                    string k = nav2.Value;
                    nav2.MoveToNextAttribute();
                    string v = nav2.Value;
                    items[k] = v;
                }
            }
            catch (Exception e)
            {
                // Errors raised while reading entries are written to the console, and the entries
                // read before the error are kept.
                System.Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Writes the current table, not necessarily the built-in defaults, to an indented UTF-8
        /// XML file at path. The language element always carries langKey en-US and langDisplay
        /// English, whatever the table holds. Each resource gets its key attribute before its value
        /// attribute, which is the order populateKeysFromFile depends on.
        /// </summary>
        public void saveDefaultToFile(string path)
        {
            using (XmlTextWriter writer = new XmlTextWriter(path, System.Text.Encoding.UTF8))
            {
                writer.Formatting = Formatting.Indented;
                writer.WriteStartDocument();
                writer.WriteStartElement("resources");
                writer.WriteStartElement("language");
                writer.WriteAttributeString("langKey", "en-US");
                writer.WriteAttributeString("langDisplay", "English");
                foreach (KeyValuePair<string, string> v in items)
                {
                    writer.WriteStartElement("resource");
                    writer.WriteAttributeString("key", v.Key);
                    writer.WriteAttributeString("value", v.Value);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();
            }
        }

        /// <summary>
        /// Returns the text for key, or the key itself when there is no entry, so a missing
        /// translation shows its key instead of failing. With the defaults loaded, "butAdd" gives
        /// "Add", while an unknown key such as "foo" comes back as "foo".
        /// </summary>
        public string getString(string key)
        {
            if (items.ContainsKey(key))
            {
                return items[key];
            }            
            else
            {
                return key;                
            }
        }


    }
}
