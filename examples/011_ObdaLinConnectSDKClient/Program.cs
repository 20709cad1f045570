// Example host of the Connect SDK: logs in, picks a company, uploads a file as a document into a folder,
// lists and reads back. Start the Connect stand-in first (stubs/ConnectServer), then:
//   mono ObdaLin.Connect.SDK.Client.Example.exe [baseUrl] [user] [password] [client_id] [client_secret]
using System;
using System.Text;
using ObdaLin.Connect.SDK.Client;
using ObdaLin.Connect.SDK.Client.DAO;
using ObdaLin.Connect.SDK.Client.OM;

namespace ObdaLin.Connect.SDK.Client.Example
{
	class Program
	{
		static int Main(string[] args)
		{
			// The host default ends in "/api/". The DAOs below are all built on the connection
			// made from it.
			string host = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/api/";
			// Authentication takes the client id and secret before the user and password. That is
			// why args 3 and 4 come before args 1 and 2 here.
			Authentication auth = new Authentication(host, Arg(args, 3, "client"), Arg(args, 4, "secret"), Arg(args, 1, "user"), Arg(args, 2, "password"));
			Connection connection = new Connection(auth);
			// Refresh must succeed before any DAO is used. On failure the program returns exit
			// code 1.
			if (!connection.Refresh())
			{
				Console.WriteLine("login failed at " + host);
				return 1;
			}
			Console.WriteLine("logged in, token expires " + auth.expiration);

			CompanyDAO companies = new CompanyDAO(connection);
			foreach (Company c in companies.List())
				Console.WriteLine("company " + c.id + ": " + c.name + " (" + c.identifier + ")");
			// List is called again and its first entry taken, so at least one company must exist.
			// id.Value throws if that company's id is null.
			Company company = companies.List()[0];
			Console.WriteLine("select " + company.name + ": " + companies.Set(company.id.Value));

			Folder folder = new FolderDAO(connection).Create(@"Example\Inbox", FolderBase.Type.Folder, "example");
			Console.WriteLine("folder " + folder.id + " " + folder.name);

			// The bytes are uploaded first. The document is then created in a second call from the
			// returned file_uuid and the new folder's id.
			UploadResult upload = new FileDAO(connection).Upload(new FileData("note.txt", Encoding.UTF8.GetBytes("Example upload " + DateTime.Now)));
			Console.WriteLine("uploaded " + upload.file_uuid + " sha1 " + upload.hash);
			DocumentDAO documents = new DocumentDAO(connection);
			Document document = documents.Create(new Document { file_uuid = upload.file_uuid, folder_id = folder.id, notes = "from the example" });
			Console.WriteLine("document " + document.id + " '" + document.name + "' pages " + document.page_count);

			Array<Document> list = documents.List(BaseDocument.Type.Documents, folder.id, 1, 10);
			Console.WriteLine("documents in folder: " + list.Cursor.count);
			Counters counters = new StatisticsDAO(connection).GetCounters();
			Console.WriteLine("statistics: documents " + counters.documents + ", unread " + counters.unreadDocuments);
			Console.WriteLine("api version " + new HelperDAO(connection).GetVersion().api);
			// Close ends the session after the last DAO call.
			Console.WriteLine("logout: " + connection.Close());
			return 0;
		}

		/// <summary>
		/// Returns args[index] when there are enough arguments, otherwise the fallback. For
		/// example, with two arguments Arg(args, 3, "client") gives "client".
		/// </summary>
		static string Arg(string[] args, int index, string fallback)
		{
			return args.Length > index ? args[index] : fallback;
		}
	}
}
