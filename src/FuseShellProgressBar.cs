/*
 * A linear progress bar that also acts as a command source: its IsEnabled follows the Command's
 * CanExecute result and is refreshed whenever the command raises CanExecuteChanged. A command
 * change runs unhook, BaseCommandParameter.HandleCommandChanged and hook, in that order. Parameter
 * changes go to BaseCommandParameter.HandleCommandParameterChanged. Each instance starts with a
 * ValueCommandParameter holding 0.0 as its current CommandParameter.
 */
using System;
using System.Windows;
using System.Windows.Input;
using NationalInstruments.Core;
using NationalInstruments.Controls;

namespace NationalInstruments.FuseControls
{
  /// <summary>
  /// Fuse linear progress bar with support for commands
  /// </summary>
  public class FuseShellProgressBar : LVLinearProgressBar, ICommandSourceEx
  {
    /// <summary>
    /// Identifies the <see cref="P:NationalInstruments.FuseControls.FuseShellProgressBar.Command" /> dependency property.
    /// </summary>
    /// <value>The identifier.</value>
    public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(nameof (Command), typeof (ICommand), typeof (FuseShellProgressBar), (PropertyMetadata) new FrameworkPropertyMetadata((object) null, new PropertyChangedCallback(FuseShellProgressBar.OnCommandChanged)));

    /// <summary>
    /// The delegate currently attached to the command's CanExecuteChanged, kept so the same
    /// instance can be detached; null when none is attached.
    /// </summary>
    private EventHandler _canExecuteChangedHandler;

    /// <summary>Gets or sets a command.</summary>
    /// <value>The command.</value>
    public ICommand Command
    {
      get => (ICommand) this.GetValue(FuseShellProgressBar.CommandProperty);
      set => this.SetValue(FuseShellProgressBar.CommandProperty, (object) value);
    }

    private static void OnCommandChanged(
      DependencyObject d,
      DependencyPropertyChangedEventArgs e)
    {
      FuseShellProgressBar fuseShellProgressBar = (FuseShellProgressBar) d;
      // Null old values fail the type pattern, so nothing is unhooked the first time a command is
      // set.
      if (e.OldValue is ICommand oldValue)
        fuseShellProgressBar.UnhookCommand(oldValue);
      // Runs for every change, including a change to null, before any subscription to the new
      // command exists.
      BaseCommandParameter.HandleCommandChanged(d, e);
      // Clearing the command ends here; the earlier UnhookCommand call has already re-evaluated
      // IsEnabled against the null Command.
      if (!(e.NewValue is ICommand newValue))
        return;
      fuseShellProgressBar.HookCommand(newValue);
    }

    private void HookCommand(ICommand command)
    {
      // Kept in the field because -= needs the same delegate instance that += received.
      this._canExecuteChangedHandler = (EventHandler) ((o, args) => this.UpdateCanExecute());
      command.CanExecuteChanged += this._canExecuteChangedHandler;
      // Brings IsEnabled in line with the new command right away.
      this.UpdateCanExecute();
    }

    private void UnhookCommand(ICommand command)
    {
      if (this._canExecuteChangedHandler != null)
      {
        command.CanExecuteChanged -= this._canExecuteChangedHandler;
        this._canExecuteChangedHandler = (EventHandler) null;
      }
      // Runs whether or not a handler was attached; Command already returns the new value inside
      // the change callback.
      this.UpdateCanExecute();
    }

    /// <summary>
    /// Each call writes IsEnabled directly, so the command's CanExecute result overrides any other
    /// setting.
    /// </summary>
    private void UpdateCanExecute() => this.IsEnabled = CommandHelpers.CanExecuteCommandSource((ICommandSourceEx) this);

    /// <summary>
    /// Identifies the <see cref="P:NationalInstruments.FuseControls.FuseShellProgressBar.CommandParameter" /> dependency property.
    /// </summary>
    /// <value>The identifier.</value>
    public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register(nameof (CommandParameter), typeof (object), typeof (FuseShellProgressBar), new PropertyMetadata((object) null, new PropertyChangedCallback(FuseShellProgressBar.OnCommandParameterChanged)));

    /// <summary>Gets or sets the command parameter.</summary>
    /// <value>The command parameter.</value>
    public object CommandParameter
    {
      get => this.GetValue(FuseShellProgressBar.CommandParameterProperty);
      set => this.SetValue(FuseShellProgressBar.CommandParameterProperty, value);
    }

    private static void OnCommandParameterChanged(
      DependencyObject d,
      DependencyPropertyChangedEventArgs e)
    {
      FuseShellProgressBar fuseShellProgressBar = (FuseShellProgressBar) d;
      object obj1 = e.OldValue;
      object obj2 = e.NewValue;
      // The change is forwarded as is to BaseCommandParameter.HandleCommandParameterChanged.
      BaseCommandParameter.HandleCommandParameterChanged(d, e);
    }

    /// <summary>
    /// Identifies the <see cref="P:NationalInstruments.FuseControls.FuseShellProgressBar.CommandTarget" /> dependency property.
    /// </summary>
    /// <value>The identifier.</value>
    public static readonly DependencyProperty CommandTargetProperty = DependencyProperty.Register(nameof (CommandTarget), typeof (IInputElement), typeof (FuseShellProgressBar), new PropertyMetadata((PropertyChangedCallback) null));

    /// <summary>Gets or sets the Command target.</summary>
    /// <value>The Command target.</value>
    public IInputElement CommandTarget
    {
      get => (IInputElement) this.GetValue(FuseShellProgressBar.CommandTargetProperty);
      set => this.SetValue(FuseShellProgressBar.CommandTargetProperty, (object) value);
    }

    /// <summary>
    /// Identifies the <see cref="P:NationalInstruments.FuseControls.FuseShellProgressBar.State" /> dependency property.
    /// </summary>
    /// <value>The identifier.</value>
    public static readonly DependencyProperty StateProperty = DependencyProperty.Register(nameof (State), typeof (string), typeof (FuseShellProgressBar), new PropertyMetadata((PropertyChangedCallback) null));

    /// <summary>Gets or sets the state.</summary>
    /// <value>The state.</value>
    public string State
    {
      get => (string) this.GetValue(FuseShellProgressBar.StateProperty);
      set => this.SetValue(FuseShellProgressBar.StateProperty, (object) value);
    }

    /// <summary>
    /// Makes WPF use a default style keyed by FuseShellProgressBar instead of the
    /// LVLinearProgressBar style.
    /// </summary>
    static FuseShellProgressBar() => FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof (FuseShellProgressBar), (PropertyMetadata) new FrameworkPropertyMetadata((object) typeof (FuseShellProgressBar)));

    /// <summary>
    /// Initializes a new instance of the <see cref="T:NationalInstruments.FuseControls.FuseShellProgressBar" />
    /// class.
    /// </summary>
    public FuseShellProgressBar() => this.SetCurrentValue(FuseShellProgressBar.CommandParameterProperty, (object) new ValueCommandParameter()
    {
      // The starting value is a boxed double 0.0. Unlike SetValue in the other controls,
      // SetCurrentValue changes the effective value without setting a local value, so a style or
      // binding for CommandParameter can still take effect.
      Value = (object) 0.0
    });
  }
}
