using System;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    ///  This class create information for update, delete or insert
    /// </summary>
    public class ActionQueue
    {
        /// <summary>
        /// Both lists stay null until AddPrevious or AddNext is first called, so readers must check
        /// for null.
        /// </summary>
        public IList<ActionQueue> PreviousActions { get; set; }
        public IList<ActionQueue> NextActions { get; set; }

        /// <summary>
        /// Gets or sets the entity.
        /// </summary>
        /// <value>The entity.</value>
        public Object Entity { get; set; }

        /// <summary>
        /// Gets or sets the criteria.
        /// </summary>
        /// <value>The criteria.</value>
        public ICriteria Criteria { get; set; }

        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        /// <value>The state.</value>
        public ActionState State { get; set; }

        public Type CriteriaType { get; set; }
        public Type DAOType { get; set; }
        public Type EntityType { get; set; }

        /// <summary>
        /// Derived from State and never stored, so it always agrees with State.
        /// </summary>
        public bool IsInsert { get { return State == ActionState.INSERT; } }

        public bool IsDelete { get { return State == ActionState.DELETED; } }

        public bool DismissFilters { get; set; }

        public string BatchQuery { get; set; }

        public CriteriaParams CustomizeParam { get; set; }

        public Guid Id { get; set; }

        public List<Condition> Conditions { get; set; }

        public string[] IgnoreProperties { get; set; }

        /// <summary>
        /// Add queue for executing before inner queue
        /// </summary>
        public void AddPrevious(ActionQueue queue)
        {
            if (this.PreviousActions == null)
                this.PreviousActions = new List<ActionQueue>();
            this.PreviousActions.Add(queue);
        }

        /// <summary>
        /// Add queue for execution after inner queue
        /// </summary>
        public void AddNext(ActionQueue queue)
        {
            if (this.NextActions == null)
                this.NextActions = new List<ActionQueue>();
            this.NextActions.Add(queue);
        }
    }
}
