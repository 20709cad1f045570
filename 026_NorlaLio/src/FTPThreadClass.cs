/*
 * Uploads a queue of local files to an FTP server through requests built by the owning FTPClass,
 * trying each file up to three times. Callers fill UploadFileList with remote/local path pairs and
 * then call Processing, which uploads the pairs in order, tells the parent after each one and then
 * empties the queue. A file that fails all three attempts leaves a message in ErrorList, which is
 * cleared at the start of each Processing run.
 */
using System;
using System.Net;
using System.Collections.Generic;

namespace NorlaLio
{
    #region FTPThreadClass
    class FTPThreadClass
    {
        /// <summary>
        /// Each entry holds the remote path at index 0 and the local path at index 1.
        /// </summary>
        public List<String[]> UploadFileList;
        FTPClass Parent;
        System.Net.FtpWebRequest FTPRequest;
        public List<String> ErrorList;

        public void Dispose()
        {
            Parent = null;
            FTPRequest = null;
            ErrorList.Clear();
            UploadFileList = null;
        }

        public FTPThreadClass(FTPClass pParent)
        {
            Parent = pParent;
            UploadFileList = new List<string[]>();
            ErrorList = new List<string>();
        }

        public void Processing()
        {
            ErrorList.Clear();
            foreach (string[] aDatas in UploadFileList)
            {
                Upload(aDatas[0], aDatas[1]);
                // Progress is counted even when every attempt for the file failed.
                Parent.IncrementUploadAchievement();
            }
            UploadFileList.Clear();
            FTPRequest = null;
        }

        void Upload(string pstrRemoteFile, string pstrLocalFile)
        {
            System.IO.Stream RequestStream = null;
            int element_count = 0;
            bool bSuccess = false;

            // element_count counts only failed attempts, so the loop stops at the first success or
            // after the third failure.
            while (element_count < 3 && !bSuccess)  // 3 tentatives au maximum
            {
                try
                {
                    // A remote path without a leading slash gets one, so "dir/a.txt" becomes
                    // "/dir/a.txt"; the parameter is reassigned, so retries reuse the normalised
                    // path.
                    if (String.IsNullOrEmpty(pstrRemoteFile) || pstrRemoteFile[0] != '/')
                    {
                        pstrRemoteFile = '/' + pstrRemoteFile.Trim();
                    }
                    if (Parent.bAutoCreateDirectory)
                    {
                        Parent.CreatePath(pstrRemoteFile);
                    }

                    FTPRequest = Parent.InitFTPRequest(pstrRemoteFile, true);
                    FTPRequest.Method = "STOR";

                    // Get file stream
                    RequestStream = FTPRequest.GetRequestStream();
                    // FileShare.ReadWrite allows the file to be read while another process still
                    // has it open for writing.
                    System.IO.FileStream FS = new System.IO.FileStream(pstrLocalFile, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
                    byte[] Buffer = new byte[Parent.BufferSize];
                    // The first chunk is read here; the loop below writes chunks until Read
                    // returns 0 at end of file.
                    int count = FS.Read(Buffer, 0, Parent.BufferSize);

                    try  // Transfert et Fermeture du flux
                    {
                        while (count != 0)
                        {
                            RequestStream.Write(Buffer, 0, count);
                            count = FS.Read(Buffer, 0, Parent.BufferSize);
                        }
                        FS.Close();
                        RequestStream.Close();
                        FTPRequest = null;
                        bSuccess = true;
                    }
                    catch (Exception ex)
                    {
                        // A failure during the transfer itself records the local path and the
                        // error, but only on the third attempt.
                        bSuccess = false;
                        element_count++;                                     // Incrémentation du compteur de nombre de tentatives
                        if (element_count == 3)
                        {
                            ErrorList.Add(pstrLocalFile + " : " + ex.Message);
                        }
                        FS.Close();
                        RequestStream.Close();
                        FTPRequest = null;
                    }
                }
                catch (Exception exc)
                {
                    // This catch handles failures before the transfer starts, such as creating the
                    // path, building the request or opening the local file; the stream is closed
                    // and cleared so the next attempt starts fresh.
                    if (RequestStream != null)
                    {
                        try { RequestStream.Close(); } catch (Exception) { }
                        RequestStream = null;
                    }
                    bSuccess = false;
                    element_count++;        // Incrémentation du compteur de nombre de tentatives
                    if (element_count == 3)
                    {
                        // This message adds the host and remote path to the local path.
                        ErrorList.Add(pstrLocalFile + " ==> " + Parent.strHost + pstrRemoteFile + " \n\n " + exc.Message);
                    }
                }
            }
        }
    }
    #endregion

}
