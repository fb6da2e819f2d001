/*
 * View container with no real behaviour, shared through Instance.
 */
using Elsalix.PowerView.Analyzer.ViewSnapshots;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer
{
    public class DummyViewContainer : IViewContainer
    {
        private static readonly DummyViewContainer _instance = new DummyViewContainer();

        /// <summary>
        /// Each container gets its own dummy snapshot manager. The command manager, by contrast, is
        /// the shared dummy instance.
        /// </summary>
        DummyViewSnapshotManager _snapshotManager = new DummyViewSnapshotManager();

        public static DummyViewContainer Instance {
            get { return _instance; }
        }

        public ICommandManager CommandManager {
            get { return DummyCommandManager.Instance;  }
        }

        public IViewSnapshotManager SnapshotManager {
            get { return _snapshotManager; }
        }
    }
}
