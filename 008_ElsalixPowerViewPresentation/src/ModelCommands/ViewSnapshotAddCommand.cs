using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation.ModelCommands
{
    /// <summary>
    /// Encapsulates view snapshot addition, fills undo/redo list.
    /// </summary>
    public class ViewSnapshotAddCommand : ICommand
    {
        private readonly PresentationModel _model;
        private readonly  ViewSnapshot _snapshot;
        /// <summary>
        /// -1 means append at the end of the snapshot list.
        /// </summary>
        private readonly int _insertPosition = -1;

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewSnapshotAddCommand" /> class.
        /// </summary>
        /// <param name="model">Presentation model, provides access to other VM's and model.</param>
        /// <param name="snapshot">Snapshot to be added</param>
        /// <param name="insertIdx">Position index, at which snapshot is inserted, in -1, then it is added to end of list</param>
        public ViewSnapshotAddCommand(PresentationModel model, ViewSnapshot snapshot, int insertIdx)
        {
            _model = model;
            _snapshot = snapshot;
            _insertPosition = insertIdx;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewSnapshotAddCommand" /> class, adding snapshot to end of list.
        /// </summary>
        /// <param name="model">Presentation model, provides access to other VM's and model.</param>
        /// <param name="snapshot">Snapshot to be added</param>
        public ViewSnapshotAddCommand(PresentationModel model, ViewSnapshot snapshot) : this(model, snapshot, -1)
        {
        }

        /// <summary>
        /// User defined name, displayed in e.g. toolstrip menu labels
        /// </summary>
        public string Name
        {
            get
            {
                return Localization.GetString("CommandAddViewSnap");
            }
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <returns>True if all went succesffully, false otherwise</returns>
        public bool Execute()
        {
            // Redo reinserts at the same requested position, not where the snapshot ended up.
            _model.PQDataManager.InsertSnapshot(_snapshot, _insertPosition);
            return true;
        }

        /// <summary>
        /// Removes the added snapshot.
        /// </summary>
        public void Undo()
        {
            // Removal is by reference, so the same snapshot object must still be in the list.
            _model.PQDataManager.RemoveSnapshot(_snapshot);
        }

        /// <summary>
        /// Adds the snapshot again.
        /// </summary>
        public void Redo()
        {
            Execute();
        }

        /// <summary>
        /// Indicates whether this command can perform the Undo function.
        /// </summary>
        public bool CanUndo
        {
            get { return true; }
        }
    }
}
