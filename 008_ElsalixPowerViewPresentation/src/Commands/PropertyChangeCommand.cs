/*
 * Records one property change on an object for undo and redo, reading and writing the property by
 * name through Common.PropertyAccessorCache. The old value is captured in the constructor, so the
 * command must be built before the property changes. With setNewValueInExecute true the command
 * writes _newValue itself in Execute and Redo. With false the caller has already changed the
 * property, and Undo saves the current value so Redo can put it back.
 */
using System;

namespace Elsalix.PowerView.Presentation.Commands
{
    public class PropertyChangeCommand : ICommand
    {
        private readonly string _propertyName;
        private readonly string _localizedCommandName;
        private readonly object _instance;
        protected readonly object _newValue;
        protected readonly object _oldValue;
        private readonly bool _setNewValueInExecute;
        private object _redoValue;

        public PropertyChangeCommand(object instance, string propertyName, string localizedCommandName)
            : this(instance, propertyName, localizedCommandName, null, false)
        {
        }

        public PropertyChangeCommand(object instance, string propertyName, string localizedCommandName, object newValue)
            : this(instance, propertyName, localizedCommandName, newValue, true)
        {
        }

        public PropertyChangeCommand(object instance, string propertyName, string localizedCommandName, object newValue, bool setNewValueInExecute)
        {
            _instance = instance;
            _propertyName = propertyName;
            _localizedCommandName = localizedCommandName;
            _setNewValueInExecute = setNewValueInExecute;
            _newValue = newValue;
            // Snapshot taken at construction; it is the value Undo restores and CanUndo compares
            // against.
            _oldValue = Common.PropertyAccessorCache.GetValue(instance, propertyName);
        }

        #region ICommand Members

        public virtual string Name
        {
            get { return _localizedCommandName; }
        }

        public bool Execute()
        {
            if (_setNewValueInExecute)
            {
                // == on object compares references, so a boxed value equal to the old one but held
                // in a distinct object still counts as a change. Returning false reports that
                // nothing was applied.
                if (_newValue == _oldValue) return false;
                Common.PropertyAccessorCache.SetValue(_instance, _propertyName, _newValue);
            }
            return true;
        }

        public void Undo()
        {
            // In the already-applied mode the new value was never stored, so it is read back here
            // just before it is overwritten.
            if (!_setNewValueInExecute)
                _redoValue = Common.PropertyAccessorCache.GetValue(_instance, _propertyName);
            Common.PropertyAccessorCache.SetValue(_instance, _propertyName, _oldValue);
        }

        public void Redo()
        {
            Common.PropertyAccessorCache.SetValue(_instance, _propertyName, _setNewValueInExecute ? _newValue : _redoValue);
        }

        public bool CanUndo
        {
            get
            {
                object currentValue = Common.PropertyAccessorCache.GetValue(_instance, _propertyName);
                return !object.Equals(currentValue, _oldValue); // there are no changes since we remember value
            }
        }

        /// <summary>
        /// Indicates if we could redo only me or some of our previous commands
        /// </summary>
        public bool CanRedo
        {
            get
            {
                // With the three-argument constructor _newValue is null, so this is true whenever
                // the property currently holds a non-null value.
                return !object.Equals(Common.PropertyAccessorCache.GetValue(_instance, _propertyName), _newValue);
            }
        }

        #endregion
    }
}
