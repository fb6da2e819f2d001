/*
 * Projects each source item through ListProjection and keeps the result as an array, which
 * DataToDisplay returns. The array is taken once, in the constructor.
 */
using System;
using System.Collections.Generic;

using Elsalix.PowerView.Common;
using System.Collections;

namespace Elsalix.PowerView.Analyzer
{
	class ProjectionAxis<Tsource, Tdest> : IDataToDisplay
	{
		List<Tdest> _list;
		Tdest[] _array;

		public ProjectionAxis(IEnumerable<Tsource> sourceList, Func<Tsource, Tdest> projection)
		{
			_list = new Elsalix.PowerView.Common.ListProjection<Tsource, Tdest>(sourceList, projection);
			_array = _list.ToArray();
		}

		#region IDataToDisplay Members

		public IList DataToDisplay
		{
			get { return _array; }
		}

		#endregion
	}
}
