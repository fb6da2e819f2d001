/*
 * Event arguments that carry an ITooltipContext to handlers.
 */
using System;

namespace Elsalix.PowerView.Analyzer
{
    class TooltipContextArgs : EventArgs {

        private readonly ITooltipContext _ctx;

        /// <summary>
        /// The shared Empty instance wraps a context whose record node, chart data and tip info are
        /// all null, so handlers must check them before use.
        /// </summary>
        private static TooltipContextArgs _empty = CreateEmptyArgs();

        /// <summary>
        /// Context 
        /// </summary>
        public static TooltipContextArgs Empty {
            get {
                return _empty;
            }
        }

        private static TooltipContextArgs CreateEmptyArgs()
        {
            return new TooltipContextArgs(new TooltipContext(null,null,null));
        }

        public ITooltipContext Context
        {
            get
            {
                return _ctx;
            }
        }

        public TooltipContextArgs(ITooltipContext ctx) {
            _ctx = ctx;
        }
    }
}
