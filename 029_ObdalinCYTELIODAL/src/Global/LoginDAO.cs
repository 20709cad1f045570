/*
 * Stores and loads Login records, and keeps the password column encrypted in the database while
 * the object holds the plain value. Before a save, OnBeforeSaveOrUpdate encrypts EncryptedPassword
 * in place. OnAfterSaveOrUpdateCommit decrypts it again, and GetObject decrypts it whenever a row
 * is loaded. Encryptor.EncryptPassword and Encryptor.DecryptPassword must therefore stay inverse
 * operations.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL.Global
{
	public class LoginDAO : BaseGlobalDAO<Login>
	{
		/// <summary>
		/// Called before the DB insert/update is performed
		/// </summary>
		protected override bool OnBeforeSaveOrUpdate(Login savedObject)
		{
			// The property is overwritten with the encrypted text before the base hook runs. The
			// base hook's return value is passed through unchanged.
			savedObject.EncryptedPassword = Encryptor.EncryptPassword(savedObject.EncryptedPassword);
			return base.OnBeforeSaveOrUpdate(savedObject);
		}

		/// <summary>
		/// Called after the DB insert/update with COMMIT is performed
		/// </summary>
		protected bool OnAfterSaveOrUpdateCommit(Login savedObject)
		{
			savedObject.EncryptedPassword = Encryptor.DecryptPassword(savedObject.EncryptedPassword);  // so that the user receives the password decrypted
			// This method returns false no matter what the decryption yields.
			return false;
		}

		protected override Login GetObject(DataRow row, ResultState state)
		{
			if (row == null)
			{
				return base.GetObject(null, state);
			}
			Login login = new Login();
			login.BeginBinding(state);
			login.Id = DbConverter.ToGuid(row[Login.Names.Id]);
			login.User_Id = DbConverter.ToGuid(row[Login.Names.User_Id]);
			login.Folder_Id = DbConverter.ToGuid(row[Login.Names.Folder_Id]);
			login.ClientSessionGuid = DbConverter.ToGuid(row[Login.Names.ClientSessionGuid]);
			login.UserLogin = DbConverter.ToString(row[Login.Names.UserLogin]);
			// The decryption happens during binding, so every loaded Login carries the plain
			// password in EncryptedPassword. A later save encrypts it again in
			// OnBeforeSaveOrUpdate.
			login.EncryptedPassword = Encryptor.DecryptPassword(DbConverter.ToString(row[Login.Names.EncryptedPassword]));
			// The Action column is first turned into text with Convert.ToString, and that text is
			// then parsed into a LoginAction by DbConverter.ToEnum.
			login.Action = DbConverter.ToEnum<LoginAction>(Convert.ToString(row[Login.Names.Action]));
			login.LoginDateTime = DbConverter.ToDateTimeNullable(row[Login.Names.LoginDateTime]);
			login.LogoutDateTime = DbConverter.ToDateTimeNullable(row[Login.Names.LogoutDateTime]);
			login.Comment = DbConverter.ToString(row[Login.Names.Comment]);
			login.CheckSum = DbConverter.ToString(row[Login.Names.CheckSum]);
            login.ClientInfo = DbConverter.ToString(row[Login.Names.ClientInfo]);
            login.EndBinding();
			return login;
		}
	}
}
