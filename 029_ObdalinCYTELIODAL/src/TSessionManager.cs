/*
 * Keeps one process-wide registry of TSession objects keyed by generated id, plus a second map
 * from a thread name to the id of the session bound to that thread. Creating or activating a
 * session names the calling thread after the session id when the thread has no name, so
 * GetCurrentSession can later find the session again from the thread name alone. CreateSession
 * also terminates the session the same thread held before and purges expired sessions. Reads and
 * writes of both maps happen under one private lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL
{
    public sealed class TSessionManager
    {
        /// <summary>
        /// Built lazily by Instance; stays null until the first read of that property.
        /// </summary>
        private static TSessionManager instance = null;
        private static object syncRoot = new Object();

        /// <summary>
        /// Maps a thread name to a session id; at most one session per thread name.
        /// </summary>
        private Dictionary<string, string> _tThreadSession;
        /// <summary>
        /// Maps a session id to its session.
        /// </summary>
        private Dictionary<string, TSession> _tSessions;

        public static TSessionManager Instance
        {
            get
            {
                // Double-checked locking: the outer check skips the lock once the instance exists,
                // and the inner check stops two threads that both saw null from building two
                // managers.
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                        {
                            instance = new TSessionManager();
                            LOG.Print("Create SessionManager (new)", Level.WARN, LOG.SessionLog);
                        }
                    }
                }

                return instance;
            }
        }

        internal Dictionary<string, TSession> TSessions
        {
            get { return _tSessions; }
        }

        /// <summary>
        /// Monitor locks are reentrant, so methods that hold this lock can call GetSession and
        /// RemoveSession, which take it again.
        /// </summary>
        private object thisLock = new Object(); // ensure exclusive access to shared resources

        private TSessionManager()
        {
            _tThreadSession = new Dictionary<string, string>();
            _tSessions = new Dictionary<string, TSession>();
        }
        internal TSession CreateSession(User user)
        {
            return CreateSession(user, null);
        }
        internal TSession CreateSession(User user, Folder folder)
        {
            lock (thisLock)
            {
                TSession tSession;
                try
                {
                    // The "N" format gives 32 hex digits with no hyphens, and that string is the
                    // dictionary key.
                    tSession = new TSession(Guid.NewGuid().ToString("N"), user, folder);

                    _tSessions.Add(tSession.Id, tSession);

                    // An unnamed thread is keyed by the new session id, which matches the name
                    // CreateThread gives the thread a few lines later.
                    string threadId = (!string.IsNullOrWhiteSpace(System.Threading.Thread.CurrentThread.Name) ? System.Threading.Thread.CurrentThread.Name : tSession.Id);

                    // A thread holds one session at a time, so its earlier session is terminated
                    // and the mapping is replaced, not added twice.
                    if (_tThreadSession.ContainsKey(threadId))
                    {
                        TSession s = GetSession(_tThreadSession[threadId]);

                        if (s != null)
                        {
                            s.Terminate();
                        }

                        _tThreadSession[threadId] = tSession.Id;
                    }
                    else
                    {
                        _tThreadSession.Add(threadId, tSession.Id);
                    }

                    // Also sets the session's ThreadId, which RemoveSession later uses to find and
                    // clear the thread mapping.
                    CreateThread(tSession);

                    //purge expired sessions
                    PurgeExpiredSessions();

                    LOG.Print("Create Session: " + tSession.Id, Level.INFO, LOG.SessionLog);

                }
                catch (Exception ex)
                {
                    string message = LOG.GenerateExceptionString(ex);
                    LOG.Print(message, Level.ERROR, LOG.SessionLog);
                    // Only the formatted message is kept; the original exception type is not
                    // passed on to the caller.
                    throw new Exception(message);
                }

                return tSession;
            }
        }
        /// <summary>
        /// Sets a thread's name only when it has none, because a thread name in .NET can be set
        /// once. The session then records whatever name the thread carries.
        /// </summary>
        private void CreateThread(TSession tSession)
        {
            if (string.IsNullOrWhiteSpace(System.Threading.Thread.CurrentThread.Name))
            {
                System.Threading.Thread.CurrentThread.Name = tSession.Id;
            }

            tSession.ThreadId = System.Threading.Thread.CurrentThread.Name;
        }
        private void PurgeExpiredSessions()
        {
            // Expired ids are gathered first because removing entries while enumerating the
            // dictionary would throw.
            List<string> expiredSessions = new List<string>();

            foreach (KeyValuePair<string, TSession> s in _tSessions)
            {
                if (s.Value != null && s.Value.IsExpired)
                {
                    expiredSessions.Add(s.Key);
                }
            }

            foreach (string sessionId in expiredSessions)
            {
                // Runs only from CreateSession, already under thisLock, so the id just collected
                // is still present.
                TSession session = GetSession(sessionId);

                RemoveSession(session);
                session.Dispose();

                LOG.Print(LOG.FormatSessionLog(sessionId, "Session Closed"), Level.INFO, LOG.SessionLog);
            }
        }
        /// <summary>
        /// Removes the session from both maps. A null session does nothing.
        /// </summary>
        internal void RemoveSession(TSession tSession)
        {
            lock (thisLock)
            {
                if (tSession == null)
                {
                    return;
                }

                string sessionId = tSession.Id;
                string threadId = tSession.ThreadId;

                if (_tThreadSession.ContainsKey(threadId))
                {
                    // The thread mapping is removed only if it still points at this session, so a
                    // newer session on the same thread stays reachable.
                    if (_tThreadSession[threadId].Equals(sessionId))
                    {
                        _tThreadSession.Remove(threadId);
                    }
                }
                _tSessions.Remove(sessionId);
            }
        }
        /// <summary>
        /// Reads the dictionary under thisLock.
        /// </summary>
        public TSession GetSession(string sessionId)
        {
            // Null or empty ids return null without taking the lock.
            if (string.IsNullOrEmpty(sessionId))
            {
                return null;
            }

            lock (thisLock)
            {
                if (_tSessions.ContainsKey(sessionId))
                {
                    return _tSessions[sessionId];
                }
            }

            return null;
        }
        internal void Activate()
        {
            TSession tSession = GetCurrentSession();

            if (tSession == null)
            {
                return;
            }

            Activate(tSession.Id);
        }
        /// <summary>
        /// Finds the session and renews its last access time. An unknown id throws. An expired
        /// session throws unless the calling thread's name equals the session's ThreadId; in that
        /// case it is kept alive.
        /// </summary>
        internal TSession Activate(string sessionId)
        {
            TSession tSession = GetSession(sessionId);

            if (tSession == null)
            {
                throw new Exception("Cannot find the sessionId " + sessionId);
            }

            //The session is already into the process of activate.
            //It should return the session and continue the current process to avoid dead loop process
            if (tSession.IsProcessActivate == true)
            {
                return tSession;
            }

            //Flag to state that it is in the process of activation
            tSession.IsProcessActivate = true;

            if (tSession.IsExpired)
            {
                //if is AdoManagerProcess renew last access to avoid problem of concurrency/lock
                bool isAdoManagerProcess = false;
                if (System.Threading.Thread.CurrentThread.IsAlive && !string.IsNullOrWhiteSpace(System.Threading.Thread.CurrentThread.Name) && System.Threading.Thread.CurrentThread.Name.Equals(tSession.ThreadId))
                {
                    isAdoManagerProcess = true;
                    tSession.KeepAlive();
                }

                if (!isAdoManagerProcess)
                {
                    tSession.IsProcessActivate = false;
                    throw new Exception("Session expired " + sessionId);
                }
            }

            /*for now all session are activated*/
            try
            {
                // Rebinds ThreadId to the activating thread's name, but the thread-to-session map
                // is left unchanged.
                CreateThread(tSession);

                tSession.KeepAlive();

                LOG.Print(LOG.FormatSessionLog(tSession, "Update Last Access Time"), Level.INFO, LOG.SessionLog);
                LOG.Print(LOG.FormatSessionLog(tSession, "Session Actived"), Level.INFO, LOG.SessionLog);
            }
            catch (Exception ex)
            {
                LOG.Print(LOG.FormatSessionLog(sessionId, ex.Message), Level.ERROR, LOG.SessionLog);
                tSession.IsProcessActivate = false;

                throw new Exception("Cannot activate Session \"" + sessionId + "\" ", ex);
            }

            //After activation, we back the session to the normal process mode
            tSession.IsProcessActivate = false;

            return tSession;
        }
        /// <summary>
        /// Obtener la sesión del thread actual.
        /// </summary>
        /// <returns></returns>
        public TSession GetCurrentSession()
        {
            // Only a thread named by CreateThread, or one named elsewhere and later mapped, can
            // resolve to a session.
            string threadId = System.Threading.Thread.CurrentThread.Name;

            if (string.IsNullOrEmpty(threadId))
            {
                return null;
            }

            string sessionId;

            lock (thisLock)
            {
                if (!_tThreadSession.TryGetValue(threadId, out sessionId))
                {
                    return null;
                }
            }

            return GetSession(sessionId);
        }
        public bool CheckCurrentSessionExsited()
        {
            return GetCurrentSession() != null;
        }
        public void TerminateSession()
        {
            TSession tSession = GetCurrentSession();

            if (tSession == null)
            {
                return;
            }

            RemoveSession(tSession);
            // Removal comes before Dispose, so GetSession no longer returns a session that is
            // being disposed.
            tSession.Dispose();

            LOG.Print(LOG.FormatSessionLog(tSession.Id, "Terminate Session"), Level.INFO, LOG.SessionLog);
        }

        internal TSession CreateDefaultSession()
        {
            // A null user and folder are passed through, and the new session also becomes the
            // current thread's session.
            TSession result = Instance.CreateSession(null, null);
            if (result != null)
            {
                result.IsDefaultSession = true;
            }
            return result;
        }

        /// <summary>
        /// Returns null, not an empty list, for an empty folder id or when no sessions exist at
        /// all. The dictionary is enumerated under thisLock.
        /// </summary>
        internal static IList<TSession> GetAllSessionInFolder(Guid folderId)
        {
            if (folderId == Guid.Empty || Instance == null)
            {
                return null;
            }
            var sessions = Instance.TSessions;

            if (sessions == null || sessions.Count == 0)
            {
                return null;
            }
            lock (Instance.thisLock)
            {
                // ToList copies the matches while the lock is held, so callers get a snapshot and
                // never enumerate the live dictionary.
                return sessions.Where(session => session.Value != null && session.Value.FolderId == folderId).Select(item => item.Value).ToList();
            }

        }
    }
}
