/*
 * Declares, on a SOAP client class built on SoapHttpClientProtocol, one public completion event
 * per remote operation name, from associations, timezones and themes through languages, country
 * codes, disk usages, users and projects. Every event has explicit add and remove accessors that
 * only forward the handler to a delegate field named like the event plus an Event suffix. That
 * field is therefore the one list of handlers shared by subscribers and by whatever code in the
 * class raises the event. Nothing here raises an event or inspects handlers; the accessors only
 * change the lists.
 */
using System.Xml.Serialization;
using System.Web.Services.Protocols;
using System.Web.Services;

namespace Elsalix.Updater.ElsalixServer {
    using System.Xml.Serialization;


    public partial class GForgeAPI : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public event getAssociationsCompletedEventHandler getAssociationsCompleted {
            // Using += on a field that is still null stores the handler alone. On a non-null field
            // it builds a new combined delegate, so handlers run in the order they were
            // subscribed.
            add { getAssociationsCompletedEvent += value; }
            // Using -= removes the last matching occurrence of the handler. Removing a handler
            // that was never added leaves the field unchanged, and removing the only handler sets
            // the field back to null.
            remove { getAssociationsCompletedEvent -= value; }
        }
        
        /// <remarks/>
        public event addAssociationCompletedEventHandler addAssociationCompleted {
            // Adding the same handler twice puts it in the list twice, so it runs twice per raise
            // and needs two removals before it stops.
            add { addAssociationCompletedEvent += value; }
            remove { addAssociationCompletedEvent -= value; }
        }
        
        /// <remarks/>
        public event deleteAssociationCompletedEventHandler deleteAssociationCompleted {
            // Delegates are immutable, so each add or remove replaces the field's value rather
            // than editing the list in place.
            add { deleteAssociationCompletedEvent += value; }
            // A copy of the field taken before a raise keeps the handler list as it was when
            // copied, even if a handler unsubscribes during that raise.
            remove { deleteAssociationCompletedEvent -= value; }
        }
        
        /// <remarks/>
        public event getTimezonesCompletedEventHandler getTimezonesCompleted {
            add { getTimezonesCompletedEvent += value; }
            remove { getTimezonesCompletedEvent -= value; }
        }
        
        /// <remarks/>
        public event getSOAPVersionCompletedEventHandler getSOAPVersionCompleted {
            // A handler passed here must be a getSOAPVersionCompletedEventHandler. Each event has
            // its own delegate type, so a handler written for one event cannot be subscribed to
            // another without a matching signature.
            add { getSOAPVersionCompletedEvent += value; }
            remove { getSOAPVersionCompletedEvent -= value; }
        }
        
        /// <remarks/>
        public event getServerTimeCompletedEventHandler getServerTimeCompleted {
            add { getServerTimeCompletedEvent += value; }
            remove { getServerTimeCompletedEvent -= value; }
        }
        
        /// <remarks/>
        public event loginCompletedEventHandler loginCompleted {
            // Subscribing a handler keeps its target object reachable for as long as this client
            // instance holds the field, so long-lived clients should have handlers removed when
            // their owners finish.
            add { loginCompletedEvent += value; }
            remove { loginCompletedEvent -= value; }
        }
        
        /// <remarks/>
        public event logoutCompletedEventHandler logoutCompleted {
            add { logoutCompletedEvent += value; }
            remove { logoutCompletedEvent -= value; }
        }
        
        /// <remarks/>
        public event getThemesCompletedEventHandler getThemesCompleted {
            add { getThemesCompletedEvent += value; }
            remove { getThemesCompletedEvent -= value; }
        }
        
        /// <remarks/>
        public event getThemeArrayCompletedEventHandler getThemeArrayCompleted {
            add { getThemeArrayCompletedEvent += value; }
            remove { getThemeArrayCompletedEvent -= value; }
        }
        
        /// <remarks/>
        public event getThemeCompletedEventHandler getThemeCompleted {
            add { getThemeCompletedEvent += value; }
            remove { getThemeCompletedEvent -= value; }
        }
        
        /// <remarks/>
        public event getLanguagesCompletedEventHandler getLanguagesCompleted {
            add { getLanguagesCompletedEvent += value; }
            remove { getLanguagesCompletedEvent -= value; }
        }
        
