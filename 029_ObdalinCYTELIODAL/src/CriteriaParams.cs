/*
 * Carries per-entity state for one write action: the entity and its ids, properties and values,
 * the action state, generated commands, localized values and auto-increment data. The constructor
 * creates the entity and key sets and resets command state through RefreshCommandParams.
 * RefreshCommandParams can be called again to prepare the next command while keeping
 * ExecutionEntities and LocalizedInsertKeys.
 */
using System;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    public class CriteriaParams
    {
        public CriteriaParams()
        {
            ExecutionEntities = new HashSet<object>();
            RefreshCommandParams();
            LocalizedInsertKeys = new HashSet<string>();
        }

        public Object Entity { get; set; }

        /// <summary>
        /// Read from the current DAL context on every access rather than stored, so it follows
        /// changes to the context.
        /// </summary>
        public Guid Folder_Id { get { return DALEngine.CurrentContext.FolderId; } }
        public Guid ParentId { get; set; }
        public Type ParentType { get; set; }

        public Guid Id { get; set; }

        public Guid CustomId { get; set; }

        public IDictionary<string, object> Custom { get; set; }

        public Type EntityType { get; set; }

        public string[] Properties { get; set; }

        public object[] Values { get; set; }

        public bool IsInsert { get { return State == ActionState.Insert; } }

        public bool IsDelete { get { return State == ActionState.Delete; } }
        public ActionState State
        {
            get;
            set;
        }

        public IList<IDbCommandPhase> BeforeCommands { get; set; }

        public IDbCommandPhase Command { get; set; }

        public IList<Condition> Conditions { get; set; }

        public IList<LocalizedParams> LocalizedParams { get; set; }

        /// <summary>
        /// for business Id when insert only
        /// </summary>
        public HashSet<object> ExecutionEntities { get; set; }

        public HashSet<string> LocalizedInsertKeys { get; set; }

        public string[] IgnoreProperties { get; set; }

        private List<AutoIncrement> _autoIncrementDb;

        public IAutoIncrement AutoIncrementDal { get; set; }

        /// <summary>
        /// The getter replaces a null or empty list with a new one, so callers always receive a
        /// non-null list.
        /// </summary>
        internal List<AutoIncrement> AutoIncrementDb
        {
            get
            {
                if (_autoIncrementDb.IsNullOrEmpty())
                    _autoIncrementDb = new List<AutoIncrement>();
                return _autoIncrementDb;
            }
            set
            {
                _autoIncrementDb = value;
            }
        }

        /// <summary>
        /// LocalizedParams is cleared in place rather than replaced, so anyone holding that list
        /// sees it emptied.
        /// </summary>
        public void RefreshCommandParams()
        {
            BeforeCommands = new List<IDbCommandPhase>();
            if (LocalizedParams != null)
                LocalizedParams.Clear();
            Custom = null;
            AutoIncrementDal = null;
        }

        public void AddExecutionEntities(object entity)
        {
            if (!ExecutionEntities.Contains(entity))
                ExecutionEntities.Add(entity);
        }
    }

    public class LocalizedParams
    {
        public string LanguageCode { get; set; }
        public CommandType Command { get; set; }
        public IDictionary<string, object> Values { get; set; }
        /// <summary>
        /// This enum is separate from System.Data.CommandType and names the localized action.
        /// </summary>
        public enum CommandType
        {
            Insert,
            Update,
            Delete
        }
    }
}
