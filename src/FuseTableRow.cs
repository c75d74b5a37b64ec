using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using NationalInstruments.Core;

namespace NationalInstruments.FuseControls
{
    /// <summary>
    /// ItemsControl that represents a row inside a FuseTable control.
    /// At this level, an item is a collection of controls, but not
    /// the controls themselves. The rendering of the controls in the
    /// collection is performed by the FuseTableRowPresenter control.
    /// </summary>
    public class FuseTableRow : HeaderedItemsControl
    {
        private static readonly DependencyPropertyKey OwnerTablePropertyKey =
            DependencyProperty.RegisterReadOnly("OwnerTable", typeof(FuseTable), typeof(FuseTableRow), new PropertyMetadata());

        /// <summary>
        /// Indicates whether this row can be collapsed and expanded.
        /// </summary>
        public static readonly DependencyProperty CanCollapseProperty =
            DependencyProperty.Register("CanCollapse", typeof(bool), typeof(FuseTableRow), new PropertyMetadata(false));

        /// <summary>
        /// Indicates whether this row is expanded or collapsed.
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty =
            DependencyProperty.Register("IsExpanded", typeof(bool), typeof(FuseTableRow), new PropertyMetadata(true));

        /// <summary>
        /// Indicates whether this is a grouping row; it should appear as the family header of a group.
        /// </summary>
        public static readonly DependencyProperty IsGroupHeaderRowProperty =
            DependencyProperty.Register("IsGroupHeaderRow", typeof(bool), typeof(FuseTableRow), new PropertyMetadata(false));

        /// <summary>
        /// Identifies the FuseTableRow.RowHeight dependency property.
        /// </summary>
        public static readonly DependencyProperty RowHeightProperty =
            DependencyProperty.Register("RowHeight", typeof(double), typeof(FuseTableRow));

        /// <summary>
        /// Identifies the FuseTableRow.CellContainerStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty CellContainerStyleProperty =
            DependencyProperty.Register("CellContainerStyle", typeof(Style), typeof(FuseTableRow));

        /// <summary>
        /// Identifies the FuseTableRow.ClickCommand dependency property.
        /// </summary>
        public static readonly DependencyProperty ClickCommandProperty =
            DependencyProperty.Register("ClickCommand", typeof(ICommand), typeof(FuseTableRow), new PropertyMetadata(OnClickCommandChanged));

        /// <summary>
        /// Identifies the FuseTableRow.OwnerTable dependency property.
        /// </summary>
        public static readonly DependencyProperty OwnerTableProperty = OwnerTablePropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey CellDataPropertyKey =
            DependencyProperty.RegisterReadOnly("CellData", typeof(IEnumerable<FuseTableCellDataItem>), typeof(FuseTableRow), new PropertyMetadata());

        internal static readonly DependencyProperty CellDataProperty = CellDataPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey ParentAlternationIndexPropertyKey =
            DependencyProperty.RegisterReadOnly("ParentAlternationIndex", typeof(int), typeof(FuseTableRow), new PropertyMetadata(-1));

        /// <summary>
        /// Identifies the ParentAlternationIndex dependency property.
        /// </summary>
        public static readonly DependencyProperty ParentAlternationIndexProperty =
            ParentAlternationIndexPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey ExpanderArrowIndentPropertyKey =
            DependencyProperty.RegisterReadOnly("ExpanderArrowIndent", typeof(double), typeof(FuseTableRow), new PropertyMetadata(0.0));

        /// <summary>
        /// Identifies the ExpanderArrowIndent dependency property.
        /// </summary>
        public static readonly DependencyProperty ExpanderArrowIndentProperty =
            ExpanderArrowIndentPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey LevelPropertyKey =
            DependencyProperty.RegisterReadOnly("Level", typeof(int), typeof(FuseTableRow), new PropertyMetadata(0));

        /// <summary>
        /// Identifies the Level dependency property.
        /// </summary>
        public static readonly DependencyProperty LevelProperty =
            LevelPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey CanClickRowPropertyKey =
            DependencyProperty.RegisterReadOnly("CanClickRow", typeof(bool), typeof(FuseTableRow), new PropertyMetadata(false));

        /// <summary>Gets a value that indicates whether the row can be clicked based on the command provided.</summary>
        public static readonly DependencyProperty CanClickRowProperty = CanClickRowPropertyKey.DependencyProperty;

        /// <summary>
        /// Room left for the expander arrow. It is added to the first cell's indent only in rows
        /// that can collapse.
        /// </summary>
        private const double ExpanderArrowSpacing = 16.0;
        /// <summary>
        /// The indent of each column's cell in this row, passed to child rows as the base for their
        /// own indents.
        /// </summary>
        private IReadOnlyList<double> _cellIndentsByColumn;
        /// <summary>
        /// The definition this row was built from. Its ChildRowDefinition and ChildIndent shape the
        /// rows generated for its items.
        /// </summary>
        private FuseTableRowDefinition _rowDefinition;

