/*
 * Wraps FtpWebRequest to upload, download, delete, rename and list files and to create directories
 * on one FTP host, and runs batch uploads on worker threads. Init sets the host, credentials and
 * mode, and every operation builds its request through InitFTPRequest from these shared values and
 * flags. Operations don't throw: failures go into LastError and are read back through
 * GetErrorInfo, which also gathers each worker's error list. For a batch, callers fill the list
 * with SetNewFileToUpload, start it with UploadFilesList and poll GetUploadAchievement, which
 * aborts the workers on error unless bContinueOnError is set.
 */
using System;
using System.Net;
using System.IO;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Threading;


namespace NorlaLio
{
    public class FTPClass
    {
        public FTPClass()
        {
            // Defaults: binary transfers, active mode, no TLS, kept-alive connections and one
            // worker thread.
            bUseBinary = true;
            bUsePassive = false;
            bEnableSsl = false;
            bKeepAlive = true;
            FTPThreadList = new List<FTPThreadClass>();
            MaxThread = 1;
        }

        public string strHost;
        public string strUser;
        public string strPassword;
        /// <summary>
        /// Chunk size in bytes for the copy loops in Upload and Download.
        /// </summary>
        public int BufferSize = 2048;

        /// <summary>
        /// Error from the latest failed operation on this instance; CreatePath clears it before
        /// creating a missing directory.
        /// </summary>
        private Exception LastError;
        
        public bool bUseBinary;
        public bool bUsePassive;
        public bool bEnableSsl;
        public bool bKeepAlive;
        /// <summary>
        /// When false, GetUploadAchievement aborts every worker as soon as any error text exists.
        /// </summary>
        public bool bContinueOnError;
        /// <summary>
        /// When true, Upload first creates each missing directory along the remote path.
        /// </summary>
        public bool bAutoCreateDirectory;

        /// <summary>
        /// Pending uploads, each a two-item array holding the remote path and then the local path;
        /// null until SetNewFileToUpload or EraseFileListToUpload creates it.
        /// </summary>
        private List<string[]> UploadFileList;
        /// <summary>
        /// Worker objects for the current batch; FTPProcessing holds the thread of each at the same
        /// index.
        /// </summary>
        private List<FTPThreadClass> FTPThreadList;
        private List<Thread> FTPProcessing;
        private int MaxThread;

        /// <summary>
        /// Count of finished uploads in the current batch, reset by EraseFileListToUpload and
        /// UploadFilesList.
        /// </summary>
        private int _intUploadAchievement;

        #region Method
        public float GetUploadAchievement()
        {
            float fAchievement = 0f;
            
            // Any error, whether ours or a worker's, stops the batch and reports -1 unless errors
            // are tolerated.
            if (!string.IsNullOrEmpty(GetErrorInfo()) && !bContinueOnError)
            {
                Abort();
                return -1f;
            }
            if (UploadFileList.Count > 0)
            {
                // Percentage of the list done, e.g. 3 of 12 files gives 25; an empty list reports
                // 0.
                fAchievement = ((float)_intUploadAchievement / (float)UploadFileList.Count) * 100f;
            }
            return fAchievement;
        }

        internal void IncrementUploadAchievement()
        {
            _intUploadAchievement++;
        }

        /// <summary>
        /// Clamps the worker count to 1..4: 0 or a negative value gives 1, 3 stays 3, and 7 gives
        /// 4.
        /// </summary>
        public void SetMaxThread(int piMaxThread)
        {
            if (piMaxThread > 0)
            {
                if (piMaxThread < 4)
                {
                    MaxThread = piMaxThread;
                }
                else
                {
                    MaxThread = 4;
                }
            }
            else
            {
                MaxThread = 1;
            }
        }
        public int GetCountOftheFileListToUpload()
        {
            if (UploadFileList == null)
            {
                return 0;
            }
            else
            {
                return UploadFileList.Count;
            }
        }
        public void Abort()
        {
            // There is nothing to abort before the first UploadFilesList call.
            if (this.FTPProcessing == null)
            {
                return;
            }
            foreach (Thread vitem in this.FTPProcessing)
            {
                vitem.Abort();
            }
        }


