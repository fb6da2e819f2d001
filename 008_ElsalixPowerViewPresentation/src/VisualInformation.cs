/*
 * Holds the name/value information shown about a record. Items are grouped, and a group may carry
 * an icon. InfoGroup and InfoItem set their texts in the constructor, and items are appended to a
 * group through Add. The Simple* types are property bags whose strings are settable and start as
 * empty strings rather than null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Presentation
{
    public class InfoGroup : IInfoGroup
    {
        private readonly string _name;
        private readonly Bitmap _icon;
        private readonly List<InfoItem> _infoItems;

        public string Name
        {
            get { return _name; }
        }

        public Bitmap Icon
        {
            get { return _icon; }
        }

        /// <summary>
        /// Yields lazily from the live list, so callers see IInfoItem values but never the List
        /// itself. Calling Add while a caller is still iterating makes the List throw
        /// InvalidOperationException on the next step.
        /// </summary>
        public IEnumerable<IInfoItem> InfoItems
        {
            get
            {
                foreach (InfoItem item in _infoItems) yield return item;
            }
        }

        /// <summary>
        /// Builds a group without an icon, so Icon returns null.
        /// </summary>
        public InfoGroup(string name) : this(name, null)
        {
        }

        public InfoGroup(string name, Bitmap icon)
        {
            _name = name;
            _icon = icon;

            _infoItems = new List<InfoItem>();
        }

        /// <summary>
        /// Keeps items in insertion order and does not check for duplicates or null.
        /// </summary>
        public void Add(InfoItem infoItem)
        {
            _infoItems.Add(infoItem);
        }
    }

    public class InfoItem : IInfoItem
    {
        private readonly string _name;
        private readonly string _value;
        /// <summary>
        /// Unlike Name and Value, this flag can still be changed after construction.
        /// </summary>
        public bool IsClampDescription { get; set; }

        public string Name
        {
            get { return _name; }
        }

        public string Value
        {
            get { return _value; }
        }

        public InfoItem(String name, String value, bool isClampDesc = false)
        {
            _name = name;
            _value = value;
            IsClampDescription = isClampDesc;
        }
    }

    public class SimpleRecordInfo : IRecordInfo
    {
        /// <summary>
        /// An object that is never assigned returns "" for these properties instead of null.
        /// </summary>
        private string _name = "";
        private string _details = "";
        private string _customDesc = "";
        private readonly List<IInfoGroup> _groups = new List<IInfoGroup>();

        public string Name { get { return _name; } set { _name = value; } }
        public string Details { get { return _details; } set { _details = value; } }
        public string CustomDescription { get { return _customDesc; } set { _customDesc = value; } }
        /// <summary>
        /// Hands out the backing list itself, typed as IEnumerable, not a copy.
        /// </summary>
        public IEnumerable<IInfoGroup> InfoGroups { get { return _groups; } }
    }

    public class SimpleInfoGroup : IInfoGroup
    {
        private string _name = "";
        private Bitmap _icon;
        private readonly List<IInfoItem> _items = new List<IInfoItem>();
        public string Name { get { return _name; } set { _name = value; } }
        public Bitmap Icon { get { return _icon; } set { _icon = value; } }
        /// <summary>
        /// Like SimpleRecordInfo.InfoGroups, this hands out the backing list itself rather than a
        /// copy.
        /// </summary>
        public IEnumerable<IInfoItem> InfoItems { get { return _items; } }
    }

    public class SimpleInfoItem : IInfoItem
    {
        private string _name = "";
        private string _value = "";
        public string Name { get { return _name; } set { _name = value; } }
        public string Value { get { return _value; } set { _value = value; } }
    }
}
