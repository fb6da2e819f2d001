/*
 * Keeps toolstrip items in step with a boolean property of an options object that raises
 * PropertyChanged, reading and writing the on/off state by property name through
 * PropertyAccessorCache. A second, optional property name picks another boolean that sets Enabled
 * on every item. It is applied once in the constructor and again whenever that property changes.
 */
using System.Windows.Forms;
using System.ComponentModel;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Analyzer.ViewControls
{
    /// <summary>
    /// Extended to use with Reflection objects
    /// </summary>
    public class ReflectionStateMenuItemManager:StateItemManager
    {
        readonly string _propertyEnabledName;

        public ReflectionStateMenuItemManager(INotifyPropertyChanged optionsInstance, string propertyName, params ToolStripItem[] toolStripItems)
            : base(optionsInstance, propertyName, toolStripItems)
        {
        }
        public ReflectionStateMenuItemManager(INotifyPropertyChanged optionsInstance, string propertyName, string propertyEnabledName, params ToolStripItem[] toolStripItems)
            : this(optionsInstance, propertyName,toolStripItems)
        {
            _propertyEnabledName = propertyEnabledName;
            EnableOrDisableItems();
        }

        private void EnableOrDisableItems()
        {
            // The property value is cast to bool, so it has to be a boolean property.
            bool enabled = ((bool)PropertyAccessorCache.GetValue(OptionsInstance, _propertyEnabledName));
            foreach (var item in ToolStripItems)
            {
                item.Enabled = enabled;
            }
            
        }

        protected override void notifyPropertyChanged_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // With no enabled-property name every change goes to the base handler; a change to the
            // enabled property updates Enabled and does not reach the base handler.
            if (e.PropertyName == _propertyEnabledName && _propertyEnabledName!=null)
            {
                EnableOrDisableItems();
            }
            else
            {
                base.notifyPropertyChanged_PropertyChanged(sender, e);
            }
        }

        protected override bool IsStateOn
        {
            get
            {
                // The on/off state is read and written by property name on each access, not cached
                // here.
                return (bool)PropertyAccessorCache.GetValue(OptionsInstance, PropertyName);

            }
            set
            {
                PropertyAccessorCache.SetValue(OptionsInstance, PropertyName, value);
            }
        }
    }
}