        public void Init(string pstrHost, string pstrUser, string pstrPassword, bool pbPassiveMode)
        {
            LastError = null;
            //Add 'ftp://' if it is missing.
            //This will save the user if they forgot to add it or didn't know it should be there.
            if (pstrHost.Length < 6)
                pstrHost = "ftp://" + pstrHost;
            else
                if (pstrHost.Substring(0, 6).ToLower() != "ftp://")		//Changed this so when it the host string has less than six chars it won't crash
                    pstrHost = "ftp://" + pstrHost;
            this.strHost = pstrHost;

            this.strUser = pstrUser;
            this.strPassword = pstrPassword;
            this.bUsePassive = pbPassiveMode;
            // Init resets the mode flags and the error state, which overwrites any settings made
            // before it.
            this.bUseBinary = true;
            bAutoCreateDirectory = false;
            LastError = null;
            bContinueOnError = false;



           

        }

        /// <summary>
        /// Builds a request for host plus path; pbRemoteFile false marks the path as a directory,
        /// which gets a trailing slash.
        /// </summary>
        internal FtpWebRequest InitFTPRequest(string pstrRemote, bool pbRemoteFile)
        {
            // Correct path
            if (string.IsNullOrEmpty(pstrRemote) || pstrRemote[0] != '/')
            {
                // A missing leading slash is added, so "a/b" becomes "/a/b".
                pstrRemote = "/" + pstrRemote.Trim();
            }
            if (!pbRemoteFile&!(pstrRemote[pstrRemote.Length - 1] =='/'))
            {
                // Directory paths end in a slash, so "/a/b" with pbRemoteFile false becomes
                // "/a/b/"; file paths keep their last character.
                pstrRemote = pstrRemote.Trim() + "/";
            }

            FtpWebRequest vFtpWebRequest = (FtpWebRequest)WebRequest.Create(strHost + pstrRemote);
            // Each request gets its own credentials and the current flag values, so a flag change
            // applies only to later requests.
            vFtpWebRequest.Credentials = new NetworkCredential(strUser, strPassword);
            vFtpWebRequest.UseBinary = bUseBinary;
            vFtpWebRequest.UsePassive = bUsePassive;
            vFtpWebRequest.KeepAlive = bKeepAlive;
            vFtpWebRequest.EnableSsl = bEnableSsl;
            return vFtpWebRequest;
        }

        public void Dispose()
        {
            // Releases each worker, then aborts and forgets their threads.
            foreach (FTPThreadClass vitem in this.FTPThreadList)
            {
                vitem.Dispose();
            }
            FTPThreadList.Clear();

            if (this.FTPProcessing != null)
            {
                foreach (Thread vitem in this.FTPProcessing)
                {
                    vitem.Abort();
                }
                FTPProcessing.Clear();
            }
        }

        public void CreateDirectory(string pstrNewDirectory)
        {

            try
            {
                FtpWebRequest vFtpWebRequest = InitFTPRequest(pstrNewDirectory, false);

                // MKD creates the directory; a server refusal, such as for one that already
                // exists, arrives as an exception that is stored in LastError.
                vFtpWebRequest.Method = "MKD";
                FtpWebResponse vFtpWebResponse = (FtpWebResponse)vFtpWebRequest.GetResponse();
                vFtpWebResponse.Close();
            }
            catch (Exception ex)
            {
                LastError = ex;
            }
        }

        public void CreatePath(string pstrRemoteFile)
        {
            // Correct path
            if (string.IsNullOrEmpty(pstrRemoteFile) || pstrRemoteFile[0] != '/')
            {
                pstrRemoteFile = "/" + pstrRemoteFile.Trim();
            }

            // The leading slash yields an empty first segment, which the check below skips.
            string[] PathHierachy = pstrRemoteFile.Split(new char[] { '/' });
            string Path = "";
            foreach (string Dir in PathHierachy)
            {
                // Segments containing a dot count as file names and are skipped along with empty
                // ones, so "/a/b/f.txt" checks "/a" and then "/a/b"; a directory whose name has a
                // dot is skipped as well.
                if (!Dir.Contains('.') & !string.IsNullOrEmpty(Dir))

                {
                    Path += "/" + Dir;
                    // The lock keeps threads sharing this instance from checking and creating the
                    // same directory at the same time.
                    lock (this)
                    {
                        // ListDirectory returns null only when the listing request failed, which
                        // is taken to mean the directory is missing; the error it stored is
                        // cleared so it doesn't count as an upload failure.
                        if (ListDirectory(Path) == null)
                        {
                            LastError = null;
                            CreateDirectory(Path);
                        }
                    }
                }
            }

        }


