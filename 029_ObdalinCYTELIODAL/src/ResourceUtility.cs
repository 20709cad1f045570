/*
 * Loads SQL scripts embedded in the assembly and joins them into upgrade and downgrade batches.
 * The part of each resource name after the DBUpgrade or DBDowngrade prefix carries a version,
 * which ScanVersion and the regexes turn back into numbers. GetUpgradeResources keeps upgrade
 * scripts newer than a given version and concatenates them in version order. GetDowngradeResources
 * walks major and minor numbers downward and concatenates the downgrade scripts it finds. The
 * other helpers list, read and fill in script text by resource name.
 */
using log4net;
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    internal static class ResourceUtility
    {
        private static ILog log = LogManager.GetLogger(typeof(UpgradeController));

        /// <summary>
        /// Captures Major and Minor from text such as '._2._4'. The unescaped dots match any
        /// character, and the match may start anywhere in the string.
        /// </summary>
        private static Regex _global_name_regex = new Regex(@"._(?<Major>\d+)._(?<Minor>\d+)");
        /// <summary>
        /// Same as the global pattern, with a third number captured as Patch.
        /// </summary>
        private static Regex _root_name_regex = new Regex(@"._(?<Major>\d+)._(?<Minor>\d+).(?<Patch>\d+)");

        internal static Assembly CurrentAssembly
        {
            get { return typeof(ResourceUtility).Assembly; }
        }

        /// <summary>
        /// Concatenates every matching upgrade script newer than fromVersion, in version
        /// order. It throws when no script exists or when none is newer.
        /// </summary>
        internal static string GetUpgradeResources(DALVersion fromVersion, UpgradeTarget type)
        {
            string result = string.Empty;
            // Global scripts must end in '_global.sql' and all others in '_.sql'. Both the prefix
            // and this suffix are cut away before the version is read.
            string fileEndFilter = type == UpgradeTarget.Global ? "_global.sql" : "_.sql";
            string nameFilterString = string.Format("{0}.{1}", GetResourcesPath(), "DBUpgrade");
            string[] resourceNames = GetResourceNames(nameFilterString, fileEndFilter);
            // Finding no scripts and finding none newer both throw the same exception, so a caller
            // never receives an empty batch.
            if (resourceNames.Length == 0)
            {
                throw new Exception("Unable to find upgrade resources");
            }

            List<string> filteredResourceNames = new List<string>();

            foreach (string resourceName in resourceNames)
            {
                DALVersion version = ScanVersion(resourceName.Replace(nameFilterString, string.Empty).Replace(fileEndFilter, string.Empty), type);
                // Only scripts strictly newer by DALVersion's < operator are kept; one at exactly
                // fromVersion is skipped.
                if (fromVersion < version)
                {
                    filteredResourceNames.Add(resourceName);
                }
            }

            if (filteredResourceNames.Count == 0)
            {
                throw new Exception("Unable to find upgrade resources");
            }

            // Sorts by the version read from each name, so "_9" comes before "_10". Names with
            // equal versions keep ordinal name order.
            filteredResourceNames.Sort((a, b) =>
            {
                DALVersion va = ScanVersion(a.Replace(nameFilterString, string.Empty).Replace(fileEndFilter, string.Empty), type);
                DALVersion vb = ScanVersion(b.Replace(nameFilterString, string.Empty).Replace(fileEndFilter, string.Empty), type);
                if (va < vb) return -1;
                if (vb < va) return 1;
                return string.CompareOrdinal(a, b);
            });

            foreach (string resourceName in filteredResourceNames)
            {
                // Each script is trimmed and followed by one newline.
                result += GetResourceFromFullName(resourceName).Trim();
                result += Environment.NewLine;
            }

            return result;
        }

        /// <summary>
        /// Collects the downgrade scripts from the given version down to the target version
        /// </summary>
        /// <param name="fromVersion"></param>
        /// <param name="toVersion"></param>
        /// <returns></returns>
        internal static string GetDowngradeResources(DALVersion fromVersion, DALVersion toVersion)
        {
            string result = string.Empty;
            string assemblyName = CurrentAssembly.ManifestModule.Name.Replace(".dll", string.Empty).Replace(".DLL", string.Empty);
            int lowestMinor = 0;
            // Walks from fromVersion down to toVersion. The starting major begins its minor loop at
            // fromVersion.Minor, lower majors at their highest scripted minor, and only the target
            // major stops at toVersion.Minor.
            for (int major = fromVersion.Major; major >= toVersion.Major; major--)
            {
                // For every major above the target, lowestMinor stays 0, so those majors run down
                // to minor 0.
                if (major == toVersion.Major)
                {
                    lowestMinor = toVersion.Minor;
                }
                // Example: from 3.2 to 2.1 visits minors 3.2, 3.1 and 3.0, then 2.m down to 2.1,
                // where m comes from GetHighestDowngradeMinor(2). If fromVersion.Major is below
                // toVersion.Major, nothing is visited and the result is empty.
                int startMinor = major == fromVersion.Major ? fromVersion.Minor : GetHighestDowngradeMinor(major);
                for (int minor = startMinor; minor >= lowestMinor; minor--)
                {
                    // Matching by prefix picks up every script of this major and minor, which are
                    // then sorted by name in descending order.
                    string prefix = string.Format("{0}.{1}.{2}._{3}._{4}", assemblyName, "Resources", "DBDowngrade", major, minor);
                    List<string> resourceNames = CurrentAssembly.GetManifestResourceNames()
                        .Where(s => s.StartsWith(prefix))
                        .OrderByDescending(x => x)
                        .ToList();
                    // At the target minor, removes toVersion.Patch names from the end of the list,
                    // which are the lowest-sorting ones. Example: with Patch 2 and names [c, b,
                    // a], a and b go and only c runs. A Patch larger than the number of names
                    // makes RemoveAt receive -1 and throw.
                    if (major == toVersion.Major && minor == lowestMinor)
                    {
                        for (int i = 0; i < toVersion.Patch; i++)
                        {
                            resourceNames.RemoveAt(resourceNames.Count - 1);
                        }
                    }
                    foreach (string resourceName in resourceNames)
                    {
                        using (Stream stream = CurrentAssembly.GetManifestResourceStream(resourceName))
                        {
                            if (stream == null)
                            {
                                throw new NullReferenceException("Cannot create tream");
                            }
                            using (StreamReader reader = new StreamReader(stream))
                            {
                                // Unlike the upgrade batch, each script's text is appended
                                // untrimmed.
                                result += reader.ReadToEnd();
                                result += Environment.NewLine;
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Scans every downgrade resource and returns the largest minor found for the given major,
        /// or 0 when there is none.
        /// </summary>
        private static int GetHighestDowngradeMinor(int major)
        {
            string downgradePrefix = string.Format("{0}.{1}", GetResourcesPath(), "DBDowngrade");
            int highest = 0;
            foreach (string name in CurrentAssembly.GetManifestResourceNames().Where(s => s.StartsWith(downgradePrefix)))
            {
                // The regex runs on the name without its prefix; names it does not match are
                // ignored instead of throwing.
                Match m = _global_name_regex.Match(name.Substring(downgradePrefix.Length));
                if (m.Success && Convert.ToInt32(m.Groups[@"Major"].Value) == major)
                {
                    highest = Math.Max(highest, Convert.ToInt32(m.Groups[@"Minor"].Value));
                }
            }
            return highest;
        }

        private static DALVersion ScanVersion(string path, UpgradeTarget type)
        {
            try
            {
                DALVersion version = new DALVersion();
                if (type == UpgradeTarget.Global)
                {
                    // A failed match leaves both groups empty, and Convert.ToInt32 then throws
                    // FormatException, which reaches the caller.
                    Match regexMatch = _global_name_regex.Match(path);
                    version.Major = Convert.ToInt32(regexMatch.Groups[@"Major"].Value);
                    version.Minor = Convert.ToInt32(regexMatch.Groups[@"Minor"].Value);
                }
                else
                {
                    // Example: '._3._2.5_1' trims to '3._2.5_1' and splits into '3', '_2' and
                    // '5_1', giving Major 3, Minor 2, Patch 5 and Build 1. Fewer than three dot
                    // parts, or any non-numeric part, throws.
                    path = path.TrimStart('.').TrimStart('_');
                    string[] paths = path.Split('.');
                    version.Major = Convert.ToInt32(paths[0]);
                    version.Minor = Convert.ToInt32(paths[1].TrimStart('_'));
                    string[] subpaths = paths[2].Split('_');
                    version.Patch = Convert.ToInt32(subpaths[0]);
                    // Build is set only when the third part holds exactly one underscore;
                    // otherwise it keeps the value from the DALVersion constructor.
                    if (subpaths.Length == 2)
                    {
                        version.Build = Convert.ToInt32(subpaths[1]);
                    }
                }
                return version;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// reads embedded resource(file resource)'s names
        /// </summary>
        /// <param name="filter">full name prefix of resources</param>
        /// <param name="endWithFilter">the end string of resources</param>
        /// <returns>string[] resource name array</returns>
        internal static string[] GetResourceNames(string filter, string endWithFilter)
        {
            try
            {
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("Loading resources filtered by prefix: {0}", filter);
                }
                // A name must pass both the prefix and the suffix test; order is whatever
                // GetManifestResourceNames returns.
                return CurrentAssembly.GetManifestResourceNames().Where(s => s.StartsWith(filter) && s.EndsWith(endWithFilter)).ToArray();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// get resource path
        /// </summary>
        /// <returns></returns>
        private static string GetResourcesPath()
        {
            // Strips the .dll extension from the module file name and appends '.Resources'. The
            // lookups in this class build their prefixes in this form.
            string assemblyName = CurrentAssembly.ManifestModule.Name.Replace(".dll", string.Empty).Replace(".DLL", string.Empty);
            return string.Format("{0}.{1}", assemblyName, "Resources");
        }

        /// <summary>
        /// Read a resource by full name
        /// </summary>
        /// <param name="resourceName"></param>
        /// <returns></returns>
        internal static string GetResourceFromFullName(string resourceName)
        {
            string resourceContent = string.Empty;
            System.IO.Stream stream = CurrentAssembly.GetManifestResourceStream(resourceName);
            // A missing resource is logged and returned as null rather than thrown, so callers
            // must handle null.
            if (stream == null)
            {
                log.WarnFormat("Unable to read resource {0}", resourceName);
                return null;
            }
            using (System.IO.StreamReader reader = new System.IO.StreamReader(stream))
            {
                resourceContent = reader.ReadToEnd();
                reader.Close();
            }
            return resourceContent;
        }

        /// <summary>
        /// Read a resource by Partial name
        /// </summary>
        /// <param name="resourcePartialName"></param>
        /// <returns></returns>
        internal static string GetResourceFromPartialName(string resourcePartialName)
        {
            var assemblyName = CurrentAssembly.ManifestModule.Name.Replace(".dll", string.Empty).Replace(".DLL", string.Empty);
            // Only '<module>.Resources.' is prepended, so the partial name must spell out the rest
            // of the resource name exactly.
            var prefix = string.Format("{0}.{1}.", assemblyName, "Resources");
            return GetResourceFromFullName(string.Format("{0}{1}", prefix, resourcePartialName));
        }

        /// <summary>
        /// Script format can be "Select $(ID) from xxx", so "$"+parameter in scritp is Parameter King, using this function to set value
        /// </summary>
        /// <param name="text"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        internal static string SetValueToScript(string text, string key, object value)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentException("Invalid key.");
            }
            // Replaces every '$(key)' in text with value.ToString(), and a null value with an
            // empty string. Example: 'Select $(ID) from t' with key ID and value 5 gives 'Select 5
            // from t'. An empty key throws ArgumentException.
            string title = string.Format("$({0})", key);
            if (value == null)
            {
                value = string.Empty;
            }
            return text.Replace(title, value.ToString());
        }
    }
}
