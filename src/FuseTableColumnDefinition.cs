using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using NationalInstruments.Core;

namespace NationalInstruments.FuseControls
{
    /// <summary>
    /// Describes a column within a FuseTable.
    /// </summary>
    public class FuseTableColumnDefinition : FrameworkContentElement
    {
        /// <summary>Identifies the <see cref="Width"/> attribute.</summary>
        public static readonly DependencyProperty WidthProperty =
            ColumnDefinition.WidthProperty.AddOwner(typeof(FuseTableColumnDefinition), new PropertyMetadata(OnWidthPropertyChanged));

        /// <summary>Identifies the <see cref="MinWidth"/> attribute.</summary>
        public static readonly DependencyProperty MinWidthProperty =
            ColumnDefinition.MinWidthProperty.AddOwner(typeof(FuseTableColumnDefinition));

        /// <summary>Identifies the <see cref="MaxWidth"/> attribute.</summary>
        public static readonly DependencyProperty MaxWidthProperty =
            ColumnDefinition.MaxWidthProperty.AddOwner(typeof(FuseTableColumnDefinition));

        /// <summary>Identifies the <see cref="Header"/> attribute.</summary>
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(object), typeof(FuseTableColumnDefinition), new PropertyMetadata());

        /// <summary>Identifies the <see cref="HeaderTemplate"/> attribute.</summary>
        public static readonly DependencyProperty HeaderTemplateProperty =
            DependencyProperty.Register("HeaderTemplate", typeof(object), typeof(FuseTableColumnDefinition), new PropertyMetadata());

        /// <summary>Identifies the <see cref="HeaderGrouping"/> attribute.</summary>
        public static readonly DependencyProperty HeaderGroupingProperty =
            DependencyProperty.Register("HeaderGrouping", typeof(object), typeof(FuseTableColumnDefinition), new PropertyMetadata());

        /// <summary>Identifies the <see cref="HeaderGroupingTemplate"/> attribute.</summary>
        public static readonly DependencyProperty HeaderGroupingTemplateProperty =
            DependencyProperty.Register("HeaderGroupingTemplate", typeof(object), typeof(FuseTableColumnDefinition), new PropertyMetadata());

        /// <summary>
        /// Joined with the column index to name the shared size group of an Auto column. Column 2
        /// gets "TableColumn2", so the header and every row grid size that column together.
        /// </summary>
        internal const string SharedColumnSizeGroupPrefix = "TableColumn";
        private static readonly DependencyPropertyKey _rowColumnMaxWidthPropertyKey = DependencyProperty.RegisterReadOnly(
            "RowColumnMaxWidth",
            typeof(double),
            typeof(FuseTableColumnDefinition),
            new PropertyMetadata());

        internal static readonly DependencyProperty RowColumnMaxWidthProperty = _rowColumnMaxWidthPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey _rowColumnWidthPropertyKey = DependencyProperty.RegisterReadOnly(
            "RowColumnWidth",
            typeof(GridLength),
            typeof(FuseTableColumnDefinition),
            new PropertyMetadata());

        internal static readonly DependencyProperty RowColumnWidthProperty = _rowColumnWidthPropertyKey.DependencyProperty;

        /// <summary>
        /// Holds the shared size group name that is bound onto every grid column made from this
        /// definition. It is set only while Width is Auto and cleared otherwise.
        /// </summary>
        private static readonly DependencyPropertyKey _sharedSizeGroupPropertyKey = DependencyProperty.RegisterReadOnly(
            "SharedSizeGroup",
            typeof(string),
            typeof(FuseTableColumnDefinition),
            new PropertyMetadata());

        private static readonly DependencyProperty _sharedSizeGroupProperty = _sharedSizeGroupPropertyKey.DependencyProperty;
        /// <summary>
        /// Created once on first use and then reused, so the header grid and UpdateRowColumnWidth
        /// read ActualWidth from the same column.
        /// </summary>
        private ColumnDefinition _headerGridColumnDefinition;
        /// <summary>
        /// Stays -1 until the owning collection calls SetColumnIndex. ToGridColumnDefinition
        /// asserts that it has been set.
        /// </summary>
        private int _columnIndex = -1;

        /// <summary>
        /// Gets or sets a GridLength that describes the width of a column.
        /// </summary>
        public GridLength Width
        {
            get => (GridLength)GetValue(WidthProperty);
            set => SetValue(WidthProperty, value);
        }

        /// <summary>
        /// Gets or sets a value that represents the minimum width of a column.
        /// </summary>
        /// <returns>
        /// The <see cref="System.Double"/> that specifies the minimum width for a columnm. The default value is 0.
        /// </returns>
        public double MinWidth
        {
            get => (double)GetValue(MinWidthProperty);
            set => SetValue(MinWidthProperty, value);
        }

        /// <summary>
        /// Gets or sets the maximum width for a column.
        /// </summary>
        /// <returns>
        /// The <see cref="System.Double"/> that specifies the maximum width of a column. The default value is <see cref="Double.PositiveInfinity"/>.
        /// </returns>
        public double MaxWidth
        {
            get => (double)GetValue(MaxWidthProperty);
            set => SetValue(MaxWidthProperty, value);
        }

        /// <summary>
        /// Gets or sets the header for a column.
        /// </summary>
        public object Header
        {
            get => GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        /// <summary>
        /// Gets or sets a DataTemplate used to display the content of a column header.
        /// </summary>
        public DataTemplate HeaderTemplate
        {
            get => (DataTemplate)GetValue(HeaderTemplateProperty);
            set => SetValue(HeaderTemplateProperty, value);
        }

