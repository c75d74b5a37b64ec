using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace NationalInstruments.FuseControls
{
    /// <summary>
    /// Static keys for all fuse controls.
    /// </summary>
    public static class FuseControlsResourceKeys
    {
        /// <summary>
        /// Gets the Fuse Shell base button template resource key.
        /// </summary>
        public static ComponentResourceKey BaseButtonTemplate
        {
            get
            {
                // The key pairs the anchor type with a resource id. WPF compares
                // ComponentResourceKey by both values, so the id here must match the x:Key in the
                // theme dictionary of that type's assembly. Renaming either side silently breaks
                // every lookup. The instance is built on first read and cached in the field.
                // Because equality is by value, a second instance built for the same pair would
                // still find the same resource.
                return _baseButtonTemplate ?? (_baseButtonTemplate =
                    new ComponentResourceKey(typeof(FuseShellButton), "BaseButtonTemplate"));
            }
        }

        /// <summary>
        /// Gets the Fuse Shell Fast Fuse button style resource key.
        /// </summary>
        public static ComponentResourceKey FastFuseButtonStyle
        {
            get
            {
                // This Fast Fuse key is anchored on FuseShellButton. The anchor type selects the
                // assembly and the scope of the key, so changing it moves the key, and the
                // dictionary entry must follow.
                return _fastFuseButtonStyle ?? (_fastFuseButtonStyle =
                    new ComponentResourceKey(typeof(FuseShellButton), "FastFuseButtonStyle"));
            }
        }

        /// <summary>
        /// Gets the Fuse Shell button base style resource key.
        /// </summary>
        public static ComponentResourceKey FuseShellButtonStyleBase
        {
            get
            {
                return _fuseShellButtonStyleBase ?? (_fuseShellButtonStyleBase =
                    new ComponentResourceKey(typeof(FuseShellButton), "FuseShellButtonStyleBase"));
            }
        }

        /// <summary>
        /// Gets the Fuse Shell button template resource key.
        /// </summary>
        public static ComponentResourceKey FuseShellButtonStyle
        {
            get
            {
                return _fuseShellButtonStyle ?? (_fuseShellButtonStyle =
                    new ComponentResourceKey(typeof(FuseShellButton), "FuseShellButtonStyle"));
            }
        }

        /// <summary>
        /// Gets the Fuse Shell button with two 1-bit color masks template resource key.
        /// </summary>
        public static ComponentResourceKey ImageMaskOnButtonStyle
        {
            get
            {
                // This key is anchored on FuseShellButton like the other button keys. Only its id
                // separates this mask-based style from the plain button style.
                return _imageMaskOnButtonStyle ?? (_imageMaskOnButtonStyle =
                    new ComponentResourceKey(typeof(FuseShellButton), "ImageMaskOnButtonStyle"));
            }
        }

        /// <summary>
        /// Gets the Fuse Shell toggle button template resource key.
        /// </summary>
        public static ComponentResourceKey FuseShellToggleButtonStyle
        {
            get
            {
                return _fuseShellToggleButtonStyle ?? (_fuseShellToggleButtonStyle =
                    new ComponentResourceKey(typeof(FuseShellButton), "FuseShellToggleButtonStyle"));
            }
        }

        /// <summary>
        /// Gets the Fuse Shell Fast Fuse toggle button template resource key.
        /// </summary>
        public static ComponentResourceKey FastFuseShellToggleButtonStyle
        {
            get
            {
                // Toggle button styles also use the FuseShellButton anchor. Their ids must stay
                // distinct from every other id registered against that type.
                return _fastFuseShellToggleButtonStyle ?? (_fastFuseShellToggleButtonStyle =
                    new ComponentResourceKey(typeof(FuseShellButton), "FastFuseShellToggleButtonStyle"));
            }
        }

        /// <summary>
        /// Gets the Fuse Shell dropdown button template resource key.
        /// </summary>
        public static ComponentResourceKey FuseShellDropDownButtonStyle
        {
            get
            {
                // This key is anchored on FuseShellDropDownButton, so its id sits in a separate
                // scope from the FuseShellButton keys above.
                return _fuseShellDropDownButtonStyle ?? (_fuseShellDropDownButtonStyle =
                    new ComponentResourceKey(typeof(FuseShellDropDownButton), "FuseShellDropDownButtonStyle"));
            }
        }

        /// <summary>
        /// Gets the Fuse Shell text block template resource key.
        /// </summary>
        public static ComponentResourceKey FuseShellTextBlockStyle
        {
            get
            {
                return _fuseShellTextBlockStyle ?? (_fuseShellTextBlockStyle =
                    new ComponentResourceKey(typeof(FuseShellTextBlock), "FuseShellTextBlockStyle"));
            }
        }

        /// <summary>
        /// Gets the Fuse Shell text box template resource key.
        /// </summary>
        public static ComponentResourceKey FuseShellTextBoxStyle
        {
            get
            {
                return _fuseShellTextBoxStyle ?? (_fuseShellTextBoxStyle =
                    new ComponentResourceKey(typeof(FuseShellTextBox), "FuseShellTextBoxStyle"));
            }
        }

        /// <summary>
        /// Gets the Fuse Shell time stamp text box DateTime precision template resource key.
        /// </summary>
        public static ComponentResourceKey FuseShellTimeStampTextBoxPrecisionDateTimeStyle
        {
            get
            {
                // Both the anchor type and the id name the DateTime precision variant. The
                // TimeSpan key below uses a different anchor type, so the two keys stay distinct
                // even if their ids were made the same.
                return _fuseShellTimeStampTextBoxPrecisionDateTimeStyle ?? (_fuseShellTimeStampTextBoxPrecisionDateTimeStyle =
                    new ComponentResourceKey(typeof(FuseShellTimeStampTextBoxPrecisionDateTime), "FuseShellTimeStampTextBoxPrecisionDateTimeStyle"));
            }
        }

        /// <summary>
        /// Gets the Fuse Shell time stamp text box TimeSpan precision template resource key.
        /// </summary>
        public static ComponentResourceKey FuseShellTimeStampTextBoxPrecisionTimeSpanStyle
        {
            get
            {
                return _fuseShellTimeStampTextBoxPrecisionTimeSpanStyle ?? (_fuseShellTimeStampTextBoxPrecisionTimeSpanStyle =
                    new ComponentResourceKey(typeof(FuseShellTimeStampTextBoxPrecisionTimeSpan), "FuseShellTimeStampTextBoxPrecisionTimeSpanStyle"));
            }
        }

        /// <summary>
        /// Gets the Fuse Shell choice combo box template resource key.
        /// </summary>
        public static ComponentResourceKey ChoiceTemplate
        {
            get
            {
                // This is a template key rather than a style key, anchored on FuseShellComboBox.
                // The lookup is by key only, so whoever applies it must use it where a template is
                // expected.
                return _choiceTemplate ?? (_choiceTemplate =
                    new ComponentResourceKey(typeof(FuseShellComboBox), "ChoiceTemplate"));
            }
        }

        /// <summary>
        /// Gets the Fuse Shell combo box template resource key.
        /// </summary>
        public static ComponentResourceKey FuseShellComboBoxStyle
        {
            get
            {
                return _fuseShellComboBoxStyle ?? (_fuseShellComboBoxStyle =
                    new ComponentResourceKey(typeof(FuseShellComboBox), "FuseShellComboBoxStyle"));
            }
        }

        /// <summary>
        /// Gets the Fuse Shell combo box item template resource key.
        /// </summary>
        public static ComponentResourceKey FuseShellComboBoxItemStyle
        {
            get
            {
                return _fuseShellComboBoxItemStyle ?? (_fuseShellComboBoxItemStyle =
                    new ComponentResourceKey(typeof(FuseShellComboBoxItem), "FuseShellComboBoxItemStyle"));
            }
        }

        /// <summary>
        /// Gets the Fuse Shell table template resource key.
        /// </summary>
        public static ComponentResourceKey FuseTableStyle
        {
            get
            {
                return _fuseTableStyle ?? (_fuseTableStyle =
                    new ComponentResourceKey(typeof(FuseTable), "FuseTableStyle"));
            }
        }

        /// <summary>
        /// Gets the Fuse Shell Hyperlink button style resource key.
        /// </summary>
        public static ComponentResourceKey FuseShellHyperlinkButtonStyle
        {
            get
            {
                return _fuseShellHyperlinkButtonStyle ?? (_fuseShellHyperlinkButtonStyle =
                    new ComponentResourceKey(typeof(FuseShellHyperlinkButton), "FuseShellHyperlinkButtonStyle"));
            }
        }

        /// <summary>
        /// Gets the Fuse Shell Tree View Item expand/collapse toggle style resource key.
        /// </summary>
        public static ComponentResourceKey ExpandCollapseToggleStyle
        {
            get
            {
                // This key is anchored on FuseShellTreeViewItem rather than the tree view, so it
                // shares a scope with the item style key.
                return _expandCollapseToggleStyle ?? (_expandCollapseToggleStyle =
                    new ComponentResourceKey(typeof(FuseShellTreeViewItem), "ExpandCollapseToggleStyle"));
            }
        }

        /// <summary>
        /// Gets the Fuse Shell Tree View style resource key.
        /// </summary>
        public static ComponentResourceKey FuseShellTreeViewStyle
        {
            get
            {
                return _fuseShellTreeViewStyle ?? (_fuseShellTreeViewStyle =
                    new ComponentResourceKey(typeof(FuseShellTreeView), "FuseShellTreeViewStyle"));
            }
        }

        /// <summary>
        /// Gets the Fuse Shell Tree View Item style resource key.
        /// </summary>
        public static ComponentResourceKey FuseShellTreeViewItemStyle
        {
            get
            {
                return _fuseShellTreeViewItemStyle ?? (_fuseShellTreeViewItemStyle =
                    new ComponentResourceKey(typeof(FuseShellTreeViewItem), "FuseShellTreeViewItemStyle"));
            }
        }

        /// <summary>
        /// Gets the Fuse Shell Drop Down Color Picker button resource key.
        /// </summary>
        public static ComponentResourceKey FuseShellDropDownColorPickerButtonStyle
        {
            get
            {
                return _fuseShellDropDownColorPickerButtonStyle ?? (_fuseShellDropDownColorPickerButtonStyle =
                    new ComponentResourceKey(typeof(FuseShellDropDownColorPickerButton), "FuseShellDropDownColorPickerButtonStyle"));
            }
        }

        /// <summary>
        /// Gets the Fuse Shell Split Button resource key.
        /// </summary>
        public static ComponentResourceKey FuseShellSplitButtonStyle
        {
            get
            {
                return _fuseShellSplitButtonStyle ?? (_fuseShellSplitButtonStyle =
                    new ComponentResourceKey(typeof(FuseShellSplitButton), "FuseShellSplitButtonStyle"));
            }
        }

        /// <summary>
        /// Gets the Fuse Shell Password Box resource key.
        /// </summary>
        public static ComponentResourceKey FuseShellPasswordBoxStyle
        {
            get
            {
                return _fuseShellPasswordBoxStyle ?? (_fuseShellPasswordBoxStyle =
                    new ComponentResourceKey(typeof(FuseShellPasswordBox), "FuseShellPasswordBoxStyle"));
            }
        }

        /// <summary>
        /// Gets the Fuse Shell error text box resource key.
        /// </summary>
        public static ComponentResourceKey FuseShellErrorTextBoxStyle
        {
            get
            {
                return _fuseShellErrorTextBoxStyle ?? (_fuseShellErrorTextBoxStyle =
                    new ComponentResourceKey(typeof(FuseShellErrorTextBox), "FuseShellErrorTextBoxStyle"));
            }
        }

        /// <summary>
        /// Gets the Fuse Shell NumericTextBox resource key.
        /// </summary>
        public static ComponentResourceKey FuseShellNumericTextBoxStyle
        {
            get
            {
                return _fuseShellNumericTextBoxStyle ?? (_fuseShellNumericTextBoxStyle =
                    new ComponentResourceKey(typeof(FuseShellNumericTextBox), "FuseShellNumericTextBoxStyle"));
            }
        }

        #region Private Member Variables

        /// <summary>
        /// Each field stays null until its property is first read, and only that property assigns
        /// it. The declaration order here has no effect on which key a property returns.
        /// </summary>
        private static ComponentResourceKey _baseButtonTemplate;
        private static ComponentResourceKey _fuseShellButtonStyleBase;
        private static ComponentResourceKey _fuseShellButtonStyle;
        private static ComponentResourceKey _fastFuseButtonStyle;
        private static ComponentResourceKey _imageMaskOnButtonStyle;
        private static ComponentResourceKey _fuseShellToggleButtonStyle;
        private static ComponentResourceKey _fastFuseShellToggleButtonStyle;
        private static ComponentResourceKey _fuseShellDropDownButtonStyle;
        private static ComponentResourceKey _fuseShellTextBlockStyle;
        private static ComponentResourceKey _fuseShellTextBoxStyle;
        private static ComponentResourceKey _fuseShellTimeStampTextBoxPrecisionDateTimeStyle;
        private static ComponentResourceKey _fuseShellTimeStampTextBoxPrecisionTimeSpanStyle;
        private static ComponentResourceKey _choiceTemplate;
        private static ComponentResourceKey _fuseShellComboBoxStyle;
        private static ComponentResourceKey _fuseShellComboBoxItemStyle;
        private static ComponentResourceKey _fuseTableStyle;
        private static ComponentResourceKey _fuseShellHyperlinkButtonStyle;
        private static ComponentResourceKey _expandCollapseToggleStyle;
        private static ComponentResourceKey _fuseShellTreeViewStyle;
        private static ComponentResourceKey _fuseShellTreeViewItemStyle;
        private static ComponentResourceKey _fuseShellDropDownColorPickerButtonStyle;
        private static ComponentResourceKey _fuseShellSplitButtonStyle;
        private static ComponentResourceKey _fuseShellPasswordBoxStyle;
        private static ComponentResourceKey _fuseShellErrorTextBoxStyle;
        private static ComponentResourceKey _fuseShellNumericTextBoxStyle;

        #endregion
    }
}
