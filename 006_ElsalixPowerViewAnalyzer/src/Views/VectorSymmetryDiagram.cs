/*
 * Shows a phase diagram and a symmetry diagram side by side, each with a table and a grid below
 * it. DisplayVectors clears both diagrams and picks a reference voltage and current. It fills the
 * voltage/current axes and the Iz/In axes, builds table rows, then pushes both tables into the
 * grids. QuantityDisplayVector feeds the diagrams and QuantityRow feeds the tables. The print
 * methods draw both diagrams into one rectangle.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Elsalix.PowerView.Common;
using Elsalix.PowerView.Controls;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer.Views
{
    public partial class VectorSymmetryDiagram : UserControl
    {
        /// <summary>
        /// Each grid wraps one designer table and is refilled from the matching diagram's vector
        /// table at the end of DisplayVectors.
        /// </summary>
        private VectorGrid _symmetryGrid;
        private VectorGrid _phaseGrid;

        public VectorSymmetryDiagram()
        {
            InitializeComponent();

            _symmetryGrid = new VectorGrid(symmetryTable);
            _phaseGrid = new VectorGrid(phaseTable);

            // Each diagram gets the client height minus its table and a 5-pixel gap: with the
            // designer's 634-pixel height and 120-pixel tables this gives 509.
            symmetryDiagram.Height = ClientRectangle.Height - symmetryTable.Height - 5;
            phaseDiagram.Height = ClientRectangle.Height - phaseTable.Height - 5;
        }

        /// <summary>
        /// If either sequence is null it returns before clearing, so the previous display stays.
        /// vectors is enumerated several times, so it must yield the same items on each pass.
        /// </summary>
        public void DisplayVectors(IEnumerable<VectorValue> vectors, IEnumerable<ScalarValue> scalars)
        {
            if(vectors == null || scalars == null)
                return;
            #region init
            phaseDiagram.Axes.Clear();
            phaseDiagram.VectorTable.Clear();
            symmetryDiagram.Axes.Clear();
            symmetryDiagram.VectorTable.Clear();
            VectorValue uVector = null;

            // The loop keeps the last phase-1 voltage it sees but stops at the first LN one, so an
            // LN phase-1 voltage wins over an LL one.
            foreach (VectorValue vector in vectors)
            {
                if (vector.QuantityInfo.QuantityType == QuantityType.Voltage && vector.QuantityInfo.PhaseNumber == 1)
                {
                    uVector = vector;
                    if (vector.QuantityInfo.PhaseType == PhaseType.LN)
                        break;
                }
            }
            if (uVector == null)
            {
                // With no phase-1 voltage, the same LN preference is applied to voltages of any
                // phase.
                foreach (VectorValue vector in vectors)
                {
                    if (vector.QuantityInfo.QuantityType == QuantityType.Voltage)
                    {
                        uVector = vector;
                        if (vector.QuantityInfo.PhaseType == PhaseType.LN)
                            break;
                    }
                }
            }

            Dictionary<QuantityType, VectorDiagram.Axis> axesByQuantityType;

            VectorValue iVector = null;
            // The first current found only supplies the unit for the current axis format.
            foreach (VectorValue vector in vectors)
            {
                if (vector.QuantityInfo.QuantityType == QuantityType.Current)
                {
                    iVector = vector;
                    break;
                }
            }

            // When none is found, placeholders are used: 230 at angle 0 for voltage and 1 at angle
            // 0 for current. They only supply units, phase type and a zero reference angle and are
            // never drawn.
            if (uVector == null)
            {
                uVector = new VectorValue(230, 0);
                uVector.QuantityInfo = new QuantityInfo(QuantityType.Voltage, PhaseType.LN, 1);
            }
            if (iVector == null)
            {
                iVector = new VectorValue(1, 0);
                iVector.QuantityInfo = new QuantityInfo(QuantityType.Current, PhaseType.LN, 1);
            }

            // Only voltages of this phase type are drawn and listed in the phase table.
            PhaseType phaseType = uVector.QuantityInfo.PhaseType;

            // The negated reference angle is added to every angle shown: in the tables, a
            // reference voltage at 30 gives an offset of -30, and 30 + (-30) shows it at 0. With
            // the fixed-angle setting off, the offset is 0.
            double referenceAngleByUPhaseLN = -uVector.Angle;
            if (!SettingsHelper<ViewOptions>.Current.Display.VectorDiagramRotateToFixedAngle)
                referenceAngleByUPhaseLN = 0;

            VectorDiagram.Axis axisU = new VectorDiagram.Axis(Localization.GetQuantityType(QuantityType.Voltage));
            // Axis formats are "0.0" followed by the unit of the reference voltage or current.
            axisU.TextFormat = "0.0" + Localization.GetUnit(uVector.UnitInfo);
            VectorDiagram.Axis axisI = new VectorDiagram.Axis(Localization.GetQuantityType(QuantityType.Current));
            axisI.TextFormat = "0.0" + Localization.GetUnit(iVector.UnitInfo);

            VectorDiagram.Axis axisZero = new VectorDiagram.Axis(Localization.GetQuantityType(QuantityType.Iz));
            // The Iz axis reuses the voltage format and the In axis the current format.
            axisZero.TextFormat = axisU.TextFormat;
            VectorDiagram.Axis axisNeg = new VectorDiagram.Axis(Localization.GetQuantityType(QuantityType.In));
            axisNeg.TextFormat = axisI.TextFormat;

            phaseDiagram.Axes.Add(axisU);
            phaseDiagram.Axes.Add(axisI);

            symmetryDiagram.Axes.Add(axisZero);
            symmetryDiagram.Axes.Add(axisNeg);

            // The key is the type without qualifier and sign; vectors whose type has no entry are
            // not drawn.
            axesByQuantityType = new Dictionary<QuantityType, VectorDiagram.Axis>(15);
            axesByQuantityType.Add(QuantityType.Voltage, axisU);
            axesByQuantityType.Add(QuantityType.Current, axisI);
            axesByQuantityType.Add(QuantityType.Iz, axisZero);
            axesByQuantityType.Add(QuantityType.In, axisNeg);

            foreach (VectorValue vector in vectors)
            {
                if (vector.QuantityInfo.QuantityTypeWithoutQualifierAndSign == QuantityType.Voltage && vector.QuantityInfo.PhaseType != phaseType)
                    continue;
                VectorDiagram.Axis axis;
                if(axesByQuantityType.TryGetValue(vector.QuantityInfo.QuantityTypeWithoutQualifierAndSign, out axis))
                {
                    // Each drawn vector is first rotated by the configured reference angle, then
                    // rotated again by the reference offset inside QuantityDisplayVector.
                    QuantityDisplayVector qv = new QuantityDisplayVector(vector.Rotate(SettingsHelper<ViewOptions>.Current.Display.VectorDiagramReferenceAngle), referenceAngleByUPhaseLN);

                    axis.Add(qv);
                }
            }

            SmartQUList<VectorValue> listVector = new SmartQUList<VectorValue>(vectors);
            SmartQUList<ScalarValue> listScalar = new SmartQUList<ScalarValue>(scalars);

            #endregion

            // With no vectors, both diagram tables stay empty and the grids are given the empty
            // tables.
            if (listVector.Count > 0)
            {
                //INSERT VECTOR TABLE
                phaseDiagram.VectorTable.Add(new QuantityRow(listVector.FilterByQuantityPhaseType(QuantityType.Voltage, phaseType).SortByPhase(), referenceAngleByUPhaseLN));
                // The phase table always gets a voltage row and a current row, even if one is
                // empty. Symmetry rows below are added only when non-empty.
                phaseDiagram.VectorTable.Add(new QuantityRow(listVector.FilterByQuantity(QuantityType.Current).SortByPhase(), referenceAngleByUPhaseLN));

                // The Iz and In rows are ordered by SignPriority: Zero first, then Negative, then
                // any other sign.
                QuantityRow vectorRowZero = new QuantityRow(listVector.FilterByQuantity(q => q.QuantityTypeWithoutQualifierAndSign == QuantityType.Iz).SortBy(VectorSymmetryOrder), referenceAngleByUPhaseLN);
                QuantityRow vectorRowNeg = new QuantityRow(listVector.FilterByQuantity(q => q.QuantityTypeWithoutQualifierAndSign == QuantityType.In).SortBy(VectorSymmetryOrder), referenceAngleByUPhaseLN);

                QuantityRow scalarRowZero = new QuantityRow(listScalar.FilterByQuantity(q => q.QuantityTypeWithoutQualifierAndSign == QuantityType.IDirectZero));
                QuantityRow scalarRowPos= new QuantityRow(listScalar.FilterByQuantity(q => q.QuantityTypeWithoutQualifierAndSign == QuantityType.IDirectPositive));

                // A non-empty scalar row starts with an empty cell, so its values begin in the
                // second column.
                if (scalarRowZero.Count > 0)
                    scalarRowZero.Insert(0, VectorDiagram.TableCell.Empty);

                if (scalarRowPos.Count > 0)
                    scalarRowPos.Insert(0, VectorDiagram.TableCell.Empty);


                // Symmetry table order is Iz vectors, In vectors, IDirectZero scalars, then
                // IDirectPositive scalars.
                if (vectorRowZero.Count > 0)
                    symmetryDiagram.VectorTable.Add(vectorRowZero);
                if (vectorRowNeg.Count > 0)
                    symmetryDiagram.VectorTable.Add(vectorRowNeg);
                if (scalarRowZero.Count > 0)
                    symmetryDiagram.VectorTable.Add(scalarRowZero);
                if (scalarRowPos.Count > 0)
                    symmetryDiagram.VectorTable.Add(scalarRowPos);
            }

            _phaseGrid.SetTable(phaseDiagram.VectorTable);
            _symmetryGrid.SetTable(symmetryDiagram.VectorTable);
        }

        /// <summary>
        /// Comparison by sign priority. Zero against Negative gives 0 - 5 = -5, so Zero sorts
        /// first. Equal signs give 0.
        /// </summary>
        private int VectorSymmetryOrder (QuantityInfo a, QuantityInfo b)
        {
            return SignPriority(a) - SignPriority(b);
        }

        /// <summary>
        /// Priorities are Zero 0, Negative 5 and 10 for every other sign.
        /// </summary>
        private int SignPriority(QuantityInfo a)
        {
            switch (a.QuantitySign)
            {
                case QuantitySign.Zero:
                    return 0;
                case QuantitySign.Negative:
                    return 5;
                default:
                    return 10;
            }
        }

        public void PrintToGraphics(Graphics g, RectangleF rectangleF)
        {
            PrintToGraphics(g, rectangleF, true);
        }

        /// <summary>
        /// Splits the target along its longer side. If it is wider than tall, the phase diagram
        /// goes left and the symmetry diagram right: 800x600 gives two 400x600 halves. A square or
        /// tall rectangle gets the phase diagram on top and the symmetry diagram below.
        /// </summary>
        public void PrintToGraphics(Graphics g, RectangleF rectangleF, bool withTable)
        {
            if (rectangleF.Width > rectangleF.Height)
            {
                phaseDiagram.PrintToGraphics(g, new RectangleF(rectangleF.X, rectangleF.Y, rectangleF.Width / 2, rectangleF.Height), withTable);
                symmetryDiagram.PrintToGraphics(g, new RectangleF(rectangleF.X + rectangleF.Width / 2, rectangleF.Y, rectangleF.Width / 2, rectangleF.Height), withTable);

            }
            else
            {
                phaseDiagram.PrintToGraphics(g, new RectangleF(rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height / 2), withTable);
                symmetryDiagram.PrintToGraphics(g, new RectangleF(rectangleF.X, rectangleF.Y + rectangleF.Height / 2, rectangleF.Width, rectangleF.Height / 2), withTable);
            }
        }

        public void PrintToGraphicsNoTable(Graphics g, RectangleF rectangleF)
        {
            PrintToGraphics(g, rectangleF, false);
        }

        /// <summary>
        /// A table row of labelled cells, built either from vectors (magnitude and angle) or from
        /// scalars (value with unit).
        /// </summary>
        public class QuantityRow : VectorDiagram.TableRow
        {

            /// <summary>
            /// IDirectPositive and IDirectZero are labelled with the vector symbol of their full
            /// quantity type. All other quantities use the phase symbol of their QuantityInfo.
            /// </summary>
            private void AddQuantityUnitInfo(ISupportQuantityUnit q, double value)
            {
                QuantityType uit = q.QuantityInfo.QuantityTypeWithoutQualifierAndSign;
                if (uit == QuantityType.IDirectPositive || uit == QuantityType.IDirectZero)
                {
                    this.Add(new VectorDiagram.TableCell(
                        Localization.GetSymbolVector(q.QuantityInfo.QuantityType),
                        Localization.GetValueWithUnit(value, q.UnitInfo)
                    ));
                }
                else
                {
                    this.Add(new VectorDiagram.TableCell(
                        Localization.GetSymbolPhase(q.QuantityInfo),
                        Localization.GetValueWithUnit(value, q.UnitInfo)
                    ));
                }
            }

            /// <summary>
            /// angleAdjustment is added to each displayed angle. The label uses the info with
            /// SetIsSingleHarmonic(false) applied.
            /// </summary>
            public QuantityRow(IEnumerable<VectorValue> vectorValues, double angleAdjustment)
            {

                foreach (VectorValue vectorValue in vectorValues)
                {
                    this.Add(new VectorDiagram.TableCell(
                        Localization.GetSymbolPhase(vectorValue.QuantityInfo.SetIsSingleHarmonic(false)),
						Localization.GetVectorAbsAndAngle(vectorValue.AbsoluteValue, vectorValue.Angle + angleAdjustment, vectorValue.UnitInfo)
                    ));
                }
            }

            public QuantityRow(IEnumerable<ScalarValue> scalarValues)
            {

                foreach (ScalarValue scalarValue in scalarValues)
                {
                    AddQuantityUnitInfo(scalarValue, scalarValue.Value);
                }
            }
        }
        /// <summary>
        /// Adapts a VectorValue to IDisplayVector. The value is stored already rotated by the
        /// adjustment angle, so Real, Imag, Abs and Angle all report the rotated vector.
        /// </summary>
        public class QuantityDisplayVector : IDisplayVector
        {
			private readonly VectorValue _vectorValue;
            private readonly bool _displayBold;

			public QuantityDisplayVector(VectorValue vectorValue, double adjustmentAngle)
			{
				this._vectorValue = vectorValue.Rotate(adjustmentAngle);
                QuantityType qt = this._vectorValue.QuantityInfo.QuantityTypeWithoutQualifierAndSign;
                // Voltage and Iz vectors are drawn bold with line width 4; all others are drawn
                // regular with width 1.
                _displayBold = qt == QuantityType.Voltage || qt == QuantityType.Iz;
			}

			#region IDisplayVector members

			public Color Color
			{
				get
				{
                    // The colour is looked up in the current settings' scheme on every read rather
                    // than cached.
                    return SettingsHelper<ViewOptions>.Current.Display.TextColorScheme.GetColor(_vectorValue.QuantityInfo);
				}
			}

			public FontFamily FontFamily
			{
				get
				{
					// Font family and size both come from the system message-box font.
					return SystemFonts.MessageBoxFont.FontFamily;
				}
			}

			public FontStyle FontStyle
			{
				get
				{
                    if (!_displayBold)
						return FontStyle.Regular;
					else
						return FontStyle.Bold;
				}
			}

			public float FontEmSize
			{
				get
				{
					return SystemFonts.MessageBoxFont.Size;
				}
			}

            public float LineWidth
            {
                get {
                    if (!_displayBold)
                        return 1;
                    else
                        return 4;
                }
            }

			public string Text
			{
				get
				{
					// The label matches the table's label for the same quantity, since both apply
					// SetIsSingleHarmonic(false) before GetSymbolPhase.
					return Localization.GetSymbolPhase(_vectorValue.QuantityInfo.SetIsSingleHarmonic(false));
				}
			}

			public double Real
			{
				get
				{
					return _vectorValue.Real;
				}
			}

			public double Imag
			{
				get
				{
					return _vectorValue.Imag;
				}
			}

			public double Abs
			{
				get
				{
					return _vectorValue.AbsoluteValue;
				}
			}

			public double Angle
			{
				get
				{
					return _vectorValue.Angle;
				}
			}
			#endregion
		}
    }
}
