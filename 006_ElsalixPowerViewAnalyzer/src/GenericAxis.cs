/*
 * Exposes a list as display data through an array copied at construction, so later changes to the
 * list do not reach the axis.
 */
using System.Collections.Generic;

using System.Collections;
using Elsalix.PowerView.Presentation;


namespace Elsalix.PowerView.Analyzer
{
    public class GenericAxis<T> : IDataToDisplay
    {
		T[] _data;
        public GenericAxis( List<T> list )
        {
			_data = list.ToArray();
        }

        #region IDataToDisplay Members

        public IList DataToDisplay
        {
			get { return _data; }
        }

        #endregion
	}
}
