using System;
using System.IO;
using System.Xml.Serialization;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// One shared instance of a settings class, kept in an XML file. Current gives the loaded
    /// settings (the defaults until Load has read a file); Save writes them back.
    /// </summary>
    /// <typeparam name="T">The settings class itself</typeparam>
    public abstract class SettingsHelper<T> where T : SettingsHelper<T>, new()
    {
        private static T _current;

        /// <summary>
        /// Full path of the file that Load reads and Save writes.
        /// </summary>
        [XmlIgnore]
        public abstract string DefaultFileName { get; }

        /// <summary>
        /// Version of the program that wrote the settings.
        /// </summary>
        public abstract string Version { get; set; }

        public static T Current
        {
            get
            {
                if (_current == null)
                {
                    _current = new T();
                }
                return _current;
            }
        }

        /// <summary>
        /// Reads the settings file. With no file the defaults stay; a file that cannot be read
        /// throws and leaves the current settings as they were.
        /// </summary>
        public static void Load()
        {
            T settings = new T();
            string fileName = settings.DefaultFileName;

            if (File.Exists(fileName))
            {
                using (Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    settings = (T)new XmlSerializer(typeof(T)).Deserialize(stream);
                }
            }

            _current = settings;
        }

        public static void Save()
        {
            T settings = Current;
            string fileName = settings.DefaultFileName;
            UserFolders.CreateFolderIfNotFound(fileName);

            using (Stream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, settings);
            }
        }
    }
}
