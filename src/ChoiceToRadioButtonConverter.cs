/*
 * Builds a list of radio buttons from a collection, one per ChoiceCommandParameterChoice item, for
 * a FuseShellRadioGroup to display. Each button takes its label from its choice and derives its
 * checked state from the enclosing group's CommandParameter.Chosen compared with the choice's
 * Value. Clicking a button executes the enclosing group's command source, and the group's command
 * state then drives the checked states through the binding.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using NationalInstruments.Controls;
using NationalInstruments.Core;

namespace NationalInstruments.FuseControls
{
    /// <summary>
    /// Converter that takes a set of <see cref="ChoiceCommandParameterChoice"/> and converts it into a set of
    /// <see cref="FuseShellRadioButton"/>. Wires up the click handlers and such.
    /// </summary>
    [ValueConversion(typeof(System.Collections.IEnumerable), typeof(bool))]
    internal sealed class ChoiceToRadioButtonConverter : IValueConverter
    {
        /// <summary>
        /// Called once per choice on every Convert, so each conversion yields fresh buttons.
        /// </summary>
        private System.Func<FuseShellRadioButton> CreateRadioButton { get; }

        public ChoiceToRadioButtonConverter(System.Func<FuseShellRadioButton> createRadioButton)
        {
            CreateRadioButton = createRadioButton;
        }

        #region IValueConverter Members

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A non-enumerable value, including null, yields null rather than an empty list.
            if (!(value is System.Collections.IEnumerable collection))
            {
                return null;
            }

            var choices = new List<FuseShellRadioButton>();

            // Items of other types are skipped; an empty collection yields an empty list.
            foreach (var choice in collection.OfType<ChoiceCommandParameterChoice>())
            {
                var radioButton = CreateRadioButton();

                // note that in normal t-radio fashion it's the click action that changes the value, not the selected state
                radioButton.Click += HandleRadioClick;

                radioButton.Margin = new System.Windows.Thickness(2d);
                // Makes the "Label" binding below resolve against this choice.
                radioButton.DataContext = choice;

                radioButton.SetBinding(ContentControl.ContentProperty, new Binding("Label"));
                // The source is found by walking up to the nearest FuseShellRadioGroup, so this
                // binding only resolves once the button sits under such a group.
                radioButton.SetBinding(ToggleButton.IsCheckedProperty, new Binding("CommandParameter.Chosen")
                {
                    Converter = new IsEqualConverter(),
                    ConverterParameter = choice.Value,
                    RelativeSource = new System.Windows.Data.RelativeSource(System.Windows.Data.RelativeSourceMode.FindAncestor, typeof(FuseShellRadioGroup), 1)
                });

                choices.Add(radioButton);
            }

            return choices;
        }

        private static void HandleRadioClick(object sender, System.Windows.RoutedEventArgs routedEventArgs)
        {
            var root = (sender as FuseShellRadioButton).FindAncestorOfType<FuseShellRadioGroup>();

            // The null check covers a button with no FuseShellRadioGroup ancestor; clicks are
            // ignored unless the group carries a ChoiceCommandParameter.
            if (root?.CommandParameter is ChoiceCommandParameter)
            {
                CommandHelpers.ExecuteCommandSource(root);
            }
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The conversion is one-way only.
            throw new System.NotSupportedException();
        }

        #endregion IValueConverter Members
    }
}
