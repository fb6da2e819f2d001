/*
 * Picks a numeric format string and a matching count of decimal places from a value range: a wide
 * span gets few decimals and a narrow one gets more. Both are set once in the constructor and only
 * read afterwards, through Format and Decimals.
 */
using System;

namespace Elsalix.PowerView.Presentation
{
    public class RangeBasedFloatingPoint : FloatingPointFormatter
    {
        private readonly string _format;
        private readonly int _decimals;

        public override string Format
        {
            get { return _format; }
        }

        public int Decimals
        {
            get { return _decimals; }
        }

        public RangeBasedFloatingPoint(double min, double max)
        {
            // The range is unusable when it is empty or reversed, when either end is NaN, or when
            // max or min sits at the double type's extreme value.
            bool isMinMaxValid = !((max <= min) ||
                                   (max == Double.MaxValue) || (min == Double.MinValue) ||
                                   Double.IsNaN(max) || Double.IsNaN(min));

            if (!isMinMaxValid)
            {
                // Without a usable range, only min decides the precision. NaN and any negative min
                // fall through to the four-decimal branch, because every comparison here is false
                // for NaN.
                if (min >= 100)
                {
                    _format = "0.0";
                    _decimals = 1;
                }
                else if (min >= 10)
                {
                    _format = "0.00";
                    _decimals = 2;
                }
                else if (min >= 1)
                {
                    _format = "0.000";
                    _decimals = 3;
                }
                else if (min == 0)
                {
                    _format = "0.0";
                    _decimals = 1;
                }
                else
                {
                    _format = "0.0000";
                    _decimals = 4;
                }
                return;
            }

            // Order of magnitude of the span. For min 0 and max 250 the span is 250, Log10 gives
            // about 2.4 and Floor gives 2, so two decimals are used. A span of 0.05 gives -2 and
            // three decimals.
            double bitLength = Math.Floor(Math.Log10(max - min));

            // A value above 4 means a span of at least 100000. An infinite span also lands here,
            // because Log10 of infinity is infinity.
            if (bitLength > 4)
            {
                _format = "0.0";
                _decimals = 1;
            }
            else if (bitLength >= 1)
            {
                _format = "0.00";
                _decimals = 2;
            }
            else if (bitLength >= -3)
            {
                _format = "0.000";
                _decimals = 3;
            }
            else if (bitLength >= -4)
            {
                _format = "0.0000";
                _decimals = 4;
            }
            else if (bitLength >= -6)
            {
                _format = "0.000000";
                _decimals = 6;
            }
            else if (bitLength >= -8)
            {
                _format = "0.0000000";
                _decimals = 7;
            }
            else
            {
                _format = "e4";
                _decimals = 8;
            }
        }
    }
}
