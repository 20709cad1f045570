/*
 * Substitutes $(key) placeholders in a script text with values from an optional Configuration.
 * ProcessConfiguration calls SetValue for each source, destination and target-context value that
 * is present. SetValue rewrites the stored text in place, so ScriptContent reflects every
 * substitution made so far.
 */
namespace Obdalin.CYTELIO.DAL
{
    using System;

    using Obdalin.CYTELIO.OM;

    public class ScriptProcess
    {
        private string _scriptContent;
        private Configuration _configuration;

        public string ScriptContent => _scriptContent;

        public Configuration Configuration => _configuration;

        /// <summary>
        /// Chained to the one-argument constructor, so the script text is stored before the
        /// configuration.
        /// </summary>
        public ScriptProcess(string scriptContent, Configuration configuration)
            : this(scriptContent)
        {
            _configuration = configuration;
        }

        public ScriptProcess(string scriptContent)
        {
            _scriptContent = scriptContent;
        }
        /// <summary>
        /// A null Configuration, server or TargetContext is skipped, and its placeholders stay in
        /// the text; DBCurrVersion is written only when Root is set, although its value comes from
        /// DALVersion.
        /// </summary>
        public void ProcessConfiguration()
        {
            if (this.Configuration != null)
            {
                if (this.Configuration.SourceServer != null)
                {
                    this.SetValue("SourceDB", this.Configuration.SourceServer.DatabaseName);
                }
                if (this.Configuration.DestinationServer != null)
                {
                    this.SetValue("DestinationDB", this.Configuration.DestinationServer.DatabaseName);
                }
                // ajout des informations du contexte
                if (this.Configuration.TargetContext != null)
                {
                    // An empty folder GUID is skipped, so $(TargetFolder) stays in the text.
                    if (this.Configuration.TargetContext.FolderId != Guid.Empty)
                    {
                        this.SetValue("TargetFolder", this.Configuration.TargetContext.FolderId);
                    }
                    if (this.Configuration.TargetContext.Root != null)
                    {
                        this.SetValue("RootId", this.Configuration.TargetContext.Root.Id);
                        this.SetValue("RootCode", this.Configuration.TargetContext.Root.Code);
                        this.SetValue("RootName", this.Configuration.TargetContext.Root.Name);
                        this.SetValue("DBOrigVersion", this.Configuration.TargetContext.Root.DBOrigVersion);
                        this.SetValue("DBCurrVersion", this.Configuration.TargetContext.DALVersion);
                    }
                }
            }
        }

        public void SetValue(string key, object value)
        {
            if (String.IsNullOrEmpty(key))
            {
                throw new ArgumentException("Invalid key.");
            }
            // For the key "SourceDB" the placeholder is "$(SourceDB)"; every occurrence is
            // replaced, and the match is case-sensitive.
            string fullKey = $"$({key})";
            // A null value becomes an empty string, so the placeholder is removed rather than left
            // in place.
            if (value == null)
            {
                value = String.Empty;
            }
            _scriptContent = _scriptContent.Replace(fullKey, value.ToString());
        }
    }
}
