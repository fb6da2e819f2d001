using System;
using System.Collections.Generic;
using System.Threading;

namespace Elsalix.PowerView.Controls.Threading
{
    /// <summary>
    /// Class representing work item.
    /// </summary>
    public sealed class WorkItem
    {
        /// <summary>
        /// Initializes a new instance of the WorkItem class.
        /// </summary>
        /// <param name="wc">WaitCallback to execute for this WorkItem.</param>
        /// <param name="state">Object that will propagate as a method parameter when the Queue executes.</param>
        /// <param name="ctx">ExecutionContext of the thread in a pool.</param>
        internal WorkItem(WaitCallback wc, Object state, ExecutionContext ctx)
        {
            // The constructor is internal, so only this assembly can create work items. Callback,
            // state and context are set only here, so an item never changes once it is built.
            _callback = wc;
            _state = state;
            _ctx = ctx;
        }

        /// <summary>
        /// Gets the WaitCallback instance of this WorkItem.
        /// </summary>
        internal WaitCallback Callback
        {
            get { return _callback; }
        }
        /// <summary>
        /// Gets the State instance of this WorkItem.
        /// </summary>
        internal Object State
        {
            get { return _state; }
        }
        /// <summary>
        /// Gets the Context instance of this WorkItem.
        /// </summary>
        internal ExecutionContext Context
        {
            // Returns the same ExecutionContext instance that was passed to the constructor, with
            // no null check, copy or disposal.
            get { return _ctx; }
        }

        /// <summary>
        /// WaitCallback delegate instance of this WorkItem.
        /// </summary>
        private WaitCallback _callback;
        /// <summary>
        /// WorkItem State.
        /// </summary>
        private Object _state;
        /// <summary>
        /// ExecutionContext of this WorkItem.
        /// </summary>
        private ExecutionContext _ctx;
    }
}
