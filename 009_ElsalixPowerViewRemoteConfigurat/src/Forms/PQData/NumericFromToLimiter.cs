using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.RemoteConfiguration.Forms.PQData
{
    /// <summary>
    /// Keeps each pair of number fields in order: raising From above To moves To up with it, and
    /// lowering To below From moves From down with it.
    /// </summary>
    public class NumericFromToLimiter
    {
        private readonly List<Range<NumericUpDown>> _pairs = new List<Range<NumericUpDown>>();

        public void Attach(IEnumerable<Range<NumericUpDown>> pairs)
        {
            foreach (Range<NumericUpDown> pair in pairs)
            {
                pair.From.ValueChanged += From_ValueChanged;
                pair.To.ValueChanged += To_ValueChanged;
                _pairs.Add(pair);
            }
        }

        public void Detach()
        {
            foreach (Range<NumericUpDown> pair in _pairs)
            {
                pair.From.ValueChanged -= From_ValueChanged;
                pair.To.ValueChanged -= To_ValueChanged;
            }

            _pairs.Clear();
        }

        private void From_ValueChanged(object sender, EventArgs e)
        {
            foreach (Range<NumericUpDown> pair in _pairs)
            {
                if (pair.From == sender && pair.From.Value > pair.To.Value)
                {
                    pair.To.Value = Math.Min(pair.From.Value, pair.To.Maximum);
                }
            }
        }

        private void To_ValueChanged(object sender, EventArgs e)
        {
            foreach (Range<NumericUpDown> pair in _pairs)
            {
                if (pair.To == sender && pair.To.Value < pair.From.Value)
                {
                    pair.From.Value = Math.Max(pair.To.Value, pair.From.Minimum);
                }
            }
        }
    }
}
