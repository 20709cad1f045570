/*
 * Loads GL templates. Every query is restricted to template records of type G. Each row becomes a
 * GLTemplate by filling a fresh internal instance through GetTemplate and then closing its
 * binding. GetInstance and GetGLTemplate both lead to GetObject.
 */
using System.Collections.Generic;
using Obdalin.CYTELIO.OM;
using System.Data;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    public class GLTemplateDAO : TemplateGenericDAO<OM.Accounting.GLTemplate>
    {

        #region BaseDAO implementation

        protected override IList<Condition> GetDefaultFilter()
        {
            IList<Condition> filter = new List<Condition>();

            // G selects GL templates among the records that share Template.Names.IType.
            filter.Add(Condition.Eq(OM.Accounting.Template.Names.IType, "G"));

            return filter;
        }

        internal override OM.Accounting.GLTemplate GetInstance(DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }

        protected override OM.Accounting.GLTemplate GetObject(DataRow row, ResultState state)
        {
            // A null row falls back to the base GetObject with the same state.
            if (row == null) return base.GetObject(null, state);

            OM.Accounting.GLTemplate glTemplate = CreateInternalInstance(state);

            GetTemplate(row, glTemplate);
            
            glTemplate.EndBinding();
            return glTemplate;

        }
        
        internal OM.Accounting.GLTemplate GetGLTemplate(DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }
        #endregion
    }
}
