namespace Elsalix.PowerView.Analyzer.Views
{
    using System;

    /// <summary>
    /// Menu item that has its state: checked or unchecked.
    /// </summary>
    public abstract class CheckStateDelegateMenuItem : CheckStateMenuItem
    {
        //
        // Private member variables
        //
        private readonly Action<bool> _setState;
        private readonly Func<bool> _getState;

        protected override bool IsChecked
        {
            get { return _getState(); }
            set { _setState(value); }
        }

        //
        // Instance constructors
        //
        /// <summary>
        /// Initializes a new instance of the <see cref="CheckStateDelegateMenuItem"/> class.
        /// </summary>
        /// <param name="getState">Delegate used to get the state.</param>
        /// <param name="setState">Delegate used to set the state.</param>
        /// <exception cref="T:System.ArgumentNullException"><paramref name="getState"/> or <paramref name="setState"/> is null.</exception>
        public CheckStateDelegateMenuItem(Func<bool> getState, Action<bool> setState)
        {
            // Both delegates are required, because IsChecked calls them with no null check.
            if (null == getState || null == setState) throw new ArgumentNullException();

            _setState = setState;
            _getState = getState;
        }
    }
}
