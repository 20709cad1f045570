/*
 * COM-visible contract through which clients ask whether the approval module is licensed or
 * enabled, and whether a named offload plugin is activated.
 */
using System;
using System.Runtime.Versioning;
using System.Runtime.InteropServices;

namespace ObdaLin.VirtualInvoice.Core
{
  [ComVisible(true)]
  [Guid("E4270EB9-D9BF-46BB-889E-38E0D577C6BB")]
  public interface IVIConfiguration
  {
    bool isApprovalModuleAvailable();

    bool isOffloadModuleEnabled(string moduleName);

    bool isOffloadIndexingModuleEnabled();

    bool isApprovalModuleEnabled();
  }
}
