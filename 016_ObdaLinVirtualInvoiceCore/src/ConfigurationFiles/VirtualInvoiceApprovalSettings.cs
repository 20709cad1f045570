using System;

using System.IO;



using System.Xml;



namespace ObdaLin.VirtualInvoice.Core.ConfigurationFiles

{
  /// <summary>

  /// Manage the 'VirtualInvoice Notification.xml' file and get the information

  /// Present on it

  /// </summary>

  class VirtualInvoiceApprovalSettings

  {
    public bool isOneApprover(string configFilePath)
    {
      try
      {
        if (!File.Exists(configFilePath))
        {
          return false; // File does not exist, hence no approver
        }

        XmlDocument doc = new XmlDocument();
        doc.Load(configFilePath);

        var approverNode = doc.SelectSingleNode("/UserMailNotifications/Contact");
        return approverNode != null; // Returns true if a Contact element exists
      }
      catch (Exception)
      {
        return false; // Any errors (e.g., file issues) result in 'false'
      }
    }
  }



}
