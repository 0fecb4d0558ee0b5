/*
 * Parses a dotted version string of one to four integer parts into major, minor, revision and
 * build numbers, then compares, prints and hashes those values. Parsing happens only in the
 * internal constructor and no setters exist, so an instance never changes after creation. The
 * third part is stored as the revision and the fourth as the build. CompareTo orders by major,
 * minor, revision, then build, and ToString writes the build only when one was parsed.
 */
using System;
using System.Text;

namespace Ixbeza.IEC61131.IdeUtil
{
    public class ProductVersion : System.IComparable<ProductVersion>
    {
        /// <summary>
        /// Parts that are not parsed stay at zero, except the build, which the constructor sets to
        /// -1 to mark it absent.
        /// </summary>
        private int majorVersionNumber_;
        private int minorVersionNumber_;
        private int buildNumber_;
        private int revisionNumber_;

        /// <summary>
        /// Only code in this assembly, such as ProductVersionFactory, can construct instances; a
        /// null string throws ArgumentNullException before any parsing.
        /// </summary>
        internal ProductVersion(string version)
        {
            if (version == null)
            {
                throw new ArgumentNullException();
            }

            // Each step takes the text before the next period and returns early once no period is
            // left. For "2.5" the result is major 2, minor 5, revision 0, build -1; for
            // "1.2.3.4.5" the build is 4 and the fifth part is ignored.
            try
            {
                // Get initial defaults.
                buildNumber_ = -1;

                // Get major version number.
                int endIndex = version.IndexOf(".");
                // If there is no period in the string the version is only the major version number.
                if (endIndex == -1)
                {
                    majorVersionNumber_ = Convert.ToInt32(version);
                    return;
                }
                else
                {
                    majorVersionNumber_ = Convert.ToInt32(version.Substring(0, endIndex));
                    version = version.Substring(endIndex + 1);
                }

                // Get minor version number.
                endIndex = version.IndexOf(".");
                // If there is no period in the string the version is only the major and minor version numbers.
                if (endIndex == -1)
                {
                    minorVersionNumber_ = Convert.ToInt32(version);
                    return;
                }
                else
                {
                    minorVersionNumber_ = Convert.ToInt32(version.Substring(0, endIndex));
                    version = version.Substring(endIndex + 1);
                }

                // Get revision number.
                endIndex = version.IndexOf(".");
                // If there is no period in the string the version is only the major, minor, and revision numbers.
                if (endIndex == -1)
                {
                    revisionNumber_ = Convert.ToInt32(version);
                    return;
                }
                else
                {
                    revisionNumber_ = Convert.ToInt32(version.Substring(0, endIndex));
                    version = version.Substring(endIndex + 1);
                }

                // Get build number.
                endIndex = version.IndexOf(".");
                // If there is no period in the string the version is only the major, minor, revision, and build numbers.
                if (endIndex == -1)
                {
                    buildNumber_ = Convert.ToInt32(version);
                    return;
                }
                else
                {
                    buildNumber_ = Convert.ToInt32(version.Substring(0, endIndex));
                }
            }
            catch
            {
                // Any parse failure, such as an empty segment in "1..2", a non-numeric part or a
                // value beyond the Int32 range, surfaces here as a plain ArgumentException.
                throw new ArgumentException();
            }
        }

        public int MajorVersionNumber
        {
            get
            {
                return majorVersionNumber_;
            }
        }

        public int MinorVersionNumber
        {
            get
            {
                return minorVersionNumber_;
            }
        }

        public int RevisionNumber
        {
            get
            {
                return revisionNumber_;
            }
        }

        public int BuildNumber
        {
            get
            {
                return buildNumber_;
            }
        }

        /// <summary>
        /// Returns false for null or for any object that is not a ProductVersion.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is ProductVersion == false)
            {
                return false;
            }
            ProductVersion otherVersion = (ProductVersion)obj;

            return
                majorVersionNumber_.Equals(otherVersion.MajorVersionNumber) &&
                minorVersionNumber_.Equals(otherVersion.MinorVersionNumber) &&
                revisionNumber_.Equals(otherVersion.RevisionNumber);
        }

        public override int GetHashCode()
        {
            return
                29 +
                majorVersionNumber_.GetHashCode() * 17 +
                minorVersionNumber_.GetHashCode() * 17 +
                buildNumber_.GetHashCode() * 17 +
                revisionNumber_.GetHashCode() * 17;
        }

        public int CompareTo(ProductVersion other)
        {
            if (majorVersionNumber_ != other.MajorVersionNumber)
            {
                return majorVersionNumber_.CompareTo(other.MajorVersionNumber);
            }
            if (minorVersionNumber_ != other.MinorVersionNumber)
            {
                return minorVersionNumber_.CompareTo(other.MinorVersionNumber);
            }
            if (revisionNumber_ != other.RevisionNumber)
            {
                return revisionNumber_.CompareTo(other.RevisionNumber);
            }
            if (buildNumber_ != other.BuildNumber)
            {
                return buildNumber_.CompareTo(other.BuildNumber);
            }
            return 0;
        }

        public override string ToString()
        {
            StringBuilder versionString = new StringBuilder();
            versionString.Append(majorVersionNumber_);
            versionString.Append(".");
            versionString.Append(minorVersionNumber_);
            versionString.Append(".");
            versionString.Append(revisionNumber_);
            if (buildNumber_ != -1)
            {
                versionString.Append(".");
                versionString.Append(buildNumber_);
            }
            return versionString.ToString();
        }

        /// <summary>
        /// Builds a new instance on each call; its string matches
        /// VersionNumbers.Firmware.XmlVersionTagSupported.
        /// </summary>
        public static ProductVersion GetLatestKnownVersion()
        {
            return new ProductVersion("1.0.6.1");
        }
    }
}
