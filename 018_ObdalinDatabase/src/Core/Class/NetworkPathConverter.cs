/*
 * Resolves a mapped-drive path to its UNC form through the Windows networking API, falling back to
 * the input when the call fails.
 */
using System;
using System.Runtime.InteropServices;

namespace Obdalin.Database.Core.Class
{
    public class NetworkPathConverter
    {
        [DllImport("mpr.dll", EntryPoint = "WNetGetUniversalName", CharSet = CharSet.Unicode)]
        private static extern int WNetGetUniversalName(string lpLocalPath, int dwInfoLevel, IntPtr lpBuffer, ref int lpBufferSize);

        private const int UNIVERSAL_NAME_INFO_LEVEL = 1;
        private const int ERROR_MORE_DATA = 234;
        private const int NO_ERROR = 0;

        public static string ConvertToUNC(string mappedDrivePath)
        {
            int bufferSize = 0;
            IntPtr buffer = Marshal.AllocHGlobal(bufferSize);

            try
            {
                // A zero-size first call makes the API report ERROR_MORE_DATA and store the needed
                // size in bufferSize, so the buffer is regrown and the call repeated.
                int result = WNetGetUniversalName(mappedDrivePath, UNIVERSAL_NAME_INFO_LEVEL, buffer, ref bufferSize);
                if (result == ERROR_MORE_DATA)
                {
                    Marshal.FreeHGlobal(buffer);
                    buffer = Marshal.AllocHGlobal(bufferSize);
                    result = WNetGetUniversalName(mappedDrivePath, UNIVERSAL_NAME_INFO_LEVEL, buffer, ref bufferSize);
                }

                if (result == NO_ERROR)
                {
                    // The level-1 result begins with a pointer-sized field, so the text is read
                    // from just past it and cut at its first null.
                    string uncPath = Marshal.PtrToStringUni(new IntPtr(buffer.ToInt64() + IntPtr.Size), (bufferSize - IntPtr.Size) / sizeof(char));
                    uncPath = uncPath.Substring(0, uncPath.IndexOf('\0'));
                    return uncPath;
                }
                else
                {
                    return mappedDrivePath;
                }
            }
            finally
            {
                // Frees whichever buffer is current, including one reallocated above.
                Marshal.FreeHGlobal(buffer);
            }
        }
    }
}
