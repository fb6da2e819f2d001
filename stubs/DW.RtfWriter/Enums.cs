// Stand-in for the DW.RtfWriter library: the enumerations that PowerView's RTF reports name.
namespace DW.RtfWriter
{
    public enum Align { None, Left, Right, Center, FullyJustify, Distributed }

    public enum AlignVertical { Top, Middle, Bottom, Center = Middle }

    [System.Flags]
    public enum FontStyleFlag { Normal = 0, Bold = 1, Italic = 2, Underline = 4 }

    public enum BorderStyle { None, Single, Dotted, Dashed, Double, Outset }

    public enum Direction { Top = 0, Right = 1, Bottom = 2, Left = 3 }

    /// <summary>Four values in points, one for each Direction.</summary>
    public class Margins
    {
        private readonly float[] _values = new float[4];

        public float this[Direction direction]
        {
            get { return _values[(int)direction]; }
            set { _values[(int)direction] = value; }
        }
    }

    public enum CaptionType { Figure, Table }

    public enum PaperSize { A4, Letter }

    public enum PaperOrientation { Portrait, Landscape }

    public enum Lcid { English = 1033, German = 1031, French = 1036 }
}
