using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace SolneDor.Base.Configuration
{
    /// <summary>
    /// Loads and stores a configuration object as XML in FileName.
    /// </summary>
    public class ConfigurationUtils<T> where T : class
    {
        public string FileName;

        /// <summary>
        /// Without indentation when true.
        /// </summary>
        public bool ShortFormat;

        /// <summary>
        /// The stored configuration, or null when the file is missing or unreadable.
        /// </summary>
        public T LoadFromFile()
        {
            if (!File.Exists(FileName))
                return null;
            try
            {
                using (var stream = File.OpenRead(FileName))
                    return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
            catch (Exception e)
            {
                LoggerFactory.GetLogger(typeof(ConfigurationUtils<T>)).Error(nameof(LoadFromFile), e.Message);
                return null;
            }
        }

        public bool StoreToFile(T configuration)
        {
            try
            {
                using (var writer = XmlWriter.Create(FileName, new XmlWriterSettings { Indent = !ShortFormat }))
                    new XmlSerializer(typeof(T)).Serialize(writer, configuration);
                return true;
            }
            catch (Exception e)
            {
                LoggerFactory.GetLogger(typeof(ConfigurationUtils<T>)).Error(nameof(StoreToFile), e.Message);
                return false;
            }
        }
    }
}