        /// <summary>
        /// Gets or sets a value that indicates the group header for a column.
        /// </summary>
        public object HeaderGrouping
        {
            get => GetValue(HeaderGroupingProperty);
            set => SetValue(HeaderGroupingProperty, value);
        }

        /// <summary>
        /// Gets or sets a DataTemplate used to display the group header for a column.
        /// </summary>
        public DataTemplate HeaderGroupingTemplate
        {
            get => (DataTemplate)GetValue(HeaderGroupingTemplateProperty);
            set => SetValue(HeaderGroupingTemplateProperty, value);
        }

        // The width applied to table (row) cells - which may differ from the header cells
        internal GridLength RowColumnWidth
        {
            get => (GridLength)GetValue(RowColumnWidthProperty);
            private set => SetValue(_rowColumnWidthPropertyKey, value);
        }

        internal double RowColumnMaxWidth
        {
            get => (double)GetValue(RowColumnMaxWidthProperty);
            private set => SetValue(_rowColumnMaxWidthPropertyKey, value);
        }

        /// <summary>
        /// A binding counts as well as a value, so a header bound to something that is currently
        /// null still counts as present.
        /// </summary>
        internal bool HasHeader => HasValue(HeaderProperty) || HasValue(HeaderTemplateProperty);

        internal bool HasHeaderGrouping => HasValue(HeaderGroupingProperty) || HasValue(HeaderGroupingTemplateProperty);

        internal ColumnDefinition HeaderGridColumnDefinition
        {
            get
            {
                if (_headerGridColumnDefinition == null)
                {
                    _headerGridColumnDefinition = ToGridColumnDefinition(true);
                }

                return _headerGridColumnDefinition;
            }
        }

        /// <summary>
        /// Each call returns a new ColumnDefinition, because WPF lets a ColumnDefinition belong to
        /// only one Grid. Header columns bind Width and MaxWidth directly. Row columns bind the
        /// derived RowColumnWidth and RowColumnMaxWidth instead, so star columns in rows follow the
        /// header.
        /// </summary>
        internal ColumnDefinition ToGridColumnDefinition(bool isHeader)
        {
            Log.Assert(1650419760, _columnIndex >= 0, "The table must be initialized before creating the Grid column definitions.");
            var columnDefinition = new ColumnDefinition();

            BindProperties(columnDefinition, ColumnDefinition.MinWidthProperty, MinWidthProperty);
            BindProperties(columnDefinition, DefinitionBase.SharedSizeGroupProperty, _sharedSizeGroupProperty);

            if (isHeader)
            {
                BindProperties(columnDefinition, ColumnDefinition.WidthProperty, WidthProperty);
                BindProperties(columnDefinition, ColumnDefinition.MaxWidthProperty, MaxWidthProperty);
            }
            else
            {
                BindProperties(columnDefinition, ColumnDefinition.WidthProperty, RowColumnWidthProperty);
                BindProperties(columnDefinition, ColumnDefinition.MaxWidthProperty, RowColumnMaxWidthProperty);
            }

            return columnDefinition;
        }

        /// <summary>
        /// The index is part of the shared size group name, so the name is rebuilt whenever the
        /// column moves.
        /// </summary>
        internal void SetColumnIndex(int columnIndex)
        {
            _columnIndex = columnIndex;
            UpdateSharedSizeGroup();
        }

        /// <summary>
        /// In rows, star columns get a fixed pixel width equal to the header column's ActualWidth
        /// plus extraSpace. A header 120 wide with extraSpace 4 gives rows a width and max width of
        /// 124. The result is only meaningful after the header grid has been measured, and nothing
        /// here reruns it when the header resizes.
        /// </summary>
        internal void UpdateRowColumnWidth(double extraSpace)
        {
            if (Width.GridUnitType == GridUnitType.Star)
            {
                // For rows, we override the width of star columns to be the width of the header
                var headerWidth = HeaderGridColumnDefinition.ActualWidth + extraSpace;

                RowColumnWidth = new GridLength(headerWidth);
                RowColumnMaxWidth = headerWidth;
            }
            else
            {
                // Other columns use their width and the overall table max width
                RowColumnWidth = Width;
                RowColumnMaxWidth = MaxWidth;
            }
        }

        /// <summary>
        /// Binds by property name with this column as the source, so later changes to the column
        /// reach every grid column made from it.
        /// </summary>
        private void BindProperties(ColumnDefinition gridDefinition, DependencyProperty gridProperty, DependencyProperty tableProperty)
        {
            var binding = new Binding(tableProperty.Name)
            {
                Source = this
            };
            BindingOperations.SetBinding(gridDefinition, gridProperty, binding);
        }

        private static void OnWidthPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            var definition = (FuseTableColumnDefinition)sender;
            definition.UpdateSharedSizeGroup();
        }

        /// <summary>
        /// Only Auto columns join a shared size group, which lets the header and rows size to the
        /// widest content. Fixed and star columns take their width from Width or RowColumnWidth
        /// instead.
        /// </summary>
        private void UpdateSharedSizeGroup()
        {
            if (Width.IsAuto)
            {
                SetValue(_sharedSizeGroupPropertyKey, SharedColumnSizeGroupPrefix + _columnIndex.ToString());
            }
            else
            {
                ClearValue(_sharedSizeGroupPropertyKey);
            }
        }

        private bool HasValue(DependencyProperty property) => GetValue(property) != null || GetBindingExpression(property) != null;
    }
}
