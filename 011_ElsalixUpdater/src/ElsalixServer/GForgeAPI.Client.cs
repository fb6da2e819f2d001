/*
 * Client for a SOAP RPC web service whose endpoint address is read from the application settings
 * when an instance is made. Each public method packs its arguments into an object array in
 * parameter order. It hands that array to SoapHttpClientProtocol.Invoke together with the method's
 * own name. Invoke blocks until the reply arrives or Timeout runs out, which by default is 100000
 * ms. The method then casts the first result element to its return type. login returns a string,
 * and getFrsReleases, getFilesystems and getFilesystemData each take a session_ser string as their
 * first argument. The types they return are declared in the same namespace.
 */
namespace Elsalix.Updater.ElsalixServer {
    
    
    public partial class GForgeAPI : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Each of these fields has a delegate type of its own that takes the sender and an
        /// AsyncCompletedEventArgs. The exception is loginCompletedEvent, whose type takes
        /// loginCompletedEventArgs; its Result returns the login string and throws first if the
        /// operation failed or was cancelled.
        /// </summary>
        private getAssociationsCompletedEventHandler getAssociationsCompletedEvent;
        
        private addAssociationCompletedEventHandler addAssociationCompletedEvent;
        
        private deleteAssociationCompletedEventHandler deleteAssociationCompletedEvent;
        
        private getTimezonesCompletedEventHandler getTimezonesCompletedEvent;
        
        private getSOAPVersionCompletedEventHandler getSOAPVersionCompletedEvent;
        
        private getServerTimeCompletedEventHandler getServerTimeCompletedEvent;
        
        private loginCompletedEventHandler loginCompletedEvent;
        
        private logoutCompletedEventHandler logoutCompletedEvent;
        
        private getThemesCompletedEventHandler getThemesCompletedEvent;
        
        private getThemeArrayCompletedEventHandler getThemeArrayCompletedEvent;
        
        private getThemeCompletedEventHandler getThemeCompletedEvent;
        
        private getLanguagesCompletedEventHandler getLanguagesCompletedEvent;
        
        private getLanguageArrayCompletedEventHandler getLanguageArrayCompletedEvent;
        
        private getLanguageCompletedEventHandler getLanguageCompletedEvent;
        
        private getCountryCodesCompletedEventHandler getCountryCodesCompletedEvent;
        
        private getCountryCodeArrayCompletedEventHandler getCountryCodeArrayCompletedEvent;
        
        private getCountryCodeCompletedEventHandler getCountryCodeCompletedEvent;
        
        private getDiskUsagesCompletedEventHandler getDiskUsagesCompletedEvent;
        
        private getUserArrayCompletedEventHandler getUserArrayCompletedEvent;
        
        private getUserCompletedEventHandler getUserCompletedEvent;
        
        private getUserArrayByUnixNameCompletedEventHandler getUserArrayByUnixNameCompletedEvent;
        
        private getUserByUnixNameCompletedEventHandler getUserByUnixNameCompletedEvent;
        
        private deleteUserCompletedEventHandler deleteUserCompletedEvent;
        
        private addUserCompletedEventHandler addUserCompletedEvent;
        
        private getUserProjectsCompletedEventHandler getUserProjectsCompletedEvent;
        
        private getProjectTemplatesCompletedEventHandler getProjectTemplatesCompletedEvent;
        
        private getProjectsCompletedEventHandler getProjectsCompletedEvent;
        
        private getProjectArrayCompletedEventHandler getProjectArrayCompletedEvent;
        
        private getProjectArrayByUnixNameCompletedEventHandler getProjectArrayByUnixNameCompletedEvent;
        
        private addFrsReleaseCompletedEventHandler addFrsReleaseCompletedEvent;
        
        private getFrsReleaseStatusesCompletedEventHandler getFrsReleaseStatusesCompletedEvent;
        
        private getDocmanFilesCompletedEventHandler getDocmanFilesCompletedEvent;
        
        private getDocmanFileArrayCompletedEventHandler getDocmanFileArrayCompletedEvent;
        
        private getDocmanFileCompletedEventHandler getDocmanFileCompletedEvent;
        
        private deleteDocmanFileCompletedEventHandler deleteDocmanFileCompletedEvent;
        
        private updateDocmanFileCompletedEventHandler updateDocmanFileCompletedEvent;
        
        private addDocmanFileCompletedEventHandler addDocmanFileCompletedEvent;
        
        private getDocmanFileVersionsCompletedEventHandler getDocmanFileVersionsCompletedEvent;
        
