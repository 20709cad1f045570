/*
 * COM-visible cursor over tabular results. Rows are walked with GotoTop, ReadNext and IsEOF, and
 * fields are read by column name as string, int, decimal or formatted date text, either at the
 * current position or at an explicit row index.
 */
using System.Runtime.InteropServices;

namespace Obdalin.Database.Sql;

[ComVisible(true)]
[Guid("A1E3D6C3-1C8F-4BFA-8F2D-5E3D9F6C8B12")]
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
	string GetFieldDateInString(string key, string format);
	string GetFieldStringByIdx(string key, int index);
	int GetFieldIntByIdx(string key, int index);
	decimal GetFieldDecimalByIdx(string key, int index);
	string GetFieldDateInStringByIdx(string key, string format, int index);
}
