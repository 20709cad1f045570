using System.IO;
using SolnoMex.Tools;

namespace SolnoMex.Tests
{
    /// <summary>The engine's table layer in ADS mode on a folder, as Init and OpenDossier set it up.</summary>
    static class Tables
    {
        public static DBClass_ADS Open(Installation install)
        {
            ObdalinObject64.Log.InitLog();
            var db = new DBClass_ADS();
            db.Initialize(install.Folder, "LOCAL");
            db.CurrentIniFile = new Ini { FileName = install.IniPath };
            db.CurrentSocParam = new SocParam { PathName = install.Folder, Name = "DEMO" };
            return db;
        }

        public static string In(Installation install, string file) => install.Folder + "\\" + file;
    }
}
