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
            add { CombineEventHandler(ref cg, value); }
            remove { RemoveEventHandler(ref cg, value); }
        }
        
        /// <remarks/>
        public event getFrsReleaseStatusesCompletedEventHandler getFrsReleaseStatusesCompleted {
            add { CombineEventHandler(ref ch, value); }
            remove { RemoveEventHandler(ref ch, value); }
        }
        
        /// <remarks/>
        public event getDocmanFilesCompletedEventHandler getDocmanFilesCompleted {
            add { CombineEventHandler(ref ci, value); }
            remove { RemoveEventHandler(ref ci, value); }
        }
        
        /// <remarks/>
        public event getDocmanFileArrayCompletedEventHandler getDocmanFileArrayCompleted {
            add { CombineEventHandler(ref cj, value); }
            remove { RemoveEventHandler(ref cj, value); }
        }
        
        /// <remarks/>
        public event getDocmanFileCompletedEventHandler getDocmanFileCompleted {
            add { CombineEventHandler(ref ck, value); }
            remove { RemoveEventHandler(ref ck, value); }
        }
        
        /// <remarks/>
        public event deleteDocmanFileCompletedEventHandler deleteDocmanFileCompleted {
            add { CombineEventHandler(ref cl, value); }
            remove { RemoveEventHandler(ref cl, value); }
        }
        
        /// <remarks/>
        public event updateDocmanFileCompletedEventHandler updateDocmanFileCompleted {
            add { CombineEventHandler(ref cm, value); }
            remove { RemoveEventHandler(ref cm, value); }
        }
        
        /// <remarks/>
        public event addDocmanFileCompletedEventHandler addDocmanFileCompleted {
            add { CombineEventHandler(ref cn, value); }
            remove { RemoveEventHandler(ref cn, value); }
        }

        /// <remarks/>
        public event getDocmanFileVersionsCompletedEventHandler getDocmanFileVersionsCompleted {
            add { CombineEventHandler(ref co, value); }
            remove { RemoveEventHandler(ref co, value); }
        }
        
        /// <remarks/>
        public event getDocmanFileVersionArrayCompletedEventHandler getDocmanFileVersionArrayCompleted {
            add { CombineEventHandler(ref cp, value); }
            remove { RemoveEventHandler(ref cp, value); }
        }
        
        /// <remarks/>
        public event getDocmanFileVersionCompletedEventHandler getDocmanFileVersionCompleted {
            add { CombineEventHandler(ref cq, value); }
            remove { RemoveEventHandler(ref cq, value); }
        }
        
        /// <remarks/>
        public event deleteDocmanFileVersionCompletedEventHandler deleteDocmanFileVersionCompleted {
            add { CombineEventHandler(ref cr, value); }
            remove { RemoveEventHandler(ref cr, value); }
        }
        
        /// <remarks/>
        public event addDocmanFileVersionCompletedEventHandler addDocmanFileVersionCompleted {
            add { CombineEventHandler(ref cs, value); }
            remove { RemoveEventHandler(ref cs, value); }
        }
        
        /// <remarks/>
        public event getDocmanFoldersCompletedEventHandler getDocmanFoldersCompleted {
            add { CombineEventHandler(ref ct, value); }
            remove { RemoveEventHandler(ref ct, value); }
        }
        
        /// <remarks/>
        public event getDocmanFolderArrayCompletedEventHandler getDocmanFolderArrayCompleted {
            add { CombineEventHandler(ref cu, value); }
            remove { RemoveEventHandler(ref cu, value); }
        }
        
        /// <remarks/>
        public event getDocmanFolderCompletedEventHandler getDocmanFolderCompleted {
            add { CombineEventHandler(ref cv, value); }
            remove { RemoveEventHandler(ref cv, value); }
        }
        
        /// <remarks/>
        public event deleteDocmanFolderCompletedEventHandler deleteDocmanFolderCompleted {
            add { CombineEventHandler(ref cw, value); }
            remove { RemoveEventHandler(ref cw, value); }
        }
        
        /// <remarks/>
        public event updateDocmanFolderCompletedEventHandler updateDocmanFolderCompleted {
            add { CombineEventHandler(ref cx, value); }
            remove { RemoveEventHandler(ref cx, value); }
        }
        
        /// <remarks/>
        public event addDocmanFolderCompletedEventHandler addDocmanFolderCompleted {
            add { CombineEventHandler(ref cy, value); }
            remove { RemoveEventHandler(ref cy, value); }
        }
        
        /// <remarks/>
        public event getTrackerExtraFieldsCompletedEventHandler getTrackerExtraFieldsCompleted {
            add { CombineEventHandler(ref cz, value); }
            remove { RemoveEventHandler(ref cz, value); }
        }
        
        /// <remarks/>
        public event getTrackerExtraFieldArrayCompletedEventHandler getTrackerExtraFieldArrayCompleted {
            add { CombineEventHandler(ref da, value); }
            remove { RemoveEventHandler(ref da, value); }
        }
        
        /// <remarks/>
        public event getTrackerExtraFieldCompletedEventHandler getTrackerExtraFieldCompleted {
            add { CombineEventHandler(ref db, value); }
            remove { RemoveEventHandler(ref db, value); }
        }
        
        /// <remarks/>
        public event deleteTrackerExtraFieldCompletedEventHandler deleteTrackerExtraFieldCompleted {
            add { CombineEventHandler(ref dc, value); }
            remove { RemoveEventHandler(ref dc, value); }
        }
        
        /// <remarks/>
        public event updateTrackerExtraFieldCompletedEventHandler updateTrackerExtraFieldCompleted {
            add { CombineEventHandler(ref dd, value); }
            remove { RemoveEventHandler(ref dd, value); }
        }
        
        /// <remarks/>
        public event addTrackerExtraFieldCompletedEventHandler addTrackerExtraFieldCompleted {
            add { CombineEventHandler(ref de, value); }
            remove { RemoveEventHandler(ref de, value); }
        }
        
        /// <remarks/>
        public event getTrackerExtraFieldElementsCompletedEventHandler getTrackerExtraFieldElementsCompleted {
            add { CombineEventHandler(ref df, value); }
            remove { RemoveEventHandler(ref df, value); }
        }
    }
}
#pragma warning restore 1591
