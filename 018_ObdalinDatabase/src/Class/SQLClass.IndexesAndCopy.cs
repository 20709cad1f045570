using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Transactions;
using Obdalin.Database.Class.Handle;
using Obdalin.Database.Class.SQL;
using System.IO.Compression;
using System.IO;

namespace Obdalin.Database.Class
{
    /// <summary>
    /// Fonctions définies dans DBADSAPisqlDBF.cxx
    /// </summary>
    public partial class SQLClass
    {
        /// <summary>
        /// Retourne la position relative dans la table, en pourcent
        /// </summary>
        /// <param name="hIndex">Handle de l'index utilisé</param>
        /// <param name="lPos">Positrion retournée, en pourcent</param>
        /// <returns></returns>
        public Int32 SQLGetRelKeyPos(Int32 hIndex, ref Double lPos)
        {
            var index = _handles.GetIndex(hIndex);
            if (index == null)
                return SQL_INVALID_INDEX_HANDLE;

            if (index.ActiveQuery.countElementInScope == 0)
                lPos = 0;
            else
                lPos = (Double)(index.ActiveQuery.CurrentRecno + index.ActiveQuery.startRecord) / (Double)index.ActiveQuery.countElementInScope;
            return 0;
        }


        /// <summary>
        /// Renvoie la valeur d'un champ de type numérique sur l'enregistrement courant
        /// </summary>
        /// <param name="hTable">Handle de la table</param>
        /// <param name="sFieldName">nom du champ pointé</param>
        /// <param name="dValue">valeur du champ sur l'enregistremnet courant</param>
        /// <returns></returns>
        public Int32 SQLGetDouble(Int32 hTable, string sFieldName, ref Double dValue)
        {
            dValue = 0;
            object vValue;
            SQLTable table = null;
            SQLIndex index = null;
            Int32 err = GetHandleValue(hTable, ref table, ref index);
            if (err != 0)
                return err;
            if (index == null)
                return SQL_INVALID_INDEX_HANDLE;

            if (table.noCurrentRecord)
                return SQL_NO_CURRENT_RECORD;

            if (!table.currentIndex.ActiveQuery.RecnoInScope(table.currentRecno))
                index = table.recnoIndex;

            if (index.ActiveQuery.GetRecNo() == 0)
                return SQL_INVALID_RECORD_NUMBER;

            int iType = -1;
            if ((err = SQLGetFieldType(hTable, sFieldName, ref iType)) == 0 && iType != (int)AdsFieldType.NUMERIC)
                return SQL_INVALID_FIELD_TYPE;
            else if (err != 0)
                return err;

            if (!string.IsNullOrWhiteSpace(table.GetField(table.currentRecno.ToString(), sFieldName).fieldName))
                vValue = table.GetField(table.currentRecno.ToString(), sFieldName).fieldDoubleValue;
            else
                vValue = index.ActiveQuery.GetFieldValue(sFieldName);

            if (vValue != null)
                Double.TryParse(vValue.ToString(), out dValue);
            return 0;
        }

        /// <summary>
        /// Renvoie la valeur d'un champ de type long sur l'enregistrement courant
        /// </summary>
        /// <param name="hTable">Handle de la table</param>
        /// <param name="sFieldName">nom du champ pointé</param>
        /// <param name="dValue">valeur du champ sur l'enregistremnet courant</param>
        /// <returns></returns>
        public Int32 SQLGetLong(Int32 hTable, string sFieldName, ref long dValue)
        {
            dValue = 0;
            object vValue;
            SQLTable table = null;
            SQLIndex index = null;
            Int32 err = GetHandleValue(hTable, ref table, ref index);
            if (err != 0)
                return err;
            if (index == null)
                return SQL_INVALID_INDEX_HANDLE;

            if (table.noCurrentRecord)
                return SQL_NO_CURRENT_RECORD;

            if (!table.currentIndex.ActiveQuery.RecnoInScope(table.currentRecno))
                index = table.recnoIndex;

            if (index.ActiveQuery.GetRecNo() == 0)
                return SQL_INVALID_RECORD_NUMBER;

            int iType = -1;
            if ((err = SQLGetFieldType(hTable, sFieldName, ref iType)) == 0 && iType != (int)AdsFieldType.NUMERIC)
                return SQL_INVALID_FIELD_TYPE;
            else if (err != 0)
                return err;

            if (!string.IsNullOrWhiteSpace(table.GetField(table.currentRecno.ToString(), sFieldName).fieldName))
                vValue = table.GetField(table.currentRecno.ToString(), sFieldName).fieldDoubleValue;
            else
                vValue = index.ActiveQuery.GetFieldValue(sFieldName);

            if (vValue != null && Double.TryParse(vValue.ToString(), out var dLong))
                dValue = (long)dLong;
            return 0;
        }

        /// <summary>
        /// Renvoie le nom d'un index par son handle
        /// </summary>
        /// <param name="hIndex">Handle de l'index</param>
        /// <param name="sName">nom de l'index renvoyé</param>
        /// <param name="iLen">longueur de la chaine renvoyée</param>
        /// <returns></returns>
        public Int32 SQLGetIndexName(Int32 hIndex, ref String sName, ref Int32 iLen)
        {
            sName = "";
            iLen = 0;
            string sIndexName;
            SQLTable Table = null;
            SQLIndex Index = null;
            HandleType Type = HandleType.UNKNOWN;
            Int32 err = GetHandleValue(hIndex, ref Table, ref Index, ref Type);
            if (err != 0)
                return err;

            if (Type != HandleType.INDEX_ORDER)
                return SQL_INVALID_INDEX_HANDLE;

            sIndexName = Index.Name;
            sName = sIndexName.Trim();
            iLen = sName.Length;
            return 0;
        }

