using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using NationalInstruments.Controls;
using NationalInstruments.Core;

namespace NationalInstruments.FuseControls
{
    /// <summary>
    /// Headered items control intended to mimic the functionality and familiarity of
    /// <see cref="DataGrid"/> with the ability to customize each column and the addition of group headers.
    /// </summary>
    [TemplatePart(Name = HeaderGroupingGridPart, Type = typeof(Grid))]
    [TemplatePart(Name = HeaderGridPart, Type = typeof(Grid))]
    [TemplatePart(Name = ScrollViewerPart, Type = typeof(ScrollViewer))]
    public class FuseTable : HeaderedItemsControl
    {
        /// <summary>
        /// Every template part is optional. A missing part is skipped rather than reported.
        /// </summary>
        private const string HeaderGroupingGridPart = "PART_HeaderGroupingGrid";
        private const string HeaderGridPart = "PART_HeaderGrid";
        private const string ScrollViewerPart = "PART_ScrollViewer";
        private const double InitialRowIndent = 0.0;
        /// <summary>
        /// Every top-level row receives this value as its parent alternation index.
        /// </summary>
        private const int InitialParentAlternationIndex = -1;

        /// <summary>
        /// Identifies the <see cref="HeaderCellContainerStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderCellContainerStyleProperty =
            DependencyProperty.Register("HeaderCellContainerStyle", typeof(Style), typeof(FuseTable));

        /// <summary>
        /// Identifies the <see cref="HeaderGroupingCellContainerStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderGroupingCellContainerStyleProperty =
            DependencyProperty.Register("HeaderGroupingCellContainerStyle", typeof(Style), typeof(FuseTable));

        /// <summary>
        /// Set once in OnApplyTemplate and never cleared. After that, changing the row definition
        /// or the column set throws.
        /// </summary>
        private bool _definitionsAreSealed;
        private FuseTableRowDefinition _topLevelRowDefinition;
        private Grid _headerGrid;
        private ScrollViewer _scrollViewer;

        static FuseTable()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(FuseTable),
                new FrameworkPropertyMetadata(typeof(FuseTable)));
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="FuseTable"/> class.
        /// </summary>
        public FuseTable()
        {
            ColumnDefinitions = new FuseTableColumnDefinitionCollection(this);
        }

        /// <summary>
        /// Gets a collection of definitions to use to shape cells within this table.
        /// </summary>
        public FuseTableColumnDefinitionCollection ColumnDefinitions { get; }

        /// <summary>
        /// Gets or sets a definition used to shape the top-level rows (the ones directly underneath this items control's child items):
        /// how to print data in each cell further specifying <see cref="ColumnDefinitions"/>, and defining more indented rows.
        /// </summary>
        /// <exception cref="InvalidOperationException">If set after the table is shown to the user.</exception>
        public FuseTableRowDefinition TopLevelRowDefinition
        {
            get { return _topLevelRowDefinition; }
            set
            {
                // Assignments are accepted only until the template is first applied.
                if (_definitionsAreSealed)
                {
                    throw new InvalidOperationException("Cannot change the row definitions after the table is initialized.");
                }
                _topLevelRowDefinition = value;
            }
        }