        /// <summary>
        /// Upload file to FTP server.
        /// </summary>
        /// <param name="pstrRemoteFile">FileName of the file created on the server. Relative to the host root</param>
        /// <param name="pstrLocalFile">Full path and filename to file to upload</param>
        public void Upload(string pstrRemoteFile, string pstrLocalFile)
        {
            Stream vStream = null;
            try
            {
                if (bAutoCreateDirectory)
                {
                    CreatePath(pstrRemoteFile);
                }
                FtpWebRequest vFtpWebRequest = InitFTPRequest(pstrRemoteFile, true);
                vFtpWebRequest.Method = "STOR";
                vStream = vFtpWebRequest.GetRequestStream();

                // FileShare.ReadWrite lets the local file open even while another process has it
                // open for writing.
                FileStream vFileStream = new FileStream(pstrLocalFile, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);

                byte[] buffer = new byte[this.BufferSize];
                int bytesRead = vFileStream.Read(buffer, 0, this.BufferSize);

                try
                {
                    // Copies in BufferSize chunks until Read returns 0; a failure mid-copy is
                    // recorded, and both streams are still closed afterwards.
                    while (bytesRead != 0)
                    {
                        vStream.Write(buffer, 0, bytesRead);
                        bytesRead = vFileStream.Read(buffer, 0, this.BufferSize);
                    }
                }
                catch (Exception ex)
                {
                    LastError = ex;
                }

                vFileStream.Close();
                vStream.Close();

            }
            catch (Exception ex)
            {
                // Closes the request stream if it was opened before the failure, ignoring any
                // error from closing it.
                if (vStream != null)
                {
                    try { vStream.Close(); } catch (Exception) { }
                }
                LastError = ex;
            } // catch
        } // upload()


        public void Download(string pstrRemoteFile, string pstrLocalFile)
        {
            Stream vStream = null;
            try
            {
                FtpWebRequest vFtpWebRequest = InitFTPRequest(pstrRemoteFile, true);

                vFtpWebRequest.Method = "RETR";

                FtpWebResponse vFtpWebResponse = (FtpWebResponse)vFtpWebRequest.GetResponse();
                vStream = vFtpWebResponse.GetResponseStream();

                // FileMode.Create overwrites an existing local file.
                FileStream vFileStream = new FileStream(pstrLocalFile, FileMode.Create);
                byte[] buffer = new byte[this.BufferSize];
                int bytesRead = vStream.Read(buffer, 0, this.BufferSize);
                try
                {
                    while (bytesRead > 0)
                    {
                        vFileStream.Write(buffer, 0, bytesRead);
                        bytesRead = vStream.Read(buffer, 0, this.BufferSize);
                    }
                }
                catch (Exception ex)
                {
                    LastError = ex;
                }
                vFileStream.Close();
                vStream.Close();
                vFtpWebResponse.Close();

                vFtpWebRequest = null;
            }
            catch (Exception ex)
            {
                LastError = ex;
            } // catch
        } // download()
        public void DeleteFile(string pstrRemoteFile)
        {
            try
            {
                FtpWebRequest vFtpWebRequest = InitFTPRequest(pstrRemoteFile, true);
                vFtpWebRequest.Method = "DELE";
                FtpWebResponse vFtpWebResponse = (FtpWebResponse)vFtpWebRequest.GetResponse();
                vFtpWebResponse.Close();
            }
            catch (Exception ex)
            {
                LastError = ex;
            } // catch
        } // deleteFile()


        public void RenameFile(string CurrentFileNameAndPath, string NewFileName)
        {
            try
            {
                FtpWebRequest vFtpWebRequest = InitFTPRequest(CurrentFileNameAndPath, true);
                // The source path gets the usual correction, but RenameTo is sent exactly as
                // given.
                vFtpWebRequest.Method = "RENAME";
                vFtpWebRequest.RenameTo = NewFileName;

                FtpWebResponse vFtpWebResponse = (FtpWebResponse)vFtpWebRequest.GetResponse();
                vFtpWebResponse.Close();
                vFtpWebRequest = null;
            }
            catch (Exception ex)
            {
                LastError = ex;
            } // catch
        } // RenameFile









