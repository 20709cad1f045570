/*
 * Loads a single Label by its id through a new LabelDAO.
 */
using System;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL.Beam
{
    internal class BmLabel
    {
        internal static Label Load(Guid Id)
        {
            return (new LabelDAO()).Load(Id);
        }
    }
}
