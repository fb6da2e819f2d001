/*
 * Specializes BackgroundUpdate so the extract target path is the zip's own directory, returned
 * unchanged from the given path.
 */
namespace Elsalix.Updater
{
    public class InstrumentBackgroundUpdate : BackgroundUpdate
    {
        public InstrumentBackgroundUpdate(IUpdateManager updateManager, IVersionInfo installedVersion) : base(updateManager, installedVersion) { }

        protected override string GetExtractTargetPath(string zipDirectory)
        {
            return zipDirectory;
        }

    }
}
