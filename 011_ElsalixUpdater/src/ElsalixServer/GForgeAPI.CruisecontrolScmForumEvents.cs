/*
 * Holds, for a group of the SOAP operations exposed by the GForgeAPI client, one completion
 * callback per operation, and lets callers subscribe to those callbacks through public events. The
 * operations are grouped by name into Cruisecontrol builds, defects and publishers, Cruisecontrol
 * entries themselves, project SCM records and forums. Each of the 26 private delegate fields is
 * paired with exactly one public event. That event's add and remove accessors combine a caller's
 * handler into the field or take it out again. Whatever code raises an event reads the matching
 * field, so the field is the single shared place where subscriptions for that operation live.
 */
namespace Elsalix.Updater.ElsalixServer {
    using System.Xml.Serialization;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    
    
    public partial class GForgeAPI : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Each of these fields holds the full invocation list of subscribers for one operation's
        /// completion. The field stays null until a handler is added, so any code that invokes it
        /// has to test for null first.
        /// </summary>
        private getCruisecontrolBuildsCompletedEventHandler getCruisecontrolBuildsCompletedEvent;
        
        private getCruisecontrolBuildArrayCompletedEventHandler getCruisecontrolBuildArrayCompletedEvent;
        
        private getCruisecontrolBuildCompletedEventHandler getCruisecontrolBuildCompletedEvent;
        
        private deleteCruisecontrolBuildCompletedEventHandler deleteCruisecontrolBuildCompletedEvent;
        
        private updateCruisecontrolBuildCompletedEventHandler updateCruisecontrolBuildCompletedEvent;
        
        private addCruisecontrolBuildCompletedEventHandler addCruisecontrolBuildCompletedEvent;
        
        /// <summary>
        /// The defect fields follow the same get-many, get-array, get-one, delete, update and add
        /// pattern as the build fields above, with one field per operation.
        /// </summary>
        private getCruisecontrolDefectsCompletedEventHandler getCruisecontrolDefectsCompletedEvent;
        
        private getCruisecontrolDefectArrayCompletedEventHandler getCruisecontrolDefectArrayCompletedEvent;
        
        private getCruisecontrolDefectCompletedEventHandler getCruisecontrolDefectCompletedEvent;
        
        private deleteCruisecontrolDefectCompletedEventHandler deleteCruisecontrolDefectCompletedEvent;
        
        private updateCruisecontrolDefectCompletedEventHandler updateCruisecontrolDefectCompletedEvent;
        
        private addCruisecontrolDefectCompletedEventHandler addCruisecontrolDefectCompletedEvent;
        
        /// <summary>
        /// Publishers only have get, add and delete fields, with no single-item get and no update,
        /// so only those three completion events exist for them.
        /// </summary>
        private getCruisecontrolPublishersCompletedEventHandler getCruisecontrolPublishersCompletedEvent;
        
        private addCruisecontrolPublisherCompletedEventHandler addCruisecontrolPublisherCompletedEvent;
        
        private deleteCruisecontrolPublisherCompletedEventHandler deleteCruisecontrolPublisherCompletedEvent;
        
        /// <summary>
        /// These fields cover Cruisecontrol entries themselves and repeat the six-operation pattern
        /// used for builds and defects.
        /// </summary>
        private getCruisecontrolsCompletedEventHandler getCruisecontrolsCompletedEvent;
        
        private getCruisecontrolArrayCompletedEventHandler getCruisecontrolArrayCompletedEvent;
        
        private getCruisecontrolCompletedEventHandler getCruisecontrolCompletedEvent;
        
        private deleteCruisecontrolCompletedEventHandler deleteCruisecontrolCompletedEvent;
        
        private updateCruisecontrolCompletedEventHandler updateCruisecontrolCompletedEvent;
        
        private addCruisecontrolCompletedEventHandler addCruisecontrolCompletedEvent;
        
        /// <summary>
        /// Project SCM has array, single, update and add fields only, with no plural get and no
        /// delete.
        /// </summary>
        private getProjectScmArrayCompletedEventHandler getProjectScmArrayCompletedEvent;
        
        private getProjectScmCompletedEventHandler getProjectScmCompletedEvent;
        
        private updateProjectScmCompletedEventHandler updateProjectScmCompletedEvent;
        
