/*
 * A combo box item that acts as a command source: its IsEnabled follows its Command's CanExecute
 * result, and its selection is tied to a checkable parameter object it creates for itself. Setting
 * Command runs the static change callback. That callback unsubscribes from the old command, passes
 * the change to BaseCommandParameter, subscribes to the new command and then binds IsSelected to
 * CommandParameter.IsChecked. Highlighting is also managed for editable FuseShellComboBox owners,
 * both when the mouse leaves and through an internal method.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using NationalInstruments.Core;

namespace NationalInstruments.FuseControls
{
  /// <summary>
  /// Fuse ComboBoxItem
  /// </summary>
  public class FuseShellComboBoxItem : ComboBoxItem, ICommandSourceEx
  {
    /// <summary>
    /// Identifies the <see cref="P:NationalInstruments.FuseControls.FuseShellComboBoxItem.Command" /> dependency property.
    /// </summary>
    /// <value>The identifier.</value>
    public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof (ICommand), typeof (FuseShellComboBoxItem), (PropertyMetadata) new FrameworkPropertyMetadata((object) null, new PropertyChangedCallback(FuseShellComboBoxItem.OnCommandChanged)));

    /// <summary>
    /// Holds the delegate subscribed to the current command's CanExecuteChanged, so UnhookCommand
    /// can remove that exact instance; null when nothing is subscribed.
    /// </summary>
    private EventHandler _canExecuteChangedHandler;

    /// <summary>Gets or sets a command.</summary>
    /// <value>The command.</value>
    public ICommand Command
    {
      get => (ICommand) this.GetValue(FuseShellComboBoxItem.CommandProperty);
      set => this.SetValue(FuseShellComboBoxItem.CommandProperty, (object) value);
    }

    /// <summary>
    /// Runs last in the change sequence. While Command is null it does nothing; otherwise it binds
    /// IsSelected to IsChecked on whatever object CommandParameter holds, which is the
    /// constructor's CheckableCommandParameter unless it has been replaced.
    /// </summary>
    private void OnCommandChanged(ICommand oldValue, ICommand newValue)
    {
      if (this.Command == null)
        return;
      // The source is this item itself and the path starts at CommandParameter, so replacing the
      // parameter object moves the binding to the new object's IsChecked.
      this.SetBinding(ListBoxItem.IsSelectedProperty, (BindingBase) new Binding("CommandParameter.IsChecked")
      {
        RelativeSource = RelativeSource.Self
      });
    }

    /// <summary>
    /// Order matters: the old command is unsubscribed before
    /// BaseCommandParameter.HandleCommandChanged sees the change, and the new one is subscribed
    /// after it, so the handler field is cleared before HookCommand overwrites it.
    /// </summary>
    private static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      FuseShellComboBoxItem fuseShellComboBoxItem = (FuseShellComboBoxItem) d;
      ICommand oldValue = (ICommand) e.OldValue;
      ICommand newValue = (ICommand) e.NewValue;
      // A null old or new value is skipped, so clearing Command only unsubscribes, and setting it
      // from null only subscribes.
      if (oldValue != null)
        fuseShellComboBoxItem.UnhookCommand(oldValue);
      BaseCommandParameter.HandleCommandChanged(d, e);
      if (newValue != null)
        fuseShellComboBoxItem.HookCommand(newValue);
      fuseShellComboBoxItem.OnCommandChanged(oldValue, newValue);
    }

    private void HookCommand(ICommand command)
    {
      // The lambda captures this item and is stored in the field, because removing an event
      // handler needs the same delegate instance.
      this._canExecuteChangedHandler = (EventHandler) ((o, args) => this.UpdateCanExecute());
      command.CanExecuteChanged += this._canExecuteChangedHandler;
      // Evaluates once right away, so IsEnabled matches the new command without waiting for its
      // first CanExecuteChanged.
      this.UpdateCanExecute();
    }

    private void UnhookCommand(ICommand command)
    {
      if (this._canExecuteChangedHandler != null)
      {
        command.CanExecuteChanged -= this._canExecuteChangedHandler;
        this._canExecuteChangedHandler = (EventHandler) null;
      }
      // Inside a property-changed callback, Command already returns the new value, so this
      // evaluation sees the incoming command (or null), not the one just removed.
      this.UpdateCanExecute();
    }

    /// <summary>
    /// IsEnabled is overwritten on every evaluation, so any value set elsewhere is replaced the
    /// next time the command changes or raises CanExecuteChanged.
    /// </summary>
    private void UpdateCanExecute() => this.IsEnabled = CommandHelpers.CanExecuteCommandSource((ICommandSourceEx) this);

    /// <summary>
    /// Identifies the <see cref="P:NationalInstruments.FuseControls.FuseShellComboBoxItem.CommandParameter" /> dependency property.
    /// </summary>
    /// <value>The identifier.</value>
    public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register(nameof (CommandParameter), typeof (object), typeof (FuseShellComboBoxItem), new PropertyMetadata((object) null, new PropertyChangedCallback(FuseShellComboBoxItem.OnCommandParameterChanged)));

    /// <summary>Gets or sets the command parameter.</summary>
    /// <value>The command parameter.</value>
    public object CommandParameter
    {
      get => this.GetValue(FuseShellComboBoxItem.CommandParameterProperty);
      set => this.SetValue(FuseShellComboBoxItem.CommandParameterProperty, value);
    }

    private static void OnCommandParameterChanged(
      DependencyObject d,
      DependencyPropertyChangedEventArgs e)
    {
      FuseShellComboBoxItem fuseShellComboBoxItem = (FuseShellComboBoxItem) d;
      object obj1 = e.OldValue;
      object obj2 = e.NewValue;
      // The change is passed on to BaseCommandParameter.HandleCommandParameterChanged with the
      // same arguments.
      BaseCommandParameter.HandleCommandParameterChanged(d, e);
    }

    /// <summary>
    /// Identifies the <see cref="P:NationalInstruments.FuseControls.FuseShellComboBoxItem.CommandTarget" /> dependency property.
    /// </summary>
    /// <value>The identifier.</value>
    public static readonly DependencyProperty CommandTargetProperty = DependencyProperty.Register(nameof (CommandTarget), typeof (IInputElement), typeof (FuseShellComboBoxItem), new PropertyMetadata((PropertyChangedCallback) null));

    /// <summary>Gets or sets the Command target.</summary>
    /// <value>The Command target.</value>
    public IInputElement CommandTarget
    {
      get => (IInputElement) this.GetValue(FuseShellComboBoxItem.CommandTargetProperty);
      set => this.SetValue(FuseShellComboBoxItem.CommandTargetProperty, (object) value);
    }

    /// <summary>
    /// Identifies the <see cref="P:NationalInstruments.FuseControls.FuseShellComboBoxItem.State" /> dependency property.
    /// </summary>
    /// <value>The identifier.</value>
    public static readonly DependencyProperty StateProperty = DependencyProperty.Register(nameof (State), typeof (string), typeof (FuseShellComboBoxItem), new PropertyMetadata((PropertyChangedCallback) null));

    /// <summary>Gets or sets the state.</summary>
    /// <value>The state.</value>
    public string State
    {
      get => (string) this.GetValue(FuseShellComboBoxItem.StateProperty);
      set => this.SetValue(FuseShellComboBoxItem.StateProperty, (object) value);
    }

    /// <summary>
    /// Points the default style key at this type, so WPF looks up a style keyed by
    /// FuseShellComboBoxItem instead of the ComboBoxItem style.
    /// </summary>
    static FuseShellComboBoxItem() => FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof (FuseShellComboBoxItem), (PropertyMetadata) new FrameworkPropertyMetadata((object) typeof (FuseShellComboBoxItem)));

    /// <summary>
    /// Initializes a new instance of the <see cref="T:NationalInstruments.FuseControls.FuseShellComboBoxItem" />
    /// class.
    /// </summary>
    public FuseShellComboBoxItem() => this.CommandParameter = (object) new CheckableCommandParameter();

    /// <summary>
    /// The ItemsControl that generated this item as a container, cast to FuseShellComboBox; null
    /// when the item has no container owner or the owner is another kind of ItemsControl.
    /// </summary>
    internal FuseShellComboBox ComboBox => ItemsControl.ItemsControlFromItemContainer((DependencyObject) this) as FuseShellComboBox;

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Input.Mouse.MouseLeave" /> event and clears the highlight when editable.
    /// </summary>
    /// <param name="e">Event data for the event.</param>
    protected override void OnMouseLeave(MouseEventArgs e)
    {
      base.OnMouseLeave(e);
      // The highlight is cleared only when the owner is an editable FuseShellComboBox; with no
      // owner or a non-editable one, only the base behaviour runs.
      if (this.ComboBox == null || !this.ComboBox.IsEditable)
        return;
      this.IsHighlighted = false;
    }

    /// <summary>
    /// Internal way to set IsHighlighted, whose setter is protected on ComboBoxItem; an unchanged
    /// value returns early so no redundant set is made.
    /// </summary>
    internal void HighlightItem(bool highlighted)
    {
      if (highlighted == this.IsHighlighted)
        return;
      this.IsHighlighted = highlighted;
    }
  }
}
