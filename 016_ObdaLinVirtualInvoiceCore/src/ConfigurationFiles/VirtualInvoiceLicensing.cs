/*
 * Reads the license XML file from a configuration folder, decodes its Activated value into a
 * license tier and a table of activated module entries, and answers whether a named module is
 * licensed. load must succeed before isModuleAvailable can return true, because the table is
 * created only once the file is found. After one successful load, later calls return true without
 * reading the file again. load calls DecrypteString once to turn the encoded text into the
 * signature and id pairs it parses.
 */
using System;
using System.Collections.Generic;
using System.IO;

using System.Xml;


using System.Security.Cryptography;



namespace ObdaLin.VirtualInvoice.Core.ConfigurationFiles

{
  class VirtualInvoiceLicensing

  {

    /// <summary>
    /// Maps each activated object id to its context id. It stays null until load finds the license
    /// file, and while it is null isModuleAvailable returns false.
    /// </summary>
    private Dictionary<string, string> m_modulesActivated = null;



    #region Members

    enum VI_LICENCE_TYPE

    {

      VI_LIGHT,

      VI_ENTERPRISE,

      VI_PRO,

      VI_FIDUC,

      VI_INVALID_LICENCE

    }



    /// <summary>
    /// Set once a load has finished, so later load calls skip the file. It is reset to false when
    /// the file is missing or when any step throws.
    /// </summary>
    private bool m_loadOk;
    /// <summary>
    /// Filled from the Company, Serial, InstallCode and Module child elements of the license root;
    /// an absent element leaves its field unchanged.
    /// </summary>
    private string m_companyName;
    private string m_Serial;
    private string m_Code;
    private string m_Module;



    /// <summary>
    /// Chosen from the first three decoded characters. An unrecognized prefix leaves the value
    /// unchanged, which for a new instance is the first enum member.
    /// </summary>
    private VI_LICENCE_TYPE m_licenseType;



    internal const string m_ModuleNameApproval = "ApprovalModule";



    #endregion



    #region Methods / Public

    /// <summary>

    /// Check which module the user activated for future use

    /// </summary>

    /// <param name="path"></param>

    /// <returns></returns>

    public bool load(string path)
    {
      try
      {
        if (!m_loadOk)
        {
          string readModuleActivatedStr = "";



          if (!File.Exists(Path.Combine(path, VIConfiguration.VILicensingFileName)))
          {
            m_loadOk = false;
            return false; // Return false if file doesn't exist
          }
          m_modulesActivated = new Dictionary<string, string>();

          XmlDocument docLicense = new XmlDocument();

          docLicense.Load(Path.Combine(path, VIConfiguration.VILicensingFileName));
          string licenseCipher = "";

          foreach (XmlNode itemNode in docLicense.DocumentElement.ChildNodes)

          {

            if (itemNode.Name == "Company")
            {
              m_companyName = itemNode.InnerText;

            }

            else if (itemNode.Name == "Serial")
            {
              m_Serial = itemNode.InnerText;

            }

            else if (itemNode.Name == "InstallCode")
            {
              m_Code = itemNode.InnerText;

            }

            else if (itemNode.Name == "Activated")
            {
              licenseCipher = itemNode.InnerText;

            }

            else if (itemNode.Name == "Module")
            {
              m_Module = itemNode.InnerText;

            }

          }



          if (!string.IsNullOrEmpty(licenseCipher))
          {
            readModuleActivatedStr = DecrypteString(licenseCipher);

            if (!string.IsNullOrWhiteSpace(readModuleActivatedStr))
            {
              // Any exception from here on lands in the catch and makes load return false, for
              // example Substring on a decoded text shorter than three characters.
              string siginature = readModuleActivatedStr.Substring(0, 3);

              switch (siginature)
              {
                case "LIG":
                  m_licenseType = VI_LICENCE_TYPE.VI_LIGHT;
                  break;
                case "ENT":
                  m_licenseType = VI_LICENCE_TYPE.VI_ENTERPRISE;
                  break;
                case "BUS":
                  m_licenseType = VI_LICENCE_TYPE.VI_PRO;
                  break;
                case "FID":
                  m_licenseType = VI_LICENCE_TYPE.VI_FIDUC;
                  break;
              }



              // After the three-character signature and one separator, the rest is a chain of id
              // pairs. For example, decoded "ENT_A1_1" gives the enterprise tier and the remainder
              // "A1_1", which yields the entry A1 → 1.
              if (readModuleActivatedStr.Length > 4)
              {
                //We read the extensions as signature_extension, split with '_' char
                readModuleActivatedStr = readModuleActivatedStr.Substring(4);



                while (!string.IsNullOrEmpty(readModuleActivatedStr))

                {
                  string ObjectId = "";

                  string ContextId = "";



                  // Each pass takes the text up to the next '_' as the object id and the text up
                  // to the following '_' (or the end) as its context id. A trailing piece with no
                  // '_' ends the loop and is dropped.
                  int pos = readModuleActivatedStr.IndexOf('_');



                  if (pos != -1)

                  {

                    ObjectId = readModuleActivatedStr.Substring(0, pos);

                    readModuleActivatedStr = readModuleActivatedStr.Remove(0, pos + 1);



                    pos = readModuleActivatedStr.IndexOf('_');

                    if (pos != -1)

                    {

                      ContextId = readModuleActivatedStr.Substring(0, pos);

                      if (readModuleActivatedStr.Length != 1)

                      {

                        readModuleActivatedStr = readModuleActivatedStr.Substring(pos + 1);

                      }

                      else

                      {

                        readModuleActivatedStr = "";

                      }



                    }

                    else

                    {

                      ContextId = readModuleActivatedStr;

                      readModuleActivatedStr = "";

                    }



                    if (!string.IsNullOrEmpty(ContextId) && !string.IsNullOrEmpty(ObjectId))

                    {

                      // Dictionary.Add throws on a repeated object id, so a duplicate pair makes
                      // the whole load fail through the catch.
                      m_modulesActivated.Add(ObjectId, ContextId);

                    }

                  }
                  else
                  {
                    break;
                  }

                }

              }

              else

              {

                readModuleActivatedStr = "";

              }

            }

          }



          m_loadOk = true;

        }



        return true;

      }

      catch (Exception)

      {

        m_loadOk = false;

      }



      return false;

    }



    /// <summary>
    /// Only the approval module name is recognized; it counts as licensed when the table holds the
    /// key "A1", whatever its context id.
    /// </summary>
    public bool isModuleAvailable(string moduleName)
    {
      string readValue = "";

      if (m_modulesActivated != null)
      {
        switch (moduleName)
        {
          case m_ModuleNameApproval:
            return m_modulesActivated.TryGetValue("A1", out readValue);
          default:
            return false;

        }
      }

      return false;
    }

    #endregion



    #region Methods / Private



    /// <summary>
    /// Reads the input in groups of three decimal digits, subtracts 11 from each group and appends
    /// the resulting character code; for example, the group "087" gives code 76. A non-digit group
    /// or a length not divisible by three makes int.Parse or Substring throw, and the method then
    /// returns an empty string, which load treats as no activation.
    /// </summary>
    private string DecrypteString(string toDecrypt)

    {

      string ret = "";

      string calc_crypt = toDecrypt;

      int i = 0;

      string buf = "";

      try

      {

        while (i < toDecrypt.Length)

        {

          buf = calc_crypt.Substring(0, 3);

          calc_crypt = calc_crypt.Remove(0, 3);

          ret += ((char)(int.Parse(buf) - 11));

          i += 3;

        }

      }

      catch (Exception)

      {

        return "";

      }



      return ret;

    }



    #endregion

  }

}
