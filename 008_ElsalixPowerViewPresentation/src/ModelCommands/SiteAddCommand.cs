using System.Text;
using Elsalix.PowerView.Presentation.Commands;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Presentation.ModelCommands
{
    /// <summary>
    /// Simple site add command
    /// </summary>
    public class SiteAddCommand : ACommand
    {
        PresentationModel _model;
        PQ.PQSite _site;

        /// <summary>
        /// The added/removed site
        /// </summary>
        public PQ.PQSite Site
        {
            get { return _site; }
        }

        /// <summary>
        /// Constructor SiteAdd
        /// </summary>
        /// <param name="model">The model</param>
        public SiteAddCommand(PresentationModel model)
        {
            _model = model;
        }

        /// <summary>
		/// Read-only commnad name
		/// </summary>
		public override string Name
		{
			get { return Localization.GetString("CommandAddSite"); }
		}

        /// <summary>
        /// Add new site to a model
        /// </summary>
        /// <returns>True</returns>
        public override bool Execute()
        {            
            // The manager creates the site; it is kept so Undo and Redo act on this same instance.
            _site = _model.PQDataManager.AddSite();
            return true;
        }

        /// <summary>
        /// Remove the site
        /// </summary>
        public override void Undo()
        {
            // Undo removes the very instance added by Execute; calling Undo before Execute passes
            // a null site.
            _model.PQDataManager.RemoveSite(_site);
        }

        /// <summary>
        /// Re-add the site
        /// </summary>
        public override void Redo()
        {
            // Redo re-adds the same object instead of creating a new one, so references to the
            // site held elsewhere stay valid.
            _model.PQDataManager.AddSite(_site);
        }

        /// <summary>
		/// Returns true if the command can be Undone otherwise false
		/// </summary>
        public override bool CanUndo
        {
            get { return true; }
        }
    }
}
