using System.Xml.Serialization;
using System.Web.Services.Protocols;
using System.Web.Services;

namespace Elsalix.Updater.ElsalixServer {
    using System.Xml.Serialization;


    public partial class GForgeAPI : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public event getAssociationsCompletedEventHandler getAssociationsCompleted {
            // Each handler added here is called once per add, so subscribing the same handler
            // twice makes it run twice when the request completes.
            add { aa += value; }
            // Removing a handler that was never added leaves the list unchanged and raises no
            // error; if it was added twice, only its last occurrence is taken off.
            remove { aa -= value; }
        }
        
        /// <remarks/>
        public event addAssociationCompletedEventHandler addAssociationCompleted {
            add { ab += value; }
            remove { ab -= value; }
        }
        
        /// <remarks/>
        public event deleteAssociationCompletedEventHandler deleteAssociationCompleted {
            add { ac += value; }
            remove { ac -= value; }
        }
        
        /// <remarks/>
        public event getTimezonesCompletedEventHandler getTimezonesCompleted {
            add { ad += value; }
            remove { ad -= value; }
        }
        
        /// <remarks/>
        public event getSOAPVersionCompletedEventHandler getSOAPVersionCompleted {
            add { ae += value; }
            remove { ae -= value; }
        }
        
        /// <remarks/>
        public event getServerTimeCompletedEventHandler getServerTimeCompleted {
            add { af += value; }
            remove { af -= value; }
        }
        
        /// <remarks/>
        public event loginCompletedEventHandler loginCompleted {
            // Completion handlers for login run when the asynchronous call finishes, so a handler
            // that should not fire again for later calls has to be removed through this event.
            add { ag += value; }
            // Only the exact handler instance added is matched on removal; a new lambda with the
            // same body does not detach an earlier one.
            remove { ag -= value; }
        }
        
        /// <remarks/>
        public event logoutCompletedEventHandler logoutCompleted {
            add { ah += value; }
            remove { ah -= value; }
        }
        
        /// <remarks/>
        public event getThemesCompletedEventHandler getThemesCompleted {
            add { ai += value; }
            remove { ai -= value; }
        }
        
        /// <remarks/>
        public event getThemeArrayCompletedEventHandler getThemeArrayCompleted {
            add { aj += value; }
            remove { aj -= value; }
        }
        
        /// <remarks/>
        public event getThemeCompletedEventHandler getThemeCompleted {
            add { ak += value; }
            remove { ak -= value; }
        }
        
        /// <remarks/>
        public event getLanguagesCompletedEventHandler getLanguagesCompleted {
            add { al += value; }
            remove { al -= value; }
        }
        
        /// <remarks/>
        public event getLanguageArrayCompletedEventHandler getLanguageArrayCompleted {
            add { am += value; }
            remove { am -= value; }
        }
        
        /// <remarks/>
        public event getLanguageCompletedEventHandler getLanguageCompleted {
            add { an += value; }
            remove { an -= value; }
        }
        
        /// <remarks/>
        public event getCountryCodesCompletedEventHandler getCountryCodesCompleted {
            add { ao += value; }
            remove { ao -= value; }
        }
        
        /// <remarks/>
        public event getCountryCodeArrayCompletedEventHandler getCountryCodeArrayCompleted {
            add { ap += value; }
            remove { ap -= value; }
        }
        
        /// <remarks/>
        public event getCountryCodeCompletedEventHandler getCountryCodeCompleted {
            add { aq += value; }
            remove { aq -= value; }
        }
        
        /// <remarks/>
        public event getDiskUsagesCompletedEventHandler getDiskUsagesCompleted {
            add { ar += value; }
            remove { ar -= value; }
        }
        
        /// <remarks/>
        public event getUserArrayCompletedEventHandler getUserArrayCompleted {
            // Every event in this client keeps its own handler list, so subscribing here never
            // makes a handler run for getUser or getUserArrayByUnixName completions.
            add { at += value; }
            remove { at -= value; }
        }
        
        /// <remarks/>
        public event getUserCompletedEventHandler getUserCompleted {
            add { au += value; }
            remove { au -= value; }
        }
        
        /// <remarks/>
        public event getUserArrayByUnixNameCompletedEventHandler getUserArrayByUnixNameCompleted {
            add { av += value; }
            remove { av -= value; }
        }
        
        /// <remarks/>
        public event getUserByUnixNameCompletedEventHandler getUserByUnixNameCompleted {
            add { aw += value; }
            remove { aw -= value; }
        }
        
        /// <remarks/>
        public event deleteUserCompletedEventHandler deleteUserCompleted {
            add { ax += value; }
            remove { ax -= value; }
        }
        
        /// <remarks/>
        public event addUserCompletedEventHandler addUserCompleted {
            add { ay += value; }
            remove { ay -= value; }
        }
        
        /// <remarks/>
        public event getUserProjectsCompletedEventHandler getUserProjectsCompleted {
            add { az += value; }
            remove { az -= value; }
        }
        
        /// <remarks/>
        public event getProjectTemplatesCompletedEventHandler getProjectTemplatesCompleted {
            // Adding and removing rebuild the stored handler list rather than change it in place,
            // so a completion already being raised still calls the handlers present when it began.
            add { ba += value; }
            remove { ba -= value; }
        }
        
        /// <remarks/>
        public event getProjectsCompletedEventHandler getProjectsCompleted {
            add { bb += value; }
            remove { bb -= value; }
        }
        
        /// <remarks/>
        public event getProjectArrayCompletedEventHandler getProjectArrayCompleted {
            add { bc += value; }
            remove { bc -= value; }
        }
        
        /// <remarks/>
        public event getProjectArrayByUnixNameCompletedEventHandler getProjectArrayByUnixNameCompleted {
            // The last event in this group follows the same pattern, so a handler added here stays
            // subscribed until it is removed or the client object is discarded.
            add { bd += value; }
            remove { bd -= value; }
        }
    }
}