        private addProjectScmCompletedEventHandler addProjectScmCompletedEvent;
        
        /// <summary>
        /// The forums group has a single read operation, so this is the only forums-related field
        /// here.
        /// </summary>
        private getForumsCompletedEventHandler getForumsCompletedEvent;
        
        /// <summary>
        /// The event is declared with explicit accessors rather than as a field-like event, so
        /// subscribers can reach the delegate only through add and remove and can never assign or
        /// invoke the field directly.
        /// </summary>
        public event getCruisecontrolBuildsCompletedEventHandler getCruisecontrolBuildsCompleted {
            // Delegates are immutable, so += builds a new combined delegate and stores it back in
            // the field. A raise that already read the old value does not call a handler added
            // afterwards. Adding the same handler twice leaves it in the list twice, so it runs
            // twice per completion.
            add { this.getCruisecontrolBuildsCompletedEvent += value; }
            // Removal takes out the last matching occurrence. If handler H was added twice, one -=
            // leaves one H, and a second -= sets the field back to null. Removing a handler that
            // was never added leaves the field unchanged.
            remove { this.getCruisecontrolBuildsCompletedEvent -= value; }
        }
        
        /// <summary>
        /// The accessors do a plain read, combine and write on the field with no lock.
        /// Subscriptions made from several threads at once need to be coordinated by the caller.
        /// </summary>
        public event getCruisecontrolBuildArrayCompletedEventHandler getCruisecontrolBuildArrayCompleted {
            add { this.getCruisecontrolBuildArrayCompletedEvent += value; }
            remove { this.getCruisecontrolBuildArrayCompletedEvent -= value; }
        }
        
        public event getCruisecontrolBuildCompletedEventHandler getCruisecontrolBuildCompleted {
            add { this.getCruisecontrolBuildCompletedEvent += value; }
            remove { this.getCruisecontrolBuildCompletedEvent -= value; }
        }
        
        public event deleteCruisecontrolBuildCompletedEventHandler deleteCruisecontrolBuildCompleted {
            add { this.deleteCruisecontrolBuildCompletedEvent += value; }
            remove { this.deleteCruisecontrolBuildCompletedEvent -= value; }
        }
        
        public event updateCruisecontrolBuildCompletedEventHandler updateCruisecontrolBuildCompleted {
            add { this.updateCruisecontrolBuildCompletedEvent += value; }
            remove { this.updateCruisecontrolBuildCompletedEvent -= value; }
        }
        
        public event addCruisecontrolBuildCompletedEventHandler addCruisecontrolBuildCompleted {
            add { this.addCruisecontrolBuildCompletedEvent += value; }
            remove { this.addCruisecontrolBuildCompletedEvent -= value; }
        }
        
        /// <summary>
        /// The defect events mirror the build events one for one, and each one writes only to its
        /// own field, so subscribing here has no effect on build completions.
        /// </summary>
        public event getCruisecontrolDefectsCompletedEventHandler getCruisecontrolDefectsCompleted {
            add { this.getCruisecontrolDefectsCompletedEvent += value; }
            remove { this.getCruisecontrolDefectsCompletedEvent -= value; }
        }
        
        public event getCruisecontrolDefectArrayCompletedEventHandler getCruisecontrolDefectArrayCompleted {
            add { this.getCruisecontrolDefectArrayCompletedEvent += value; }
            remove { this.getCruisecontrolDefectArrayCompletedEvent -= value; }
        }
        
        public event getCruisecontrolDefectCompletedEventHandler getCruisecontrolDefectCompleted {
            add { this.getCruisecontrolDefectCompletedEvent += value; }
            remove { this.getCruisecontrolDefectCompletedEvent -= value; }
        }
        
        public event deleteCruisecontrolDefectCompletedEventHandler deleteCruisecontrolDefectCompleted {
            add { this.deleteCruisecontrolDefectCompletedEvent += value; }
            remove { this.deleteCruisecontrolDefectCompletedEvent -= value; }
        }
        
        public event updateCruisecontrolDefectCompletedEventHandler updateCruisecontrolDefectCompleted {
            add { this.updateCruisecontrolDefectCompletedEvent += value; }
            remove { this.updateCruisecontrolDefectCompletedEvent -= value; }
        }
        
