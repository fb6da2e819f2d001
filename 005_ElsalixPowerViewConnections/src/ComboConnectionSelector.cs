/*
 * Adapts WinForms combo boxes to the IItemSelector and IConnectionSelector interfaces, so
 * connection settings can be shown and read without touching ComboBox directly. ComboSelector
 * wraps one combo box. Writing its Items replaces the list and picks a default entry, and its
 * selection properties pass straight through. ComboConnectionSelector holds the connection type,
 * port name and optional baud rate boxes. It hands out a fresh ComboSelector over the matching box
 * on each property read, and re-raises the type box's SelectedIndexChanged as
 * ConnectionTypeChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Connections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Elsalix.PowerView.Connections
{
    public class ComboSelector : IItemSelector
    {
        readonly ComboBox _cmb;
        readonly Options _opt;

        /// <summary>
        /// SelectMaxValueOnChange makes an Items assignment select the last entry instead of the
        /// first.
        /// </summary>
        public enum Options { None, SelectMaxValueOnChange }

        public ComboSelector(ComboBox cmb, Options opt)
        {
            _cmb = cmb;
            _opt = opt;
        }

        public ComboSelector(ComboBox cmb) : this(cmb, Options.None) { }
        public IEnumerable<string> Items
        {
            get { return _cmb.Items.Cast<string>(); }
            set
            {
                // The sequence is copied to an array before Clear, so a value that is a lazy query
                // over this same combo's items is read before those items are removed.
                var temp = value.Cast<object>().ToArray();
                _cmb.Items.Clear();
                _cmb.Items.AddRange(temp);
                // An empty list sets no selection; with three items, SelectMaxValueOnChange
                // selects index 2, otherwise index 0.
                if (temp.Length > 0)
                    if (_opt == Options.SelectMaxValueOnChange)
                        _cmb.SelectedIndex = temp.Length - 1;
                    else
                        _cmb.SelectedIndex = 0;
            }
        }
        public int SelectedIndex
        {
            get { return _cmb.SelectedIndex; }
            set { _cmb.SelectedIndex = value; }
        }
        public string SelectedItem
        {
            // Returns null when nothing is selected or the selected object is not a string.
            get { return _cmb.SelectedItem as string; }
            set { _cmb.SelectedItem = value; }
        }
    }

    public class ComboConnectionSelector : IConnectionSelector
    {
        readonly IContainer _container;
        readonly ComboBox _cbConnType;
        readonly ComboBox _cbPortName;
        readonly ComboBox _cbBaudRates;

        private void _cbConnType_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnConnectionTypeChanged(sender, e);
        }

        public event EventHandler ConnectionTypeChanged;
        public ComboConnectionSelector(IContainer container, ComboBox connType, ComboBox portName): this(container, connType, portName, null) { }

        public ComboConnectionSelector(IContainer container, ComboBox connType, ComboBox portName, ComboBox baudRates)
        {
            _container = container;
            _cbConnType = connType;
            _cbPortName = portName;
            _cbBaudRates = baudRates;

            // The sender passed on to ConnectionTypeChanged is the combo box itself, not this
            // selector.
            _cbConnType.SelectedIndexChanged += _cbConnType_SelectedIndexChanged;
        }

        protected virtual void OnConnectionTypeChanged(object sender, EventArgs e)
        {
            if (ConnectionTypeChanged != null)
                ConnectionTypeChanged(sender, e);
        }

        public virtual IContainer ParentContainer { get { return _container; } }
        /// <summary>
        /// Each read builds a new wrapper with Options.None, so assigning Items through it selects
        /// the first entry.
        /// </summary>
        public virtual IItemSelector ConnectionType { get { return new ComboSelector(_cbConnType); } }
        public virtual IItemSelector PortName { get { return new ComboSelector(_cbPortName); } }

        public virtual IItemSelector BaudRate { get
        {
            // Without a baud rate box, callers get a selector that discards writes and reports no
            // items, so code that fills baud rates needs no null check.
            if (_cbBaudRates == null)
                return new DummySelector();
            // Baud rates use SelectMaxValueOnChange, so after a refresh the last listed rate is
            // selected.
            return new ComboSelector(_cbBaudRates, ComboSelector.Options.SelectMaxValueOnChange); 
        } }

    }
}
