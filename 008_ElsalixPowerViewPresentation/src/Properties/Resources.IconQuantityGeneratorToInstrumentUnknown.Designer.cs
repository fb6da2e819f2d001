namespace Elsalix.PowerView.Presentation.Properties {
    internal partial class Resources {

        internal static System.Drawing.Bitmap IconQuantityGeneratorIpSmall {
            get {
                object obj = ResourceManager.GetObject("IconQuantityGeneratorIpSmall", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap IconQuantityMotorIpSmall {
            get {
                object obj = ResourceManager.GetObject("IconQuantityMotorIpSmall", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap IconQuantityUnknown {
            get {
                object obj = ResourceManager.GetObject("IconQuantityUnknown", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap IconViewSnapshotSmall {
            get {
                object obj = ResourceManager.GetObject("IconViewSnapshotSmall", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap IconWaveformDataSmall {
            get {
                object obj = ResourceManager.GetObject("IconWaveformDataSmall", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string InstrumentDoesNotSupportOnlineViewMessage {
            get {
                return ResourceManager.GetString("InstrumentDoesNotSupportOnlineViewMessage", resourceCulture);
            }
        }
        
        internal static string InstrumentDoesNotSupportOnlineViewTitle {
            get {
                return ResourceManager.GetString("InstrumentDoesNotSupportOnlineViewTitle", resourceCulture);
            }
        }
        
        internal static string InstrumentIsConnected {
            get {
                return ResourceManager.GetString("InstrumentIsConnected", resourceCulture);
            }
        }
        
        internal static string InstrumentUnknown {
            get {
                return ResourceManager.GetString("InstrumentUnknown", resourceCulture);
            }
        }
    }
}
