/*
 * Wraps the SDK's data-access objects, all taken from the shared _DepFactory, in protected
 * helpers. Most of them follow one shape: check the REST connection, call the DAO, and on a null
 * or id-less answer copy the DAO's Error into the caller's result through SetError, with an
 * InternalErrorType chosen per entity. Single-object helpers return null or false on failure. List
 * helpers return an empty list and page through ListAllPages, which hands each DAO a page number
 * and size through a lambda. After a null or false return, the caller has to read result to learn
 * what went wrong.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObdaLin.DEP.SDK.DotNet.Client.DAO;
using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;
using Approval = ObdaLin.DEP.SDK.DotNet.Client.OM.Approval;
using Peppol = ObdaLin.DEP.SDK.DotNet.Client.OM.Peppol;

namespace Obdalin.DataExchange
{
    /// <summary>
    /// REST helpers over the 019 DAOs used by DepService and DepAdmin: each refreshes the session first
    /// (TestRestConnection) and puts the DAO error into result when the call fails, like the helpers of
    /// ObdalinDataExchange.cs.
    /// </summary>
    public partial class DepService
    {
        /// <summary>
        /// Pages of 40 from index 1 until a null or short page, or the single record at onlyIndex.
        /// </summary>
        private static List<T> ListAllPages<T>(int? onlyIndex, Func<int, int, List<T>> page)
        {
            // Records are appended in page order as they arrive, with no deduplication.
            List<T> items = new List<T>();
            // With onlyIndex the DAO is asked for one item at that index; otherwise paging starts
            // at 1 with 40 items per page.
            int index = onlyIndex.HasValue ? onlyIndex.Value : 1;
            int step = onlyIndex.HasValue ? 1 : 40;
            while (true)
            {
                // index counts pages, not records: with 90 records the calls are (1,40) giving 40,
                // (2,40) giving 40 and (3,40) giving 10, and the short third page stops the loop
                // with 90 items collected.
                List<T> list_ = page(index, step);
                // A null page ends the loop and keeps what was gathered so far; a failed request
                // therefore yields a shorter list and leaves result untouched, since nothing here
                // calls SetError.
                if (list_ == null) break;
                items.AddRange(list_);
                // When the total is an exact multiple of 40, one more call is needed, and the loop
                // stops on that empty or null page; 80 records cost three calls.
                if (list_.Count < step) break;
                // In single-index mode step is 1, so any page with at least one item passes the
                // previous check; this line stops the loop after that one call.
                if (onlyIndex.HasValue) break;
                index++;
            }
            return items;
        }

        protected Profile GetProfileRest(ref Result result)
        {
            // A failed connection check returns before any DAO call, and result keeps whatever
            // TestRestConnection put there.
            if (TestRestConnection(ref result) == false) return null;
            Profile profile_ = _DepFactory.Get<ProfileDAO>().Get();
            // A profile counts as found only when it carries a user; a profile without one is
            // reported as NoUser.
            if (profile_ == null || profile_.user == null)
            {
                result = SetError(_DepFactory.Get<ProfileDAO>().Error, InternalErrorType.NoUser);
                return null;
            }
            return profile_;
        }

        protected User GetUserRest(ref Result result, string userId, string licenseId = "", string username = "")
        {
            if (TestRestConnection(ref result) == false) return null;
            // A non-blank userId takes precedence; licenseId and username are used only when
            // userId is blank, and both default to empty.
            User user_ = !string.IsNullOrWhiteSpace(userId) ? _DepFactory.Get<UserDAO>().Get(userId) : _DepFactory.Get<UserDAO>().Get(licenseId, username);
            // An object with a blank id is treated the same as null, so callers can rely on a
            // non-null return having an id.
            if (user_ == null || string.IsNullOrWhiteSpace(user_.id))
            {
                result = SetError(_DepFactory.Get<UserDAO>().Error, InternalErrorType.NoUser);
                return null;
            }
            return user_;
        }

        protected List<User> ListUserRest(ref Result result, string licenseId, string folderId, int? onlyIndex = null, string q = "", string sort = "",
                                            string group_id = "", bool? is_notified = null)
        {
            // An empty list rather than null is returned on connection failure, so callers can
            // enumerate without a null check.
            if (TestRestConnection(ref result) == false) return new List<User>();
            // The lambda captures q, sort, group_id and is_notified, so they are sent unchanged
            // with every page and only index and step vary between calls.
            return ListAllPages(onlyIndex, (index, step) => _DepFactory.Get<UserDAO>().List(licenseId, folderId, index, step, q, sort, group_id, is_notified));
        }

        protected User CreateUserRest(ref Result result, User user)
        {
            if (TestRestConnection(ref result) == false) return null;
            User user_ = _DepFactory.Get<UserDAO>().Create(user);
            if (user_ == null || string.IsNullOrWhiteSpace(user_.id))
            {
                result = SetError(_DepFactory.Get<UserDAO>().Error, InternalErrorType.NoUser);
                return null;
            }
            return user_;
        }

        protected bool UpdateUserRest(ref Result result, string userId, string key, object value)
        {
            if (TestRestConnection(ref result) == false) return false;
            // JTools.ToJObject turns the single key/value pair into the JSON object sent as the
            // update body.
            if (_DepFactory.Get<UserDAO>().Update(userId, JTools.ToJObject(key, value)) == false)
            {
                result = SetError(_DepFactory.Get<UserDAO>().Error, InternalErrorType.NoUser);
                return false;
            }
            return true;
        }

        protected bool AddUserFolderRest(ref Result result, User user, Folder folder, bool is_notified = true)
        {
            if (TestRestConnection(ref result) == false) return false;
            // is_notified defaults to true and is passed to the DAO as given; failures are
            // recorded with InternalErrorType.None, unlike the user lookups, which use NoUser.
            if (_DepFactory.Get<UserDAO>().Add(user, folder, is_notified) == false)
            {
                result = SetError(_DepFactory.Get<UserDAO>().Error, InternalErrorType.None);
                return false;
            }
            return true;
        }

        protected bool RemoveUserFolderRest(ref Result result, User user, Folder folder)
        {
            if (TestRestConnection(ref result) == false) return false;
            if (_DepFactory.Get<UserDAO>().Remove(user, folder) == false)
            {
                result = SetError(_DepFactory.Get<UserDAO>().Error, InternalErrorType.None);
                return false;
            }
            return true;
        }

        protected List<Role> ListRoleRest(ref Result result, string licenseId, string userId, string applicationId, int? onlyIndex = null, string q = "", string sort = "",
                                            string group_id = "", bool user_include_groups_role = false, bool license_allow_empty = false)
        {
            if (TestRestConnection(ref result) == false) return new List<Role>();
            // user_include_groups_role and license_allow_empty default to false and are forwarded
            // to each page request unchanged.
            return ListAllPages(onlyIndex, (index, step) => _DepFactory.Get<RoleDAO>().List(licenseId, userId, applicationId, index, step, q, sort, group_id, user_include_groups_role, license_allow_empty));
        }

        protected Contact GetContactRest(ref Result result, string contactId)
        {
            if (TestRestConnection(ref result) == false) return null;
            // A blank contactId skips the DAO call and goes straight to the NoContact error path.
            Contact contact_ = string.IsNullOrWhiteSpace(contactId) ? null : _DepFactory.Get<ContactDAO>().Get(contactId);
            if (contact_ == null || string.IsNullOrWhiteSpace(contact_.id))
            {
                result = SetError(_DepFactory.Get<ContactDAO>().Error, InternalErrorType.NoContact);
                return null;
            }
            return contact_;
        }

        /// <summary>
        /// The SDK's ContactDAO has no Create, so the contact is posted through the factory's connection.
        /// </summary>
        protected Contact CreateContactRest(ref Result result, Contact contact)
        {
            if (TestRestConnection(ref result) == false) return null;
            // The contacts path is appended directly onto Auth.host with no separator added, and
            // the contact object is the request body.
            ObdaLin.DEP.SDK.DotNet.Client.OM.Result r = _DepFactory.Connection.Query("POST", new Url(_DepFactory.Connection.Auth.host + "contacts").ToUri(), contact);
            // Both 201 Created and 200 OK count as success; any other status yields null and falls
            // into the error branch, where r.Error() supplies the message instead of a DAO Error
            // property.
            Contact contact_ = (r.status == System.Net.HttpStatusCode.Created || r.status == System.Net.HttpStatusCode.OK) ? r.Value<Contact>() : null;
            if (contact_ == null || string.IsNullOrWhiteSpace(contact_.id))
            {
                result = SetError(r.Error(), InternalErrorType.NoContact);
                return null;
            }
            return contact_;
        }

        protected bool UpdateContactRest(ref Result result, Contact contact)
        {
            if (TestRestConnection(ref result) == false) return false;
            // The whole contact is converted to a JObject and sent under contact.id, so contact
            // must not be null and must already carry its id.
            if (_DepFactory.Get<ContactDAO>().Update(contact.id, JTools.ToJObject(contact)) == false)
            {
                result = SetError(_DepFactory.Get<ContactDAO>().Error, InternalErrorType.NoContact);
                return false;
            }
            return true;
        }

        protected Journal GetJournalRest(ref Result result, string journalId, string folderId, string name)
        {
            if (TestRestConnection(ref result) == false) return null;
            // The lookup uses journalId when it is set, otherwise folderId plus name.
            Journal journal_ = !string.IsNullOrWhiteSpace(journalId) ? _DepFactory.Get<JournalDAO>().Get(journalId) : _DepFactory.Get<JournalDAO>().Get(folderId, name);
            if (journal_ == null || string.IsNullOrWhiteSpace(journal_.id))
            {
                result = SetError(_DepFactory.Get<JournalDAO>().Error, InternalErrorType.NoJournal);
                return null;
            }
            return journal_;
        }

        protected List<Journal> ListJournalRest(ref Result result, string folderId, int? onlyIndex = null, string q = "", string sort = "")
        {
            if (TestRestConnection(ref result) == false) return new List<Journal>();
            return ListAllPages(onlyIndex, (index, step) => _DepFactory.Get<JournalDAO>().List(folderId, index, step, q, sort));
        }

        protected Journal CreateJournalRest(ref Result result, Journal journal)
        {
            if (TestRestConnection(ref result) == false) return null;
            Journal journal_ = _DepFactory.Get<JournalDAO>().Create(journal);
            if (journal_ == null || string.IsNullOrWhiteSpace(journal_.id))
            {
                result = SetError(_DepFactory.Get<JournalDAO>().Error, InternalErrorType.NoJournal);
                return null;
            }
            return journal_;
        }

        /// <summary>
        /// By id, else by licence/folder and code; a right key is looked up as the module code.
        /// </summary>
        protected Module GetModuleRest(ref Result result, string moduleId = "", string licenseId = "", string folderId = "", string code = "", string right = "")
        {
            if (TestRestConnection(ref result) == false) return null;
            ModuleDAO dao = _DepFactory.Get<ModuleDAO>();
            // A non-blank right replaces code as the lookup key: with code "A" and right "B" the
            // module is fetched by "B", and moduleId, when set, overrides both.
            Module module_ = !string.IsNullOrWhiteSpace(moduleId) ? dao.Get(moduleId) : dao.Get(licenseId, folderId, string.IsNullOrWhiteSpace(right) ? code : right);
            if (module_ == null || string.IsNullOrWhiteSpace(module_.id))
            {
                result = SetError(dao.Error, InternalErrorType.NoModule);
                return null;
            }
            return module_;
        }

        protected Module CreateModuleRest(ref Result result, Module module)
        {
            if (TestRestConnection(ref result) == false) return null;
            Module module_ = _DepFactory.Get<ModuleDAO>().Create(module);
            if (module_ == null || string.IsNullOrWhiteSpace(module_.id))
            {
                result = SetError(_DepFactory.Get<ModuleDAO>().Error, InternalErrorType.NoModule);
                return null;
            }
            return module_;
        }

        protected bool UpdateModuleRest(ref Result result, string moduleId, string key, object value)
        {
            if (TestRestConnection(ref result) == false) return false;
            if (_DepFactory.Get<ModuleDAO>().Update(moduleId, JTools.ToJObject(key, value)) == false)
            {
                result = SetError(_DepFactory.Get<ModuleDAO>().Error, InternalErrorType.NoModule);
                return false;
            }
            return true;
        }

        protected ModuleType GetModuleTypeRest(ref Result result, string typeId = "", string code = "")
        {
            if (TestRestConnection(ref result) == false) return null;
            ModuleTypeDAO dao = _DepFactory.Get<ModuleTypeDAO>();
            // The lookup uses typeId when it is set, otherwise the code.
            ModuleType type_ = !string.IsNullOrWhiteSpace(typeId) ? dao.Get(typeId) : dao.GetByCode(code);
            if (type_ == null || string.IsNullOrWhiteSpace(type_.id))
            {
                result = SetError(dao.Error, InternalErrorType.NoModuleType);
                return null;
            }
            return type_;
        }

        protected ResultByte GetOriginalRest(ref Result result, string fileId, string folderId)
        {
            if (TestRestConnection(ref result) == false) return null;
            ResultByte original_ = _DepFactory.Get<OriginalDAO>().Download(fileId, folderId);
            // Unlike the entity getters, only a null result counts as failure here; no id is
            // checked.
            if (original_ == null)
            {
                result = SetError(_DepFactory.Get<OriginalDAO>().Error, InternalErrorType.ErrorGettingOriginalInfo);
                return null;
            }
            return original_;
        }

        protected CartridgeType GetCartridgeTypeRest(ref Result result, string typeId)
        {
            if (TestRestConnection(ref result) == false) return null;
            CartridgeType type_ = _DepFactory.Get<CartridgeTypeDAO>().Get(typeId);
            if (type_ == null || string.IsNullOrWhiteSpace(type_.id))
            {
                result = SetError(_DepFactory.Get<CartridgeTypeDAO>().Error, InternalErrorType.NoCartridgeType);
                return null;
            }
            return type_;
        }

        /// <summary>
        /// Cartridges of the licence parent; valid keeps only valid ones, is_used false keeps those with units left.
        /// </summary>
        protected List<Cartridge> ListCartridgeRest(ref Result result, string parent, int? onlyIndex = null, int type = 0, bool valid = false,
                                            bool? is_used = null, bool? is_ready = null)
        {
            if (TestRestConnection(ref result) == false) return new List<Cartridge>();
            // The DAO gets empty q and sort and null for three of its filters, so only type, valid
            // and is_ready narrow the server-side query.
            List<Cartridge> cartridges = ListAllPages(onlyIndex, (index, step) => _DepFactory.Get<CartridgeDAO>().List(parent, index, step, "", "", type, valid, null, null, null, is_ready));
            // The is_used filter runs client-side after all pages are gathered. A cartridge counts
            // as used when used >= capacity: with capacity 100, used 100 counts as used and used
            // 40 does not, so is_used false keeps the second. In single-index mode this can leave
            // an empty list.
            if (is_used.HasValue) cartridges = cartridges.Where(c => (c.used >= c.capacity) == is_used.Value).ToList();
            return cartridges;
        }

        protected List<CartridgeType> ListCartridgeTypeRest(ref Result result, string licenseId, int? onlyIndex = null, string q = "", string sort = "", bool is_show_demo = false)
        {
            if (TestRestConnection(ref result) == false) return new List<CartridgeType>();
            // is_show_demo defaults to false and is forwarded with each page.
            return ListAllPages(onlyIndex, (index, step) => _DepFactory.Get<CartridgeTypeDAO>().List(licenseId, index, step, q, sort, is_show_demo));
        }

        protected Cartridge CreateCartridgeRest(ref Result result, Cartridge cartridge)
        {
            if (TestRestConnection(ref result) == false) return null;
            Cartridge cartridge_ = _DepFactory.Get<CartridgeDAO>().Create(cartridge);
            if (cartridge_ == null || string.IsNullOrWhiteSpace(cartridge_.id))
            {
                // A failed cartridge creation is reported as NoCartridgeType, the same type the
                // cartridge-type lookups use.
                result = SetError(_DepFactory.Get<CartridgeDAO>().Error, InternalErrorType.NoCartridgeType);
                return null;
            }
            return cartridge_;
        }

        protected Dealer GetDealerRest(ref Result result, string dealerId, string partnerId = "", string name = "")
        {
            if (TestRestConnection(ref result) == false) return null;
            // The lookup uses dealerId when it is set, otherwise partnerId and name; failures,
            // here and in CreateDealerRest, are reported as NoCustomer.
            Dealer dealer_ = !string.IsNullOrWhiteSpace(dealerId) ? _DepFactory.Get<DealerDAO>().Get(dealerId) : _DepFactory.Get<DealerDAO>().Get(partnerId, name);
            if (dealer_ == null || string.IsNullOrWhiteSpace(dealer_.id))
            {
                result = SetError(_DepFactory.Get<DealerDAO>().Error, InternalErrorType.NoCustomer);
                return null;
            }
            return dealer_;
        }

        protected Dealer CreateDealerRest(ref Result result, Dealer dealer)
        {
            if (TestRestConnection(ref result) == false) return null;
            Dealer dealer_ = _DepFactory.Get<DealerDAO>().Create(dealer);
            if (dealer_ == null || string.IsNullOrWhiteSpace(dealer_.id))
            {
                result = SetError(_DepFactory.Get<DealerDAO>().Error, InternalErrorType.NoCustomer);
                return null;
            }
            return dealer_;
        }

        protected List<Approval.Document> ListDocumentApprovalRest(ref Result result, string batchId, int? onlyIndex)
        {
            if (TestRestConnection(ref result) == false) return new List<Approval.Document>();
            // onlyIndex has no default here, so callers must pass null explicitly to get every
            // page.
            return ListAllPages(onlyIndex, (index, step) => _DepFactory.Get<ObdaLin.DEP.SDK.DotNet.Client.DAO.Approval.DocumentDAO>().List(batchId, index, step));
        }

        /// <summary>
        /// PEPPOL (CodaBox) send history of a folder.
        /// </summary>
        public List<Peppol.HistoryFile> GetPeppolHistoryRest(ref Result result, string folderId, int? onlyIndex = null, bool getStatus = false)
        {
            // Unlike the other helpers this one is public; getStatus is forwarded with every page
            // request.
            if (TestRestConnection(ref result) == false) return new List<Peppol.HistoryFile>();
            return ListAllPages(onlyIndex, (index, step) => _DepFactory.Get<ObdaLin.DEP.SDK.DotNet.Client.DAO.Peppol.HistoryDAO>().List(folderId, index, step, getStatus));
        }
    }
}