        /// <summary>
        /// Gets or sets the style to use when initializing each header cell in the header grid.
        /// </summary>
        public Style HeaderCellContainerStyle
        {
            get { return (Style)GetValue(HeaderCellContainerStyleProperty); }
            set { SetValue(HeaderCellContainerStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style to use when initializing each header grouping cell in the header grid.
        /// </summary>
        public Style HeaderGroupingCellContainerStyle
        {
            get { return (Style)GetValue(HeaderGroupingCellContainerStyleProperty); }
            set { SetValue(HeaderGroupingCellContainerStyleProperty, value); }
        }

        /// <summary>
        /// False when the template has no scroll viewer part, so the header then treats the scroll
        /// bar as hidden.
        /// </summary>
        private bool IsVerticalScrollBarVisible => 
            _scrollViewer?.ComputedVerticalScrollBarVisibility == Visibility.Visible;

        /// <inheritdoc/>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // TopLevelRowDefinition must be set before the template is applied; Seal is called on
            // it without a null check.
            TopLevelRowDefinition.Seal();
            _definitionsAreSealed = true;
            if (_headerGrid != null)
            {
                // The template can be applied more than once. Unhooking the old grid stops it from
                // driving column widths after it has been replaced.
                _headerGrid.LayoutUpdated -= HandleHeaderGridLayoutUpdated;
            }
            _headerGrid = GetTemplateChild(HeaderGridPart) as Grid;
            if (_headerGrid != null)
            {
                PrepareHeaderGrid(_headerGrid);
                _headerGrid.LayoutUpdated += HandleHeaderGridLayoutUpdated;
            }

            _scrollViewer = GetTemplateChild(ScrollViewerPart) as ScrollViewer;

            var headerGroupingGrid = GetTemplateChild(HeaderGroupingGridPart) as Grid;
            if (headerGroupingGrid != null)
            {
                PrepareHeaderGroupingGrid(headerGroupingGrid);
            }
        }

        private void PrepareHeaderGrid(Grid headerGrid)
        {
            // Grid column i matches ColumnDefinitions[i], followed by one trailing spacer, so the
            // header grid has Count + 1 columns.
            for (int i = 0; i < ColumnDefinitions.Count; i++)
            {
                AddColumnToGrid(
                    headerGrid,
                    i,
                    d => d.HeaderGridColumnDefinition,
                    CreateHeaderCellIfNeeded);
            }

            // We only want to create a dedicated scroll bar spacer at the header,
            // since the other rows won't have a cell specifically for the spacer.
            headerGrid.ColumnDefinitions.Add(CreateScrollBarSpacerColumn());
        }

        private void PrepareHeaderGroupingGrid(Grid headerGroupingGrid)
        {
            for (int i = 0; i < ColumnDefinitions.Count; i++)
            {
                AddColumnToGrid(
                    headerGroupingGrid,
                    i,
                    d => d.ToGridColumnDefinition(true),
                    TryCreateHeaderGroupingCell);
            }

            // We only want to create a dedicated scroll bar spacer at the header,
            // since the other rows won't have a cell specifically for the spacer.
            headerGroupingGrid.ColumnDefinitions.Add(CreateScrollBarSpacerColumn());
        }

        /// <summary>
        /// The grid column is added even when cellFactory returns null, which keeps grid indexes
        /// aligned with ColumnDefinitions.
        /// </summary>
        private void AddColumnToGrid(
            Grid grid,
            int columnIndex,
            Func<FuseTableColumnDefinition, ColumnDefinition> definitionFactory,
            Func<int, FuseTableColumnDefinition, FuseTableCell> cellFactory)
        {
            var columnDefinition = ColumnDefinitions[columnIndex];

            var headerColumnDefinition = definitionFactory(columnDefinition);
            grid.ColumnDefinitions.Add(headerColumnDefinition);

            var headerCell = cellFactory(columnIndex, columnDefinition);
            if (headerCell != null)
            {
                grid.Children.Add(headerCell);
            }
        }

        /// <remarks>
        /// If there is no header in the <see cref="columnDefinition"/>, this will return null,
        /// which callers and this call stack is aware of.
        /// </remarks>
        private FuseTableCell CreateHeaderCellIfNeeded(int columnIndex, FuseTableColumnDefinition columnDefinition)
        {
            if (!columnDefinition.HasHeader)
            {
                return null;
            }

            var headerCell = CreateCell();
            headerCell.Style = HeaderCellContainerStyle;

            BindCellToColumn(
                headerCell,
                columnDefinition,
                FuseTableColumnDefinition.HeaderProperty,
                FuseTableColumnDefinition.HeaderTemplateProperty);

            Grid.SetColumn(headerCell, columnIndex);
            return headerCell;
        }

        /// <remarks>
        /// If there is no header in the <see cref="columnDefinition"/>, this will return null,
        /// which callers and this call stack is aware of.
        /// </remarks>
        private FuseTableCell TryCreateHeaderGroupingCell(int columnIndex, FuseTableColumnDefinition columnDefinition)
        {
            if (!columnDefinition.HasHeaderGrouping)
            {
                return null;
            }

            var headerGroupingCell = CreateCell();
            headerGroupingCell.Style = HeaderGroupingCellContainerStyle;

            BindCellToColumn(
                headerGroupingCell,
                columnDefinition,
                FuseTableColumnDefinition.HeaderGroupingProperty,
                FuseTableColumnDefinition.HeaderGroupingTemplateProperty);

            // A grouping cell spans up to the next column that has its own grouping. For example,
            // with 5 columns and groupings at 0 and 3, the cell at 0 spans 3 columns and the cell
            // at 3 spans 2. A trailing group stops before the spacer column.
            Grid.SetColumn(headerGroupingCell, columnIndex);

            // find the next header after this one to use for the column span
            int additionalColumnSpanIndex = 1;
            while (columnIndex + additionalColumnSpanIndex < ColumnDefinitions.Count &&
                   !ColumnDefinitions[columnIndex + additionalColumnSpanIndex].HasHeaderGrouping)
            {
                additionalColumnSpanIndex++;
            }
            Grid.SetColumnSpan(headerGroupingCell, additionalColumnSpanIndex);

            return headerGroupingCell;
        }

        /// <summary> Create a new cell for an item.</summary>
        /// <returns>Item cell control.</returns>
        protected virtual FuseTableCell CreateCell()
        {
            return new FuseTableCell();
        }

        /// <summary>
        /// Create a new column definition that references the space where vertical scrollbars
        /// would go.
        /// </summary>
        private ColumnDefinition CreateScrollBarSpacerColumn()
        {
            // This 19.0 must match the extra width given to the last column in
            // HandleHeaderGridLayoutUpdated.
            return new ColumnDefinition()
            {
                Width = new GridLength(19.0),
            };
        }

        /// <summary>
        /// Runs on every header layout pass. When no vertical scroll bar is shown, the last column
        /// absorbs the spacer's 19.0. For example, with 4 columns only index 3 gets 19.0 and the
        /// rest get 0.0.
        /// </summary>
        private void HandleHeaderGridLayoutUpdated(object sender, EventArgs e)
        {
            for (int i = 0; i < ColumnDefinitions.Count; i++)
            {
                double additionalWidth = i == ColumnDefinitions.Count - 1 && !IsVerticalScrollBarVisible
                    ? 19.0
                    : 0.0;
                ColumnDefinitions[i].UpdateRowColumnWidth(additionalWidth);
            }
        }

        /// <summary>
        /// Creating or identifying the element used to display the given item.
        /// </summary>
        /// <returns> The container object. </returns>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new FuseTableRow();
        }

        /// <summary>
        /// Prepares the item to display by setting defaults on its <see cref="FuseTableRow"/>
        /// element.
        /// </summary>
        /// <param name="element"> Row element, representing the item to display. </param>
        /// <param name="item"> Item to display. May be the same as <paramref name="element"/>. </param>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);

            // !ReferenceEquals(element, item) necessary to support TreeListControl, which
            // uses items IS items container.
            if (ReferenceEquals(element, item))
            {
                return;
            }

            if (element is FuseTableRow row)
            {
                // We are instantiating a top-level row, so we pass zero for the indent
                // and a fresh set of per-column indents.
                var defaultIndents = new double[ColumnDefinitions.Count];
                row.InitializeAsChildRow(0, this, TopLevelRowDefinition, InitialRowIndent, defaultIndents, InitialParentAlternationIndex);
            }
        }

