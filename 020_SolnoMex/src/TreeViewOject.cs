/*
 * A COM-visible tree node that stores six strings for one tree-view item plus a list of child
 * nodes. Callers build a hierarchy by calling AddChild on a node, and reach deeper levels by
 * fetching a child and calling AddChild on it. Children can then be read by position, or found by
 * key or by text. Every lookup searches only the direct children of the node it is called on. Each
 * lookup returns null when nothing matches or when the node has no children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace SolnoMex
{
    [Guid("00790e2d-d34b-4c66-aca8-2e879aba3b15")]
    [ComVisible(true)]
    public class TreeViewOject : ITreeViewObject
    {
        private string _relative;
        private string _relationship;
        private string _key;
        private string _text;
        private string _image;
        private string _selectedimage;
        /// <summary>
        /// Stays null until the first AddChild, so every reader checks for null before touching it
        /// and treats that case as zero children.
        /// </summary>
        private List<TreeViewOject> _child = null;

        #region Constructor
        /// <summary>
        /// Starts every field as an empty string rather than null, so Key and Text can be compared
        /// in the lookups.
        /// </summary>
        public TreeViewOject()
        {
            _relative = "";
            _relationship = "";
            _key = "";
            _text = "";
            _image = "";
            _selectedimage = "";
        }

        public TreeViewOject(string strRelative, string strrelationship, string strkey, string strText, string strImage, string strSelectedimage)
        {
            _relative = strRelative;
            _relationship = strrelationship;
            _key = strkey;
            _text = strText;
            _image = strImage;
            _selectedimage = strSelectedimage;
        }
        #endregion

        public void AddChild(string strRelative, string strrelationship, string strkey, string strText, string strImage, string strSelectedimage)
        {
            // Creates the list lazily. Each call appends a new node built from the six strings. No
            // existing node can be attached, and duplicate keys are accepted.
            if (_child == null) _child = new List<TreeViewOject>();
            _child.Add(new TreeViewOject(strRelative, strrelationship, strkey, strText, strImage, strSelectedimage));
        }

        #region Properties

        public string Selectedimage
        {
            get { return _selectedimage; }
            set { _selectedimage = value; }
        }

        public string Image
        {
            get { return _image; }
            set { _image = value; }
        }

        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }

        public string Relationship
        {
            get { return _relationship; }
            set { _relationship = value; }
        }

        public string Relative
        {
            get { return _relative; }
            set { _relative = value; }
        }
        #endregion

        /// <summary>
        /// Returns 0 for a node that never received a child, because the list was never created.
        /// </summary>
        public int GetChildCount()
        {
            if (_child != null) return _child.Count();
            else return 0;
        }

        /// <summary>
        /// Valid indexes run from 0 to count minus one. A negative or too-large index returns null
        /// rather than throwing. For example, with two children, index 2 gives null.
        /// </summary>
        public TreeViewOject getChildAtIndex(int nIndex)
        {
            if (_child != null)
                if (nIndex >= 0 && nIndex < _child.Count())
                {
                    return _child.ElementAt(nIndex);
                }
            return null;
        }

        /// <summary>
        /// Behaves exactly like getChildAtIndex, with the same bounds check and the same null
        /// result.
        /// </summary>
        public TreeViewOject getChild(int nIndex)
        {
            if (_child != null)
                if (nIndex >= 0 && nIndex < _child.Count())
                {
                    return _child.ElementAt(nIndex);
                }
            return null;
        }

        /// <summary>
        /// Scans the children in insertion order and returns the first one whose Key compares equal
        /// through string.CompareTo, which is culture-sensitive. When two children share a key, the
        /// later one is never returned.
        /// </summary>
        public TreeViewOject getChild(string strWithKey)
        {
            if (_child != null)
            {
                for (int n = 0; n < _child.Count(); n++)
                {
                    if (_child.ElementAt(n).Key.CompareTo(strWithKey) == 0)
                    {
                        return _child.ElementAt(n);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Does the same first-match scan as the key lookup, but compares Text instead.
        /// </summary>
        public TreeViewOject getChildWithText(string strWithText)
        {
            if (_child != null)
            {
                for (int n = 0; n < _child.Count(); n++)
                {
                    if (_child.ElementAt(n).Text.CompareTo(strWithText) == 0)
                    {
                        return _child.ElementAt(n);
                    }
                }
            }
            return null;
        }
    }
}
