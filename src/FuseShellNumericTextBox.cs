/*
 * Wraps a templated NumericTextBoxDynamicNumber part and acts as a command source. Value, Range,
 * Interval and AllowUndefinedValues are held as dependency properties and passed to that core part
 * whenever they change or a template is applied. In the other direction, the core's coerced value
 * is copied back into Value and its formatted text into FormattedValue. Until the caller sets
 * Range and Interval, they follow the runtime numeric type of Value. The constructor binds Value,
 * Visibility and State to a command parameter, so an edit written back into a
 * ValueCommandParameter executes Command, and the command's CanExecute drives IsEnabled.
 */
using System;
using System.ComponentModel;
using NationalInstruments.Controls;
using System.Windows;
using System.Windows.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.Core;
using NationalInstruments.Core.UIInternal;
using NationalInstruments.DataInfrastructure;
using NationalInstruments.DataInfrastructure.Descriptors;
using NationalInstruments.Restricted;
using KeyboardNavigation = System.Windows.Input.KeyboardNavigation;

namespace NationalInstruments.FuseControls
{
    /// <summary>
    /// OnApplyTemplate looks up this part by name; without it nothing is forwarded and edits never
    /// reach Value.
    /// </summary>
    [TemplatePartAttribute(Name = "PART_CoreNumeric", Type = typeof(NumericTextBoxDynamicNumber))]
	public class FuseShellNumericTextBox : System.Windows.Controls.Control, ICommandSourceEx, ICommitableEditControl
	{
		public static readonly System.Windows.DependencyProperty CommandProperty = System.Windows.DependencyProperty.Register("Command", typeof(System.Windows.Input.ICommand), typeof(FuseShellNumericTextBox), new System.Windows.FrameworkPropertyMetadata(((System.Windows.Input.ICommand)(null)), OnCommandChanged));
		public static readonly System.Windows.DependencyProperty CommandParameterProperty = System.Windows.DependencyProperty.Register("CommandParameter", typeof(object), typeof(FuseShellNumericTextBox), new System.Windows.PropertyMetadata(((object)(null)), OnCommandParameterChanged));
		public static readonly System.Windows.DependencyProperty CommandTargetProperty = System.Windows.DependencyProperty.Register("CommandTarget", typeof(System.Windows.IInputElement), typeof(FuseShellNumericTextBox), new System.Windows.PropertyMetadata(((System.Windows.IInputElement)(null))));
		public static readonly System.Windows.DependencyProperty StateProperty = System.Windows.DependencyProperty.Register("State", typeof(string), typeof(FuseShellNumericTextBox), new System.Windows.PropertyMetadata((default(string))));
		/// <summary>
		/// Holds the delegate added to the current command's CanExecuteChanged so UnhookCommand can
		/// remove that same instance; null while no command is hooked.
		/// </summary>
		private EventHandler _canExecuteChangedHandler;

		public System.Windows.Input.ICommand Command
		{
      get { return (System.Windows.Input.ICommand)GetValue(CommandProperty); }
      set { SetValue(CommandProperty, value); }
		}

		public object CommandParameter
		{
      get { return GetValue(CommandParameterProperty); }
      set { SetValue(CommandParameterProperty, value); }
		}

		public System.Windows.IInputElement CommandTarget
		{
      get { return (System.Windows.IInputElement)GetValue(CommandTargetProperty); }
      set { SetValue(CommandTargetProperty, value); }
		}

		public string State
		{
      get { return (string)GetValue(StateProperty); }
      set { SetValue(StateProperty, value); }
		}

		/// <summary>
		/// The old command loses this control's handler before the new one gets it, so the single
		/// handler field never has to track two subscriptions.
		/// </summary>
		private static void OnCommandChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
		{
			var thisControl = (FuseShellNumericTextBox)d;
			var oldCommand = (System.Windows.Input.ICommand)e.OldValue;
			var newCommand = (System.Windows.Input.ICommand)e.NewValue;

			if (oldCommand != null)
			{
				thisControl.UnhookCommand(oldCommand);
			}

			BaseCommandParameter.HandleCommandChanged(d, e);

			if (newCommand != null)
			{
				thisControl.HookCommand(newCommand);
			}
		}

