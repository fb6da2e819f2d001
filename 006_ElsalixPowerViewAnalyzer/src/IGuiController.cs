namespace Elsalix.PowerView.Analyzer
{
	/// <summary>
	/// Drives the main window as a user would: opens and closes documents and switches online mode.
	/// </summary>
	public interface IGuiController
	{
		void CloseAll();
		void OpenFile(string fileName);
		void OpenAsOnline(string fileName);
		void SetOnline(bool online);
		void ActivateDocument(int index);
		DocumentParent GetActiveDocument();
	}
}