        internal void AddDefinitionAsLogicalChild(FuseTableColumnDefinition definition)
        {
            // Column definitions can be added or removed only before the template is applied.
            ThrowIfDefinitionsAreSealed();
            AddLogicalChild(definition);
        }

        internal void RemoveDefinitionAsLogicalChild(FuseTableColumnDefinition definition)
        {
            ThrowIfDefinitionsAreSealed();
            RemoveLogicalChild(definition);
        }

        private void ThrowIfDefinitionsAreSealed()
        {
            if (_definitionsAreSealed)
            {
                throw new InvalidOperationException("Cannot change the set of column definitions after the table is initialized.");
            }
        }

        private void BindCellToColumn(
            FuseTableCell cell, 
            FuseTableColumnDefinition definition, 
            DependencyProperty contentProperty,
            DependencyProperty templateProperty)
        {
            #pragma warning disable IDE0037
            // Binding by property name with the definition as Source keeps the header cell in step
            // with later changes to the definition's content and template.
            cell.SetBinding(
                ContentControl.ContentProperty,
                new Binding(contentProperty.Name)
                    {
                        Source = definition
                    });

            cell.SetBinding(
                ContentControl.ContentTemplateProperty,
                new Binding(templateProperty.Name)
                    {
                        Source = definition
                    });
            #pragma warning restore IDE0037
        }
    }
}
