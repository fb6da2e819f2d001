/*
 * Ties one channel selection to a row of eight check boxes, each box to one named channel
 * property.
 */
using System.Windows.Forms;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.RemoteConfiguration.Data.Recorders;

namespace Elsalix.PowerView.RemoteConfiguration.Forms
{
    internal static class ChannelBindings
    {
        /// <summary>
        /// Binds the eight channel check boxes made by RecorderViewLayout.CreateChannels to the
        /// channels of one selection.
        /// </summary>
        public static BindingDataSource Bind(ChannelSelection channels, CheckBox[] boxes)
        {
            // Box i binds to the i-th name, so boxes[0] is U1 and boxes[7] is IN. The array needs
            // at least eight boxes or this throws IndexOutOfRangeException, and any boxes beyond
            // eight stay unbound.
            return BindingHelper.Bind(channels)
                .To(boxes[0]).Using(new CheckBoxBindingInfo("U1"))
                .To(boxes[1]).Using(new CheckBoxBindingInfo("U2"))
                .To(boxes[2]).Using(new CheckBoxBindingInfo("U3"))
                .To(boxes[3]).Using(new CheckBoxBindingInfo("UN"))
                .To(boxes[4]).Using(new CheckBoxBindingInfo("I1"))
                .To(boxes[5]).Using(new CheckBoxBindingInfo("I2"))
                .To(boxes[6]).Using(new CheckBoxBindingInfo("I3"))
                .To(boxes[7]).Using(new CheckBoxBindingInfo("IN"));
        }
    }
}
