/*
 * Binds a set of menu items and toolbar buttons to one command delegate and to properties of a
 * state provider object. Clicking any managed item runs the delegate. Each ToolStripMenuItem and
 * ToolStripButton takes its Enabled state, and optionally its Text, from provider properties read
 * by name through PropertyAccessorCache. The constructor subscribes to the provider's
 * PropertyChanged and applies the current state right away. After that, state is re-read whenever
 * the enabled property changes, and disposal unsubscribes.
 */
#region Imports

using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

using Elsalix.PowerView.Common;

#endregion

namespace Elsalix.PowerView.Analyzer.ViewControls
{
    /// <summary>
    /// Command behind.
    /// </summary>
    public class CommandMenuItemManager : MultipleMenuItemsManager
    {
        /// <summary>
        /// May be null; clicks then do nothing.
        /// </summary>
        private ThreadStart _command;
        private readonly INotifyPropertyChanged _stateProviderInstance;
        private readonly string _enabledPropertyName;
        private readonly string _textPropertyName;

        protected virtual INotifyPropertyChanged StateProviderInstance
        {
            get
            {
                return _stateProviderInstance;
            }
        }

        protected virtual string EnabledPropertyName
        {
            get
            {
                return _enabledPropertyName;
            }
        }

        public string TextPropertyName
        {
            get
            {
                return _textPropertyName;
            }
        }

        #region Constructors

        /// <summary>
        /// Chains to the full constructor with no text property, so item texts are never changed.
        /// </summary>
        public CommandMenuItemManager(ThreadStart methodToExecuteOnClick, INotifyPropertyChanged stateProviderInstance, string enabledPropertyName, params ToolStripItem[] toolStripItems)
            :this(methodToExecuteOnClick,stateProviderInstance,enabledPropertyName,null,toolStripItems)
        {
        }

        public CommandMenuItemManager(ThreadStart methodToExecuteOnClick, INotifyPropertyChanged stateProviderInstance, string enabledPropertyName,string textPropertyName, params ToolStripItem[] toolStripItems)
            : base(toolStripItems)
        {
            _command = methodToExecuteOnClick;

            _stateProviderInstance = stateProviderInstance;
            _enabledPropertyName = enabledPropertyName;
            _textPropertyName = textPropertyName;

            // The base constructor has already hooked the Click events. Reading the state here
            // sets the items correctly before any PropertyChanged notification arrives.
            AttachHandlers();
            UpdateMenuState();
        }

        #endregion
        #region Dispose pattern (IDisposable) implementation
        /// <summary>
        /// Runs on both the Dispose and finalizer paths, because the base finalizer calls
        /// Dispose(false), which dispatches to this override.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DetachHandlers();

            base.Dispose(disposing);
        }
        #endregion

        private void AttachHandlers()
        {
            if (_stateProviderInstance != null)
            {
                _stateProviderInstance.PropertyChanged += _stateProviderInstance_PropertyChanged;
            }
        }

        private void DetachHandlers()
        {
            if (_stateProviderInstance != null)
            {
                _stateProviderInstance.PropertyChanged -= _stateProviderInstance_PropertyChanged;
            }
        }

        /// <summary>
        /// Only a change of the enabled property triggers a refresh; a change of the text property
        /// alone leaves item texts as they were.
        /// </summary>
        private void _stateProviderInstance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == _enabledPropertyName)
            {
                UpdateMenuState();
            }
        }

        #region Menu state
        /// <summary>
        /// Updates menu state.
        /// </summary>
        protected virtual void UpdateMenuState()
        {
            // Read once, so every item receives the same value.
            bool isEnabled = IsEnabled;

            foreach (var toolStripItem in ToolStripItems)
            {
                ToolStripMenuItem item;
                ToolStripButton btn;

                if ((item = toolStripItem as ToolStripMenuItem) != null)
                {
                    item.Enabled = isEnabled;
                    if (_textPropertyName != null)
                    {
                        // A null or non-string value gives an empty text.
                        item.Text = PropertyAccessorCache.GetValue(_stateProviderInstance, _textPropertyName) as string ?? string.Empty;
                    }
                }
                else if ((btn = toolStripItem as ToolStripButton) != null)
                {
                    btn.Enabled = isEnabled;

                    if (_textPropertyName != null)
                    {
                        btn.Text = PropertyAccessorCache.GetValue(_stateProviderInstance, _textPropertyName) as string ?? string.Empty;
                    }
                }
            }
        }
        #endregion

        protected bool IsEnabled
        {
            get
            {
                // The cast requires the named property to hold a bool. A null value throws
                // NullReferenceException on unboxing, and any other type throws
                // InvalidCastException.
                return (bool)PropertyAccessorCache.GetValue(_stateProviderInstance, _enabledPropertyName);
            }
        }

        /// <summary>
        /// Every managed item's Click lands here and the sender is not inspected, so all items run
        /// the same command.
        /// </summary>
        protected override void toolStripItem_Click(object sender, EventArgs e)
        {
            if (_command != null)
            {
                _command();
            }
        }
    }
}
