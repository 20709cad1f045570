using System.Configuration;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>Utility class to retrieve of a setting from the configuration file</summary>
    internal class ConfigUtility
    {
        /// <summary>Get the website folder</summary>
        internal static string FlatDirectoryFolder
        {
            // AppSettings returns null when the key is absent, and every property in this class
            // passes that null through unchanged.
            get { return ConfigurationManager.AppSettings["FlatDirectory.Folder"]; } //Website folder
        }

        /// <summary>Get the website folder</summary>
        internal static string FlatDirectoryGlobal
        {
            // Null when the key is missing from appSettings.
            get { return ConfigurationManager.AppSettings["FlatDirectory.Global"]; } //Website folder
        }

        /// <summary>Get the website folder</summary>
        internal static string FlatDirectoryLicence
        {
            // Null when the key is missing from appSettings.
            get { return ConfigurationManager.AppSettings["FlatDirectory.Licence"]; } //Website folder
        }

        /// <summary>Get the website folder</summary>
        internal static string FlatDirectoryMetaDataGlobal
        {
            // Null when the key is missing from appSettings.
            get { return ConfigurationManager.AppSettings["FlatDirectory.MetaDataGlobal"]; } //Website folder
        }

        /// <summary>Get the website folder</summary>
        internal static string FlatDirectoryMetaDataLicence
        {
            // Null when the key is missing from appSettings.
            get { return ConfigurationManager.AppSettings["FlatDirectory.MetaDataLicence"]; } //Website folder
        }

        /// <summary>Get the website folder</summary>
        internal static string FlatDirectoryMetaDataFolder
        {
            // Null when the key is missing from appSettings.
            get { return ConfigurationManager.AppSettings["FlatDirectory.MetaDataFolder"]; } //Website folder
        }

        /// <summary>Get the temporyry folder of the document</summary> 
        internal static string DocumentTemporary
        {//when update document from client , file is uploaded to this foler and then , it will be moved to Data folder
            // Read on each access, so a changed setting is only seen after the configuration is
            // reloaded.
            get { return ConfigurationManager.AppSettings["Obdalin.App.DocTmp"]; } //Website folder
        }

        /// <summary>Get the website data folder</summary>
        internal static string Data
        {
            // Null when the key is missing from appSettings.
            get { return ConfigurationManager.AppSettings["Obdalin.App.Data"]; } //Website folder
        }

        /// <summary>Get the website metadata folder</summary>
        internal static string Metadata
        {
            // Null when the key is missing from appSettings.
            get { return ConfigurationManager.AppSettings["Obdalin.App.MetaData"]; } //Website folder
        }

        /// <summary>Get the website metadata folder</summary>
        internal static string AppData
        {
            // Null when the key is missing from appSettings.
            get { return ConfigurationManager.AppSettings["Obdalin.App.AppData"]; } //Website folder
        }
    }
}
