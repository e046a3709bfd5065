using System.IO;
using System.Xml.Serialization;

namespace HelperLibrary
{
    /// <summary>
    /// This class serializes and deserializes the configuration class
    /// </summary>
    public abstract class ConfigurationSerializer
    {
        /// <summary>
        /// Deserializes the configuration object
        /// </summary>
        /// <param name="ConfigObject">The specific configuration object</param>
        /// <param name="FileName">The filename of the configuration file</param>
        public static void GetConfiguration(ref Configuration ConfigObject, string FileName)
        {
            // If the file doesn't exist, write the default configuration
            if (!File.Exists(FileName))
            {
                // A missing file is created with the default values, so the first start leaves a
                // settings file behind.
                ConfigObject.SetToDefaultValues();
                WriteConfiguration(ConfigObject, FileName);
                return;
            }
            // Deserialize
            XmlSerializer xmlS = new XmlSerializer(ConfigObject.GetType());
            using (TextReader txtR = new StreamReader(FileName))
            {
                // Replaces the caller's reference with a new object; because the parameter is
                // passed by ref, the caller receives the loaded instance.
                ConfigObject = (Configuration) xmlS.Deserialize(txtR);
            }
        }

        /// <summary>
        /// Serializes the configuration object
        /// </summary>
        /// <param name="pc">The specific configuration object</param>
        /// <param name="FileName">The filename of the configuration file</param>
        public static void WriteConfiguration(Configuration pc, string FileName)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(pc.GetType());
            // Overwrites any existing file; the writer is closed even when Serialize throws.
            using (TextWriter txtWriter = new StreamWriter(FileName))
            {
                // serialize
                xmlSerializer.Serialize(txtWriter, pc);
            }
        }
    }

    /// <summary>
    /// Abstract class for the configuration object
    /// </summary>
    public abstract class Configuration
    {
        /// <summary>
        /// Sets the configuration object to a predefined set of default values
        /// </summary>
        public abstract void SetToDefaultValues();
    }
}
