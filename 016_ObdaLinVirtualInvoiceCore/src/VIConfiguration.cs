/*
 * Answers COM clients' feature questions from the files in the configuration folder. Each public
 * check lazily creates one VIApplication, keeps it in mApp and asks it for that folder. Approval
 * availability comes from the license file, approval enablement from the notification file, and
 * offload plugin state from AutomationPlugin entries in the settings file. An empty or missing
 * configuration folder makes every check return false.
 */
using System.Xml;
using System.IO;
using System.Xml.XPath;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System;

namespace ObdaLin.VirtualInvoice.Core
{
  [ComVisible(true)]
  [Guid("94419785-598A-4AC8-8790-5A24D36C785C")]
  public class VIConfiguration : IVIConfiguration
  {
    #region Members

    internal const string VISettingsFileName = "VirtualInvoice Settings.xml";
    internal const string VILicensingFileName = "Virtual Invoice License.xml";
    internal const string VIApprovalFileName = "VirtualInvoice Notification.xml";

    #endregion



    #region Methods / Public

    public bool isApprovalModuleAvailable()
    {
      // Created lazily and kept, so later calls reuse the configuration values cached in that
      // instance.
      if (mApp == null)
      {
        mApp = new VIApplication();
      }

      string configurationPath = mApp.getConfigurationPath();

      if (!string.IsNullOrEmpty(configurationPath))
      {
        // A new licensing object is made on each call, so the license file is read again each
        // time.
        ConfigurationFiles.VirtualInvoiceLicensing vLicensing = new ConfigurationFiles.VirtualInvoiceLicensing();

        if (vLicensing.load(configurationPath))
        {
          return vLicensing.isModuleAvailable(ConfigurationFiles.VirtualInvoiceLicensing.m_ModuleNameApproval);
        }
      }

      return false;
    }

    public bool isApprovalModuleEnabled()
    {
      if (mApp == null)
      {
        mApp = new VIApplication();
      }

      string configurationPath = mApp.getConfigurationPath();

      if (!string.IsNullOrEmpty(configurationPath))
      {
        if (Directory.Exists(configurationPath))
        {
          // The settings file must exist, yet the answer comes from the notification file, which
          // must contain a /UserMailNotifications/Contact element.
          if (File.Exists(Path.Combine(configurationPath, VISettingsFileName)))
          {
            ConfigurationFiles.VirtualInvoiceApprovalSettings vSettings = new ConfigurationFiles.VirtualInvoiceApprovalSettings();
            
             return vSettings.isOneApprover(Path.Combine(configurationPath, VIApprovalFileName));
          }
        }
      }

      return false;
    }

    public struct offloadModuleName
    {
      public const string Indexing = "MsgQueuePluginIndexing";
    }

    public bool isOffloadIndexingModuleEnabled()
    {
      return isOffloadModuleEnabled(offloadModuleName.Indexing);
    }
    public bool isOffloadModuleEnabled(string moduleName)
    {
      if (mApp == null)
      {
        mApp = new VIApplication();
      }
      
      string configurationPath = mApp.getConfigurationPath();

      if (!string.IsNullOrEmpty(configurationPath))
      {
        if (Directory.Exists(configurationPath))
        {
          if (File.Exists(Path.Combine(configurationPath, VISettingsFileName)))
          {
            XmlDocument docSettings = new XmlDocument();

            docSettings.Load(Path.Combine(configurationPath, VISettingsFileName));

            // The XPath is absolute, so it matches only when the root element is VISettings.
            XmlNodeList nodes = docSettings.DocumentElement.SelectNodes("/VISettings/AutomationPlugins/AutomationPlugin");

            foreach (XmlNode node in nodes)
            {
              if (node.Attributes != null)
              {
                // The first AutomationPlugin whose Name equals moduleName decides the result: true
                // only when its Activate attribute is "true" in any letter case. Errors while
                // loading the XML are not caught here and reach the caller.
                if (node.Attributes["Name"] == null || node.Attributes["Name"].Value != moduleName)
                {
                  continue;
                }

                if (node.Attributes["Activate"] != null && node.Attributes["Activate"].Value.ToLower() == "true")
                {
                  return true;
                }
                else
                {
                  return false;
                }
              }
            }

          }
        }
      }

      return false;
    }



    #endregion

    private VIApplication mApp = null;
  }
}
