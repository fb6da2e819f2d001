using System.Windows.Forms;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Shows the application's help file.
    /// </summary>
    public interface IHelpProviderWrapper
    {
        void ShowHelp();
        void ShowHelp(HelpNavigator navigator);
    }
}
