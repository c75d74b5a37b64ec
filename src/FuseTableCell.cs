using System.Windows;
using System.Windows.Controls;

namespace NationalInstruments.FuseControls
{
    /// <summary>
    /// Represents a table cell control used to display data in <see cref="FuseTable"/>.
    /// </summary>
    public class FuseTableCell : ContentControl
    {
        /// <summary>
        /// Identifies the <see cref="Indent"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IndentProperty =
            DependencyProperty.Register("Indent", typeof(double), typeof(FuseTableCell), new PropertyMetadata(0.0));

        /// <summary>
        /// Identifies <see cref="ShowSeparator"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowSeparatorProperty =
            DependencyProperty.Register("ShowSeparator", typeof(bool), typeof(FuseTableCell), new PropertyMetadata(true));

        /// <summary>
        /// Defaults are Indent 0 and ShowSeparator true, so a cell with nothing set has no left gap
        /// and shows its top border.
        /// </summary>
        static FuseTableCell()
        {
            // This links the cell to the default style keyed to FuseTableCell rather than the one
            // for ContentControl.
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(FuseTableCell),
                new FrameworkPropertyMetadata(typeof(FuseTableCell)));
        }

        /// <summary>
        /// Gets or sets a double specifying how much space to leave on the left-hand side of the cell.
        /// </summary>
        public double Indent
        {
            get { return (double)GetValue(IndentProperty); }
            set { SetValue(IndentProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not the separator (the top border of the cell) should be shown.
        /// </summary>
        public bool ShowSeparator
        {
            get { return (bool)GetValue(ShowSeparatorProperty); }
            set { SetValue(ShowSeparatorProperty, value); }
        }
    }
}
