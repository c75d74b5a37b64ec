using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using NationalInstruments.Controls;
using NationalInstruments.Core;

namespace NationalInstruments.FuseControls
{
    /// <summary>
    /// A button with a popup menu that houses various command buttons.
    /// </summary>
    [TemplatePart(Name = "PART_MenuToggleButton", Type = typeof(FuseShellToggleButton))]
    public class FuseShellDropDownButton : FuseShellButton
    {
        /// <summary>
        /// Toggle part from the template. When it is absent, the click and visibility handlers do
        /// nothing.
        /// </summary>
        private FuseShellToggleButton _contentButton;
        /// <summary>
        /// Cleared when the menu hides while the toggle holds mouse capture. The next toggle click
        /// then unchecks the toggle and sets this back to true.
        /// </summary>
        private bool _shouldOpen = true;

        #region Dependency properties

        /// <summary>
        /// Dependency property backing the <see cref="IsDropDownOpen"/> property
        /// Determines if the popup is open.
        /// </summary>
        public static readonly DependencyProperty IsDropDownOpenProperty =
            DependencyProperty.Register("IsDropDownOpen", typeof(bool), typeof(FuseShellDropDownButton), new PropertyMetadata(false));

        /// <summary>
        /// Dependency property backing the <see cref="IsDropDownPressed"/> property
        /// Determines if the drop down part is pressed.
        /// </summary>
        public static readonly DependencyProperty IsDropDownPressedProperty =
            DependencyProperty.Register("IsDropDownPressed", typeof(bool), typeof(FuseShellDropDownButton), new PropertyMetadata(false));

        /// <summary>
        /// Dependency property backing the <see cref="ItemsSource"/> property
        /// Gets or sets a collection used to generate the content of the control.
        /// </summary>
        /// <CodeGenerationDependencyProperty PropertyType="ItemsControl" DefaultValue="" DefaultValueInCodeBehind="true"/>
        public static readonly DependencyProperty ItemsSourceProperty;

        /// <summary>
        /// Dependency property backing the <see cref="DropDownStaysOpen"/>.
        /// </summary>
        public static readonly DependencyProperty DropDownStaysOpenProperty =
            DependencyProperty.Register("DropDownStaysOpen", typeof(bool), typeof(FuseShellDropDownButton), new PropertyMetadata(false));

