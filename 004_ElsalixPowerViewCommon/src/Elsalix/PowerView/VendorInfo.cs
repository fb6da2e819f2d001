namespace Elsalix.PowerView
{
    public class VendorInfo
    {
        public static string CompanyShort
        {
            get { return "VelraDex"; }
        }

        public static string CompanyLong
        {
            get { return "VelraDex B.V. Netherlands"; }
        }

        public static string CompanyUrl
        {
            get { return "http://www.vendor.example/"; }
        }

        public static string AppNameShort
        {
            get { return "PowerManager"; }
        }

        public static string AppNameLong
        {
            get { return "VelraDex PowerManager"; }
        }

        /// <summary>
        /// The running program's product version.
        /// </summary>
        public static string AppVersion
        {
            get { return System.Windows.Forms.Application.ProductVersion; }
        }

        /// <summary>
        /// Returns the same text as CompanyShort, but as a separate property it can differ without
        /// touching callers of the other.
        /// </summary>
        public static string AssemblyCompanyNamePrefix
        {
            get { return "VelraDex"; }
        }

        /// <summary>
        /// Returns the same text as AppNameShort.
        /// </summary>
        public static string AssemblyAppNamePrefix
        {
            get { return "PowerManager"; }
        }

        public static string Copyright
        {
            get { return "VelraDex B.V. Netherlands"; }
        }

        public static string Description
        {
            get { return "Application for downloading and analyzing VelraDex measurement data"; }
        }
    }
}
