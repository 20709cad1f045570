/*
 * Signs in to the server with the command-line arguments, selects a company and runs the upload
 * wizard on that connection. Main returns 2 when fewer than three arguments are given, 1 when
 * sign-in or company selection fails, and 0 once the wizard window closes.
 */
using System;
using System.Windows.Forms;
using ObdaLin.Connect.SDK.Client;
using ObdaLin.Connect.SDK.Client.DAO;
using ObdaLin.Connect.SDK.Client.OM;
using ObdaLin.Tools.Connect.Uploader.Forms;
using Connection = ObdaLin.Tools.Connect.Uploader.Engine.OM.Connection;

namespace ObdaLin.Tools.Connect.Uploader
{
    static class Program
    {
        /// <summary>
        /// ObdaLin.Tools.Connect.Uploader.exe &lt;server url, e.g. http://127.0.0.1:5080/api/&gt; &lt;user&gt; &lt;password&gt;
        /// [company name] [client id] [client secret]
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            if (args.Length < 3)
            {
                MessageBox.Show("Usage: ObdaLin.Tools.Connect.Uploader.exe <server url> <user> <password> [company] [client id] [client secret]", "ObdaLin Connect Uploader");
                return 2;
            }
            Company company;
            Connection connection = Open(args, out company);
            if (connection == null)
            {
                MessageBox.Show("Cannot sign in or select the company at " + args[0], "ObdaLin Connect Uploader", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return 1;
            }
            Application.Run(new WizardForm(connection, company));
            return 0;
        }

        /// <summary>
        /// Signs in and selects the company named (the first one otherwise); null when either fails.
        /// </summary>
        internal static Connection Open(string[] args, out Company company)
        {
            company = null;
            // Client id and secret are optional: Arg yields null for arguments 4 and 5 when they
            // are absent.
            Connection connection = new Connection(new Authentication(args[0], Arg(args, 4), Arg(args, 5), args[1], args[2]));
            if (!connection.Refresh())
                return null;
            CompanyDAO companyDao = new CompanyDAO(connection);
            // With a fourth argument, the company is looked up by that name; otherwise the first
            // listed company that has an id is taken.
            company = args.Length > 3 ? companyDao.Get(args[3]) : companyDao.List()?.Find(x => x.id.HasValue);
            // companyDao.Set selects the company by id. The out parameter may still hold a company
            // when this returns null.
            if (company == null || !companyDao.Set(company.id.Value))
                return null;
            return connection;
        }

        private static string Arg(string[] args, int index)
        {
            return args.Length > index ? args[index] : null;
        }
    }
}
