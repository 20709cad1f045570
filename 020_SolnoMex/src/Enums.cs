/*
 * Integer codes returned across COM by the initialization, login, dossier and book-year calls,
 * plus language, file type, write mode and module-right enumerations. Every member has an explicit
 * value, so the number a client compares against stays fixed even where declaration order differs
 * from numeric order.
 */
using System.Runtime.InteropServices;

namespace SolnoMex
{
	[Guid("c7954a41-a0c5-42e8-a48c-ba51d96fc3df")]
	[ComVisible(true)]
	public enum BookYearReturnValue : int
	{
		Succeeded = 0,
		NoShortName = 1,
		NoBookYearInParam = 2,
		NoBookYear = 3,
		CantOpenBookYear = 4,
	}

	[Guid("be2c1598-579e-4c3a-b7f2-8ee2ec946f2d")]
	[ComVisible(true)]
	public enum DossierReturnValue : int
	{
		Succeeded = 0,
		/// <summary>
		/// The list is out of numeric order (LicensingIsNotCorrect, listed last, is 7), so keep
		/// each explicit value when adding or moving members.
		/// </summary>
		LoginMustBeDone = 3,
		DossierNameIsMissing = 1,
		InitializationMissing = 2,
		UserPasswordFailed = 4,
		DossierNotAccessible = 5,
		PathNotAvailable = 6,
		DemoVersion = 8,
		CannotAccessToFolder = 9,
		LicensingIsNotCorrect = 7,
	}

	/// <summary>
	/// FileType, Mode and RightModules carry no Guid or ComVisible attribute, unlike the
	/// return-code enums.
	/// </summary>
	public enum FileType : int
	{
		ExcelFile = 0,
		DbfFile = 1,
		TxtFile = 2,
		XmlFile = 3,
	}

	[Guid("cfe94ce0-8dc7-412c-8e71-831bcc1c3cf8")]
	[ComVisible(true)]
	public enum InitializationReturnValue : int
	{
		Succeeded = 0,
		/// <summary>
		/// Success is 0 in every return-code enum here, so a client can test for zero before
		/// looking at the failure code.
		/// </summary>
		IniNotFound = 3,
		UsersFileNotFound = 1,
		UsersFileLocalFounded = 4,
		Failed = 2,
	}

	[Guid("e6712f8a-83ab-4923-9f29-d81868d55872")]
	[ComVisible(true)]
	public enum LanguageDll : int
	{
		FRANCAIS = 0,
		NEEDERLANS = 1,
		ENGLISH = 2,
		GERMAN = 3,
	}

	[Guid("9436d9df-c875-493e-b5f3-797fb3c78c7b")]
	[ComVisible(true)]
	public enum LoginReturnValue : int
	{
		Succeeded = 0,
		NotInitialized = 1,
		CannotOpenUsersFile = 2,
		CannotFoundSerial = 3,
	}

	public enum Mode : int
	{
		Overwrite = 0,
		Append = 1,
	}

	public enum RightModules : int
	{
		/// <summary>
		/// Contiguous values from 0 to 46.
		/// </summary>
		RM_DbkEncode = 0,
		RM_Print = 1,
		RM_Reminders = 2,
		RM_Paiements = 3,
		RM_Param = 4,
		RM_Reindex = 5,
		RM_Restore = 6,
		RM_UsersFile = 7,
		RM_Closing = 8,
		RM_UpGrade = 9,
		RM_TestCpt = 10,
		RM_ImpExp = 11,
		RM_BackUp = 12,
		RM_Document = 13,
		RM_MailBox = 14,
		RM_Encrypt = 15,
		RM_FAC_Design = 16,
		RM_FAC_Article = 17,
		RM_FAC_Encodage = 18,
		RM_FAC_Consultation = 19,
		RM_FAC_Facturation = 20,
		RM_ANA_Analytic = 21,
		RM_ANA_Compte = 22,
		RM_ANA_OD = 23,
		RM_ANA_Util = 24,
		RM_Windows = 25,
		RM_DbkCode = 26,
		RM_CptTitre = 27,
		RM_Cat_Gen = 28,
		RM_Cat_Cli = 29,
		RM_Cat_Fou = 30,
		RM_Cat_Art = 31,
		RM_Cpt_Confidentiel = 32,
		RM_Opendossier = 33,
		RM_Modify_Toolbar = 34,
		RM_Modify_Option = 35,
		RM_Param_DefaultPath = 36,
		RM_OPTION_SCANMOD = 37,
		RM_ReadOnly = 38,
		RM_ApprobFac = 39,
		RM_ANA_AccessToBlocking = 40,
		RM_Transfert = 41,
		RM_Enc_Achats = 42,
		RM_Enc_Ventes = 43,
		RM_Enc_Financiers = 44,
		RM_Enc_OpDiverses = 45,
		RM_Dbk_Confidentiel = 46,
	}
}