		private void HookCommand(System.Windows.Input.ICommand command)
		{
			_canExecuteChangedHandler = delegate(object o, EventArgs args)
			{
				UpdateCanExecute();
			};
			command.CanExecuteChanged += _canExecuteChangedHandler;
			// IsEnabled is set at once from the new command's current state rather than waiting
			// for its first CanExecuteChanged.
			UpdateCanExecute();
		}

		private void UnhookCommand(System.Windows.Input.ICommand command)
		{
			if (_canExecuteChangedHandler != null)
			{
				command.CanExecuteChanged -= _canExecuteChangedHandler;
				_canExecuteChangedHandler = null;
			}
			// IsEnabled is recomputed even with no command left; when a new command follows,
			// HookCommand recomputes it again.
			UpdateCanExecute();
		}

		private static void OnCommandParameterChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
		{
			var myButton = (FuseShellNumericTextBox)d;
			var oldCommandParameter = e.OldValue;
			var newCommandParameter = e.NewValue;
			BaseCommandParameter.HandleCommandParameterChanged(d, e);
		}

		private void UpdateCanExecute()
		{
			// Writes IsEnabled as a local value, so each CanExecute update replaces whatever
			// IsEnabled other code had set.
			IsEnabled = CommandHelpers.CanExecuteCommandSource(this);
		}

		public event EventHandler<ValueChangedEventArgs<object>> ValueChanged;

		protected virtual void OnValueChanged(ValueChangedEventArgs<object> e)
		{
			if (e == null)
				throw new ArgumentNullException(nameof(e));
			// Copying the delegate first means a subscriber removed between the null check and the
			// call cannot lead to a null invocation.
			var handler = ValueChanged;
			if (handler != null)
				handler(this, e);
		}

		public const string ButtonsLocationPropertyName = "ButtonsLocation";
		public const string InteractionModePropertyName = "InteractionMode";
		public const string CoercionModePropertyName = "CoercionMode";
		public const string TextAlignmentPropertyName = "TextAlignment";
		public const string ValuePropertyName = "Value";
		public const string RangePropertyName = "Range";
		public const string IntervalPropertyName = "Interval";
		public const string TextBoxWidthPropertyName = "TextBoxWidth";
		public const string FormattedValuePropertyName = "FormattedValue";
		public const string BindableFormattedValuePropertyName = "BindableFormattedValue";
		public const string AllowUndefinedValuesPropertyName = "AllowUndefinedValues";
		public const string SelectOnFocusPropertyName = "SelectOnFocus";
		public const string ValueFormatterPropertyName = "ValueFormatter";

		/// <summary>
		/// Static initializers run in textual order, so these two defaults must stay above the
		/// registrations that use them. Each default is one shared instance, and OnValueChanged
		/// recognizes "still default" by reference, not by value.
		/// </summary>
		private static readonly object _defaultInterval = GetInterval<DynamicNumber>();
		private static readonly IRange _defaultRange = new Range<DynamicNumber>(DynamicNumber.Zero, DynamicNumber.One);