        /// <remarks/>
        public event getLanguageArrayCompletedEventHandler getLanguageArrayCompleted {
            add { getLanguageArrayCompletedEvent += value; }
            remove { getLanguageArrayCompletedEvent -= value; }
        }
        
        /// <remarks/>
        public event getLanguageCompletedEventHandler getLanguageCompleted {
            add { getLanguageCompletedEvent += value; }
            remove { getLanguageCompletedEvent -= value; }
        }
        
        /// <remarks/>
        public event getCountryCodesCompletedEventHandler getCountryCodesCompleted {
            add { getCountryCodesCompletedEvent += value; }
            remove { getCountryCodesCompletedEvent -= value; }
        }
        
        /// <remarks/>
        public event getCountryCodeArrayCompletedEventHandler getCountryCodeArrayCompleted {
            add { getCountryCodeArrayCompletedEvent += value; }
            remove { getCountryCodeArrayCompletedEvent -= value; }
        }
        
        /// <remarks/>
        public event getCountryCodeCompletedEventHandler getCountryCodeCompleted {
            add { getCountryCodeCompletedEvent += value; }
            remove { getCountryCodeCompletedEvent -= value; }
        }
        
        /// <remarks/>
        public event getDiskUsagesCompletedEventHandler getDiskUsagesCompleted {
            add { getDiskUsagesCompletedEvent += value; }
            remove { getDiskUsagesCompletedEvent -= value; }
        }
        
        /// <remarks/>
        public event getUserArrayCompletedEventHandler getUserArrayCompleted {
            // The same forwarding pattern holds for the user events: the field named here is both
            // what subscribers change and what the class reads.
            add { getUserArrayCompletedEvent += value; }
            remove { getUserArrayCompletedEvent -= value; }
        }
        
        /// <remarks/>
        public event getUserCompletedEventHandler getUserCompleted {
            add { getUserCompletedEvent += value; }
            remove { getUserCompletedEvent -= value; }
        }
        
        /// <remarks/>
        public event getUserArrayByUnixNameCompletedEventHandler getUserArrayByUnixNameCompleted {
            add { getUserArrayByUnixNameCompletedEvent += value; }
            remove { getUserArrayByUnixNameCompletedEvent -= value; }
        }
        
        /// <remarks/>
        public event getUserByUnixNameCompletedEventHandler getUserByUnixNameCompleted {
            add { getUserByUnixNameCompletedEvent += value; }
            remove { getUserByUnixNameCompletedEvent -= value; }
        }
        
        /// <remarks/>
        public event deleteUserCompletedEventHandler deleteUserCompleted {
            add { deleteUserCompletedEvent += value; }
            remove { deleteUserCompletedEvent -= value; }
        }
        
        /// <remarks/>
        public event addUserCompletedEventHandler addUserCompleted {
            add { addUserCompletedEvent += value; }
            remove { addUserCompletedEvent -= value; }
        }
        
        /// <remarks/>
        public event getUserProjectsCompletedEventHandler getUserProjectsCompleted {
            add { getUserProjectsCompletedEvent += value; }
            remove { getUserProjectsCompletedEvent -= value; }
        }
        
        /// <remarks/>
        public event getProjectTemplatesCompletedEventHandler getProjectTemplatesCompleted {
            add { getProjectTemplatesCompletedEvent += value; }
            remove { getProjectTemplatesCompletedEvent -= value; }
        }
        
        /// <remarks/>
        public event getProjectsCompletedEventHandler getProjectsCompleted {
            add { getProjectsCompletedEvent += value; }
            remove { getProjectsCompletedEvent -= value; }
        }
        
        /// <remarks/>
        public event getProjectArrayCompletedEventHandler getProjectArrayCompleted {
            add { getProjectArrayCompletedEvent += value; }
            remove { getProjectArrayCompletedEvent -= value; }
        }
        
        /// <remarks/>
        public event getProjectArrayByUnixNameCompletedEventHandler getProjectArrayByUnixNameCompleted {
            // Removal, like in every accessor pair above, matches by delegate equality. A lambda
            // written again inline is a different delegate and will not remove the one added
            // earlier, so keep the delegate in a variable if it must be unsubscribed.
            add { getProjectArrayByUnixNameCompletedEvent += value; }
            remove { getProjectArrayByUnixNameCompletedEvent -= value; }
        }
    }
}
