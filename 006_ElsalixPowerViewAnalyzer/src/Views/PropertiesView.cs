/*
 * Shows the selected data node's globalized properties in a property grid and accepts every record
 * and data type. The grid arrives through SetSupportedGuiControl, which hooks its change events.
 * Update points the grid at the node's properties, or clears it on null. After any value edit or
 * selection change, the selected object is reassigned so that the grid redraws dependent
 * properties.
 */
using System.Windows.Forms;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Analyzer.Views
{
    class PropertiesView : SingleView
    {
        PropertyGrid propertyGrid;

        #region View members

        #region Controls

        public override System.Windows.Forms.Control Control
        {
            get { return propertyGrid; }
        }

        #endregion

        #region Data support

        public override bool IsRecordSupported(IDataNodeView recordDataNode)
        {
            return true;
        }

        public override bool IsDataSupported(DataNodeType dataNodeType)
        {
            return true;
        }

        #endregion

        #region UI Elements

        /// <summary>
        /// The control must be a PropertyGrid, or the cast throws. Handlers are attached to each
        /// grid passed in.
        /// </summary>
        public override void SetSupportedGuiControl(System.Windows.Forms.Control control)
        {
            propertyGrid = (PropertyGrid)control;
            AttachHandlers();
        }

        void AttachHandlers()
        {
            if (propertyGrid != null)
            {
                propertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(propertyGrid_PropertyValueChanged);
                propertyGrid.SelectedObjectsChanged += new System.EventHandler(propertyGrid_SelectedObjectsChanged);
            }
        }

        /// <summary>
        /// Mirrors AttachHandlers. New delegates to the same instance methods compare equal, so
        /// these removals undo the earlier additions.
        /// </summary>
        void DetachHandlers()
        {
            if (propertyGrid != null)
            {
                propertyGrid.PropertyValueChanged -= new PropertyValueChangedEventHandler(propertyGrid_PropertyValueChanged);
                propertyGrid.SelectedObjectsChanged -= new System.EventHandler(propertyGrid_SelectedObjectsChanged);
            }
        }

        #region Event handling

        /// <summary>
        /// Reassigning the same object makes the grid reload every property, so values derived from
        /// the edited one show their new state.
        /// </summary>
        void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
            Log.DebugWriteLine(this, "propertyGrid_PropertyValueChanged");
			// "refresh" on UI side to update other dependent properties
			propertyGrid.SelectedObject = propertyGrid.SelectedObject;
		}

		void propertyGrid_SelectedObjectsChanged(object sender, System.EventArgs e)
        {
            Log.DebugWriteLine(this, "propertyGrid_SelectedObjectsChanged");
            // Setting the selection raises this event again where the grid raises it on every
            // set, even of the same objects (Mono's grid does); the refresh runs once.
            if (_refreshingSelection)
                return;
            // The flag is cleared in finally so that an exception during the refresh does not
            // block later selection changes.
            _refreshingSelection = true;
            try
            {
			// "refresh" on UI side to update other dependent properties
			propertyGrid.SelectedObject = propertyGrid.SelectedObject;
            }
            finally
            {
                _refreshingSelection = false;
            }
		}

        /// <summary>
        /// True only while propertyGrid_SelectedObjectsChanged is reassigning the selection.
        /// </summary>
        private bool _refreshingSelection;
		
		#endregion

        #endregion

        #region Data manipulation

        protected override void InitInternal()
		{
			// section for setting registrations once after all members are initialized
            // at the moment no registrations are required
        }

		/// <summary>
		/// A null node clears the grid; otherwise the node's globalized properties object becomes
		/// the selection.
		/// </summary>
		public override void Update(IDataNodeView dataNode)
        {
            if (dataNode != null)
            {
                propertyGrid.SelectedObject = dataNode.GlobalizedProperties;
            }
            else
            {
                propertyGrid.SelectedObject = null;
            }
        }

        /// <summary>
        /// True after Update received a non-null node, and false after a null one.
        /// </summary>
        public override bool ContainsData
        {
            get { return propertyGrid.SelectedObject != null; }
        }

        /// <summary>
        /// Handlers are removed before the selection is cleared, so clearing it does not run the
        /// selection handler; then the grid reference is dropped.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			DetachHandlers();

            if (propertyGrid != null)
            {
                propertyGrid.SelectedObject = null;
                propertyGrid = null;
            }
			
			base.Dispose(disposing);
		}
		#endregion

        #region Auxilliary functions

        /// <summary>
        /// Creates a new grid and wires it through SetSupportedGuiControl, so the default control
        /// gets the same handlers.
        /// </summary>
        public override System.Windows.Forms.Control GetDefaultGuiControl()
        {
            PropertyGrid propGrid = new PropertyGrid();
            SetSupportedGuiControl(propGrid);
            return propGrid;
        }
		
		#endregion
		
		#region Properties

        #region Text

        public override string Text
        {
            get { return Localization.GetString("ViewNameProperties"); }
        }

        public override string Name
	    {
            get { return Localization.GetInvariantString("ViewNameProperties"); }
	    }

        #endregion

        public override int SortOrder
        {
            get { return 1000; }
        }

        public override int FocusPriority
        {
            get
            {
                return 1000;
            }
        }

		#endregion

		#endregion
    }
}
