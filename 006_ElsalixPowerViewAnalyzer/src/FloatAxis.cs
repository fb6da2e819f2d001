/*
 * Holds an axis's float samples as doubles for display. Each value passes through
 * ProcessingOptions.GetSafeDisplayValue once, in the constructor, and the List overload first
 * copies the list into an array.
 */
using System.Collections;
using System.Collections.Generic;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer
{
	class FloatAxis : IDataToDisplay
	{
		double[] _data;

		public FloatAxis(float[] data, ProcessingOptions options)
		{
			_data = new double[data.Length];
			for (int i = 0; i < _data.Length; i++)
				_data[i] = options.GetSafeDisplayValue(data[i]);
		}

		public FloatAxis(List<float> data, ProcessingOptions options)
			: this(data.ToArray(), options)
		{
		}

		public IList DataToDisplay
		{
			get
			{
				return _data;
			}
		}
    }
}
