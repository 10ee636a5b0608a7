/*
 * Holds configuration values in three string-keyed layers (user, application and default) and
 * looks an id up through them in that order. Each value is wrapped in a ConfigEntry. ConfManager
 * saves itself to a fixed XML file next to the program through its inherited SaveAsXml. Each
 * ConfigHash can also be written to, or read from, its own XML file with XmlSerializer.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using SerializationHelperLib;
namespace ConfigMgmtEx
{
    [Serializable()]

    public class ConfigEntry
    {
        object configValue = null;

        public object ConfigValue
        {
            get { return this.configValue; }
            set { this.configValue = value; }
        }

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create entries when
        /// reading.
        /// </summary>
        public ConfigEntry()
        { }

        public ConfigEntry(object o)
        {
            this.configValue = o;
        }

        public override string ToString()
        {
            // Numbers and booleans give their own text; a null value gives null.
            return (configValue == null) ? null : configValue.ToString();
        }
    }


    public class ConfManager : XmlPersistenceBase<ConfManager>
    {
        // private members
        ConfigHash userCfg = new ConfigHash();
        ConfigHash appCfg = new ConfigHash();
        ConfigHash defaultCfg = new ConfigHash();

        public ConfigHash UserCfg
        { 	get {return userCfg;} 	
            set {this.userCfg = value;}
        }
        public ConfigHash AppCfg
        { 	get {return appCfg;} 	
            set {this.appCfg = value;}
        }
        public ConfigHash DefaultCfg
        { 	get {return defaultCfg;} 	
            set {this.defaultCfg = value;}
        }

        /// <summary>
        /// The earliest layer holding the id wins: if "Width" is in both userCfg and defaultCfg,
        /// the user entry is returned. An id found in no layer throws rather than returning null.
        /// </summary>
        public ConfigEntry GetConfigEntry(string cfgId)
        {
            if (userCfg.ContainsKey(cfgId))
                return userCfg[cfgId];
            else if (appCfg.ContainsKey(cfgId))
                return appCfg[cfgId];
            else if (defaultCfg.ContainsKey(cfgId))
                return defaultCfg[cfgId];
            else
                throw new Exception("GetConfigEntry: Unknown cfgId '" + cfgId + "'");
        }

        /// <summary>
        /// The settings file beside the program, written at its end and read at its start.
        /// </summary>
        public static readonly string SettingsFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ConfManager.xml");

        /// <summary>
        /// Writes this manager to SettingsFile through the inherited SaveAsXml.
        /// </summary>
        public void PersistChanges()
        {
            SaveAsXml(SettingsFile);
        }
    }

    public class NoOpConfig
    {
    }

    public class ConfigHash : XmlSerializableDictionary<string,ConfigEntry>
    {
        // add configId + ConfigEntry
        public void Add(string key, ConfigEntry ce)
        {
            base.Add(key, ce);
        }

        // add configId + config object
        public void Add(string key, object o)
        {
            // Wraps a plain value so callers need not build a ConfigEntry. An argument whose
            // static type is ConfigEntry picks the other overload instead.
            ConfigEntry ce = new ConfigEntry(o);
            base.Add(key, ce);
        }
        public void SaveAsXml(string fileName)
        {
            XmlSerializer formatter = new XmlSerializer(typeof(ConfigHash));
            // StreamWriter replaces any existing file, and the using block closes it even if
            // Serialize throws.
            using (TextWriter tw = new StreamWriter(fileName))
            {
                formatter.Serialize(tw, this);
            }
        }

        /// <summary>
        /// Returns a new ConfigHash rather than filling this one, so the file must hold XML in the
        /// form SaveAsXml writes.
        /// </summary>
        public static ConfigHash CreateFromXml(string fileName)
        {
            ConfigHash ch;
            XmlSerializer formatter = new XmlSerializer(typeof(ConfigHash));
            using (TextReader tr = new StreamReader(fileName))
            {
                ch = (ConfigHash)formatter.Deserialize(tr);
            }
            return ch;
        }
    }
}