		/// <summary>
		/// IsValidEnum rejects undefined HorizontalLocation values, and WPF then throws
		/// ArgumentException from SetValue.
		/// </summary>
		public static readonly DependencyProperty ButtonsLocationProperty = DependencyProperty.Register(ButtonsLocationPropertyName, typeof(HorizontalLocation), typeof(FuseShellNumericTextBox), new PropertyMetadata(default(HorizontalLocation)), IsValidEnum<HorizontalLocation>);
		public static readonly DependencyProperty RangeProperty = DependencyProperty.Register(RangePropertyName, typeof(IRange), typeof(FuseShellNumericTextBox), new PropertyMetadata(_defaultRange, RangeChangedShim));
		public static readonly DependencyProperty TextBoxWidthProperty = DependencyProperty.Register(TextBoxWidthPropertyName, typeof(double), typeof(FuseShellNumericTextBox), new PropertyMetadata(80.0));
		public static readonly DependencyProperty IntervalProperty = DependencyProperty.Register(IntervalPropertyName, typeof(object), typeof(FuseShellNumericTextBox), new PropertyMetadata(_defaultInterval, IntervalChangedShim));
		/// <summary>
		/// No change callback: FormattedValue is written from the core's text through
		/// OnBindableFormattedValueChanged and read out to a binding source by UpdateBindingSource.
		/// </summary>
		public static readonly DependencyProperty FormattedValueProperty = DependencyProperty.Register(FormattedValuePropertyName, typeof(string), typeof(FuseShellNumericTextBox), new PropertyMetadata(null, null));
		/// <summary>
		/// Private target of a binding to the core part's FormattedValue; its callback copies each
		/// change into the public FormattedValue.
		/// </summary>
		private static readonly DependencyProperty _bindableFormattedValueProperty = DependencyProperty.Register(BindableFormattedValuePropertyName, typeof(string), typeof(FuseShellNumericTextBox), new PropertyMetadata(null, BindableFormattedValueChangedShim));
		public static readonly DependencyProperty AllowUndefinedValuesProperty = DependencyProperty.Register(AllowUndefinedValuesPropertyName, typeof(bool), typeof(FuseShellNumericTextBox), new PropertyMetadata(false, AllowUndefinedValuesChangedShim));
		public static readonly DependencyProperty SelectOnFocusProperty = DependencyProperty.Register(SelectOnFocusPropertyName, typeof(bool), typeof(FuseShellNumericTextBox), new PropertyMetadata(false));
		/// <summary>
		/// ButtonsLocation, TextBoxWidth, SelectOnFocus, ValueFormatter, InteractionMode,
		/// CoercionMode and TextAlignment have no callbacks, and no code here passes them to the
		/// core part.
		/// </summary>
		public static readonly DependencyProperty ValueFormatterProperty = DependencyProperty.Register(ValueFormatterPropertyName, typeof(ValueFormatter), typeof(FuseShellNumericTextBox), new PropertyMetadata(null, null));
		public static readonly DependencyProperty InteractionModeProperty = DependencyProperty.Register(InteractionModePropertyName, typeof(NumericTextBoxInteractionModes), typeof(FuseShellNumericTextBox), new PropertyMetadata(NumericTextBoxInteractionModes.ArrowKeys | NumericTextBoxInteractionModes.ButtonClicks | NumericTextBoxInteractionModes.ScrollWheel | NumericTextBoxInteractionModes.TextInput));
		public static readonly DependencyProperty CoercionModeProperty = DependencyProperty.Register(CoercionModePropertyName, typeof(NumericCoercionMode), typeof(FuseShellNumericTextBox), new PropertyMetadata(NumericCoercionMode.None));
		public static readonly DependencyProperty TextAlignmentProperty = DependencyProperty.Register(TextAlignmentPropertyName, typeof(TextAlignment), typeof(FuseShellNumericTextBox), new PropertyMetadata(TextAlignment.Right));
		public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(ValuePropertyName, typeof(object), typeof(FuseShellNumericTextBox), new PropertyMetadata(null, ValueChangedShim));

		/// <summary>
		/// Built once when the type loads; OnValueChanged passes Value's runtime type to Make and
		/// invokes the returned delegate to get that type's One.
		/// </summary>
		private static readonly IGenericMaker<Func<object>> _intervalMaker = MakeGenericIntervalMaker();

		private static IGenericMaker<Func<object>> MakeGenericIntervalMaker()
		{
			// Single throws unless exactly one declared static method named GetInterval is generic
			// with one type argument, no parameters and an object return. The method is closed
			// over object so that a Func<object> lambda can be built from it and handed to
			// GenericMemberUtility.
			var methodInfo = typeof(FuseShellNumericTextBox).GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly)
				.Single(m => m.Name == nameof(GetInterval) && m.IsGenericMethodDefinition && m.IsStatic == true && m.GetGenericArguments().Length == 1 &&
				             m.GetParameters().Length == 0 && m.ReturnType == typeof(object) &&
				             m.GetParameters().Select(p => p.ParameterType).SequenceEqual(new Type[] { })).MakeGenericMethod(typeof(object));

