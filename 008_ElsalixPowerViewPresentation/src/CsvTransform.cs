/*
 * Declares an empty public class with no members or behavior.
 */
namespace Elsalix.PowerView.Presentation
{
    public class CsvTransform
    {
    }
}
