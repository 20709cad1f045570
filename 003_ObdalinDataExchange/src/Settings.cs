/*
 * Wraps a private List of Setting for COM with count, index, add and clear methods; items keep
 * insertion order.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Obdalin.DataExchange
{
    /// <summary>
    /// COM list of Setting.
    /// </summary>
    [Guid("E4FFE2E8-5DD5-48C0-ADE2-573EC2996BA1")]
    [ComVisible(true)]
    public class Settings : ISettings
    {
        private readonly List<Setting> _settings = new List<Setting>();

        public int Count()
        {
            return _settings.Count;
        }

        /// <summary>
        /// Bad indexes return null rather than throwing; Add accepts null and duplicates, so a null
        /// item can also come back.
        /// </summary>
        public Setting Item(int index)
        {
            if (index < 0 || index >= _settings.Count) return null;
            return _settings[index];
        }

        public void Add(Setting settingToAdd)
        {
            _settings.Add(settingToAdd);
        }

        public void Clear()
        {
            _settings.Clear();
        }
    }
}
