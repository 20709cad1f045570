/*
 * Reads, copies and looks up general-ledger accounts through DAO criteria queries. CopyGLAccounts
 * does most of the work: it points DALEngine.CurrentContext at the database of the folder passed
 * as targetFolder and reads that folder's accounts, names, loc data and central account types. It
 * then restores the context and matches those records by code against the current folder's
 * records. Unmatched ones are inserted under new ids in one transaction, together with names, loc
 * data and book-year links. Methods that switch connections set SetSharedConnection,
 * DisableBinding and ActiveSharedConnection(true) in that order, and undo the last two in a
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Obdalin.CYTELIO.DAL.Accounting;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL.Beam
{
    using Folder = Obdalin.CYTELIO.OM.Global.Folder;
    /// <summary>
    /// Holds no fields; methods share state only through DALEngine.CurrentContext, so a caller's
    /// connection settings affect every query here.
    /// </summary>
    public class BmGLAccount
    {
        /// <summary>
        /// Counts accounts first so small tables load in one unordered query. Larger ones load in
        /// pages of Constants.MAXIMUM_ENTITY_QUERY ordered by Code, which keeps a fixed row order
        /// between page queries. With a limit of 1000 and 2500 rows, pages start at 0, 1000 and
        /// 2000.
        /// </summary>
        internal static IList<GLAccount> GetAll()
        {
            GLAccountDAO dao = new GLAccountDAO();
            int count = dao.CreateCriteria().SetProjection(Projections.Count(BaseGLAccount.Names.Id))
                   .UniqueResult<int>();
            if (count <= Constants.MAXIMUM_ENTITY_QUERY)
            {
                return dao.CreateCriteria().List<GLAccount>();

            }
            else
            {
                List<GLAccount> result = new List<GLAccount>();
                for (int i = 0; i <= count; i = i + Constants.MAXIMUM_ENTITY_QUERY)
                {
                    result.AddRange(
                        dao.CreateCriteria()
                            .Order(BaseGLAccount.Names.Code)
                            .SetFirstResult(i)
                            .SetMaxResults(Constants.MAXIMUM_ENTITY_QUERY)
                            .List<GLAccount>());
                }
                return result;
            }
        }

        /// <summary>
        /// Returns the visible non-title accounts whose codes would collide once cut to newLength,
        /// ordered by code. It returns null when the code is not being shortened or when no such
        /// accounts exist. Each code's first newLength characters go into dicCode under the first
        /// account id that produced them. A later account with the same prefix adds both its own id
        /// and that first id to lst_ID. Example with newLength 3: 40001 and 40002 both give 400 and
        /// are returned, while 40101 gives 401 and is not. A code shorter than newLength makes
        /// Substring throw.
        /// </summary>
        internal static IList<GLAccount> GetGLAccountsTruncateDuplicate(string dbName, int oldLength, int newLength)
        {
            try
            {
                if (oldLength <= newLength)
                    return null;
                DALEngine.CurrentContext.SetSharedConnection(dbName);
                DALEngine.CurrentContext.DisableBinding = true;
                DALEngine.CurrentContext.ActiveSharedConnection(true);
                GLAccountDAO gLAccountDAO = new GLAccountDAO();
                IList<GLAccount> GLAccounts = gLAccountDAO.CreateCriteria().Add(Condition.Eq(BaseGLAccount.Names.IsTitle, false))
                                       .Add(Condition.Eq(BaseGLAccount.Names.IsHidden, false))
                                       .Order(BaseGLAccount.Names.Code)
                                       .List<GLAccount>();
                if (GLAccounts.IsNULLOrEmpty())
                    return null;
                HashSet<Guid> lst_ID = new HashSet<Guid>();
                Dictionary<Guid, string> dicCode = new Dictionary<Guid, string>();
                foreach (GLAccount item in GLAccounts)
                {
                    string new_code = item.Code.Substring(0, newLength);
                    if (dicCode.Any(r => r.Value == new_code))
                    {
                        lst_ID.Add(item.Id);
                        lst_ID.Add(dicCode.First(r => r.Value == new_code).Key);
                    }
                    else
                    {
                        dicCode.Add(item.Id, new_code);
                    }
                }
                return GLAccounts.Where(r => lst_ID.Contains(r.Id)).ToList();
            }
            finally { 
                DALEngine.CurrentContext.DisableBinding = false;
                DALEngine.CurrentContext.ActiveSharedConnection(false);
            }
        }

        /// <summary>
        /// Returns without doing anything when there is no current context or no folder. Records
        /// are read from targetFolder's database and written into
        /// DALEngine.CurrentContext.FolderId. Throws CopyGLAccountException when a code matches
        /// more than one source record, or when resized codes collide.
        /// </summary>
        public static void CopyGLAccounts(Folder targetFolder, string template, int accountLength, Guid currentBookyearId)
        {
            if (DALEngine.CurrentContext == null)    return;
            if (targetFolder == null) return;
            IList<GLAccount> GLAccounts;
            int BookyearLenght;
            IList<Localize_Name> templangAllAccount;
            IList<Localize_Name> langAllAccount;
            IList<CentralAccountType> SourceCategories;
            try
            {
            // Everything in this try block runs against targetFolder's database; the DAOs created
            // after the finally block use the current context's own connection.
            DALEngine.CurrentContext.SetSharedConnection(targetFolder.Root.DBName);
            DALEngine.CurrentContext.DisableBinding = true;
            DALEngine.CurrentContext.ActiveSharedConnection(true);
            // Get all GLAccounts in max book year of the target folder
            GLAccounts = GetGLAccountsInMaxBookYear(targetFolder.Id);

            // The source code length is read from the first non-title account, so all non-title
            // accounts are treated as having that length; First throws when there is none.
            BookyearLenght = GLAccounts.Where(r => !r.IsTitle).First().Code.Length;

            // Both lists come from the source folder's highest book year: loc-data translations
            // here, GLAccount_Name rows on the next line.
            templangAllAccount = GetGLLocalizedLocData_BmGlAccount(targetFolder.Id);
            langAllAccount = GetGLLocalizedName_BmGlAccount(targetFolder.Id);

            SourceCategories = new CentralAccountTypeDAO().GetAll();
            }
            finally
            {
            DALEngine.CurrentContext.DisableBinding = false;
            DALEngine.CurrentContext.ActiveSharedConnection(false);
            }

            GLAccountDAO glDao = new GLAccountDAO();
            LocDataDAO locDAO = new LocDataDAO();
            GLAccount_NameDAO langAccountDao = new GLAccount_NameDAO();
            CentralAccountTypeDAO catDAO = new CentralAccountTypeDAO();

            // Existing accounts of the current folder, used below to match source accounts by
            // code.
            IList<GLAccount> TargetGLAccounts = glDao.GetAll();
            // ResizeAccounts rewrites Code on the same objects held in GLAccounts, so the code
            // matching below already uses the resized codes. Title accounts keep their original
            // codes.
            if (accountLength != BookyearLenght)
            {
                ResizeAccounts(BookyearLenght, accountLength, GLAccounts.Where(r => !r.IsTitle).ToList(), template);
            }
            // From here on, origcats, allData and allLangs hold the current folder's own
            // categories, loc data and names.
            IList<CentralAccountType> origcats = catDAO.GetAll();
            #region Dictionary
            IList<LocData> allData = locDAO.GetAll();
            IList<Localize_Name> allLangs = GetGLLocalizedName_BmGlAccount(DALEngine.CurrentContext.FolderId);
            // dCategories maps a source category id to its destination id. DGLAccounts maps a
            // source account id to its destination id, whether that account already existed or is
            // inserted below.
            Dictionary<Guid, Guid> dCategories = new Dictionary<Guid, Guid>();
            Dictionary<Guid, Guid> DGLAccounts = new Dictionary<Guid, Guid>();
            #endregion

            #region Move all categories and Glaccount from template to target balance which are not exist in target balance
            // Maps each current-folder category to the source category with the same code and
            // removes that source entry. What stays in SourceCategories is exactly the set
            // inserted later. A second source match for the same code throws.
            foreach (CentralAccountType cat in origcats)
            {
                IEnumerable<CentralAccountType> result = SourceCategories.Where(r => r.Code.Equals(cat.Code));

                if (result.Count() != 0)
                {
                    if (result.Count() > 1)
                        throw new CopyGLAccountException();

                    dCategories.Add(result.First().Id, cat.Id);
                    SourceCategories.Remove(result.First());
                }
            }
            if (TargetGLAccounts != null)
            {
                // Same matching for accounts: a matched source account is mapped onto the existing
                // id and dropped from GLAccounts, so only unmatched accounts are inserted.
                foreach (GLAccount item in TargetGLAccounts)
                {
                    IEnumerable<GLAccount> resultAccount = GLAccounts.Where(r => r.Code.Equals(item.Code));

                    if (resultAccount.Count() != 0)
                    {
                        if (resultAccount.Count() > 1)
                            throw new CopyGLAccountException();

                        DGLAccounts.Add(resultAccount.First().Id, item.Id);
                        GLAccounts.Remove(resultAccount.First());
                    }

                }
            }
            #endregion

            #region Move all translations from destination MAIN balance to model balance which are already used or not in the model balance
            if (templangAllAccount != null)
            {
                if (langAllAccount != null)
                {
                    // Drops loc-data entries whose code and language also appear among the source
                    // names, so one translation is not written both as a name and as loc data.
                    foreach (Localize_Name item in langAllAccount)
                    {
                        if (templangAllAccount.Where(r => r.Code.Equals(item.Code) && r.LanguageCode.Equals(item.LanguageCode)).Any())
                        {
                            templangAllAccount = templangAllAccount.Except(templangAllAccount.Where(r => r.Code.Equals(item.Code) && r.LanguageCode.Equals(item.LanguageCode))).ToList();
                        }
                    }

                    if (!allLangs.IsNULLOrEmpty())
                    {
                        // Drops source names whose language and code already exist in the current
                        // folder's names, so existing translations are not duplicated.
                        foreach (Localize_Name item in allLangs)
                        {
                            if (langAllAccount.Where(r => r.LanguageCode.Equals(item.LanguageCode) && r.Code.Equals(item.Code)).Any())
                            {
                                langAllAccount = langAllAccount.Except(langAllAccount.Where(r => r.LanguageCode.Equals(item.LanguageCode) && r.Code.Equals(item.Code))).ToList();
                            }
                        }
                    }
                }

                if (allData != null && templangAllAccount != null)
                {
                    foreach (LocData item in allData)
                    {
                        // For each current-folder loc-data row on a matched account, finds the
                        // source account mapped to it. All source loc-data entries of that account
                        // are then dropped, keeping the translations already present.
                        if (DGLAccounts.Values.Contains(item.Parent_Guid) && templangAllAccount.Where(r => r.GLAccountId.Equals(DGLAccounts.Where(x => x.Value.Equals(item.Parent_Guid)).First().Key)).Count() != 0)
                        {
                            templangAllAccount = templangAllAccount.Except(templangAllAccount.Where(r => r.GLAccountId.Equals(DGLAccounts.Where(x => x.Value.Equals(item.Parent_Guid)).First().Key))).ToList();
                        }
                    }
                }
            }
            #endregion

            IList<BookYear> bookyears = BmBookYear.GetAll();

            GLAccount_BookYearDAO gabDao = new GLAccount_BookYearDAO();

            #region Insert Beam DATA (Account, Name, CategorystatusType, Status)
            // Every insert below shares this transaction and is committed only at the end; an
            // exception or the early return skips Commit.
            using (DALTransaction tran = new DALTransaction())
            {
                #region Insert Categories
                foreach (CentralAccountType item in SourceCategories)
                {
                    // Unmatched categories receive fresh ids and are recorded in dCategories
                    // before insertion, so accounts inserted next can point to them. The objects
                    // in SourceCategories now carry the new ids.
                    Guid newId = IdentifierGenerator.NewGuids();
                    dCategories.Add(item.Id, newId);
                    item.Id = newId;
                    catDAO.Insert(item);
                }


                #endregion
                #region Insert Account
                foreach (Obdalin.CYTELIO.OM.Accounting.GLAccount GLAccount in GLAccounts)
                {
                    // Records the mapping before replacing the id, so names and loc data keyed by
                    // the old source id can still find the new account.
                    Guid newId = IdentifierGenerator.NewGuids();
                    DGLAccounts.Add(GLAccount.Id, newId);
                    GLAccount.Id = newId;


                    #region Reinit guid
                    // Reinit categories
                    GLAccount.Title_Id = Guid.Empty;
                    // References to titles, categories, VAT, currency, linked accounts and
                    // deductibility rates are cleared because those ids belong to the source
                    // folder.
                    GLAccount.GLCategory_Id = Guid.Empty;

                    // reinit vat
                    GLAccount.Vat_Id = Guid.Empty;

                    // CentralType
                    GLAccount.CentralAccountType_Id = (dCategories == null || !dCategories.Keys.Contains(GLAccount.CentralAccountType_Id)) ? Guid.Empty : dCategories[GLAccount.CentralAccountType_Id];
                    // This looks up the mapped id in the current folder's categories and in the
                    // categories inserted above; an unmapped type adds nothing.
                    CentralAccountType centralType = origcats.Concat(SourceCategories).FirstOrDefault(r => r.Id.Equals(GLAccount.CentralAccountType_Id));
                    if (centralType != null)
                    {
                        GLAccount.CentralAccountTypes.Add(centralType);
                    }
                    GLAccount.Currency_Id = Guid.Empty;

                    // linked accounts
                    GLAccount.GLAccount_Id = Guid.Empty;
                    GLAccount.GLAccount2_Id = Guid.Empty;
                    GLAccount.GLAccount3_Id = Guid.Empty;
                    GLAccount.GLAccount4_Id = Guid.Empty;
                    GLAccount.DeductibilityRate_Id = Guid.Empty;

                    // update different balance
                    GLAccount.Modified = null;
                    GLAccount.ModifiedBy = Guid.Empty;
                    GLAccount.Version = 0;
                    #endregion

                    glDao.Insert(GLAccount);
                }
                #endregion

                Guid bookyearId = Guid.Empty;
                // Names are stored under the given book year, or else under the one with the
                // highest Number. With no book years at all the method returns before Commit.
                if (currentBookyearId != Guid.Empty)
                {
                    bookyearId = currentBookyearId;
                }
                else
                {
                    BookYear bookyear = bookyears.OrderByDescending(r => r.Number).FirstOrDefault();
                    if (bookyear != null) bookyearId = bookyear.Id;
                    else
                    {
                        return;
                    }
                }

                #region Insert Translations
                if (langAllAccount != null)
                {
                    for (int k = 0; k < langAllAccount.Count; k++)
                    {
                        Localize_Name item = langAllAccount[k];
                        // Only names of mapped accounts are copied, and each is pointed at the
                        // destination id. This covers names of existing accounts as well as of
                        // inserted ones.
                        if (DGLAccounts != null && DGLAccounts.Keys.Contains(item.GLAccountId))
                        {
                            Obdalin.CYTELIO.OM.Accounting.GLAccount_Name gln = new Obdalin.CYTELIO.OM.Accounting.GLAccount_Name();
                            gln.Id = IdentifierGenerator.NewGuids();
                            gln.Version = item.Version;
                            gln.GLAccount_Id = DGLAccounts[item.GLAccountId];
                            gln.BookYear_Id = bookyearId;
                            gln.Folder_Id = DALEngine.CurrentContext.FolderId;
                            gln.Language_Code = item.LanguageCode;
                            gln.Name = item.Name;
                            langAccountDao.Insert(gln);
                        }
                    }
                }
                #endregion
                #region LocData
                if (templangAllAccount != null)
                {
                    // Loc-data rows get no book year; they are tied to the destination account
                    // through Parent_Guid alone.
                    foreach (Localize_Name item in templangAllAccount)
                    {
                        if (DGLAccounts != null && DGLAccounts.Keys.Contains(item.GLAccountId))
                        {
                            LocData loc = new LocData();
                            loc.Folder_Id = DALEngine.CurrentContext.FolderId;
                            loc.Language_Code = item.LanguageCode;
                            loc.Name = item.Name;
                            loc.Parent_Guid = DGLAccounts[item.GLAccountId];
                            locDAO.Insert(loc);
                        }
                    }
                }
                #endregion

                #region insert GlAccount_Bookyear Object
                // Links every book year to every newly inserted account, since GLAccounts now
                // holds only unmatched accounts with their new ids. For example, 3 book years and
                // 40 new accounts give 120 rows.
                foreach (var bookyear in bookyears)
                {
                    GLAccount_BookYear gab = null;
                    foreach (var glAccount in GLAccounts)
                    {
                        gab = new GLAccount_BookYear
                        {
                            Id = IdentifierGenerator.NewGuids(),
                            BookYear_Id = bookyear.Id,
                            GLAccount_Id = glAccount.Id
                        };
                        gabDao.Insert(gab);
                    }
                }
                #endregion

                tran.Commit();
            }
            #endregion

            return;
        }

        /// <summary>
        /// Two nested subqueries find the highest book-year Number and then the ids of the book
        /// years carrying it. Accounts of the folder are then selected through their
        /// GLAccountBalance_Tot rows for those ids.
        /// </summary>
        internal static IList<GLAccount> GetGLAccountsInMaxBookYear(Guid folderId)
        {

            ICriteria detachedCriteria = DetachedCriteria.For<BookYear>("BY")
            .SetProjection(Projections.Max("BY." + BookYear.Names.Number));

            ICriteria bookDetachedCriteria = DetachedCriteria.For<BookYear>("BKY")
            .Add(Condition.Eq("BKY." + BookYear.Names.Number, Projections.SubQuery(detachedCriteria)))
            .SetProjection(Projections.Property("BKY." + BookYear.Names.Id));

            GLAccountDAO dao = new GLAccountDAO();
            return dao.CreateCriteria().CreateAlias("GLAccountBalance_Tot", typeof(GLAccountBalance_Tot), GLAccountBalance_Tot.Names.Parent_Id, BaseGLAccount.Names.Id)
                         .Add(Condition.Eq("GLAccountBalance_Tot." + GLAccountBalance_Tot.Names.BookYear_Id, Projections.SubQuery(bookDetachedCriteria)))
                         .Add(Condition.Eq(BaseGLAccount.Names.Folder_Id, folderId))
                         .List<GLAccount>();
        }

        /// <summary>
        /// Projects GLAccount_Name columns plus the joined account Code into Localize_Name objects,
        /// limited to the folder's highest book year. The alias strings match the members read
        /// elsewhere, such as GLAccountId, LanguageCode, Code, Name and Version.
        /// </summary>
        internal static IList<Localize_Name> GetGLLocalizedName_BmGlAccount(Guid folderId)
        {
            IList<Projections> projectionList = new List<Projections>();
            projectionList.Add(Projections.Property(Obdalin.CYTELIO.OM.Accounting.GLAccount_Name.Names.Version, "Version"));
            projectionList.Add(Projections.Property(Obdalin.CYTELIO.OM.Accounting.GLAccount_Name.Names.Modified, "Modified"));
            projectionList.Add(Projections.Property(Obdalin.CYTELIO.OM.Accounting.GLAccount_Name.Names.ModifiedBy, "ModifiedBy"));
            projectionList.Add(Projections.Property(Obdalin.CYTELIO.OM.Accounting.GLAccount_Name.Names.Created, "Created"));
            projectionList.Add(Projections.Property(Obdalin.CYTELIO.OM.Accounting.GLAccount_Name.Names.CreatedBy, "CreatedBy"));
            projectionList.Add(Projections.Property(Obdalin.CYTELIO.OM.Accounting.GLAccount_Name.Names.GLAccount_Id, "GLAccountId"));
            projectionList.Add(Projections.Property(Obdalin.CYTELIO.OM.Accounting.GLAccount_Name.Names.BookYear_Id, "BookYearId"));
            projectionList.Add(Projections.Property(Obdalin.CYTELIO.OM.Accounting.GLAccount_Name.Names.Language_Code, "LanguageCode"));
            projectionList.Add(Projections.Property(Obdalin.CYTELIO.OM.Accounting.GLAccount_Name.Names.Name, "Name"));

            projectionList.Add(Projections.Property("GLAccount." + BaseGLAccount.Names.Code, "Code"));

            ICriteria detachedCriteriaMaxBookYear = DetachedCriteria.For<BookYear>("BY")
               .SetProjection(Projections.Max("BY." + BookYear.Names.Number));

            ICriteria bookDetachedCriteria = DetachedCriteria.For<BookYear>("BKY")
                .Add(Condition.Eq("BKY." + BookYear.Names.Number, Projections.SubQuery(detachedCriteriaMaxBookYear)))
                .SetProjection(Projections.Property("BKY." + BookYear.Names.Id));

            GLAccount_NameDAO dao = new GLAccount_NameDAO();
            return dao.CreateCriteria().CreateAlias("GLAccount", typeof(GLAccount), BaseGLAccount.Names.Id, Obdalin.CYTELIO.OM.Accounting.GLAccount_Name.Names.GLAccount_Id)
                         .SetProjection(projectionList)
                         .Add(Condition.Eq(Obdalin.CYTELIO.OM.Accounting.GLAccount_Name.Names.BookYear_Id, Projections.SubQuery(bookDetachedCriteria)))
                         .Add(Condition.Eq(Obdalin.CYTELIO.OM.Accounting.GLAccount_Name.Names.Folder_Id, folderId))
                         .SetResultTransformer(typeof(Localize_Name))
                         .List<Localize_Name>();

        }
        /// <summary>
        /// Loc-data variant of the name query. Parent_Guid is exposed as GLAccountId, and rows are
        /// limited through the account's GLAccountBalance_Tot entries in the highest book year,
        /// since loc data has no book-year column of its own.
        /// </summary>
        internal static IList<Localize_Name> GetGLLocalizedLocData_BmGlAccount(Guid folderId)
        {
            IList<Projections> projectionList = new List<Projections>();
            projectionList.Add(Projections.Property(LocData.Names.Parent_Guid, "GLAccountId"));
            projectionList.Add(Projections.Property(LocData.Names.Language_Code, "LanguageCode"));
            projectionList.Add(Projections.Property(LocData.Names.Name, "Name"));

            projectionList.Add(Projections.Property("GLAccount." + BaseGLAccount.Names.Code, "Code"));

            ICriteria detachedCriteriaMaxBookYear = DetachedCriteria.For<BookYear>("BY")
               .SetProjection(Projections.Max("BY." + BookYear.Names.Number));

            ICriteria bookDetachedCriteria = DetachedCriteria.For<BookYear>("BKY")
                .Add(Condition.Eq("BKY." + BookYear.Names.Number, Projections.SubQuery(detachedCriteriaMaxBookYear)))
                .SetProjection(Projections.Property("BKY." + BookYear.Names.Id));

            LocDataDAO dao = new LocDataDAO();
            return dao.CreateCriteria().CreateAlias("GLAccount", typeof(GLAccount), BaseGLAccount.Names.Id, LocData.Names.Parent_Guid)
            .CreateAlias("GLAccount", "GLAccountBalance_Tot", typeof(GLAccountBalance_Tot), GLAccountBalance_Tot.Names.Parent_Id, BaseGLAccount.Names.Id)
                         .SetProjection(projectionList)
                         .Add(Condition.Eq(LocData.Names.Folder_Id, folderId))
                         .Add(Condition.Eq("GLAccountBalance_Tot." + GLAccountBalance_Tot.Names.BookYear_Id, Projections.SubQuery(bookDetachedCriteria)))
                         .SetResultTransformer(typeof(Localize_Name))
                         .List<Localize_Name>();
        }
        /// <summary>
        /// Each account takes the first template code that starts with its current code, cut to
        /// newLenght. Failing that, it is padded with zeros when growing or cut when shrinking.
        /// Example growing from 4 to 6: 4000 becomes 400010 if the template lists 400010, and
        /// 400000 otherwise. A resulting duplicate code throws CopyGLAccountException.
        /// </summary>
        internal static void ResizeAccounts(int oldLenght, int newLenght, IList<Obdalin.CYTELIO.OM.Accounting.GLAccount> source, string templatePath)
        {
            if (String.IsNullOrEmpty(templatePath)) throw new Exception("Template path is empty");
            List<string> newCodes = new List<string>();
            List<string> lstAccountCodesFromTpl = GetAccountCodesFromTemplate(templatePath);

            // The zero padding is built only when codes grow; for 4 to 6 it is 00.
            string Zero = string.Empty;
            int lenght = 0;

            if (oldLenght < newLenght)
            {
                lenght = newLenght - oldLenght;
                for (int i = 0; i < lenght; i++)
                {
                    Zero = Zero + "0";
                }
            }

            for (int i = 0; i < source.Count; i++)
            {
                if (lstAccountCodesFromTpl.Where(x => x.StartsWith(source[i].Code)).Any())
                {
                    string result = lstAccountCodesFromTpl.Where(x => x.StartsWith(source[i].Code)).First();
                    source[i].Code = result.Substring(0, newLenght);
                }
                else if (oldLenght < newLenght)
                {
                    source[i].Code = source[i].Code + Zero;
                }
                else if (oldLenght > newLenght)
                {
                    source[i].Code = source[i].Code.Substring(0, newLenght);
                }

                if (newCodes.Contains(source[i].Code))
                {
                    throw new CopyGLAccountException();
                }
                else
                {
                    newCodes.Add(source[i].Code);
                }
            }


        }

        /// <summary>
        /// Same resizing without a template: 4000 grows from 4 to 6 as 400000, and 400010 shrinks
        /// from 6 to 4 as 4000.
        /// </summary>
        internal static string ResizeAccount(int oldLenght, int newLenght, string code)
        {
            if (oldLenght == newLenght)
                return code;

            string temp = string.Empty;
            int lenght = 0;

            // Resize for small length
            if (oldLenght < newLenght)
            {
                lenght = newLenght - oldLenght;
                for (int i = 0; i < lenght; i++)
                {
                    temp = temp + "0";
                }
                return code + temp;
            }
            else
                return code.Substring(0, newLenght);
        }

        /// <summary>
        /// Returns the Code values of the template's non-title GLAccount elements in document
        /// order. That order decides which match ResizeAccounts picks first. IsTitle is compared
        /// case-insensitively with "false".
        /// </summary>
        internal static List<string> GetAccountCodesFromTemplate(string template)
        {
            XDocument xmlDoc = XDocument.Load(template);

            if (xmlDoc == null) throw new Exception("Cannot read from account template file");

            return xmlDoc.Element("Export").Element("DataItems").Elements("Obdalin.CYTELIO.OM.Accounting.GLAccount").Where(x => x.Element("IsTitle").Value.ToLower() == "false").Select(x => x.Element("Code").Value).ToList();
        }
        /// <summary>
        /// This method uses to get GLAccounts by account codes.
        /// </summary>
        /// <param name="codes">codes from an input codelist</param>
        /// <returns></returns>
        internal static IList<GLAccount> GetGLAccounts(List<string> codes)
        {
            // Fewer than MAXIMUM_ENTITY_QUERY codes are sent in one IN query; otherwise the codes
            // are split into chunks of that size. With a limit of 1000 and 2500 codes, the chunks
            // hold 1000, 1000 and 500 codes.
            if (codes.Count < Constants.MAXIMUM_ENTITY_QUERY)
            {
                return new GLAccountDAO().CreateCriteria()
                    .Add(Condition.In(BaseGLAccount.Names.Code, codes.ToArray()))
                    .List<GLAccount>();
            }
            else
            {
                List<GLAccount> _allGLAccounts = new List<GLAccount>();
                string[] datas = codes.ToArray();
                int funcount = 0;
                int limit = 0;
                for (; funcount <= datas.Length; funcount = funcount + Constants.MAXIMUM_ENTITY_QUERY)
                {
                    if ((datas.Length - funcount) > Constants.MAXIMUM_ENTITY_QUERY)
                        limit = Constants.MAXIMUM_ENTITY_QUERY;
                    else
                        limit = datas.Length - funcount;

                    _allGLAccounts.AddRange(new GLAccountDAO().CreateCriteria().Add(Condition.In(BaseGLAccount.Names.Code, datas.Skip(funcount).Take(limit).ToArray())).List<GLAccount>().ToList());
                };

                return _allGLAccounts;

            }
        }

        /// <summary>
        /// This method uses to get GLAccount by code of central account
        /// </summary>
        /// <param name="centralaccCode"></param>
        /// <returns></returns>
        internal static GLAccount GetAccount(string centralaccCode)
        {
            // Finds the account through its CentralAccountType_Id joined to a category with the
            // given code, and expects one result.
            return new GLAccountDAO().CreateCriteria()
                                    .CreateAlias("CAT", typeof(Obdalin.CYTELIO.OM.Accounting.CentralAccountType), CentralAccountType.Names.Id, BaseGLAccount.Names.CentralAccountType_Id)
                                    .Add(Condition.Eq("CAT." + CentralAccountType.Names.Code, centralaccCode))
                                    .UniqueResult<GLAccount>();
        }

        /// <summary>
        /// This method uses to get Account Length of selected folder to copied
        /// </summary>
        /// <param name="dbName"></param>
        /// <returns></returns>
        internal static int GetGLAccountLength(string dbName)
        {
            // Reports the code length of one visible non-title account in the given database; no
            // ordering is applied, so any such account may be used.
            try
            {
                DALEngine.CurrentContext.SetSharedConnection(dbName);
                DALEngine.CurrentContext.DisableBinding = true;
                DALEngine.CurrentContext.ActiveSharedConnection(true);
                GLAccountDAO dao = new GLAccountDAO();
                return dao.CreateCriteria().Add(Condition.Eq(BaseGLAccount.Names.IsHidden, false)).Add(Condition.Eq(BaseGLAccount.Names.IsTitle, false)).SetFirstResult(0).SetMaxResults(1).UniqueResult<GLAccount>().Code.Length;
            }
            finally
            {
                DALEngine.CurrentContext.DisableBinding = false;
                DALEngine.CurrentContext.ActiveSharedConnection(false);
            }
        }

        /// <summary>
        /// Get glaccount by bookyear and codes
        /// </summary>
        /// <param name="bookyearId">current bookyear</param>
        /// <param name="code">gl account code</param>
        /// <returns></returns>
        internal static GLAccount Get(Guid bookyearId, string code)
        {
            // Only Id and Code are projected into the returned GLAccount, so its other properties
            // stay at their defaults. At most one row is taken.
            GLAccountDAO dao = new GLAccountDAO();
            return dao.CreateCriteria()
                .CreateAlias("b", typeof(GLAccount_BookYear), GLAccount_BookYear.Names.GLAccount_Id, BaseGLAccount.Names.Id)
                .Add(Condition.Eq("b." + GLAccount_BookYear.Names.BookYear_Id, bookyearId))
                .Add(Condition.Eq(BaseGLAccount.Names.Code, code))
                .SetProjection(Projections.Property(BaseGLAccount.Names.Id), Projections.Property(BaseGLAccount.Names.Code))
                .SetResultTransformer<GLAccount>()
                .SetFirstResult(0)
                .SetMaxResults(1)
                .UniqueResult<GLAccount>();
        }
        /// <summary>
        /// Get gl account id by code
        /// </summary>
        /// <param name="code">account code</param>
        /// <returns></returns>
        internal static Guid GetId(string code)
        {
            // No folder or book-year filter is applied, so the code must be unique across the
            // whole table. None gives Guid.Empty and more than one throws.
            IList<Guid> result = new GLAccountDAO().CreateCriteria()
                .Add(Condition.Eq(BaseGLAccount.Names.Code, code))
                .SetProjection(Projections.Property(BaseGLAccount.Names.Id))
                .List<Guid>();
            if (result.IsNULLOrEmpty()) return Guid.Empty;
            if (result.Count > 1) throw new Exception(String.Format("GLAccount code '{0}' duplicated", code));
            return result[0];
        }
    }
}
