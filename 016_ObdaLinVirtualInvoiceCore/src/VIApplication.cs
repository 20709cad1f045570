/*
 * Locates the registered executable through its COM registration and derives from it an INI file
 * in the same folder and a formatted version string. It then resolves the configuration folder,
 * preferring the network folder over the local one. Folder settings come from the INI file when it
 * exists and parses, otherwise from the current user's registry, and they are cached in the
 * instance fields. Every public method catches its own errors, writes them to standard error and
 * returns an empty string.
 */
using System;




using Microsoft.Win32;

using ObdaLin.VirtualInvoice.Core.ConfigurationFiles;

using System.IO;

using System.Runtime.InteropServices;

using Microsoft.Extensions.Configuration;

using Microsoft.Extensions.Configuration.Ini;

using System.Diagnostics;



namespace ObdaLin.VirtualInvoice.Core

{
  [ComVisible(true)]

  [Guid("B4DEE2A4-EABB-4EA0-8C9B-FFFEF667BF22")]

  public class VIApplication : IVIApplication

  {

    #region Members

    #endregion



    #region Properties



    /// <summary>

    /// Find the EXE executable path on the disk

    /// </summary>

    public string getExeInstallationPath()

    {
      try

      {
      // Follows the COM registration: the ProgID key's default value gives a CLSID, and that
      // CLSID's LocalServer32 default value holds the executable path. A missing key or an empty
      // value at any step ends in an empty string.
      using (RegistryKey virtualInvoiceKey = Registry.ClassesRoot.OpenSubKey(@"VirtualInvoice.VIMainObject\CLSID"))

      {

        if (virtualInvoiceKey != null)

        {

          object obid = virtualInvoiceKey.GetValue("");

          if (obid != null)

          {

            if (!string.IsNullOrEmpty(obid.ToString()))

            {

              using (RegistryKey localServer32Key = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + obid.ToString() + @"\LocalServer32"))

              {

                if (localServer32Key != null)

                {

                  object executableInstallationFolder = localServer32Key.GetValue("");

                  if (executableInstallationFolder != null)

                  {

                    if (!string.IsNullOrEmpty(executableInstallationFolder.ToString()))

                    {

                      string retFilePath = executableInstallationFolder.ToString();

                      // The registered value may be quoted, so every double quote is stripped.
                      return retFilePath.Replace(@"""", "");

                    }

                  }

                }

              }

            }

          }

        }

      }
      }
      catch (Exception e)
      {
        Console.Error.WriteLine("Error: " + e.Message);
      }



      return "";

    }



    public string getConfigurationPath()

    {
      try

        {
        // Settings are read from the INI file or the registry only until a path has been returned.
        // After that the cached values are reused, although directory existence is checked again
        // on each call.
        if (!mbIsLoadedPath)

      {

        string iniFilePath = getIniPath();



        bool bLoadedFromIni = false;



        if (!string.IsNullOrEmpty(iniFilePath) && File.Exists(iniFilePath))

        {

          try

          {

            // The INI provider exposes key LocalPath of section [Resources] as
            // "Resources:LocalPath".
            IConfiguration config = new ConfigurationBuilder()

              .SetBasePath(Path.GetDirectoryName(iniFilePath)) // Directory of the INI file

              .AddIniFile(iniFilePath, optional: true, reloadOnChange: true) // Your INI file

              .Build();



            mpathLocal = config["Resources:LocalPath"];

            mpathNetwork = config["Resources:NetworkPath"];

            museNetwork = config["Resources:UseNetwork"];

            // Once the INI file parses, the registry is not consulted, even if these keys are
            // absent and the values are null.
            bLoadedFromIni = true;

          }
          catch (Exception e)
          {
            Console.Error.WriteLine("Error loading INI configuration: " + e.Message);
          }



        }



        if (bLoadedFromIni == false)

        {

          // Fallback source used when there is no INI file or it failed to load.
          using (RegistryKey virtualInvoiceKey = Registry.CurrentUser.OpenSubKey(@"Software\ObdaLin Application\Virtual Invoice\Resources"))

          {

            if (virtualInvoiceKey != null)

            {

              mpathLocal = virtualInvoiceKey.GetValue("LocalPath") as string;

              mpathNetwork = virtualInvoiceKey.GetValue("NetworkPath") as string;



              museNetwork = virtualInvoiceKey.GetValue("UseNetwork") as string;



            }

          }

        }



      }



        // The network folder wins only when UseNetwork is "true" in any letter case, the network
        // is reported alive and the folder exists. Otherwise the local folder is tried, and if
        // neither exists an empty string is returned.
        if (museNetwork != null && museNetwork.ToLower() == "true")

        {

          if (!string.IsNullOrEmpty(mpathNetwork))

          {

            if (FileSystem.IsNetworkAlive() == true)

            {

              if (Directory.Exists(mpathNetwork))

              {

                mbIsLoadedPath = true;

                return mpathNetwork;

              }

            }

          }

        }



        if (!string.IsNullOrEmpty(mpathLocal))

        {

          if (Directory.Exists(mpathLocal))

          {

            mbIsLoadedPath = true;

            return mpathLocal;

          }

        }

      }
      catch(Exception e)
      {
        Console.Error.WriteLine("Error: " + e.Message);
      }
      return "";

    }



    public string getIniPath()
    {
      try
      {
      string exePath = getExeInstallationPath();

      if (!string.IsNullOrEmpty(exePath))
      {
      // For example, an executable at folder\VI.exe gives folder\VirtualInvoice.ini.
      return Path.Combine(Path.GetDirectoryName(exePath), "VirtualInvoice.ini");
      }
      

      }
      catch (Exception e)
      {
        Console.Error.WriteLine("Error: " + e.Message);
      }
      return "";
    }



    public string getExeVersionNumber()
    {
      try
      {

      string version = getExeInstallationPath();

      version = version.Trim().Replace(@"""", "");

      if (!string.IsNullOrEmpty(version) && File.Exists(version))
      {
        FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(version);

        Console.WriteLine( versionInfo.FileVersion ?? "");

        if (versionInfo.FileMajorPart > 0)

        {

          return versionInfo.FileMajorPart.ToString() + "." + versionInfo.FileMinorPart.ToString("D2") + versionInfo.FilePrivatePart.ToString("D3"); ;

        }

      }
      }

    catch (Exception e)

    {
    Console.Error.WriteLine("Error: " + e.Message);
    }


      return "";

    }



    #endregion



    #region Fields

    private string mpathLocal = null;

    private string mpathNetwork = null;

    private string museNetwork = null;

    /// <summary>
    /// Becomes true only after getConfigurationPath returns a folder that exists.
    /// </summary>
    private bool mbIsLoadedPath = false;

    #endregion
  }

}