			var expression = System.Linq.Expressions.Expression.Lambda<Func<object>>(System.Linq.Expressions.Expression.Call(methodInfo));
			var maker = GenericMemberUtility.CreateMethodMaker<object>(new[] { expression });
			return maker;
		}

		private static object GetInterval<TValue>()
		{
			// The descriptor for TValue must implement IOpNumeric<TValue>, otherwise this cast
			// throws InvalidCastException; the boxed One becomes the step.
			var one = ((IOpNumeric<TValue>)DataTypeDescriptors.GetDescriptorInstance<TValue>()).One;
			return one;
		}

		private void CoreNumericValueChanged(object sender, ValueChangedEventArgs<DynamicNumber> e)
		{
			// Null and sentinel coerced values are skipped. The Equals check ends the round trip:
			// setting Value pushes it into the core, and the core's ValueChanged arrives here with
			// an equal value and stops.
			if (this.CoreNumeric.CoercedValue != null && !this.CoreNumeric.CoercedValue.IsSentinelValue && !Equals(Value, this.CoreNumeric.CoercedValue.Value))
				this.Value = this.CoreNumeric.CoercedValue.Value;
		}

		/// <summary>
		/// One-way, so the core's foreground follows this control's Foreground; each call replaces
		/// the core's earlier Foreground binding.
		/// </summary>
		private void BindCoreForegroundToForeground() { CoreNumeric.SetBinding(ForegroundProperty, new Binding("Foreground") {Source=this, Mode=BindingMode.OneWay}); }

		private void UpdateBindingSource()
		{
			// Does nothing unless FormattedValue is bound; otherwise the current formatted text is
			// written to that binding's source.
			var be = GetBindingExpression(FormattedValueProperty);
			if (be is null) return;
			be.UpdateSource();
		}

		protected void OnValueChanged(object oldValue, object newValue)
		{
			// The value reaches the core before Range and Interval are adjusted below.
			PushValueToCore(newValue);
			// Range is replaced only while it is still the shared default instance; a caller's
			// range, even one equal to 0..1, is left alone. Example: an int Value swaps the
			// default for the maximum range NumericRangeHelpers reports for int. SetCurrentValue
			// keeps any binding on Range and raises RangeChangedShim, so the core receives the new
			// range.
			if (Range == _defaultRange && Value!= null)
			{
				var newRange = NumericRangeHelpers.GetMaximumRange(Value.GetType().GetNumericNIType(), false);
				SetCurrentValue(RangeProperty, newRange);
			}
			// Same rule for Interval: only the default box is replaced, by the One of Value's
			// runtime type obtained through _intervalMaker.
			if (Interval == _defaultInterval && Value!= null)
			{
				var one = _intervalMaker.Make(Value.GetType())();
				SetCurrentValue(IntervalProperty, one);
			}
			// The event reports PropertyChangeSource.UserInterface no matter who set Value.
			var e = new ValueChangedEventArgs<object>(oldValue, Value, PropertyChangeSource.UserInterface);
			OnValueChanged(e);
		}
		private void PushValueToCore(object newValue)
		{
			if (CoreNumeric!= null && newValue!= null)
			{
				// A value is pushed only when the core's range minimum has no type or the same
				// runtime type as the value. For example, an int value is skipped while the
				// minimum's Type is double. Null values and a missing core part are ignored.
				var type = CoreNumeric.Range.Minimum.Type;
				if (type == null || type == newValue.GetType())
					CoreNumeric.Value = new DynamicNumber(newValue);
			}
		}
		protected void OnBindableFormattedValueChanged(string newValue)
		{
			// SetCurrentValue leaves any binding on FormattedValue in place; the Equals check
			// skips writes that would change nothing.
			if (!Equals(FormattedValue, newValue))
				SetCurrentValue(FormattedValueProperty, newValue);
		}