        /// <summary>
        /// Retourne le rang dans la table de l'index par son handle
        /// </summary>
        /// <param name="hIndex">Handle de l'index utilisé</param>
        /// <param name="iIndexOrder">Rang de l'index dans la table</param>
        /// <returns></returns>
        public Int32 SQLGetIndexOrderByHandle(Int32 hIndex, ref int iIndexOrder)
        {
            int iCurrentNbrIndexForTable = 0; //nombre d'index ordonnancement sur cette table
            int iIdxHdl = -1;  //Handle de référence de la table de l'ordonnancement
            bool bIndexFound = false;  //boolean pour savoir si l'ordonnancement a été trouvé

            if (hIndex == 0)
            {
                iIndexOrder = 1;
                return 0;//pas d'erreur mais présence d'aucun indexe (création d'une table)
            }

            SQLIndex index = _handles.GetIndex(hIndex);
            if (index == null)
                return SQL_INVALID_HANDLE;

            //récupère handle de référence
            iIdxHdl = index.HTable;

            //parcour la liste des index pour trouver le(s) index ordonnancement associé(s)
            var Indexes = _handles.IndexesHandles();
            for (int iCntHdl = 0; iCntHdl < Indexes.Length; iCntHdl++)
            {
                if (Indexes[iCntHdl].HTable == iIdxHdl)
                    iCurrentNbrIndexForTable++;

                if (Indexes[iCntHdl].handle == hIndex)
                {
                    bIndexFound = true;
                    break;
                }
            }

            if (bIndexFound)
                iIndexOrder = iCurrentNbrIndexForTable;

            return 0;
        }

        /// <summary>
        /// Permet de positionner un filtre sur la table
        /// </summary>
        /// <param name="hTable">Handle de la table à filtrer</param>
        /// <param name="sFilter">Filtre à positionner sous forme d'expression</param>
        /// <returns></returns>
        public Int32 SQLSetFilter(Int32 hTable, string sFilter)
        {
            return SQLSetAOF(hTable, sFilter, 0);
        }

        /// <summary>
        /// Supprime le filtre sur la table
        /// </summary>
        /// <param name="hTable">Handle de la table à filtrer</param>
        /// <returns></returns>
        public Int32 SQLClearFilter(Int32 hTable)
        {
            return SQLSetFilter(hTable, string.Empty);
        }

        /// <summary>
        /// Renvoie la condition de l'index
        /// </summary>
        /// <param name="hIndex">Handle de l'index</param>
        /// <param name="sExpr">Retourne la condition de l'index</param>
        /// <param name="iLen">Retourne la longueur de la condition de l'index</param>
        /// <returns></returns>
        public Int32 SQLGetIndexCondition(Int32 hIndex, ref string sExpr, ref Int32 iLen)
        {
            SQLIndex index = _handles.GetIndex(hIndex);
            if (index == null)
                return SQL_INVALID_INDEX_HANDLE;

            sExpr = index.Expression.Trim();
            iLen = sExpr.Length;
            return 0;
        }

        /// <summary>
        /// Renvoie l'expression de l'index
        /// </summary>
        /// <param name="hIndex">Handle de l'index</param>
        /// <param name="pucExpr">Retourne l'expression de l'index</param>
        /// <param name="pusLen">Retourne la longueur de l'expression de l'index</param>
        /// <returns></returns>
        public Int32 SQLGetIndexExpr(Int32 hIndex, ref string pucExpr, ref Int32 pusLen)
        {
            SQLIndex index = _handles.GetIndex(hIndex);
            if (index == null)
                return SQL_INVALID_INDEX_HANDLE;

            pucExpr = index.adsExpression.Trim();
            pusLen = pucExpr.Length;
            return 0;
        }

        /// <summary>
        /// Retourne le handle d'un index de réferénce par son nom
        /// </summary>
        /// <param name="hTable">Handle de la table</param>
        /// <param name="sIndexOrder">Nom de l'index</param>
        /// <param name="hIndex">Retourne le handle de l'index de réferénce</param>
        /// <returns></returns>
        public Int32 SQLGetIndexHandle(Int32 hTable, string sIndexOrder, ref Int32 hIndex)
        {
            SQLTable table = _handles.GetTable(hTable);
            if (table == null)
                return SQL_INVALID_HANDLE;

            hIndex = 0;
            var Indexes = _handles.IndexesHandles().Where(i => i.HTable == table.handle && !string.IsNullOrEmpty(sIndexOrder) && i.Name.Equals(sIndexOrder, StringComparison.InvariantCultureIgnoreCase));
            if (Indexes.Count() == 0)
                return SQL_INVALID_INDEX_NAME;

            if (Indexes.First()._referenceIndex == null)
                hIndex = Indexes.First().handle;
            else
                hIndex = Indexes.First()._referenceIndex.handle;
            return 0;
        }

