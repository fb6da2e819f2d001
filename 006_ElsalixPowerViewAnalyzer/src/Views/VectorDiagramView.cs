/*
 * Shows a data node's phase vectors and scalars in a vector symmetry diagram and adds that diagram
 * to printed reports and the clipboard menu. The diagram control is created by
 * GetDefaultGuiControl or supplied through SetSupportedGuiControl. Every other member that touches
 * it, including Update, the clipboard provider and the report section, relies on that having
 * happened first. Update passes the display setting for hiding neutral channels to both the vector
 * and scalar queries, redraws the control and marks the view as holding data.
 */
using System.Windows.Forms;
using Elsalix.PowerView.Analyzer.Reports;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Presentation;
using ReportPrinting;

namespace Elsalix.PowerView.Analyzer.Views
{
    internal class VectorDiagramView : SingleView
    {
        private VectorSymmetryDiagram _vectorDiagram;
        /// <summary>
        /// Starts false and is set true by Update; nothing in this class sets it back to false.
        /// </summary>
        private bool _containsData;

        /// <summary>
        /// Null until a control has been set through SetSupportedGuiControl.
        /// </summary>
        public override Control Control
        {
            get { return _vectorDiagram; }
        }

        /// <summary>
        /// <see cref="IView.Update"/>
        /// </summary>
        public override void Update(IDataNodeView dataNode)
        {
            _containsData = true;
            // The hide-neutral setting is read on each call, so a change to it takes effect at the
            // next Update.
            _vectorDiagram.DisplayVectors(dataNode.GetVectors(SettingsHelper<ViewOptions>.Current.Display.HideNeutralChannelsInPhaseDiagram),
                                          dataNode.GetScalars(SettingsHelper<ViewOptions>.Current.Display.HideNeutralChannelsInPhaseDiagram));

            _containsData = true;

            _vectorDiagram.Refresh();
        }

        public override bool ContainsData
        {
            get{ return _containsData; }
        }

        /// <summary>
        /// <see cref="View.SetSupportedGuiControl"/>
        /// </summary>
        public override void SetSupportedGuiControl(Control control)
        {
            // A control of any other type makes the cast throw InvalidCastException.
            this._vectorDiagram = (VectorSymmetryDiagram)control;
        }

        /// <summary>
        /// <see cref="View.IsDataSupported"/>
        /// </summary>
        public override bool IsDataSupported(DataNodeType dataNodeType)
        {
            return (dataNodeType == DataNodeType.PhaseDiagram);
        }

        /// <summary>
        /// Records are matched on the ordinary waveform record type, while data must be a phase
        /// diagram node.
        /// </summary>
        public override bool IsRecordSupported(IDataNodeView recordDataNode)
        {
            return recordDataNode.DataNodeType == DataNodeType.RecordWaveform;
        }

        protected override void InitInternal()
        {
            // no initialization required
        }

        /// <summary>
        /// Creates the control.
        /// </summary>
        /// <returns>A <see cref="VectorSymmetryDiagram"/>.</returns>
        public override Control GetDefaultGuiControl()
        {
            VectorSymmetryDiagram vectorSymmetryDiagram = new VectorSymmetryDiagram();

            SetSupportedGuiControl(vectorSymmetryDiagram);

            return vectorSymmetryDiagram;
        }

        public override bool IsStatic
        {
            get { return true; }
        }

        /// <summary>
        /// <see cref="View.Text"/>
        /// </summary>
        public override string Text
        {
            get
            {
                return Localization.GetString("ViewNameVectorDiagram");
            }
        }

        public override string Name
        {
            get
            {
                return Localization.GetInvariantString("ViewNameVectorDiagram");
            }
        }

        public override int SortOrder
        {
            get
            {
                return 500;
            }
        }

        public override int FocusPriority
        {
            get { return 900; }
        }

        /// <summary>
        /// Customizes the <see cref="IView.SimpleReportComponents"/> property.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<ISimpleReportComponent> SimpleReportComponents
        {
            get
            {
                return EnumerableHelper.FromSingleItem<ISimpleReportComponent>(new VectorReport(this));
            }
        }

        public override IClipboardMenuProvider ClipboardMenuProvider
        {
            get 
            {
                // A new provider is built on every read, wrapping whatever diagram control is
                // current at that moment.
                return new VectorDiagramClipboardMenuProvider(_vectorDiagram);
            }
        }

        #region Printing classes 
        private class VectorReport : ISimpleReportComponent
        {
            private VectorDiagramView _parent;

            public VectorReport(VectorDiagramView parent)
            {
                _parent = parent;
            }

            public string Name
            {
                get { return _parent.Text; }
            }

            public bool IsRecordSupported(IDataNodeView recordNode)
            {
                return _parent.IsRecordSupported(recordNode);
            }

            public bool ShouldIncludeByDefault
            {
                get { return true; }
            }

            public void AppendComponent(PrintReportBuilder reportBuilder)
            {
                // The delegate runs when the page is printed, not now, so it draws the diagram as
                // it stands at print time into the section's bounding rectangle.
                SinglePageSection section = new SinglePageSection(
                    delegate(PrintReportDocument reportDocument, System.Drawing.Graphics g, Bounds bounds)
                    {
                        _parent._vectorDiagram.PrintToGraphics(g, bounds.GetRectangleF());
                    });

                reportBuilder.AddSection(section);
            }

            public int ComponentPrintOrder
            {
                get { return 1000; }
            }
        } 
        #endregion

    }
}
