/*
 * Internal contract: decides from a float flags value whether to include.
 */
#pragma warning disable 1591

namespace Elsalix.PowerView.PQ
{
    interface IFlaggingRule
    {
        bool ShouldInclude(float flags);
    }
}
