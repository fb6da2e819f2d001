namespace Elsalix.PowerView.Analyzer.Properties
{
    using System.Drawing;
    using System.Resources;

    /// <summary>
    /// The vendor's images: the application icon, the splash picture and the logo of the welcome
    /// page, read from VendorImages.resx.
    /// </summary>
    internal class VendorImages
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("Elsalix.PowerView.Analyzer.Properties.VendorImages", typeof(VendorImages).Assembly);
                return resourceMan;
            }
        }

        internal static Icon ApplicationIcon
        {
            get { return (Icon)ResourceManager.GetObject("ApplicationIcon"); }
        }

        internal static Bitmap SplashBitmap
        {
            get { return (Bitmap)ResourceManager.GetObject("SplashBitmap"); }
        }

        internal static Bitmap Logo_72x72
        {
            get { return (Bitmap)ResourceManager.GetObject("Logo_72x72"); }
        }
    }
}