		protected void OnAllowUndefinedValuesChanged(bool newValue)
		{
			// Before a template is applied the value is not lost; InitializeCoreNumeric pushes it
			// once the core part exists.
			if (CoreNumeric!= null && CoreNumeric.AllowUndefinedValues!= newValue)
				CoreNumeric.AllowUndefinedValues = newValue;
		}
		protected void OnRangeChanged(IRange newValue)
		{
			if (CoreNumeric!= null && newValue!= null)
			{
				// Bounds that are not already DynamicNumber are wrapped, so a Range<int> 0..10
				// reaches the core as a DynamicNumber range with the same bounds. A null range is
				// ignored.
				var min = newValue.GetMinimum();
				var max = newValue.GetMaximum();
				var castMin = (min as DynamicNumber) ?? new DynamicNumber(min);
				var castMax = (max as DynamicNumber) ?? new DynamicNumber(max);
				var fuseRange = NationalInstruments.Controls.Range.Create(castMin, castMax);
				CoreNumeric.Range = fuseRange;
			}
		}
		protected void OnIntervalChanged(object newValue)
		{
			// Same conversion as the range bounds: a DynamicNumber is passed as is, and anything
			// else is wrapped.
			if (CoreNumeric!= null && newValue is not null)
			{
				if (newValue is DynamicNumber dynNum)
					CoreNumeric.Interval = dynNum;
				else
					CoreNumeric.Interval = new DynamicNumber(newValue);
			}
		}

		protected override void OnGotFocus(RoutedEventArgs e)
		{
			// The core's Foreground binding is set again on every focus gain.
			BindCoreForegroundToForeground();
			base.OnGotFocus(e);
		}
		protected override void OnLostFocus(RoutedEventArgs e)
		{
			base.OnLostFocus(e);
			// If the core holds a non-sentinel coerced value that differs from Value, the edit is
			// committed as focus leaves. With no core part or no coerced value, the
			// null-conditional comparison is false and nothing happens.
			if (CoreNumeric?.CoercedValue?.IsSentinelValue == false && !Equals(Value, CoreNumeric.CoercedValue.Value))
				CommitPendingEdits();
		}
		protected override void OnPreviewKeyDown(System.Windows.Input.KeyEventArgs e)
		{
			// Preview handling runs before the core part sees the key, so the formatted text is
			// written to its source as Enter goes down.
			if (e.Key == System.Windows.Input.Key.Enter)
				UpdateBindingSource();
			base.OnPreviewKeyDown(e);
		}

		public void CommitPendingEdits() { CoreNumeric?.TryCommitValueChange(); }

		public void BindCommandParameter(bool bindRange)
		{
			// CommandParameter is expected to be a CustomRangeValueCommandParameter or null. Null
			// skips all bindings, and the cast throws for any other type.
			if ((CustomRangeValueCommandParameter)CommandParameter != null)
			{
				Binding binding;
				// The constructor passes false, which leaves Range under the control's own or the
				// caller's control.
				if (bindRange)
				{
					binding = new Binding("CommandParameter.Range") {Source = this, Mode = BindingMode.OneWay};
					SetBinding(RangeProperty, binding);
				}
				// NotifyOnSourceUpdated makes each write from Value into CommandParameter.Value
				// raise SourceUpdated, which drives ExecuteIfNecessary.
				binding = new Binding("CommandParameter.Value") {Source = this, Mode = BindingMode.TwoWay, NotifyOnSourceUpdated = true};
				// Removing before adding keeps a single subscription however often this method
				// runs.
				SourceUpdated -= ExecuteIfNecessary;
				SourceUpdated += ExecuteIfNecessary;
				SetBinding(ValueProperty, binding);
				binding = new Binding("CommandParameter.Visible") {Source = this, Converter = new System.Windows.Controls.BooleanToVisibilityConverter()};
				SetBinding(VisibilityProperty, binding);
				// Every path starts at CommandParameter, so replacing the parameter retargets
				// these bindings.
				SetBinding(StateProperty, new Binding("CommandParameter.State") {RelativeSource = RelativeSource.Self});
			}
		}