        static FuseTableRow()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FuseTableRow), new FrameworkPropertyMetadata(typeof(FuseTableRow)));
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the row can be collapsed and expanded.
        /// </summary>
        public bool CanCollapse
        {
            get => (bool)GetValue(CanCollapseProperty);
            set => SetValue(CanCollapseProperty, value);
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the row is collapsed and expanded.
        /// </summary>
        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the row is a grouping row; it should appear as the family header of a group.
        /// </summary>
        public bool IsGroupHeaderRow
        {
            get => (bool)GetValue(IsGroupHeaderRowProperty);
            set => SetValue(IsGroupHeaderRowProperty, value);
        }

        /// <summary>
        /// Gets or sets the height of a row.
        /// </summary>
        public double RowHeight
        {
            // Why double, but cast to int?  Because the Visual Inspector editor doesn't manually set NaN like Blend does,
            // so using Double makes Blend explode.
            get => (int)(double)GetValue(RowHeightProperty);
            set => SetValue(RowHeightProperty, value);
        }

        /// <summary>
        /// The Style for each cell inside the container.
        /// </summary>
        public Style CellContainerStyle
        {
            get => (Style)GetValue(CellContainerStyleProperty);
            set => SetValue(CellContainerStyleProperty, value);
        }

        /// <summary>
        /// Gets or sets a user defined command that is executed when the row is clicked.
        /// </summary>
        public ICommand ClickCommand
        {
            get => (ICommand)GetValue(ClickCommandProperty);
            set => SetValue(ClickCommandProperty, value);
        }

        /// <inheritdoc cref="CanClickRowProperty"/>
        public bool CanClickRow
        {
            get => (bool)GetValue(CanClickRowProperty);
            private set => SetValue(CanClickRowPropertyKey, value);
        }

        /// <summary>
        /// Gets the parent FuseTable control for this FuseTableRow.
        /// </summary>
        public FuseTable OwnerTable
        {
            get => (FuseTable)GetValue(OwnerTableProperty);
            private set => SetValue(OwnerTablePropertyKey, value);
        }

        internal IEnumerable<FuseTableCellDataItem> CellData
        {
            get => (IEnumerable<FuseTableCellDataItem>)GetValue(CellDataProperty);
            private set => SetValue(CellDataPropertyKey, value);
        }

        /// <summary>
        /// Gets the amount of indent before the expander arrow of a row.
        /// </summary>
        public double ExpanderArrowIndent
        {
            get => (double)GetValue(ExpanderArrowIndentProperty);
            private set => SetValue(ExpanderArrowIndentPropertyKey, value);
        }

        /// <summary>
        /// Gets the nesting level of the row.
        /// </summary>
        public int Level
        {
            get => (int)GetValue(LevelProperty);
            private set => SetValue(LevelPropertyKey, value);
        }

        /// <summary>
        /// Gets the alternation index passed down from the parent row.
        /// </summary>
        public int ParentAlternationIndex
        {
            get => (int)GetValue(ParentAlternationIndexProperty);
            private set => SetValue(ParentAlternationIndexPropertyKey, value);
        }

        /// <inheritdoc/>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new FuseTableRow();
        }

        /// <inheritdoc/>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);

            if (element == item)
            {
                // The container is its own item; templates are not in use.
                return;
            }

            var row = element as FuseTableRow;
            // A row that received an alternation index from its parent passes it on. Otherwise a
            // group header row passes -1 and any other row passes its own index. As a result, all
            // descendants share the index of that first ancestor.
            var parentAlternationIndex = ParentAlternationIndex >= 0 ? ParentAlternationIndex : IsGroupHeaderRow ? -1 : ItemsControl.GetAlternationIndex(this);
            // InitializeAsChildRow must already have run on this row, because _rowDefinition and
            // _cellIndentsByColumn are only set there.
            row?.InitializeAsChildRow(Level + 1, OwnerTable, _rowDefinition.ChildRowDefinition, _rowDefinition.ChildIndent, _cellIndentsByColumn, parentAlternationIndex);
        }

        /// <summary>
        /// Copies state from the row definition. OwnerTable and CanCollapse must be set before
        /// SetCellData, which reads the column count and adds the arrow spacing when the row can
        /// collapse.
        /// </summary>
        internal void InitializeAsChildRow(int level, FuseTable owner, FuseTableRowDefinition definition, double rowIndent, IReadOnlyList<double> parentCellIndents, int parentAlternationIndex)
        {
            Level = level;
            OwnerTable = owner;
            CanCollapse = definition.CanCollapse;
            // Only a level 0 row can be a group header.
            IsGroupHeaderRow = level == 0 && definition.TopLevelIsGroupHeader;
            ParentAlternationIndex = parentAlternationIndex;
            Padding = owner.Padding;

            // Only a definition with an ItemsSource binding gives the row bound children.
            if (definition.ItemsSource != null)
            {
                SetBinding(ItemsSourceProperty, definition.ItemsSource);
            }

            SetCellData(definition.CellDefinitions, rowIndent, parentCellIndents);
            _rowDefinition = definition;
        }

        /// <summary>
        /// Builds one data item per cell definition, placed at its start column. A cell's indent is
        /// the parent's indent at that column plus the cell's own Indent. The first cell also adds
        /// the row indent and, if the row can collapse, the arrow spacing. Example: parent indent
        /// 10, cell Indent 2 and row indent 20 give an ExpanderArrowIndent of 32, and a first cell
        /// indent of 48 when collapsible. parentCellIndents needs an entry for every column.
        /// </summary>
        private void SetCellData(FuseTableCellDefinitionCollection columnDefinitions, double rowIndent, IReadOnlyList<double> parentCellIndents)
        {
            var numColumns = OwnerTable.ColumnDefinitions.Count;
            var cellData = new List<FuseTableCellDataItem>();
            var localCellIndents = new double[numColumns];

            var columnIndex = 0;
            var isFirstCell = true;

            foreach (var cellDefinition in columnDefinitions)
            {
                var cellIndent = parentCellIndents[columnIndex] + cellDefinition.Indent;
                if (isFirstCell)
                {
                    isFirstCell = false;
                    cellIndent += rowIndent;
                    // The arrow sits at the first cell's indent before the arrow spacing is added.
                    ExpanderArrowIndent = cellIndent;
                    if (CanCollapse)
                    {
                        cellIndent += ExpanderArrowSpacing;
                    }
                }

                // Only a cell's start column is recorded. Columns covered by a span stay 0, so a
                // child cell starting in one of them inherits no indent.
                localCellIndents[columnIndex] = cellIndent;

                var cellDataItem = CreateCellDataItem();
                cellDataItem.ColumnIndex = columnIndex;
                cellDataItem.CellDefinition = cellDefinition;
                cellDataItem.CellIndent = cellIndent;
                // Every cell starts with the row's Header as its content. For a generated row, the
                // header is its data item.
                cellDataItem.Content = Header;
                cellData.Add(cellDataItem);

                // Spans advance the column. With 3 columns and spans of 2, the second cell starts
                // at column 2 and the loop then stops at 4, ignoring any further cell definitions.
                columnIndex += cellDefinition.ColumnSpan;

                if (columnIndex >= numColumns)
                {
                    break;
                }
            }

            CellData = cellData;
            _cellIndentsByColumn = localCellIndents;
        }

        /// <summary>
        /// Allows developers to use a derived <see cref="FuseTableCellDataItem"/> (and overridden <see cref="FuseTableCellDataItem.UpdateContent(object)"/>) to interpolate bound data.
        /// </summary>
        /// <returns>The cell data item that represents a cell's data.</returns>
        protected virtual FuseTableCellDataItem CreateCellDataItem() => new FuseTableCellDataItem();

        private static void OnClickCommandChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is FuseTableRow row)
            {
                // Evaluated with a null parameter, and only when the command is assigned. No
                // command means the row cannot be clicked.
                row.CanClickRow = row.ClickCommand?.CanExecute(null) == true;
            }
        }

        /// <summary>
        /// Runs ClickCommand with the row's item when this row itself, not one of its child rows,
        /// is clicked and the row can be clicked. A click that a part such as the expander arrow
        /// handled runs nothing.
        /// </summary>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            var source = e.OriginalSource as DependencyObject;
            if (!e.Handled && CanClickRow && (source as FuseTableRow ?? source?.FindAncestorOfType<FuseTableRow>()) == this)
            {
                ClickCommand.Execute(Header);
            }
        }

        /// <inheritdoc/>
        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            base.ClearContainerForItemOverride(element, item);

            // The container being recycled is the child row, not this row.
            if (!(element is FuseTableRow row))
            {
                return;
            }

            row._rowDefinition = null;
            row._cellIndentsByColumn = null;

            // Reset values to default when the container is recycled
            row.ClearValue(CanCollapseProperty);
            row.ClearValue(IsGroupHeaderRowProperty);
            row.ClearValue(PaddingProperty);
            row.ClearValue(ClickCommandProperty);
            row.ClearValue(OwnerTablePropertyKey);
            row.ClearValue(CellDataPropertyKey);
            row.ClearValue(ExpanderArrowIndentPropertyKey);
            row.ClearValue(ParentAlternationIndexPropertyKey);
            row.ClearValue(CanClickRowPropertyKey);

            BindingOperations.ClearBinding(row, ItemsSourceProperty);
        }
    }
}
