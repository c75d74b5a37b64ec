using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using NationalInstruments.Controls;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Core;
using NationalInstruments.Restricted;
using NationalInstruments.UsageDataLogging;

namespace NationalInstruments.FuseControls
{
    public class FuseShellComboBox : ComboBox, ICommandSourceEx, IInteractiveTemplateOwner
    {
        private int _lastGood = -1;
        private string _filter = string.Empty;

        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(FuseShellComboBox),
            new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnCommandChanged)));
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register(nameof(CommandParameter), typeof(object), typeof(FuseShellComboBox),
            new PropertyMetadata(null, new PropertyChangedCallback(OnCommandParameterChanged)));
        public static readonly DependencyProperty CommandTargetProperty = DependencyProperty.Register(nameof(CommandTarget), typeof(IInputElement), typeof(FuseShellComboBox),
            new PropertyMetadata(null));
        public static readonly DependencyProperty StateProperty = DependencyProperty.Register(nameof(State), typeof(string), typeof(FuseShellComboBox), new PropertyMetadata(null));

        private EventHandler _canExecuteChangedHandler;
        private readonly ScopedFlag _changingDisabledSelection = new("Preventing selection of disabled item");
        private bool _editing;
        private string _previousText;
        private GuidelinePanel _renderedGuidelinePanel;
        private int _searchDisplayTextIndex;
        private DateTime _previousShortcutKeyTime;
        private static readonly TimeSpan _shortcutKeyTimeInterval = TimeSpan.FromMilliseconds(500);

        static FuseShellComboBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FuseShellComboBox), new FrameworkPropertyMetadata(typeof(FuseShellComboBox)));
        }

        public FuseShellComboBox()
        {
            // This is a local value, so a CommandParameter from a style setter is overridden. It
            // gives the bindings and Dirty a ChoiceCommandParameter to work with.
            CommandParameter = new ChoiceCommandParameter();
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public IInputElement CommandTarget
        {
            get => (IInputElement)GetValue(CommandTargetProperty);
            set => SetValue(CommandTargetProperty, value);
        }

        public string State
        {
            get => (string)GetValue(StateProperty);
            set => SetValue(StateProperty, value);
        }

        public static readonly DependencyProperty CommitDuringEditProperty = DependencyProperty.Register(
            nameof(CommitDuringEdit),
            typeof(bool), typeof(FuseShellComboBox), new PropertyMetadata(true));

        public static readonly DependencyProperty FilterOnTextInputProperty = DependencyProperty.Register(
            nameof(FilterOnTextInput),
            typeof(bool), typeof(FuseShellComboBox));

        public static readonly DependencyProperty PopupMinWidthProperty = DependencyProperty.Register(
            nameof(PopupMinWidth),
            typeof(double), typeof(FuseShellComboBox));

        public static readonly DependencyProperty IsVirtualizingProperty = DependencyProperty.Register(
            nameof(IsVirtualizing),
            typeof(bool), typeof(FuseShellComboBox));

        /// <summary>
        /// Looked up on every access, so this is null before the template is applied or when the
        /// template has no editable text box.
        /// </summary>
        public TextBox TextBox => Template?.FindName("PART_EditableTextBox", this) as TextBox;

        public bool OpenOnEdit { get; set; }

        public bool CommitDuringEdit
        {
            get => (bool)GetValue(CommitDuringEditProperty);
            set => SetValue(CommitDuringEditProperty, value);
        }

        public bool FilterOnTextInput
        {
            get => (bool)GetValue(FilterOnTextInputProperty);
            set => SetValue(FilterOnTextInputProperty, value);
        }

        public double PopupMinWidth
        {
            get => (double)GetValue(PopupMinWidthProperty);
            set => SetValue(PopupMinWidthProperty, value);
        }

        public bool IsVirtualizing
        {
            get => (bool)GetValue(IsVirtualizingProperty);
            set => SetValue(IsVirtualizingProperty, value);
        }

        /// <summary>
        /// The switch is never allowed while the pointer is over the control, and assignments are
        /// ignored.
        /// </summary>
        bool IInteractiveTemplateOwner.CanSwitchToFastTemplateNow { get => !IsMouseOver; set { } }

        private static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FuseShellComboBox control = (FuseShellComboBox)d;
            var oldCommand = (ICommand)e.OldValue;
            var newCommand = (ICommand)e.NewValue;

            if (oldCommand != null)
            {
                control.UnhookCommand(oldCommand);
            }

            BaseCommandParameter.HandleCommandChanged(d, e);

            if (newCommand != null)
            {
                control.HookCommand(newCommand);
            }

            control.OnCommandChanged(oldCommand, newCommand);
        }

        private void OnCommandChanged(ICommand oldValue, ICommand newValue)
        {
            if (Command != null)
            {
                BindingOperations.SetBinding(this, ItemsSourceProperty,
                    new Binding("CommandParameter.Choices") { RelativeSource = RelativeSource.Self });
                // One way: the selection follows SelectedChoice, and OnSelectionChanged writes a
                // new choice back itself, after comparing it with the parameter's value. Because
                // the path goes through CommandParameter, a replaced parameter is followed
                // automatically.
                BindingOperations.SetBinding(this, SelectedItemProperty,
                    new Binding("CommandParameter.SelectedChoice") { RelativeSource = RelativeSource.Self, Mode = BindingMode.OneWay });
                BindingOperations.SetBinding(this, StateProperty,
                    new Binding("CommandParameter.State") { RelativeSource = RelativeSource.Self });

                if (IsEditable)
                {
                    // The Text binding is added only if IsEditable is already true when Command is
                    // assigned. IsEditable must therefore be set first. Typed text reaches Chosen
                    // only through UpdateBindingSource, after Dirty has been read.
                    BindingOperations.SetBinding(this, TextProperty,
                        new Binding("CommandParameter.Chosen") { RelativeSource = RelativeSource.Self, UpdateSourceTrigger = UpdateSourceTrigger.Explicit });
                }
            }
        }

        private void HookCommand(ICommand command)
        {
            // The delegate is kept in a field so the same instance can be removed in
            // UnhookCommand.
            _canExecuteChangedHandler = (o, args) => UpdateCanExecute();
            command.CanExecuteChanged += _canExecuteChangedHandler;
            // IsEnabled is refreshed at once, not just on the next CanExecuteChanged.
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

        private static void OnCommandParameterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FuseShellComboBox control = (FuseShellComboBox)d;
            var oldSource = e.OldValue;
            var newSource = e.NewValue;

            BaseCommandParameter.HandleCommandParameterChanged(d, e);
        }

        private void UpdateCanExecute()
        {
            IsEnabled = this.CanExecuteCommandSource();
        }

        private bool Dirty
        {
            // Text that equals the selected choice's label counts as clean even when it differs
            // from Value. Object.Equals is used, so a non-string Value never equals Text.
            get =>
                CommandParameter is ChoiceCommandParameter parameter &&
                (IsEditable && 
                (!Equals(Text, parameter.Value)) &&
                !(parameter.SelectedChoice is ChoiceCommandParameterChoice selectedChoice && Text == selectedChoice.Label));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _renderedGuidelinePanel = GetTemplateChild("PART_RenderedGuidelinePanel") as GuidelinePanel;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new FuseShellComboBoxItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is FuseShellComboBoxItem;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            if (_renderedGuidelinePanel != null)
            {
                // Render data is rebuilt on each measure pass, so the status icon follows State at
                // layout time.
                _renderedGuidelinePanel.RenderData = GetRenderDataForLayout();
            }

            return base.MeasureOverride(constraint);
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            if (GlobalTestingState.DisableAutomationPeers)
            {
                return new DisabledAutomationPeer(this);
            }

            return base.OnCreateAutomationPeer();
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // We need to check if the fast template should be drawn. We can't use base.ShouldRenderFastTemplate because the image render method doesn't
            //  handle that type of check, so it will crash!
            if (!this.ShouldRenderFastTemplate())
            {
                return;
            }

            var renderDataCollection = GetRenderDataForLayout();

            if (renderDataCollection.Any())
            {
                var layout = GuidelineLayout.BeginLayout(renderDataCollection,
                    GuidelineCollection.GetHorizontalGuidelines(this),
                    GuidelineCollection.GetVerticalGuidelines(this), (SMSize)RenderSize);

                layout.RenderAll(this, drawingContext);
            }
        }

        private List<RenderData> GetRenderDataForLayout()
        {
            var renderDataCollection = new List<RenderData>();

            AddRenderData(renderDataCollection, this.GetBackgroundImage());
            AddRenderData(renderDataCollection, this.GetDropDownButtonBackgroundImage());
            AddRenderData(renderDataCollection, this.GetDropDownButtonImage());

            // The State match is exact and case-sensitive. Null or any other value adds no icon,
            // and at most one icon is added.
            if (State == "Error")
            {
                AddRenderData(renderDataCollection, this.GetErrorIconImage());
            }
            else if (State == "Warning")
            {
                AddRenderData(renderDataCollection, this.GetWarningIconImage());
            }
            else if (State == "Info")
            {
                AddRenderData(renderDataCollection, this.GetInfoIconImage());
            }

            return renderDataCollection;
        }

        private void AddRenderData(List<RenderData> renderData, RenderDataCollection collection)
        {
            // A null collection, or a data source that is not a Collection<RenderData>, adds
            // nothing.
            if (collection?.DataSource is Collection<RenderData> collectionSource)
            {
                renderData.AddRange(collectionSource);
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);

            if (FilterOnTextInput && IsEditable && !IsTextSearchEnabled)
            {
                // Only the text before the caret filters the list, so an auto-completed selected
                // suffix is ignored.
                var filter = TextBox?.Text.Substring(0, TextBox.SelectionStart) ?? string.Empty;

                // The comparison ignores case, so changing only the case of the prefix does not
                // rebuild the filter. An empty prefix removes the filter and shows every item.
                if (!string.Equals(_filter, filter, StringComparison.InvariantCultureIgnoreCase))
                {
                    _filter = filter;
                    Items.Filter = string.IsNullOrEmpty(_filter) ? null : item => item.ToString().Contains(_filter, StringComparison.InvariantCultureIgnoreCase);
                }
            }
        }

        /// <summary>
        /// Disable editing based arrows (Key.Up, Key.Down) when the comboBox is editable
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (IsEditable && !_editing && e.Key is Key.Down or Key.Up && SelectedIndex < 0 && _lastGood >= 0)
            {
                _editing = true;

                try
                {
                    // The typed text matches no item, so selection is restored from the last good
                    // index before the arrow handling below moves it. Up adds one so that stepping
                    // up by one lands back on that item: with _lastGood 3, Up restores 4 and Down
                    // restores 3, capped at the last item. While _editing is set,
                    // OnSelectionChanged returns at once, so this restore runs no command, raises
                    // no SelectionChanged and leaves _lastGood alone.
                    SelectedIndex = Math.Min(Items.Count - 1, _lastGood + (e.Key == Key.Up ? 1 : 0));
                }
                finally
                {
                    _editing = false;
                }
            }

            if (IsEditable && e.Key == Key.Escape)
            {
                // Restores the text captured when focus entered the control.
                TextBox.Text = _previousText;
            }

            if (e.Key == Key.Enter && OpenOnEdit && IsDropDownOpen)
            {
                TextBox.SelectionStart = 0;
                TextBox.SelectionLength = string.IsNullOrEmpty(Text) ? 0 : Text.Length;
                IsDropDownOpen = false;
            }

            var parameter = CommandParameter as ChoiceCommandParameter;

            // In editable mode the arrow keys never reach the base handler. With a
            // ChoiceCommandParameter they move the highlight, skipping disabled choices. Without
            // one they clamp SelectedIndex, and -1 becomes 0 either way.
            if (IsEditable && !Items.IsEmpty)
            {
                if (e.Key == Key.Up)
                {
                    if (parameter != null)
                    {
                        MoveCurrentHighlightedItem(parameter, GetPreviousEnabledIndex);
                    }
                    else
                    {
                        SelectedIndex = Math.Max(0, SelectedIndex - 1);
                    }
                }
                else if (e.Key == Key.Down)
                {
                    if (parameter != null)
                    {
                        MoveCurrentHighlightedItem(parameter, GetNextEnabledIndex);
                    }
                    else
                    {
                        SelectedIndex = Math.Min(Items.Count - 1, SelectedIndex + 1);
                    }
                }
                else
                {
                    base.OnPreviewKeyDown(e);
                }
            }
            // Otherwise, update selection based on shortcut keys
            else if (!IsEditable && SelectedItem is ChoiceCommandParameterChoice)
            {
                KeyboardShortcutItemSelection(e.Key);
            }
            else
            {
                base.OnPreviewKeyDown(e);
            }
        }

        private int GetPreviousEnabledIndex(ChoiceCommandParameter parameter)
        {
            var items = parameter.Choices.ToArray();
            // Needs at least one enabled choice, because the clamp to firstEnabledIndex is what
            // ends the loop. Choices are indexed by Items.CurrentPosition, so both must list items
            // in the same order. With flags [off, on, off, on] and position 3, index 2 is skipped
            // and 1 is returned. A position of 0 or -1 clamps to the first enabled index.
            var firstEnabledIndex = Array.FindIndex(items, x => x.IsEnabled);

            var currentIndex = Math.Max(firstEnabledIndex, Items.CurrentPosition - 1);
            while (!items[currentIndex].IsEnabled)
            {
                currentIndex = Math.Max(firstEnabledIndex, currentIndex - 1);
            }

            return currentIndex;
        }

        private int GetNextEnabledIndex(ChoiceCommandParameter parameter)
        {
            var items = parameter.Choices.ToArray();
            // Mirror of the upward search, and it also needs an enabled choice to end. With flags
            // [on, off, off, on] and position 0, indices 1 and 2 are skipped and 3 is returned. At
            // the last enabled item the index stays put.
            var lastEnabledIndex = Array.FindLastIndex(items, x => x.IsEnabled);

            var currentIndex = Math.Min(lastEnabledIndex, Items.CurrentPosition + 1);
            while (!items[currentIndex].IsEnabled)
            {
                currentIndex = Math.Min(lastEnabledIndex, currentIndex + 1);
            }

            return currentIndex;
        }

        private void MoveCurrentHighlightedItem(ChoiceCommandParameter parameter, Func<ChoiceCommandParameter, int> getIndex)
        {
            // The old highlight is cleared before the current position moves, because afterwards
            // Items.CurrentItem no longer points at it. The current item changes here, not
            // SelectedIndex.
            HighlightCurrentItem(false);
            var currentIndex = getIndex.Invoke(parameter);
            Items.MoveCurrentToPosition(currentIndex);
            HighlightCurrentItem(true);
        }

        private void HighlightCurrentItem(bool highlight)
        {
            if (Items.CurrentItem is not null)
            {
                var container = ItemContainerGenerator.ContainerFromItem(Items.CurrentItem)
                                               as FuseShellComboBoxItem;

                container?.HighlightItem(highlight);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // With OpenOnEdit, an editable control already opened its popup on focus, so keys do
            // not reopen it.
            if (!IsDropDownOpen && (!OpenOnEdit || !IsEditable))
            {
                IsDropDownOpen = ShouldOpenDropDown(e, IsEditable);
            }

            base.OnKeyDown(e);

            if (e.Key == Key.Enter)
            {
                UpdateBindingSourceAndExecuteIfNecessary();
            }
        }

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);

            // Focus landing on the combo box itself is forwarded to its text box, and the text at
            // that moment is kept for Escape.
            if (e.NewFocus == this && IsEditable && TextBox != null)
            {
                if (OpenOnEdit)
                {
                    IsDropDownOpen = true;
                }

                // Special-case: Handle Shift-Tab.
                // TextBox is the first tabstop in a the ComboBox template.  The ComboBox has its own KeyboardNavigation.IsTabStop
                //  value of false.  The result of this is that Shift-Tab from after the ComboBox in XAML gives... the ComboBox (!?).
                // I am unsure whether this behavior is a bug, a design defect, or intentional. However, there is arguably value in
                //  allowing focus to return to the TextBox from a known path should it be lost some other way.
                if (e.OldFocus == TextBox && e.KeyboardDevice.IsKeyDown(Key.Tab) && KeyboardHelpers.IsShiftKeyDown())
                {
                    // I found inconsistency between using MoveFocus() and ReassignFocusAction for how to avoid facing a two-tabstops problem.
                    //  ReassignFocusAction (prepared action to handle the lost focus) felt a lot heavier; so, substituted in this.
                    MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));

                    return;
                }

                _previousText = TextBox.Text;
                TextBox.Focus();
            }
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            if (Dirty)
            {
                // Update the binding source before processing the command and forcing a Text value read-back.  This allows
                //  the command to change focus as part of its effect and not then lose focus post-command.
                UpdateBindingSourceAndExecuteIfNecessary();
            }

            // Cleared so the next focus captures fresh text for Escape.
            _previousText = null;

            base.OnLostKeyboardFocus(e);

            // After the base handler, the text is still uncommitted and focus has left the control
            // entirely. Value is written directly and the command runs, then the possibly changed
            // Value is copied back into Text.
            if (!IsKeyboardFocusWithin && IsEditable && Dirty)
            {
                // Need to process it.
                var parameter = CommandParameter as ChoiceCommandParameter;

                if (parameter != null)
                {
                    parameter.Value = Text;
                }

                this.ExecuteCommandSource();

                if (parameter != null)
                {
                    // If the command (answer validation in the editable case) changes the value,
                    //  reflect the change back into the TextBox.
                    this.CanExecuteCommandSource();
                    Text = parameter.Value?.ToString();

                    // This assumes that the command (the thing that changed the value) also took
                    //  the focus since it lost from the combobox. However, a null check would be
                    //  unnecessary defense here.
                }
            }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            if (_editing)
            {
                return;
            }

            if (IsEditable && SelectedIndex >= 0)
            {
                _lastGood = SelectedIndex;
            }

            // When commits during editing are turned off, selection changes made while typing with
            // the popup closed are marked handled. The command then does not run, and handlers
            // that skip handled events do not see the change.
            if (!CommitDuringEdit && IsEditable && TextBox != null && TextBox.IsKeyboardFocused && !IsDropDownOpen)
            {
                e.Handled = true;
            }

            base.OnSelectionChanged(e);

            if (!e.Handled && SelectedIndex != -1)
            {
                // An item container with its own command runs that command in place of the combo
                // box's command.
                var selectedContainer = ItemContainerGenerator.ContainerFromIndex(SelectedIndex) as ICommandSourceEx;

                if (selectedContainer != null && selectedContainer.Command != null)
                {
                    // FuseShellComboBoxItem containing a command
                    selectedContainer.ExecuteCommandSource();
                }
                else
                {
                    // May set SelectedIndex again, which runs OnSelectionChanged re-entrantly.
                    // SelectedItem is read after this call so that it picks up any replacement
                    // instead of the disabled item.
                    UpdateComboBoxIfDisabledItemWasSelected(e);

                    var choice = SelectedItem as ChoiceCommandParameterChoice;
                    var parameter = CommandParameter as ChoiceCommandParameter;

                    // The command runs only when the chosen value differs from the parameter's
                    // value, so picking the current value again runs nothing.
                    if (choice != null && parameter != null && !Equals(parameter.Value, choice.Value))
                    {
                        parameter.SelectedChoice = choice;

                        // Disable logging FuseShellComboBox selection changed events for project item selections since we have more specific events being logged by the command.
                        // When ProjectItem.OpenCommand invokes its preview command, the ProjectTreeItemsUsageLoggingService can attach to the command
                        // and will log appropriate events for the given selection. We can safely turn logging off for these kind of selections. All
                        // other selections should still be logged.
                        if (e.RemovedItems.IsEmpty())
                        {
                            // Logging is turned off only around this one execution, and the
                            // service is removed afterwards.
                            var usageSource = new UsageEventSource("Generic") { LogEvent = false };
                            parameter.AttachService(usageSource);

                            this.ExecuteCommandSource();

                            parameter.RemoveService(usageSource);
                        }
                        else
                        {
                            this.ExecuteCommandSource();
                        }
                    }
                }
            }
        }

        public static bool ShouldOpenDropDown(KeyEventArgs e, bool isEditable)
        {
            if (e.Key == Key.Down || e.Key == Key.Up)
            {
                return true;
            }

            // In editable mode these keys move the caret in the text box, so they do not open the
            // popup.
            if (!isEditable)
            {
                if (e.Key == Key.Home || e.Key == Key.End ||
                    e.Key == Key.Right || e.Key == Key.Left || e.Key == Key.Space)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Focus the combobox and select the text inside the combobox
        /// </summary>
        public void FocusAndSelectComboBoxText()
        {
            this.Focus();
            SelectComboBoxText();
        }

        /// <summary>
        /// Selects the <see cref="T:System.Windows.Controls.TextBox"/> in a combo box if <see cref="P:System.Windows.Controls.ComboBox.IsEditable"/> is true.
        /// </summary>
        public void SelectComboBoxText()
        {
            // Does nothing when there is no editable text box.
            if (TextBox != null)
            {
                TextBox.Focus();
                TextBox.Select(0, TextBox.Text.Length);
            }
        }

        // Note - Must be made internal for automation.
        internal void KeyboardShortcutItemSelection(Key key)
        {
            // Determine new character search scope (if applicable).
            var keyChar = (char)KeyInterop.VirtualKeyFromKey(key);

            // Determine current highlighted item and selection.
            var currentHighlightedIndex = SelectedIndex;
            var currentHighlightedText = ((ChoiceCommandParameterChoice)SelectedItem).Label ?? string.Empty;
            var currentSelectionString = keyChar.ToString(CultureInfo.CurrentCulture);
            var currentShortcutKeyTime = DateTime.UtcNow;
            var timeInBetweenKeyPresses = currentShortcutKeyTime - _previousShortcutKeyTime;

            _previousShortcutKeyTime = currentShortcutKeyTime;

            // _previousShortcutKeyTime starts at its default, so the first key press after
            // construction always falls outside the 500 ms window and resets the search.
            if (timeInBetweenKeyPresses > _shortcutKeyTimeInterval)
            {
                // Search text should be reset.
                _searchDisplayTextIndex = 0;
            }
            // Increment the selection index only if the current search text has changed from starting sub-string (index 0) or the first character combination (index 1).
            else if (_searchDisplayTextIndex <= 1 &&
                     currentHighlightedText.StartsWith(currentSelectionString, StringComparison.CurrentCultureIgnoreCase))
            {
                _searchDisplayTextIndex = 0;
                // Wraps to 0 past the last item. Items is never empty here because SelectedItem is
                // a choice.
                currentHighlightedIndex = (currentHighlightedIndex + 1) % Items.Count;
            }
            else
            {
                // Assemble the search string via the current list of character-keys.
                currentSelectionString = string.Concat(StringExtensions.GetSubstringOrSpan(currentHighlightedText, 0, _searchDisplayTextIndex), currentSelectionString);
            }

            // Search all the items starting from currentHighlightedIndex.
            // If not found and if we are not at the beginning yet then try again from beginning (by starting at 0).
            // Ex: If currentHighlightedIndex is 5, then first search in 5,6,7,...n Items and if not found try in 0,1,2,3,...4 (Excluding 5 because we tried it in the first pass)
            var firstPartEnumerable = Enumerable.Range(currentHighlightedIndex, Items.Count - (currentHighlightedIndex));
            // In the reset and extend cases the current item is tested first, so a key that
            // matches it keeps it selected.
            var secondPartEnumerable = Enumerable.Range(0, currentHighlightedIndex);

            foreach (var index in firstPartEnumerable.Concat(secondPartEnumerable))
            {
                var itemHighlightedText = (Items[index] as ChoiceCommandParameterChoice)?.Label ?? string.Empty;
                if (itemHighlightedText.StartsWith(currentSelectionString, StringComparison.CurrentCultureIgnoreCase))
                {
                    SelectedIndex = index;
                    _searchDisplayTextIndex++;

                    break;
                }
            }
        }

        private void UpdateBindingSourceAndExecuteIfNecessary()
        {
            // Dirty is read before the text is pushed to the binding source. The decision then
            // reflects the text as typed, not whatever the source write leaves behind.
            var dirty = Dirty;

            UpdateBindingSource();

            if (dirty)
            {
                this.ExecuteCommandSource();
            }
        }

        private void UpdateBindingSource()
        {
            GetBindingExpression(TextProperty)?.UpdateSource();
        }

        private void UpdateComboBoxIfDisabledItemWasSelected(SelectionChangedEventArgs args)
        {
            // A first selection, with nothing removed, is never redirected. The flag stops the
            // nested selection changes made below from redirecting again.
            if (args.RemovedItems.IsEmpty() || args.AddedItems.IsEmpty() || _changingDisabledSelection.IsSet)
            {
                return;
            }

            var previousSelectedItem = args.RemovedItems[0];
            var newSelectedItem = args.AddedItems[0];

            if (newSelectedItem is ChoiceCommandParameterChoice { IsEnabled: false })
            {
                // A disabled ChoiceCommandParameterChoice was selected. Search onward from it, in the direction the
                // selection moved, for the nearest enabled item; if none is found, restore the previously selected item.
                // Items of other types are left alone.

                using (_changingDisabledSelection.SetFlag())
                {
                    var prev = Items.IndexOf(previousSelectedItem);
                    var next = Items.IndexOf(newSelectedItem);

                    // prev < next means the selection moved down the list. If the previous item is
                    // no longer in Items, prev is -1, this branch is taken, and the fallback
                    // clears the selection. Example: with A, B (disabled) and C, moving from 0 to
                    // 1 scans from 2 and selects C.
                    if (prev < next)
                    {
                        SelectItemHelper(next + 1, 1, Items.Count, prev);
                    }
                    else
                    {
                        SelectItemHelper(next - 1, -1, -1, prev);
                    }
                }
            }
        }

        private void SelectItemHelper(int startIndex, int increment, int stopIndex, int fallbackIndex)
        {
            // stopIndex is exclusive. When startIndex already equals it, as at either end of the
            // list, the loop does not run and the fallback index is selected.
            for (var i = startIndex; i != stopIndex; i += increment)
            {
                if (Items[i] is ChoiceCommandParameterChoice c && c.IsEnabled)
                {
                    SelectedIndex = i;

                    return;
                }
            }

            SelectedIndex = fallbackIndex;
        }
    }
}
