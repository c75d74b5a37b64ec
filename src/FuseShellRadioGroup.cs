/*
 * An ItemsControl of radio buttons whose items come from a choice parameter. The constructor
 * creates a ChoiceCommandParameter and binds ItemsSource to its Choices through
 * ChoiceToRadioButtonConverter, which is handed the CreateRadioButton factory. Command handling
 * unsubscribes from the old command, tells BaseCommandParameter of the change and subscribes to
 * the new one, and IsEnabled follows CanExecute. Derived types can supply a different
 * FuseShellRadioButton by overriding CreateRadioButton.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using NationalInstruments.Core;

namespace NationalInstruments.FuseControls
{
  /// <summary>FuseShellRadioGroup.</summary>
  public class FuseShellRadioGroup : ItemsControl, ICommandSourceEx
  {
    /// <summary>
    /// Identifies the <see cref="P:NationalInstruments.FuseControls.FuseShellRadioGroup.Command" /> dependency property.
    /// </summary>
    /// <value>The identifier.</value>
    public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof (ICommand), typeof (FuseShellRadioGroup), (PropertyMetadata) new FrameworkPropertyMetadata((object) null, new PropertyChangedCallback(FuseShellRadioGroup.OnCommandChanged)));

    /// <summary>
    /// The single CanExecuteChanged handler in use, kept for removal by reference; null when none
    /// is attached.
    /// </summary>
    private EventHandler _canExecuteChangedHandler;

    /// <summary>Gets or sets a command.</summary>
    /// <value>The command.</value>
    public ICommand Command
    {
      get => (ICommand) this.GetValue(FuseShellRadioGroup.CommandProperty);
      set => this.SetValue(FuseShellRadioGroup.CommandProperty, (object) value);
    }

    private static void OnCommandChanged(
      DependencyObject d,
      DependencyPropertyChangedEventArgs e)
    {
      FuseShellRadioGroup fuseShellRadioGroup = (FuseShellRadioGroup) d;
      // A null old value fails the type pattern, so there is nothing to unhook on the first
      // assignment.
      if (e.OldValue is ICommand oldValue)
        fuseShellRadioGroup.UnhookCommand(oldValue);
      // Sits between unhook and hook so BaseCommandParameter is told of every change, including
      // clearing the command.
      BaseCommandParameter.HandleCommandChanged(d, e);
      // With no new command the method returns, leaving IsEnabled as UnhookCommand last computed
      // it.
      if (!(e.NewValue is ICommand newValue))
        return;
      fuseShellRadioGroup.HookCommand(newValue);
    }

    private void HookCommand(ICommand command)
    {
      // The delegate is stored so UnhookCommand can later pass the same instance to -=.
      this._canExecuteChangedHandler = (EventHandler) ((o, args) => this.UpdateCanExecute());
      command.CanExecuteChanged += this._canExecuteChangedHandler;
      // Updates IsEnabled immediately instead of waiting for the command's first
      // CanExecuteChanged.
      this.UpdateCanExecute();
    }

    private void UnhookCommand(ICommand command)
    {
      if (this._canExecuteChangedHandler != null)
      {
        command.CanExecuteChanged -= this._canExecuteChangedHandler;
        this._canExecuteChangedHandler = (EventHandler) null;
      }
      // Command already holds the new value here, so this evaluation reflects the incoming command
      // or null.
      this.UpdateCanExecute();
    }

    /// <summary>
    /// IsEnabled is written on each evaluation, replacing any value set elsewhere.
    /// </summary>
    private void UpdateCanExecute() => this.IsEnabled = CommandHelpers.CanExecuteCommandSource((ICommandSourceEx) this);

    /// <summary>
    /// Identifies the <see cref="P:NationalInstruments.FuseControls.FuseShellRadioGroup.CommandParameter" /> dependency property.
    /// </summary>
    /// <value>The identifier.</value>
    public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof (object), typeof (FuseShellRadioGroup), new PropertyMetadata((object) null, new PropertyChangedCallback(FuseShellRadioGroup.OnCommandParameterChanged)));

    /// <summary>Gets or sets the command parameter.</summary>
    /// <value>The command parameter.</value>
    public object CommandParameter
    {
      get => this.GetValue(FuseShellRadioGroup.CommandParameterProperty);
      set => this.SetValue(FuseShellRadioGroup.CommandParameterProperty, value);
    }

    private static void OnCommandParameterChanged(
      DependencyObject d,
      DependencyPropertyChangedEventArgs e)
    {
      FuseShellRadioGroup fuseShellRadioGroup = (FuseShellRadioGroup) d;
      object obj1 = e.OldValue;
      object obj2 = e.NewValue;
      // Passes the change on unchanged to BaseCommandParameter.HandleCommandParameterChanged.
      BaseCommandParameter.HandleCommandParameterChanged(d, e);
    }

    /// <summary>
    /// Identifies the <see cref="P:NationalInstruments.FuseControls.FuseShellRadioGroup.CommandTarget" /> dependency property.
    /// </summary>
    /// <value>The identifier.</value>
    public static readonly DependencyProperty CommandTargetProperty = DependencyProperty.Register("CommandTarget", typeof (IInputElement), typeof (FuseShellRadioGroup), new PropertyMetadata((PropertyChangedCallback) null));

    /// <summary>Gets or sets the Command target.</summary>
    /// <value>The Command target.</value>
    public IInputElement CommandTarget
    {
      get => (IInputElement) this.GetValue(FuseShellRadioGroup.CommandTargetProperty);
      set => this.SetValue(FuseShellRadioGroup.CommandTargetProperty, (object) value);
    }

    /// <summary>
    /// Identifies the <see cref="P:NationalInstruments.FuseControls.FuseShellRadioGroup.State" /> dependency property.
    /// </summary>
    /// <value>The identifier.</value>
    public static readonly DependencyProperty StateProperty = DependencyProperty.Register("State", typeof (string), typeof (FuseShellRadioGroup), new PropertyMetadata((PropertyChangedCallback) null));

    /// <summary>Gets or sets the state.</summary>
    /// <value>The state.</value>
    public string State
    {
      get => (string) this.GetValue(FuseShellRadioGroup.StateProperty);
      set => this.SetValue(FuseShellRadioGroup.StateProperty, (object) value);
    }

    /// <summary>
    /// Makes WPF look up a default style keyed by FuseShellRadioGroup instead of the ItemsControl
    /// style.
    /// </summary>
    static FuseShellRadioGroup() => FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof (FuseShellRadioGroup), (PropertyMetadata) new FrameworkPropertyMetadata((object) typeof (FuseShellRadioGroup)));

    /// <summary>
    /// Initializes a new instance of the <see cref="T:NationalInstruments.FuseControls.FuseShellRadioGroup" />
    /// class.
    /// </summary>
    public FuseShellRadioGroup()
    {
      // Each group gets its own ChoiceCommandParameter. The ItemsSource binding reads Choices
      // through CommandParameter, so it also follows a later replacement of this object.
      this.CommandParameter = (object) new ChoiceCommandParameter();
      // SetItemsSourcePropertyBinding reads the virtual CreateRadioButton during construction. An
      // override therefore runs before a derived class's constructor body and cannot rely on
      // fields that body sets.
      this.SetItemsSourcePropertyBinding();
    }

    /// <summary>
    /// Gets the radio button creation method. Override it to create a different type of
    /// <see cref="T:NationalInstruments.FuseControls.FuseShellRadioButton" />.
    /// </summary>
    protected virtual Func<FuseShellRadioButton> CreateRadioButton => (Func<FuseShellRadioButton>) (() => new FuseShellRadioButton());

    /// <summary>
    /// The source is the group itself, and OneWay means changes to Choices reach ItemsSource but
    /// nothing flows back.
    /// </summary>
    private void SetItemsSourcePropertyBinding() => this.SetBinding(ItemsControl.ItemsSourceProperty, (BindingBase) new Binding("CommandParameter.Choices")
    {
      // The converter is given the factory delegate once, when the binding is built, so changing
      // what CreateRadioButton returns afterwards does not reach it.
      Source = (object) this,
      Converter = (IValueConverter) new ChoiceToRadioButtonConverter(this.CreateRadioButton),
      Mode = BindingMode.OneWay
    });
  }
}