		/// <summary>
		/// The Range and State bindings set by BindCommandParameter stay in place.
		/// </summary>
		public void UnregisterEvents()
		{
			SourceUpdated -= ExecuteIfNecessary;
			BindingOperations.ClearBinding(this, ValueProperty);
			BindingOperations.ClearBinding(this, VisibilityProperty);
		}

		private void ExecuteIfNecessary(object sender, DataTransferEventArgs e)
		{
			var parameter = CommandParameter as ValueCommandParameter;
			// SourceUpdated is raised only after an edit was written into the parameter, so the
			// two values already agree here; a value coming from the parameter raises no
			// SourceUpdated. The decision to execute is taken before the formatted-value source is
			// pushed. Only a ValueCommandParameter can cause execution.
			bool execute = parameter != null;
			// The formatted text reaches its binding source before the command runs.
			UpdateBindingSource();
			if (execute)
				CommandHelpers.ExecuteCommandSource(this);
		}

		protected override void OnKeyUp(System.Windows.Input.KeyEventArgs e)
		{
			base.OnKeyUp(e);
			// Releasing Enter while focus is inside the control clears keyboard focus.
			if (IsKeyboardFocusWithin && e.Key == System.Windows.Input.Key.Enter)
				System.Windows.Input.Keyboard.Focus(null);
		}

		static FuseShellNumericTextBox()
		{
			// Points the default style key at this type so the theme style registered for it is
			// applied.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(FuseShellNumericTextBox), new FrameworkPropertyMetadata(typeof(FuseShellNumericTextBox)));
      InitializeType();
		}

		public FuseShellNumericTextBox()
		{
			// Each instance gets its own parameter; with the registered default of null,
			// BindCommandParameter would bind nothing.
			CommandParameter = new CustomRangeValueCommandParameter();
			BindCommandParameter(false);
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			var oldCoreNumeric = CoreNumeric;
			// The as cast yields null when the template has no matching part;
			// InitializeCoreNumeric then only detaches the old one.
			CoreNumeric = GetTemplateChild("PART_CoreNumeric") as NumericTextBoxDynamicNumber;
			InitializeCoreNumeric(oldCoreNumeric, CoreNumeric);
		}

    private static void InitializeType()
    {
      // The shell itself is not a tab stop.
      KeyboardNavigation.IsTabStopProperty.OverrideMetadata(typeof(FuseShellNumericTextBox), new FrameworkPropertyMetadata(false));
    }
    private void InitializeCoreNumeric(NumericTextBoxDynamicNumber oldCoreNumeric, NumericTextBoxDynamicNumber newCoreNumeric)
    {
			CoreNumeric = newCoreNumeric;
			if (oldCoreNumeric != null)
			{
				oldCoreNumeric.ValueChanged -= CoreNumericValueChanged;
				// The old part loses its command bindings as well as this control's ValueChanged
				// handler.
				oldCoreNumeric.CommandBindings.Clear();
			}
			if (CoreNumeric != null)
			{
				CoreNumeric.ValueChanged += CoreNumericValueChanged;
				// The source is the new core part, so FormattedValue follows that part's text from
				// now on.
				SetBinding(_bindableFormattedValueProperty, new Binding(FormattedValuePropertyName) {Source = this.CoreNumeric});
				// The range, interval, value and AllowUndefinedValues are pushed again because their
				// change handlers ignore changes made while no core part exists.
				OnRangeChanged(Range);
				OnIntervalChanged(Interval);
				PushValueToCore(Value);
				OnAllowUndefinedValuesChanged(AllowUndefinedValues);
			}
		}

    /// <summary>
    /// Null until a template supplies PART_CoreNumeric; the change handlers check for that.
    /// </summary>
    private NumericTextBoxDynamicNumber CoreNumeric { get; set; }

