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
                if (pair.From == sender && pair.From.Value > Shown(pair.To))
                {
                    pair.To.Value = Math.Min(pair.From.Value, pair.To.Maximum);
                }
            }
        }

        private void To_ValueChanged(object sender, EventArgs e)
        {
            foreach (Range<NumericUpDown> pair in _pairs)
            {
                if (pair.To == sender && pair.To.Value < Shown(pair.From))
                {
                    pair.From.Value = Math.Max(pair.To.Value, pair.From.Minimum);
                }
            }
        }

        /// <summary>
        /// The other field of the pair first reads its bound value, whose change may still wait on
        /// the UI thread: a Read's new From and To are then not taken for an edit that moves the
        /// other end (which would write the old value over the one the Read brought).
        /// </summary>
        private static decimal Shown(NumericUpDown field)
        {
            Binding binding = field.DataBindings["Value"];
            if (binding != null)
            {
                binding.ReadValue();
            }
            return field.Value;
        }
    }
}
