/*
 * Administrative extension of the service contract, so an implementing object offers every
 * IObdaLinDepService member as well. It adds calls that create and move licenses, attach modules
 * and products to them, manage users, customers and contacts, read cartridge types, and handle
 * slave licenses and registration requests. Like the base contract, almost every member takes a
 * tokenSession first and returns a Result; the three registration members at the end take no
 * tokenSession.
 */
using System;
using System.Runtime.InteropServices;
using Obdalin.DataExchange.DepWebService;

namespace Obdalin.DataExchange
{
    [Guid("43A8B869-4D2C-4C13-9607-375FF2ED8CE0")]
    [ComVisible(true)]
    public interface IObdaLinDepAdmin : IObdaLinDepService
    {
        //  License
        Result CreateLicense(string tokenSession, string licenseCode, string licenseName, string licenseTypeId);
        /// <summary>
        /// License identity varies by member: licenseKey here, licenseCode in UpdateLicenseSerial
        /// and the ByCode calls, licenseId or idLicense in ModuleAddLicense and the user creation
        /// calls.
        /// </summary>
        Result MoveLicense(string tokenSession, string licenseKey, string customerNameNew);
        /// <summary>
        /// newLicenseType is an int, while CreateLicense takes its licenseTypeId as a string.
        /// </summary>
        Result UpdateLicenseSerial(string tokenSession, string oldLicenseCode, string newLicenseCode, int newLicenseType);
        //  Module
        Result ModuleAddLicense(string tokenSession, string idLicense, string moduleCode, string settings, bool enable = false);
        /// <summary>
        /// Same arguments as ModuleAddLicense except that the license is named by code instead of
        /// id; both default enable to false.
        /// </summary>
        Result ModuleAddLicenseByCode(string tokenSession, string licenseCode, string moduleCode, string settings, bool enable = false);
        /// <summary>
        /// Unlike the two add calls, bEnabled and forceCreate have no defaults and must be passed.
        /// </summary>
        Result ModuleEnableLicenseByCode(string tokenSession, string licenseCode, string moduleCode, bool bEnabled, bool forceCreate);
        //  User
        Result DisableAllUsers(string tokenSession, string licenseCode);
        Result DisableLicense(string tokenSession, string licenseCode, bool disable);
        /// <summary>
        /// Admin and customer user creation take identical arguments and differ only by member
        /// name.
        /// </summary>
        Result CreateUserAdmin(string tokenSession, string licenseId, string userLogin, string userPassword, string userEmail);
        Result CreateUserCustomer(string tokenSession, string licenseId, string userLogin, string userPassword, string userEmail);
        Result CreateCustomer(string tokenSession, string customerName);

        //  Contact
        Result UpdateContactFromCustomerName(string tokenSession, string customerName, string firstName, string lastName, string companyName, string phone, string email, string vatNumber, string address, string zip, string country, string city);
        /// <summary>
        /// The three UpdateContactFrom members share one parameter list, each starting with
        /// customerName; the contact fields follow the same order as the IContactInfo properties.
        /// </summary>
        Result UpdateContactFromUserId(string tokenSession, string customerName, string firstName, string lastName, string companyName, string phone, string email, string vatNumber, string address, string zip, string country, string city);
        Result UpdateContactFromLicenseId(string tokenSession, string customerName, string firstName, string lastName, string companyName, string phone, string email, string vatNumber, string address, string zip, string country, string city);
        Result GetContactFromCustomerName(string tokenSession, string customerName);

        //  Cartridge
        Result CreateCartridge(string tokenSession, string licenseCode, string cartridgeKey);
        /// <summary>
        /// A count getter and an index getter together let a COM caller walk cartridge types one at
        /// a time without receiving a collection type.
        /// </summary>
        Result GetCartridgeTypeCount(string tokenSession, string licenseCode);
        Result GetCartridgeType(string tokenSession, string licenseCode, int indexCartridgeType);

        //  Module type
        Result CreateModuleType(string tokenSession, string reference, string code, string name, string namefr, string namenl, int productType, bool is_quantity = false, bool isEnt = true, bool isBus = true, bool isFid = true, double pricePurchase = 0.0, double priceRenting = 0.0);

        Result CreateLicenseInfo(string tokenSession, string dealerName, string licenseCode, int licenseType, int categoryType, bool isNpo);

        /// <summary>
        /// date is passed as a string and price defaults to 0.0; ModuleVMRemoveLicense takes the
        /// same license code and reference, while ModuleVMCleanLicense takes a product type number
        /// instead of a reference.
        /// </summary>
        Result ModuleVMAddLicense(string tokenSession, string licenseCode, string reference, string date, int quantity, double price = 0.0);
        Result ModuleVMRemoveLicense(string tokenSession, string licenseCode, string reference);
        Result ModuleVMCleanLicense(string tokenSession, string licenseCode, int product);

        /// <summary>
        /// The ProductAddLicense family shares a nine-argument head: token, license code, product
        /// and invoicing types, version, begin and end dates as strings, post count and install
        /// code. The All form appends one object for each of five module areas, and each
        /// single-area form appends one VM object instead.
        /// </summary>
        Result ProductAddLicense(string tokenSession, string licenseCode, int productType, int invoicingType, string versionNumber,
            string dateBegin, string dateEnd, int postCount, string installCode);
        Result ProductAddLicenseAll(string tokenSession, string licenseCode, int productType, int invoicingType, string versionNumber,
            string dateBegin, string dateEnd, int postCount, string installCode, Accounting accounting,
            Logistics logistics, Advantage advantage, BalanceAnalysis balanceAnalysis, Basic basic);
        Result ProductAddLicenseAccounting(string tokenSession, string licenseCode, int productType, int invoicingType, string versionNumber,
            string dateBegin, string dateEnd, int postCount, string installCode, AccountingVM Accounting);
        Result ProductAddLicenseLogistics(string tokenSession, string licenseCode, int productType, int invoicingType, string versionNumber,
            string dateBegin, string dateEnd, int postCount, string installCode, LogisticsVM logistics);
        Result ProductAddLicenseAdvantage(string tokenSession, string licenseCode, int productType, int invoicingType, string versionNumber,
            string dateBegin, string dateEnd, int postCount, string installCode, AdvantageVM advantage);
        Result ProductAddLicenseBalanceAnalysis(string tokenSession, string licenseCode, int productType, int invoicingType, string versionNumber,
            string dateBegin, string dateEnd, int postCount, string installCode, BalanceAnalysisVM balanceAnalysis);
        Result ProductAddLicenseBasic(string tokenSession, string licenseCode, int productType, int invoicingType, string versionNumber,
            string dateBegin, string dateEnd, int postCount, string installCode, BasicVM basic);

        /// <summary>
        /// DeleteSlavesLicense takes only license code and product type, with no folder name or
        /// install codes.
        /// </summary>
        Result CreateSlaveLicense(string tokenSession, string licenseCode, int productType, string folderName, string installCod, string installCodeTmp, string dateTmpe);
        Result DeleteSlavesLicense(string tokenSession, string licenseCode, int productType);

        /// <summary>
        /// Neither RegistrationResquest nor GetInstallCode takes a session token; both answer with
        /// a status, message and code. GetRequest takes an accessToken in place of tokenSession and
        /// returns a plain Result.
        /// </summary>
        RegistrationRequestResult RegistrationResquest(string licenceCode, string machineCode, string version, string computerName, string userName, string comment);
        Result GetRequest(string accessToken, string license_id);
        RegistrationRequestResult GetInstallCode(string licenceCode, string version);
    }

}
