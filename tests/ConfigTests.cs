/*
 * xUnit tests of the configuration layer. They cover the lookup order across user, application and
 * default settings, the XML round trip of a ConfigHash, and the settings file that AppGlobal.Init
 * reads and AppGlobal.Shutdown writes.
 */
using System;
using System.IO;
using AppCore;
using ConfigMgmtEx;
using Xunit;

namespace Tests
{
    public class ConfigTests
    {
        /// <summary>
        /// User settings win over application settings, which win over defaults: Engine comes from
        /// AppCfg and Depth from UserCfg. An id found in none of them throws a plain Exception with
        /// this exact message. Adding the same key twice to one hash throws ArgumentException.
        /// </summary>
        [Fact]
        public void LookupGoesThroughUserThenApplicationThenDefaults()
        {
            ConfManager manager = new ConfManager();
            manager.DefaultCfg.Add("Engine", "SIMPLE");
            manager.DefaultCfg.Add("Depth", 2);
            manager.AppCfg.Add("Engine", "MSPICT");
            manager.UserCfg.Add("Depth", new ConfigEntry(3));

            Assert.Equal("MSPICT", manager.GetConfigEntry("Engine").ToString());
            Assert.Equal(3, manager.GetConfigEntry("Depth").ConfigValue);
            Assert.Equal("3", manager.GetConfigEntry("Depth").ToString());
            Exception unknown = Assert.Throws<Exception>(() => manager.GetConfigEntry("Colour"));
            Assert.Equal("GetConfigEntry: Unknown cfgId 'Colour'", unknown.Message);
            Assert.Throws<ArgumentException>(() => manager.UserCfg.Add("Depth", 4));
        }

        /// <summary>
        /// Values keep their types through SaveAsXml and CreateFromXml: 3 comes back as an int and
        /// true as a bool, not as text.
        /// </summary>
        [Fact]
        public void ConfigHashSavesAndLoadsStringsNumbersAndBooleans()
        {
            ConfigHash hash = new ConfigHash();
            hash.Add("Name", "cases");
            hash.Add("Depth", 3);
            hash.Add("ApplyRules", true);
            string file = Sample.TempFile(".xml");
            hash.SaveAsXml(file);

            ConfigHash loaded = ConfigHash.CreateFromXml(file);
            Assert.Equal(3, loaded.Count);
            Assert.Equal("cases", loaded["Name"].ConfigValue);
            Assert.Equal(3, loaded["Depth"].ConfigValue);
            Assert.Equal(true, loaded["ApplyRules"].ConfigValue);
        }

        [Fact]
        public void SettingsArePersistedAtShutdownAndReadAtInit()
        {
            // The settings file is deleted before and after the test. Init reads whatever it finds
            // at ConfManager.SettingsFile, and Shutdown writes both user and application entries
            // there.
            File.Delete(ConfManager.SettingsFile);
            AppGlobal.Init();
            AppGlobal.ConfMgr.UserCfg.Add("LastModel", "model.xml");
            AppGlobal.ConfMgr.AppCfg.Add("Depth", 2);
            AppGlobal.Shutdown();

            AppGlobal.Init();
            Assert.Equal("model.xml", AppGlobal.ConfMgr.GetConfigEntry("LastModel").ToString());
            Assert.Equal(2, AppGlobal.ConfMgr.GetConfigEntry("Depth").ConfigValue);
            File.Delete(ConfManager.SettingsFile);
        }
    }
}
