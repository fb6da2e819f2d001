namespace Elsalix.Updater.ElsalixServer {
    
    
    public partial class GForgeAPI : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private getAssociationsCompletedEventHandler aa;
        
        private addAssociationCompletedEventHandler ab;
        
        private deleteAssociationCompletedEventHandler ac;
        
        private getTimezonesCompletedEventHandler ad;
        
        private getSOAPVersionCompletedEventHandler ae;
        
        private getServerTimeCompletedEventHandler af;
        
        private loginCompletedEventHandler ag;
        
        private logoutCompletedEventHandler ah;
        
        private getThemesCompletedEventHandler ai;
        
        private getThemeArrayCompletedEventHandler aj;
        
        private getThemeCompletedEventHandler ak;
        
        private getLanguagesCompletedEventHandler al;
        
        private getLanguageArrayCompletedEventHandler am;
        
        private getLanguageCompletedEventHandler an;
        
        private getCountryCodesCompletedEventHandler ao;
        
        private getCountryCodeArrayCompletedEventHandler ap;
        
        private getCountryCodeCompletedEventHandler aq;
        
        private getDiskUsagesCompletedEventHandler ar;
        
        private getUserArrayCompletedEventHandler at;
        
        private getUserCompletedEventHandler au;
        
        private getUserArrayByUnixNameCompletedEventHandler av;
        
        private getUserByUnixNameCompletedEventHandler aw;
        
        private deleteUserCompletedEventHandler ax;
        
        private addUserCompletedEventHandler ay;
        
        private getUserProjectsCompletedEventHandler az;
        
        private getProjectTemplatesCompletedEventHandler ba;
        
        private getProjectsCompletedEventHandler bb;
        
        private getProjectArrayCompletedEventHandler bc;
        
        private getProjectArrayByUnixNameCompletedEventHandler bd;
        
        private addFrsReleaseCompletedEventHandler cg;
        
        private getFrsReleaseStatusesCompletedEventHandler ch;
        
        private getDocmanFilesCompletedEventHandler ci;
        
        private getDocmanFileArrayCompletedEventHandler cj;
        
        private getDocmanFileCompletedEventHandler ck;
        
        private deleteDocmanFileCompletedEventHandler cl;
        
        private updateDocmanFileCompletedEventHandler cm;
        
        private addDocmanFileCompletedEventHandler cn;
        
        private getDocmanFileVersionsCompletedEventHandler co;
        
        private getDocmanFileVersionArrayCompletedEventHandler cp;
        
        private getDocmanFileVersionCompletedEventHandler cq;
        
        private deleteDocmanFileVersionCompletedEventHandler cr;
        
        private addDocmanFileVersionCompletedEventHandler cs;
        
        private getDocmanFoldersCompletedEventHandler ct;
        
        private getDocmanFolderArrayCompletedEventHandler cu;
        
        private getDocmanFolderCompletedEventHandler cv;
        
        private deleteDocmanFolderCompletedEventHandler cw;
        
        private updateDocmanFolderCompletedEventHandler cx;
        
        private addDocmanFolderCompletedEventHandler cy;
        
        private getTrackerExtraFieldsCompletedEventHandler cz;
        
        private getTrackerExtraFieldArrayCompletedEventHandler da;
        
        private getTrackerExtraFieldCompletedEventHandler db;
        
        private deleteTrackerExtraFieldCompletedEventHandler dc;
        
        private updateTrackerExtraFieldCompletedEventHandler dd;
        
        private addTrackerExtraFieldCompletedEventHandler de;
        
        private getTrackerExtraFieldElementsCompletedEventHandler df;
        
        /// <remarks/>
        public GForgeAPI() {
            this.Url = global::Elsalix.Updater.Properties.Settings.Default.Elsalix_Updater_projekti_elsalix_si_GForgeAPI;
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://gforgegroup.com#login", RequestNamespace="http://gforgegroup.com", ResponseNamespace="http://gforgegroup.com")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string login(string userid, string passwd) {
            object[] results = this.Invoke("login", new object[] {
                        userid,
                        passwd});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://gforgegroup.com#getFrsReleases", RequestNamespace="http://gforgegroup.com", ResponseNamespace="http://gforgegroup.com")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public FrsRelease[] getFrsReleases(string session_ser, int frs_package_id, int frs_release_status_id) {
            object[] results = this.Invoke("getFrsReleases", new object[] {
                        session_ser,
                        frs_package_id,
                        frs_release_status_id});
            return ((FrsRelease[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://gforgegroup.com#getFilesystems", RequestNamespace="http://gforgegroup.com", ResponseNamespace="http://gforgegroup.com")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public Filesystem[] getFilesystems(string session_ser, string section, int ref_id) {
            object[] results = this.Invoke("getFilesystems", new object[] {
                        session_ser,
                        section,
                        ref_id});
            return ((Filesystem[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("http://gforgegroup.com#getFilesystemData", RequestNamespace="http://gforgegroup.com", ResponseNamespace="http://gforgegroup.com")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public FilesystemData getFilesystemData(string session_ser, int filesystem_id) {
            object[] results = this.Invoke("getFilesystemData", new object[] {
                        session_ser,
                        filesystem_id});
            return ((FilesystemData)(results[0]));
        }
    }
}
