/*
 * Replaces spaces, colons and backslashes with underscores, then lowercases. For example, "C:\My
 * Docs" becomes "c__my_docs". A null path throws on Length, and forward slashes are kept.
 */
using System;

namespace ObdaLin.Library.DP.Indexing
{
    public static class Tools
    {
        public static string NormalizePath(string path)
        {
            string name = "";
            for (int i = 0; i < path.Length; i++)
            {
                switch (path[i])
                {
                    case ' ':
                    case ':':
                    case '\\':
                        name += "_";
                        continue;
                }
                name += path[i];
            }

            return name.ToLowerInvariant();
        }
    }
}
