/*
 * Creates a FuseTableCell for each of a row's cell data items, then styles, indents and fills it
 * and places it in a Grid column and span. Setting the attached ColumnDefinitions property on a
 * Grid rebuilds that grid's columns from the table's column definitions, using the row widths
 * rather than the header widths. Cells then line up with those columns, and single-column cells
 * follow their column's row max width.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Linq;

namespace NationalInstruments.FuseControls
{
    /// <summary>
    /// Control used to render the contents of a FuseTableRow within a FuseTable.
    /// </summary>
    public class FuseTableRowPresenter : ItemsControl
    {
        /// <summary>
        /// Identifies the FuseTableRowPresenter.ColumnDefinitions attached dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnDefinitionsProperty =
            DependencyProperty.RegisterAttached("ColumnDefinitions", typeof(FuseTableColumnDefinitionCollection), typeof(FuseTableRowPresenter), new PropertyMetadata(OnTableColumnDefinitionsChanged));

        /// <summary>
        /// Identifies the FuseTableRowPresenter.OwnerRow dependency property.
        /// </summary>
        public static readonly DependencyProperty OwnerRowProperty =
            DependencyProperty.Register("OwnerRow", typeof(FuseTableRow), typeof(FuseTableRowPresenter));

        static FuseTableRowPresenter()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FuseTableRowPresenter), new FrameworkPropertyMetadata(typeof(FuseTableRowPresenter)));
        }

        /// <summary>
        /// Gets or sets the FuseTableRow that owns this row presenter.
        /// </summary>
        public FuseTableRow OwnerRow
        {
            get => (FuseTableRow)GetValue(OwnerRowProperty);
            set => SetValue(OwnerRowProperty, value);
        }

        /// <inheritdoc/>
        protected override DependencyObject GetContainerForItemOverride()
        {
            // Every cell data item is shown in a FuseTableCell container.
            return new FuseTableCell();
        }

        /// <inheritdoc/>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);

            var cell = element as FuseTableCell;
            var cellDataItem = item as FuseTableCellDataItem;
            // Items that are not cell data items, or containers that are not FuseTableCell, get
            // only the base preparation.
            if (cell == null || cellDataItem == null)
            {
                return;
            }

            var cellDefinition = cellDataItem.CellDefinition;
            // OwnerRow must be set before items are prepared. The row's style replaces the cell's
            // style only when one is given.
            if (OwnerRow.CellContainerStyle != null)
            {
                cell.Style = OwnerRow.CellContainerStyle;
            }

            cell.Indent = cellDataItem.CellIndent;
            // The foreground is copied once, not bound, so a later change on the presenter does
            // not reach cells that are already prepared.
            cell.Foreground = Foreground;

            // Padding may not be set with a Setter; not valid to assign to null
            if (cellDefinition.IsPaddingSet)
            {
                cell.Padding = cellDefinition.Padding;
            }

            var columnIndex = cellDataItem.ColumnIndex;
            var columnSpan = cellDefinition.ColumnSpan;
            // A cell with ColumnIndex 2 and ColumnSpan 2 covers Grid columns 2 and 3 of the grid
            // built by OnTableColumnDefinitionsChanged.
            Grid.SetColumn(cell, columnIndex);
            Grid.SetColumnSpan(cell, columnSpan);

            // Only a one-column cell is capped; one column's max width does not describe a cell
            // spanning several.
            if (columnSpan == 1)
            {
                BindCellMaxWidthToColumn(cell, columnIndex);
            }

            // Content is set before the template is chosen so the selector receives it. Only the
            // first of CellTemplate, CellTemplateSelector and TextBinding that is non-null is
            // used.
            cell.Content = cellDataItem.Content;

            if (cellDefinition.CellTemplate != null)
            {
                cell.ContentTemplate = cellDefinition.CellTemplate;
            }
            else if (cellDefinition.CellTemplateSelector != null)
            {
                var data = cellDataItem.Content;
                cell.ContentTemplate = cellDefinition.CellTemplateSelector.SelectTemplate(data, cell);
            }
            else if (cellDefinition.TextBinding != null)
            {
                // TextBinding resolves against the item's content as DataContext, and its result
                // replaces the Content assigned above.
                cell.DataContext = cellDataItem.Content;
                cell.SetBinding(FuseTableCell.ContentProperty, cellDefinition.TextBinding);
            }
        }

        private void BindCellMaxWidthToColumn(FuseTableCell cell, int columnIndex)
        {
            // The binding follows the column's RowColumnMaxWidth, so when UpdateRowColumnWidth
            // sets a star column to its header width plus extra space, the cell's MaxWidth
            // follows.
            var column = OwnerRow.OwnerTable.ColumnDefinitions[columnIndex];
            var binding = new Binding(FuseTableColumnDefinition.RowColumnMaxWidthProperty.Name)
            {
                Source = column
            };
            cell.SetBinding(MaxWidthProperty, binding);
        }

        internal static FuseTableColumnDefinitionCollection GetColumnDefinitions(DependencyObject element)
        {
            return (FuseTableColumnDefinitionCollection)element.GetValue(ColumnDefinitionsProperty);
        }

        internal static void SetColumnDefinitions(DependencyObject element, FuseTableColumnDefinitionCollection definitions)
        {
            element.SetValue(ColumnDefinitionsProperty, definitions);
        }

        private static void OnTableColumnDefinitionsChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if (!(sender is Grid grid))
            {
                return;
            }

            // Existing columns are cleared first so that assigning the property again replaces the
            // columns instead of appending to them.
            grid.ColumnDefinitions.Clear();

            // Each table column yields a new Grid column bound to its row width, row max width,
            // MinWidth and shared size group. ToGridColumnDefinition asserts a column index, so
            // the definitions must already be in a collection.
            var columnDefinitions = ((FuseTableColumnDefinitionCollection)args.NewValue).Select(d => d.ToGridColumnDefinition(false));
            EnumerableHelper.AddRange(grid.ColumnDefinitions, columnDefinitions);
        }
    }
}