        public event addCruisecontrolDefectCompletedEventHandler addCruisecontrolDefectCompleted {
            add { this.addCruisecontrolDefectCompletedEvent += value; }
            remove { this.addCruisecontrolDefectCompletedEvent -= value; }
        }
        
        /// <summary>
        /// Each publisher event is tied to its own field, so a handler subscribed to the add
        /// operation is not called when a get or delete completes.
        /// </summary>
        public event getCruisecontrolPublishersCompletedEventHandler getCruisecontrolPublishersCompleted {
            add { this.getCruisecontrolPublishersCompletedEvent += value; }
            remove { this.getCruisecontrolPublishersCompletedEvent -= value; }
        }
        
        public event addCruisecontrolPublisherCompletedEventHandler addCruisecontrolPublisherCompleted {
            add { this.addCruisecontrolPublisherCompletedEvent += value; }
            remove { this.addCruisecontrolPublisherCompletedEvent -= value; }
        }
        
        public event deleteCruisecontrolPublisherCompletedEventHandler deleteCruisecontrolPublisherCompleted {
            add { this.deleteCruisecontrolPublisherCompletedEvent += value; }
            remove { this.deleteCruisecontrolPublisherCompletedEvent -= value; }
        }
        
        /// <summary>
        /// The plural, array and single get events are separate. A caller interested in every read
        /// of Cruisecontrol entries must subscribe to each of the three.
        /// </summary>
        public event getCruisecontrolsCompletedEventHandler getCruisecontrolsCompleted {
            add { this.getCruisecontrolsCompletedEvent += value; }
            remove { this.getCruisecontrolsCompletedEvent -= value; }
        }
        
        public event getCruisecontrolArrayCompletedEventHandler getCruisecontrolArrayCompleted {
            add { this.getCruisecontrolArrayCompletedEvent += value; }
            remove { this.getCruisecontrolArrayCompletedEvent -= value; }
        }
        
        public event getCruisecontrolCompletedEventHandler getCruisecontrolCompleted {
            add { this.getCruisecontrolCompletedEvent += value; }
            remove { this.getCruisecontrolCompletedEvent -= value; }
        }
        
        public event deleteCruisecontrolCompletedEventHandler deleteCruisecontrolCompleted {
            add { this.deleteCruisecontrolCompletedEvent += value; }
            remove { this.deleteCruisecontrolCompletedEvent -= value; }
        }
        
        public event updateCruisecontrolCompletedEventHandler updateCruisecontrolCompleted {
            add { this.updateCruisecontrolCompletedEvent += value; }
            remove { this.updateCruisecontrolCompletedEvent -= value; }
        }
        
        public event addCruisecontrolCompletedEventHandler addCruisecontrolCompleted {
            add { this.addCruisecontrolCompletedEvent += value; }
            remove { this.addCruisecontrolCompletedEvent -= value; }
        }
        
        /// <summary>
        /// The project SCM events follow the same accessor pattern, with one event per field and no
        /// shared state between them.
        /// </summary>
        public event getProjectScmArrayCompletedEventHandler getProjectScmArrayCompleted {
            add { this.getProjectScmArrayCompletedEvent += value; }
            remove { this.getProjectScmArrayCompletedEvent -= value; }
        }
        
        public event getProjectScmCompletedEventHandler getProjectScmCompleted {
            add { this.getProjectScmCompletedEvent += value; }
            remove { this.getProjectScmCompletedEvent -= value; }
        }
        
        public event updateProjectScmCompletedEventHandler updateProjectScmCompleted {
            add { this.updateProjectScmCompletedEvent += value; }
            remove { this.updateProjectScmCompletedEvent -= value; }
        }
        
        public event addProjectScmCompletedEventHandler addProjectScmCompleted {
            add { this.addProjectScmCompletedEvent += value; }
            remove { this.addProjectScmCompletedEvent -= value; }
        }
        
        /// <summary>
        /// This forums completion event is the last of the 26 event and field pairs in this part of
        /// the class.
        /// </summary>
        public event getForumsCompletedEventHandler getForumsCompleted {
            // Adding a null handler through += leaves the existing list as it is, because
            // combining with null returns the other operand.
            add { this.getForumsCompletedEvent += value; }
            // Once the last handler is removed the field returns to null, the same state as before
            // any subscription.
            remove { this.getForumsCompletedEvent -= value; }
        }
    }
}
