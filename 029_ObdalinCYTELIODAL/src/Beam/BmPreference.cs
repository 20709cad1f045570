/*
 * Loads stored preferences and keeps a single record for each Key, chosen by comparing the Created
 * and Modified values of records that share that Key.
 */
using System.Collections.Generic;
using System.Linq;

namespace Obdalin.CYTELIO.DAL.Beam
{
    public class BmPreference
    {
        #region Internals

        internal static List<OM.Preference> GetAll()
        {
            List<OM.Preference> lstRes = new List<OM.Preference>();

            IList<OM.Preference> list = new PreferenceDAO().GetAll();

            for (int i = 0; i < list.Count; i++)
            {
                // ValidateRecord can replace the list through ref and can remove entries. When it
                // returns false, item i has been removed and the next entry has moved into slot i,
                // so i-- makes the loop check that slot again.
                if (ValidateRecord(list[i], ref list))
                {
                    lstRes.Add(list[i]);
                }
                else
                {
                    i--;
                }
            }

            return lstRes;
        }

        /// <summary>
        /// Returns false and removes item if any other record with the same Key is newer. Otherwise
        /// it keeps item and removes those other records. For example, with B (Modified 3) before A
        /// (Modified 5), B is removed, the caller rechecks slot 0, and A is kept.
        /// </summary>
        private static bool ValidateRecord(OM.Preference item, ref IList<OM.Preference> source)
        {
            var child = source.Where(r => r.Key == item.Key && r.Id != item.Id);
            if (child == null) return true;
            // A record with neither date set wins over every duplicate of its Key.
            if (item.Created == null && item.Modified == null)
            {
                source = source.Except(child).ToList();
                return true;
            }

            foreach (var itm in child)
            {
                if ((itm.Modified != null && itm.Modified > item.Modified) ||
                    (itm.Created != null && itm.Created > item.Created))
                {
                    source.Remove(item);
                    return false;
                }
            }
            source = source.Except(child).ToList();
            return true;
        }

        internal static void TerminateAll()
        {
            PreferenceDAO PrefDao = new PreferenceDAO();
            using (DALTransaction trans = new DALTransaction())
            {
                // No condition is added to the criteria before Delete, unlike the filtered deletes
                // in this namespace.
                PrefDao.CreateCriteria();
                PrefDao.Delete();
                trans.Commit();
            }

        }
        #endregion
    }
}