        /// <summary>
        /// The dependency property backing the <see cref="UseLargeDropDownArrow"/> property
        /// </summary>
        public static readonly DependencyProperty UseLargeDropDownArrowProperty =
            DependencyProperty.Register("UseLargeDropDownArrow", typeof(bool), typeof(FuseShellDropDownButton), new PropertyMetadata(false));
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether the drop down is open.  
        /// Control operator is required to click the drop down button to close the 
        /// drop down.
        /// </summary>
        public bool IsDropDownOpen
        {
            get { return (bool)GetValue(IsDropDownOpenProperty); }
            set { SetValue(IsDropDownOpenProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not the "drop down" part of the button
        /// is in the pressed state.
        /// </summary>
        public bool IsDropDownPressed
        {
            get { return (bool)GetValue(IsDropDownPressedProperty); }
            set { SetValue(IsDropDownPressedProperty, value); }
        }

        /// <summary>
        /// Gets or sets a collection used to generate the content of the control.
        /// </summary>
        public System.Collections.IEnumerable ItemsSource
        {
            get { return (System.Collections.IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets if the drop down should close when an item 
        /// is clicked or when the control loses focus.   
        /// </summary>
        public bool DropDownStaysOpen
        {
            get { return (bool)GetValue(DropDownStaysOpenProperty); }
            set { SetValue(DropDownStaysOpenProperty, value); }
        }

        /// <summary>
        /// Whether the drop down button should show the large arrow.
        /// </summary>
        public bool UseLargeDropDownArrow
        {
            get { return (bool)GetValue(UseLargeDropDownArrowProperty); }
            set { SetValue(UseLargeDropDownArrowProperty, value); }
        }

        #endregion

        /// <summary>
        /// Initializes the <see cref="FuseShellDropDownButton"/> class.
        /// </summary>
        static FuseShellDropDownButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FuseShellDropDownButton), new FrameworkPropertyMetadata(typeof(FuseShellDropDownButton)));
            // The drop-down button itself is neither a tab stop nor focusable for every instance
            // unless set otherwise.
            IsTabStopProperty.OverrideMetadata(typeof(FuseShellDropDownButton), new FrameworkPropertyMetadata(false));
            FocusableProperty.OverrideMetadata(typeof(FuseShellDropDownButton), new FrameworkPropertyMetadata(false));

            // AddOwner shares ItemsControl's property identifier. Setting ItemsSourceProperty on
            // the ContextMenu therefore sets the menu's own ItemsSource.
            ItemsSourceProperty = ItemsControl.ItemsSourceProperty.AddOwner(typeof(FuseShellDropDownButton), new FrameworkPropertyMetadata());
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FuseShellDropDownButton" /> class.
        /// </summary>
        public FuseShellDropDownButton()
        {
            // Replaces the parameter the FuseShellButton constructor already set with an
            // items-enumerable one.
            SetCurrentValue(CommandParameterProperty, new ItemsEnumerableCommandParameter());
            // The alignment offset depends on both widths, so a button resize re-runs it.
            SizeChanged += AdjustAlignment;

            ContextMenu = new ContextMenu();
            // A context menu is not part of the button's visual tree and inherits no DataContext.
            // This makes the string-path bindings below resolve against this button.
            ContextMenu.DataContext = this;

            ContextMenu.PlacementTarget = this;
            ContextMenu.Placement = PlacementMode.Bottom;
            ContextMenu.SetBinding(ContextMenu.StaysOpenProperty,
                new Binding("DropDownStaysOpen") { Mode = BindingMode.OneWay });
            // TwoWay, so closing the menu by any means clears IsDropDownOpen, and setting
            // IsDropDownOpen opens or closes the menu.
            ContextMenu.SetBinding(ContextMenu.IsOpenProperty,
                new Binding("IsDropDownOpen") { Mode = BindingMode.TwoWay, NotifyOnSourceUpdated = true, NotifyOnTargetUpdated = true });
            ContextMenu.SetBinding(ItemsSourceProperty, new Binding("ItemsSource") { Mode = BindingMode.OneWay });
            // Keeps the menu at least as wide as the button.
            ContextMenu.SetBinding(MinWidthProperty, new Binding("ActualWidth") { Mode = BindingMode.OneWay });
            ContextMenu.PreviewMouseUp += OnContextMenuPreviewMouseUp;

            // Stops right-click from opening the menu. It opens only through IsDropDownOpen.
            SetValue(ContextMenuService.IsEnabledProperty, false);
            ContextMenu.IsVisibleChanged += ContextMenuIsVisibleChanged;
            // A menu resize changes the offset as well.
            ContextMenu.SizeChanged += AdjustAlignment;
        }

        /// <summary>
        /// Right alignment with an 80 wide button and a 200 wide menu gives an offset of -120,
        /// lining up the right edges. Center gives (80 - 200) / 2 = -60. Other alignments leave the
        /// offset unchanged.
        /// </summary>
        private void AdjustAlignment(object sender, SizeChangedEventArgs e)
        {
            if (ContextMenu == null)
            {
                return;
            }
            if (ContextMenu.HorizontalAlignment == HorizontalAlignment.Right)
            {
                ContextMenu.HorizontalOffset = ActualWidth - ContextMenu.ActualWidth;
            }
            if (ContextMenu.HorizontalAlignment == HorizontalAlignment.Center)
            {
                ContextMenu.HorizontalOffset = (ActualWidth - ContextMenu.ActualWidth) / 2d;
            }
        }

        /// <summary>
        /// <see cref="E:System.Windows.DependencyProperty.Changed"/> is raised when the value of <see cref="System.Windows.UIElement.Visibility"/> changes for the <see cref="System.Windows.Controls.ContextMenu"/>.
        /// </summary>
        protected void ContextMenuIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //if we are being hidden while holding capture then we were probably
            //hidden because some other part of the UI wants our capture.
            if (_contentButton != null && (!(bool)e.NewValue && _contentButton.IsMouseCaptured))
            {
                //we dont want to open the menu since it was hidden
                //because we were trying to recapture the mouse as a result
                //of losing capture.
                _shouldOpen = false;
            }
        }

        /// <summary>
        /// Provides a handler for the <see cref="E:System.Windows.FrameworkElement.Initialized"/>.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // When the part is missing or of another type, no click handler is attached.
            _contentButton = GetTemplateChild("PART_MenuToggleButton") as FuseShellToggleButton;
            if (_contentButton != null)
            {
                _contentButton.Click += ContentButtonClick;
            }
        }

        private void ContentButtonClick(object sender, RoutedEventArgs e)
        {
            // Click is raised after the toggle has already flipped. If the menu was just hidden by
            // a capture loss, the toggle is unchecked again and _shouldOpen is re-armed.
            if (!_shouldOpen && _contentButton != null)
            {
                _contentButton.IsChecked = false;
                _shouldOpen = true;
            }
        }

        private void OnContextMenuPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            //always close the dropdown when the user clicks something that would close it,
            //but keep open for stay open menu items
            var popupMenuItem = e.Source as PopupMenuItem;
            // Any source that is not a PopupMenuItem, a separator for example, counts as a closing
            // click. Only a PopupMenuItem with StaysOpenOnClick keeps the menu open.
            bool shouldClose = popupMenuItem == null || !popupMenuItem.StaysOpenOnClick;
            // With DropDownStaysOpen set, no click closes the menu.
            if (!DropDownStaysOpen && shouldClose)
            {

                //need to delay the closing because the context menu get destroyed when its closed
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    ContextMenu.IsOpen = false;
                })).IgnoreAwait();
            }
        }

        /// <summary>
        /// Gets the items.
        /// </summary>
        /// <value>The items.</value>
        public ItemCollection Items
        {
            // These are the context menu's own items. While ItemsSource is non-null, WPF makes
            // this collection read-only, and AddItem and ClearItems then throw
            // InvalidOperationException.
            get { return ContextMenu.Items; }
        }

        /// <summary>
        /// Add an item to the popup.
        /// </summary>
        /// <param name="command">Command to create a command source (button or separator) from.</param>
        public ICommandSourceEx AddItem(ICommandEx command)
        {
            ICommandSourceEx item;
            // Separator commands become an NISeparator and all others a PopupMenuItem. Both
            // receive the command before being added.
            if (CommandHelpers.IsSeparator(command))
            {
                item = new NISeparator();
            }
            else
            {
                item = new PopupMenuItem(true);
            }
            item.Command = command;
            AddItem(item);
            return item;
        }

        /// <summary>
        /// Add an item to the popup.
        /// </summary>
        /// <param name="item">The item to add.</param>
        public void AddItem(ICommandSourceEx item)
        {
            ContextMenu.Items.Add(item);
        }

        /// <summary>
        /// Clean the items on the popup.
        /// </summary>
        public void ClearItems()
        {
            ContextMenu.Items.Clear();
        }

        /// <summary>
        /// Gets the list of commands in the popup.
        /// </summary>
        public IEnumerable<ICommandEx> Commands
        {
            get
            {
                List<ICommandEx> result = new List<ICommandEx>();
                // Every menu item must implement ICommandSourceEx, or the foreach cast throws
                // InvalidCastException. The result is a new list, so later menu changes do not
                // affect it.
                foreach (ICommandSourceEx item in ContextMenu.Items)
                {
                    result.Add((ICommandEx)item.Command);
                }
                return result;
            }
        }
    }
}