        /// <summary>
        /// Vérifie si l'enregistrement est vide pour le champs donné
        /// </summary>
        /// <param name="hTable">Handle de la table</param>
        /// <param name="sFieldName">Nom du champ</param>
        /// <param name="bEmpty">Retourne True si le champs est vide pour l'enregistrement courant </param>
        /// <returns></returns>
        public Int32 IsEmpty(Int32 hTable, string sFieldName, ref Int32 bEmpty)
        {
            object vValue;
            //On reçois un nom de champ ET non pas l'expression d'un champ (recno(), WB_recno ou autres expressions sont interdites)
            int iFieldType = -1;
            SQLTable Table = null;
            SQLIndex Index = null;
            Int32 err = GetHandleValue(hTable, ref Table, ref Index);
            if (err != 0)
                return err;
            if (Index == null)
                return SQL_INVALID_INDEX_HANDLE;

            if ((err = SQLGetFieldType(hTable, sFieldName, ref iFieldType)) != 0)
                return err;

            if (Index.ActiveQuery.CurrentRecno < 0)
                return SQL_INVALID_RECORD_NUMBER;
            if (Index.ActiveQuery.CurrentRecno > Index.ActiveQuery.nbrRecord)
                return SQL_INVALID_RECORD_NUMBER;

            if (!string.IsNullOrWhiteSpace(Table.GetField(Index.ActiveQuery.GetRecNo().ToString(), sFieldName).fieldName))
                vValue = Table.GetField(Index.ActiveQuery.GetRecNo().ToString(), sFieldName).fieldValueString;
            else
                vValue = Index.ActiveQuery.GetFieldValue(sFieldName);
            switch (iFieldType)
            {
                case 1://ADS_CHAR
                    bEmpty = vValue is DBNull ? 1 : 0;
                    break;
                case 2://ADS_NUM
                    bEmpty = vValue is DBNull ? 1 : 0;
                    break;
                case 4://ADS_STRING
                case 6://ADS_MEMO
                    bEmpty = vValue == null || vValue is DBNull || (vValue is byte[] bytes ? bytes.Length == 0 : string.IsNullOrWhiteSpace(vValue.ToString())) ? 1 : 0;
                    break;
                case 3://ADS_DATE
                    bEmpty = vValue == null || vValue is DBNull || (vValue is DateTime dt ? dt == DateTime.MinValue : string.IsNullOrWhiteSpace(vValue.ToString())) ? 1 : 0;
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Vérifie si l'enregistrement actuel est visible ET non supprimé
        /// </summary>
        /// <param name="hTable">Handle de la table</param>
        /// <param name="bVisible">Retourne True si l'enregistrement courant est visible</param>
        /// <returns></returns>
        public Int32 IsRecordVisible(Int32 hTable, ref Int32 bVisible)
        {
            int bDeleted = 0;
            Int32 err = IsRecordDeleted(hTable, ref bDeleted);
            if (err != 0)
                return err;

            if (bDeleted == 1)
            {
                bVisible = 0;
                return 0;
            }

            SQLTable Table = null;
            SQLIndex Index = null;
            err = GetHandleValue(hTable, ref Table, ref Index);
            if (err != 0)
                return err;
            if (Index == null)
                return SQL_INVALID_INDEX_HANDLE;

            string whereCondition = "";
            whereCondition = Index.ActiveQuery.WhereClause;

            bVisible = 1;
            if (string.IsNullOrEmpty(whereCondition))
                return 0;

            int recno = Index.ActiveQuery.GetRecNo();
            using (var mySqlCmd = new SqlCommand($"SELECT COUNT(*) as COUNTREC FROM [{Table.sqlName}] " +
                                                 $"WHERE WB_RECNO = {recno} AND ({SQLTools.DBFtoSQL(whereCondition)})", mySqlConnection, mySqlTransaction))
            {
                using var mySqlReader = mySqlCmd.ExecuteReader();
                if (mySqlReader.Read())
                    bVisible = mySqlReader.GetInt32(0) > 0 ? 1 : 0;
                mySqlReader.Close();
            }

            return 0;
        }

        /// <summary>
        /// Vérifie si l'enregistrement actuel est supprimé
        /// </summary>
        /// <param name="hTable">Handle de la table</param>
        /// <param name="pbDeleted">Retourne True si l'enregistrement courant est supprimé</param>
        /// <returns></returns>        
        public Int32 IsRecordDeleted(Int32 hTable, ref Int32 pbDeleted)
        {
            string sFieldName = "WB_DELETED";
            object vValue;
            SQLTable Table = null;
            SQLIndex Index = null;

            Int32 err = GetHandleValue(hTable, ref Table, ref Index);
            if (err != 0)
                return err;
            if (Index == null)
                return SQL_INVALID_INDEX_HANDLE;

            if (!string.IsNullOrWhiteSpace(Table.GetField(Index.ActiveQuery.GetRecNo().ToString(), sFieldName).fieldName))
                vValue = Table.GetField(Index.ActiveQuery.GetRecNo().ToString(), sFieldName).fieldValueString;
            else
                vValue = Index.ActiveQuery.GetFieldValue(sFieldName);

            if (vValue is DBNull)
                pbDeleted = 0;
            else
                pbDeleted = Convert.ToInt32(vValue);
            return 0;
        }

        /// <summary>
        /// Retourne le nom d'une table par son handle et la version souhaitée du nom
        /// </summary>
        /// <param name="handle">Handle de la table</param>
        /// <param name="option">Version souhaitée du nom </param>
        /// <param name="file">Retourne le nom de la table</param>
        /// <param name="len">Retourne la longueur du nom de la table</param>
        /// <returns></returns>
        public Int32 SQLGetTableFileName(Int32 handle, Int32 option, ref string file, ref Int32 len)
        {
            var table = _handles.GetTable(handle);
            if (table == null)
                return SQL_INVALID_HANDLE;

            file = table.fullName;
            switch (option)
            {
                case (int)AXDD.eTypes.eFILENAME_SQL_WITH_EXT:
                    if (!file.EndsWith(".org", StringComparison.InvariantCultureIgnoreCase) && !file.EndsWith(".tmp", StringComparison.InvariantCultureIgnoreCase))
                        file = file + ".DBF";
                    break;
                case (int)AXDD.eTypes.eFILENAME_FULLPATH_EXT:
                    var pathName = sqlData.pathName;
                    file = sqlData.pathName + (sqlData.pathName.EndsWith("/") || sqlData.pathName.EndsWith("\\") ? "" : "\\") + file;

                    if (!file.EndsWith(".org", StringComparison.InvariantCultureIgnoreCase) && !file.EndsWith(".tmp", StringComparison.InvariantCultureIgnoreCase))
                        file = file + ".DBF";
                    break;
                case (int)AXDD.eTypes.eFILENAME_NO_EXT:
                    break;
            }
            len = file.Length;

            return 0;
        }


        /// <summary>
        /// Copy la structure et contenu d'une table dans un nouveau fichier avec option sur l'insertion
        /// </summary>
        /// <param name="hTable">Handle de la table</param>
        /// <param name="usFilterOption">Option de filtrage pour la copie de contenu </param>
        /// <param name="pucFile">Chemin du fichier cible</param>
        /// <returns></returns>
        public Int32 SQLCopyTable(Int32 hTable, Int32 usFilterOption, string pucFile, Boolean withIndex = false)
        {
            pucFile = SQLTools.GetCleanTableName(pucFile, sqlData);
            if (_handles.GetTable(hTable) == null)
                return SQL_INVALID_TABLE_HANDLE;

            //Copie de la structure
            int returnCode = SQLCopyTableStructure(hTable, pucFile, withIndex);
            if (returnCode != 0)
                return returnCode;

            //Copie de données
            int hTableTo = 0;
            returnCode = SQLOpenTable(GetHandleForActualConnection(), pucFile, pucFile, 0, 0, 0, 0, 0, ref hTableTo);
            if (returnCode != 0)
            {
                //Attention au cas ou pas de pucFile est vide mais SQLOpenTable ne gere que des .DBF donc  on met un DBF, on risque de pouvoir appelr SQLCopyTable en csp qu'on ait fait un SQLCopytableStructure en premier
                return returnCode;
            }


            returnCode = SQLCopyTableContents(hTable, hTableTo, usFilterOption);
            SQLCloseTable(hTableTo);

            if (returnCode != 0)
                return SQL_INFO_COPY_MADE_BY_CLIENT;

            return 0;
        }

        /// <summary>
        /// Copie de la structure d'une table
        /// </summary>
        /// <param name="hTable">Handle de la table</param>
        /// <param name="pucFile">Chemin du fichier cible</param>
        /// <returns></returns>
        public Int32 SQLCopyTableStructure(Int32 hTable, string pucFile, Boolean withIndex = false)
        {
            var table = _handles.GetTable(hTable);
            StringBuilder cmdStructure = new StringBuilder();
            Dictionary<string, string> computedFields = new Dictionary<string, string>();

            if (withIndex)
            {
                var cmdcomputed = new SqlCommand("SELECT name AS [column], definition\r\n                                " +
                                                 "FROM sys.computed_columns\r\n" +
                                                 "                                WHERE OBJECT_NAME(object_id) = @tableName", systemSqlConnection);
                cmdcomputed.Parameters.AddWithValue("@tableName", (object)table.sqlName ?? DBNull.Value);
                using var reader = cmdcomputed.ExecuteReader();
                while (reader.Read())
                    computedFields.Add(reader["column"].ToString(), reader["definition"].ToString());
            }

            foreach (var fld in table._FieldDefinition)
            {
                if (fld.isComputed)
                {
                    if (withIndex)
                        cmdStructure.Append($"{(cmdStructure.Length > 0 ? "," : "")}[{fld.fieldName}] AS ({computedFields[fld.fieldName]}) PERSISTED");
                    continue;
                }

                string dfValue = "";


                if (cmdStructure.Length > 0)
                    cmdStructure.Append(",");
                cmdStructure.Append($"[{fld.fieldName}]");

                switch (fld.GetAdsType())
                {
                    case AdsFieldType.STRING:
                    case AdsFieldType.VARCHAR:
                        cmdStructure.Append($" VARCHAR({fld.fieldLength})");
                        dfValue = "'" + fld.GetDefaultValue() + "'";
                        break;
                    case AdsFieldType.LOGICAL:
                        cmdStructure.Append(" BIT");
                        dfValue = "null";
                        break;
                    case AdsFieldType.NUMERIC:
                    case AdsFieldType.INTEGER:
                        cmdStructure.Append($" NUMERIC({fld.fieldLength},{fld.fieldDecimal})");
                        dfValue = fld.GetDefaultValue() ?? "";
                        break;
                    case AdsFieldType.MEMO:
                        cmdStructure.Append($" VARBINARY(max)");
                        dfValue = fld.GetDefaultValue() ?? "";
                        break;
                    case AdsFieldType.DATE:
                        cmdStructure.Append($" DATETIME");
                        dfValue = "null";
                        break;
                    default:
                        return SQL_INVALID_EXPRESSION;
                }

                if (fld.isIdentity)
                    cmdStructure.Append(SQLTools.GetConstraintSequenceSQLScript(pucFile));
                else
                {
                    if (fld.isNullable)
                        cmdStructure.Append($" NULL");
                    if (!string.IsNullOrEmpty(dfValue))
                        cmdStructure.Append($" DEFAULT " + dfValue);
                }
            }

            try
            {
                using var cmd = new SqlCommand($"{SQLTools.GetCreateSequenceSQLScript(pucFile, true)} " +
                $"CREATE TABLE [{(pucFile)}] ({cmdStructure.ToString()})", systemSqlConnection);
                cmd.ExecuteNonQuery();

                if (withIndex && computedFields.Count > 0)
                {
                    StringBuilder cmdIndex = new StringBuilder();
                    foreach (var ind in table.GetIndexes())
                    {
                        cmdIndex.Append($"CREATE INDEX [{ind.fieldName}] ON [{pucFile}] ({ind.fieldName}) INCLUDE(WB_DELETED, WB_RECNO);");
                        cmdIndex.Append($"EXEC sp_addextendedproperty @name='ADS_UNIQUE', @value='{(ind.isUnique ? 1 : 0)}', @level0type = 'Schema', @level0name = dbo, @level1type = 'Table', @level1name = [{pucFile}], @level2type = 'Column', @level2name = [{ind.fieldName}];");
                        cmdIndex.Append($"EXEC sp_addextendedproperty @name='ADS_CUSTOM', @value='{(ind.isCustom ? 1 : 0)}', @level0type = 'Schema', @level0name = dbo, @level1type = 'Table', @level1name = [{pucFile}], @level2type = 'Column', @level2name = [{ind.fieldName}];");
                        cmdIndex.Append($"EXEC sp_addextendedproperty @name='ADS_DESCENDING', @value='{(ind.isDescending ? 1 : 0)}', @level0type = 'Schema', @level0name = dbo, @level1type = 'Table', @level1name = [{pucFile}], @level2type = 'Column', @level2name = [{ind.fieldName}];");
                        cmdIndex.Append($"EXEC sp_addextendedproperty @name='ADS_COMPOUND', @value='1', @level0type = 'Schema', @level0name = dbo, @level1type = 'Table', @level1name = [{pucFile}], @level2type = 'Column', @level2name = [{ind.fieldName}];");
                        cmdIndex.Append($"EXEC sp_addextendedproperty @name='ADS_EXPRESSION', @value='{ind.adsExpression.Replace("'", "''")}', @level0type = 'Schema', @level0name = dbo, @level1type = 'Table', @level1name = [{pucFile}], @level2type = 'Column', @level2name = [{ind.fieldName}];");
                        cmdIndex.Append($"EXEC sp_addextendedproperty @name='ADS_CONDITION', @value='{ind.adsCondition.Replace("'", "''")}',  @level0type = 'Schema', @level0name = dbo, @level1type = 'Table', @level1name = [{pucFile}], @level2type = 'Column', @level2name = [{ind.fieldName}];");
                    }

                    using var cmdInd = new SqlCommand(cmdIndex.ToString(), systemSqlConnection);
                    cmdInd.ExecuteNonQuery();
                }

            }
            catch (Exception)
            {
                return SQL_REQUEST_FAILED;
            }

            return 0;
        }

        /// <summary>
        /// Copie le contenu d'une table dans une autre table
        /// </summary>
        /// <param name="hTable">Handle de la table source</param>
        /// <param name="hTableTo">Handle de la table cible</param>
        /// <param name="iFilterOption">Option de filtre pour la copie de contenu </param>
        /// <returns></returns>
        public Int32 SQLCopyTableContents(Int32 hTable, Int32 hTableTo, Int32 iFilterOption)
        {
            var currTable = _handles.GetTable(hTable);
            var newTable = _handles.GetTable(hTableTo);

            if (currTable == null || newTable == null)
                return SQL_INVALID_TABLE_HANDLE;

            //On construit le filtre de source de copie
            string cond = "";
            int len = 255;
            switch (iFilterOption)
            {
                case (int)AXDD.eTypes.eNO_FILTER:
                    cond = "";
                    break;
                case (int)AXDD.eTypes.eFILTER:
                    SQLGetFilter(currTable.handle, ref cond, ref len);
                    break;
                case (int)AXDD.eTypes.eINDEX_FILTER:
                    break;
            }
            if (!string.IsNullOrEmpty(cond))
                cond = " WHERE (" + SQLTools.ParseDBFSQL(cond.TrimEnd(), newTable.fieldDefinition) + ")";

            //formatage des champs à lister
            StringBuilder cols = new StringBuilder();
            foreach (var fnew in newTable._FieldDefinition)
            {
                if (fnew.isIdentity)
                    continue;//Exclue les champs de NEWRECNO
                if (fnew.isComputed)
                    continue;

                foreach (var fsrc in currTable._FieldDefinition)
                    if (fnew.fieldName == fsrc.fieldName)
                    {
                        cols.Append((string.IsNullOrEmpty(cols.ToString()) ? "" : ",") + "[" + fsrc.fieldName + "]");
                        break;
                    }
            }

            int count = 0;
            int err = SQLGetRecordCount(currTable.handle, iFilterOption, ref count);
            if (err != 0)
                return err;
            Int32 blockSize = 25000;
            Int32 pos = 1;
            var conn = GetTableConnection(currTable.alias);
            using (var cmdMax = new SqlCommand($"SELECT ISNULL(MAX(WB_RECNO),0) FROM [{(currTable.dbName)}].[{(currTable.schema)}].[{(currTable.sqlName)}]", conn.conn, conn.trans))
                count = Math.Max(count, Convert.ToInt32(cmdMax.ExecuteScalar()));

            do
            {
                string condBloc = $"{(string.IsNullOrEmpty(cond) ? " WHERE" : " AND")} WB_RECNO BETWEEN {pos} AND {pos + blockSize - 1}";


                SQLTools.SqlExecuteNonQuery(
            $"INSERT INTO [{(newTable.dbName)}].[{(newTable.schema)}].[{(newTable.sqlName)}] ({cols.ToString()}) " +
            $"SELECT {cols.ToString()} " +
            $"FROM [{(currTable.dbName)}].[{(currTable.schema)}].[{(currTable.sqlName)}] {cond}{condBloc}" +
            $" ORDER BY WB_RECNO", conn.conn, conn.trans, out var ex);
                if (ex != null)
                    return SQL_REQUEST_FAILED;

                pos = pos + blockSize;

            }
            while (pos <= count);

            return 0;
        }

        /// <summary>
        /// Fonction interne, copie de contenu d'une table dans une autre table avec option sur l'insertion, identique à SQLCopyTableContents, mais sans champ opur recno
        /// old : SQLCopieContenuTable
        /// </summary>
        /// <param name="tableSrc">Table source</param>
        /// <param name="tableTo">Table cible</param>
        /// <param name="iFilterOption">Option de filtre pour la copie de contenu</param>
        /// <returns></returns>
        public Int32 SQLCopyTableContents(SQLTable tableSrc, SQLTable tableTo, Int32 iFilterOption)
        {
            if (tableSrc == null || tableTo == null)
                return SQL_INVALID_TABLE_HANDLE;

            //On construit le filtre de source de copie
            string cond = "";


            //formatage des champs à lister
            StringBuilder cols = new StringBuilder();
            StringBuilder dols = new StringBuilder();
            foreach (var dn in tableTo._FieldDefinition)
            {
                if (dn.isIdentity || dn.isComputed)
                    continue;//Exclue les champs de NEWRECNO

                foreach (var sr in tableSrc._FieldDefinition)
                    if (dn.fieldName == sr.fieldName)
                    {
                        if (dn.fieldLength != sr.fieldLength)

                            cols.Append((string.IsNullOrEmpty(cols.ToString()) ? "" : ",") + $"LEFT([{sr.fieldName}],{Math.Min(dn.fieldLength, sr.fieldLength)})");
                        else
                            cols.Append((string.IsNullOrEmpty(cols.ToString()) ? "" : ",") + "[" + sr.fieldName + "]");

                        dols.Append((string.IsNullOrEmpty(dols.ToString()) ? "" : ",") + "[" + sr.fieldName + "]");
                        break;
                    }
            }


            //Construction de la requete
            string query = "";
            if (tableTo.sqlName == "PARAM")
            {
                query = $"INSERT INTO [{tableTo.dbName}].[{tableTo.schema}].[{tableTo.sqlName}] ({dols.ToString()}) SELECT {cols.ToString()} FROM [{tableSrc.dbName}].[{tableSrc.schema}].[{tableSrc.sqlName}] {cond}";
            }
            else
            {
                query = $"DECLARE @newrecno NUMERIC(8);\r\n                        SELECT @newrecno=cast(current_value as NUMERIC(8)) FROM [{tableTo.dbName}].[sys].[sequences] WHERE name='{tableTo.sqlName}_sequence';\r\n       \t                    IF @newrecno = 1 \r\n\t\t\t                    BEGIN \r\n\t\t\t\t                    SET @newrecno = 0\r\n\t\t\t                    END;\r\n                            ALTER TABLE [{tableTo.dbName}].[{tableTo.schema}].[{tableTo.sqlName}] NOCHECK CONSTRAINT ALL;\r\n\t\t                    INSERT INTO [{tableTo.dbName}].[{tableTo.schema}].[{tableTo.sqlName}] ({dols.ToString()}, WB_RECNO) SELECT {cols.ToString()}, (ROW_NUMBER() OVER (ORDER BY WB_recno) + @newrecno) as WB_RECNO FROM [{tableSrc.dbName}].[{tableSrc.schema}].[{tableSrc.sqlName}] {cond} \r\n\t\t                    ALTER TABLE [{tableTo.dbName}].[{tableTo.schema}].[{tableTo.sqlName}] WITH CHECK CHECK CONSTRAINT ALL;\r\n\t\t                    DECLARE @newseed NUMERIC(8);\r\n\t\t                    SELECT @newseed =  ISNULL(MAX(WB_RECNO),0)+1 FROM [{tableTo.dbName}].[{tableTo.schema}].[{tableTo.sqlName}];\r\n                            DECLARE @req NVARCHAR(1000);    \r\n                            USE [{tableTo.dbName}];\r\n\t\t                    SET @req = ' ALTER SEQUENCE [{tableTo.schema}].[{tableTo.sqlName}_sequence] RESTART WITH '+cast(@newseed as NVARCHAR);\r\n                            EXEC sp_executesql @req;";
            }

            var conn = GetTableConnection(tableSrc.alias);
            SQLTools.SqlExecuteNonQuery(
                query, conn.conn, conn.trans, out var ex);
            if (ex != null)
                return SQL_REQUEST_FAILED;

            return 0;
        }

        /// <summary>
        /// Retournes le type d'un objet par son handle
        ///S'attend au type de retour suivant (1 à 3)=>Table catégories (2)=> Dictionnaire 3=>Query
        /// </summary>
        /// <param name="hObject">Handle de l'objet</param>
        /// <param name="iType">l'objet objet pour compléter la doc ?</param>
        /// <returns></returns>
        public Int32 SQLGetHandleType(Int32 hObject, ref Int32 iType)
        {
            var hdl = _handles.GetHandle(hObject);
            if (hdl == null)
                return SQL_INVALID_HANDLE;

            iType = (Int32)hdl.type;
            return 0;
        }

        /// <summary>
        /// Recherche une expression dans l'index
        /// </summary>
        /// <param name="hTable">Handle de la table</param>
        /// <param name="sExpr">Expression à rechercher</param>
        /// <param name="bForward">renvoie True si la recherche est effectué dans le sens de l'index</param>
        /// <param name="bFound">Renvoie True si l'expression est trouvé</param>
        /// <returns></returns>
        public Int32 SQLLocate(Int32 hTable, string sExpr, Int32 bForward, ref Int32 bFound)
        {
            bFound = 0;
            SQLTable Table = null;
            SQLIndex Index = null;
            Int32 err = GetHandleValue(hTable, ref Table, ref Index);
            if (err != 0)
                return err;
            if (Index == null)
                return SQL_INVALID_INDEX_HANDLE;

            if (Table.fullName.EndsWith("PARAM", StringComparison.InvariantCultureIgnoreCase))
            {
                SeekedParamFlag = false;
                SeekedParam = "";
            }

            SQLQuery query = Index.ActiveQuery;
            bFound = query.Locate(sExpr, bForward != 0, false) ? 1 : 0;
            return 0;
        }

        /// <summary>
        /// Continue à rechercher l'expression donnée en paramètre
        /// </summary>
        /// <param name="hTable">Handle de la table</param>
        /// <param name="bFound">bFound Renvoie True si l'expression est trouvé</param>
        /// <returns></returns>
        public Int32 SQLContinue(Int32 hTable, ref Int32 bFound)
        {
            bFound = 0;
            SQLTable Table = null;
            SQLIndex Index = null;
            Int32 err = GetHandleValue(hTable, ref Table, ref Index);
            if (err != 0)
                return err;
            if (Index == null)
                return SQL_INVALID_INDEX_HANDLE;

            bFound = Index.ActiveQuery.ContinueLocate() ? 1 : 0;
            return 0;
        }

        /// <summary>
        /// Permet de savoir si l'expression a été trouvé
        /// </summary>
        /// <param name="hTable">Handle de la table</param>
        /// <param name="bFound">bFound Renvoie True si l'expression est trouvé</param>
        /// <returns></returns>
        public Int32 SQLIsFound(Int32 hTable, ref Int32 bFound)
        {
            bFound = 0;
            SQLTable Table = null;
            SQLIndex Index = null;
            Int32 err = GetHandleValue(hTable, ref Table, ref Index);
            if (err != 0)
                return err;
            if (Index == null)
                return SQL_INVALID_INDEX_HANDLE;

            bFound = Index.ActiveQuery.found ? 1 : 0;
            return 0;
        }

        /// <summary>
        /// Supprime une table SQL
        /// </summary>
        /// <param name="tableName">Nom de la table</param>
        /// <returns></returns>
        public bool DropTable(String tableName)
        {
            String finalTableName;
            SqlCommand SQLCmd;
            //Tables redéfinie en local et gérée en interne ne doit pas être supprimée.
            if (!Path.GetExtension(tableName).Equals(".DBF", StringComparison.InvariantCultureIgnoreCase) && !tableName.StartsWith("@tmp@") && File.Exists(tableName.Replace("<SQL>", "")))
            {
                try
                {
                    File.Delete(tableName.Replace("<SQL>", ""));
                    return true;
                }
                catch (System.Exception)
                {
                    return false;
                }
            }

            finalTableName = SQLTools.GetCleanTableName(tableName, sqlData);
            var database = mySqlConnection.Database;
            if (SQLTools.IsTempTable(tableName, sqlData))
                finalTableName = SQLTools.GetSqlObjTempName(finalTableName, sqlData);

            if (lockManager.TableIsUse(finalTableName, true))
                return false;

            SQLCmd = new SqlCommand(
            $"DROP TABLE IF EXISTS [{(database)}].dbo.[{(finalTableName)}];" +
            $"DROP SEQUENCE IF EXISTS [{(finalTableName)}_sequence];", systemSqlConnection);
            try
            {
                SQLCmd.ExecuteNonQuery();
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        private bool BackupRestore(String typeCmd, String path)
        {
            bool err = true;
            var database = mySqlConnection.Database;
            string sql = $"ALTER DATABASE [{sqlData.sqlDatabase}] SET SINGLE_USER WITH NO_WAIT \r\n                            " +
                         $"{typeCmd} DATABASE [{sqlData.sqlDatabase}]\r\n                            " +
                         $"{(typeCmd.ToUpper() == "BACKUP" ? "TO" : "FROM")} DISK = @path\r\n                            " +
                         $"ALTER DATABASE [{sqlData.sqlDatabase}] SET MULTI_USER WITH NO_WAIT";
            try
            {
                mySqlConnection.ChangeDatabase("master");
                using var cmd =
                    new SqlCommand(sql, mySqlConnection, mySqlTransaction);
                cmd.Parameters.AddWithValue("@path", (object)path ?? DBNull.Value);
                cmd.ExecuteNonQuery();
            }
            catch (System.Exception)
            {
                err = false;
            }
            finally
            {
                mySqlConnection.ChangeDatabase(database);
            }

            return err;
        }

        /// <summary>
        /// Sauvegarde une base SQL dans un fichier
        /// </summary>
        /// <param name="path">Chemin du fichier de sauvegarde</param>
        /// <returns></returns>
        public bool BackupSQLDatabase(String path)
        {
            return BackupRestore("BACKUP", path);
        }

        /// <summary>
        /// Restore une database SQL dans un fichier
        /// </summary>
        /// <param name="path">Chemin du dossier à restorer</param>
        /// <returns></returns>
        public bool RestoreSQLDatabase(String path)
        {
            return BackupRestore("RESTORE", path);
        }

        /// <summary>
        /// Décryte la table virtuelle SQL
        /// </summary>
        /// <param name="hTable">Handle de la table</param>
        /// <returns></returns>
        public Int32 SQLDecryptTable(Int32 hTable)
        {
            return 0;
        }


        /// <summary>
        /// Active l'encryption
        /// </summary>
        /// <param name="hTable">Handle de la table</param>
        /// <param name="sPassword">Mot de passe</param>
        /// <returns></returns>
        public Int32 SQLEnableEncryption(Int32 hTable, String sPassword)
        {
            return 0;
        }


        /// <summary>
        /// Encrypte la table virtuelle SQL
        /// </summary>
        /// <param name="hTable">Handle de la table</param>
        /// <returns></returns>
        public Int32 SQLEncryptTable(Int32 hTable)
        {
            return 0;
        }


        /// <summary>
        /// Renvoie si la table virtuelle SQL est encryptée
        /// </summary>
        /// <param name="hTable">Handle de la table</param>
        /// <param name="bEncrypted">Renvoie True si la table est encryptée</param>
        /// <returns></returns>
        public Int32 SQLIsTableEncrypted(Int32 hTable, ref Int32 bEncrypted)
        {
            bEncrypted = 0;
            return 0;
        }

        /// <summary>
        /// Ajoute à un dictionnaire une table virtuelle ouverte en SQL
        /// </summary>
        /// <param name="hDictionary">Handle du dictionnaire</param>
        /// <param name="sTableName">nom de la table</param>
        /// <param name="sTablePath">path de la table</param>
        /// <param name="iTableType">type de la table</param>
        /// <param name="iCharType">type de la table</param>
        /// <param name="sIndexFiles">fichiers d'index</param>
        /// <param name="sComment">commentaire</param>
        /// <returns></returns>
        public Int32 SQLDDAddTable(Int32 hDictionary, String sTableName, String sTablePath, Int32 iTableType, Int32 iCharType, String sIndexFiles, String sComment)
        {
            return 0;
        }

        /// <summary>
        /// Ajoute à un dictionnaire une vue virtuelle ouverte en SQL
        /// </summary>
        /// <param name="hDictionary">Handle du dictionnaire</param>
        /// <param name="sName">nom de la table</param>
        /// <param name="sComments">commentaire </param>
        /// <param name="sSQL">requète SQL</param>
        /// <returns></returns>
        public int SQLDDAddView(int hDictionary, string sName, string sComments, string sSQL)
        {
            return 0;
        }

        /// <summary>
        /// Création d'un dictionnaire
        /// </summary>
        /// <param name="sDictionaryPath">chemin du dictionnaire</param>
        /// <param name="iEncrypt">encryption</param>
        /// <param name="sDescription">description</param>
        /// <param name="lDictionary">retourne le handle du dictionnaire</param>
        /// <returns></returns>
        public Int32 SQLDDCreate(String sDictionaryPath, Int32 iEncrypt, String sDescription, ref Int32 lDictionary)
        {
            return 0;
        }

        public Int32 SQLDDCreateUser(Int32 hDictionary, String sGroupName, String sUserName, String sPassword, String sDescription)
        {
            return 0;
        }
    }
}
