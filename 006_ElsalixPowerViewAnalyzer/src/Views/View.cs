/*
 * Abstract base for analyzer views that holds what every view shares: the parent container, a
 * snapshot manager wrapper, view options, and defaults for menus, clipboard, reports and closing.
 * Init must run before use. It attaches the container, points the wrapper at the container's
 * snapshot manager, rereads the options and only then calls the subclass's InitInternal.
 * UpdateOnline and UpdateImmediately both lead into the abstract Update, and UpdateOnline marks
 * the call as data-only through UpdateDataOnly.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Analyzer.Reports;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.Analyzer.ViewSnapshots;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Analyzer.Views
{
    public abstract class View : IView, IDisposable, IViewSnapshotSource
    {
        #region PUBLISHED METHODS

        /// <summary>
        /// Read once at construction and again in Init, so the view ends up with the settings
        /// current at Init.
        /// </summary>
        protected ViewOptions viewOptions = SettingsHelper<ViewOptions>.Current;

        /// <summary>
        /// Node types of captured events and alarms: selecting one of them in the tree brings the
        /// events or the alarms table forward.
        /// </summary>
        public const DataNodeType CaptureEvent = DataNodeType.VoltageEvent;
        public const DataNodeType CaptureFlickerEvent = DataNodeType.VoltageEventsGroup;
        public const DataNodeType CaptureSnaphot = DataNodeType.Alarm;
        public const DataNodeType CaptureStartRMS = DataNodeType.AlarmsGroup;

        private IViewContainer parentContainer;

        public abstract Control Control { get; }

        public abstract void SetSupportedGuiControl(Control control);

        public abstract bool IsDataSupported(Elsalix.PowerView.Presentation.DataNodeType dataNodeType);

        public abstract Control GetDefaultGuiControl();

        public abstract bool IsRecordSupported(Elsalix.PowerView.Presentation.IDataNodeView recordDataNode);

        public abstract bool ContainsData { get; }

        protected abstract void InitInternal();

        public abstract void Clear();

        public abstract bool CanDisplayMultipleNodes { get; }

        public abstract void Update(IDataNodeView dataNode);

        public abstract string Name { get; }

        public abstract string Text { get; }

        public abstract int SortOrder { get; }

        public abstract int FocusPriority { get; }

        public virtual IClipboardMenuProvider ClipboardMenuProvider
        {
            get { return ClipboardNotSupported.Default; }
        }

        public virtual IViewMenuProvider GetMenuProvider(MenuGroupType menuType)
        {
            return ClipboardNotSupported.Default;
        }

        public virtual IViewMenuProvider GetTabContextMenu()
        {
            return ClipboardNotSupported.Default;
        }

        public IViewContainer ParentContainer { get { return this.parentContainer; } }
        /// <summary>
        /// Valid only after Init; before that parentContainer is null and reading this throws.
        /// </summary>
        public virtual ICommandManager CommandManager { get { return this.parentContainer.CommandManager; } }

        public virtual IViewInfo ViewInfo
        {
            get { return EmptyViewInfo.Instance; }
        }

        public virtual IEnumerable<ISimpleReportComponent> SimpleReportComponents
        {
            get { return EnumerableHelper.Empty<ISimpleReportComponent>(); }
        }

        public virtual IRichReportComponent RichReportComponent
        {
            get { return null; }
        }

        /// <summary>
        /// Null-object provider that reports no clipboard support and adds no menu or toolbar
        /// items; one shared instance is the default for the clipboard, menu and tab-menu members.
        /// </summary>
        public class ClipboardNotSupported : IClipboardMenuProvider, IViewMenuProvider
        {
            static IClipboardMenuProvider _default = new ClipboardNotSupported();
            public static IClipboardMenuProvider Default { get { return _default; } }

            #region IClipboardMenuProvider Members

            public bool SupportsClipboardMenu
            {
                get { return false; }
            }

            #endregion

            #region IViewMenuProvider Members

            public void AppendMenuItems(ToolStripItemCollection menu) {
            }

            public void AppendToolbarItems(ToolStripItemCollection toolbar) {
            }

            #endregion
        }

        #endregion

        #region IView Members

        /// <summary>
        /// InitInternal runs last, so derived setup already sees ParentContainer, CommandManager
        /// and the swapped-in snapshot manager.
        /// </summary>
        public void Init(IViewContainer parentContainer)
        {
            this.parentContainer = parentContainer;
            this._snapshotManager.SwapManager(this.parentContainer.SnapshotManager);
            this.viewOptions = SettingsHelper<ViewOptions>.Current;
            this.InitInternal();
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);
        }

        private bool _disposed;

        public bool Disposed
        {
            get { return this._disposed; }
        }

        /// <summary>
        /// Only marks the view disposed; an override sets Disposed only if it calls this base.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            this._disposed = true;
        }

        #endregion

        #region ILiveView Members

        /// <summary>
        /// By default views are live rather than static and can't be closed on their own; overrides
        /// change this.
        /// </summary>
        public virtual bool IsStatic
        {
            get { return false; }
        }

        public virtual void DoneUpdating()
        {
        }

        #endregion

        #region IClosableView Members

        public virtual bool CanBeClosedIndividually
        {
            get { return false; }
        }

        public virtual bool CanCloseNow
        {
            get { return false; }
        }

        #endregion

        #region IRecordDataView Members

        private bool updateDataOnly;

        protected bool UpdateDataOnly
        {
            get { return updateDataOnly; }
            set { updateDataOnly = value; }
        }

        /// <summary>
        /// Sets UpdateDataOnly for the length of Update so overrides can tell an online refresh
        /// from a full update, and clears it afterwards.
        /// </summary>
        public void UpdateOnline(IDataNodeView dataNode)
        {
            this.updateDataOnly = true;
            this.Update(dataNode);
            this.updateDataOnly = false;
        }

        public virtual void UpdateImmediately(IDataNodeView recordDataNode)
        {
            this.Update(recordDataNode);
        }

        #endregion

        #region IViewSnapshotSource Members

        /// <summary>
        /// Created with the view and never replaced, so handlers attached to SnapshotManager, even
        /// before Init, survive when Init swaps the inner manager.
        /// </summary>
        private ViewSnapshotManagerWrapper _snapshotManager = new ViewSnapshotManagerWrapper();

        
        public virtual IViewSnapshotManager SnapshotManager { get {return this._snapshotManager;} }

        #region IDynamicViewSnapshotSource Members

        [System.ComponentModel.Description("Raised when SnapshotDataChanged.")]
        public event EventHandler<SnapshotPropertyEventArgs> SnapshotDataChanged;

        /// <summary>
        /// Raises with the view as sender, passing the caller's event data unchanged.
        /// </summary>
        protected virtual void OnSnapshotDataChanged(SnapshotPropertyEventArgs e) {
            if (this.SnapshotDataChanged != null) { this.SnapshotDataChanged(this, e); }
        }

        #endregion

        #endregion
    }
}
