#pragma warning disable 1591

namespace Elsalix.Updater.ElsalixServer {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(FrsReleaseStatus))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(TrackerItemAssignee))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(ProjectTemplate))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(DiskUsage))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(Association))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(TrackerItemScmCommit))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(CruisecontrolPublisher))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(CruisecontrolBuildChangeUser))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(CruisecontrolAssignee))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(TrackerQueryField))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(TrackerItemShort))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(TrackerItemRelation))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(TrackerItemDuplicate))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(TrackerMyQueue))]
    [System.Web.Services.WebServiceBindingAttribute(Name="GForgeAPIBinding", Namespace="http://gforgegroup.com")]
    public partial class GForgeAPI : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private static void CombineEventHandler<T>(ref T field, T value) where T : class {
            T current = field;
            T previous;
            do {
                previous = current;
                T combined = (T)(object)System.Delegate.Combine((System.Delegate)(object)previous, (System.Delegate)(object)value);
                current = System.Threading.Interlocked.CompareExchange<T>(ref field, combined, previous);
            } while (current != previous);
        }
        
        private static void RemoveEventHandler<T>(ref T field, T value) where T : class {
            T current = field;
            T previous;
            do {
                previous = current;
                T remaining = (T)(object)System.Delegate.Remove((System.Delegate)(object)previous, (System.Delegate)(object)value);
                current = System.Threading.Interlocked.CompareExchange<T>(ref field, remaining, previous);
            } while (current != previous);
        }
        
        /// <remarks/>
        public event addFrsReleaseCompletedEventHandler addFrsReleaseCompleted {
            add { CombineEventHandler(ref addFrsReleaseCompletedEvent, value); }
            remove { RemoveEventHandler(ref addFrsReleaseCompletedEvent, value); }
        }
        
        /// <remarks/>
        public event getFrsReleaseStatusesCompletedEventHandler getFrsReleaseStatusesCompleted {
            add { CombineEventHandler(ref getFrsReleaseStatusesCompletedEvent, value); }
            remove { RemoveEventHandler(ref getFrsReleaseStatusesCompletedEvent, value); }
        }
        
        /// <remarks/>
        public event getDocmanFilesCompletedEventHandler getDocmanFilesCompleted {
            add { CombineEventHandler(ref getDocmanFilesCompletedEvent, value); }
            remove { RemoveEventHandler(ref getDocmanFilesCompletedEvent, value); }
        }
        
        /// <remarks/>
        public event getDocmanFileArrayCompletedEventHandler getDocmanFileArrayCompleted {
            add { CombineEventHandler(ref getDocmanFileArrayCompletedEvent, value); }
            remove { RemoveEventHandler(ref getDocmanFileArrayCompletedEvent, value); }
        }
        
        /// <remarks/>
        public event getDocmanFileCompletedEventHandler getDocmanFileCompleted {
            add { CombineEventHandler(ref getDocmanFileCompletedEvent, value); }
            remove { RemoveEventHandler(ref getDocmanFileCompletedEvent, value); }
        }
        
        /// <remarks/>
        public event deleteDocmanFileCompletedEventHandler deleteDocmanFileCompleted {
            add { CombineEventHandler(ref deleteDocmanFileCompletedEvent, value); }
            remove { RemoveEventHandler(ref deleteDocmanFileCompletedEvent, value); }
        }
        
        /// <remarks/>
        public event updateDocmanFileCompletedEventHandler updateDocmanFileCompleted {
            add { CombineEventHandler(ref updateDocmanFileCompletedEvent, value); }
            remove { RemoveEventHandler(ref updateDocmanFileCompletedEvent, value); }
        }
        
        /// <remarks/>
        public event addDocmanFileCompletedEventHandler addDocmanFileCompleted {
            add { CombineEventHandler(ref addDocmanFileCompletedEvent, value); }
            remove { RemoveEventHandler(ref addDocmanFileCompletedEvent, value); }
        }

        /// <remarks/>
        public event getDocmanFileVersionsCompletedEventHandler getDocmanFileVersionsCompleted {
            add { CombineEventHandler(ref getDocmanFileVersionsCompletedEvent, value); }
            remove { RemoveEventHandler(ref getDocmanFileVersionsCompletedEvent, value); }
        }
        
        /// <remarks/>
        public event getDocmanFileVersionArrayCompletedEventHandler getDocmanFileVersionArrayCompleted {
            add { CombineEventHandler(ref getDocmanFileVersionArrayCompletedEvent, value); }
            remove { RemoveEventHandler(ref getDocmanFileVersionArrayCompletedEvent, value); }
        }
        
        /// <remarks/>
        public event getDocmanFileVersionCompletedEventHandler getDocmanFileVersionCompleted {
            add { CombineEventHandler(ref getDocmanFileVersionCompletedEvent, value); }
            remove { RemoveEventHandler(ref getDocmanFileVersionCompletedEvent, value); }
        }
        
        /// <remarks/>
        public event deleteDocmanFileVersionCompletedEventHandler deleteDocmanFileVersionCompleted {
            add { CombineEventHandler(ref deleteDocmanFileVersionCompletedEvent, value); }
            remove { RemoveEventHandler(ref deleteDocmanFileVersionCompletedEvent, value); }
        }
        
        /// <remarks/>
        public event addDocmanFileVersionCompletedEventHandler addDocmanFileVersionCompleted {
            add { CombineEventHandler(ref addDocmanFileVersionCompletedEvent, value); }
            remove { RemoveEventHandler(ref addDocmanFileVersionCompletedEvent, value); }
        }
        
        /// <remarks/>
        public event getDocmanFoldersCompletedEventHandler getDocmanFoldersCompleted {
            add { CombineEventHandler(ref getDocmanFoldersCompletedEvent, value); }
            remove { RemoveEventHandler(ref getDocmanFoldersCompletedEvent, value); }
        }
        
        /// <remarks/>
        public event getDocmanFolderArrayCompletedEventHandler getDocmanFolderArrayCompleted {
            add { CombineEventHandler(ref getDocmanFolderArrayCompletedEvent, value); }
            remove { RemoveEventHandler(ref getDocmanFolderArrayCompletedEvent, value); }
        }
        
        /// <remarks/>
        public event getDocmanFolderCompletedEventHandler getDocmanFolderCompleted {
            add { CombineEventHandler(ref getDocmanFolderCompletedEvent, value); }
            remove { RemoveEventHandler(ref getDocmanFolderCompletedEvent, value); }
        }
        
        /// <remarks/>
        public event deleteDocmanFolderCompletedEventHandler deleteDocmanFolderCompleted {
            add { CombineEventHandler(ref deleteDocmanFolderCompletedEvent, value); }
            remove { RemoveEventHandler(ref deleteDocmanFolderCompletedEvent, value); }
        }
        
        /// <remarks/>
        public event updateDocmanFolderCompletedEventHandler updateDocmanFolderCompleted {
            add { CombineEventHandler(ref updateDocmanFolderCompletedEvent, value); }
            remove { RemoveEventHandler(ref updateDocmanFolderCompletedEvent, value); }
        }
        
        /// <remarks/>
        public event addDocmanFolderCompletedEventHandler addDocmanFolderCompleted {
            add { CombineEventHandler(ref addDocmanFolderCompletedEvent, value); }
            remove { RemoveEventHandler(ref addDocmanFolderCompletedEvent, value); }
        }
        
        /// <remarks/>
        public event getTrackerExtraFieldsCompletedEventHandler getTrackerExtraFieldsCompleted {
            add { CombineEventHandler(ref getTrackerExtraFieldsCompletedEvent, value); }
            remove { RemoveEventHandler(ref getTrackerExtraFieldsCompletedEvent, value); }
        }
        
        /// <remarks/>
        public event getTrackerExtraFieldArrayCompletedEventHandler getTrackerExtraFieldArrayCompleted {
            add { CombineEventHandler(ref getTrackerExtraFieldArrayCompletedEvent, value); }
            remove { RemoveEventHandler(ref getTrackerExtraFieldArrayCompletedEvent, value); }
        }
        
        /// <remarks/>
        public event getTrackerExtraFieldCompletedEventHandler getTrackerExtraFieldCompleted {
            add { CombineEventHandler(ref getTrackerExtraFieldCompletedEvent, value); }
            remove { RemoveEventHandler(ref getTrackerExtraFieldCompletedEvent, value); }
        }
        
        /// <remarks/>
        public event deleteTrackerExtraFieldCompletedEventHandler deleteTrackerExtraFieldCompleted {
            add { CombineEventHandler(ref deleteTrackerExtraFieldCompletedEvent, value); }
            remove { RemoveEventHandler(ref deleteTrackerExtraFieldCompletedEvent, value); }
        }
        
        /// <remarks/>
        public event updateTrackerExtraFieldCompletedEventHandler updateTrackerExtraFieldCompleted {
            add { CombineEventHandler(ref updateTrackerExtraFieldCompletedEvent, value); }
            remove { RemoveEventHandler(ref updateTrackerExtraFieldCompletedEvent, value); }
        }
        
        /// <remarks/>
        public event addTrackerExtraFieldCompletedEventHandler addTrackerExtraFieldCompleted {
            add { CombineEventHandler(ref addTrackerExtraFieldCompletedEvent, value); }
            remove { RemoveEventHandler(ref addTrackerExtraFieldCompletedEvent, value); }
        }
        
        /// <remarks/>
        public event getTrackerExtraFieldElementsCompletedEventHandler getTrackerExtraFieldElementsCompleted {
            add { CombineEventHandler(ref getTrackerExtraFieldElementsCompletedEvent, value); }
            remove { RemoveEventHandler(ref getTrackerExtraFieldElementsCompletedEvent, value); }
        }
    }
}
#pragma warning restore 1591
