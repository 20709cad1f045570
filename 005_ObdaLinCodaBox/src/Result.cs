/*
 * Return value carrying a success flag, an error message and code, plus payload slots for
 * credentials, pod client, feed, file counts, fiduciaries, mandates, client and social offices
 * that stay null or zero unless set.
 */
using System.Runtime.InteropServices;

namespace ObdaLin.CodaBox
{
    [Guid("11312763-149E-4C81-BAF0-0AE1F95CC140")]
    [ComVisible(true)]
    public class Result
    {
        /// <summary>
        /// Defaults to false, so a Result that nothing marks as successful reads as failed.
        /// </summary>
        private bool _isSuccess = false;
        public bool IsSuccess { get { return _isSuccess; } set { _isSuccess = value; } }

        private string _errorMessage = null;
        public string ErrorMessage { get { return _errorMessage; } set { _errorMessage = value; } }

        /// <summary>
        /// Starts at -1 rather than 0, so reading it before any assignment gives -1.
        /// </summary>
        private int _errorCode = -1;
        public int ErrorCode { get { return _errorCode; } set { _errorCode = value; } }

        private Credentials _credentials = null;
        public Credentials Credentials { get { return _credentials; } set { _credentials = value; } }

        private PodClient _podClient = null;
        public PodClient PodClient { get { return _podClient; } set { _podClient = value; } }

        private Feed _feed = null;
        public Feed Feed { get { return _feed; } set { _feed = value; } }

        /// <summary>
        /// Both int file counts start at 0.
        /// </summary>
        private int _countCodaFiles;
        public int CountCodaFiles { get { return _countCodaFiles; } set { _countCodaFiles = value; } }

        private int _countSodaFiles;
        public int CountSodaFiles { get { return _countSodaFiles; } set { _countSodaFiles = value; } }

        /// <summary>
        /// The ListCount strings start null and are separate from the int counts; nothing here
        /// keeps the two in step.
        /// </summary>
        private string _listCountCodaFiles = null;
        public string ListCountCodaFiles { get { return _listCountCodaFiles; } set { _listCountCodaFiles = value; } }

        private string _listCountSodaFiles = null;
        public string ListCountSodaFiles { get { return _listCountSodaFiles; } set { _listCountSodaFiles = value; } }

        /// <summary>
        /// Each payload property is a plain wrapper over its field with no checks, so callers must
        /// test for null before use.
        /// </summary>
        private Fiduciaries _fiducairies = null;
        public Fiduciaries Fiduciaries { get { return _fiducairies; } set { _fiducairies = value; } }

        private CodaMandates _codaMandates = null;
        public CodaMandates CodaMandates { get { return _codaMandates; } set { _codaMandates = value; } }

        private ClientResponse _client = null;
        public ClientResponse Client { get { return _client; } set { _client = value; } }

        private SocialOffices _socialOffices = null;
        public SocialOffices SocialOffices { get { return _socialOffices; } set { _socialOffices = value; } }
    }
}