        public void SetNewFileToUpload(string pstrRemoteFile, string pstrLocalFile)
        {
            if (UploadFileList == null)
            {
                this.UploadFileList = new List<string[]>();
            }

            // Files missing locally are left out without notice, so the list can hold fewer
            // entries than there were calls.
            if (File.Exists(pstrLocalFile))
            {
                UploadFileList.Add(new string[] { pstrRemoteFile, pstrLocalFile });
            }
        }
        public void EraseFileListToUpload()
        {
            if (UploadFileList == null)
            {
                this.UploadFileList = new List<string[]>();
            }
            else
            {
                UploadFileList.Clear();
            }
            // Progress is reset together with the list.
            _intUploadAchievement = 0;
        }
        public void UploadFilesList()
        {
            // UploadFilesList needs UploadFileList to exist already; each call replaces the thread
            // and worker lists.
            FTPProcessing = new List<Thread>();
            FTPThreadList.Clear();
            int vi;
            _intUploadAchievement = 0;
            // Each worker but the last takes Count / MaxThread files and the last takes the rest,
            // e.g. 10 files on 3 threads gives 3, 3 and 4; with 2 files on 3 threads the first two
            // get none and the last gets both.
            int vintSplitList = UploadFileList.Count / MaxThread;
            int vintIndex = 0;
            for (int vj = 0; vj < MaxThread; vj++)
            {
                FTPThreadList.Add(new FTPThreadClass(this));

                if (vj == MaxThread - 1)
                {
                    while (vintIndex < UploadFileList.Count)
                    {
                        FTPThreadList[vj].UploadFileList.Add(UploadFileList[vintIndex]);
                        vintIndex++;
                    }
                }
                else
                {
                    vi = 0;
                    while ((vintIndex < UploadFileList.Count) & (vi < vintSplitList))
                    {
                        FTPThreadList[vj].UploadFileList.Add(UploadFileList[vintIndex]);
                        vintIndex++;
                        vi++;
                    }
                }

                // Each worker runs its Processing method on its own thread, started as soon as its
                // share is assigned.
                FTPProcessing.Add(new Thread(new ThreadStart(FTPThreadList[vj].Processing)));
                FTPProcessing[vj].Start();
            }
        }

        public string[] ListDirectory(string pstrDirectory)
        {
            Stream vStream = null;
            string[] str_list = null;

            try
            {
                FtpWebRequest vFtpWebRequest = InitFTPRequest(pstrDirectory, false);

                // NLST returns bare names, one per line.
                vFtpWebRequest.Method = "NLST";

                FtpWebResponse vFtpWebResponse = (FtpWebResponse)vFtpWebRequest.GetResponse();
                vStream = vFtpWebResponse.GetResponseStream();

                StreamReader vStreamReader = new StreamReader(vStream);
                string s = "";
                try
                {
                    while (vStreamReader.Peek() != -1)
                    {
                        // Lines are joined with '|' and split afterwards, so the result ends with
                        // an empty entry, e.g. "a" and "b" give ["a", "b", ""]; an empty listing
                        // gives [""].
                        s += vStreamReader.ReadLine() + "|";
                    }
                }
                catch (Exception ex)
                {
                    LastError = ex;
                }
                vStreamReader.Close();
                vStream.Close();
                vFtpWebResponse.Close();
                vFtpWebRequest = null;
                try
                {
                    str_list = s.Split("|".ToCharArray());
                }
                catch (Exception ex)
                {
                    LastError = ex;
                }
            }
            catch (Exception ex)
            {
                LastError = ex;
            } // catch
            // Null only when the request itself failed, which CreatePath relies on.
            return str_list;
        } // method GetList

        /// <summary>
        /// Builds one newline-separated text from our last error and every worker's messages; an
        /// empty string means no error anywhere.
        /// </summary>
        public string GetErrorInfo()
        {
            StringBuilder sbErrorInfo = new StringBuilder();
            if (LastError != null)
            {
                sbErrorInfo.Append(LastError.Message + "\n");
            }
            foreach (FTPThreadClass vitem in FTPThreadList)
            {
                foreach (string vitemErrorMessage in vitem.ErrorList)
                {
                    sbErrorInfo.Append(vitemErrorMessage + "\n");
                }
            }
            return sbErrorInfo.ToString();
        } // GetErrorInfo
        #endregion Methode
    }
}
