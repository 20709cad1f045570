/*
 * Maps a template row to a concrete template by its IType code: "G" goes to GLTemplateDAO, "A" to
 * ALTemplateDAO, and other codes use the base mapping.
 */
using System.Data;

using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    public class TemplateDAO : TemplateGenericDAO<Template>
    {
        #region Overrides

        /// <summary>
        /// Routes through GetObject so internal callers get the same type dispatch.
        /// </summary>
        internal override Template GetInstance(DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }

        protected override Template GetObject(DataRow row, ResultState state)
        {
            // Checked before indexing the row, so a null row goes to the base mapping.
            if (row == null)
                return base.GetObject(null, state);

            var iType = DbConverter.ToString(row[Template.Names.IType]);
            switch (iType)
            {
                case "G":
                    return new GLTemplateDAO().GetGLTemplate(row, state);
                case "A":
                    return new ALTemplateDAO().GetALTemplate(row, state);
                default:
                    return base.GetObject(row, state);
            }
        }

        #endregion
    }
}
