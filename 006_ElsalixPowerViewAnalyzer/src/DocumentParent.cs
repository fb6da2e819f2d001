/*
 * Hosts one opened data file as a document: an inner dock panel holds a data explorer tree,
 * optional annotation and harmonics tool windows, and one RecordAnalyzer document per record node,
 * tracked in a lock-guarded dictionary. Explorer events (check, selection and data changes)
 * create, activate or refresh analyzers, and analyzer events (closing, snapshot changes, tooltips,
 * partial deletes) flow back to the explorer and the command manager. Load creates the tool
 * windows, then LoadDelayed makes the temp copy, attaches handlers and sets _initDone, after which
 * RebuildMenuItems may run. Closing asks about unsaved annotations and the model, closes analyzers
 * and detaches handlers; saving goes through PQFileManager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Elsalix.PowerView.Analyzer.Reports;
using Elsalix.PowerView.Analyzer.ViewControls;
using Elsalix.PowerView.Analyzer.Views;
using Elsalix.PowerView.Analyzer.ViewSnapshots;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Controls;
using Elsalix.PowerView.Instrument;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.Presentation.ModelCommands;
using Elsalix.PowerView.RemoteConnection;
using WeifenLuo.WinFormsUI.Docking;
using ICSharpCode.SharpZipLib.Zip;
using View = Elsalix.PowerView.Analyzer.Views.View;

namespace Elsalix.PowerView.Analyzer
{
  /// <summary>
  /// Two dock panels are involved: the private dockPanel field is the inner panel that holds the
  /// explorer, tool windows and analyzers, while the inherited DockPanel property, checked in
  /// RebuildMenuItems and GetActiveVisibleAnalyzer, is compared against this document itself.
  /// </summary>
  public class DocumentParent : BaseDocument
  {
    /// <summary>
    /// The welcome content is closed as soon as the first new record analyzer is created;
    /// PostLoadActions sets it to null in this class.
    /// </summary>
    protected DataWelcome dataWelcome;
    /// <summary>
    /// Set at the start of FormClosing and reset if that close is cancelled. While it is true,
    /// lookup, add, remove and the default enumeration of analyzers act as if the dictionary were
    /// empty; only GetAllRecordAnalyzers(true) still sees the entries.
    /// </summary>
    private bool closing;
    protected DataExplorer dataExplorer;
    private IToolbarManager toolbarManager;
    private AnnotationStatusView annotationStatusView;
    private AnnotationExplorer annExplorer;
    /// <summary>
    /// Created in Load only when the ShowHarmonicAnalysis display option is on; otherwise it stays
    /// null and ToolWindows skips it.
    /// </summary>
    private HarmonicsAnalysisForm harmAnalysisForm;
    /// <summary>
    /// Assigned in Load to a harmonics renderer or to a dummy one, so the tooltip handler needs no
    /// null check after Load.
    /// </summary>
    private ITooltipRenderer tooltipRenderer;
    private PresentationModel model;
    /// <summary>
    /// Set in the finally block of LoadDelayed, so it becomes true even when loading throws;
    /// RebuildMenuItems does nothing until then.
    /// </summary>
    private bool _initDone;
    /// <summary>
    /// While true, explorer check, selection and data changes neither create nor refresh analyzers.
    /// </summary>
    private bool suspendViewsUpdate;
    /// <summary>
    /// Set by CloseUnconditionally so FormClosing skips the save and annotation prompts.
    /// </summary>
    private bool _shouldReallyClose;
    private IContainer components;
    private DockPanel dockPanel;
    private MenuStrip menuStripAnalyzer;
    private ToolStripMenuItem editToolStripMenu;
    private ToolStripMenuItem actionToolStripMenu;

    /// <summary>
    /// A lazy iterator that reads the fields at enumeration time, in this order: explorer, its
    /// properties form, harmonics form, annotation explorer. Windows that were not created are left
    /// out.
    /// </summary>
    public IEnumerable<BaseToolbar> ToolWindows
    {
      get {
        if( dataExplorer != null ) {
          yield return dataExplorer;
          if( dataExplorer.PropertiesForm != null ) {
            yield return dataExplorer.PropertiesForm;
          }
        }
        if( harmAnalysisForm != null )
          yield return harmAnalysisForm;
        if( this.annExplorer != null )
          yield return this.annExplorer;
      }
    }

    public DataExplorer DataExplorer { get { return dataExplorer; } }

    public IToolbarManager ToolbarManager { get {return toolbarManager;} set { this.toolbarManager = value;} }
    /// <summary>
    /// Prefers the active analyzer's own command manager, but only when the explorer is not the
    /// focused content and the analyzer returns a real manager rather than null or
    /// DummyCommandManager.Instance; every other case uses the explorer's manager.
    /// </summary>
    public ICommandManager CommandManager { get {
      if( this.dockPanel.ActiveContent != this.dataExplorer ) {
        RecordAnalyzer recordAnalyzer = this.GetActiveAnalyzer();
        if( recordAnalyzer != null ) {
          ICommandManager recordAnalyzerManager = recordAnalyzer.GetActiveCommandManager();
          if( recordAnalyzerManager != null && recordAnalyzerManager != DummyCommandManager.Instance ) {
            return recordAnalyzerManager;
          }
        }
      }
      return this.dataExplorer.CommandManager;
    }}

    private void recAnalyzer_TooltipRequested( object sender, TooltipContextArgs e )
    {
      // The second condition groups as (not Point and not Bar) or Point < 0 or Series < 0. For
      // example, a Bar hit at point 3 of series 0 goes on to Update, and the tooltip is shown at
      // the cursor only if Update returns true.
      ChartTipEventArgs chartTipInfo = e.Context.ChartTipInfo;
      if( chartTipInfo == null ) {
        this.tooltipRenderer.HideTooltip();
      } else if( chartTipInfo.HitType != ChartFX.WinForms.HitType.Point && chartTipInfo.HitType != ChartFX.WinForms.HitType.Bar || chartTipInfo.Point < 0 || chartTipInfo.Series < 0 ) {
        this.tooltipRenderer.HideTooltip();
      } else if( this.tooltipRenderer.Update( e.Context ) ) {
        this.tooltipRenderer.ShowTooltip( Control.MousePosition );
      } else {
        this.tooltipRenderer.HideTooltip();
      }
    }

    /// <summary>
    /// Null when nothing in the inner panel is active or the active content is not a Form.
    /// </summary>
    public Form ActiveContentForm { get {
      return this.dockPanel.ActiveContent as Form;
    }}

    public bool FileChanged { get {
      // False when no model is set.
      return this.model != null && this.model.FileShouldBeSaved;
    }}

    /// <summary>
    /// Returns null both when the node has no analyzer and while the document is closing.
    /// </summary>
    protected RecordAnalyzer GetRecordAnalyzerByNode( DataNode recordNode )
    {
      RecordAnalyzer result = null;
      bool gotIt = false;
      lock( this.recAnalyzersLock ) {
        if( !this.closing )
          gotIt = _recordAnalyzers.TryGetValue( recordNode, out result );
      }
      if( gotIt )
        return result;
      return null;
    }

    /// <summary>
    /// Only forgets the mapping; the analyzer form stays open, so callers close it themselves. Does
    /// nothing while closing.
    /// </summary>
    protected void RemoveAnalyzer( DataNode dataNode )
    {
      lock( this.recAnalyzersLock ) {
        if( !this.closing )
          if( _recordAnalyzers.ContainsKey( dataNode ) )
            _recordAnalyzers.Remove( dataNode );
      }
    }

    /// <summary>
    /// Dictionary.Add throws ArgumentException for a node that already has an entry, so callers
    /// look the node up first. While closing, the analyzer is silently not tracked.
    /// </summary>
    protected void AddRecordAnalyzer( DataNode recordNode, RecordAnalyzer recordView )
    {
      lock( this.recAnalyzersLock ) {
        if( !this.closing )
          _recordAnalyzers.Add( recordNode, recordView );
      }
    }

    protected IEnumerable<RecordAnalyzer> GetAllRecordAnalyzers()
    {
      return this.GetAllRecordAnalyzers( false );
    }

    /// <summary>
    /// As an iterator, this takes the lock at the first MoveNext and keeps it until enumeration
    /// ends or is disposed. Callers must not add or remove analyzers inside the loop: the lock is
    /// reentrant on the same thread, but changing a Dictionary during foreach throws
    /// InvalidOperationException.
    /// </summary>
    protected IEnumerable<RecordAnalyzer> GetAllRecordAnalyzers( bool evenIfClosing )
    {
      lock( this.recAnalyzersLock ) {
        if( !this.closing || evenIfClosing ) {
          foreach( KeyValuePair<DataNode, RecordAnalyzer> i in this._recordAnalyzers ) {
            if( i.Value != null ) {
              yield return i.Value;
            }
          }
        }
      }
    }

    /// <summary>
    /// Reads the inner panel's active document, which can stay an analyzer while the explorer holds
    /// focus; null when it is not a RecordAnalyzer.
    /// </summary>
    public RecordAnalyzer GetActiveAnalyzer()
    {
      return this.dockPanel.ActiveDocument as RecordAnalyzer;
    }

    /// <summary>
    /// Falls back to the record that contains the tree's selected node, opening or activating its
    /// analyzer; null when the selection is outside any record.
    /// </summary>
    protected RecordAnalyzer GetActiveAnalyzerOrCreateIt()
    {
      RecordAnalyzer result = this.GetActiveAnalyzer();
      if( result != null )
        return result;
      DataNode recordNode = this.GetCurrentRecordNode();
      if( recordNode != null ) {
        return this.CreateOrActivateRecordAnalyzerByNode( this.GetCurrentRecordNode() );
      }
      return null;
    }

    protected bool TryCloseRecordAnalyzers()
    {
      return this.CloseRecordAnalyzers( true );
    }

    /// <summary>
    /// Handlers are detached before ForceClose so recAnalyzer_FormClosing does not run for these
    /// analyzers: no annotation prompt, and no RemoveAnalyzer during the enumeration. Keys are
    /// removed after the loop because removing inside the foreach would throw. With allowCancel,
    /// the loop stops at the first analyzer whose PreventsFromClosing is true, and the ones visited
    /// before it stay closed. For example, with three analyzers where the second prevents closing,
    /// the first is closed, two remain and the method returns false. The closing flag does not gate
    /// this method.
    /// </summary>
    private bool CloseRecordAnalyzers( bool allowCancel )
    {
      List<DataNode> dataNodes;
      lock( this.recAnalyzersLock ) {
        dataNodes = new List<DataNode>();
        foreach( KeyValuePair<DataNode, RecordAnalyzer> i in this._recordAnalyzers ) {
          if( i.Value != null ) {
            if( allowCancel && i.Value.PreventsFromClosing ) {
              break;
            }
            this.DetachRecordAnalyzerHandlers( i.Value );
            i.Value.ForceClose( );
            dataNodes.Add( i.Key );
          }
        }
        foreach( DataNode i in dataNodes ) {
          this._recordAnalyzers.Remove( i );
        }
        return this._recordAnalyzers.Count == 0;
      }
    }

    public PresentationModel Model
    {
      get { return model; }
      set { model = value; }
    }

    /// <summary>
    /// Centred single-line tab text with path ellipsis, assigned to TabTextCustomFormat in
    /// LoadDelayed.
    /// </summary>
    private TextFormatFlags PathNameTextFormat { get {
      return TextFormatFlags.HorizontalCenter | TextFormatFlags.PathEllipsis | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.PreserveGraphicsClipping;
    }}

    /// <summary>
    /// Maps each record node to its analyzer, at most one per node; the helper methods above reach
    /// it under recAnalyzersLock.
    /// </summary>
    private Dictionary<DataNode, RecordAnalyzer> _recordAnalyzers = new Dictionary<DataNode, RecordAnalyzer>();
    private object recAnalyzersLock = new object();

    /// <summary>
    /// The model must not be null, because its FileName is read here. The Text assignment goes to
    /// base.Text, but the overridden getter ignores that value and reads the model.
    /// </summary>
    public DocumentParent( PresentationModel model, IToolbarManager toolbarManager )
    {
      Log.WriteLine( this, "DocumentParent init" );
      this.Font = SystemFonts.MessageBoxFont;
      this.AutoScaleMode = AutoScaleMode.None;
      InitializeComponent();
      this.dockPanel.Theme = new DockPanelTheme();
      this.Model = model;
      this.toolbarManager = toolbarManager;
      Text = model.FileName;
    }
    /// <summary>
    /// Starts with an empty model that has no file name, so Text shows the "NewDocument" string
    /// with " *".
    /// </summary>
    public DocumentParent( IToolbarManager toolbarManager ) : this( new PresentationModel(), toolbarManager )
    {
    }

    protected RecordAnalyzer CreateOrActivateRecordAnalyzerByNode( DataNode recordNode ) {
      return this.CreateOrActivateRecordAnalyzerByNode( recordNode, null );
    }

    /// <summary>
    /// For a new analyzer the callback goes to its constructor. For an existing one it runs
    /// immediately after Activate, so callers get it once in both paths. A new analyzer is
    /// registered and wired before it is shown, and only the creation path closes the welcome
    /// content.
    /// </summary>
    protected RecordAnalyzer CreateOrActivateRecordAnalyzerByNode( DataNode recordNode, Action<RecordAnalyzer> postLoadCallback ) {
      RecordAnalyzer result = this.GetRecordAnalyzerByNode( recordNode );
      if( result == null ) {
        result = new RecordAnalyzer( recordNode, this.dataExplorer.CommandManager, postLoadCallback );
        this.AddRecordAnalyzer( recordNode, result );
        this.AttachRecordAnalyzerHandlers( result );
        result.Show( this.dockPanel );
        if( this.dataWelcome != null )
          this.dataWelcome.Close();
      }
      else {
        result.Activate();
        if( postLoadCallback != null )
          postLoadCallback( result );
      }
      return result;
    }

    /// <summary>
    /// Must stay the exact mirror of DetachRecordAnalyzerHandlers: any event added here and not
    /// removed there keeps the analyzer reachable from this document.
    /// </summary>
    private void AttachRecordAnalyzerHandlers( RecordAnalyzer recAnalyzer ) {
      if( recAnalyzer != null ) {
        recAnalyzer.FormClosing += this.recAnalyzer_FormClosing;
        recAnalyzer.ActiveViewChanged += this.recAnalyzer_ActiveViewChanged;
        recAnalyzer.StartedEditingAnnotations += recAnalyzer_StartedEditingAnnotations;
        recAnalyzer.ViewSnapshotDataChanged += recAnalyzer_ViewSnapshotDataChanged;
        recAnalyzer.TooltipRequested += this.recAnalyzer_TooltipRequested;
        recAnalyzer.PartialDeleteRequested += this.recAnalyzer_PartialDeleteRequested;
      }
    }

    /// <summary>
    /// Switches the explorer to the editing snapshot of the record owned by the sending analyzer;
    /// senders that are not analyzers are ignored.
    /// </summary>
    private void recAnalyzer_StartedEditingAnnotations( object sender, EventArgs e )
    {
      RecordAnalyzer sendingAnalyzer = sender as RecordAnalyzer;
      if( sendingAnalyzer == null )
        return;
      this.DataExplorer.SwitchToEditingViewSnapshot( new DataNodeEventArgs( sendingAnalyzer.RecordDataNode ) );
    }

    /// <summary>
    /// The tree selection is cleared before the delete runs. The PartialRecordDeleteCommand covers
    /// the sender's record and the row range from the event, is wrapped in a TreeViewEditCommand,
    /// and runs through the CommandManager property, which may be the active analyzer's manager
    /// rather than the explorer's.
    /// </summary>
    private void recAnalyzer_PartialDeleteRequested( object sender, TableRangeEventArgs e )
    {
      if( this.dataExplorer == null || dataExplorer.Disposing )
        return;
      RecordAnalyzer sendingAnalyzer = sender as RecordAnalyzer;
      if( sendingAnalyzer == null )
        return;
      this.dataExplorer.TreeView.SelectedNode = null;
      this.CommandManager.Execute( new TreeViewEditCommand( this.dataExplorer.TreeView, new PartialRecordDeleteCommand( sendingAnalyzer.RecordDataNode, e.RowRange ) ) );
    }

    /// <summary>
    /// Removing a handler that is not attached is a no-op for events, so calling this twice is
    /// harmless.
    /// </summary>
    private void DetachRecordAnalyzerHandlers( RecordAnalyzer recAnalyzer ) {
      if( recAnalyzer != null ) {
        recAnalyzer.FormClosing -= this.recAnalyzer_FormClosing;
        recAnalyzer.ActiveViewChanged -= this.recAnalyzer_ActiveViewChanged;
        recAnalyzer.StartedEditingAnnotations -= this.recAnalyzer_StartedEditingAnnotations;
        recAnalyzer.ViewSnapshotDataChanged -= this.recAnalyzer_ViewSnapshotDataChanged;
        recAnalyzer.TooltipRequested -= this.recAnalyzer_TooltipRequested;
        recAnalyzer.PartialDeleteRequested -= this.recAnalyzer_PartialDeleteRequested;
      }
    }

    /// <summary>
    /// Only removed nodes that are themselves analyzer keys are looked up. Close raises
    /// recAnalyzer_FormClosing, which forgets the mapping.
    /// </summary>
    private void model_NodesRemoved( object sender, TreeModelEventArgs e ) {
      if( e.Children == null || e.Children.Length == 0 )
        return;
      foreach( DataNode node in e.Children ) {
        if( node != null ) {
          RecordAnalyzer recAnalyzer = this.GetRecordAnalyzerByNode( node );
          if ( recAnalyzer != null ) {
            recAnalyzer.Close();
          }
        }
      }
    }

    private void recAnalyzer_ActiveViewChanged( object sender, EventArgs e )
    {
      MDIParentForm.MainForm.UpdateToolstrip();
    }

    /// <summary>
    /// Returns early when an earlier handler already cancelled the close. The record and all its
    /// descendants are unchecked between TreeUpdateBegin and TreeUpdateEnd, and the finally block
    /// guarantees the end call even if unchecking throws. During document closing RemoveAnalyzer is
    /// a no-op, and analyzers closed through CloseRecordAnalyzers never reach this handler because
    /// their handlers are already detached.
    /// </summary>
    private void recAnalyzer_FormClosing( object sender, FormClosingEventArgs e ) {
      if( e.Cancel )
        return;
      RecordAnalyzer recAnalyzer = sender as RecordAnalyzer;
      if( recAnalyzer != null ) {
        if( this.ShouldSaveAnnotationsFor( recAnalyzer )) {
          recAnalyzer.AddActiveSnapshotToRecord();
        }
        this.DetachRecordAnalyzerHandlers( recAnalyzer );
        DataNode record = recAnalyzer.RecordDataNode;
        if( this.dataExplorer != null ) {
          try {
            this.dataExplorer.TreeUpdateBegin();
            foreach( DataNode child in record.GetAllChildren() ) {
              child.CheckState = ChkState.Unchecked;
            }
            record.CheckState = ChkState.Unchecked;
            this.DataExplorer.RemoveUnsavedSnapshot( new DataNodeEventArgs( record ) );
          }
          finally { 
            this.dataExplorer.TreeUpdateEnd();
          }
        }
        this.RemoveAnalyzer( record );
      }
      if (this.dataExplorer != null) {
        this.dataExplorer.CommandManager.ValidateUndoStack();
      }
      // Forces a full garbage collection after every analyzer close.
      GC.Collect();
    }

    /// <summary>
    /// Reports the snapshot of the active analyzer, not of the sender, and reports null when no
    /// analyzer is active.
    /// </summary>
    private void recAnalyzer_ViewSnapshotDataChanged( object sender, EventArgs e )
    {
      RecordAnalyzer recAnalyzer = this.GetActiveAnalyzer();
      this.OnViewSnapshotDataChanged(recAnalyzer != null ? recAnalyzer.GetViewSnapshot() : null);
    }

    public event EventHandler<ViewSnapshotEventArgs> ViewSnapshotDataChanged;
    /// <summary>
    /// The handler is copied to a local first, so an unsubscription between the null check and the
    /// call cannot cause a null invocation.
    /// </summary>
    protected virtual void OnViewSnapshotDataChanged( ViewSnapshot vs )
    {
      EventHandler<ViewSnapshotEventArgs> snapshotChanged = this.ViewSnapshotDataChanged;
      if( snapshotChanged != null )
        snapshotChanged( this, new ViewSnapshotEventArgs( vs ) );
    }

    /// <summary>
    /// The explorer is always created and docked left. The annotation explorer (docked left) and
    /// the harmonics form (left auto-hide) are created only when their display options are on. The
    /// options are read once here, so turning them on later has no effect on this document.
    /// </summary>
    private void DocumentParent_Load(object sender, EventArgs e) {
      Log.WriteLine(this, "Creating data explorer");
      dataExplorer = new DataExplorer(model);
      dataExplorer.Show(dockPanel, DockState.DockLeft);
      Log.WriteLine(this, "Creating data explorer", " done");
      if( SettingsHelper<ViewOptions>.Current.Display.ShowAnnotationExplorer ) {
        Log.WriteLine( this, "Creating annotation explorer" );
        this.annExplorer = new AnnotationExplorer();
        this.annExplorer.Show( this.dockPanel, DockState.DockLeft );
        this.annotationStatusView = new AnnotationStatusView( this, this.annExplorer );
        Log.WriteLine( this, "Creating annotation explorer", " done" );
      }
      if (SettingsHelper<ViewOptions>.Current.Display.ShowHarmonicAnalysis)
      {
        Log.WriteLine( this, "Creating harm. analyzer form" );
        this.harmAnalysisForm = new HarmonicsAnalysisForm();
        this.harmAnalysisForm.Show( this.dockPanel, DockState.DockLeftAutoHide );
        Log.WriteLine( this, "Creating annotation explorer", " done" );
        // The harmonics renderer is tied to the harmonics form, so tooltips only show when that
        // form exists; otherwise the dummy renderer is used.
        this.tooltipRenderer = new HarmonicsTooltipRenderer( this.harmAnalysisForm );
      } else {
        this.tooltipRenderer = new DummyTooltipRenderer();
      }
      this.LoadDelayed();
      // The menus are built once the document is ready for them.
      MDIParentForm.MainForm.UpdateToolstrip();
    }

    /// <summary>
    /// PostLoadActions makes the temp copy before any handler is attached. Exceptions propagate out
    /// to Load, but _initDone is still set.
    /// </summary>
    private void LoadDelayed()
    {
      try {
        PostLoadActions();
        TabTextCustomFormat = PathNameTextFormat;
        AttachHandlers();
        dataExplorer.Select();
        // With the option on and exactly one record in the file, that record is checked and its
        // analyzer opened; with two records nothing opens automatically.
        if( SettingsHelper<ViewOptions>.Current.Display.OpenRecordAutomaticallyIfOnlyOneInFile && model.PQDataManager.GetRecordsList().Count == 1 ) {
          DataNode node = model.FindNodeByActualData( model.PQDataManager.GetRecordsList()[0] );
          if( node != null ) {
            node.CheckState = ChkState.Checked;
            this.CreateOrUpdateRecordAnalyzer( node );
          }
        }
      }
      finally { 
        this._initDone = true;
      }
    }

    private void dockPanel_ActiveContentChanged( object sender, EventArgs e )
    {
      MDIParentForm.MainForm.UpdateToolstrip();
    }

    /// <summary>
    /// Runs only after initialisation, while the main form is not being disposed, and only when
    /// this document is the active document of the panel hosting it. The analyzer's clipboard and
    /// view menus are used when the analyzer has focus, or when it is the shown document and
    /// nothing in the inner panel has focus. The explorer's node clipboard replaces them when the
    /// view has no clipboard menu or the explorer has focus.
    /// </summary>
    public void RebuildMenuItems()
    {
      if( !this._initDone )
        return;
      if( MDIParentForm.MainForm.StartedDisposing ) {
        Log.WriteLine( this, "Main form already started disposing !!!" );
        return;
      }
      if ( this.DockPanel == null || this.DockPanel.ActiveDocument != this )
        return;

      bool recAnaActive = false;
      bool recAnaVisible = false;
      RecordAnalyzer activeVisibleAnalyzer = this.GetActiveVisibleAnalyzer( out recAnaActive, out recAnaVisible );

      // The ClipboardNotSupported default serves as both providers, so later calls need no null
      // checks.
      IClipboardMenuProvider cliboardMenuProvider = View.ClipboardNotSupported.Default;
      IViewMenuProvider viewMenuProvider = View.ClipboardNotSupported.Default;
      if ( activeVisibleAnalyzer != null ) {
        if ( recAnaActive || ( recAnaVisible && this.dockPanel.ActiveContent == null ) ) {
          cliboardMenuProvider = activeVisibleAnalyzer.CurrentViewClipboard;
          viewMenuProvider = activeVisibleAnalyzer.CurrentViewMenuProvider( MenuGroupType.Action );
        }
      }
      if ( !cliboardMenuProvider.SupportsClipboardMenu || this.dockPanel.ActiveContent == this.dataExplorer ) {
        cliboardMenuProvider = this.dataExplorer.CurrentNodeClipboard;
      }

      // Both menus are cleared before the toolbar-manager check, so a null manager leaves the Edit
      // and Action menus empty.
      this.editToolStripMenu.DropDownItems.Clear();
      this.actionToolStripMenu.DropDownItems.Clear();

      ToolStrip editToolstrip = new ToolStrip();
      ToolStrip actionToolstrip = new ToolStrip();

      if ( this.toolbarManager == null )
        return;
      // Items are added in this order: the manager's base items, clipboard items, explorer items,
      // then view items for the Action menu; toolbar items are collected on two throwaway
      // ToolStrips.
      this.toolbarManager.PrepareMainMenuItems( MenuGroupType.Edit, this.editToolStripMenu.DropDownItems );
      this.toolbarManager.PrepareMainMenuItems( MenuGroupType.Action, this.actionToolStripMenu.DropDownItems );

      cliboardMenuProvider.AppendMenuItems( this.editToolStripMenu.DropDownItems );
      cliboardMenuProvider.AppendToolbarItems( editToolstrip.Items );

      this.dataExplorer.AppendMenuItems( MenuGroupType.Edit, this.editToolStripMenu.DropDownItems, editToolstrip.Items );
      this.dataExplorer.AppendMenuItems( MenuGroupType.Action, this.actionToolStripMenu.DropDownItems, actionToolstrip.Items );

      viewMenuProvider.AppendMenuItems( this.actionToolStripMenu.DropDownItems );
      viewMenuProvider.AppendToolbarItems( actionToolstrip.Items );

      // Global display settings are made to mirror the shown chart. Zoom and pan are copied from
      // its chart state or reset to false when it has none. Without an analyzer, interval
      // filtering is turned off and chart options are hidden, while zoom and pan keep their
      // previous values.
      IChartState chartState = null;
      if( activeVisibleAnalyzer != null ) {
        SettingsHelper<ViewOptions>.Current.Display.ShouldEnableFilteringForIntervalType = activeVisibleAnalyzer.ShouldEnableIntervalFilter;
        chartState = activeVisibleAnalyzer.GetChartState();
        SettingsHelper<ViewOptions>.Current.Display.ChartOptionsVisible = chartState != null;
        if( chartState != null ) {
          SettingsHelper<ViewOptions>.Current.Display.ChartZoomMode = chartState.Zoom;
          SettingsHelper<ViewOptions>.Current.Display.ChartPanMode = chartState.Pan;
        }
        else {
          SettingsHelper<ViewOptions>.Current.Display.ChartZoomMode = false;
          SettingsHelper<ViewOptions>.Current.Display.ChartPanMode = false;
        }
      }
      else {
        SettingsHelper<ViewOptions>.Current.Display.ShouldEnableFilteringForIntervalType = ViewOptions.DisplayViewOptions.NoIntervalTypeFiltering;
        SettingsHelper<ViewOptions>.Current.Display.ChartOptionsVisible = false;
      }

      MenuGroupList menuGroup = new MenuGroupList();
      menuGroup.Add( MenuGroupType.Action, actionToolstrip );
      menuGroup.Add( MenuGroupType.Edit, editToolstrip );
      if( this.toolbarManager != null ) 
        this.toolbarManager.Update( menuGroup );
    }

    /// <summary>
    /// recordAnalyzerActive means the inner panel's focused content is an analyzer;
    /// recordAnalyzerVisible means an analyzer is at least the active document. For example, with
    /// the explorer focused and an analyzer shown, this returns that analyzer with active false and
    /// visible true. The result is dropped when it is not in the dictionary (for example while
    /// closing) or is already disposed.
    /// </summary>
    private RecordAnalyzer GetActiveVisibleAnalyzer( out bool recordAnalyzerActive, out bool recordAnalyzerVisible )
    {
      recordAnalyzerActive = false;
      recordAnalyzerVisible = false;
      if ( this.DockPanel == null || this.DockPanel.ActiveDocument != this )
        return null;
      RecordAnalyzer activeLayer = null;
      activeLayer = this.dockPanel.ActiveContent as RecordAnalyzer;
      if ( activeLayer != null ) {
        recordAnalyzerActive = true;
        recordAnalyzerVisible = true;
      }
      else {
        recordAnalyzerActive = false;
        activeLayer = this.dockPanel.ActiveDocument as RecordAnalyzer;
        recordAnalyzerVisible = activeLayer != null;
      }
      if ( !_recordAnalyzers.ContainsValue( activeLayer ) )
        activeLayer = null;

      if( activeLayer != null ) {
        if ( activeLayer.FormDisposed )
          activeLayer = null;
      }
      return activeLayer;
    }

    private RecordAnalyzer GetActiveVisibleAnalyzer()
    {
      bool tmp1 = false;
      bool tmp2 = false;
      return GetActiveVisibleAnalyzer( out tmp1, out tmp2 );
    }

    /// <summary>
    /// Returns EmptyViewInfo.Instance when no tracked analyzer is shown.
    /// </summary>
    public IViewInfo GetViewInfo()
    {
      RecordAnalyzer recAna = this.GetActiveVisibleAnalyzer();
      if ( recAna != null )
        return recAna.CurrentViewInfo;
      return EmptyViewInfo.Instance;
    }

    /// <summary>
    /// An existing file on disk is compressed to a temp copy; a new or missing file has the model's
    /// data written to a temp zip instead.
    /// </summary>
    protected virtual void PostLoadActions()
    {
      dataWelcome = null;
      if ( !String.IsNullOrEmpty( model.FileName ) && File.Exists( model.FileName ) ) {
        CopyToTempFile();
      }
      else {
        SaveToTempFile();
      }
    }

    private void dataExplorer_RecordSubnodesCheckStateChanged( object sender, DataNodeEventArgs e )
    {
      CreateOrUpdateRecordAnalyzer( e.DataNode );
    }

    /// <summary>
    /// Checking a record opens or activates its analyzer and refreshes all of its views; nothing
    /// happens while updates are suspended.
    /// </summary>
    private void CreateOrUpdateRecordAnalyzer( DataNode dataNode )
    {
      if( !suspendViewsUpdate ) {
        RecordAnalyzer recAnalyzer = CreateOrActivateRecordAnalyzerByNode( dataNode );
        recAnalyzer.UpdateViews();
      }
    }

    /// <summary>
    /// Selection never creates an analyzer. It refreshes only the selected node's view in its
    /// record's analyzer, and activates that analyzer when FocusRecordAnalyzerOnClick is set and it
    /// is not already the active document.
    /// </summary>
    private void dataExplorer_RecordSubnodesSelectionChanged( object sender, DataNodeEventArgs e )
    {
      if ( !this.suspendViewsUpdate && e.DataNode != null ) {
        DataNode recordNode = e.DataNode.GetParentRecordNode();
        if( recordNode != null ) {
          RecordAnalyzer recAnalyzer = this.GetRecordAnalyzerByNode( recordNode );
          if( recAnalyzer != null ) {
            Log.WriteLine( this, "dataExplorer_RecordSubnodesSelectionChanged" );
            recAnalyzer.UpdateSingleViews( e.DataNode.DataNodeView );
            if( SettingsHelper<ViewOptions>.Current.Display.FocusRecordAnalyzerOnClick && recAnalyzer != this.dockPanel.ActiveDocument )
              recAnalyzer.Activate();
          }
        }
      }
    }

    /// <summary>
    /// The record's cached voltage quality results are cleared even when no analyzer is open, so a
    /// later analyzer recomputes them. An open analyzer refreshes its static views first, then its
    /// other views immediately.
    /// </summary>
    private void dataExplorer_RecordSubnodesDataChanged( object sender, DataNodeEventArgs e )
    {
      if( !suspendViewsUpdate && e.DataNode != null ) {
        DataNode recordNode = e.DataNode.GetParentRecordNode();
        if( recordNode != null ) {
          recordNode.DataNodeView.ClearVoltageQualityResults();
          RecordAnalyzer recAnalyzer = GetRecordAnalyzerByNode( recordNode );
          if( recAnalyzer != null ) {
            Log.WriteLine( this, "dataExplorer_RecordSubnodesSelectionChanged" );
            recAnalyzer.UpdateStaticViews();
            recAnalyzer.UpdateViewsImmediately();
          }
        }
      }
    }

    private void dataExplorer_TreeSelectionChanged( object sender, EventArgs e )
    {
      MDIParentForm.MainForm.UpdateToolstrip();
    }

    /// <summary>
    /// A plain flag, not a counter: one ResumeViewsUpdate cancels any number of SuspendViewsUpdate
    /// calls.
    /// </summary>
    protected void SuspendViewsUpdate()
    {
      suspendViewsUpdate = true;
    }

    protected void ResumeViewsUpdate()
    {
      suspendViewsUpdate = false;
    }

    /// <summary>
    /// Called once from LoadDelayed. Tool window closes are routed to ToolWindow_FormClosing, which
    /// hides the window instead of closing it. DetachHandlers must remove exactly these
    /// subscriptions.
    /// </summary>
    private void AttachHandlers() {
      if( dataExplorer != null ) {
        dataExplorer.RecordSubnodesCheckStateChanged += dataExplorer_RecordSubnodesCheckStateChanged;
        dataExplorer.RecordSubnodesSelectionChanged += dataExplorer_RecordSubnodesSelectionChanged;
        dataExplorer.RecordSubnodesDataChanged += dataExplorer_RecordSubnodesDataChanged;
        dataExplorer.TreeSelectionChanged += dataExplorer_TreeSelectionChanged;
        dataExplorer.FormClosing += ToolWindow_FormClosing;
        dataExplorer.PropertiesForm.FormClosing += ToolWindow_FormClosing;
        dataExplorer.GetViewSnapshotRequested += dataExplorer_ViewSnapshotRequested;
        dataExplorer.SetViewSnapshotRequested += dataExplorer_SetViewSnapshotRequested;
        dataExplorer.CreateReportRequested += dataExplorer_CreateReportRequested;
      }
      if( annExplorer != null ) {
        this.annExplorer.FormClosing += ToolWindow_FormClosing;
      }
      if( harmAnalysisForm != null ) {
        harmAnalysisForm.FormClosing += ToolWindow_FormClosing;
      }
      if( model != null ) {
        model.FileNameChanged += model_FileNameChanged;
        model.FileContentsChanged += model_FileContentsChanged;
        // The NodesRemoved handler is added as a new delegate instance; DetachHandlers can still
        // remove it because delegates compare equal by target and method.
        model.NodesRemoved += new EventHandler<TreeModelEventArgs>( model_NodesRemoved );
        model.ViewSnapshotAdded += model_ViewSnapshotAdded;
        model.ViewSnapshotRemoved += model_ViewSnapshotRemoved;
      }
      if( dockPanel != null ) {
        dockPanel.ActiveContentChanged += dockPanel_ActiveContentChanged;
        // Under Mono the panel tracks no focused content, only the document it shows.
        dockPanel.ActiveDocumentChanged += dockPanel_ActiveContentChanged;
      }
      SettingsHelper<ViewOptions>.Current.Display.DataChanged += GlobalViewOptions_DataChanged;
    }

    /// <summary>
    /// Runs from IndividualAnalyzersReadyToClose and again from Dispose. dataExplorer is null after
    /// the first run, and removing handlers that are already gone does nothing.
    /// </summary>
    private void DetachHandlers() {
      if( dataExplorer != null ) {
        dataExplorer.RecordSubnodesCheckStateChanged -= dataExplorer_RecordSubnodesCheckStateChanged;
        dataExplorer.RecordSubnodesSelectionChanged -= dataExplorer_RecordSubnodesSelectionChanged;
        dataExplorer.RecordSubnodesDataChanged -= dataExplorer_RecordSubnodesDataChanged;
        dataExplorer.TreeSelectionChanged -= dataExplorer_TreeSelectionChanged;
        dataExplorer.FormClosing -= ToolWindow_FormClosing;
        dataExplorer.PropertiesForm.FormClosing -= ToolWindow_FormClosing;
        dataExplorer.GetViewSnapshotRequested -= dataExplorer_ViewSnapshotRequested;
        dataExplorer.SetViewSnapshotRequested -= dataExplorer_SetViewSnapshotRequested;
        dataExplorer.CreateReportRequested -= dataExplorer_CreateReportRequested;
      }
      if( annExplorer != null )
        this.annExplorer.FormClosing -= ToolWindow_FormClosing;
      if( harmAnalysisForm != null ) {
        harmAnalysisForm.FormClosing -= ToolWindow_FormClosing;
      }
      if( model != null ) {
        model.FileNameChanged -= model_FileNameChanged;
        model.FileContentsChanged -= model_FileContentsChanged;
        model.NodesRemoved -= new EventHandler<TreeModelEventArgs>( model_NodesRemoved );
        model.ViewSnapshotAdded -= model_ViewSnapshotAdded;
        model.ViewSnapshotRemoved -= model_ViewSnapshotRemoved;
      }
      if( dockPanel != null ) {
        dockPanel.ActiveContentChanged -= dockPanel_ActiveContentChanged;
        dockPanel.ActiveDocumentChanged -= dockPanel_ActiveContentChanged;
      }
      SettingsHelper<ViewOptions>.Current.Display.DataChanged -= GlobalViewOptions_DataChanged;
    }

    /// <summary>
    /// The parent is repainted because the Text getter derives the title from the model's file
    /// name.
    /// </summary>
    private void model_FileNameChanged( object sender, EventArgs e )
    {
      Parent.Refresh();
    }

    /// <summary>
    /// The parent is repainted only while this document is docked as a document, so the " *"
    /// unsaved marker appears.
    /// </summary>
    private void model_FileContentsChanged( object sender, EventArgs e )
    {
      if( DockState == DockState.Document )
        Parent.Refresh();
    }

    private void model_ViewSnapshotRemoved( object sender, PQDataSingleRecord.ViewSnapshotEventArgs e )
    {
    }

    /// <summary>
    /// A newly added snapshot is looked up in the tree and, when found, the explorer switches to
    /// it.
    /// </summary>
    private void model_ViewSnapshotAdded( object sender, PQDataSingleRecord.ViewSnapshotEventArgs e )
    {
      DataNode node = this.model.FindNodeByActualData( e.ViewSnapshot );
      if ( node != null ) {
        this.dataExplorer.SwitchToViewSnapshot( new DataExplorer.ViewSnapshotEventArgs( node ) );
      }
    }

    /// <summary>
    /// The title comes from the model, and " *" marks unsaved changes. For example, a model named
    /// "run" with unsaved changes shows "run *". A model without a file name always shows the
    /// "NewDocument" string with " *", and the setter's value is never returned.
    /// </summary>
    public override string Text
    {
      get {
        if( model != null && model.FileName != null ) {
          if( model.FileShouldBeSaved )
            return model.FileName + " *";
          return model.FileName;
        } 
        return Localization.GetString("NewDocument") + " *";
      }
      set {
        base.Text = value;
      }
    }

    /// <summary>
    /// For MustReopenRecord, the analyzer of the selected record is forgotten before Close, so
    /// its closing handler finds no entry. Checking the node again then triggers a rebuild.
    /// </summary>
    private void GlobalViewOptions_DataChanged( object sender, DataChangedEventArgs e )
    {
      // Flags are tested with "& ... > 0", so one event carrying several impacts runs every
      // matching block in order. Only the record that contains the tree's selected node is
      // reopened; other open analyzers stay as they are.
      if( (e.Impact & ChangedDataImpact.MustReopenRecord) > 0 ) {
        TreeNodeAdv node = this.dataExplorer.TreeView.SelectedNode;
        if( node != null ) {
          DataNode recordNode = node.DataNode;
          if( recordNode != null ) {
            recordNode = recordNode.GetParentRecordNode();
            if( recordNode != null ) {
              RecordAnalyzer analyzer = this.GetRecordAnalyzerByNode( recordNode );
              if( analyzer != null ) {
                this.RemoveAnalyzer( recordNode );
                analyzer.Close();
                recordNode.CheckState = ChkState.Checked;
              }
            }
          }
        }
      }
      // Clears the cached results of the selected node only, not of its whole record; the combined
      // block below then refreshes the views.
      if( (e.Impact & ChangedDataImpact.UpdateOverlayChart) > 0 ) {
        TreeNodeAdv node = this.dataExplorer.TreeView.SelectedNode;
        if( node != null ) {
          DataNode dataNode = node.DataNode;
          if( dataNode != null ) {
            dataNode.DataNodeView.ClearVoltageQualityResults();
          }
        }
      }
      // New values under the records' nodes (the TDD channels after their calculation settings
      // changed): the nodes drop what they read from their channels and every view is shown anew.
      if( (e.Impact & ChangedDataImpact.RecreateNodesAndRefreshTreeView) > 0 ) {
        // One lock is held across all analyzers while their caches are invalidated and their views
        // rebuilt.
        foreach( RecordAnalyzer analyzer in this.GetAllRecordAnalyzers() ) {
          analyzer.RecordDataNode.DataNodeView.InvalidateCache();
          analyzer.UpdateStaticViews();
          analyzer.UpdateViewsImmediately();
        }
      }
      // The combined mask admits the event once, and each analyzer then picks its work. For
      // example, MustRefreshTabularData together with DataRedraw gives every analyzer both a
      // static and an immediate refresh.
      if( (e.Impact & (ChangedDataImpact.MustRefreshTabularData | (ChangedDataImpact.MustRefreshDynamicViews | ChangedDataImpact.UpdateOverlayChart | ChangedDataImpact.DataRedraw))) > 0 ) {
        foreach( RecordAnalyzer analyzer in this.GetAllRecordAnalyzers() ) {
          if( (e.Impact & ChangedDataImpact.MustRefreshTabularData) > 0 )
            analyzer.UpdateStaticViews();
          if( (e.Impact & (ChangedDataImpact.MustRefreshDynamicViews | ChangedDataImpact.UpdateOverlayChart | ChangedDataImpact.DataRedraw)) > 0 )
            analyzer.UpdateViewsImmediately();
          }
      }
      // Each open analyzer applies the empty-view visibility option itself.
      if( ( e.Impact & ChangedDataImpact.MustHideEmptyViews ) > 0 ) {
        foreach ( RecordAnalyzer analyzer in this.GetAllRecordAnalyzers() ) {
          analyzer.ToggleViewVisibility();
        }
      }
      // The zoom set from the View menu or the chart toolbar goes to the shown chart.
      if( ( e.Impact & ChangedDataImpact.MustToggleChartState ) > 0 ) {
        // Only the shown analyzer's chart gets the zoom value; pan mode is not pushed here.
        RecordAnalyzer analyzer = this.GetActiveVisibleAnalyzer();
        IChartState chartState = analyzer != null ? analyzer.GetChartState() : null;
        if( chartState != null )
          chartState.Zoom = SettingsHelper<ViewOptions>.Current.Display.ChartZoomMode;
      }
    }

    public event EventHandler<FormToggleVisibilityEventArgs> ToolWindowVisibilityChanged;
    /// <summary>
    /// Throws when the window is null, which happens when a sender in PreventToolWindowClosing is
    /// not a BaseToolbar.
    /// </summary>
    protected void OnToolWindowVisibilityChanged( Control toolWindow, bool isNowOpen, FormClosingEventArgs e )
    {
      if( toolWindow == null ) {
        throw new ArgumentException("Tool window does not inherit from Control");
      }
      EventHandler<FormToggleVisibilityEventArgs> toggleVisibility = this.ToolWindowVisibilityChanged;
      if( toggleVisibility != null ) {
        toggleVisibility( this, new FormToggleVisibilityEventArgs( toolWindow, isNowOpen, e ) );
      }
    }

    /// <summary>
    /// Only the first tool window with a matching name is toggled. The event reports visibility after
    /// the toggle, so a window that has just been shown is reported with isNowOpen true.
    /// </summary>
    internal void ToggleVisibility( String toolWindowName )
    {
      // The event is raised before Show, and the window object is never recreated here.
      foreach( BaseToolbar toolWindow in this.ToolWindows ) {
        if( toolWindow.Name == toolWindowName ) {
          toolWindow.IsHidden = !toolWindow.IsHidden;
          OnToolWindowVisibilityChanged( toolWindow, !toolWindow.IsHidden, new FormClosingEventArgs( CloseReason.None, false ) );
          if( !toolWindow.IsHidden )
            toolWindow.Show();
          break;
        }
      }
    }

    /// <summary>
    /// Returns false when no window has that name, including a window that was never created
    /// because its setting was off.
    /// </summary>
    internal bool IsToolWindowVisible( String toolWindowName )
    {
      foreach( BaseToolbar toolWindow in this.ToolWindows ) {
        if( toolWindow.Name == toolWindowName ) {
          return !toolWindow.IsHidden;
        }
      }
      return false;
    }

    /// <summary>
    /// The close is cancelled and the window is hidden instead, so the same object stays available
    /// to ToggleVisibility; listeners are told it is now closed.
    /// </summary>
    private void PreventToolWindowClosing( object sender, FormClosingEventArgs e )
    {
      BaseToolbar toolWindow = sender as BaseToolbar;
      OnToolWindowVisibilityChanged( toolWindow, false, e );
      e.Cancel = true;
      toolWindow.IsHidden = true;
    }

    private void ToolWindow_FormClosing( object sender, FormClosingEventArgs e )
    {
      PreventToolWindowClosing( sender, e );
    }

    /// <summary>
    /// The closing flag is set first so analyzer bookkeeping turns into no-ops, and it is reset if
    /// the close is cancelled. With _shouldReallyClose the check short-circuits, so no prompts are
    /// shown and handlers are not detached here; any remaining analyzers are then force-closed
    /// without the chance to cancel.
    /// </summary>
    private void DocumentParent_FormClosing( object sender, FormClosingEventArgs e )
    {
      this.closing = true;
      Log.WriteLine( this, "FormClosing", " request" );
      if ( !this._shouldReallyClose && !this.IsReadyToClose ) {
        e.Cancel = true;
        this.closing = false;
        return;
      }
      this.CloseRecordAnalyzers( false );
      Log.WriteLine( this, "FormClosing", " success" );
    }

    /// <summary>
    /// Skips every save and annotation prompt; handlers are then detached in Dispose.
    /// </summary>
    public void CloseUnconditionally()
    {
      this._shouldReallyClose = true;
      this.Close();
    }

    /// <summary>
    /// Reading this property shows dialogs. The annotation question comes first, then the model
    /// save question, and analyzers are only closed after both pass. When it returns true, every
    /// analyzer and the data explorer are already closed. Any exception is logged and gives false.
    /// </summary>
    public bool IsReadyToClose
    {
      get { 
        try {
          this.CreateAnnotationsIfNeeded();
          if( !this.ModelReadyToClose() )
            return false;
          if( !this.IndividualAnalyzersReadyToClose() )
            return false;
          return true;
        }
        catch( Exception ex ) {
          Log.WriteException( this, ex );
          return false;
        }
      }
    }

    /// <summary>
    /// Yes saves and returns whether the save worked, No discards the changes, and Cancel keeps the
    /// document open. An unchanged model passes without a dialog.
    /// </summary>
    private bool ModelReadyToClose()
    {
      if( this.model.FileShouldBeSaved ) {
        Log.WriteLine( this, "FormClosing", " not ready to close ", "(model changed)" );
        DialogResult dlgResult = MessageBox.Show(
          Localization.CheckIfFileShouldBeSaved( this.model.FileName ),
          Localization.GetString( "MessageFileShouldBeSavedTitle" ),
          MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk );
        switch( dlgResult ) {
        case DialogResult.Cancel:
          return false;
        case DialogResult.Yes:
          return SaveToCurrentFileIfDefined();
        case DialogResult.No:
          break;
        }
      }
      return true;
    }

    /// <summary>
    /// Uses the enumeration that ignores the closing flag, because it runs while the document is
    /// closing.
    /// </summary>
    private void CreateViewSnapshotsWhereNeeded()
    {
      foreach( RecordAnalyzer analyzer in this.GetAllRecordAnalyzers( true ) ) {
        if( analyzer.HasUnsavedAnnotations ) {
          analyzer.AddActiveSnapshotToRecord();
        }
      }
    }

    /// <summary>
    /// One question covers every analyzer: it is asked at the first analyzer with unsaved
    /// annotations, and Yes saves snapshots for all of them. No leaves the annotations unsaved but
    /// does not stop the close.
    /// </summary>
    private void CreateAnnotationsIfNeeded()
    {
      foreach( RecordAnalyzer analyzer in this.GetAllRecordAnalyzers( true ) ) {
        if( analyzer.HasUnsavedAnnotations ) {
          DialogResult createAnnotationsQuestionResult = MessageBox.Show( Localization.GetString( "ChartContainsAnnotsMessage" ),
            Localization.GetString( "ChartContainsAnnotsTitle" ), MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk );
          if( createAnnotationsQuestionResult == DialogResult.Yes ) {
            this.CreateViewSnapshotsWhereNeeded();
          }
          break;
        }
      }
    }

    /// <summary>
    /// A per-analyzer question used when a single analyzer closes on its own; it is not asked when
    /// there is nothing unsaved.
    /// </summary>
    private bool ShouldSaveAnnotationsFor( RecordAnalyzer analyzer )
    {
      if( !analyzer.HasUnsavedAnnotations )
        return false;
      DialogResult createAnnotationsQuestionResult = MessageBox.Show( Localization.GetString( "ChartContainsAnnotsMessage" ),
        Localization.GetString( "ChartContainsAnnotsTitle" ), MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk );
        return createAnnotationsQuestionResult == DialogResult.Yes;
    }

    /// <summary>
    /// If any analyzer prevents closing, it returns false and all handlers stay attached. Otherwise
    /// handlers are detached and the explorer is closed and cleared, so members that read
    /// dataExplorer need it non-null.
    /// </summary>
    protected bool IndividualAnalyzersReadyToClose()
    {
      if ( !this.TryCloseRecordAnalyzers() ) {
        Log.WriteLine( this, "FormClosing", " not ready to close ", "(report changed)" );
        return false;
      }
      this.DetachHandlers();
      Log.WriteLine(this, "Closing data explorer");
      if (dataExplorer != null) {
        dataExplorer.Close();
        dataExplorer = null;
      }
      return true;
    }

    internal IEnumerable<DataNode> GetSiteNodes()
    {
      return this.dataExplorer.GetSiteNodes();
    }

    /// <summary>
    /// The initial folder is the last used one, falling back to the documents folder, which is also
    /// saved to settings. Any exception leaves the initial folder empty. Returns null when the
    /// dialog is cancelled.
    /// </summary>
    private string GetSaveFileName()
    {
      string fileName = null;
      using (SaveFileDialog saveFileDialog = new SaveFileDialog()) {
        string initialDir = SettingsHelper<ViewOptions>.Current.Environment.LastOpenDialogPath;
        try {
          if (!Directory.Exists(initialDir)) {
            initialDir = UserFolders.GetMyDocumentsPath();
            SettingsHelper<ViewOptions>.Current.Environment.LastOpenDialogPath = initialDir;
          }
          saveFileDialog.InitialDirectory = initialDir;
        }
        catch (Exception ex) {
          Log.WriteException(this, ex);
          saveFileDialog.InitialDirectory = "";
        }
        saveFileDialog.DefaultExt = Localization.ApplicationFileTypeExtension;
        saveFileDialog.AddExtension = true;
        saveFileDialog.Filter = Localization.PowerViewFilesExtensionFilters;
        if (saveFileDialog.ShowDialog(this) == DialogResult.OK) {
          fileName = saveFileDialog.FileName;
          SettingsHelper<ViewOptions>.Current.Environment.LastOpenDialogPath = Path.GetDirectoryName(fileName);
          String requiredExtension = "." + Localization.ApplicationFileTypeExtension;
          // The required extension replaces any other one, compared in lowercase. For example,
          // "C:\data\run.txt" becomes "C:\data\run" plus "." and the application extension; a root
          // folder that already ends in a backslash gets no second one.
          if (Path.GetExtension(fileName).ToLower() != requiredExtension) {
            string filePath = Path.GetDirectoryName(fileName);
            if (!filePath.EndsWith(@"\"))
              filePath += @"\";
            fileName = filePath + Path.GetFileNameWithoutExtension(fileName) + requiredExtension;
          }
        }
      }
      return fileName;
    }

    /// <summary>
    /// Returns false when there is no model, the dialog is cancelled or saving fails.
    /// </summary>
    internal bool SaveToFileWithDialog()
    {
      if ( this.model != null ) {
        string fileName = this.GetSaveFileName();
        if ( fileName != null ) {
          try {
            return SaveToFile( fileName );
          }
          catch( Exception ex ) {
            Log.WriteException( this, ex );
          }
        }
      }
      return false;
    }

    /// <summary>
    /// The current name is used only when it is set and its folder exists; otherwise the dialog is
    /// shown. After an exception it logs it, offers the dialog once more and returns false.
    /// </summary>
    internal bool SaveToCurrentFileIfDefined()
    {
      if( this.model != null ) {
        try {
          if( this.model.FileName != null && Directory.Exists( Path.GetDirectoryName( this.model.FileName ) ) ) {
            return SaveToFile( this.model.FileName );
          }
          return SaveToFileWithDialog();
        }
        catch( Exception ex ) {
          Log.WriteException( this, ex );
          this.SaveToFileWithDialog();
        }
      }
      return false;
    }

    /// <summary>
    /// The model's data is written to the given path, FileShouldBeSaved is cleared, and the form is
    /// invalidated so the " *" marker goes away. model.FileName is not changed here. Failures are
    /// logged with their inner exception, reported in a message box and returned as false.
    /// </summary>
    internal bool SaveToFile( String fileName )
    {
      this.Cursor = Cursors.WaitCursor;
      bool returnValue = false;
      try {
        UserFolders.CreateFolderIfNotFound( fileName );
        PQFileManager pqFileManager = new PQFileManager( model.PQData );
        pqFileManager.SaveToFile( fileName );
        model.FileShouldBeSaved = false;
        Invalidate();
        returnValue = true;
      }
      catch( Exception ex ) {
        Log.WriteException( this, "While saving", ex );
        Log.WriteException( this, "Serialization error", ex.InnerException );
        MessageBox.Show( Localization.GetString( "ErrorSavingPqDataMsg" ), Localization.GetString( "ErrorSavingPqDataTitle" ), MessageBoxButtons.OK, MessageBoxIcon.Error );
      }
      this.Cursor = Cursors.Default;
      return returnValue;
    }

    /// <summary>
    /// The model's file is compressed into the temp path plus ".zip", then a file at the temp path
    /// itself is deleted; File.Delete does not throw when that file is absent. Failures use the
    /// same message as saving.
    /// </summary>
    internal void CopyToTempFile()
    {
      this.Cursor = Cursors.WaitCursor;
      try {
        Log.WriteLine( this, "Copy start" );
        var tmpFile = UserFolders.GetTemporaryPQDataFilePath( "PQData", Localization.ApplicationFileTypeExtension );
        SimpleZip.CompressSingleFile( this.model.FileName, tmpFile + ".zip" );
        File.Delete( tmpFile );
        Log.WriteLine( this, "Copy done" );
      }
      catch( Exception ex ) {
        Log.WriteException( this, "While saving", ex );
        MessageBox.Show( Localization.GetString( "ErrorSavingPqDataMsg" ), Localization.GetString( "ErrorSavingPqDataTitle" ), MessageBoxButtons.OK, MessageBoxIcon.Error );
      }
      this.Cursor = Cursors.Default;
    }

    /// <summary>
    /// Used for new documents that have no file on disk; failures are reported like a failed save.
    /// </summary>
    internal void SaveToTempFile()
    {
      this.Cursor = Cursors.WaitCursor;
      try {
        PQFileManager pqFileManager = new PQFileManager( model.PQData );
        pqFileManager.SaveToTempZipFile();
      }
      catch( Exception ex ) {
        Log.WriteException( this, "While saving", ex );
        MessageBox.Show( Localization.GetString( "ErrorSavingPqDataMsg" ), Localization.GetString( "ErrorSavingPqDataTitle" ), MessageBoxButtons.OK, MessageBoxIcon.Error );
      }
      this.Cursor = Cursors.Default;
    }

    /// <summary>
    /// Exports the selected node; nothing happens when the tree has no selection.
    /// </summary>
    internal void Export( ExportTarget target )
    {
      if( this.dataExplorer.TreeView.SelectedNode != null ) {
        PresentationModel.Export( this.dataExplorer.TreeView.SelectedNode.DataNode, target );
      }
    }

    /// <summary>
    /// True only when the selected node lies inside a record.
    /// </summary>
    public bool CanExport { get {
      TreeNodeAdv node = this.dataExplorer.TreeView.SelectedNode;
      if( node == null )
        return false;
      if( node.DataNode == null )
        return false;
      DataNode record = node.DataNode.GetParentRecordNode();
      return record != null;
    }}

    /// <summary>
    /// Each link of the chain is checked, so this returns null rather than throwing before the
    /// explorer exists or after it is closed.
    /// </summary>
    internal DataNode GetCurrentRecordNode()
    {
      if( this.dataExplorer != null && this.dataExplorer.TreeView != null && this.dataExplorer.TreeView.SelectedNode != null && this.dataExplorer.TreeView.SelectedNode.DataNode != null )
        return this.dataExplorer.TreeView.SelectedNode.DataNode.GetParentRecordNode();
      return null;
    }

    /// <summary>
    /// May open an analyzer for the selected record; null when no analyzer is active and the
    /// selection is outside any record.
    /// </summary>
    public List<ISimpleReportComponent> GetSupportedReportComponents()
    {
      RecordAnalyzer rec = this.GetActiveAnalyzerOrCreateIt();
      if( rec != null )
        return rec.GetReportComponents();
      return null;
    }

    /// <summary>
    /// Fills the event with the snapshot of the active analyzer, opening the selected record's
    /// analyzer when none is active.
    /// </summary>
    private void dataExplorer_ViewSnapshotRequested( object sender, DataExplorer.ViewSnapshotEventArgs e )
    {
      RecordAnalyzer rec = this.GetActiveAnalyzerOrCreateIt();
      e.ViewSnapshot = rec.GetViewSnapshot();
    }

    /// <summary>
    /// The record is found by the snapshot's RecordId. The snapshot is applied through the
    /// post-load callback, so a new analyzer gets it after loading and an open one gets it at once.
    /// A missing record throws InvalidOperationException.
    /// </summary>
    private void dataExplorer_SetViewSnapshotRequested( object sender, DataExplorer.ViewSnapshotEventArgs e )
    {
      DataNode node = this.model.FindNodeByID( e.ViewSnapshot.RecordId );
      if( node != null ) {
        this.CreateOrActivateRecordAnalyzerByNode( node, delegate( RecordAnalyzer rec ) {
          rec.SetViewSnapshot( e.ViewSnapshot );
        } );
      }
      else
        throw new InvalidOperationException( "Record not found for this snapshot" );
    }

    private void dataExplorer_CreateReportRequested( object sender, EventArgs e )
    {
      this.CreateReport();
    }

    /// <summary>
    /// Unlike GetSupportedReportComponents, this never opens an analyzer; nothing happens when none
    /// is active.
    /// </summary>
    internal void CreateReport()
    {
      RecordAnalyzer rec = this.GetActiveAnalyzer();
      if( rec == null )
        return;
      rec.CreateReport();
    }

    /// <summary>
    /// The document disposes its model here, so callers must not use a passed-in model after the
    /// document is disposed.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing ) {
        // A document disposed without closing (its main window disposed) stops handling the
        // settings' changes, as a closed one does.
        this.DetachHandlers();
        if( this.model != null )
          this.model.Dispose();
        if( this.components != null ) {
          this.components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    /// <summary>
    /// The Edit and Action menus use MergeAction.Insert at indices 1 and 3 to merge into the main
    /// menu. AutoScaleMode is set to Font here, after the constructor has set it to None. The Load
    /// and FormClosing handlers are wired at the end.
    /// </summary>
    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager( typeof( DocumentParent ) );
      this.dockPanel = new DockPanel();
      this.menuStripAnalyzer = new MenuStrip();
      this.editToolStripMenu = new ToolStripMenuItem();
      this.actionToolStripMenu = new ToolStripMenuItem();
      this.menuStripAnalyzer.SuspendLayout();
      this.SuspendLayout();
      // 
      // dockPanel
      // 
      this.dockPanel.ActiveAutoHideContent = null;
      resources.ApplyResources( this.dockPanel, "dockPanel" );
      this.dockPanel.DocumentStyle = DocumentStyle.DockingWindow;
      this.dockPanel.Name = "dockPanel";
      this.dockPanel.ShowDocumentIcon = true;
      // 
      // menuStripAnalyzer
      // 
      resources.ApplyResources( this.menuStripAnalyzer, "menuStripAnalyzer" );
      this.menuStripAnalyzer.Items.AddRange( new ToolStripItem[] {
        this.editToolStripMenu,
        this.actionToolStripMenu} );
      this.menuStripAnalyzer.Name = "menuStripAnalyzer";
      // 
      // editToolStripMenu
      // 
      this.editToolStripMenu.MergeAction = MergeAction.Insert;
      this.editToolStripMenu.MergeIndex = 1;
      this.editToolStripMenu.Name = "editToolStripMenu";
      resources.ApplyResources( this.editToolStripMenu, "editToolStripMenu" );
      // 
      // actionToolStripMenu
      // 
      this.actionToolStripMenu.MergeAction = MergeAction.Insert;
      this.actionToolStripMenu.MergeIndex = 3;
      this.actionToolStripMenu.Name = "actionToolStripMenu";
      resources.ApplyResources( this.actionToolStripMenu, "actionToolStripMenu" );
      // 
      // DocumentParent
      // 
      resources.ApplyResources( this, "$this" );
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add( this.dockPanel );
      this.MainMenuStrip = this.menuStripAnalyzer;
      this.Name = "DocumentParent";
      this.FormClosing += new FormClosingEventHandler( this.DocumentParent_FormClosing );
      this.Load += new EventHandler( this.DocumentParent_Load );
      this.menuStripAnalyzer.ResumeLayout( false );
      this.menuStripAnalyzer.PerformLayout();
      this.ResumeLayout( false );
    }
  }
}
