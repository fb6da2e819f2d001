using System.ComponentModel;
using Elsalix.PowerView.Presentation.Properties;

namespace Elsalix.PowerView.Presentation
{
    /// <summary>
    /// Property grid category whose text is read from the resources under "PropertyCategory" +
    /// category name. A category with no resource entry shows its name unchanged.
    /// </summary>
    public class GlobalizedCategoryAttribute : CategoryAttribute
    {
        public GlobalizedCategoryAttribute(string category)
            : base(category)
        {
        }

        protected override string GetLocalizedString(string value)
        {
            return Resources.ResourceManager.GetString("PropertyCategory" + value, Resources.Culture);
        }
    }
}
