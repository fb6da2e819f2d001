/*
 * Pairs an export type with a file name. None is a shared instance with ExportType.None and an
 * empty name.
 */
namespace Elsalix.PowerView.Presentation
{
    public class ExportTarget
    {
        private readonly string _filename;
        private readonly ExportType _exportType;

        /// <summary>
        /// Returns the file name given to the constructor.
        /// </summary>
        public string Name
        {
            get { return _filename; }
        }

        public ExportType Type
        {
            get { return _exportType; }
        }

        public ExportTarget(ExportType type, string name)
        {
            _filename = name;
            _exportType = type;
        }

        public static ExportTarget None = new ExportTarget(ExportType.None,"");
    }
}
