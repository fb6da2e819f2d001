namespace Elsalix.PowerView.Analyzer
{
	/// <summary>
	/// Work that runs away from the user interface and can be cancelled.
	/// </summary>
	public interface IWorker
	{
		void DoWork();
		void CancelWork();
	}
}
