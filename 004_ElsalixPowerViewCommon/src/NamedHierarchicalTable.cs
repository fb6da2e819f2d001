using System;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Provides itself with a name, for use as a chapter in the summary file.
    /// </summary>
    public class NamedHierarchicalTable : HierarchicalTableDecorator
    {
        private readonly Func<string> _getName;

        /// <summary>
        /// Set only by the string constructor; with the delegate constructor it stays null and is
        /// never read.
        /// </summary>
        private string _name;

        private string GetName()
        {
            return _name;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NamedHierarchicalTable"/> class.
        /// </summary>
        /// <param name="originalTable">The original table.</param>
        /// <param name="name">The name.</param>
        public NamedHierarchicalTable(IHierarchicalTable originalTable, string name)
            : base(originalTable)
        {
            _name = name;
            // Binding the fixed name to a delegate lets Name use one code path for both
            // constructors.
            _getName = GetName;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NamedHierarchicalTable"/> class.
        /// </summary>
        /// <param name="originalTable">The original table.</param>
        /// <param name="nameDelegate">A <see cref="Func{TResult}"/> that gets the name.</param>
        public NamedHierarchicalTable(IHierarchicalTable originalTable, Func<string> nameDelegate)
            : base(originalTable)
        {
            // The delegate is called on every Name read, so the name can change after
            // construction.
            _getName = nameDelegate;
        }

        /// <summary>
        /// Gets the name of this table.
        /// </summary>
        /// <value>
        /// The name of this table.
        /// </value>
        public string Name
        {
            get
            {
                return _getName();
            }
        }
    }
}
