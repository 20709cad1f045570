/*
 * Reads account-template rows into ALTemplate objects and narrows the generic template DAO to rows
 * whose IType column equals "A". Both internal entry points hand the row to GetObject, which fills
 * the shared template fields and then ends binding.
 */
using System.Collections.Generic;
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    public class ALTemplateDAO : TemplateGenericDAO<ALTemplate>
    {
        protected override IList<Condition> GetDefaultFilter()
        {
            // The default filter holds a single condition: IType must equal "A".
            return new List<Condition> {
                Condition.Eq(Template.Names.IType, "A")
            };
        }

        internal override ALTemplate GetInstance(System.Data.DataRow row, Obdalin.CYTELIO.OM.ResultState state)
        {
            return GetObject(row, state);
        }

        protected override ALTemplate GetObject(DataRow row, ResultState state)
        {
            if (row == null) return base.GetObject(null, state);
            ALTemplate _altemplate = CreateInternalInstance(state);

            // The shared template columns are copied into the instance created for this state
            // before EndBinding is called.
            GetTemplate<ALTemplate>(row, _altemplate);

            _altemplate.EndBinding();
            return _altemplate;
        }

        internal ALTemplate GetALTemplate(System.Data.DataRow row, Obdalin.CYTELIO.OM.ResultState state)
        {
            return GetObject(row, state);
        }
    }
}
