using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.Presentation.Commands;

namespace Elsalix.PowerView.Controls
{
    /// <summary>
    /// Wraps a command that edits the model shown by a <see cref="TreeViewAdv"/>. The caller
    /// clears the selection and holds back the tree around Execute; undo and redo, which the
    /// command manager runs later, do the same here, so the tree rebuilds its rows once and keeps
    /// no selected node that the edit removes.
    /// </summary>
    public class TreeViewEditCommand : WrapperCommand
    {
        private readonly TreeViewAdv _treeView;
        private readonly ICommand _command;

        public TreeViewEditCommand(TreeViewAdv treeView, ICommand command)
        {
            _treeView = treeView;
            _command = command;
        }

        protected override ICommand Instance
        {
            get { return _command; }
        }

        public override void Undo()
        {
            _treeView.SelectedNode = null;
            _treeView.BeginUpdate();
            try
            {
                base.Undo();
            }
            finally
            {
                _treeView.EndUpdate();
            }
        }

        public override void Redo()
        {
            _treeView.SelectedNode = null;
            _treeView.BeginUpdate();
            try
            {
                base.Redo();
            }
            finally
            {
                _treeView.EndUpdate();
            }
        }
    }
}
