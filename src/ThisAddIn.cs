/*
 * Starts the add-in. The host hands in its Application, which is kept and made reachable through
 * Globals.ThisAddIn. The BelrolinUrl setting is then read from the add-in assembly's own config
 * file into GV. After start-up, the host asks for a new Ribbon object to build its button.
 */
using System.Configuration;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using PowerPointAddIn1.State;

namespace PowerPointAddIn1
{
    public class ThisAddIn
    {
        public Application Application { get; private set; }

        // Called by the host with its Application when it loads the add-in.
        public void ThisAddIn_Startup(Application application)
        {
            Application = application;
            Globals.ThisAddIn = this;
            Configuration config = ConfigurationManager.OpenExeConfiguration(typeof(ThisAddIn).Assembly.Location);
            // A config file without a BelrolinUrl entry makes the indexer give null, so reading
            // Value throws.
            GV.BelrolinUrl = config.AppSettings.Settings["BelrolinUrl"].Value;
        }

        public IRibbonExtensibility CreateRibbonExtensibilityObject()
        {
            return new Ribbon();
        }
    }

    internal static class Globals
    {
        internal static ThisAddIn ThisAddIn { get; set; }
    }
}
