using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Elsalix.PowerView.Analyzer.ViewControls
{
	/// <summary>
	/// Manages on or of state of single behavior component.
	/// </summary>
	/// <remarks>
	/// The idea comes from the needs to support
	/// 1) Show or hide columns in PQ List (full toggle)
	/// 2) In Refresh Timer, stop by the user and automatically (partial toggle)	
	/// so that we need to implement on/off state toggling for corresponding menu items
	/// To reduce the work load and duplicate code, we attempt to implement a class
	/// to handle this issue.
	/// 
	/// To use this class, extract it (as a base class) from <see cref="MultipleMenuItemsManager"/>
	/// and meanwhile, it will manage the menu items state (On and Off) on proper events.
	/// </remarks>
	public abstract class StateItemManager : MultipleMenuItemsManager
	{
		/// <summary>
		/// Throws ArgumentNullException when optionsInstance or propertyName is null.
		/// UpdateMenuState is virtual, so an override runs here before the derived constructor body
		/// has set its own fields.
		/// </summary>
		public StateItemManager(INotifyPropertyChanged optionsInstance, string propertyName,
								params ToolStripItem[] toolStripItems)
			: base(toolStripItems)
		{
			// Parameter checking.
			if (optionsInstance == null || propertyName == null)
			{
				throw new ArgumentNullException();
			}

			_optionsInstance = optionsInstance;
			_propertyName = propertyName;

			// Attach event handlers.
			AttachHandlers();

			// Initial update
			UpdateMenuState();
		}

		#region Events

		/// <summary>
		/// Unsubscribes from the options instance, since its PropertyChanged event keeps a
		/// reference to this manager.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Detach event handlers.
			DetachHandlers();

			base.Dispose(disposing);
		}

		/// <summary>
		/// Attach event handlers.
		/// </summary>
		private void AttachHandlers()
		{
			if (OptionsInstance != null)
				OptionsInstance.PropertyChanged += notifyPropertyChanged_PropertyChanged;
		}

		/// <summary>
		/// Detach event handlers.
		/// </summary>
		private void DetachHandlers()
		{
			if (OptionsInstance != null)
				OptionsInstance.PropertyChanged -= notifyPropertyChanged_PropertyChanged;
		}

		#endregion

		/// <summary>
		/// A click asks for the opposite of the item's current Checked state. The Checked marks are
		/// not changed here; they follow the PropertyChanged notification. Items other than menu
		/// items and buttons are ignored.
		/// </summary>
		protected override void toolStripItem_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem toolItem = sender as ToolStripMenuItem;
			if (toolItem != null) IsStateOn = !toolItem.Checked;
			else
			{
				ToolStripButton buttonItem = sender as ToolStripButton;
				if (buttonItem != null) IsStateOn = !buttonItem.Checked;
			}
		}

		protected virtual void notifyPropertyChanged_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Changes to other properties of the options instance do not affect these items.
			if (e.PropertyName != PropertyName)
				return;
			// Errors are logged and swallowed, so a failed refresh does not propagate out of the
			// PropertyChanged raise.
			try
			{
				// Update.
				UpdateMenuState();
			}
			catch (Exception err)
			{
				// Log and ignore.
				Common.Log.WriteException(this, err);
			}
		}

		/// <summary>
		/// Updates the menu item state.
		/// </summary>
		protected virtual void UpdateMenuState()
		{
			// Read once so every item shows the same value in this pass.
			bool stateOn = IsStateOn;
			foreach (ToolStripItem item in ToolStripItems)
			{
				ToolStripMenuItem oldMenu = item as ToolStripMenuItem;
				if (oldMenu != null)
				{
					oldMenu.Checked = stateOn;
				}
				else
				{
					ToolStripButton newMenu = item as ToolStripButton;
					if (newMenu != null)
					{
						newMenu.Checked = stateOn;
					}
				}
			}
		}

		/// <summary>
		/// The getter reads the state from the settings, and the setter requests a change there.
		/// </summary>
		protected abstract bool IsStateOn { get; set; }

		private readonly INotifyPropertyChanged _optionsInstance;

		protected virtual INotifyPropertyChanged OptionsInstance
		{
			get { return _optionsInstance; }
		}

		private readonly string _propertyName;

		protected virtual string PropertyName
		{
			get { return _propertyName; }
		}
	}
}
