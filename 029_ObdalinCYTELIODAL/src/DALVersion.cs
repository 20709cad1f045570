/*
 * Holds a four-part version number (major, minor, patch, build) and converts it to and from dotted
 * text. Parse fills missing trailing parts with zero. CompareTo and the ordering operators compare
 * versions part by part from Major to Build, so an earlier part decides before any later one is
 * looked at. Equals with UpgradeTarget.Minor and ToMMString use only the first two parts.
 */
using System;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    public class DALVersion
    {
        public int Major
        {
            get;
            set;
        }

        public int Minor
        {
            get;
            set;
        }

        public int Patch
        {
            get;
            set;
        }

        public int Build
        {
            get;
            set;
        }

        /// <summary>
        /// Leaves all four parts at zero.
        /// </summary>
        public DALVersion()
        {
        }

        public DALVersion(int major, int minor, int patch, int build)
        {
            Major = major;
            Minor = minor;
            Patch = patch;
            Build = build;
        }

        public override string ToString()
        {
            return string.Format("{0}.{1}.{2}.{3}", Major, Minor, Patch, Build);
        }

        public static DALVersion Parse(string version)
        {
            // Null or empty input returns null instead of throwing, so callers must check the
            // result.
            if (string.IsNullOrEmpty(version))
                return null;

            // Empty pieces are dropped, so "1..2" splits into two parts and parses as 1.2.0.0.
            string[] _split = version.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            // A single number such as "5" is rejected, because at least a major and a minor part
            // are required.
            if (_split.Length < 2)
                throw new InvalidCastException("Cannot cast value string to DALVersion");
            if (_split.Length == 2)
                return new DALVersion(Convert.ToInt32(_split[0]), Convert.ToInt32(_split[1]), 0, 0);
            if (_split.Length == 3)
                return new DALVersion(Convert.ToInt32(_split[0]), Convert.ToInt32(_split[1]), Convert.ToInt32(_split[2]), 0);
            return new DALVersion(Convert.ToInt32(_split[0]), Convert.ToInt32(_split[1]), Convert.ToInt32(_split[2]), Convert.ToInt32(_split[3]));
        }


        public bool Equals(DALVersion version, UpgradeTarget level)
        {
            if (level == UpgradeTarget.Minor)
                return Major == version.Major && Minor == version.Minor;
            else
                return Major == version.Major && Minor == version.Minor && Patch == version.Patch && Build == version.Build;
        }

        public string ToMMString()
        {
            return string.Format("{0}.{1}", Major, Minor);
        }

        public int CompareTo(DALVersion other)
        {
            // This uses the overloaded == below, so equal values give 0 even when they are
            // different instances.
            if (this == other)
                return 0;

            if (this.Major < other.Major)
                return -1;
            if (this.Major == other.Major && this.Minor < other.Minor)
                return -1;
            if (this.Major == other.Major && this.Minor == other.Minor && this.Patch < other.Patch)
                return -1;
            if (this.Major == other.Major && this.Minor == other.Minor && this.Patch == other.Patch && this.Build < other.Build)
                return -1;

            return 1;
        }

        public static bool operator <(DALVersion left, DALVersion right)
        {
            if (left.Major < right.Major)
                return true;
            if (left.Major == right.Major && left.Minor < right.Minor)
                return true;
            if (left.Major == right.Major && left.Minor == right.Minor && left.Patch < right.Patch)
                return true;

            return left.Major == right.Major && left.Minor == right.Minor && left.Patch == right.Patch && left.Build < right.Build;
        }

        public static bool operator >(DALVersion left, DALVersion right)
        {
            if (left.Major > right.Major)
                return true;
            if (left.Major == right.Major && left.Minor > right.Minor)
                return true;
            if (left.Major == right.Major && left.Minor == right.Minor && left.Patch > right.Patch)
                return true;

            return left.Major == right.Major && left.Minor == right.Minor && left.Patch == right.Patch && left.Build > right.Build;
        }


        /// <summary>
        /// Compares values, not references. A null operand equals only another null; CompareTo
        /// still throws when other is null.
        /// </summary>
        public static bool operator ==(DALVersion left, DALVersion right)
        {
            if (ReferenceEquals(left, right))
                return true;
            if ((object)left == null || (object)right == null)
                return false;
            return left.Major == right.Major && left.Minor == right.Minor && left.Patch == right.Patch && left.Build == right.Build;
        }

        public static bool operator !=(DALVersion left, DALVersion right)
        {
            return !(left == right);
        }

        public static bool operator <=(DALVersion left, DALVersion right)
        {
            if (left.Major < right.Major)
                return true;
            if (left.Major == right.Major && left.Minor < right.Minor)
                return true;
            if (left.Major == right.Major && left.Minor == right.Minor && left.Patch < right.Patch)
                return true;

            // Follows the same order as <, but the final Build test also accepts equality, so
            // identical versions satisfy <=.
            return left.Major == right.Major && left.Minor == right.Minor && left.Patch == right.Patch && left.Build <= right.Build;
        }

        public static bool operator >=(DALVersion left, DALVersion right)
        {
            if (left.Major > right.Major)
                return true;
            if (left.Major == right.Major && left.Minor > right.Minor)
                return true;
            if (left.Major == right.Major && left.Minor == right.Minor && left.Patch > right.Patch)
                return true;

            // Mirrors <= in the opposite direction, so identical versions also satisfy >=.
            return left.Major == right.Major && left.Minor == right.Minor && left.Patch == right.Patch && left.Build >= right.Build;
        }

        public override int GetHashCode()
        {
            return int.Parse(string.Format("{0}{1}{2}{3}", Major, Minor, Patch, Build));
        }
    }
}