        private getDocmanFileVersionArrayCompletedEventHandler getDocmanFileVersionArrayCompletedEvent;
        
        private getDocmanFileVersionCompletedEventHandler getDocmanFileVersionCompletedEvent;
        
        private deleteDocmanFileVersionCompletedEventHandler deleteDocmanFileVersionCompletedEvent;
        
        private addDocmanFileVersionCompletedEventHandler addDocmanFileVersionCompletedEvent;
        
        private getDocmanFoldersCompletedEventHandler getDocmanFoldersCompletedEvent;
        
        private getDocmanFolderArrayCompletedEventHandler getDocmanFolderArrayCompletedEvent;
        
        private getDocmanFolderCompletedEventHandler getDocmanFolderCompletedEvent;
        
        private deleteDocmanFolderCompletedEventHandler deleteDocmanFolderCompletedEvent;
        
        private updateDocmanFolderCompletedEventHandler updateDocmanFolderCompletedEvent;
        
        private addDocmanFolderCompletedEventHandler addDocmanFolderCompletedEvent;
        
        private getTrackerExtraFieldsCompletedEventHandler getTrackerExtraFieldsCompletedEvent;
        
        private getTrackerExtraFieldArrayCompletedEventHandler getTrackerExtraFieldArrayCompletedEvent;
        
        private getTrackerExtraFieldCompletedEventHandler getTrackerExtraFieldCompletedEvent;
        
        private deleteTrackerExtraFieldCompletedEventHandler deleteTrackerExtraFieldCompletedEvent;
        
        private updateTrackerExtraFieldCompletedEventHandler updateTrackerExtraFieldCompletedEvent;
        
        private addTrackerExtraFieldCompletedEventHandler addTrackerExtraFieldCompletedEvent;
        
        private getTrackerExtraFieldElementsCompletedEventHandler getTrackerExtraFieldElementsCompletedEvent;
        
        /// <remarks/>
        public GForgeAPI() {
            // Url is an ordinary property, so a caller can point an instance at another endpoint
            // after construction. Each Invoke uses the value Url holds at the moment of the call.
            this.Url = global::Elsalix.Updater.Properties.Settings.Default.Elsalix_Updater_projekti_elsalix_si_GForgeAPI;
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://gforgegroup.com#login", RequestNamespace="http://gforgegroup.com", ResponseNamespace="http://gforgegroup.com")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string login(string userid, string passwd) {
            // Invoke looks up this method's SOAP attributes by the name string, so the string must
            // match the C# method name exactly. Elements are sent as RPC parameters in array
            // order, so that order must follow the parameter list. A SOAP fault is thrown from
            // here as a SoapException and a transport failure as a WebException.
            object[] results = this.Invoke("login", new object[] {
                        userid,
                        passwd});
            // results holds the return value first, followed by any out parameters. This method
            // has none, so only element 0 is read.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://gforgegroup.com#getFrsReleases", RequestNamespace="http://gforgegroup.com", ResponseNamespace="http://gforgegroup.com")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public FrsRelease[] getFrsReleases(string session_ser, int frs_package_id, int frs_release_status_id) {
            // Both ids are sent unchanged, and no range check is made on this side.
            object[] results = this.Invoke("getFrsReleases", new object[] {
                        session_ser,
                        frs_package_id,
                        frs_release_status_id});
            // The cast throws InvalidCastException if the reply deserializes to another type. Each
            // FrsRelease carries frs_release_id, release_name and an is_released flag.
            return ((FrsRelease[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://gforgegroup.com#getFilesystems", RequestNamespace="http://gforgegroup.com", ResponseNamespace="http://gforgegroup.com")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public Filesystem[] getFilesystems(string session_ser, string section, int ref_id) {
            // section and ref_id pass through as given, and the server decides which values it
            // accepts.
            object[] results = this.Invoke("getFilesystems", new object[] {
                        session_ser,
                        section,
                        ref_id});
            // Each Filesystem gives a filesystem_id, the form of id that getFilesystemData takes,
            // along with file_name and file_size as an int.
            return ((Filesystem[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://gforgegroup.com#getFilesystemData", RequestNamespace="http://gforgegroup.com", ResponseNamespace="http://gforgegroup.com")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public FilesystemData getFilesystemData(string session_ser, int filesystem_id) {
            // The session string and the id are sent in that order, matching the parameter list.
            object[] results = this.Invoke("getFilesystemData", new object[] {
                        session_ser,
                        filesystem_id});
            // Returns one FilesystemData whose only field, file_data, is a string. This method
            // hands it back without changing it.
            return ((FilesystemData)(results[0]));
        }
    }
}
