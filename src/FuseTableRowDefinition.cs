using System;
using System.Windows.Data;
using System.Windows.Markup;

namespace NationalInstruments.FuseControls
{
    /// <summary>
    /// Represents a row of controls within a FuseTable control.
    /// Use an object of this class to describe the controls
    /// of a row and how should those be laid out.
    /// </summary>
    [ContentProperty("CellDefinitions")]
    public class FuseTableRowDefinition : FuseTableDefinitionBase
    {
        private bool _canCollapse;
        private bool _topLevelIsGroupHeader;
        private double _childIndent;
        private BindingBase _itemsSource;
        private FuseTableRowDefinition _childRowDefinition;

        /// <summary>
        /// Initializes a new instance of the FuseTableRowDefinition class.
        /// </summary>
        public FuseTableRowDefinition()
            : this(action => new FuseTableCellDefinitionCollection(action))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FuseTableRowDefinition"/> class, creating its cell definitions with <paramref name="createCellDefinitionCollection"/>.
        /// </summary>
        protected FuseTableRowDefinition(Func<Action, FuseTableCellDefinitionCollection> createCellDefinitionCollection)
        {
            // The cell collection is given this definition's VerifyNotSealed as its action, so its
            // sealed check follows this definition.
            CellDefinitions = createCellDefinitionCollection(VerifyNotSealed);
            // By default a row's children use this same definition, so nesting repeats to any
            // depth until another ChildRowDefinition is set.
            ChildRowDefinition = this;
        }

        /// <summary>
        /// Gets the column definitions contained in this row.
        /// </summary>
        public FuseTableCellDefinitionCollection CellDefinitions { get; }

        /// <summary>
        /// Indicates whether this row can be collapsed and expanded.
        /// </summary>
        public bool CanCollapse
        {
            get => _canCollapse;
            set
            {
                VerifyNotSealed();
                _canCollapse = value;
            }
        }

        /// <summary>
        /// Indicates whether the first level of this row is a grouping row.
        /// </summary>
        public bool TopLevelIsGroupHeader
        {
            get => _topLevelIsGroupHeader;
            set
            {
                VerifyNotSealed();
                _topLevelIsGroupHeader = value;
            }
        }

        /// <summary>
        /// Indicates the indentation of the row's children, relative to this row.
        /// </summary>
        public double ChildIndent
        {
            get => _childIndent;
            set
            {
                VerifyNotSealed();
                _childIndent = value;
            }
        }

        /// <summary>
        /// Used to bind the row to a collection of data.
        /// </summary>
        public BindingBase ItemsSource
        {
            get => _itemsSource;
            set
            {
                VerifyNotSealed();
                _itemsSource = value;
            }
        }

        /// <summary>
        /// Gets or sets the child row definition.
        /// </summary>
        public FuseTableRowDefinition ChildRowDefinition
        {
            get => _childRowDefinition;
            set
            {
                VerifyNotSealed();
                _childRowDefinition = value;
            }
        }

        /// <summary>
        /// Seals this definition, its cells and its child definition. The early IsSealed return,
        /// together with calling base.Seal before the children, stops the default self-referencing
        /// ChildRowDefinition, or any cycle of definitions, from recursing without end. This relies
        /// on base.Seal setting IsSealed.
        /// </summary>
        internal override void Seal()
        {
            if (IsSealed)
            {
                return;
            }

            base.Seal();

            foreach (var cellDef in CellDefinitions)
            {
                cellDef.Seal();
            }

            // A null ChildRowDefinition marks rows without children and has nothing to seal.
            ChildRowDefinition?.Seal();
        }
    }
}
