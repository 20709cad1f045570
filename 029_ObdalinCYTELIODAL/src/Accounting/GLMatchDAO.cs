/*
 * Reads and saves GLMatch entities. Before a save and again before commit, a match with an empty
 * Code gets a random six-digit code. The code must not already be reserved in
 * DALEngine.CurrentContext.GlMatchCodes or stored in the database. The chosen code is added to
 * that context list, so other matches saved in the same context avoid it. GetObject maps a row
 * into the entity by column name.
 */
using System;
using System.Data;
using System.Linq;

using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
	public class GLMatchDAO : BaseDAO<GLMatch>
	{
        /// <summary>
        /// A single Random instance is shared by both methods. Next(100000, 999999) excludes its
        /// upper bound, so every candidate falls between 100000 and 999998 and always has six
        /// digits.
        /// </summary>
        private Random _rnd = new Random();

        protected override bool OnBeforeSaveOrUpdate(GLMatch savedObject)
        {
            CheckGLMatchCode(savedObject);
            return base.OnBeforeSaveOrUpdate(savedObject);
        }

        protected override bool OnBeforeSaveOrUpdateCommit(GLMatch savedObject)
        {
            CheckGLMatchCode(savedObject);
            return base.OnBeforeSaveOrUpdateCommit(savedObject);
        }

        private void CheckGLMatchCode(GLMatch gLMatch)
        {
            if (gLMatch == null)
                return;

            // A match that already has a non-empty Code keeps it. Because the check also runs at
            // commit, a code cleared after the first save is replaced then.
            if (string.IsNullOrEmpty(gLMatch.Code))
            {
                string code = GetRandomCode(_rnd.Next(100000, 999999).ToString());

                if (!DALEngine.CurrentContext.GlMatchCodes.Contains(code))
                    DALEngine.CurrentContext.GlMatchCodes.Add(code);

                gLMatch.Code = code;
            }
        }

        /// <summary>
        /// The candidate is redrawn until it is absent from the context list, and then checked with
        /// LoadByCode. If a stored match has that code, the method calls itself with a fresh
        /// candidate and returns that result. Example: candidate 123456 is in the context list, so
        /// it is redrawn to 654321. If 654321 is found in the database, the recursion runs again.
        /// </summary>
        private string GetRandomCode(string code)
        {
            while (DALEngine.CurrentContext.GlMatchCodes.Contains(code))
            {
                code = _rnd.Next(100000, 999999).ToString();
            }

            var glMatch = new BaseDAO<GLMatch>().LoadByCode(code);

            while (glMatch != null)
            {
                return GetRandomCode(_rnd.Next(100000, 999999).ToString());
            }

            return code;
        }

        protected override GLMatch GetObject(DataRow row, ResultState state)
		{
			if (row == null)
				return base.GetObject(null, state);
        	GLMatch obj = new GLMatch();
        	obj.BeginBinding(state);
        	obj.Id = DbConverter.ToGuid(row[GLMatch.Names.Id]);
			obj.Version = DbConverter.ToInt32(row[GLMatch.Names.Version]);
			obj.Modified = DbConverter.ToDateTimeNullable(row[GLMatch.Names.Modified]);
			obj.ModifiedBy = DbConverter.ToGuid(row[GLMatch.Names.ModifiedBy]);
			obj.Created = DbConverter.ToDateTimeNullable(row[GLMatch.Names.Created]);
			obj.CreatedBy = DbConverter.ToGuid(row[GLMatch.Names.CreatedBy]);
			obj.Folder_Id = DbConverter.ToGuid(row[GLMatch.Names.Folder_Id]);
			obj.Code = DbConverter.ToString(row[GLMatch.Names.Code]);
			obj.IsMatched = DbConverter.ToBool(row[GLMatch.Names.IsMatched]);
			obj.OldestMatchedDate = DbConverter.ToDateTimeNullable(row[GLMatch.Names.OldestMatchedDate]);
            obj.EndBinding();
            return obj;
		}
		
		#region FillListMethods
		
		#endregion
	}
}
