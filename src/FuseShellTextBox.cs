using NationalInstruments.Controls;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Core;
using System;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;

namespace NationalInstruments.FuseControls
{
    /// <summary>
    /// Control that represents a Fuse shell TextBox.
    /// </summary>
    public class FuseShellTextBox : StringControl, ICommandSourceEx, ICommitableEditControl
    {
        #region public static members

        /// <summary>
        /// DependencyProperty for Command property.
        /// </summary>
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
            "Command",
             typeof(System.Windows.Input.ICommand),
            typeof(FuseShellTextBox),
            new FrameworkPropertyMetadata(null, OnCommandChanged));

        /// <summary>
        /// DependencyProperty for CommandParameter property.
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(FuseShellTextBox), new PropertyMetadata(null, OnCommandParameterChanged));

        /// <summary>
        /// DependencyProperty for CommandTarget property.
        /// </summary>
        public static readonly DependencyProperty CommandTargetProperty = DependencyProperty.Register("CommandTarget", typeof(IInputElement), typeof(FuseShellTextBox), new PropertyMetadata(null));

        /// <summary>
        /// DependencyProperty for State property.
        /// </summary>
        public static readonly DependencyProperty StateProperty = DependencyProperty.Register("State", typeof(string), typeof(FuseShellTextBox), new PropertyMetadata(null));

        #endregion

        private EventHandler _canExecuteChangedHandler;
        private bool _updatingTextFromIME = false;
        /// <summary>
        /// Shared by the focus-loss and explicit commit paths to block re-entry between them.
        /// </summary>
        private readonly ScopedFlag _committingText = new("Currently commiting text changes.");


        /// <summary>
        /// Gets or sets the command that is executed on TextBox commit.
        /// </summary>
        public System.Windows.Input.ICommand Command
        {
            get
            {
                return (System.Windows.Input.ICommand)GetValue(CommandProperty);
            }
            set
            {
                SetValue(CommandProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the CommandParameter.
        /// </summary>
        public object CommandParameter
        {
            get
            {
                return GetValue(CommandParameterProperty);
            }
            set
            {
                SetValue(CommandParameterProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the target element on which to fire the command.
        /// </summary>
        public IInputElement CommandTarget
        {
            get
            {
                return (IInputElement)GetValue(CommandTargetProperty);
            }
            set
            {
                SetValue(CommandTargetProperty, value);
            }
        }

        /// <summary>
        /// Gets or set the indicator propagated from IScpiExceptions.
        /// </summary>
        public string State
        {
            get
            {
                return (string)GetValue(StateProperty);
            }
            set
            {
                SetValue(StateProperty, value);
            }
        }


        #region property implementations

        /// <summary>
        /// Creates binding for text, state, and italicize when a command is attached.
        /// </summary>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        private void OnCommandChanged(System.Windows.Input.ICommand oldValue, System.Windows.Input.ICommand newValue)
        {
            if (newValue != null)
            {
                // A binding the user has already set wins. The default bindings are added only for
                // properties that have none.
                if (GetBindingExpression(TextProperty) == null)
                {
                    // RelativeSource Self makes the path follow whatever CommandParameter
                    // currently holds, so replacing the parameter retargets Text, State and
                    // FontStyle without rebinding.
                    Binding binding = new(nameof(CommandParameter) + "." + nameof(TextCommandParameter.Text));
                    binding.RelativeSource = RelativeSource.Self;
                    SetBinding(TextProperty, binding);
                }
                if (GetBindingExpression(StateProperty) == null)
                {
                    Binding binding = new(nameof(CommandParameter) + "." + nameof(TextCommandParameter.State));
                    binding.RelativeSource = RelativeSource.Self;
                    SetBinding(StateProperty, binding);
                }
                if (GetBindingExpression(FontStyleProperty) == null)
                {
                    Binding binding = new(nameof(CommandParameter) + "." + nameof(TextCommandParameter.Italicize));
                    binding.RelativeSource = RelativeSource.Self;
                    binding.Converter = new BooleanToItalicFontConverter();
                    SetBinding(FontStyleProperty, binding);
                }
            }
        }

        /// <summary>
        /// Method called when the Command dependency property changed.
        /// </summary>
        /// <param name="d">DependencyObject of property that changed.</param>
        /// <param name="e">DependencyPropertyChangedEventArgs</param>
        private static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FuseShellTextBox source = (FuseShellTextBox)d;
            var oldCommand = (System.Windows.Input.ICommand)e.OldValue;
            var newCommand = (System.Windows.Input.ICommand)e.NewValue;

            // Unhook the old command before hooking the new one. There is a single handler field,
            // so hooking first would overwrite it and leave the old command's handler attached.
            if (oldCommand != null)
            {
                source.UnhookCommand(oldCommand);
            }

            BaseCommandParameter.HandleCommandChanged(d, e);

            if (newCommand != null)
            {
                source.HookCommand(newCommand);
            }
            source.OnCommandChanged(oldCommand, newCommand);
        }

        /// <summary>
        /// Hook the CanExecute change handler for a command and update IsEnabled.
        /// </summary>
        /// <param name="command">ICommand to hook up for CanExcute changes.</param>
        private void HookCommand(System.Windows.Input.ICommand command)
        {
            // Keep the delegate instance so UnhookCommand can remove exactly this handler. A fresh
            // lambda would not match the one added here.
            _canExecuteChangedHandler = (o, args) => UpdateCanExecute();
            command.CanExecuteChanged += _canExecuteChangedHandler;
            UpdateCanExecute();
        }

        /// <summary>
        /// Unhook the CanExecute change handler from a command.
        /// </summary>
        /// <param name="command">ICommand to unhook CanExcute changes from.</param>
        private void UnhookCommand(System.Windows.Input.ICommand command)
        {
            if (_canExecuteChangedHandler != null)
            {
                command.CanExecuteChanged -= _canExecuteChangedHandler;
                _canExecuteChangedHandler = null;
            }

            // Re-evaluate after detaching so IsEnabled no longer reflects the old command.
            UpdateCanExecute();
        }

        /// <summary>
        /// Method called when the CommandParameter dependency property changed.
        /// </summary>
        /// <param name="d">DependencyObject of property that changed.</param>
        /// <param name="e">DependencyPropertyChangedEventArgs</param>
        private static void OnCommandParameterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FuseShellTextBox source = (FuseShellTextBox)d;
            object oldCommandParameter = e.OldValue;
            object newCommandParameter = e.NewValue;

            BaseCommandParameter.HandleCommandParameterChanged(d, e);
        }

        /// <summary>
        /// Update IsEnabled for the ShellTextBox.
        /// </summary>
        private void UpdateCanExecute()
        {
            // IsEnabled tracks CanExecute, so a command that cannot run disables the whole box,
            // typing included.
            IsEnabled = CommandHelpers.CanExecuteCommandSource(this);
        }

        #endregion

        /// <summary>
        /// Static constructor.
        /// </summary>
        static FuseShellTextBox()
        {
            // Override the default style to use FuseShellTextBox
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(FuseShellTextBox), new FrameworkPropertyMetadata(typeof(FuseShellTextBox)));
        }

        /// <summary>
        /// Create an instance of a Fuse ShellTextBox.
        /// </summary>
        public FuseShellTextBox()
        {
            // Each instance gets its own parameter. A reference default in property metadata would
            // be shared by every text box. Setting it here also gives the default bindings a
            // target before any Command is assigned.
            this.CommandParameter = new TextCommandParameter();
            // Alt+Back is added for undo. Ctrl+Shift+Z and Alt+Shift+Back both map to redo.
            InputBindings.Add(new System.Windows.Input.InputBinding(System.Windows.Input.ApplicationCommands.Undo, new System.Windows.Input.KeyGesture(System.Windows.Input.Key.Back, System.Windows.Input.ModifierKeys.Alt)));
            InputBindings.Add(new System.Windows.Input.InputBinding(System.Windows.Input.ApplicationCommands.Redo, new System.Windows.Input.KeyGesture(System.Windows.Input.Key.Z, System.Windows.Input.ModifierKeys.Control | System.Windows.Input.ModifierKeys.Shift)));
            InputBindings.Add(new System.Windows.Input.InputBinding(System.Windows.Input.ApplicationCommands.Redo, new System.Windows.Input.KeyGesture(System.Windows.Input.Key.Back, System.Windows.Input.ModifierKeys.Alt | System.Windows.Input.ModifierKeys.Shift)));
        }

        /// <summary>
        /// Enhanced default IME behavior with support for the CommandTextBox UpdateSourceTrigger types.
        /// </summary>
        /// <param name="e">TextCompositionEventArgs</param>
        protected override void OnTextInput(System.Windows.Input.TextCompositionEventArgs e)
        {
            // A key flagged in OnPreviewKeyDown already ran the command from the TextChanged
            // that base.OnTextInput raises, so it is not run a second time here.
            var executedOnTextChanged = _updatingTextFromIME;
            base.OnTextInput(e);

            var bindingExpression = GetBindingExpression(TextProperty);
            // Per-keystroke execution happens only with a PropertyChanged trigger. Other triggers
            // wait for Enter, focus loss or CommitPendingEdits.
            if (!executedOnTextChanged && bindingExpression != null && bindingExpression.ParentBinding.UpdateSourceTrigger == UpdateSourceTrigger.PropertyChanged)
            {
                ExecuteCommandAndMaintainCaretIndex();
            }
        }

        /// <summary>
        /// Deferred IME CommandParameter.Text update.
        /// This method will implement support for IME inputs when the textbox's
        /// UpdateSourceTrigger is set to PropertyChanged.
        /// This implements IME correctly since the Text property driving the
        /// command execution is the very last thing to change during text composition.
        /// </summary>
        /// <param name="e">TextChangedEventArgs.</param>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (_updatingTextFromIME)
            {
                // Clear the flag first, so a command that rewrites Text does not run again from
                // the nested TextChanged; execution runs once per flagged key.
                _updatingTextFromIME = false;
                ExecuteCommandAndMaintainCaretIndex();
            }
        }

        /// <summary>
        /// Set flag indicating that the current PreviewKeyDown is an IME event.
        /// </summary>
        /// <param name="e">KeyEventArgs.</param>
        protected override void OnPreviewKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            // The flag is set only for keys the input method did not process, and only with a
            // PropertyChanged trigger. The next TextChanged consumes it.
            if (e.ImeProcessedKey == System.Windows.Input.Key.None)
            {
                var bindingExpression = GetBindingExpression(TextProperty);
                if (bindingExpression != null && bindingExpression.ParentBinding.UpdateSourceTrigger == UpdateSourceTrigger.PropertyChanged)
                {
                    _updatingTextFromIME = true;
                }
            }
        }

        /// <summary>
        /// Executes the command when ENTER key is down.
        /// </summary>
        /// <param name="e">KeyEventArgs</param>
        protected override void OnKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            // Enter commits in a single-line box. In a multi-line box, Ctrl+Enter commits so plain
            // Enter can still insert a newline.
            if (e.Key == System.Windows.Input.Key.Enter && (!AcceptsReturn || KeyboardHelpers.IsCtrlKeyDown()))
            {
                UpdateBindingSourceAndExecuteIfNecessary(false);
                // Move focus only if this box still holds it after the command ran.
                if (KeyboardHelpers.FocusedElement == this)
                {
                    this.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Next));
                }
            }
            // Base handling runs after the commit, so Enter still reaches the TextBox.
            base.OnKeyDown(e);
        }
        #region ICommitableEditControl Implementation

        /// <summary>
        /// Commit all pending edits to the model on IsKeyboardFocusWithinChanged.
        /// </summary>
        /// <param name="e">DependencyPropertyChangedEventArgs</param>
        protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
        {
            // The commit can move focus, which re-enters here. CommitPendingEdits shares this
            // flag, so a commit already in progress is not run a second time by the focus change.
            if (_committingText.IsSet)
            {
                return;
            }

            using (_committingText.SetFlag())
            {
                base.OnIsKeyboardFocusWithinChanged(e);

                // Commit only when focus leaves the control, not when it arrives.
                if ((bool)e.OldValue && !(bool)e.NewValue)
                {
                    // Holding Escape while focus leaves keeps the source update but skips the
                    // command.
                    UpdateBindingSourceAndExecuteIfNecessary(System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.Escape));
                }
            }
        }

        /// <summary>
        /// Updatesthe source and executes the command if the text differs from the command parameters text.
        /// </summary>
        /// <param name="cancelEdits">True if edits should be canceled.</param>
        private void UpdateBindingSourceAndExecuteIfNecessary(bool cancelEdits)
        {
            var param = CommandParameter as TextCommandParameter;
            // Compare before updating the source. Once the default Text binding from
            // OnCommandChanged writes Text into CommandParameter.Text, the two would match and the
            // command would never run. The ordinal comparison means a case-only change still
            // counts as an edit.
            var executeCommand = !cancelEdits && param != null && !String.Equals(param.Text, Text, StringComparison.Ordinal);
            // The source is pushed even when cancelEdits is true. Cancelling only stops the
            // command from executing.
            UpdateBindingSource();
            if (executeCommand)
            {
                CommandHelpers.ExecuteCommandSource(this);
            }
        }

        /// <summary>
        /// Updates the source if the TextProperty has a binding expression.
        /// Wrapper method to prevent BindingExpression overhead during commits.
        /// </summary>
        private void UpdateBindingSource()
        {
            // Without a Text binding there is nothing to push, but
            // UpdateBindingSourceAndExecuteIfNecessary can still execute the command.
            BindingExpression bindingExpression = GetBindingExpression(TextProperty);
            if (bindingExpression == null)
            {
                return;
            }

            bindingExpression.UpdateSource();
        }

        /// <summary>
        /// Executes the command and calls CanExecute immediately thereafter.
        /// Maintains CaredIndex when CanExecuteCommandSource maintaining input focus.
        /// </summary>
        private void ExecuteCommandAndMaintainCaretIndex()
        {
            // The command may rewrite Text through its parameter, which moves the caret. For
            // example, with the caret at 3 in "abcdef", a rewrite that resets it gets it put back
            // to 3.
            int caretIndex = this.CaretIndex;
            CommandHelpers.ExecuteCommandSource(this);
            // Restore the caret only while the user is still editing here. Focus that has moved
            // away is left alone.
            if (IsKeyboardFocusWithin)
            {
                CommandHelpers.CanExecuteCommandSource(this);
                if (caretIndex != this.CaretIndex)
                {
                    // Commands that modify text usually reset the caret index to a
                    // position within the new text. Not what we want.
                    this.CaretIndex = caretIndex;
                }
            }
        }

        /// <summary>
        /// Commit pending text updates.
        /// </summary>
        public void CommitPendingEdits()
        {
            if (_committingText.IsSet)
            {
                return;
            }

            // The flag is released even if the command throws, so later commits are not blocked.
            using (_committingText.SetFlag())
            {
                UpdateBindingSourceAndExecuteIfNecessary(false);
            }
        }
        #endregion
    }
}