    [Category("Layout")]
		public HorizontalLocation ButtonsLocation
		{
      get { return (HorizontalLocation)GetValue(ButtonsLocationProperty); }
      set { SetValue(ButtonsLocationProperty, value); }
		}

		/// <summary>
		/// A boxed step of any numeric type, wrapped into a DynamicNumber before it reaches the
		/// core.
		/// </summary>
		public object Interval
		{
      get { return GetValue(IntervalProperty); }
      set { SetValue(IntervalProperty, value); }
		}

		public IRange Range
		{
      get { return (IRange)GetValue(RangeProperty); }
      set { SetValue(RangeProperty, value); }
		}

		public double TextBoxWidth
		{
      get { return (double)GetValue(TextBoxWidthProperty); }
      set { SetValue(TextBoxWidthProperty, value); }
		}

		public string FormattedValue
		{
      get { return (string)GetValue(FormattedValueProperty); }
      set { SetValue(FormattedValueProperty, value); }
		}

		public bool AllowUndefinedValues
		{
      get { return (bool)GetValue(AllowUndefinedValuesProperty); }
      set { SetValue(AllowUndefinedValuesProperty, value); }
		}

		public bool SelectOnFocus
		{
      get { return (bool)GetValue(SelectOnFocusProperty); }
      set { SetValue(SelectOnFocusProperty, value); }
		}

		public ValueFormatter ValueFormatter
		{
      get { return (ValueFormatter)GetValue(ValueFormatterProperty); }
      set { SetValue(ValueFormatterProperty, value); }
		}

		[Category("Behavior")]
		public NumericTextBoxInteractionModes InteractionMode
		{
      get { return (NumericTextBoxInteractionModes)GetValue(InteractionModeProperty); }
      set { SetValue(InteractionModeProperty, value); }
		}

		[Category("Behavior")]
		public NumericCoercionMode CoercionMode
		{
      get { return (NumericCoercionMode)GetValue(CoercionModeProperty); }
      set { SetValue(CoercionModeProperty, value); }
		}

		[Category("Layout")]
		public TextAlignment TextAlignment
		{
      get { return (TextAlignment)GetValue(TextAlignmentProperty); }
      set { SetValue(TextAlignmentProperty, value); }
		}

		/// <summary>
		/// Holds a boxed number of any numeric type; its runtime type picks the default range and
		/// interval.
		/// </summary>
		[Category("Data")]
		public object Value
		{
      get { return GetValue(ValueProperty); }
      set { SetValue(ValueProperty, value); }
		}

		/// <summary>
		/// These callbacks only cast the owner and pass the new value to the matching instance
		/// handler.
		/// </summary>
		private static void ValueChangedShim(DependencyObject d, DependencyPropertyChangedEventArgs args)
		{
			((FuseShellNumericTextBox)d).OnValueChanged(args.OldValue, args.NewValue);
		}
		private static void BindableFormattedValueChangedShim(DependencyObject d, DependencyPropertyChangedEventArgs args)
		{
			((FuseShellNumericTextBox)d).OnBindableFormattedValueChanged((string)args.NewValue);
		}
		private static void AllowUndefinedValuesChangedShim(DependencyObject d, DependencyPropertyChangedEventArgs args)
		{
			((FuseShellNumericTextBox)d).OnAllowUndefinedValuesChanged((bool)args.NewValue);
		}
		private static void IntervalChangedShim(object sender, DependencyPropertyChangedEventArgs args)
		{
			((FuseShellNumericTextBox)sender).OnIntervalChanged(args.NewValue);
		}
		private static void RangeChangedShim(object sender, DependencyPropertyChangedEventArgs args)
		{
			((FuseShellNumericTextBox)sender).OnRangeChanged((IRange)args.NewValue);
		}

		private static bool IsValidEnum<T>(object value) where T : struct
		{
			// Unboxes to T, then asks EnumUtility whether the value is a defined member.
			return EnumUtility.IsDefined((T)value as Enum);
		}
	}
}
