using System.Windows;
using System.Windows.Controls;
using NationalInstruments.Core;

namespace NationalInstruments.FuseControls
{
    /// <summary>
    /// Radio button of a <see cref="FuseShellRadioGroup"/>, made by its CreateRadioButton and wired
    /// by <see cref="ChoiceToRadioButtonConverter"/>.
    /// </summary>
    public class FuseShellRadioButton : RadioButton
    {
        /// <summary>
        /// Initializes the <see cref="FuseShellRadioButton"/> class.
        /// </summary>
        static FuseShellRadioButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FuseShellRadioButton), new FrameworkPropertyMetadata(typeof(FuseShellRadioButton)));
        }

        /// <summary>
        /// A click changes the group's value, not the checked state: the group's Chosen becomes
        /// this button's choice value, and the checked state of every button follows it through
        /// its binding. The Click raised after this runs the group's command.
        /// </summary>
        protected override void OnToggle()
        {
            if (this.FindAncestorOfType<FuseShellRadioGroup>()?.CommandParameter is ChoiceCommandParameter parameter &&
                DataContext is ChoiceCommandParameterChoice choice)
            {
                parameter.Chosen = choice.Value;
            }
        }
    }
}
