/*
 * Builds the instrument settings page and binds each control to a part of RemoteData.Settings
 * through BindingHelper. CreateBindings first fills the range combos and then binds the
 * connection, clamp, event, alarm, signaling, voltage and clear-memory settings. OneWay entries
 * only copy a flag into a control's Enabled. AttachHandlers listens for changes of the supported
 * range lists and of the signaling flags, rebuilding combo items or rereading a frequency box, and
 * moves that work to the UI thread when the change is raised elsewhere. The clear memory button
 * only raises ClearMemoryRequested for the owner.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.RemoteConfiguration.Data;
using Elsalix.PowerView.RemoteConfiguration.Data.Settings;

namespace Elsalix.PowerView.RemoteConfiguration.Forms
{
    /// <summary>
    /// The instrument settings: connection, clamps, voltage events, alarms, signaling, voltage
    /// transformer, and the lists to clear from memory.
    /// </summary>
    public class RemoteSetupView : PQRemoteDataView
    {
        /// <summary>
        /// InitializeComponent builds its items in the order of _wirings, so the combo index is the
        /// wiring's index in that array.
        /// </summary>
        private ComboBox cmbPhaseWiring;
        private ComboBox cmbVoltageRange;
        private NumericUpDown tbCurrentRange;
        private ComboBox cmbSyncChannel;
        private NumericUpDown tbSystemFrequency;
        private ComboBox cmbClampRange;
        private ComboBox cmbClampNRange;
        private NumericUpDown tbNominalVoltage;
        private NumericUpDown tbSwell;
        private NumericUpDown tbDip;
        private NumericUpDown tbInterrupt;
        private CheckBox cbEvents;
        private CheckBox cbAlarms;
        private CheckBox cbFreq1;
        private NumericUpDown tbFreq1;
        private CheckBox cbFreq2;
        private NumericUpDown tbFreq2;
        private NumericUpDown tbVT;
        /// <summary>
        /// Each clear check box edits a DoClear flag of settings.General, and its Enabled follows
        /// the matching CanClear flag.
        /// </summary>
        private CheckBox cbClearRecords;
        private CheckBox cbClearEvents;
        private CheckBox cbClearAlarms;
        private Button btnClearMemory;

        /// <summary>
        /// The wiring values in combo order.
        /// </summary>
        private readonly PhaseWiring[] _wirings = (PhaseWiring[])Enum.GetValues(typeof(PhaseWiring));

        public RemoteSetupView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Raised by the clear memory button; the owner sends the clear of the checked lists.
        /// </summary>
        public event EventHandler ClearMemoryRequested;

        /// <summary>
        /// Copying the handler to a local first means a handler removed between the null check and
        /// the call cannot cause a null call.
        /// </summary>
        protected virtual void OnClearMemoryRequested(EventArgs e)
        {
            EventHandler handler = ClearMemoryRequested;
            if (handler != null) handler(this, e);
        }

        protected override List<BindingDataSource> CreateBindings()
        {
            SettingsData settings = RemoteData.Settings;
            // The range combos get their items before the bindings are built, so a bound index can
            // already select an item.
            LoadRangeItems();

            // Each Bind call covers one settings object. To/Using pairs bind both ways, while
            // OneWay/Using pairs only copy a flag into a control property. The wiring combo maps
            // by position in _wirings, and the sync channel maps Voltage to 0 and Current to 1.
            return new List<BindingDataSource>
            {
                BindingHelper.Bind(settings.Connection)
                    .To(cmbPhaseWiring)
                    .Using(new ComboBindingInfo<PhaseWiring>("PhaseWiring", w => Array.IndexOf(_wirings, w), i => _wirings[i]))
                    .To(cmbVoltageRange)
                    .Using(ListIndex("VoltageRange", cmbVoltageRange, () => settings.Connection.VoltageRange))
                    .To(tbCurrentRange)
                    .Using(new BindingInfo<int, decimal>("CurrentPercentRange", "Value"))
                    .To(cmbSyncChannel)
                    .Using(new ComboBindingInfo<QuantityType>("SyncChannel",
                        BindingMap<QuantityType, int>.From(QuantityType.Voltage, QuantityType.Current).To(0, 1)))
                    .To(tbSystemFrequency)
                    .Using(new BindingInfo<int, decimal>("SystemFrequency", "Value"))
                    .OneWay(tbVT)
                    .Using(new BindingInfo<bool, bool>("CanAdjustVT", "Enabled")),

                BindingHelper.Bind(settings.Clamps)
                    .To(cmbClampRange)
                    .Using(ListIndex("SelectedFlexRange", cmbClampRange, () => settings.Clamps.SelectedFlexRange)),

                BindingHelper.Bind(settings.ClampsN)
                    .To(cmbClampNRange)
                    .Using(ListIndex("SelectedFlexRange", cmbClampNRange, () => settings.ClampsN.SelectedFlexRange)),

                BindingHelper.Bind(settings.Events)
                    .To(tbNominalVoltage)
                    .Using(FloatValue("NominalVoltage"))
                    .To(tbSwell)
                    .Using(FloatValue("SwellPercent"))
                    .To(tbDip)
                    .Using(FloatValue("DipPercent"))
                    .To(tbInterrupt)
                    .Using(FloatValue("IntPercent"))
                    .To(cbEvents)
                    .Using(new CheckBoxBindingInfo("GlobalEnable")),

                BindingHelper.Bind(settings.Alarms)
                    .To(cbAlarms)
                    .Using(new CheckBoxBindingInfo("GlobalEnable"))
                    .OneWay(cbAlarms)
                    .Using(new BindingInfo<bool, bool>("CanBeEnabled", "Enabled")),

                BindingHelper.Bind(settings.Signaling)
                    .To(cbFreq1)
                    .Using(new CheckBoxBindingInfo("Freq1Enabled"))
                    .To(tbFreq1)
                    .Using(FloatValue("Freq1"))
                    .To(cbFreq2)
                    .Using(new CheckBoxBindingInfo("Freq2Enabled"))
                    .To(tbFreq2)
                    .Using(FloatValue("Freq2")),

                BindingHelper.Bind(settings.Voltage)
                    .To(tbVT)
                    .Using(new BindingInfo<int, decimal>("VT", "Value")),

                BindingHelper.Bind(settings.General)
                    .To(cbClearRecords)
                    .Using(new CheckBoxBindingInfo("DoClearRecordList"))
                    .OneWay(cbClearRecords)
                    .Using(new BindingInfo<bool, bool>("CanClearRecordList", "Enabled"))
                    .To(cbClearEvents)
                    .Using(new CheckBoxBindingInfo("DoClearEventList"))
                    .OneWay(cbClearEvents)
                    .Using(new BindingInfo<bool, bool>("CanClearEventList", "Enabled"))
                    .To(cbClearAlarms)
                    .Using(new CheckBoxBindingInfo("DoClearAlarmList"))
                    .OneWay(cbClearAlarms)
                    .Using(new BindingInfo<bool, bool>("CanClearAlarmList", "Enabled"))
            };
        }

        /// <summary>
        /// An index into a list that is read from the instrument: an index past the items shows
        /// no selection, and emptying the items while they are reloaded keeps the data as it is.
        /// </summary>
        private static ComboBindingInfo<int> ListIndex(string dataMember, ComboBox combo, Func<int> current)
        {
            // Worked case: with three items loaded, data index 2 selects item 2, and index 5 shows
            // -1. When the combo reports -1, as it does after its items are cleared, the property
            // keeps current() instead of taking -1.
            return new ComboBindingInfo<int>(dataMember,
                i => i < combo.Items.Count ? i : -1,
                i => i >= 0 ? i : current());
        }

        private static BindingInfo<float, decimal> FloatValue(string dataMember)
        {
            // The float property is cast to decimal for the box and back to float when the box
            // changes.
            return new BindingInfo<float, decimal>(dataMember, "Value", f => (decimal)f, d => (float)d);
        }

        protected override void AttachHandlers(RemoteData remoteData)
        {
            base.AttachHandlers(remoteData);

            // Connection, Clamps and ClampsN share one handler because each of them carries a
            // range list that LoadRangeItems rebuilds from.
            remoteData.Settings.Connection.PropertyChanged += RangeSource_PropertyChanged;
            remoteData.Settings.Clamps.PropertyChanged += RangeSource_PropertyChanged;
            remoteData.Settings.ClampsN.PropertyChanged += RangeSource_PropertyChanged;
            remoteData.Settings.Signaling.PropertyChanged += Signaling_PropertyChanged;
        }

        protected override void DetachHandlers(RemoteData remoteData)
        {
            remoteData.Settings.Connection.PropertyChanged -= RangeSource_PropertyChanged;
            remoteData.Settings.Clamps.PropertyChanged -= RangeSource_PropertyChanged;
            remoteData.Settings.ClampsN.PropertyChanged -= RangeSource_PropertyChanged;
            remoteData.Settings.Signaling.PropertyChanged -= Signaling_PropertyChanged;

            base.DetachHandlers(remoteData);
        }

        /// <summary>
        /// The voltage ranges follow the wiring and the clamp ranges are read from the instrument,
        /// so the combo items are rebuilt when either list changes.
        /// </summary>
        private void RangeSource_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The handler does not check which object raised the change, so either list name
            // rebuilds all three combos.
            if (e.PropertyName != "SupportedVoltageRanges" && e.PropertyName != "SupportedRanges")
            {
                return;
            }

            if (InvokeRequired)
            {
                // Combo items are changed on the UI thread, so a change raised elsewhere is queued
                // with BeginInvoke and this call returns without waiting.
                BeginInvoke(new Action(LoadRangeItems));
                return;
            }

            LoadRangeItems();
        }

        /// <summary>
        /// A frequency reads 0 while its signaling is off, and its change is raised before its
        /// signaling is turned on, so its box reads it again once the flag has changed.
        /// </summary>
        private void Signaling_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "Freq1Enabled" && e.PropertyName != "Freq2Enabled")
            {
                return;
            }

            if (InvokeRequired)
            {
                // The same handler is queued with its original sender and arguments, so the name
                // check runs again on the UI thread before the reread.
                BeginInvoke(new PropertyChangedEventHandler(Signaling_PropertyChanged), sender, e);
                return;
            }

            // Freq1Enabled picks the first frequency box and Freq2Enabled the second; with no
            // Value binding on the box, nothing is reread.
            Binding frequency = (e.PropertyName == "Freq1Enabled" ? tbFreq1 : tbFreq2).DataBindings["Value"];
            if (frequency != null)
            {
                // ReadValue pulls the property into the box again, so a frequency that read 0
                // while signaling was off now shows its value.
                frequency.ReadValue();
            }
        }

        private void LoadRangeItems()
        {
            // Both CreateBindings and the range handlers call this; without RemoteData there is
            // nothing to list, so the combos keep their items.
            if (RemoteData == null)
            {
                return;
            }

            SettingsData settings = RemoteData.Settings;
            // Each combo is reloaded with the index the data holds now, so its selection carries
            // over the rebuild when it still fits.
            LoadItems(cmbVoltageRange, settings.Connection.SupportedVoltageRanges, settings.Connection.VoltageRange);
            LoadItems(cmbClampRange, settings.Clamps.SupportedRanges, settings.Clamps.SelectedFlexRange);
            LoadItems(cmbClampNRange, settings.ClampsN.SupportedRanges, settings.ClampsN.SelectedFlexRange);
        }

        private static void LoadItems(ComboBox combo, IEnumerable<string> items, int selectedIndex)
        {
            combo.Items.Clear();
            combo.Items.AddRange(items.Cast<object>().ToArray());
            // An index outside the new list, for example 4 when only three ranges are listed, is
            // left unselected instead of being assigned, which would throw.
            if (selectedIndex >= 0 && selectedIndex < combo.Items.Count)
            {
                combo.SelectedIndex = selectedIndex;
            }
        }

        private void btnClearMemory_Click(object sender, EventArgs e)
        {
            OnClearMemoryRequested(EventArgs.Empty);
        }

        /// <summary>
        /// Phase wiring captions come from _wirings in order, so combo index i shows _wirings[i].
        /// VT is the only box given a minimum, 1.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            TableLayoutPanel table = RecorderViewLayout.CreateTable();

            cmbPhaseWiring = RecorderViewLayout.CreateCombo(_wirings.Select(w => (object)Localization.GetPhaseWiring(w)).ToArray());
            cmbVoltageRange = RecorderViewLayout.CreateCombo();
            tbCurrentRange = RecorderViewLayout.CreateNumber(9, 0);
            cmbSyncChannel = RecorderViewLayout.CreateCombo(
                Localization.GetQuantityType(QuantityType.Voltage),
                Localization.GetQuantityType(QuantityType.Current));
            tbSystemFrequency = RecorderViewLayout.CreateNumber(9, 0);
            cmbClampRange = RecorderViewLayout.CreateCombo();
            cmbClampNRange = RecorderViewLayout.CreateCombo();
            tbNominalVoltage = RecorderViewLayout.CreateNumber(999.99m, 2);
            tbSwell = RecorderViewLayout.CreateNumber(99.9m, 1);
            tbDip = RecorderViewLayout.CreateNumber(99.9m, 1);
            tbInterrupt = RecorderViewLayout.CreateNumber(99.9m, 1);
            cbEvents = new CheckBox();
            cbAlarms = new CheckBox();
            cbFreq1 = new CheckBox();
            tbFreq1 = RecorderViewLayout.CreateNumber(2000, 1);
            cbFreq2 = new CheckBox();
            tbFreq2 = RecorderViewLayout.CreateNumber(2000, 1);
            tbVT = RecorderViewLayout.CreateNumber(4000, 0);
            tbVT.Minimum = 1;
            cbClearRecords = new CheckBox();
            cbClearEvents = new CheckBox();
            cbClearAlarms = new CheckBox();
            btnClearMemory = new Button();
            btnClearMemory.Text = "Clear memory";
            btnClearMemory.AutoSize = true;
            btnClearMemory.Click += btnClearMemory_Click;

            RecorderViewLayout.AddRow(table, Localization.GetString("RecordPropertiesPhaseWiring"), cmbPhaseWiring);
            RecorderViewLayout.AddRow(table, "Voltage range", cmbVoltageRange);
            RecorderViewLayout.AddRow(table, "Current range", tbCurrentRange);
            RecorderViewLayout.AddRow(table, "Sync channel", cmbSyncChannel);
            RecorderViewLayout.AddRow(table, "System frequency", tbSystemFrequency);
            RecorderViewLayout.AddRow(table, "Clamp range", cmbClampRange);
            RecorderViewLayout.AddRow(table, "Clamp N range", cmbClampNRange);
            RecorderViewLayout.AddRow(table, Localization.GetString("RecordPropertiesNominalVoltage"), tbNominalVoltage);
            RecorderViewLayout.AddRow(table, Localization.GetString("RecordPropertiesSwellThreshold"), tbSwell);
            RecorderViewLayout.AddRow(table, Localization.GetString("RecordPropertiesDipThreshold"), tbDip);
            RecorderViewLayout.AddRow(table, Localization.GetString("RecordPropertiesInterruptionThreshold"), tbInterrupt);
            RecorderViewLayout.AddRow(table, "Events", cbEvents);
            RecorderViewLayout.AddRow(table, Localization.GetString("Alarms"), cbAlarms);
            RecorderViewLayout.AddRow(table, "Signaling 1", cbFreq1);
            RecorderViewLayout.AddRow(table, "Frequency 1 [Hz]", tbFreq1);
            RecorderViewLayout.AddRow(table, "Signaling 2", cbFreq2);
            RecorderViewLayout.AddRow(table, "Frequency 2 [Hz]", tbFreq2);
            RecorderViewLayout.AddRow(table, "VT", tbVT);
            RecorderViewLayout.AddRow(table, Localization.GetString("RemConfCommandClearRecords"), cbClearRecords);
            RecorderViewLayout.AddRow(table, Localization.GetString("RemConfCommandClearEvents"), cbClearEvents);
            RecorderViewLayout.AddRow(table, Localization.GetString("RemConfCommandClearAlarms"), cbClearAlarms);
            RecorderViewLayout.AddRow(table, "", btnClearMemory);

            Controls.Add(table);
            Name = "RemoteSetupView";
            ResumeLayout(false);
        }
    }
}
