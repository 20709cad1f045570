// Example host of PrivoMex: creates the COM class as the host does (here with new), logs in, selects a
// company, uploads a file into a folder, lists, reads and updates documents, tasks, conversations,
// notifications and version. Start the Connect stand-in first (stubs/ConnectServer), then:
//   mono PrivoMex.Example.exe [baseUrl] [user] [password]      (baseUrl e.g. http://127.0.0.1:5080/api/v1)
using System;
using System.IO;
using System.Text;

namespace PrivoMex.Example
{
    class Program
    {
        static int Main(string[] args)
        {
            // The object is used through the IPrivoMex interface, and the Application value is
            // passed as its int.
            IPrivoMex px = new PrivoMex();
            px.SetApplication((int)Application.ObdaLinClassic);
            px.SetClientId("client");
            px.SetClientSecret("secret");
            px.Globals.SetBaseUrl(args.Length > 0 ? args[0] : "http://127.0.0.1:5080/api/v1");

            Result login = px.Login(args.Length > 1 ? args[1] : "user", args.Length > 2 ? args[2] : "password");
            Console.WriteLine("login: " + login.IsSuccess + " " + login.ErrorMessage);
            // Every later call relies on the login, so a failed login ends the program with exit
            // code 1.
            if (!login.IsSuccess) return 1;
            Result company = px.GetCompanyId("Company One");
            Console.WriteLine("company id: " + company.Id);
            // The Id returned by the name lookup is what ConnectToCompany receives.
            Console.WriteLine("connect to company: " + px.ConnectToCompany(company.Id).IsSuccess);
            Console.WriteLine("user id: " + px.GetUserId().Id + ", api version " + px.GetConnectVersion().Id);

            string file = Path.Combine(Path.GetTempPath(), "privomex-example.pdf");
            // The file is a few lines of text that start with a PDF header, written to the temp
            // folder. Both uploads send it.
            File.WriteAllText(file, "%PDF-1.4\n1 0 obj<</Type /Page>>endobj\n%%EOF\n");
            // The target folder is a backslash-separated path. The returned Id is reused below for
            // notes, a task and a conversation.
            Result upload = px.UploadDocumentFile(file, "example.pdf", "from the example", @"Example\Inbox", new[] { "example" });
            Console.WriteLine("upload (older form): " + upload.IsSuccess + " document " + upload.Id + " " + upload.ErrorMessage);

            QueryStringCOM query = new QueryStringCOM();
            // The query string alternates [#name#] tokens and quoted values, separated by commas.
            // The amount is given as the text "12100", and file_path points at the same temp file.
            query.LoadQueryString("[#name#],\"Invoice 1\",[#status#],\"0\",[#type#],\"0\",[#amount#],\"12100\",[#vat_numbers#],\"BE0000000097\",[#iban#],\"BE71096123456769\",[#bic#],\"GKCCBEBB\",[#file_path#],\"" + file + "\"");
            ConnectResponseCOM invoice = px.UploadDocumentWithQueryObject(query);
            // The null-conditional operator prints an empty id when GetDocument returns null.
            Console.WriteLine("upload (SDK): " + invoice.IsSuccess + " document " + invoice.GetDocument()?.id + " " + invoice.message);

            Result documents = px.GetDocuments();
            Console.WriteLine("documents: " + documents.Count);
            for (int i = 0; i < documents.Count; i++)
                Console.WriteLine("  " + documents.Documents.Item(i).idToString() + " " + documents.Documents.Item(i).name);
            // Convert.ToInt32 needs upload.Id to be a numeric string. A null Id gives 0, and
            // non-numeric text throws FormatException.
            Console.WriteLine("update notes: " + px.UpdateDocumentNotes(Convert.ToInt32(upload.Id), "checked").IsSuccess);
            Console.WriteLine("folders: " + px.GetFolders(false).Count);

            Result task = px.CreateTasks("Check invoice", "see document", "2026-12-31", "", upload.Id);
            Console.WriteLine("task created: " + task.IsSuccess + ", tasks: " + px.GetTasksByQueryString("").Count);
            // The recipients array holds just the current user id. The conversation is tied to the
            // uploaded document.
            Result conversation = px.CreateConversations(new[] { px.GetUserId().Id }, "Question", "Is this paid?", upload.Id, false);
            Console.WriteLine("conversation: " + conversation.IsSuccess + ", unread on document: " + px.GetNumberConversationsNotRead(upload.Id).Id);
            Result notifications = px.GetNotificationCount();
            // Notification_Count is read with ?., so a missing count prints as empty text.
            Console.WriteLine("notifications: documents " + notifications.Notification_Count?.documents + ", messages " + notifications.Notification_Count?.messages);
            // Logout comes last, after every call that needs the session.
            Console.WriteLine("logout: " + px.Logout().IsSuccess);
            return 0;
        }
    }
}
