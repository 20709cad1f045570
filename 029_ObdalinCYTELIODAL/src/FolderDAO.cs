/*
 * Maps Folder rows to objects, raises a folder's SettingsVersion when its settings text changes,
 * and builds a new local folder from a global one. Both pre-save hooks call CheckSettingsVersion,
 * which reads the stored Settings and LocalizedSettings through a separate FolderDAO and compares
 * them with the values being saved. SaveNewFolder works out the folder's database name and checks
 * that the database exists. It then points the shared DALEngine.CurrentContext connection string
 * at that database, runs CreateLocalFolder, and clears the connection string in a finally block.
 * GetObject turns each DataRow into a Folder between BeginBinding and EndBinding.
 */
using System;
using System.Data;
using System.Data.Common;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL
{
	public class FolderDAO : BaseDAO<Folder>
	{
		/// <summary>
		/// The version check runs before the base hook, so the raised SettingsVersion is already on
		/// the object when it is saved.
		/// </summary>
		protected override bool OnBeforeSaveOrUpdate(Folder savedObject)
		{
			CheckSettingsVersion(savedObject);
			return base.OnBeforeSaveOrUpdate(savedObject);
		}

		protected override bool OnBeforeSaveOrUpdateCommit(Folder savedObject)
		{
			CheckSettingsVersion(savedObject);
			return base.OnBeforeSaveOrUpdateCommit(savedObject);
		}

		/// <summary>
		/// Two nulls count as equal, and one null against a value counts as different. Otherwise
		/// the object's own Equals decides, so "a" against "a" is true and "a" against "b" is
		/// false.
		/// </summary>
		private static bool EqualsString(Object a, Object b)
		{
			if (a == null && b == null)
			{
				return true;
			}
			else if (a == null && b != null)
			{
				return false;
			}
			else if (a != null && b == null)
			{
				return false;
			} 
			
			return a.Equals(b);
		}
 
		private void CheckSettingsVersion(Folder folder)
		{
			// A folder with an empty Id has no stored row to compare against, so its version is
			// left alone.
			if (folder == null || folder.Id == Guid.Empty)
			{
				return;
			}

			Folder oldSettings = GetOldSetting(folder.Id);

			if (oldSettings != null)
			{
				bool isNotEqualSettings = !EqualsString(oldSettings.Settings, folder.Settings);
				bool isNotEqualLocalizedSettings = !EqualsString(oldSettings.LocalizedSettings, folder.LocalizedSettings);

				// The version rises by one at most, even when both texts differ. For example,
				// stored Settings "x" and new Settings "y" turn SettingsVersion 3 into 4. When no
				// stored row comes back, the version stays as it is.
				if (isNotEqualSettings || isNotEqualLocalizedSettings)
				{
					folder.SettingsVersion++;
				}
			}
		}

		private Folder GetOldSetting(Guid folderId)
		{
			Folder folder;
			// il n'est pas langeroux d'instancier le DAO sauf que lorsqu'on fait un modif, save --> BeforeSaveOrUpdateCommit puis commit ça ne nous avance pas à grand chose
			// le save voit les infos modifées bien qu'on ne fasse pas de save dessus.
			// Solution instancier une connection à par 
			folder = new FolderDAO().CreateCriteria()
				.Add(Condition.Eq(Folder.Names.Id, folderId))
				.SetProjection(Projections.Property(Folder.Names.Settings, Folder.Names.Settings))
				.SetProjection(Projections.Property(Folder.Names.LocalizedSettings, Folder.Names.LocalizedSettings))
				.SetResultTransformer(typeof(Folder)).UniqueResult<Folder>();

			return folder;
		}
        public void SaveNewFolder(OM.Global.Folder gfolder, bool isNpo, bool isRestored, bool isFree)
        {
            // A missing context, folder code, licence or licence code makes the call return
            // without doing anything. A missing database, by contrast, throws.
            if (DALEngine.CurrentContext == null || gfolder == null || string.IsNullOrEmpty(gfolder.Code) ||
                gfolder.Licence == null || string.IsNullOrEmpty(gfolder.Licence.Code))
            {
                return;
            }

			string folderDbName;
			// Free folders use the folder code itself as the database name. Other folders get a
			// name built from the licence code and the folder code.
			if (isFree) {
                folderDbName = gfolder.Code;
            }
            else {
                folderDbName = DatabaseUtility.CreateDbName(gfolder.Licence.Code, gfolder.Code);
            }

            if (!DatabaseUtility.DatabaseExists(DatabaseUtility.GetNeutralConnectionString(), folderDbName))
            {
                throw new Exception(String.Format("Database {0} does not exist", folderDbName));            
            }

            // Every DAO used inside CreateLocalFolder runs against the shared context, so this
            // line sends all of their work to the folder's own database.
            DALEngine.CurrentContext.ConnectionString = DatabaseUtility.GetLocalConnectionString(folderDbName);

            try
            {
                CreateLocalFolder(gfolder, isNpo, isRestored);
            }
            finally
            {
                // Clears the connection string afterwards, also when creation throws.
                DALEngine.CurrentContext.ConnectionString = String.Empty;
            }
        }

        /// <summary>
        /// A restored folder keeps its global LastModified unless that value is null or
        /// DateTime.MinValue. Any other folder gets the current time.
        /// </summary>
        private void CreateLocalFolder(OM.Global.Folder gFolder, bool isNpo, bool isRestored)
        {
            Folder folder = new Folder
            {
                Id = gFolder.Id,
                Code = gFolder.Code,
                Name = gFolder.Name,
                LastModified = isRestored && gFolder.LastModified != null && gFolder.LastModified != DateTime.MinValue ? gFolder.LastModified : DateTime.Now,
                ValidFrom = gFolder.ValidFrom,
                ValidTo = gFolder.ValidTo,
                IsNPO = isNpo
            };

            // The bare folder row is inserted and committed on its own, before any related records
            // exist. A restored folder stops after this step.
            using (var dalTransaction = new DALTransaction())
            {
                new FolderDAO().Insert(folder);
                dalTransaction.Commit();
            }

            if (isRestored) {
                return;
            }

            // The second transaction copies the language, both currencies and the legislation
            // country, tying each to the folder through Folder_Id. It then adds a Third, the
            // defaults record and a placeholder year. Last, it saves the folder with all these
            // references before the commit.
            using (var dalTransaction = new DALTransaction())
            {
                if (gFolder.Language != null)
                {
                    Language l = new Language(gFolder.Language) {Folder_Id = folder.Id};
                    new LanguageDAO().SaveOrUpdate(l);
                    folder.DefaultLanguage = l;
                }

                if (gFolder.Currency != null)
                {
                    Currency c = new Currency(gFolder.Currency) {Folder_Id = folder.Id};
                    new CurrencyDAO().SaveOrUpdate(c);
                    folder.Currency = c;
                }

                if (gFolder.Currency2 != null)
                {
                    Currency c = new Currency(gFolder.Currency2) {Folder_Id = folder.Id};
                    new CurrencyDAO().SaveOrUpdate(c);
                    folder.Currency2 = c;
                }

                if (gFolder.LegislationCountry != null)
                {
                    Country c = new Country(gFolder.LegislationCountry) {Folder_Id = folder.Id};
                    new CountryDAO().SaveOrUpdate(c);
                    folder.LegislationCountry = c;
                }

                // The Third reuses the folder code and takes DefaultLanguage, which stays null
                // when the global folder had no language.
                Third t = new Third
                {
                    Code = folder.Code,
                    Language = folder.DefaultLanguage,
                    Folder_Id = folder.Id
                };
                new ThirdDAO().SaveOrUpdate(t);
                folder.Third = t;

                Folder_Defaults folderDefaults = new Folder_Defaults()
                {
                    Folder_Id = folder.Id,
                };
                
                new Folder_DefaultsDAO().SaveOrUpdate(folderDefaults);
                folder.Defaults = folderDefaults;

                //create a default Bookyear and BookPeriod for userlevels
                BookYear bookYear = new BookYear
                {
                    Name = string.Empty,
                    Begin = DateTime.Today,
                    End = DateTime.Today,
                    IsClosed = true,
                    Archived = true,
                    Number = 0,
                    RelatedYear = 0,
                    Folder = folder,
                    Folder_Id = folder.Id
                };
                // The placeholder year and period both begin and end today, are closed and
                // archived, and use zero for their numbers and related year and month.
                BookPeriod bookPeriod = new BookPeriod()
                {
                    Name = string.Empty,
                    Begin = DateTime.Today,
                    End = DateTime.Today,
                    IsClosed = true,
                    Archived = true,
                    Number = 0,
                    RelatedMonth = 0,
                    RelatedYear = 0,
                    Folder = folder,
                    Folder_Id = folder.Id
                };
                // The period goes into the year's collection and the year into the folder's, so
                // the final SaveOrUpdate of the folder receives them through those collections.
                bookYear.BookPeriods.Add(bookPeriod);
                folder.BookYears.Add(bookYear);
                new FolderDAO().SaveOrUpdate(folder);

                dalTransaction.Commit();
            }
 
        }

        protected override Folder GetObject(DataRow row, ResultState state)
		{
			// A null row is passed straight to the base implementation.
			if (row == null)
			{
				return base.GetObject(null, state);
			}

			Folder result = new Folder();
			result.BeginBinding(state);       
			// Values are converted with the shared extension helpers. Text columns go through
			// DbConverter.ToString, and the two enum columns are parsed from their string form
			// with ToEnum.
			result.Id = row[Folder.Names.Id].ToGuid();
			result.Version = row[Folder.Names.Version].ToInt32();
			result.Modified = row[Folder.Names.Modified].ToDateTimeNullable();
			result.ModifiedBy = row[Folder.Names.ModifiedBy].ToGuid();
			result.Created = row[Folder.Names.Created].ToDateTimeNullable();
			result.CreatedBy = row[Folder.Names.CreatedBy].ToGuid();
			result.BookYear_Id = row[Folder.Names.BookYear_Id].ToGuid();
			result.Language_Id = row[Folder.Names.Language_Id].ToGuid();
			result.Third_Id = row[Folder.Names.Third_Id].ToGuid();
			result.Currency_Id = row[Folder.Names.Currency_Id].ToGuid();
			result.Currency2_Id = row[Folder.Names.Currency2_Id].ToGuid();
			result.Country_Id = row[Folder.Names.Country_Id].ToGuid();
			result.Code = DbConverter.ToString(row[Folder.Names.Code]);
			result.Name = DbConverter.ToString(row[Folder.Names.Name]);
			result.VatNumber = DbConverter.ToString(row[Folder.Names.VatNumber]);
			result.ActivationKey = DbConverter.ToString(row[Folder.Names.ActivationKey]);
			result.MigrationStatus = row[Folder.Names.MigrationStatus].ToString().ToEnum<MigrationStatusEnum>();
			result.IsNPO = row[Folder.Names.IsNPO].ToBool();
			result.Settings = DbConverter.ToString(row[Folder.Names.Settings]);
			result.LocalizedSettings = DbConverter.ToString(row[Folder.Names.LocalizedSettings]);
			// Settings, LocalizedSettings and SettingsVersion are read here, so the version check
			// compares against exactly what is stored.
			result.SettingsVersion = row[Folder.Names.SettingsVersion].ToInt32();
			result.LastModified = row[Folder.Names.LastModified].ToDateTimeNullable();
			result.MemoType = row[Folder.Names.MemoType].ToString().ToEnum<MemoType>();
			result.Memo = DbConverter.ToString(row[Folder.Names.Memo]);
			result.ExternalModules = DbConverter.ToString(row[Folder.Names.ExternalModules]);
			result.ValidFrom = row[Folder.Names.ValidFrom].ToDateTimeNullable();
			result.ValidTo = row[Folder.Names.ValidTo].ToDateTimeNullable();
			result.EndBinding();
			return result;
		}
    }
}
