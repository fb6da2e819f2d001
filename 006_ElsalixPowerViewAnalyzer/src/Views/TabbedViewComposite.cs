/*
 * Hosts a set of analysis views, each on its own tab page inside a supplied TabControl, and shows
 * only the pages whose views currently contain data. Views that support the record are sorted into
 * static ones, updated from the record node at startup and on request, and dynamic ones, updated
 * on each refresh. A page is created per view. The update path then rebuilds the visible page set,
 * orders it with ViewComparer and picks a tab to focus. The page-to-view dictionary and each view
 * control's parent page link tabs to views for active-view queries, context menus, closing and
 * report gathering. Snapshot changes from views and tab selection changes are re-raised as events
 * for the owner, and Dispose releases the handlers, the views and their controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Elsalix.PowerView.Analyzer.Reports;
using Elsalix.PowerView.Analyzer.ViewControls;
using Elsalix.PowerView.Analyzer.ViewSnapshots;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.Analyzer.Properties;

namespace Elsalix.PowerView.Analyzer.Views
{
    public class TabbedViewComposite : IDisposable, IViewContainer
    {
        private readonly TabControl _tabsContainer;

        private readonly IDataNodeView _recordDataNode;
        private readonly ICommandManager _commandManager;
        private readonly IViewSnapshotManager _snapshotManager;
        public event EventHandler ActiveViewChanged;

        /// <summary>
        /// Raised with empty args whenever the selected tab may have changed, including once at the
        /// end of Init because selection handlers are not attached until after Init.
        /// </summary>
        protected void OnActiveViewChanged()
        {
            if (ActiveViewChanged != null)
            {
                ActiveViewChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises SnapshotPropertyChanged with this composite as the sender.
        /// </summary>
        protected virtual void OnSnapshotPropertyChanged(SnapshotPropertyEventArgs e)
        {
            if (SnapshotPropertyChanged != null)
            {
                SnapshotPropertyChanged(this, e);
            }
        }

        /// <summary>
        /// Raises SnapshotPropertyChanged with the caller's sender, so subscribers see the
        /// originating view rather than the composite.
        /// </summary>
        protected virtual void OnSnapshotPropertyChanged(object sender, SnapshotPropertyEventArgs e)
        {
            if (SnapshotPropertyChanged != null)
            {
                SnapshotPropertyChanged(sender, e);
            }
        }

        [Description("Raised when snapshot property has changed.")]
        public event EventHandler<SnapshotPropertyEventArgs> SnapshotPropertyChanged;

        /// <summary>
        /// Init runs before AttachHandlers, so the tab clearing and re-adding done during Init does
        /// not fire tabsContainer_SelectedIndexChanged.
        /// </summary>
        public TabbedViewComposite(TabControl tabsContainer, IEnumerable<View> views, IDataNodeView recordDataNode, ICommandManager commandManager, IViewSnapshotManager manager)
        {
            _tabsContainer = tabsContainer;
            _recordDataNode = recordDataNode;
            _commandManager = commandManager;
            _snapshotManager = manager;

            Init(views);
            AttachHandlers();
        }

        /// <summary>
        /// Every registered view; _staticViews and _dynamicViews split it by IsStatic, and
        /// _multipleNodeViews holds the dynamic views that can display multiple nodes.
        /// </summary>
        private readonly List<View> _allViews = new List<View>();
        private readonly List<View> _staticViews = new List<View>();
        private readonly List<View> _dynamicViews = new List<View>();
        private readonly List<View> _multipleNodeViews = new List<View>();

        /// <summary>
        /// Maps each page created in AddView to its view. Pages stay here while hidden from the tab
        /// control, so they can be shown again later.
        /// </summary>
        private Dictionary<TabPage, View> _tabViewDictionary = new Dictionary<TabPage, View>();

        /// <summary>
        /// Pages for all supported views are attached while views are initialized and static views
        /// are updated. They are then cleared so that UpdateViews re-adds only the views that
        /// contain data.
        /// </summary>
        private void Init(IEnumerable<View> views)
        {
            foreach (var view in views)
            {
                AddView(view);
            }

            Log.WriteLine(this, "Updating static views");
            MDIParentForm.SetStatusText("Updating");
            MDIParentForm.SetStatusProgress(true, 0);
            _tabsContainer.SuspendLayout();
            _tabsContainer.TabPages.AddRange(_tabViewDictionary.Keys.ToArray());
            _tabsContainer.ResumeLayout();

            // Each view is subscribed once, here, so its snapshot changes are forwarded through
            // OnSnapshotPropertyChanged with the view as sender.
            foreach (var view in _allViews)
            {
                view.Init(this);
                view.SnapshotDataChanged += Snapshot_SnapshotDataChanged;
            }

            foreach (var view in _staticViews)
            {
                view.Update(_recordDataNode);
            }
            MDIParentForm.SetStatusText("Ready");
            MDIParentForm.SetStatusProgress(false, 0);

            _tabsContainer.SuspendLayout();
            // With no pages present, UpdateViews finds every visible view's page missing and
            // rebuilds the tab set from scratch.
            _tabsContainer.TabPages.Clear();
            UpdateViews();
            _tabsContainer.ResumeLayout();

            OnActiveViewChanged();
        }

        private void Snapshot_SnapshotDataChanged(object sender, SnapshotPropertyEventArgs e)
        {
            OnSnapshotPropertyChanged(sender, e);
        }

        /// <summary>
        /// Views the record does not support are ignored silently. Any exception while registering
        /// a supported view is logged and rethrown to the caller.
        /// </summary>
        public void AddView(View viewToAdd)
        {
            if (viewToAdd.IsRecordSupported(_recordDataNode))
            {
                try
                {
                    _allViews.Add(viewToAdd);

                    if (viewToAdd.IsStatic)
                    {
                        _staticViews.Add(viewToAdd);
                    }
                    else
                    {
                        _dynamicViews.Add(viewToAdd);

                        var view = viewToAdd;
                        // Only dynamic views are tracked as multiple-node views; static views
                        // never enter that list.
                        if (view.CanDisplayMultipleNodes)
                        {
                            _multipleNodeViews.Add(viewToAdd);
                        }
                    }

                    var control = viewToAdd.GetDefaultGuiControl();
                    
                   var page = new TabPage();
                    
                   new ResizeHandler(page);

                   page.UseVisualStyleBackColor = true;

                   page.Text = viewToAdd.Text;
                   page.Padding = new Padding(3);

                   page.Controls.Add(control);
 
                    control.Dock = DockStyle.Fill;
                    // The page is only added to the dictionary here, not to the tab control; Init
                    // or UpdateViewsAsync decides whether it is shown.
                    _tabViewDictionary.Add(page, viewToAdd);

                    if (viewToAdd is ChartVoltageQualityView)
                    {
                        if (viewToAdd is ChartVoltageQualityHarmonicsView)
                        {
                            ChartVoltageQualityHarmonicsView harmonicsView = ((ChartVoltageQualityHarmonicsView)viewToAdd);
                            // A harmonics view showing 100 percent of intervals becomes the 100
                            // tab; any other value, for example 95 or 90, becomes the 95 tab. A
                            // later view of the same kind replaces the earlier page.
                            double valueToCompare = harmonicsView.PercentOfIntervalsToDisplay;
                            if (valueToCompare == 100)
                            {
                                _harmonicsAnalysis100Tab = page;
                            }
                            else
                            {
                                _harmonicsAnalysis95Tab = page;
                            }
                        }
                        else
                        {
                            ((ChartVoltageQualityView)viewToAdd).HarmonicsClicked += ChartVoltageQualityView_HarmonicsClicked;
                        }
                    }

                }
                catch (Exception ex)
                {
                    Log.WriteException(this, "failed while adding supported view", ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Opens the tab's context menu on a right click over a tab header. Clicks below the bottom
        /// of the first tab's rectangle are treated as inside the page body and ignored.
        /// </summary>
        void _tabsContainer_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
            {
                return;
            }

            if (_tabsContainer.TabPages.Count == 0)
            {
                return;
            }

            if (e.Y > _tabsContainer.GetTabRect(0).Bottom)
            {
                return;
            }

            // Hit-tests each header rectangle and shows the menu for the first tab that contains
            // the click point.
            for (int i = 0; i < _tabsContainer.TabPages.Count; i++)
            {
                if (_tabsContainer.GetTabRect(i).Contains(e.Location))
                {
                    ShowContextMenu(_tabsContainer.TabPages[i], e.Location);
                    return;
                }
            }
        }

        /// <summary>
        /// Builds a fresh menu on each call. The view's own items come first, then a separator only
        /// if there were items, then a close entry for views that allow individual closing.
        /// </summary>
        private void ShowContextMenu(TabPage tabPage, Point point)
        {
            View view;
            if (!_tabViewDictionary.TryGetValue(tabPage, out view))
            {
                return;
            }

            var menu = new ContextMenuStrip();

            var viewMenu = view.GetTabContextMenu();
            viewMenu.AppendMenuItems(menu.Items);
            
            if (view.CanBeClosedIndividually)
            {
                if (menu.Items.Count > 0)
                {
                    menu.Items.Add(new ToolStripSeparator());
                }
                menu.Items.Add(new ToolStripMenuItem(Localization.GetString("MenuClose"), Resources.DeleteHS, new ViewCloseHandler(this, view).CloseHandler));
            }

            menu.Show(_tabsContainer, point);
        }

        /// <summary>
        /// Captures the view for the close menu item. CanCloseNow is checked at click time, not
        /// when the menu is built.
        /// </summary>
        private class ViewCloseHandler
        {
            private readonly TabbedViewComposite _parent;
            private readonly View _view;

            public ViewCloseHandler(TabbedViewComposite parent, View viewToClose)
            {
                _parent = parent;
                _view = viewToClose;
            }

            public void CloseHandler(object sender, EventArgs e)
            {
                Close();
            }

            public void Close()
            {
                if (_view.CanCloseNow)
                {
                    _parent.CloseView(_view);
                }
            }
        }

        /// <summary>
        /// Switches to the harmonics page matching the clicked criteria's percentage: 100 selects
        /// the 100 tab, any other value selects the 95 tab. Nothing happens if that page was never
        /// created or is currently hidden from the tab control.
        /// </summary>
        private void ChartVoltageQualityView_HarmonicsClicked(ChartVoltageQualityView sender, PQCriteriaResult e)
        {
            double percentage = e.PQCriteria.PercentOfIntervalsToConsider;
            TabPage pageToDisplay = percentage == 100 ? _harmonicsAnalysis100Tab : _harmonicsAnalysis95Tab;

            if (pageToDisplay != null && pageToDisplay.Parent == _tabsContainer)
            {
                _tabsContainer.SelectedTab = pageToDisplay;
            }
        }

        /// <summary>
        /// Collects report components from data-bearing views, static views first and then dynamic
        /// views, each group in registration order.
        /// </summary>
        public List<ISimpleReportComponent> GetSimpleReportComponents()
        {
            var componentList = new List<ISimpleReportComponent>();

            foreach (var view in _staticViews)
            {
                if (view.ContainsData)
                {
                    componentList.AddRange(view.SimpleReportComponents);
                }
            }

            foreach (var view in _dynamicViews)
            {
                if (view.ContainsData)
                {
                    componentList.AddRange(view.SimpleReportComponents);
                }
            }

            return componentList;
        }

        private void AttachHandlers()
        {
            _tabsContainer.SelectedIndexChanged += tabsContainer_SelectedIndexChanged;
            _tabsContainer.MouseUp += _tabsContainer_MouseUp;
        }

        private void DetachHandlers()
        {
            _tabsContainer.SelectedIndexChanged -= tabsContainer_SelectedIndexChanged;
            _tabsContainer.MouseUp -= _tabsContainer_MouseUp;
        }

        private void GlobalViewOptions_DataChanged(object sender, DataChangedEventArgs e)
        {

        }

        /// <summary>
        /// The wrappers differ only in their arguments. UpdateViews refreshes dynamic views through
        /// Update, UpdateViewsImmediately through UpdateImmediately, and the overload uses a
        /// caller-supplied node. ToggleViewVisibility skips updating and only recomputes which tabs
        /// show from each view's current ContainsData.
        /// </summary>
        internal void UpdateViews()
        {
            UpdateViewsAsync(_recordDataNode, true, false);
        }

        internal void UpdateViewsImmediately()
        {
            UpdateViewsAsync(_recordDataNode, true, true);
        }

        internal void UpdateViews(IDataNodeView recordDataNode)
        {
            UpdateViewsAsync(recordDataNode, true, false);
        }

        internal void ToggleViewVisibility()
        {
            UpdateViewsAsync(_recordDataNode, false, false);
        }

        internal void UpdateDataOnly()
        {
            UpdateDataOnlyAsync();
        }

        /// <summary>
        /// Runs synchronously on the calling thread. Exceptions are logged and not rethrown, and
        /// the status bar is always reset to Ready in the finally block.
        /// </summary>
        private void UpdateViewsAsync(IDataNodeView recordDataNode, bool dynamicUpdate, bool immediately)
        {
            try
            {
                Log.WriteLine(this, "UpdateViewsAsync");

                var visibleViews = new List<View>();

                // Static views are not updated here; they are shown or hidden based on whatever
                // data they already hold.
                foreach (var view in _staticViews)
                {
                    if (view.ContainsData)
                    {
                        visibleViews.Add(view);
                    }
                }

                foreach (var view in _dynamicViews)
                {
                    Log.WriteLine(this, "Updating view: ", view.Text);

                    if (dynamicUpdate)
                    {
                        if (immediately)
                            view.UpdateImmediately(recordDataNode);
                        else
                            view.Update(recordDataNode);
                    }  

                    if (view.ContainsData)
                    {
                        visibleViews.Add(view);
                    }

                    Log.WriteLine(this, "Updating view: ", view.Text, " DONE");
                }
                
                Log.WriteLine(this, "Now sorting and displaying tabs");
                visibleViews.Sort(new ViewComparer());

                {
                    TabPage currentTab = null;
                    // Remembers the selected tab, or the first tab when none is selected, to
                    // restore the selection if no view asks for focus.
                    if (_tabsContainer.TabPages.Count > 0)
                    {
                        currentTab = _tabsContainer.TabPages[0];
                        if (_tabsContainer.SelectedTab != null)
                        {
                            currentTab = _tabsContainer.SelectedTab;
                        }
                    }

                    if (currentTab != null)
                    {
                        _ = _tabViewDictionary[currentTab];
                    }

                    var viewVisibilityChanged = false;
                    // The lowest FocusPriority wins, and ties keep the earlier view in sorted
                    // order because the test is strictly less-than. For priorities 5, 2, 2 the
                    // first view with 2 gets focus; if every view reports int.MaxValue, tabToFocus
                    // stays null.
                    var focusPriority = int.MaxValue;
                    TabPage tabToFocus = null;
        
                    {
                        var tabPages = new List<TabPage>();
                        foreach (var view in visibleViews)
                        {
                            var page = view.Control.Parent as TabPage;

                            if (view.FocusPriority < focusPriority)
                            {
                                tabToFocus = page;
                                focusPriority = view.FocusPriority;
                            }

                            // A visible view whose page is not in the tab control means the shown
                            // set has grown.
                            if (!_tabsContainer.TabPages.Contains(page))
                            {
                                viewVisibilityChanged = true;
                            }

                            tabPages.Add(page);
                        }

                        {
                            TabPage[] orderedTabs = tabPages.ToArray();

                            // The tab control is only rebuilt when the sets differ. For shown [A,
                            // B], visible [A, B, C] adds C and visible [A] drops B, so both
                            // rebuild. Visible [B, A] is the same set, so it leaves the current
                            // order untouched.
                            if (!viewVisibilityChanged)
                            {
                                foreach (TabPage tabPage in _tabsContainer.TabPages)
                                {
                                    if (!tabPages.Contains(tabPage))
                                    {
                                        viewVisibilityChanged = true;
                                        break;
                                    }
                                }
                            }

                            if (viewVisibilityChanged)
                            {
                                Log.WriteLine(this, "Tabs visibility changed, updating");

                                try
                                {
                                    _tabsContainer.Visible = false; //Kinda hackish, but brutal way to hide stuff so you can see what's going on;

                                    _tabsContainer.SuspendLayout();
                                    _tabsContainer.TabPages.Clear();
                                    _tabsContainer.TabPages.AddRange(orderedTabs);
            
                                    // A view requesting focus takes precedence over restoring the
                                    // previously selected tab.
                                    if (tabToFocus != null)
                                    {
                                        _tabsContainer.SelectedTab = tabToFocus;
                                    }
                                    else if (currentTab != null && _tabsContainer.Contains(currentTab))
                                    {
                                        _tabsContainer.SelectedTab = currentTab;
                                    }
                                }
                                finally
                                {
                                    _tabsContainer.ResumeLayout();
                                    _tabsContainer.Visible = true; //Kinda hackish, but brutal way to hide stuff so you can see what's going on
                                    // DoneUpdating is only called on the rebuild path, and it runs
                                    // even if re-adding pages throws.
                                    foreach (var view in visibleViews)
                                    {
                                        view.DoneUpdating();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteException(this, ex);
            }
            finally
            {
                Log.WriteLine(this, "Updating done");
                MDIParentForm.SetStatusText("Ready");
                MDIParentForm.SetStatusProgress(false, 0);
            }
        }

        /// <summary>
        /// Pushes UpdateOnline to every static view and then every dynamic view, without touching
        /// tab visibility or selection.
        /// </summary>
        private void UpdateDataOnlyAsync()
        {
            Log.WriteLine(this, "UpdateDataOnlyAsync");

            foreach (var view in _staticViews)
            {
                Log.WriteLine(this, "Static view update");
                view.UpdateOnline(_recordDataNode);
            }

            foreach (var view in _dynamicViews)
            {
                Log.WriteLine(this, "Dynamic view update");
                view.UpdateOnline(_recordDataNode);
            }
        }

        /// <summary>
        /// Updates only the view on the selected tab when it maps to one, otherwise falls back to
        /// updating all views.
        /// </summary>
        private void UpdateDataOnlyForVisibleTabAsync()
        {
            Log.WriteLine(this, "UpdateDataOnlyVisibleTabAsync");
            
            View activeView;
            if (_tabViewDictionary.TryGetValue(_tabsContainer.SelectedTab, out activeView))
            {
                Log.WriteLine("Updating selected view only");
                activeView.UpdateOnline(_recordDataNode);
                return;
            }

            UpdateDataOnlyAsync();
        }

        /// <summary>
        /// Holds the node passed to UpdateSingleViews until UpdateSingleViewsAsync consumes it and
        /// clears it.
        /// </summary>
        private IDataNodeView childNode;

        internal void UpdateSingleViews(IDataNodeView dataNode)
        {
            childNode = dataNode;
            UpdateSingleViewsAsync();
        }

        /// <summary>
        /// Only dynamic views that cannot display multiple nodes receive the child node;
        /// multiple-node views keep their current data.
        /// </summary>
        private void UpdateSingleViewsAsync()
        {
            IDataNodeView dataNode = childNode;

            if (dataNode != null)
            {
                foreach (var view in _dynamicViews)
                {
                    if (view.CanDisplayMultipleNodes == false)
                    {
                        Log.WriteLine(this, "Dynamic single view update");
                        view.Update(dataNode);
                    }
                }

                childNode = null;

                View activeView = ActiveView;
                if (activeView != null && activeView.IsStatic == true)
                {
                    // A static active view is not updated with the child node, so its page is
                    // repainted instead.
                    _tabsContainer.SelectedTab.Invalidate(true);
                }

                // Event and flicker-event capture nodes bring the first EventsView tab forward.
                // Snapshot and start-RMS capture nodes bring the first AlarmsView tab forward. The
                // search stops at the first matching view even when its page is missing or already
                // selected.
                if (dataNode.DataNodeType == View.CaptureEvent || dataNode.DataNodeType == View.CaptureFlickerEvent)
                {
                    foreach (View view in _dynamicViews)
                    {
                        if (view is EventsView)
                        {
                            TabPage tabPage = view.Control.Parent as TabPage;

                            if (tabPage == null || _tabsContainer.SelectedTab == tabPage)
                                break;

                            _tabsContainer.SelectedTab = tabPage;
                            break;
                        }
                    }
                }
                else if (dataNode.DataNodeType == View.CaptureSnaphot || dataNode.DataNodeType == View.CaptureStartRMS)
                {
                    foreach (View view in _staticViews)
                    {
                        if (view is AlarmsView)
                        {
                            TabPage tabPage = view.Control.Parent as TabPage;

                            if (tabPage == null || _tabsContainer.SelectedTab == tabPage)
                                break;

                            _tabsContainer.SelectedTab = tabPage;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Wraps the static update in an Updating status and a progress indicator, then resets the
        /// status to Ready.
        /// </summary>
        internal void UpdateStaticViews()
        {
            MDIParentForm.SetStatusText("Updating");
            MDIParentForm.SetStatusProgress(true, 0);
            UpdateStaticViewsAsync();
        }

        private void UpdateStaticViewsAsync()
        {
            foreach (var view in _staticViews)
            {
                Log.WriteLine(this, "Static view update");
                view.Update(_recordDataNode);
            }

            MDIParentForm.SetStatusText("Ready");
            MDIParentForm.SetStatusProgress(false, 0);
        }

        private void RecordAnalyzer_FormClosing(object sender, FormClosingEventArgs e)
        {

        }

        /// <summary>
        /// Raises ActiveViewChanged before giving keyboard focus to the report text box when the
        /// new tab is a report view.
        /// </summary>
        private void tabsContainer_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnActiveViewChanged();

            ReportView reportView = ActiveView as ReportView;
            if (reportView != null)
            {
                reportView.RichTextBox.Focus();
            }
        }

        private TabPage _harmonicsAnalysis100Tab;
        private TabPage _harmonicsAnalysis95Tab;

        /// <summary>
        /// Returns null when there are no tabs, nothing is selected, or the selected page is not in
        /// the dictionary. The setter goes through SetActiveTab, which re-adds a hidden page.
        /// </summary>
        public View ActiveView
        {
            get
            {
                if (_tabsContainer.TabCount > 0 && _tabsContainer.SelectedTab != null)
                {
                    View source;
                    if (_tabViewDictionary.TryGetValue(_tabsContainer.SelectedTab, out source))
                    {
                        return source;
                    }
                }

                return null;
            }
            set
            {
                SetActiveTab(value);
            }
        }

        /// <summary>
        /// Failures reading the active view are logged, and the not-supported default is returned
        /// in their place.
        /// </summary>
        public IClipboardMenuProvider CurrentViewClipboard
        {
            get
            {
                try
                {
                    View activeView = ActiveView;
                    if (activeView != null)
                    {
                        return activeView.ClipboardMenuProvider;
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteException(this, ex);
                }

                return View.ClipboardNotSupported.Default;
            }
        }

        /// <summary>
        /// Falls back to the same not-supported default used for the clipboard when there is no
        /// active view or lookup fails.
        /// </summary>
        public IViewMenuProvider CurrentViewMenuProvider(MenuGroupType menuGroupType)
        {
            try
            {
                View activeView = ActiveView;
                if (activeView != null)
                {
                    return activeView.GetMenuProvider(menuGroupType);
                }
            }
            catch (Exception ex)
            {
                Log.WriteException(this, ex);
            }

            return View.ClipboardNotSupported.Default;
        }


        /// <summary>
        /// Returns the shared empty instance when there is no active view or lookup fails.
        /// </summary>
        public IViewInfo CurrentViewInfo
        {
            get
            {
                try
                {
                    View activeView = ActiveView;
                    if (activeView != null)
                    {
                        return activeView.ViewInfo;
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteException(this, ex);
                }

                return EmptyViewInfo.Instance;
            }
        }

        /// <summary>
        /// Finds the page through the control's parent rather than the dictionary. It returns null
        /// for a null view, a null control, or a control not placed on a TabPage.
        /// </summary>
        public TabPage GetTabPageByView(View view)
        {
            if (view == null)
            {
                return null;
            }

            if (view.Control == null)
            {
                return null;
            }

            TabPage currentTab = view.Control.Parent as TabPage;
            return currentTab;
        }

        /// <summary>
        /// A page hidden from the tab control is appended at the end, outside the ViewComparer
        /// order, and then selected.
        /// </summary>
        public void SetActiveTab(View view)
        {
            TabPage tabPage = GetTabPageByView(view);
            if (tabPage != null)
            {
                if (!_tabsContainer.TabPages.Contains(tabPage))
                {
                    _tabsContainer.TabPages.Add(tabPage);
                }
                _tabsContainer.SelectedTab = tabPage;
            }
        }

        /// <summary>
        /// Selects the first shown tab whose text matches exactly; hidden pages are not searched.
        /// </summary>
        public void SetActiveTab(string tabName)
        {
            foreach (TabPage tab in _tabsContainer.TabPages)
            {
                if (tab.Text == tabName)
                {
                    _tabsContainer.SelectTab(tab);
                    break;
                }
            }
        }

        /// <summary>
        /// Same as the name overload, but the caller's predicate decides the match on each shown
        /// tab's text.
        /// </summary>
        public void SetActiveTab(Predicate<string> matchByName)
        {
            foreach (TabPage tab in _tabsContainer.TabPages)
            {
                if (matchByName(tab.Text))
                {
                    _tabsContainer.SelectTab(tab);
                    break;
                }
            }
        }

        /// <summary>
        /// Returns null when no tab is selected or the active view does not implement
        /// ISupportChartData.
        /// </summary>
        internal IChartState GetChartState()
        {
            if (_tabsContainer.TabCount == 0 || _tabsContainer.SelectedTab == null)
            {
                return null;
            }

            ISupportChartData view = ActiveView as ISupportChartData;
            if (view == null)
            {
                return null;
            }

            return view.ChartState;
        }

        /// <summary>
        /// Repaints only the active view's control; other views are left alone.
        /// </summary>
        internal void InvalidateActiveView()
        {
            View view = ActiveView;
            if (view != null)
            {
                view.Control.Invalidate();
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// The finalizer path only logs, because views and the tab control are managed objects that
        /// may already be finalized.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
        ~TabbedViewComposite()
        {
            Dispose(false);
        }

        /// <summary>
        /// Handlers are detached first so the tab control stops calling into views being disposed.
        /// Each view is disposed before its control. An exception is logged rather than rethrown,
        /// and it ends the loop at the failing view.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DetachHandlers();
                try
                {
                    foreach (View view in _allViews)
                    {
                        view.Dispose();

                        if (view.Control != null)
                        {
                            view.Control.Dispose();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteException(this, ex);
                }
            }
            Log.ObjectDisposed(this);
        }

        /// <summary>
        /// Lazy iterator: ContainsData and RichReportComponent are read when the caller enumerates,
        /// in registration order, and views without a component are skipped.
        /// </summary>
        internal IEnumerable<IRichReportComponent> GetRichReportComponents()
        {
            foreach (View view in _allViews)
            {
                if (view.ContainsData)
                {
                    IRichReportComponent reportComponent = view.RichReportComponent;
                    if (reportComponent != null)
                    {
                        yield return reportComponent;
                    }
                }
            }
        }

        public ICommandManager CommandManager
        {
            get { return _commandManager; }
        }

        public IViewSnapshotManager SnapshotManager
        {
            get { return _snapshotManager; }
        }

        /// <summary>
        /// True as soon as any individually closable view reports it cannot close now. Views that
        /// cannot be closed individually never block.
        /// </summary>
        public bool PreventsFromClosing
        {
            get
            {
                foreach (var view in _allViews)
                {
                    if (view.CanBeClosedIndividually && view.CanCloseNow == false)
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// The page is looked up through view.Control before that control is disposed, because
        /// afterward the parent link is no longer usable for the lookup. The view itself is
        /// disposed even when it had no page.
        /// </summary>
        internal void CloseView(View view)
        {
            if (_allViews.Contains(view))
                _allViews.Remove(view);

            if (_dynamicViews.Contains(view))
                _dynamicViews.Remove(view);

            if (_staticViews.Contains(view))
                _staticViews.Remove(view);

            TabPage tabPage = GetTabPageByView(view);
            if (tabPage != null)
            {
                if (_tabViewDictionary.ContainsKey(tabPage))
                    _tabViewDictionary.Remove(tabPage);

                _tabsContainer.TabPages.Remove(tabPage);
                tabPage.Dispose();
                view.Control.Dispose();
            }
            view.Dispose();
        }
    }
}
