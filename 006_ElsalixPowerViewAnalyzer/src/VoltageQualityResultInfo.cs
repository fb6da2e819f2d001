/*
 * Draws a two-line status header for a voltage quality check. The first line is a summary label
 * followed by a bold passed or failed word in green or red. The second line gives how many
 * quantities are outside limits, and both lines show calculating messages while no result is set.
 * SetStatus stores the result, updates a tooltip and repaints; OnPaint rebuilds all text from the
 * stored result and resizes the control to fit it. The count text comes from a replaceable
 * delegate that falls back to the localized default.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Presentation;

using LocalizationPV = Elsalix.PowerView.Presentation.Localization;

namespace Elsalix.PowerView.Analyzer
{
    public class VoltageQualityResultInfo : Control
    {
        #region Embedded types
        /// <summary>
        /// Immutable outcome of a check: whether it passed and how many quantities fell outside
        /// range.
        /// </summary>
        public class ResultInfo
        {
            #region Member objects
            private readonly bool _passed;
            private readonly int _numberOfQuantitiesOutsideRange;
            #endregion

            #region Properties
            public bool Passed
            {
                get { return _passed; }
            }
            public int NumberOfQuanititiesOutsideRange
            {
                get { return _numberOfQuantitiesOutsideRange; }
            }
            #endregion

            #region Constructors
            public ResultInfo(bool passed, int numberOfQuantitiesOutsideRange)
            {
                _passed = passed;
                _numberOfQuantitiesOutsideRange = numberOfQuantitiesOutsideRange;
            }
            #endregion
        }
        #endregion

        #region MemberObjects
        private ResultInfo _resultInfo;
        private ToolTip _tip;

        /// <summary>
        /// Produces the second-line text from the count; never null, because SetCustomInfoText
        /// falls back to the default.
        /// </summary>
        private Func<int, string> _getTextNumberOfQuantitiesOutsideLimits = DefaultGetTextNumberOfQuantitiesOutsideLimits;
        #endregion

        #region Constructors
        public VoltageQualityResultInfo()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }
        #endregion

        #region Member methods
        public void SetCustomInfoText(Func<int, string> getTextNumberOfQuantitiesOutsideLimits)
        {
            if (getTextNumberOfQuantitiesOutsideLimits == null)
            {
                _getTextNumberOfQuantitiesOutsideLimits = DefaultGetTextNumberOfQuantitiesOutsideLimits;
            }
            else
            {
                _getTextNumberOfQuantitiesOutsideLimits = getTextNumberOfQuantitiesOutsideLimits;
            }
        }
        private static string DefaultGetTextNumberOfQuantitiesOutsideLimits(int quantities)
        {
            return LocalizationPV.GetTextNumberOfQuantitiesOutsideLimits(quantities);
        }
        #endregion

        #region Member methods
        public void SetStatus(ResultInfo resultInfo, Func<int, string> textNumberOfQuantities)
        {
            // The delegate is set first so the status update and repaint already use it; passing
            // null restores the default text.
            SetCustomInfoText(textNumberOfQuantities);
            SetStatus(resultInfo);
        }
        public void SetStatus(ResultInfo resultInfo)
        {
            _resultInfo = resultInfo;

            string statusText;
            string descText;

            // The tooltip gets the passed or failed title and the count text only when a result
            // exists.
            if (resultInfo != null)
            {
                statusText = LocalizationPV.GetEn50160PassedOrFailed(_resultInfo.Passed);
                descText = _getTextNumberOfQuantitiesOutsideLimits(_resultInfo.NumberOfQuanititiesOutsideRange);

                // One ToolTip is created on the first call that has a result and reused afterwards.
                if (_tip == null)
                {
                    _tip = new ToolTip();
                }
                ToolTip tip = _tip;
                tip.ToolTipTitle = statusText;
                tip.SetToolTip(this, descText);
            }
            else
            {
                statusText = LocalizationPV.GetString("En50160ViewCalculating");
                descText = LocalizationPV.GetString("En50160ViewCalculatingDetails");
            }
            // Repaints at once; OnPaint derives the displayed text from _resultInfo, not from the
            // local strings here.
            Refresh();
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // The tooltip is created lazily, so it may be null, and it is released only when
            // disposing.
            if (disposing && _tip != null)
            {
                _tip.Dispose();
                _tip = null;
            }
            base.Dispose(disposing);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Copies the parent's background so the control blends into it; the check avoids
            // setting it on every paint.
            if (Parent != null
                && BackColor != Parent.BackColor)
            {
                BackColor = Parent.BackColor;
            }

            int kerning = 0;
            float fontsize = 16;
            int textHeight = 0;
            // Fonts other than Tahoma get 18 pixel text with kerning -1; Tahoma keeps 16 pixels
            // and kerning 0.
            if (SystemFonts.MessageBoxFont.Name != "Tahoma")
            {
                kerning = -1;
                fontsize = 18;
            }

            using (Font statusFont = new Font(SystemFonts.MessageBoxFont.FontFamily, fontsize, FontStyle.Regular, GraphicsUnit.Pixel))
            {
                using (Font statusResultfont = new Font(SystemFonts.MessageBoxFont.FontFamily, fontsize, FontStyle.Bold, GraphicsUnit.Pixel))
                {
                    string statusText = null;
                    string statusResultText = null;
                    string descText = null;
                    Color accentColor = SystemColors.ControlDarkDark;
                    if (_resultInfo != null)
                    {
                        statusText = LocalizationPV.GetString("En50160Summary") + ":";
                        statusResultText = _resultInfo.Passed ? LocalizationPV.GetString("En50160Passed") : LocalizationPV.GetString("En50160Failed");
                        descText = _getTextNumberOfQuantitiesOutsideLimits(_resultInfo.NumberOfQuanititiesOutsideRange);
                        accentColor = _resultInfo.Passed ? Color.DarkGreen : Color.DarkRed;
                    }
                    else
                    {
                        statusText = LocalizationPV.GetString("En50160ViewCalculating");
                        descText = LocalizationPV.GetString("En50160ViewCalculatingDetails");
                    }
                    TextFormatFlags flags = TextFormatFlags.NoPadding;

                    Size textSize = TextRendererExtended.MeasureStringWithKerning(statusText, statusFont, flags, kerning);

                    // Starts at (4, 1), is as wide as the control and is twice the status line
                    // height tall.
                    Rectangle rect = new Rectangle(4, 1, ClientRectangle.Width, textSize.Height * 2);

                    TextRendererExtended.DrawStringWithKerning(e.Graphics, statusText, statusFont, rect, SystemColors.ControlDarkDark, flags, kerning);
                    // Moves right by the summary width plus 2 pixels so the bold result follows on
                    // the same line.
                    rect.Offset(textSize.Width + 2, 0);
                    if (statusResultText != null)
                    {
                        TextRendererExtended.DrawStringWithKerning(e.Graphics, statusResultText, statusResultfont, rect, accentColor, flags, kerning);
                    }

                    // The second line starts one pixel further in and overlaps the first line's
                    // height by one pixel.
                    rect.X = 5;
                    rect.Y += textSize.Height - 1;

                    using (Font font = new Font(SystemFonts.MessageBoxFont.FontFamily, 13, FontStyle.Regular, GraphicsUnit.Pixel))
                    {
                        Size size = TextRendererExtended.MeasureStringWithKerning(descText, font, flags, kerning);
                        // The description uses a fixed 13 pixel font whatever the system font.
                        TextRendererExtended.DrawStringWithKerning(e.Graphics, descText, font, rect, SystemColors.ControlDarkDark, flags, 0);

                        // Bottom of the second line plus a 4 pixel margin; for a 22 pixel status
                        // line and a 16 pixel description, Y becomes 22 and the height 42.
                        textHeight = rect.Y + size.Height + 4;
                    }
                }
            }

            // Resizes only on change, so the control fits its text without setting Height on every
            // paint.
            if (Height != textHeight)
            {
                Height = textHeight;
            }
        }
    }
}
