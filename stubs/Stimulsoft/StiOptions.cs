// Stand-in for the Stimulsoft Reports global options: the viewer window settings that the
// program sets before it shows a report.
namespace Stimulsoft.Report
{
    public static class StiOptions
    {
        public static class Viewer
        {
            /// <summary>
            /// Settings of the report window that StiReport.Show opens. They are static, so they
            /// hold for every window opened after they are set.
            /// </summary>
            public static class Windows
            {
                public static bool ShowFindTool { get; set; } = true;
                /// <summary>
                /// The window's list offers Copy on a right click.
                /// </summary>
                public static bool ShowContextMenu { get; set; } = true;
                public static bool ShowThumbsPanel { get; set; } = true;
                public static bool ShowEditorTool { get; set; }
                public static bool ShowSelectTool { get; set; }
                public static bool ShowPageDesignButton { get; set; }
                public static bool ShowPageDeleteButton { get; set; }
                public static bool ShowPageNewButton { get; set; }
            }
        }
    }
}
