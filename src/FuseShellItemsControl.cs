/*
 * An ItemsControl that acts as a command source: it enables or disables itself from its Command's
 * CanExecute state and creates its own BaseCommandParameter. Changing Command unsubscribes from
 * the old command, forwards the change to BaseCommandParameter and then subscribes to the new one.
 * Subscribing re-evaluates IsEnabled at once, and every later CanExecuteChanged repeats that
 * evaluation. Parameter changes are forwarded to BaseCommandParameter as well. Nothing else is
 * bound after a command change.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using NationalInstruments.Core;

namespace NationalInstruments.FuseControls
{
  /// <summary>FuseShellItemsControl.</summary>
  public class FuseShellItemsControl : ItemsControl, ICommandSourceEx
  {
    /// <summary>
    /// Identifies the <see cref="P:NationalInstruments.FuseControls.FuseShellItemsControl.Command" /> dependency property.
    /// </summary>
    /// <value>The identifier.</value>
    public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(nameof (Command), typeof (ICommand), typeof (FuseShellItemsControl), (PropertyMetadata) new FrameworkPropertyMetadata((object) null, new PropertyChangedCallback(FuseShellItemsControl.OnCommandChanged)));

    /// <summary>
    /// The one CanExecuteChanged delegate currently subscribed, kept so it can be removed by
    /// reference; null from UnhookCommand until the next HookCommand.
    /// </summary>
    private EventHandler _canExecuteChangedHandler;

    /// <summary>Gets or sets a command.</summary>
    /// <value>The command.</value>
    public ICommand Command
    {
      get => (ICommand) this.GetValue(FuseShellItemsControl.CommandProperty);
      set => this.SetValue(FuseShellItemsControl.CommandProperty, (object) value);
    }

    private static void OnCommandChanged(
      DependencyObject d,
      DependencyPropertyChangedEventArgs e)
    {
      FuseShellItemsControl fuseShellItemsControl = (FuseShellItemsControl) d;
      // The type pattern fails on null, so the first assignment of a command has nothing to
      // unhook.
      if (e.OldValue is ICommand oldValue)
        fuseShellItemsControl.UnhookCommand(oldValue);
      // Called between unhook and hook and before the null check below, so BaseCommandParameter
      // sees every change, including clearing the command.
      BaseCommandParameter.HandleCommandChanged(d, e);
      // With a null new value the method stops here, and IsEnabled keeps the result UnhookCommand
      // just computed against the now-empty Command.
      if (!(e.NewValue is ICommand newValue))
        return;
      fuseShellItemsControl.HookCommand(newValue);
    }

    private void HookCommand(ICommand command)
    {
      // A new delegate is created on each hook and written to the field, which UnhookCommand has
      // already cleared whenever an old command was subscribed.
      this._canExecuteChangedHandler = (EventHandler) ((o, args) => this.UpdateCanExecute());
      command.CanExecuteChanged += this._canExecuteChangedHandler;
      // Immediate evaluation so the enabled state is right before the command raises any event.
      this.UpdateCanExecute();
    }

    private void UnhookCommand(ICommand command)
    {
      if (this._canExecuteChangedHandler != null)
      {
        command.CanExecuteChanged -= this._canExecuteChangedHandler;
        this._canExecuteChangedHandler = (EventHandler) null;
      }
      // Re-evaluates even when nothing was subscribed; at this point Command already reads the new
      // value.
      this.UpdateCanExecute();
    }

    /// <summary>
    /// The result of CommandHelpers.CanExecuteCommandSource goes straight to IsEnabled, replacing
    /// any value set elsewhere.
    /// </summary>
    private void UpdateCanExecute() => this.IsEnabled = CommandHelpers.CanExecuteCommandSource((ICommandSourceEx) this);

    /// <summary>
    /// Identifies the <see cref="P:NationalInstruments.FuseControls.FuseShellItemsControl.CommandParameter" /> dependency property.
    /// </summary>
    /// <value>The identifier.</value>
    public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register(nameof (CommandParameter), typeof (object), typeof (FuseShellItemsControl), new PropertyMetadata((object) null, new PropertyChangedCallback(FuseShellItemsControl.OnCommandParameterChanged)));

    /// <summary>Gets or sets the command parameter.</summary>
    /// <value>The command parameter.</value>
    public object CommandParameter
    {
      get => this.GetValue(FuseShellItemsControl.CommandParameterProperty);
      set => this.SetValue(FuseShellItemsControl.CommandParameterProperty, value);
    }

    private static void OnCommandParameterChanged(
      DependencyObject d,
      DependencyPropertyChangedEventArgs e)
    {
      FuseShellItemsControl fuseShellItemsControl = (FuseShellItemsControl) d;
      object obj1 = e.OldValue;
      object obj2 = e.NewValue;
      // Forwards the change unchanged to BaseCommandParameter.HandleCommandParameterChanged.
      BaseCommandParameter.HandleCommandParameterChanged(d, e);
    }

    /// <summary>
    /// Identifies the <see cref="P:NationalInstruments.FuseControls.FuseShellItemsControl.CommandTarget" /> dependency property.
    /// </summary>
    /// <value>The identifier.</value>
    public static readonly DependencyProperty CommandTargetProperty = DependencyProperty.Register(nameof (CommandTarget), typeof (IInputElement), typeof (FuseShellItemsControl), new PropertyMetadata((PropertyChangedCallback) null));

    /// <summary>Gets or sets the Command target.</summary>
    /// <value>The Command target.</value>
    public IInputElement CommandTarget
    {
      get => (IInputElement) this.GetValue(FuseShellItemsControl.CommandTargetProperty);
      set => this.SetValue(FuseShellItemsControl.CommandTargetProperty, (object) value);
    }

    /// <summary>
    /// Identifies the <see cref="P:NationalInstruments.FuseControls.FuseShellItemsControl.State" /> dependency property.
    /// </summary>
    /// <value>The identifier.</value>
    public static readonly DependencyProperty StateProperty = DependencyProperty.Register(nameof (State), typeof (string), typeof (FuseShellItemsControl), new PropertyMetadata((PropertyChangedCallback) null));

    /// <summary>Gets or sets the state.</summary>
    /// <value>The state.</value>
    public string State
    {
      get => (string) this.GetValue(FuseShellItemsControl.StateProperty);
      set => this.SetValue(FuseShellItemsControl.StateProperty, (object) value);
    }

    static FuseShellItemsControl()
    {
      // Makes WPF look up the default style keyed by this type rather than the ItemsControl style.
      FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof (FuseShellItemsControl), (PropertyMetadata) new FrameworkPropertyMetadata((object) typeof (FuseShellItemsControl)));
      // Registers metadata for ItemsSource on this type with a null default value.
      ItemsControl.ItemsSourceProperty.OverrideMetadata(typeof (FuseShellItemsControl), (PropertyMetadata) new FrameworkPropertyMetadata((object) null));
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="T:NationalInstruments.FuseControls.FuseShellItemsControl" />
    /// class.
    /// </summary>
    public FuseShellItemsControl() => this.CommandParameter = (object) new BaseCommandParameter();
  }
}
