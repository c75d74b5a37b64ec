using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Diagnostics.CodeAnalysis;
using System.Resources;
using System.Windows.Resources;
using System.Windows.Automation.Peers;
using System.Security;
using NationalInstruments.Core;
using NationalInstruments.Controls;
using NationalInstruments.DataTypes;

namespace NationalInstruments.FuseControls
{
    #nullable disable
    /// <summary>
    /// Implements a <see cref="NumericTextBox"/> control for editing timestamps in a control shell.
    /// </summary>
    public class FuseShellTimeStampTextBoxPrecisionTimeSpan : NumericTextBoxPrecisionTimeSpan, ICommandSourceEx
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FuseShellTimeStampTextBoxPrecisionTimeSpan"/> control.
        /// </summary>
        public FuseShellTimeStampTextBoxPrecisionTimeSpan()
        {
            // ExecuteIfNecessary only acts on a ValueCommandParameter, so replacing this with
            // another parameter type turns off execution on bound updates.
            CommandParameter = new ValueCommandParameter();
            // WPF raises SourceUpdated only for bindings that set NotifyOnSourceUpdated, so a
            // binding without it never reaches ExecuteIfNecessary.
            SourceUpdated += ExecuteIfNecessary;
        }

        /// <summary>
        /// static constructor to register the dependency properties and the default style key
        /// </summary>
        static FuseShellTimeStampTextBoxPrecisionTimeSpan()
        {
            // Registering the Command Property
            CommandProperty = DependencyProperty.Register("Command", typeof(ICommand),
                typeof(FuseShellTimeStampTextBoxPrecisionTimeSpan), new FrameworkPropertyMetadata(null, OnCommandChanged));
            // Registering the CommandParameter Property
            CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object),
                typeof(FuseShellTimeStampTextBoxPrecisionTimeSpan), new PropertyMetadata(null,
                OnCommandParameterChanged));
            // Registering the CommandTarget Property
            CommandTargetProperty = DependencyProperty.Register("CommandTarget", typeof(IInputElement),
                typeof(FuseShellTimeStampTextBoxPrecisionTimeSpan), new PropertyMetadata(null));

            // State has no change callback, and nothing in this class reads it.
            StateProperty = DependencyProperty.Register("State", typeof(string),
                typeof(FuseShellTimeStampTextBoxPrecisionTimeSpan), new PropertyMetadata(null));

            // Makes the control look up a default style keyed by its own type instead of
            // inheriting the base text box style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FuseShellTimeStampTextBoxPrecisionTimeSpan),
                new FrameworkPropertyMetadata(typeof(FuseShellTimeStampTextBoxPrecisionTimeSpan)));
        }

        #endregion Constructors

        #region Private Methods

        private void HookCommand(ICommand command)
        {
            // The delegate is kept in a field so UnhookCommand can remove this exact instance. A
            // fresh lambda there would not match and would leave the old subscription in place.
            _canExecuteChangedHandler = (_, _) => UpdateCanExecute();
            command.CanExecuteChanged += _canExecuteChangedHandler;
            // Sets IsEnabled straight away instead of waiting for the command's first
            // CanExecuteChanged.
            UpdateCanExecute();
        }

        private void UnhookCommand(ICommand command)
        {
            if (_canExecuteChangedHandler != null)
            {
                command.CanExecuteChanged -= _canExecuteChangedHandler;
                _canExecuteChangedHandler = null;
            }

            UpdateCanExecute();
        }

        private void UpdateCanExecute()
        {
            // This overwrites IsEnabled on every CanExecute change, so any value set elsewhere
            // lasts only until the next change.
            IsEnabled = CommandHelpers.CanExecuteCommandSource(this);
        }

        #endregion Private Methods

        #region Protected Methods

        /// <summary>
        /// Method that provides additional processing when keyboard focus arrives at this shell timestamp textbox.
        /// </summary>
        /// <param name="e">Event data for the <see cref="Keyboard.GotKeyboardFocus"/> event.</param>
        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            // Keyboard focus events are routed, so this also fires when focus moves to a
            // descendant. The mode is updated only when this control itself is the new focus.
            if (ReferenceEquals(e.NewFocus, this))
            {
                UpdateInteractionMode(this);
            }
        }

        /// <summary>
        /// Method that provides additional processing when keyboard focus is leaving this shell timestamp textbox.
        /// </summary>
        /// <param name="e">Event data for the <see cref="Keyboard.LostKeyboardFocus"/> event.</param>
        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            // Same check as on focus gain: only focus leaving this control itself changes the
            // mode.
            if (ReferenceEquals(e.OldFocus, this))
            {
                UpdateInteractionMode(this);
            }
        }

        #endregion

        #region Private Methods

        private void ExecuteIfNecessary(object sender, DataTransferEventArgs e)
        {
            // SourceUpdated comes after an edit of Value was written into the parameter, so the
            // two already agree here; a value coming from the parameter raises no SourceUpdated.
            // Any other parameter type never runs the command from a source update.
            if (CommandParameter is ValueCommandParameter)
            {
                CommandHelpers.ExecuteCommandSource(this);
            }
        }

        /// <summary>
        /// Updates the control mode of the shell timestamp control based on the keyboard focus state
        /// and context.
        /// </summary>
        /// <param name="timestampTextBox">The shell timestamp control</param>
        public static void UpdateInteractionMode(FuseShellTimeStampTextBoxPrecisionTimeSpan timestampTextBox)
        {
            // The mode follows IsKeyboardFocusWithin rather than the event, so gain and loss share
            // one rule.
            if (timestampTextBox.IsKeyboardFocusWithin)
            {
                // Put the control in numeric edit mode, so the up/down arrow keys control the numeric fields.
                timestampTextBox.InteractionMode |= NumericTextBoxInteractionModes.ArrowKeys;
            }
            else
            {
                // Put the control back into inactivated mode.
                timestampTextBox.InteractionMode &= ~NumericTextBoxInteractionModes.ArrowKeys;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Create a new <see cref="NumericTextBoxPrecisionTimeSpan"/>
        /// </summary>
        /// <param name="command"><see cref="ICommandEx"/> command to execute when the value is changed</param>
        /// <param name="valueType"><see cref="NIType"/> value type to use</param>
        /// <returns>The created timestamp text box</returns>
        public static ICommandSourceEx CreateTimeStampNumericTextBox(ICommandEx command, NIType valueType)
		{
            // Only timestamp types are accepted. Any other type throws, and the message includes
            // the type.
            if (!valueType.IsTimestamp())
            {
                throw new InvalidOperationException("Unknown shell item type: " + valueType);
            }

            // Minimum and Maximum span the whole PrecisionTimeSpan range, so the control adds no
            // narrower limit of its own.
            return new FuseShellTimeStampTextBoxPrecisionTimeSpan
                   {
                       Minimum = PrecisionTimeSpan.MinValue,
                       Maximum = PrecisionTimeSpan.MaxValue,
                       Interval = new PrecisionTimeSpan(1L, 0L),
                       Command = command
                   };
        }

        #endregion Methods

        #region Properties

        #region Command Property

        /// <summary>
        /// command dependency property
        /// </summary>
        public static readonly DependencyProperty CommandProperty;

        /// <summary>
        /// CLR accesors for command property
        /// </summary>
        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        private static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctl = (FuseShellTimeStampTextBoxPrecisionTimeSpan)d;
            var oldCommand = (ICommand)e.OldValue;
            var newCommand = (ICommand)e.NewValue;

            // The old command is unhooked before the new one is hooked because the single handler
            // field can track only one subscription at a time.
            if (oldCommand != null)
            {
                ctl.UnhookCommand(oldCommand);
            }

            BaseCommandParameter.HandleCommandChanged(d, e);

            if (newCommand != null)
            {
                ctl.HookCommand(newCommand);
            }
        }

        private EventHandler _canExecuteChangedHandler;

        #endregion Command Property
        #region CommandParameter Property

        /// <summary>
        /// CommandParameter dependency property
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty;

        /// <summary>
        /// CLR accesors for CommandParameter property
        /// </summary>
        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        private static void OnCommandParameterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            _ = (FuseShellTimeStampTextBoxPrecisionTimeSpan)d;
            _ = e.OldValue;
            _ = e.NewValue;

            BaseCommandParameter.HandleCommandParameterChanged(d, e);
        }

        #endregion CommandParameter Property
        #region CommandTarget Property

        /// <summary>
        /// CommandTarget dependency property
        /// </summary>
        public static readonly DependencyProperty CommandTargetProperty;

        /// <summary>
        /// CLR accesors for CommandTarget property
        /// </summary>
        public IInputElement CommandTarget
        {
            get => (IInputElement)GetValue(CommandTargetProperty);
            set => SetValue(CommandTargetProperty, value);
        }

        #endregion CommandTarget Property

        #region State Property

        /// <summary>
        /// State dependency property
        /// </summary>
        public static readonly DependencyProperty StateProperty;

        /// <summary>
        /// CLR accesors for State property
        /// </summary>
        public string State
        {
            get => (string)GetValue(StateProperty);
            set => SetValue(StateProperty, value);
        }

        #endregion State Property

        #endregion Properties
    }
}
