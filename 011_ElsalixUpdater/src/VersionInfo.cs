/*
 * Version labels with vendor and architecture tags. A tag named Neutral is compatible with every
 * tag, so a compatibility check passes when each tag pair matches by name or either side is
 * Neutral. Newer-than needs compatibility plus a numerically higher version. The two subclasses
 * narrow compatibility to the same major, or the same major and minor, number.
 */
using System;

namespace Elsalix.Updater
{
	public class CompatibilityInfo : ICompatibilityInfo, IEquatable<ICompatibilityInfo>
	{
		private static string _NeutralName { get { return "Neutral"; } }

        public virtual string Name
        {
            get { return _name; }
        }

		/// <summary>
		/// Returns a new instance on each read; Equals compares by name, so separate instances
		/// still match.
		/// </summary>
		public static CompatibilityInfo Neutral
		{
			get { return new CompatibilityInfo(_NeutralName); }
		}

		public virtual bool IsCompatibleWith(ICompatibilityInfo other)
		{
			if (other == null) return false;
            // Unlike Equals, Neutral acts as a wildcard here: x64 is compatible with Neutral but
            // not equal to it.
            return IsNeutral || other.IsNeutral || Name.Equals(other.Name);
		}

		public CompatibilityInfo() : this(_NeutralName)
		{
		}

        private readonly string _name = _NeutralName;

	    public CompatibilityInfo(string name)
	    {
	        // A null name becomes Neutral, so Name is never null and GetHashCode cannot throw on
	        // it.
	        _name = name ?? _NeutralName;
	    }

		public override string ToString()
		{
			return _name;
		}

        public virtual bool IsNeutral { get { return Name == _NeutralName; } }

        #region Implementation of IEquatable<ICompatibilityInfo>

        public bool Equals(ICompatibilityInfo other)
        {
            if (other==null) return false;
            // An exact, case-sensitive name comparison, which fits GetHashCode being based on
            // Name.
            return other.Name == Name;
        }

        #endregion

        public override bool Equals(object obj)
        {
            return Equals(obj as ICompatibilityInfo);
        }

        public override int GetHashCode()
        {
            return Name.GetHashCode();
        }
    }

    public class VersionInfo : IVersionInfo
	{
		private string _version = "";
		private ICompatibilityInfo _vendor = CompatibilityInfo.Neutral;
		private ICompatibilityInfo _architecture = CompatibilityInfo.Neutral;

		public static IVersionInfo Unknown
		{
			// New instance each time; callers compare its Version text, not the object.
			get { return new VersionInfo("0.0.0.0"); }
		}

		public VersionInfo(string version) : this(version, CompatibilityInfo.Neutral, CompatibilityInfo.Neutral)
		{
		}

		public VersionInfo(string version, ICompatibilityInfo vendor, ICompatibilityInfo arhitecture)
		{
			_version = version;
			_vendor = vendor;
			_architecture = arhitecture;
		}

		public virtual bool IsCompatibleWith(IVersionInfo other)
		{
			if (other == null) return false;

            return Vendor.IsCompatibleWith(other.Vendor) &&
				Architecture.IsCompatibleWith(other.Architecture);
		}

		public virtual bool IsNewerThan(IVersionInfo other)
		{
			try 
			{
				// IsCompatibleWith is virtual, so in the subclasses newer also means the same
				// major or major-minor line.
				return IsCompatibleWith(other) &&
                    new Version(Version) > new Version(other.Version);
			}
			catch
			{
				// Any parse failure reports not newer, for example an empty version or a single
				// component such as 2, which System.Version rejects.
				return false;
			}
		}

		public override string ToString()
		{
			// Example: vendor x, architecture x64 and version 2.1 give x.2.1(x64); neutral parts
			// are left out.
			string vendor = (Vendor.IsNeutral ? "" : Vendor.Name + ".");
			string arhitecture = (Architecture.IsNeutral ? "" : "(" + Architecture.Name + ")");
            return string.Format("{0}{1}{2}", vendor, Version, arhitecture);
		}

		public virtual string Version
		{
			get { return _version; }
            set { _version = value; }
		}

		public virtual ICompatibilityInfo Vendor
		{
			get { return _vendor; }
		    set { _vendor = value; }
		}

		public virtual ICompatibilityInfo Architecture
		{
			get { return _architecture; }
            set { _architecture = value; }
        }
	}

    public class MajorVersionInfo : VersionInfo
	{
        public MajorVersionInfo(string version) : base(version)
		{
		}

        public MajorVersionInfo(string version, ICompatibilityInfo vendor, ICompatibilityInfo architecture)
            : base(version, vendor, architecture)
		{
		}

		public override bool IsCompatibleWith(IVersionInfo other)
		{
			try
			{
                // Example: 2.5 and 2.9 are compatible, but 3.0 is not; a parse failure counts as
                // incompatible.
                return base.IsCompatibleWith(other) &&
                    new Version(Version).Major == new Version(other.Version).Major;
			}
			catch
			{
				return false;
			}
		}
	}

    public class MajorMinorVersionInfo : VersionInfo
    {
        public MajorMinorVersionInfo(string version) : base(version)
        {
        }

        public MajorMinorVersionInfo(string version, ICompatibilityInfo vendor, ICompatibilityInfo architecture)
            : base(version, vendor, architecture)
        {
        }

        public override bool IsCompatibleWith(IVersionInfo other)
        {
            try
            {
                // Example: 2.5.1 and 2.5.7 are compatible, but 2.6.0 is not.
                return base.IsCompatibleWith(other) &&
                    new Version(Version).Major == new Version(other.Version).Major &&
                    new Version(Version).Minor == new Version(other.Version).Minor;
            }
            catch
            {
                return false;
            }
        }
    }
}
