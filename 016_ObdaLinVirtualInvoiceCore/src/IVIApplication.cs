/*
 * COM-visible contract that exposes the executable's version string and installation path to COM
 * clients.
 */
using System;
using System.Runtime.InteropServices;

namespace ObdaLin.VirtualInvoice.Core
{
  [ComVisible(true)]
  [Guid("A938F500-0DD4-4013-B140-10E46EA09C0D")]
  public interface IVIApplication
  {
    string getExeVersionNumber();

    string getExeInstallationPath();
  }
}
