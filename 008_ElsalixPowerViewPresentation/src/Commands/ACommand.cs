/*
 * An abstract base that leaves every ICommand member for subclasses to implement and adds no
 * behavior of its own.
 */
namespace Elsalix.PowerView.Presentation.Commands
{
    public abstract class ACommand : ICommand
    {
        public abstract string Name {get;}

        public abstract bool Execute();

        public abstract void Undo();

        public abstract void Redo();

        public abstract bool CanUndo { get; }
    }
}
