using System.Linq;
using System.Windows.Forms;
using Elsalix.PowerView.RemoteConfiguration.Data;
using Elsalix.PowerView.RemoteConfiguration.Forms;
using Xunit;

namespace PowerView.Tests.RemoteConfiguration
{
    public class ViewTests
    {
        [Fact]
        public void ViewsShowTheRemoteDataAndWriteEditsBack()
        {
            var data = new RemoteData();
            data.Recorders.General.DurationDays = 3;
            var general = new GeneralRecorderView();
            var views = new PQRemoteDataView[]
            {
                general, new RemoteSetupView(), new InrushRecorderView(), new WaveformRecorderView(), new TransientRecorderView()
            };

            using (var form = new Form())
            {
                form.Controls.AddRange(views);
                form.Show();
                foreach (PQRemoteDataView view in views)
                {
                    view.RemoteData = data;
                }

                // Layout comes from the view's resources.
                NumericUpDown days = general.Controls.Find("tbDurDays", true).OfType<NumericUpDown>().Single();
                Assert.Equal(120, days.Left);
                Assert.Equal(3m, days.Value);

                days.Value = 5;
                Assert.Equal(5, data.Recorders.General.DurationDays);
            }
        }
    }
}
