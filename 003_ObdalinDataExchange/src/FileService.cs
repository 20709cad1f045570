namespace Obdalin.DataExchange
{
    using System;
    using System.IO;
    using System.Linq;
    using System.ServiceModel;
    using System.Text;
    using System.IO.Compression;
    using Obdalin.DataExchange.WoWFileWebService;

    /// <summary>
    /// Uploads one file per login session, either in a single call or split across calls. A split
    /// transfer keeps its bytes, offset and source path in fields between calls, so one instance
    /// handles one transfer at a time.
    /// </summary>
    public class FileService
    {
        /// <summary>
        /// The client
        /// </summary>
        private WowFileServiceClient _client;

        /// <summary>
        /// The data
        /// </summary>
        private byte[] _data;

        /// <summary>
        /// The buffer
        /// </summary>
        private byte[] _buffer;

        /// <summary>
        /// The file path
        /// </summary>
        private string _filePath = string.Empty;

        /// <summary>
        /// The offset
        /// </summary>
        private int _offset = 0;

        /// <summary>
        /// The block size
        /// </summary>
        private int _blockSize = 14000;

        /// <summary>
        /// The service address, read by Init
        /// </summary>
        private string _endPoint = "https://wfs.fileportal.example/WowFileService.svc";

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="FileService"/> class.
        /// </summary>
        public FileService()
        {
        }

        #endregion

        #region Method

        /// <summary>
        /// Sets the service address used by the next Init.
        /// </summary>
        public void SetEndPoint(string endpoint)
        {
            _endPoint = endpoint;
        }

        /// <summary>
        /// Inits this instance.
        /// </summary>
        public void Init()
        {
            BasicHttpBinding binding = new BasicHttpBinding();

            binding.Name = "WowFileServiceClient";
            binding.CloseTimeout = TimeSpan.FromSeconds(60);
            binding.OpenTimeout = TimeSpan.FromSeconds(60);
            binding.ReceiveTimeout = TimeSpan.FromSeconds(600);
            binding.SendTimeout = TimeSpan.FromSeconds(60);
            binding.AllowCookies = true;
            binding.BypassProxyOnLocal = false;
            binding.HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;
            binding.MaxBufferSize = 65536;
            binding.MaxBufferPoolSize = 524288;
            binding.MessageEncoding = WSMessageEncoding.Text;
            binding.TextEncoding = Encoding.UTF8;
            binding.TransferMode = TransferMode.Buffered;
            binding.UseDefaultWebProxy = true;
            binding.ReaderQuotas.MaxDepth = 32;
            binding.ReaderQuotas.MaxStringContentLength = 8192;
            binding.ReaderQuotas.MaxArrayLength = 16384;
            binding.ReaderQuotas.MaxBytesPerRead = 4096;
            binding.ReaderQuotas.MaxNameTableCharCount = 16384;
            binding.Security.Mode = BasicHttpSecurityMode.Transport;
            binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;
            binding.Security.Transport.ProxyCredentialType = HttpProxyCredentialType.None;
            binding.Security.Transport.Realm = "";
            binding.Security.Message.ClientCredentialType = BasicHttpMessageCredentialType.UserName;
            binding.Security.Message.AlgorithmSuite = System.ServiceModel.Security.SecurityAlgorithmSuite.Default;

            // Transport security mode requires an https address here.
            EndpointAddress endpoint = new EndpointAddress(_endPoint);

            _client = new WowFileServiceClient(binding, endpoint);
        }

        /// <summary>
        /// Connects to the file service.
        /// </summary>
        /// <param name="login">The login.</param>
        /// <param name="password">The password.</param>
        /// <returns>
        ///   <c>true</c> if logged in, <c>false</c> otherwise.
        /// </returns>
        public bool Connection(string login, string password)
        {
            // Builds a new client on every connection, so any earlier client and its login state
            // are dropped.
            Init();

            _client.Login(login, password);

            // Retries the login once before giving up. The result is read again from the service,
            // not taken from Login.
            if (!_client.IsLoggedIn())
            {
                _client.Login(login, password);
            }

            return _client.IsLoggedIn();
        }

        #region File Split Transfer

        /// <summary>
        /// Sends the FFS.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="originePath">The origine path.</param>
        /// <param name="destinationPath">The destination path.</param>
        /// <returns>
        ///   <c>true</c> if the file was sent, <c>false</c> otherwise.
        /// </returns>
        public bool SendFFS(string login, string password, string fileName, string originePath, string destinationPath)
        {
            // Clearing the path cancels any pending split transfer, because the block methods only
            // proceed while their source path matches this field.
            _filePath = string.Empty;
            this.Connection(login, password);
            if (_client != null && _client.IsLoggedIn())
            {
                // Resets the block size, because an earlier transfer may have shrunk it to the
                // length of its last chunk.
                _blockSize = 14000;
                // Reads the whole file into memory, so the source path is simply the origin folder
                // and the file name joined together.
                byte[] data = File.ReadAllBytes(originePath + fileName); // convert a file to a byte array
                byte[] buffer = new byte[_blockSize];
                int counter = 0;

                // The service is told the total length before any data arrives. An empty file
                // sends no chunks but is still finished.
                _client.StartTransfert(data.Length);

                while (counter < data.Length)
                {
                    // Only the last chunk can be short. For example, 30000 bytes go as 14000,
                    // 14000 and 2000.
                    if (counter + _blockSize > data.Length)
                    {
                        _blockSize = data.Length - counter;
                        // Reallocates the buffer at the exact tail length, so the service never
                        // receives stale bytes past the end of the file.
                        buffer = new byte[_blockSize];
                    }

                    for (int i = counter; i < counter + _blockSize; i++)
                    {
                        buffer[i-counter] = data[i];
                    }

                    // Stops at the first rejected chunk. The session stays logged in and the
                    // transfer is not finished.
                    if (!_client.SendData(buffer))
                        return false;

                    counter += _blockSize;
                }

                bool finished = _client.FinishTransfert(1, destinationPath + fileName);
                _client.LogOff();

                return finished;
            }
            else
                return false;
        }
        #endregion

        #region File Split Transfert

        /// <summary>
        /// Sends the split FFS.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="originePath">The origine path.</param>
        /// <returns>
        /// le nombre de paquet à envoyer
        /// </returns>
        public int SendSplitFFS(string login, string password, string fileName, string originePath)
        {
            this.Connection(login, password);
            if (_client != null && _client.IsLoggedIn())
            {
                _blockSize = 14000;
                _data = File.ReadAllBytes(originePath + fileName); // convert a file to a byte array
                _buffer = new byte[_blockSize];
                _offset = 0;

                _client.StartTransfert(_data.Length);
                // Records the source path that later calls must repeat exactly to continue this
                // transfer.
                _filePath = new StringBuilder(originePath + fileName).ToString();

                // Gives the number of blocks, rounded up. For example, 30000 / 14000 is 2 with a
                // remainder, so 3 blocks; an empty file gives 0.
                int nbreBlock = _data.Length / _blockSize;
                if(_data.Length % _blockSize != 0)
                {
                    nbreBlock += 1;
                }

                return nbreBlock;
            }

            // Returns -1 when the login fails, which a caller can tell apart from a 0-block empty
            // file.
            return -1;
        }

        /// <summary>
        /// Sends the block FFS.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="originePath">The origine path.</param>
        /// <returns>
        /// le bool de l'envoi
        /// </returns>
        public bool SendBlockFFS(string fileName, string originePath)
        {
            // The origin path and file name must match the values given to SendSplitFFS, joined
            // the same way.
            if (_client != null && _client.IsLoggedIn() && _filePath.Equals(new StringBuilder(originePath + fileName).ToString()))
            {
                // Once every byte is sent, further calls send nothing and still return true.
                if (_offset < _data.Length)
                {
                    if (_offset + _blockSize > _data.Length)
                    {
                        _blockSize = _data.Length - _offset;
                        // _blockSize stays shrunk after the tail chunk. That is harmless here,
                        // because _offset has then reached the end.
                        _buffer = new byte[_blockSize];
                    }

                    for (int i = _offset; i < _offset + _blockSize; i++)
                    {
                        _buffer[i - _offset] = _data[i];
                    }

                    if (!_client.SendData(_buffer))
                        return false;

                    _offset += _blockSize;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Finishes the block FFS.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="originePath">The origine path.</param>
        /// <param name="destinationPath">The destination path.</param>
        /// <returns>
        /// le bool de l'envoi
        /// </returns>
        public bool FinishBlockFFS(string fileName, string originePath, string destinationPath)
        {
            if (_client != null && _client.IsLoggedIn() && _filePath.Equals(new StringBuilder(originePath).Append(fileName).ToString()))
            {
                // Sends any blocks the caller has not yet pushed, so stopping the block calls
                // early still uploads the whole file.
                while (_offset < this._data.Length)
                {
                    if (_offset + _blockSize > _data.Length)
                    {
                        _blockSize = _data.Length - _offset;
                        _buffer = new byte[_blockSize];
                    }

                    for (int i = _offset; i < _offset + _blockSize; i++)
                    {
                        _buffer[i - _offset] = _data[i];
                    }

                    if (!_client.SendData(_buffer))
                        return false;

                    _offset += _blockSize;
                }

                // The service places the file at the destination folder joined with the file name.
                bool result = _client.FinishTransfert(1, new StringBuilder(destinationPath).Append(fileName).ToString());

                // Clears the session state so that block calls made after finishing are refused.
                _filePath = string.Empty;
                _offset = 0;

                _client.LogOff();

                return result;
            }

            return false;
        }
        #endregion

        #endregion
    }
}
