/*
 * Moves custom-zone definitions and their stored values from the old database, reached through the
 * temporary connection string, into the customization model of the target folder. Perform drives
 * the run. GetAllCustomFields parses the Sig...ParamZone...Params parameters, Perform filters them
 * and splits combined customer/supplier zones, GetValues reads each zone's data, and MigrateToWOW
 * writes the settings XML, then the class and property entries, the per-entity tables and finally
 * the data rows. The same CustomField objects are mutated along the way (EntityType, Entities,
 * ReferWOWColumn). _entities, filled in Perform, fixes which entities every later step handles, so
 * the steps only work in this order.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Text;
using System.Xml.Linq;
using Obdalin.CYTELIO.DAL.Models;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL.Migration
{
    /// <summary>
    /// Migration of custom fields from version 2 to 3. Contains only Customer (in version 2: Recipient) und Supplier Classes (Custom01-05 fields)
    /// </summary>
    /// <remarks>
    /// Version3 : 
    /// - liste des <seealso cref="SupportedControl"/>
    /// - Area peuvent être défini dans l'XML
    /// - le fields est <seealso cref="CustomField"/> = tout sauf les données 
    /// - les données sont dans la Table [x].[x]
    /// - Ne gére pas le category
    /// </remarks>
    class MigrateCustomField
    {
        /// <summary>
        /// Logger used by GetFirstLanguageCode to report a missing or unreadable OrderLanguage
        /// entry before it falls back to an empty code.
        /// </summary>
        log4net.ILog log = log4net.LogManager.GetLogger(typeof(MigrateCustomField));
        /// <summary>
        /// Connection to the cible database
        /// </summary>
        ConnectionOM _connection;

        /// <summary>
        /// Connection string to the database holding the data to migrate
        /// </summary>
        string _tmp_conn_string;
        /// <summary>
        /// List of all supported Control
        /// </summary>
        List<SupportedControl> _supportedControl;
        /// <summary>
        /// Partial resource name of the SQL script that SaveCustomFields runs once per entity,
        /// after replacing its TableName and SchemaName placeholders.
        /// </summary>
        const string customize_script = "Customization.CreateCustomDataTable.sql";
        /// <summary>
        /// List of all entities use for the customization
        /// </summary>
        List<string> _entities;
        /// <summary>
        /// Root object of the customization settings
        /// </summary>
        CustomObject _rootCustom;

        /// <summary>
        /// Entity kinds of the old zones. Only Customer, Supplier and CustomerSupplier are compared
        /// with the numeric SIGTYP of CS zones. GLAccount, Asset and Item are chosen by short name
        /// alone, so their numbers are never compared. The member names double as entity names,
        /// target table names and OM class names.
        /// </summary>
        enum SIGTYPE
        {
            Customer = 100,       // 100 : customer signalétique (only customer)
            Supplier = 10,        // 010 : supplier signalétique (only supplier)
            CustomerSupplier = 110,       // 110 : customer & supplier signalétique
            GLAccount = 111,      // 111 : number signalétique
            Asset = 112,      // 112 : number signalétique
            Item = 113,      // 113 : number signalétique
        }
        /// <summary>
        /// Stores the collaborators and starts with empty entity and settings collections.
        /// supportedControls should hold at least one element, because GetAllCustomFields falls
        /// back to its first element for an unknown OBJTYP.
        /// </summary>
        internal MigrateCustomField(ConnectionOM connection, string tempConnString, List<SupportedControl> supportedControls)
        {
            _tmp_conn_string = tempConnString;
            _connection = connection;
            _supportedControl = supportedControls;
            _entities = new List<string>();
            _rootCustom = new CustomObject();
        }

        /// <summary>
        /// Lancement de la migration
        /// </summary>
        internal void Perform()
        {
            // Reads every zone definition from the old database; when none is found, the method
            // returns before anything is written.
            List<CustomField> cFields = GetAllCustomFields();
            if (cFields.IsNullOrEmpty()) return;
            // Filtrage des éléments invalides 
            cFields = cFields.Where(c => DbConverter.GetBool(c.IsCompatible) && !string.IsNullOrEmpty(c.EntityType)).ToList();

            // Remove all Asset entities
            cFields.RemoveAll(c => c.EntityType.Equals(SIGTYPE.Asset.ToString()));

            // Clones are collected apart and appended after the loop, since adding to cFields
            // while the Where query enumerates it would throw.
            List<CustomField> toAdd = new List<CustomField>();
            CustomField clone;
            string languageCode;

            // Duplicate customer (type = 110) for to supplier (type = 10)
            foreach (CustomField c in cFields.Where(r => r.EntityType == SIGTYPE.CustomerSupplier.ToString()))
            {
                // A CustomerSupplier zone (110) becomes two fields: the clone serves the supplier
                // with the Supplier default area, and the original is renamed to Customer.
                // Entities is not copied, but values are only read later by GetValues. Customer
                // and Supplier both map to the csf table and the same column, so each side
                // receives the same data.
                clone = new CustomField
                {
                    EntityType = SIGTYPE.Supplier.ToString(),
                    ControlType = c.ControlType,
                    ControlNameSpace = c.ControlNameSpace,
                    ControlLabel = c.ControlLabel,
                    ControlLabelLocalized = c.ControlLabelLocalized,
                    DatabaseFieldName = c.DatabaseFieldName,
                    IsCompatible = c.IsCompatible,
                    ReferZALRINEXColumn = c.ReferZALRINEXColumn,
                    Area = GetDefaultArea(SIGTYPE.Supplier)
                };
                toAdd.Add(clone);
                // On peut le modifier apres avoir fait la copie
                c.EntityType = SIGTYPE.Customer.ToString();
            }
            // From here no field keeps the CustomerSupplier type and Asset fields are gone, so
            // every entity name is Customer, Supplier, GLAccount or Item.
            cFields.AddRange(toAdd);

            // Grouping by EntityType keeps one name per distinct entity, in first-seen order. This
            // list drives the settings, the class entries, the table creation and the data
            // insertion.
            _entities.AddRange(cFields.GroupBy(f => f.EntityType)
                                                        .Select(g => g.First().EntityType));
            // Values are fetched only after the split so that the cloned supplier fields get their
            // own Entities lists.
            GetValues(cFields);

            // Example: an OrderLanguage of FR yields F, which CreateControls then matches against
            // the fr label.
            languageCode = GetFirstLanguageCode();

            MigrateToWOW(cFields, languageCode);
        }
        /// <summary>
        /// Get from ZALRINEX database the OrderLanguage
        /// </summary>
        /// <returns></returns>
        private string GetFirstLanguageCode()
        {
            // The result is the first character of the OrderLanguage value, or an empty string
            // when the entry cannot be read. CreateControls tests language codes with StartsWith
            // only, so one character selects the language; E matches both en and es.
            string code = "";
            string Sql = "SELECT [VALUE] FROM [param] WHERE [ID] = @p0";

            using (SqlConnection conn = new SqlConnection(_tmp_conn_string))
            {
                conn.Open();

                SqlCommand cmd = new SqlCommand(Sql, conn)
                {
                    CommandTimeout = Constants.COMMAND_TIMEOUT,
                    CommandType = CommandType.Text
                };
                // Looks up the [param] row whose ID is OrderLanguage; only its first row is used
                // further on.
                cmd.Parameters.AddWithValue("p0", "OrderLanguage");
                // CloseConnection ties the connection's lifetime to the reader; the using block
                // around the connection closes it as well.
                SqlDataReader dReader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                DataTable res = new DataTable();
                res.Load(dReader);
                if (res.Rows.IsNullOrEmpty())
                {
                    log.Error("Could not get OrderLanguage from ZALRINEX table [param]");
                    return string.Empty;
                }
                if (res.Rows.Count == 0)
                {
                    log.Error("There's no OrderLanguage in ZALRINEX table [param]");
                    return string.Empty;
                }
                DataRow row = res.Rows[0];
                if (row["VALUE"] == null)
                {
                    log.Error("Could not get data from ZALRINEX for OrderLanguage, Column VALUE is null");
                    return string.Empty;
                }
                string orderlng = DbConverter.ToString(row["VALUE"]);
                // Only the first character is kept; a value of one character or less is used as it
                // is.
                if (orderlng.Length > 1)
                {
                    code = orderlng.Substring(0, 1);
                }
                else
                {
                    code = orderlng;
                }
            }
            return code;
        }
        /// <summary>
        /// Get All Custom fields
        /// </summary>
        /// <returns>List of all values</returns>
        private List<CustomField> GetAllCustomFields()
        {
            List<CustomField> cFields = new List<CustomField>();
            // The LIKE pattern, passed as a parameter, selects IDs that start with Sig and contain
            // ParamZone and .Params. Each VALUE is read as a comma-separated list of KEY=VALUE
            // entries.
            string Sql = "SELECT [ID], [VALUE] FROM [param] WHERE [ID] like @p0";


            using (SqlConnection conn = new SqlConnection(_tmp_conn_string))
            {
                conn.Open();
                using (SqlCommand cmd = new SqlCommand(Sql, conn))
                {
                    cmd.CommandTimeout = Constants.COMMAND_TIMEOUT;
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("p0", "Sig%ParamZone%.Params%");
                    using (SqlDataReader dReader = cmd.ExecuteReader())
                    {
                        if (dReader.HasRows)
                        {
                            while (dReader.Read())
                            {
                                string SigName = dReader.IsDBNull(0) ? string.Empty : dReader.GetString(0).Trim();
                                string ValueStr = dReader.IsDBNull(1) ? string.Empty : dReader.GetString(1);
                                // Rows whose VALUE is NULL or empty carry no definition and are
                                // skipped.
                                if (string.IsNullOrEmpty(ValueStr)) continue;
                                // The two characters after the Sig prefix form the short name for
                                // TranslationEntity, e.g. an ID starting with SigCS gives CS. The
                                // LIKE pattern guarantees the ID is long enough for this
                                // Substring.
                                string Shortname = SigName.Substring(3, 2);
                                CustomField cField = new CustomField();
                                // RemoveEmptyEntries drops the empty pieces produced by doubled or
                                // trailing commas.
                                string[] sigValues = ValueStr.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                // Only definitions that carry a NAME entry are considered at all.
                                if (sigValues.Any(r => r.StartsWith("NAME", StringComparison.InvariantCultureIgnoreCase)))
                                {
                                    // Takes the text after the first '=' of the NAME entry.
                                    // SingleOrDefault throws when a value holds more than one
                                    // entry starting with NAME.
                                    string name = sigValues.SingleOrDefault(r => r.StartsWith("NAME", StringComparison.InvariantCultureIgnoreCase)).Split('=')[1].TrimEnd();
                                    // Only names starting with ZON are treated as custom zones;
                                    // names starting with ZONANA are left out.
                                    if (name.StartsWith("ZON", StringComparison.InvariantCulture) && !name.StartsWith("ZONANA", StringComparison.InvariantCulture))
                                    {
                                        // Entries are applied in the order they are written.
                                        // IsCompatible starts unset, and once an entry sets it to
                                        // false the remaining entries are skipped. A SIGTYP that
                                        // maps to no entity, or an empty TIT1, therefore ends the
                                        // parse for that zone, and Perform later drops it.
                                        foreach (string st in sigValues)
                                        {
                                            if (cField.IsCompatible.HasValue)
                                            {
                                                if (cField.IsCompatible.Value == false) break;
                                            }
                                            if (st.StartsWith("SIGTYP", StringComparison.InvariantCultureIgnoreCase))
                                            {
                                                string SigType = st.Split('=')[1];
                                                // Example: short name CS with SIGTYP=10 gives
                                                // Supplier; CS with SIGTYP=5 gives an empty name and
                                                // marks the zone incompatible.
                                                cField.EntityType = TranslationEntity(Shortname, DbConverter.GetInt32(SigType));
                                                cField.IsCompatible = !string.IsNullOrEmpty(cField.EntityType);
                                            }
                                            else if (st.StartsWith("TIT1", StringComparison.InvariantCultureIgnoreCase))
                                            {
                                                string[] SigTit = st.Split('=');
                                                cField.ControlLabel = SigTit[1].Trim();
                                                cField.IsCompatible = !string.IsNullOrEmpty(cField.ControlLabel);
                                                // The property name is derived from the TIT1 label.
                                                // The first letters are capitalized and spaces
                                                // removed, then the result passes through TextMagic
                                                // and RemoveSpecialChars.
                                                cField.DatabaseFieldName = DALUtility.TextMagic(DALUtility.CapitalizeFirstWords(SigTit[1]).Trim().Replace(" ", string.Empty));
                                                cField.DatabaseFieldName = DALUtility.RemoveSpecialChars(cField.DatabaseFieldName);
                                            }
                                            else if (st.StartsWith("TIT2", StringComparison.InvariantCultureIgnoreCase))
                                            {
                                                string[] SigTit = st.Split('=');
                                                cField.ControlLabelLocalized = SigTit[1].Trim();
                                            }
                                            else if (st.StartsWith("OBJTYP", StringComparison.InvariantCultureIgnoreCase))
                                            {
                                                string[] SigObjName = st.Split('=');
                                                // Control names are compared in upper case;
                                                // SingleOrDefault throws if two supported controls
                                                // share a name in that comparison.
                                                SupportedControl sp = _supportedControl.SingleOrDefault(c => c.Name.ToUpper().Equals(SigObjName[1].Trim().ToUpper()));
                                                if (sp != null)
                                                {
                                                    cField.ControlType = sp.Type;
                                                    cField.ControlNameSpace = sp.NameSpace;
                                                }
                                                else
                                                {
                                                    // An unknown control name falls back to the first
                                                    // supported control instead of rejecting the zone.
                                                    cField.ControlType = _supportedControl[0].Type;
                                                    cField.ControlNameSpace = _supportedControl[0].NameSpace;
                                                }
                                                // A processed OBJTYP marks the zone compatible, even
                                                // when no earlier entry had set the flag.
                                                cField.IsCompatible = true;
                                            }
                                            else if (st.StartsWith("NAME", StringComparison.CurrentCultureIgnoreCase))
                                            {
                                                string[] SigNameParts = st.Split('=');
                                                // Keeps the NAME value as the column of the old
                                                // entity table that GetValues selects for this zone.
                                                cField.ReferZALRINEXColumn = SigNameParts[1].Trim();
                                            }
                                        }
                                        // The default area equals the code of the first area
                                        // CreateArea builds for the entity, so each control is
                                        // placed in an area that exists in the settings.
                                        cField.Area = GetDefaultArea(DbConverter.ToEnum<SIGTYPE>(cField.EntityType));
                                        // Every ZON zone is added here, compatible or not; Perform
                                        // filters the list afterwards.
                                        cFields.Add(cField);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return cFields;
        }
        /// <summary>
        /// Translation entity
        /// </summary>
        /// <param name="ShortName"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private string TranslationEntity(string ShortName, int type)
        {
            // The short name is compared in upper case. Only CS looks at the numeric type; GL, AS
            // and AR map to one entity whatever the type.
            switch (ShortName.ToUpper())
            {
                case "CS":
                    switch (type)
                    {
                        case (int)SIGTYPE.Customer:
                            return SIGTYPE.Customer.ToString();
                        case (int)SIGTYPE.Supplier:
                            return SIGTYPE.Supplier.ToString();
                        case (int)SIGTYPE.CustomerSupplier:
                            return SIGTYPE.CustomerSupplier.ToString();
                        default:
                            // A CS zone with any other type yields an empty name, which
                            // GetAllCustomFields turns into an incompatible zone.
                            return string.Empty;
                    }
                case "GL":
                    return SIGTYPE.GLAccount.ToString();
                case "AS":
                    return SIGTYPE.Asset.ToString();
                case "AR":
                    return SIGTYPE.Item.ToString();
                default:
                    // Unknown short names also yield an empty name and so an incompatible zone.
                    return string.Empty;
            }
        }
        /// <summary>
        /// Translation du nom de l'entity vers le nom de la table
        /// </summary>
        /// <param name="EntityName"></param>
        /// <returns></returns>
        private string TranslationTable(string EntityName)
        {
            // Maps entity names to old tables. Example: Supplier and Customer both give csf,
            // GLAccount gives acf, Item gives iart.
            switch (DbConverter.ToEnum<SIGTYPE>(EntityName))
            {
                case SIGTYPE.Supplier:
                case SIGTYPE.Customer:
                case SIGTYPE.CustomerSupplier:
                    return "csf";
                case SIGTYPE.GLAccount:
                    return "acf";
                case SIGTYPE.Asset:
                    return "asf";
                case SIGTYPE.Item:
                    return "iart";
                default:
                    return string.Empty;
            }
        }
        /// <summary>
        /// Get List of all value for each zone
        /// </summary>
        /// <param name="Fields">List of all custom field</param>
        private void GetValues(List<CustomField> Fields)
        {
            // Caches TableExists per table name, so csf is checked once even when many customer
            // and supplier fields use it. Fields whose table is missing are left without Entities.
            Dictionary<string, bool> tableExists = new Dictionary<string, bool>(); // table exists cache table.
            foreach (CustomField field in Fields)
            {
                string table = TranslationTable(field.EntityType);
                if (!tableExists.ContainsKey(table))
                {
                    bool exists = DatabaseUtility.TableExists(_tmp_conn_string, table, "dbo");
                    tableExists.Add(table, exists);
                }
                if (tableExists[table])
                {
                    // Item rows are keyed by AKEY, every other table by NUMBER. The key becomes
                    // EntityCode and is matched later against the Code column of the target entity
                    // table.
                    string colKey = field.EntityType == SIGTYPE.Item.ToString() ? "[AKEY]" : "[NUMBER]";
                    // Numeric columns keep rows that are not NULL and not zero. Other columns keep
                    // rows that differ from an empty string, a comparison that in SQL also
                    // excludes NULL.
                    bool isNumeric = IsNumberType(table, field.ReferZALRINEXColumn);
                    // Example: for a text column ZON1 of csf the query is SELECT [NUMBER], [ZON1]
                    // FROM csf WHERE [ZON1] <> ''.
                    string Sql = $"SELECT {colKey}, [{field.ReferZALRINEXColumn}] FROM {table} WHERE [{field.ReferZALRINEXColumn}] {(isNumeric ? $"IS NOT NULL AND [{field.ReferZALRINEXColumn}] <> 0" : "<> ''")}";
                    using (SqlConnection conn = new SqlConnection(_tmp_conn_string))
                    {
                        conn.Open();
                        using (SqlCommand cmd = new SqlCommand(Sql, conn))
                        {
                            cmd.CommandType = CommandType.Text;
                            using (SqlDataReader dReader = cmd.ExecuteReader())
                            {
                                if (dReader.HasRows)
                                {
                                    // Entities is created only when rows come back, so
                                    // InsertCustomData skips fields whose list is null or empty.
                                    if (field.Entities == null)
                                        field.Entities = new List<CustomEntities>();
                                    while (dReader.Read())
                                    {
                                        CustomEntities entity = new CustomEntities();
                                        entity.EntityCode = dReader.IsDBNull(0) ? string.Empty : dReader.GetString(0).Trim();
                                        // The value is turned into text whatever its column type,
                                        // with a NULL passed to DbConverter as null.
                                        entity.Value = DbConverter.ToString(dReader.IsDBNull(1) ? null : dReader.GetValue(1));
                                        field.Entities.Add(entity);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Check if the Data Type is numeric or not !! 
        /// </summary>
        /// <param name="table"></param>
        /// <param name="column"></param>
        /// <returns></returns>
        private bool IsNumberType(string table, string column)
        {
            // Returns true when INFORMATION_SCHEMA reports one of the listed numeric types for the
            // column. No matching row, e.g. an unknown column, gives false. The lookup ignores
            // schema, so when several rows come back the last one read decides.
            bool res = false;
            string[] numerics = { "tinyint", "numeric", "decimal", "float", "smallint", "int", "bigint", "money", "smallmoney", "real" };
            string sql = "SELECT DATA_TYPE FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @table AND COLUMN_NAME = @column";
            using (SqlConnection conn = new SqlConnection(_tmp_conn_string))
            {
                conn.Open();
                using (SqlCommand cmd = new SqlCommand(sql, conn))
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@table", (object)table ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@column", (object)column ?? DBNull.Value);
                    using (SqlDataReader dReader = cmd.ExecuteReader())
                    {
                        if (dReader.HasRows)
                        {
                            while (dReader.Read())
                            {
                                string sql_type = dReader.GetString(0);
                                // The reported type is lowered before comparison, so INT and int
                                // both count as numeric.
                                res = numerics.Any(t => t.Equals(sql_type.ToLower()));
                            }
                        }
                    }
                }
            }
            return res;
        }
        /// <summary>
        /// Migration vers la version 3
        /// <list type="bullet">
        /// <item>SaveToSetting : save all definition of the controls</item>
        /// <item>SaveCustomFields : enregistre les informations sur les custom fields et mets à jour les données pour chaque Tables </item>
        /// </list>
        /// </summary>
        /// <param name="fields">All custom fields</param>
        /// <param name="languageCode">language's code</param>
        private void MigrateToWOW(List<CustomField> fields, string languageCode)
        {
            // Settings are written before SaveCustomFields. The control XML uses DatabaseFieldName
            // and not the ReferWOWColumn that SaveCustomFields assigns, so this order needs
            // nothing from the later step.
            SaveToSettings(fields, languageCode);
            SaveCustomFields(fields);
        }
        /// <summary>
        /// Save the areas and the controls of each entity into the settings of the local folder
        /// </summary>
        /// <param name="fields">All custom fields</param>
        /// <param name="languageCode">language's code</param>
        private void SaveToSettings(List<CustomField> fields, string languageCode)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings
            {
                ObjectCreationHandling = ObjectCreationHandling.Replace
            };
            // Each distinct entity adds one entry to the root customization object, holding its
            // areas XML and its controls XML.
            foreach (string entity in _entities.Distinct())
            {
                // Areas are chosen by the entity's SIGTYPE value, controls by matching the entity
                // name against each field's EntityType.
                string areas = CreateArea(DbConverter.ToEnum<SIGTYPE>(entity));
                string controls = CreateControls(fields, entity, languageCode);
                _rootCustom.CustomizedField.Add(entity, controls, areas);
            }
            string json = JsonConvert.SerializeObject(_rootCustom, settings);
            // An empty serialization stops the migration with MigrationProcessException before the
            // folder settings are touched.
            if (string.IsNullOrEmpty(json))
            {
                throw new MigrationProcessException("Could not serialize settings for customization fields");
            }
            // The properties of the serialized object replace the keys of the same name in the
            // existing settings, whatever their position or content.
            JObject existing = ParseSettings(DALEngine.CurrentContext.LocalFolder.Settings);
            foreach (JProperty prop in ParseSettings(json).Properties())
            {
                // Names are matched without case, so a property with other casing is removed too;
                // the new property is then appended at the end of the object.
                existing.Properties().Where(p => string.Equals(p.Name, prop.Name, StringComparison.InvariantCultureIgnoreCase)).ToList().ForEach(p => p.Remove());
                existing.Add(prop.Name, prop.Value);
            }
            // The merged JSON is stored without indentation, and the folder is saved and committed
            // here, apart from the later transactions.
            DALEngine.CurrentContext.LocalFolder.Settings = existing.ToString(Formatting.None);
            new FolderDAO().SaveOrUpdateCommit(DALEngine.CurrentContext.LocalFolder);
        }
        /// <summary>
        /// Parse a JSON object keeping dates and decimals as written
        /// </summary>
        private static JObject ParseSettings(string text)
        {
            // DateParseHandling.None keeps date-like strings as strings instead of DateTime.
            // FloatParseHandling.Decimal reads numbers such as 0.1 as decimal, so they are written
            // back without binary rounding.
            using (JsonTextReader reader = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Decimal })
            {
                return JObject.Load(reader);
            }
        }
        /// <summary>
        /// Creation of all areas for an entity.
        /// </summary>
        /// <param name="type">Entity</param>
        /// <returns>XML in string</returns>
        private string CreateArea(SIGTYPE type)
        {
            // Entities without a builder, such as Asset or CustomerSupplier, get an empty string;
            // Perform has already removed or renamed those before settings are built.
            string ret = string.Empty;
            switch (type)
            {
                case SIGTYPE.Customer:
                    ret = CreateCustomerArea();
                    break;
                case SIGTYPE.Supplier:
                    ret = CreateSupplierArea();
                    break;
                case SIGTYPE.GLAccount:
                    ret = CreateGLAccountArea();
                    break;
                case SIGTYPE.Item:
                    ret = CreateItemArea();
                    break;
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Création des 3 Areas pour le client (Default, Corporate et Onglet Suivi CEE)
        /// </summary>
        /// <remarks>
        /// Default-> Onglet Signalétique
        /// Corporate -> Onglet Signalétique
        /// Onglet Suivi CEE -> tabFormDetails
        /// </remarks>
        /// <returns>XML</returns>
        private string CreateCustomerArea()
        {
            // Builds three ItemArea elements with the codes Company, Default and tabFormDetails
            // and English names; only the third is flagged as a tab control. Company is the code
            // GetDefaultArea gives customers.
            XElement root = new XElement("Areas");
            for (int i = 0; i < 3; i++)
            {
                XElement area = new XElement("ItemArea");
                XElement itemLocalize = new XElement("Localized",
                                                    new XElement("Name", new XAttribute("Code", "en")));
                switch (i)
                {
                    case 0: itemLocalize.Element("Name").Value = "Company"; break;
                    case 1: itemLocalize.Element("Name").Value = "Default values"; break;
                    case 2: itemLocalize.Element("Name").Value = "New Tab"; break;
                    default:
                        break;
                }
                area.Add(itemLocalize);
                area.Add(new XElement("Code"));
                switch (i)
                {
                    case 0: area.Element("Code").Value = "Company"; break;
                    case 1: area.Element("Code").Value = "Default"; break;
                    case 2: area.Element("Code").Value = "tabFormDetails"; break;
                    default:
                        break;
                }
                area.Add(new XElement("Mandatory", bool.TrueString));
                area.Add(new XElement("Parent"));
                area.Add(new XElement("IsTabControl", ((i == 2) ? bool.TrueString : bool.FalseString)));
                root.Add(area);
            }
            return root.ToString();
        }
        /// <summary>
        /// Création des 3 Areas pour le fournisseur (Default, Corporate et Onglet Suivi CEE)
        /// </summary>
        /// <remarks>
        /// Default-> Onglet Signalétique
        /// Corporate -> Onglet Signalétique
        /// Onglet Suivi CEE -> tabFormDetails
        /// </remarks>
        /// <returns>XML</returns>
        private string CreateSupplierArea()
        {
            // Builds the same three areas as for the customer, so supplier controls defaulted to
            // Company resolve the same way.
            XElement root = new XElement("Areas");
            for (int i = 0; i < 3; i++)
            {
                XElement area = new XElement("ItemArea");
                XElement itemLocalize = new XElement("Localized",
                                                    new XElement("Name", new XAttribute("Code", "en")));
                switch (i)
                {
                    case 0: itemLocalize.Element("Name").Value = "Company"; break;
                    case 1: itemLocalize.Element("Name").Value = "Default values"; break;
                    case 2: itemLocalize.Element("Name").Value = "New Tab"; break;
                    default:
                        break;
                }
                area.Add(itemLocalize);
                area.Add(new XElement("Code"));
                switch (i)
                {
                    case 0: area.Element("Code").Value = "Company"; break;
                    case 1: area.Element("Code").Value = "Default"; break;
                    case 2: area.Element("Code").Value = "tabFormDetails"; break;
                    default:
                        break;
                }
                area.Add(new XElement("Mandatory", bool.TrueString));
                area.Add(new XElement("Parent"));
                area.Add(new XElement("IsTabControl", ((i == 2) ? bool.TrueString : bool.FalseString)));
                root.Add(area);
            }
            return root.ToString();
        }
        /// <summary>
        /// Création des 3 Areas pour le compte comptable (General, Option et Réclassifcation)
        /// </summary>
        /// <returns>XML</returns>
        private string CreateGLAccountArea()
        {
            // Builds areas with the codes Account, Option and Reclassify, none of them a tab
            // control; Account is the default area of GL account fields.
            XElement root = new XElement("Areas");
            for (int i = 0; i < 3; i++)
            {
                XElement area = new XElement("ItemArea");
                XElement itemLocalize = new XElement("Localized",
                                                    new XElement("Name", new XAttribute("Code", "en")));
                switch (i)
                {
                    case 0: itemLocalize.Element("Name").Value = "General"; break;
                    case 1: itemLocalize.Element("Name").Value = "Options"; break;
                    case 2: itemLocalize.Element("Name").Value = "Reclassification"; break;
                    default:
                        break;
                }
                area.Add(itemLocalize);
                area.Add(new XElement("Code"));
                switch (i)
                {
                    case 0: area.Element("Code").Value = "Account"; break;
                    case 1: area.Element("Code").Value = "Option"; break;
                    case 2: area.Element("Code").Value = "Reclassify"; break;
                    default:
                        break;
                }
                area.Add(new XElement("Mandatory", bool.TrueString));
                area.Add(new XElement("Parent"));
                area.Add(new XElement("IsTabControl", bool.FalseString));
                root.Add(area);
            }
            return root.ToString();
        }
        /// <summary>
        /// Création des 4 Areas pour l'Item (Left Area, Middle Area, Right Area et Onglet Suivi ADR)
        /// </summary>
        /// <remarks>
        /// Left Area -> LeftArea
        /// Middle Area -> MiddleArea
        /// Right Area -> RightArea
        /// Onglet Suivi ADR -> tabCtrlItemInfo
        /// </remarks>
        /// <returns>XML</returns>
        private string CreateItemArea()
        {
            // Builds four areas. LeftArea is the default for item fields, and tabCtrlItemInfo is
            // written with IsTabControl false like the other three.
            XElement root = new XElement("Areas");
            for (int i = 0; i < 4; i++)
            {
                XElement area = new XElement("ItemArea");
                XElement itemLocalize = new XElement("Localized",
                                                    new XElement("Name", new XAttribute("Code", "en")));
                switch (i)
                {
                    case 0: itemLocalize.Element("Name").Value = "Left area"; break;
                    case 1: itemLocalize.Element("Name").Value = "Middle Area"; break;
                    case 2: itemLocalize.Element("Name").Value = "Right Area"; break;
                    case 3: itemLocalize.Element("Name").Value = "New Tab"; break;
                    default:
                        break;
                }
                area.Add(itemLocalize);
                area.Add(new XElement("Code"));
                switch (i)
                {
                    case 0: area.Element("Code").Value = "LeftArea"; break;
                    case 1: area.Element("Code").Value = "MiddleArea"; break;
                    case 2: area.Element("Code").Value = "RightArea"; break;
                    case 3: area.Element("Code").Value = "tabCtrlItemInfo"; break;
                    default:
                        break;
                }
                area.Add(new XElement("Mandatory", bool.TrueString));
                area.Add(new XElement("Parent"));
                area.Add(new XElement("IsTabControl", bool.FalseString));
                root.Add(area);
            }
            return root.ToString();
        }
        /// <summary>
        /// Création des controles
        /// </summary>
        /// <param name="fields">All fields to add</param>
        /// <param name="entity">entity for creation all controls</param>
        /// <param name="languageCode">code de la langue</param>
        /// <returns></returns>
        private string CreateControls(List<CustomField> fields, string entity, string languageCode)
        {
            // Adds one ItemControl per field of the given entity, in list order. For Customer this
            // includes the fields renamed from CustomerSupplier; their supplier clones go to the
            // Supplier call.
            XElement root = new XElement("Controls");
            foreach (CustomField zone in fields.Where(f => f.EntityType == entity))
            {
                XElement control = new XElement("ItemControl");
                root.Add(control);
                // Example: namespace A.B and type C give A.B.C, A.B, a type name followed by an
                // assembly name taken equal to the namespace.
                control.Add(new XElement("ControlType", $"{zone.ControlNameSpace}.{zone.ControlType}, {zone.ControlNameSpace}"));
                // FieldName is the derived DatabaseFieldName, the same value AddCustomEntry uses
                // as PropertyName.
                control.Add(new XElement("FieldName", zone.DatabaseFieldName));
                XElement localized = new XElement("Localized");
                XElement label = new XElement("Label", new XAttribute("Code", "en"));
                // Each of the six languages gets the TIT1 label when its code starts with
                // languageCode and the TIT2 label otherwise. With languageCode F only fr gets
                // TIT1; with E both en and es do.
                label.Value = "en".StartsWith(languageCode, StringComparison.OrdinalIgnoreCase) ? zone.ControlLabel : zone.ControlLabelLocalized;
                localized.Add(label);
                label = new XElement("Label", new XAttribute("Code", "nl"));
                label.Value = "nl".StartsWith(languageCode, StringComparison.OrdinalIgnoreCase) ? zone.ControlLabel : zone.ControlLabelLocalized;
                localized.Add(label);
                label = new XElement("Label", new XAttribute("Code", "fr"));
                label.Value = "fr".StartsWith(languageCode, StringComparison.OrdinalIgnoreCase) ? zone.ControlLabel : zone.ControlLabelLocalized;
                localized.Add(label);
                label = new XElement("Label", new XAttribute("Code", "es"));
                label.Value = "es".StartsWith(languageCode, StringComparison.OrdinalIgnoreCase) ? zone.ControlLabel : zone.ControlLabelLocalized;
                localized.Add(label);
                label = new XElement("Label", new XAttribute("Code", "vi"));
                label.Value = "vi".StartsWith(languageCode, StringComparison.OrdinalIgnoreCase) ? zone.ControlLabel : zone.ControlLabelLocalized;
                localized.Add(label);
                label = new XElement("Label", new XAttribute("Code", "ko"));
                label.Value = "ko".StartsWith(languageCode, StringComparison.OrdinalIgnoreCase) ? zone.ControlLabel : zone.ControlLabelLocalized;
                localized.Add(label);
                control.Add(localized);
                // Width, decimals, formula and read-only state are fixed defaults; type, field
                // name, labels, mode and area come from the zone.
                control.Add(new XElement("Width", 150));
                //0: Text
                //1 Numeric
                //2 Date
                //3 MultiLines
                control.Add(new XElement("ControlMode", zone.ControlMode));
                control.Add(new XElement("Area", zone.Area));
                control.Add(new XElement("ValuesLocalized"));
                control.Add(new XElement("NumberOfDecimal", 0));
                control.Add(new XElement("Formula", string.Empty));
                control.Add(new XElement("IsReadOnly", bool.FalseString));
            }
            return root.ToString();
        }
        /// <summary>
        /// Enregistrement de tous les customs fields
        /// - Creation des tables par rapport à l'entity
        /// - Création des colonnes par rapport aux zones custom d'ZALRINEX
        /// </summary>
        /// <remarks>
        /// Contrainte :
        /// - le filtre à été déjà exécuté pour que les données soient valides
        /// </remarks>
        /// <param name="fields">List des valeurs</param>
        private void SaveCustomFields(List<CustomField> fields)
        {
            // Class entries come first because they assign ReferWOWColumn, the target column
            // InsertCustomData writes to. The tables are created before the data is inserted.
            AddCustomEntry(fields);
            AddGlobalCustomEntry(fields);

            // The script is loaded once and filled in per entity with its name as TableName and x
            // as SchemaName. It then runs on the target connection against the global folder's
            // database name.
            string CustomizedColumnScript = ResourceUtility.GetResourceFromPartialName(customize_script);
            foreach (string entName in _entities)
            {
                string Sql = ResourceUtility.SetValueToScript(CustomizedColumnScript, "TableName", entName);
                Sql = ResourceUtility.SetValueToScript(Sql, "SchemaName", "x");
                DatabaseUtility.ExecuteBatchQuery(_connection.ConnectionString, Sql, false, DALEngine.CurrentContext.GlobalFolder.Root.DBName, "");
            }
            InsertCustomData(fields);
        }
        /// <summary>
        /// Add custom entries
        /// </summary>
        /// <param name="fields">All Fields</param>
        private void AddCustomEntry(List<CustomField> fields)
        {
            CustomClassEntryDAO CDAO = new CustomClassEntryDAO();
            CustomPropertyEntryDAO PCDAO = new CustomPropertyEntryDAO();
            foreach (string ent in _entities)
            {
                // One transaction per entity holds its class entry and all its property entries,
                // so each entity's definition is committed as a unit.
                using (DALTransaction dt = new DALTransaction())
                {
                    int i = 0;
                    // ClassName is the full name of the OM type named after the entity.
                    // GetEntityType is dereferenced here, so a type with that exact name must
                    // exist in the loaded OM assembly.
                    CustomClassEntry classEntry = new CustomClassEntry
                    {
                        ClassName = GetEntityType(ent).FullName,
                        SqlTableName = ent,
                        Type = CustomClassType.System
                    };
                    // The class entry is saved before the properties, which carry classEntry.Id as
                    // their parent.
                    CDAO.SaveOrUpdate(classEntry);
                    // add the Custom Field for the two of them (Customer & Supplier)
                    foreach (CustomField an in fields.Where(r => r.EntityType == ent))
                    {
                        CustomPropertyEntry PropertyClass = new CustomPropertyEntry
                        {
                            ColumnName = "String",
                            ColumnIndex = i,
                            PropertyName = an.DatabaseFieldName,
                            Type = CustomPropertyType.Variant,
                            CustomClassEntry_Id = classEntry.Id
                        };
                        // Properties are numbered per entity from zero. Customer fields map to
                        // String0, String1 and so on, and Supplier fields start again at String0
                        // for their own table.
                        an.ReferWOWColumn = string.Format("{0}{1}", PropertyClass.ColumnName, i);
                        PCDAO.SaveOrUpdate(PropertyClass);
                        ++i;
                    }
                    dt.Commit();
                }
            }
        }
        /// <summary>
        /// Add Global Custom entries
        /// </summary>
        /// <param name="fields">All Fields</param>
        private void AddGlobalCustomEntry(List<CustomField> fields)
        {
            // Repeats the registration in the global store, with each class entry tied to the
            // local folder Id. Fields are numbered in the same order from zero, so ReferWOWColumn
            // receives the same String0, String1 values again.
            Global.CustomClassEntryDAO CDAO = new Global.CustomClassEntryDAO();
            Global.CustomPropertyEntryDAO PCDAO = new Global.CustomPropertyEntryDAO();
            foreach (string ent in _entities)
            {
                using (DALGlobalTransaction dt = new DALGlobalTransaction())
                {
                    int i = 0;
                    OM.Global.CustomClassEntry classEntry = new OM.Global.CustomClassEntry
                    {
                        ClassName = GetEntityType(ent).FullName,
                        SqlTableName = ent,
                        Folder_Id = DALEngine.CurrentContext.LocalFolder.Id
                    };
                    CDAO.SaveOrUpdate(classEntry);
                    // add the Custom Field for the two of them (Customer & Supplier)
                    foreach (CustomField an in fields.Where(r => r.EntityType == ent))
                    {
                        OM.Global.CustomPropertyEntry PropertyClass = new OM.Global.CustomPropertyEntry
                        {
                            ColumnName = "String",
                            ColumnIndex = i,
                            PropertyName = an.DatabaseFieldName,
                            Type = CustomPropertyType.Variant,
                            CustomClassEntry_Id = classEntry.Id
                        };
                        an.ReferWOWColumn = string.Format("{0}{1}", PropertyClass.ColumnName, i);
                        PCDAO.SaveOrUpdate(PropertyClass);
                        ++i;
                    }
                    dt.Commit();
                }
            }
        }
        /// <summary>
        /// Insert des informations de custom fields
        /// </summary>
        /// <param name="fields">Informations</param>
        private void InsertCustomData(List<CustomField> fields)
        {
            // Holds EntityType plus EntityCode pairs that already have a row in the target table,
            // e.g. CustomerC001.
            HashSet<string> CompletedSqlEntityUpdate = new HashSet<string>();
            foreach (CustomField field in fields)
            {
                // Fields without data are skipped.
                if (field.Entities.IsNullOrEmpty()) continue;
                foreach (CustomEntities entity in field.Entities)
                {
                    // The old key is looked up as Code in the target table named after the entity;
                    // only codes that resolve to a set Guid are written.
                    Guid idEntity = GetIdEntity(field.EntityType, entity.EntityCode);
                    if (idEntity.IsSet())
                    {
                        string entityCompleted = string.Format("{0}{1}", field.EntityType, entity.EntityCode);
                        string sql = string.Empty;
                        // The first field written for an entity code inserts its row; later fields
                        // for the same code update that row by Parent_Id. Example: Customer C001
                        // with ZON1 then ZON2 gives one INSERT into [x].[Customer] setting
                        // String0, then an UPDATE setting String1.
                        if (CompletedSqlEntityUpdate.Contains(entityCompleted))
                        {
                            sql = string.Format("UPDATE [{0}].[{1}] SET [{2}] = @value WHERE Parent_Id=@parentId", "x", field.EntityType, field.ReferWOWColumn);
                        }
                        else
                        {
                            sql = string.Format("INSERT INTO [{0}].[{1}] ([Parent_Id], [{2}]) VALUES(@parentId, @value)", "x", field.EntityType, field.ReferWOWColumn);
                        }
                        // Adding an already present pair leaves the HashSet unchanged.
                        CompletedSqlEntityUpdate.Add(entityCompleted);
                        using (SqlCommand cmd = new SqlCommand(sql))
                        {
                            cmd.Parameters.AddWithValue("@parentId", idEntity);
                            // A null value is stored as an empty string.
                            cmd.Parameters.AddWithValue("@value", entity.Value ?? string.Empty);
                            // The command has no connection of its own; ExecuteSQLCommand receives
                            // the target connection string along with it.
                            DatabaseUtility.ExecuteSQLCommand(_connection.ConnectionString, cmd);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Get the Id on the custom entity pour le code donné
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        private Guid GetIdEntity(string entity, string code)
        {
            Guid ret = Guid.Empty;
            // The entity name becomes the table name in the SQL text, while the code is passed as
            // a parameter. ExecuteScalar returns the first column of the first matching row, or
            // null when none matches, before DbConverter.ToGuid converts it.
            string res = string.Format("SELECT [ID] FROM {0} WHERE [Code]=@p0", entity);
            using (SqlConnection conn = new SqlConnection(_connection.ConnectionString))
            {
                conn.Open();
                using (SqlCommand cmd = new SqlCommand(res, conn))
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@p0", code);
                    ret = DbConverter.ToGuid(cmd.ExecuteScalar());
                }
            }
            return ret;
        }
        /// <summary>
        /// Get the entity type fron the name
        /// </summary>
        /// <param name="entityName">Name of class</param>
        /// <returns>Type</returns>
        private Type GetEntityType(string entityName)
        {
            // Searches the assemblies already loaded in the AppDomain for the OM assembly by
            // simple name; SingleOrDefault throws if it is loaded more than once.
            Assembly omAssembly = AppDomain.CurrentDomain.GetAssemblies()
                                                            .Where(ass => ass.GetName().Name == "Obdalin.CYTELIO.OM")
                                                            .SingleOrDefault();
            if (omAssembly == null) return null;
            // Types are matched by simple class name, e.g. Customer, and SingleOrDefault throws if
            // two types in the assembly share it.
            return omAssembly.GetTypes().SingleOrDefault(t => t.Name == entityName);
        }
        /// <summary>
        /// Get the default name for the area
        /// </summary>
        /// <param name="type">Type input</param>
        /// <returns>string</returns>
        private string GetDefaultArea(SIGTYPE type)
        {
            // Gives the code of the first area CreateArea builds for each entity; types without an
            // area builder get an empty string.
            switch (type)
            {
                case SIGTYPE.Supplier:
                case SIGTYPE.Customer:
                case SIGTYPE.CustomerSupplier:
                    return "Company";
                case SIGTYPE.GLAccount:
                    return "Account";
                case SIGTYPE.Item:
                    return "LeftArea";
                default:
                    return string.Empty;
            }
        }
    }
}
