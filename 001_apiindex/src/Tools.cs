/*
 * Builds the ids that Index stores in internal_id and uses to look up, replace and delete records.
 */
using System;

namespace api_index
{
    public static class Tools
    {
        public static string NormalizePath(string path)
        {
            /*
             * Replaces spaces, colons and backslashes
             * with a "_"
             */
            string normalized = "";
            for (int i = 0; i < path.Length; i++)
            {
                switch (path[i])
                {
                    case ' ':
                    case ':':
                    case '\\':
                        {
                            normalized += "_";
                            break;
                        }
                    default:
                        {
                            normalized += path[i];
                            break;
                        }
                }
            }
            // For example, "C:\Docs\My File" becomes "C__Docs_My_File" and then "c__docs_my_file".
            // A null path throws on path.Length, and an empty one gives an empty string.
            return normalized.ToLowerInvariant();
        }
        

    }
}
