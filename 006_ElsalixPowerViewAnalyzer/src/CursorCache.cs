/*
 * Keeps one process-wide dictionary of cursors keyed by string id, shared by every caller through
 * static methods. The private constructor leaves no way to create instances.
 */
#region Imports

using System;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Presentation;
using System.Windows.Forms;
using System.Collections.Generic;

#endregion

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// <see cref="Cursor"/> cache.
    /// </summary>
    public sealed class CursorCache
    {
        #region Variables and constructors

        private static Dictionary<string, Cursor> _dict = new Dictionary<string, Cursor>();

        private CursorCache()
        {
        }
        #endregion

        #region Public methods

        #region Get
        public static Cursor Get(string id, Func<string, Cursor> iconProvider)
        {
            return _dict.GetOrCreate(id, iconProvider);
        }

        /// <summary>
        /// Returns null, instead of throwing, when no cursor is stored under the id.
        /// </summary>
        public static Cursor Get(string id)
        {
            Cursor cursor;

            if (!_dict.TryGetValue(id, out cursor))
            {
                return null;
            }

            return cursor;
        }
        #endregion

        #region Add

        /// <summary>
        /// Dictionary.Add throws ArgumentException when the id is already present and
        /// ArgumentNullException for a null id.
        /// </summary>
        public static void Add(string id, Cursor cursor)
        {
            _dict.Add(id, cursor);
        }

        #endregion

        #endregion
    }
}
