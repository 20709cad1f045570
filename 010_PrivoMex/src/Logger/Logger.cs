using System;
using System.Security.Cryptography;
using System.Collections.Generic;
using log4net;
using log4net.Plugin;
using System.Reflection.Emit;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;
namespace PrivoMex.Logger
{
    /// <summary>
    /// Thin static wrapper over log4net that keeps one ILog per type argument T, so each entry is
    /// tagged with the caller's type.
    /// </summary>
    public class Logger
    {
        /// <summary>
        /// Shared by every caller; access is guarded by a lock on the dictionary itself.
        /// </summary>
        protected static Dictionary<Type, ILog> _logs = new Dictionary<Type, ILog>();
        protected static bool isInitialized = false;

        /// <summary>
        /// Configures log4net from the application config on the first call only, then caches the
        /// logger for T.
        /// </summary>
        protected static ILog Get<T>()
        {
            if (!isInitialized)
            {
                log4net.Config.XmlConfigurator.Configure();
                isInitialized = true;
            }
            // Checked before adding so a second request for the same T reuses the cached logger
            // instead of throwing on a duplicate key.
            lock (_logs)
            {
                if (!_logs.ContainsKey(typeof(T)))
                {
                    var log = LogManager.GetLogger(typeof(T));
                    _logs.Add(typeof(T), log);
                }
                return _logs[typeof(T)];
            }
        }

        public static void Info<T>(string log)
        {
            Logger.Get<T>().Info(log);
        }
        public static void Debug<T>(string log)
        {
            Logger.Get<T>().Debug(log);
        }
        public static void Error<T>(string log)
        {
            Logger.Get<T>().Error(log);
        }
        public static void Warn<T>(string log)
        {
            Logger.Get<T>().Warn(log);
        }
        /// <summary>
        /// The Log overloads skip a null entry silently and write the entry serialised as a JSON
        /// object.
        /// </summary>
        public static void Info<T>(Log log)
        {
            if (log != null)
                Logger.Get<T>().Info(log.ToString());
        }
        public static void Debug<T>(Log log)
        {
            if (log != null)
                Logger.Get<T>().Debug(log.ToString());
        }
        public static void Error<T>(Log log)
        {
            if (log != null)
                Logger.Get<T>().Error(log.ToString());
        }
        public static void Warn<T>(Log log)
        {
            if (log != null)
                Logger.Get<T>().Warn(log.ToString());
        }

        /// <summary>
        /// Structure to Log, log are formatted in Json.<br/>
        /// All property are optional
        /// </summary>
        public class Log
        {
            protected Dictionary<string, string> _values = new Dictionary<string, string>();

            public Log()
            {

            }

            /// <summary>
            /// Initialise la log en supprimant les anciennes valeurs (dictionnaire)
            /// L'initialisation est recommandée pour chaque "nouvelle" log
            /// </summary>
            /// <param name="message">Message de la log</param>
            /// <param name="method">Methode appelante de la log</param>
            /// <param name="folder">Dossier de travail</param>
            /// <param name="bookyear">Exercice</param>
            /// <param name="bookyearnum">Numéro de l'exercice</param>
            /// <returns></returns>
            public Log InitLog(string message, string method, string folder = "", string bookyear = "", string bookyearnum = "")
            {
                // Only clears earlier values; none of the parameters are stored, so callers must
                // add them with AddValue.
                _values.Clear();
                return this;
            }

            /// <summary>
            /// Initialise une log avec des valeurs
            /// </summary>
            /// <param name="key"></param>
            /// <param name="value"></param>
            public Log(string key, string value)
            {
                this.AddValue(key, value);
            }

            /// <summary>
            /// Ajout une valeur a la log
            /// </summary>
            /// <param name="key"></param>
            /// <param name="value"></param>
            /// <returns></returns>
            public Log AddValue(string key, string value)
            {
                // Keys are trimmed on every access, so " a" and "a" name the same entry.
                if (_values.ContainsKey(key.Trim()))
                {
                    // Replacing an existing key keeps a null or empty value as is, and ToString
                    // then drops that key.
                    _values[key.Trim()] = value?.Trim();
                }
                else
                {
                    // A new key with a null or empty value is stored as "null_or_empty", so it
                    // still shows in the JSON.
                    if (string.IsNullOrEmpty(value))
                        value = "null_or_empty";
                    _values.Add(key.Trim(), value.Trim());
                }
                return this;
            }

            /// <summary>
            /// Recupéré une valeur a partir de la clée indiquée
            /// </summary>
            /// <param name="key"></param>
            /// <returns></returns>
            public string GetValue(string key)
            {
                // A missing key returns an empty string rather than null.
                if (_values.ContainsKey(key.Trim()))
                {
                    return _values[key.Trim()];
                }
                return "";
            }

            /// <summary>
            /// Sérialise la log en Json
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                JObject jobject = new JObject();

                foreach (var keypair in _values)
                {
                    // Entries whose value is null or empty are left out of the JSON, e.g.
                    // {"a":"1","b":""} serialises as {"a":"1"}.
                    if (!string.IsNullOrEmpty(keypair.Value))
                        jobject.Add(keypair.Key, keypair.Value);
                }

                return JsonConvert.SerializeObject(jobject);
            }



        }
    }
}
