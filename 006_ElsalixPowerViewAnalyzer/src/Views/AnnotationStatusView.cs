/*
 * Keeps an AnnotationExplorer in step with view snapshots. The constructor subscribes to the
 * document parent's ViewSnapshotDataChanged, and each event hands its snapshot straight to the
 * explorer. UpdateView instead pulls the snapshot from the active analyzer and passes null when
 * there is none. DetachHandlers removes the subscription.
 */
namespace Elsalix.PowerView.Analyzer.Views
{
	using Elsalix.PowerView.Analyzer.ViewSnapshots;
	using Elsalix.PowerView.PQ;

	internal class AnnotationStatusView
	{
		private readonly DocumentParent _docParent;
		private readonly AnnotationExplorer _annExplorer;

		public AnnotationStatusView(DocumentParent docParent, AnnotationExplorer annotationExplorer)
		{
			this._docParent = docParent;
			this._annExplorer = annotationExplorer;

			this.AttachHandlers();
		}

		protected void AttachHandlers()
		{
			this._docParent.ViewSnapshotDataChanged += _docParent_ViewSnapshotDataChanged;
		}

		protected void DetachHandlers()
		{
            this._docParent.ViewSnapshotDataChanged -= _docParent_ViewSnapshotDataChanged;
		}

		private void _docParent_ViewSnapshotDataChanged(object sender, ViewSnapshotEventArgs e)
		{
			this._annExplorer.ShowAnnotations(e.ViewSnapshot);
		}

		private void UpdateView()
		{
			var snap = this.GetActiveSnapshot();
			this._annExplorer.ShowAnnotations(snap);
		}

		private ViewSnapshot GetActiveSnapshot()
		{
			var active = this._docParent.GetActiveAnalyzer();
			// With no active analyzer, null is passed on to ShowAnnotations.
			if (active == null)
			{
				return null;
			}

			return active.GetViewSnapshot();
		}
	}
}
