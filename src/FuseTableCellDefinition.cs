using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;

namespace NationalInstruments.FuseControls
{
    /// <summary>
    /// Defines a cell within a row of a <see cref="FuseTable"/>.
    /// </summary>
    [ContentProperty("CellTemplate")]
    public class FuseTableCellDefinition : FuseTableDefinitionBase
    {
        /// <summary>
        /// Added on top of the row definition's indent. For example, a row indent of 10 and a cell
        /// indent of 5 give 15.
        /// </summary>
        private double _indent = 0;
        private BindingBase _textBinding;
        private DataTemplate _cellTemplate;
        private DataTemplateSelector _cellTemplateSelector;
        private Thickness _padding;
        /// <summary>
        /// A separate flag is needed because an unset Thickness is all zero and cannot be told
        /// apart from explicit zero padding.
        /// </summary>
        private bool _isPaddingSet;
        /// <summary>
        /// Defaults to covering a single column.
        /// </summary>
        private int _columnSpan = 1;

        /// <summary>
        /// Gets or sets a value specifying how much space to leave on the left-hand side of the cell.
        /// </summary>
        /// <remarks>
        /// This value is cumulative across a row. For example, if you set the <see cref="FuseTableRowDefinition.Indent"/>
        /// on a given row definition to 10, and you set the <see cref="Indent"/> of a specific cell within that row
        /// to 5, the total indent will be 15, since the indents come from the root.
        /// </remarks>
        public double Indent
        {
            get
            {
                return _indent;
            }
            set
            {
                // Every setter checks sealing first, so a sealed definition throws
                // InvalidOperationException before any other validation.
                VerifyNotSealed();
                _indent = value;
            }
        }

        /// <summary>
        /// Gets or sets a value specifying how many columns this definition will
        /// span in a row.
        /// </summary>
        public int ColumnSpan
        {
            get
            {
                return _columnSpan;
            }
            set
            {
                VerifyNotSealed();
                _columnSpan = value;
            }
        }

        /// <summary>
        /// Gets or sets a binding against each datum that exposes the value to be displayed in the cell.
        /// </summary>
        /// <remarks>
        /// Can only have one of TextBinding, CellTemplate, and CellTemplateSelector specified per cell definition.
        /// </remarks>
        /// <exception cref="ArgumentException">
        /// If more than one non-null content presenter was set on this definition. Only one is allowed.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// If set after the table is shown to the user.
        /// </exception>
        public BindingBase TextBinding
        {
            get { return _textBinding; }
            set
            {
                VerifyNotSealed();
                // Once one of TextBinding, CellTemplate or CellTemplateSelector is non-null,
                // assigning anything to the other two throws, even null. The property that is
                // already set can still be replaced or cleared.
                if (_cellTemplate != null || _cellTemplateSelector != null)
                {
                    ThrowTextBindingCellTemplateException();
                }
                _textBinding = value;
            }
        }

        /// <summary>
        /// Gets or sets template to apply to display data.
        /// </summary>
        /// <remarks>
        /// Can only have one of TextBinding, CellTemplate, and CellTemplateSelector specified per cell definition.
        /// </remarks>
        /// <exception cref="ArgumentException">
        /// If more than one non-null content presenter was set on this definition. Only one is allowed.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// If set after the table is shown to the user.
        /// </exception>
        public DataTemplate CellTemplate
        {
            get { return _cellTemplate; }
            set
            {
                VerifyNotSealed();
                if (_textBinding != null || _cellTemplateSelector != null)
                {
                    ThrowTextBindingCellTemplateException();
                }
                _cellTemplate = value;
            }
        }

        /// <summary>
        /// Gets or sets selector that determines which cell template to apply when it is needed.
        /// This can be used along with the <see cref="CellTemplate"/> to cause different cell
        /// templates to be applied depending on the cell's content.
        /// </summary>
        /// <remarks>
        /// Can only have one of TextBinding, CellTemplate, and CellTemplateSelector specified per cell definition.
        /// </remarks>
        /// <exception cref="ArgumentException">
        /// If more than one non-null content presenter was set on this definition. Only one is allowed.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// If set after the table is shown to the user.
        /// </exception>
        public DataTemplateSelector CellTemplateSelector
        {
            get { return _cellTemplateSelector; }
            set
            {
                VerifyNotSealed();
                if (_textBinding != null || _cellTemplate != null)
                {
                    ThrowTextBindingCellTemplateException();
                }
                _cellTemplateSelector = value;
            }
        }

        /// <summary> Gets or sets the padding within the content area of the items. </summary>
        /// <remarks>
        /// If not published, will default to the control's font height subtracted from its height,
        /// divided by 2 for top and bottom and zero for left and right.
        /// </remarks>
        /// <value> The padding. </value>
        public Thickness Padding
        {
            get { return _padding; }
            set
            {
                VerifyNotSealed();
                // The flag stays true once set, even if the value assigned equals the default
                // Thickness.
                _isPaddingSet = true;
                _padding = value;
            }
        }

        /// <summary> Gets the value indicating if padding has been explicitly set by the user. </summary>
        /// <value> True if is padding set, false if not. </value>
        internal bool IsPaddingSet
        {
            get { return _isPaddingSet; }
        }

        /// <summary>
        /// ArgumentException is thrown here, as distinct from the InvalidOperationException thrown
        /// for sealing.
        /// </summary>
        private void ThrowTextBindingCellTemplateException()
        {
            throw new ArgumentException($"May only specify one of {nameof(TextBinding)}, " +
                $"{nameof(CellTemplate)}, or {nameof(CellTemplateSelector)} on the same cell definition.");
        }
    }
}
