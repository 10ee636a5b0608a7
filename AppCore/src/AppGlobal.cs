using System.IO;
using ConfigMgmtEx;

namespace AppCore
{
    public class AppGlobal
    {
        static private string[] args;
        static public string[] Args
        {
            get { return args; }
            // Stores the caller's array itself, not a copy.
            set { args = value; }
        }

        static private ConfManager confMgr = null;
        /// <summary>
        /// instance of the configuration manager ,which gives
        /// access to read or write configuration data
        /// </summary>
        static public ConfManager ConfMgr
        {
            get { return confMgr; }
            set { confMgr = value; }
        }

        /// <summary>
        /// initialize global objects.
        /// it is called at the beginning of the program
        /// </summary>
        static public void Init()
        {
            // Calling Init again replaces the existing manager.
            ConfMgr = File.Exists(ConfManager.SettingsFile) ? ConfManager.CreateFromXml(ConfManager.SettingsFile) : new ConfManager();
        }

        /// <summary>
        /// finalize global objects.
        /// it is called at the end of the program
        /// </summary>
        static public void Shutdown()
        {
            // Init must have run before this, or ConfMgr is still null and the call throws.
            ConfMgr.PersistChanges();
        }
    }
}
