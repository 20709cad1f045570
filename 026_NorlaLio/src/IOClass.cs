/*
 * Thin wrappers over System.IO that test whether a file or directory exists and list a directory's
 * files.
 */
using System.IO;


namespace NorlaLio
{
    public class IOClass
    {
        public IOClass()
        { 
        }

        /// <summary>
        /// Check if the file exist
        /// </summary>
        /// <param name="pstrFile"></param>
        /// <returns></returns>
        public bool FileExist(string pstrFile)
        {
            return File.Exists(pstrFile);
        }
        public bool DirExist(string pstrDirectory)
        {
            return Directory.Exists(pstrDirectory);
        }
        /// <summary>
        /// Returns full paths of the files directly in the directory; subdirectories are not
        /// searched.
        /// </summary>
        public string[] GetFiles(string pstrDirectory)
        {
            return Directory.GetFiles(pstrDirectory);
        }

    }
}
