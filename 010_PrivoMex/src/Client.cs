using log4net.Repository.Hierarchy;
using Newtonsoft.Json;
using System;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace PrivoMex
{
#if COMVISIBLE
    [
        Guid("07EDC866-1879-4412-A4BD-DE332F0F3DB8"),
        ComVisible(true)
    ]
#else
    [
        Guid("07EDC866-1879-4412-A4BD-DE332F0F3DB8"),
        ComVisible(false)
    ]
#endif
    public class Result : IResult
    {
        private string _id;
        private int _count;
        private Companies _companies;
        private Conversations _conversations;
        private Documents _documents;
        private Document _document;
        private Files _files;
        private Folders _folders;
        private Tasks _tasks;
        private Bank_Accounts _bank_Accounts;
        private Page_Infos _page_Infos;
        private NotificationCount _notificationCount;
        private StatisticsCount _statistics_Count;
        private Flags _flags;
        private bool _isSuccess = false;
        private string _errorMessage;
        private int _errorCode = -1;

        public string Id
        {
            get => _id;
            set => _id = value;
        }

        public int Count
        {
            get => _count;
            set => _count = value;
        }

        public Companies Companies { 
            get => _companies;
            set => _companies = value; 
        }

        public Conversations Conversations { 
            get => _conversations;
            set => _conversations = value; 
        }

        public Documents Documents { 
            get => _documents;
            set => _documents = value; 
        }

        public Document Document { 
            get => _document;
            set => _document = value; 
        }

        public Files Files
        {
            get => _files;
            set => _files = value;
        }

        public Folders Folders { 
            get => _folders;
            set => _folders = value; 
        }

        public Tasks Tasks { 
            get => _tasks;
            set => _tasks = value; 
        }

        public Bank_Accounts Bank_Accounts { 
            get => _bank_Accounts;
            set => _bank_Accounts = value; 
        }

        public Page_Infos Page_Infos
        {
            get => _page_Infos;
            set => _page_Infos = value;
        }

        public NotificationCount Notification_Count
        {
            get => _notificationCount;
            set => _notificationCount = value;
        }

        public StatisticsCount Statistics_Count
        {
            get => _statistics_Count;
            set => _statistics_Count = value;
        }

        public Flags Flags
        {
            get => _flags;
            set => _flags = value;
        }

        public bool IsSuccess
        {
            get
            {
                return _isSuccess;
            }
            set
            {
                _isSuccess = value;
            }
        }

        public string ErrorMessage
        {
            get => _errorMessage;
            set => _errorMessage = value;
        }

        public int ErrorCode
        {
            get => _errorCode;
            set => _errorCode = value;
        }

        internal static Result GetResultFromConnectResponseCOM(ConnectResponseCOM response)
        {
            Result result = new Result();
            if (response.IsSuccess)
            {
                result.IsSuccess = response.IsSuccess;
                switch (response.connectObj)
                {
                    case AuthResponseCOM objAuthCom:
                        result.Id = objAuthCom.access_token;
                        break;
                    case CompanyCOM[] companies:
                        result.Companies = new Companies();
                        foreach (CompanyCOM company in companies)
                        {
                            result.Companies.AddCompany(new CompanyData(company));
                        }
                        result.Count = result.Companies.data.Count();
                        break;
                    case CompanyCOM objCompanyCom:
                        result.Companies = new Companies();
                        result.Companies.AddCompany(new CompanyData(objCompanyCom));
                        result.Count = result.Companies.Count();
                        result.Id = $"{response.GetCompany()?.id}" ?? "";
                        break;
                    case FolderCOM[] APIFolders:
                        result.Folders = new Folders();
                        
                        foreach (FolderCOM fcom in APIFolders)
                        {
                            Folder fi = new Folder();
                            Tools.CopyProperties(fcom, fi);
                            result.Folders.data.Add(fi);
                        }
                        result.Count = result.Folders.data.Count;
                        break;
                    case FolderCOM folderCOM:
                        result.Id = $"{folderCOM.id}";
                        break;
                    case CountersCOM objCountersCOM:
                        result._statistics_Count = new StatisticsCount();
                        Tools.CopyProperties(objCountersCOM, result._statistics_Count);
                        break;
                    case ProfileCOM _:
                        result.Id = $"{response.GetProfile().id}";
                        break;
                    case DocumentCOM[] documentComs:
                        result.Documents = new Documents(null, false);
                        foreach (DocumentCOM Document in documentComs)
                        {
                            result.Documents.AddDocuments(new Document(Document));
                        }
                        result.Count = result.Documents.Count();
                        break;
                    case DocumentCOM documentCom:
                        result.Document = new Document(documentCom);
                        result.Id = $"{documentCom.id}";
                        break;
                    case ConversationElementCOM[] responseData:
                        Conversations? conversations = new Conversations();
                        foreach (ConversationElementCOM conversationElementCOM in responseData)
                        {
                            Conversation conversation = new Conversation();
                            Tools.CopyProperties(conversationElementCOM, conversation);
                            conversations.AddConversation(conversation);
                        }
                        result._conversations = conversations;
                        result.Count = conversations.Count();
                        break;
                    case TaskCOM[] tasks:
                        result.Tasks = new Tasks();
                        foreach (TaskCOM task in tasks)
                        {
                            Task taskDO = new Task();
                            Tools.CopyProperties(task, taskDO);
                            result.Tasks.AddTask(taskDO);
                        }
                        result.Count = result.Tasks.Count();
                        break;
                    case TaskCOM task:
                        result.Tasks = new Tasks();
                        result.Tasks.AddTask(new Task(task));
                        break;
                    case NotificationCount notificationCount:
                        result.Notification_Count = notificationCount;
                        break;
                    case NotificationCountCOM notificationCountCOM:
                        result.Notification_Count = new NotificationCount();
                        Tools.CopyProperties(notificationCountCOM, result.Notification_Count);
                        break;
                    case BankAccountCOM[] bankProprieties:
                        result.Bank_Accounts = new Bank_Accounts();
                        foreach (BankAccountCOM bankProperty in bankProprieties)
                        {
                            result.Bank_Accounts.Add(new Bank_Account(bankProperty));
                        }
                        result.Count = result.Bank_Accounts.Count();
                        break;
                    case BankAccountCOM bankProperty:
                        result.Bank_Accounts = new Bank_Accounts();
                        result.Bank_Accounts.Add(new Bank_Account(bankProperty));
                        break;
                    case VersionCOM objCom:
                        result.Id = objCom.api;
                        break;
                    case FlagCOM[] objCom:
                        result.Flags = new Flags();
                        foreach (FlagCOM fl in objCom)
                        {
                            Flag flag = new Flag();
                            Tools.CopyProperties(fl, flag);
                            result.Flags.AddFlag(flag);
                        }
                        result.Count = result.Flags.Count();
                        break;
                    case TaskCountCOM taskCountCOM:
                        result.Notification_Count = new NotificationCount();
                        result.Notification_Count.tasks_Overdue = taskCountCOM.tasks_Overdue;
                        result.Notification_Count.tasks_Uncompleted = taskCountCOM.tasks_Uncompleted;
                        break;
                    case DecombineInfoCOM[] objComLy:
                        result.Page_Infos = new Page_Infos();
                        foreach (DecombineInfoCOM decombineInfoCOM in objComLy)
                        {
                            result.Page_Infos.Add(new Page_Info() {
                                DocId = $"{decombineInfoCOM.document_id}",
                                PageId = decombineInfoCOM.page_id
                            });
                        }
                        result.Count = result.Page_Infos.Count();
                        break;
                    case PageCOM[] objCom:
                        result.Page_Infos = new Page_Infos();
                        foreach (PageCOM pageCOM in objCom)
                        {
                            result.Page_Infos.Add(new Page_Info()
                            {
                                DocId = $"{pageCOM.document_id}",
                                PageId = $"{pageCOM.id}"
                            });
                        }
                        result.Count = result.Page_Infos.Count();
                        break;
                    case PageCOM objCom:
                        result.Page_Infos = new Page_Infos();
                        result.Page_Infos.Add(new Page_Info() {DocId= $"{response.GetPage().document_id}", PageId = $"{response.GetPage().id}" });
                        result.Id = $"{response.GetPage().id}";
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (response.httpCode)
                {
                    case (int)System.Net.HttpStatusCode.BadRequest:
                        return Tools.SetError(ErrorType.InvalidParameters);
                    case (int)System.Net.HttpStatusCode.Unauthorized:
                        return Tools.SetError(ErrorType.BadLoginPassword);
                    case (int)System.Net.HttpStatusCode.BadGateway:
                        return Tools.SetError(ErrorType.TokenExpired);
                    default:
                        result = new Result();
                        result.ErrorCode = response.httpCode;
                        result.ErrorMessage = response.message;
                        break;
                }
            }
            return result;
        }
    }

#if COMVISIBLE
    [
        Guid("ED78071D-7443-4567-9B93-27B696E55186"),
        ComVisible(true)
    ]
#else
    [
        Guid("ED78071D-7443-4567-9B93-27B696E55186"),
        ComVisible(false)
    ]
#endif
    public class Statistics
    {
    }

#if COMVISIBLE
    [
        Guid("3742EBBE-3FA7-4322-8911-DF41F384719C"),
        ComVisible(true)
    ]
#else
    [
        Guid("3742EBBE-3FA7-4322-8911-DF41F384719C"),
        ComVisible(false)
    ]
#endif
    public class StatisticsCount : IStatisticsCount
    {
        public int unreadDocuments { get; set; }
        public int unreadInvoices { get; set; }
        public int unreadMessages { get; set; }
        public int unfinishedTasks { get; set; }
        public int tasksOverdue { get; set; }
        public int? customerDeskDocuments { get; set; }
        public int? customerDocumentsToApprove { get; set; }
    }
}
