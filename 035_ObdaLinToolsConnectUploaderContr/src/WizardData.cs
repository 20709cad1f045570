/*
 * Holds the choices passed between wizard pages: TabDirectory fills them and TabProcessing reads
 * them.
 */
using System;
using ObdaLin.Connect.SDK.Client.OM;

namespace ObdaLin.Tools.Connect.Uploader.Controls.Tabs
{
    public class WizardData
    {
        public Company Company;
        public Boolean IncludeSubdir;
        public String SourcePath;
        public String FolderPath;
        public Int32 FolderId;
    }
}
