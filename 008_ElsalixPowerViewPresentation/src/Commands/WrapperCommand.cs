/*
 * WrapperCommand forwards name, execution, undo, redo and CanUndo to the command returned by the
 * abstract Instance property, which is read again on each call. NamedWrapperCommand wraps a fixed
 * command and replaces only its display name. The DebuggerStepThrough attributes let the debugger
 * step straight into the wrapped command.
 */
using System.Diagnostics;

namespace Elsalix.PowerView.Presentation.Commands
{
    public abstract class WrapperCommand : ICommand
    {
        #region ICommand Members

        protected abstract ICommand Instance { get; }

        public virtual string Name
        {
            [DebuggerStepThrough]
            get { return Instance.Name; }
        }

        [DebuggerStepThrough]
        public virtual bool Execute()
        {
            return Instance.Execute();
        }

        [DebuggerStepThrough]
        public virtual void Undo()
        {
            Instance.Undo();
        }

        [DebuggerStepThrough]
        public virtual void Redo()
        {
            Instance.Redo();
        }

        public virtual bool CanUndo
        {
            [DebuggerStepThrough]
            get { return Instance.CanUndo; }
        }

        #endregion
    }
    

    public class NamedWrapperCommand : WrapperCommand
    {
        private readonly string _name;
        private readonly ICommand _command;

        public NamedWrapperCommand(string newName, ICommand command)
        {
            _name = newName;
            _command = command;
        }

        /// <summary>
        /// Every forwarded call goes to the command given to the constructor, while Name comes from
        /// the override below.
        /// </summary>
        protected override ICommand Instance
        {
            get { return _command; }
        }
        public override string Name
        {
            get { return _name; }
        }
    }
}
