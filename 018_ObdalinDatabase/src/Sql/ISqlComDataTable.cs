/*
 * COM-visible read cursor over a result table. Row movement goes through GotoTop, ReadNext, which
 * returns a bool, and IsEOF. The GetField getters read a column by key, and the ByIdx forms add a
 * row index. GetColumnCount and GetColumnName list the columns by position.
 */
using System;
using System.Runtime.InteropServices;

namespace Obdalin.Database.Sql
{
    [ComVisible(true), Guid("A1E3D6C3-1C8F-4BFA-8F2D-5E3D9F6C8B12")]
    public interface ISqlComDataTable
    {
        int GetRowCount();
        int GetIndex();
        int GetColumnCount();
        string GetColumnName(int index);

        void GotoTop();
        bool ReadNext();
        bool IsEOF();

        string GetFieldString(string key);
        int GetFieldInt(string key);
        decimal GetFieldDecimal(string key);
        /// <summary>
        /// Date fields come back as strings in the format the caller passes in.
        /// </summary>
        string GetFieldDateInString(string key, string format);

        string GetFieldStringByIdx(string key, int index);
        int GetFieldIntByIdx(string key, int index);
        decimal GetFieldDecimalByIdx(string key, int index);
        string GetFieldDateInStringByIdx(string key, string format, int index);
    }
}
