/*
 * A shared do-nothing command. Its Execute returns false, so CommandManager.Execute never records
 * it for undo; its CanUndo is false, and its Name is empty.
 */
namespace Elsalix.PowerView.Presentation.Commands
{
    public class EmptyCommand : ICommand
    {
        static readonly EmptyCommand _instance = new EmptyCommand();

        public static EmptyCommand Instance
        {
            get
            {
                return _instance;
            }
        }

        public string Name
        {
            get { return "";  }
        }

        public bool Execute()
        {
            return false;
        }

        public void Undo()
        {
        }

        public void Redo()
        {
        }
        public bool CanUndo
        {
            get{   return false; }
        }
    }
}
