// Stand-in for the maker's numeric editors (NationalInstruments.Controls and
// NationalInstruments.Core.UIInternal), which cannot be had here; written from the calls of
// NationalInstruments.FuseControls, not from the maker's code. Small text-box editors: they show
// the value as text and take typed text back into the value on Enter or focus loss.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using NationalInstruments.Controls;
using NationalInstruments.Core;

namespace NationalInstruments.Controls
{
    /// <summary>
    /// Edits a PrecisionTimeSpan as a number of seconds within Minimum and Maximum.
    /// </summary>
    public class NumericTextBoxPrecisionTimeSpan : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            nameof(Value), typeof(PrecisionTimeSpan), typeof(NumericTextBoxPrecisionTimeSpan),
            new FrameworkPropertyMetadata(default(PrecisionTimeSpan), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((NumericTextBoxPrecisionTimeSpan)d).ShowValue()));

        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
            nameof(Minimum), typeof(PrecisionTimeSpan), typeof(NumericTextBoxPrecisionTimeSpan), new PropertyMetadata(PrecisionTimeSpan.MinValue));

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
            nameof(Maximum), typeof(PrecisionTimeSpan), typeof(NumericTextBoxPrecisionTimeSpan), new PropertyMetadata(PrecisionTimeSpan.MaxValue));

        public static readonly DependencyProperty IntervalProperty = DependencyProperty.Register(
            nameof(Interval), typeof(PrecisionTimeSpan), typeof(NumericTextBoxPrecisionTimeSpan), new PropertyMetadata(new PrecisionTimeSpan(1L, 0L)));

        public static readonly DependencyProperty InteractionModeProperty = DependencyProperty.Register(
            nameof(InteractionMode), typeof(NumericTextBoxInteractionModes), typeof(NumericTextBoxPrecisionTimeSpan),
            new PropertyMetadata(NumericTextBoxInteractionModes.ButtonClicks | NumericTextBoxInteractionModes.ScrollWheel | NumericTextBoxInteractionModes.TextInput));

        public NumericTextBoxPrecisionTimeSpan()
        {
            ShowValue();
        }

        public PrecisionTimeSpan Value
        {
            get => (PrecisionTimeSpan)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public PrecisionTimeSpan Minimum
        {
            get => (PrecisionTimeSpan)GetValue(MinimumProperty);
            set => SetValue(MinimumProperty, value);
        }

        public PrecisionTimeSpan Maximum
        {
            get => (PrecisionTimeSpan)GetValue(MaximumProperty);
            set => SetValue(MaximumProperty, value);
        }

        public PrecisionTimeSpan Interval
        {
            get => (PrecisionTimeSpan)GetValue(IntervalProperty);
            set => SetValue(IntervalProperty, value);
        }

        public NumericTextBoxInteractionModes InteractionMode
        {
            get => (NumericTextBoxInteractionModes)GetValue(InteractionModeProperty);
            set => SetValue(InteractionModeProperty, value);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                CommitText();
            }
            else if ((InteractionMode & NumericTextBoxInteractionModes.ArrowKeys) != 0 && (e.Key == Key.Up || e.Key == Key.Down))
            {
                var step = e.Key == Key.Up ? Interval.TotalSeconds : -Interval.TotalSeconds;
                SetCurrentValue(ValueProperty, Clamp(PrecisionTimeSpan.FromSeconds(Value.TotalSeconds + step)));
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            CommitText();
            base.OnLostKeyboardFocus(e);
        }

        private void CommitText()
        {
            if (PrecisionTimeSpan.TryParse(Text, out var entered))
            {
                SetCurrentValue(ValueProperty, Clamp(entered));
            }
            ShowValue();
        }

        private PrecisionTimeSpan Clamp(PrecisionTimeSpan value) =>
            value.CompareTo(Minimum) < 0 ? Minimum : value.CompareTo(Maximum) > 0 ? Maximum : value;

        private void ShowValue() => SetCurrentValue(TextProperty, Value.ToString());
    }
}

namespace NationalInstruments.Core.UIInternal
{
    /// <summary>
    /// Edits a DynamicNumber: typed text is parsed in the invariant culture into the type of the
    /// value (or of the range), clamped into Range, and stored; ValueChanged then reports it.
    /// </summary>
    public class NumericTextBoxDynamicNumber : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            nameof(Value), typeof(DynamicNumber), typeof(NumericTextBoxDynamicNumber), new PropertyMetadata(DynamicNumber.Zero, OnValueChanged));

        public static readonly DependencyProperty RangeProperty = DependencyProperty.Register(
            nameof(Range), typeof(Range<DynamicNumber>), typeof(NumericTextBoxDynamicNumber), new PropertyMetadata(Controls.Range.Create(DynamicNumber.Zero, DynamicNumber.One)));

        public static readonly DependencyProperty IntervalProperty = DependencyProperty.Register(
            nameof(Interval), typeof(DynamicNumber), typeof(NumericTextBoxDynamicNumber), new PropertyMetadata(DynamicNumber.One));

        public static readonly DependencyProperty AllowUndefinedValuesProperty = DependencyProperty.Register(
            nameof(AllowUndefinedValues), typeof(bool), typeof(NumericTextBoxDynamicNumber), new PropertyMetadata(false));

        public static readonly DependencyProperty FormattedValueProperty = DependencyProperty.Register(
            nameof(FormattedValue), typeof(string), typeof(NumericTextBoxDynamicNumber), new PropertyMetadata(string.Empty));

        public NumericTextBoxDynamicNumber()
        {
            CoercedValue = Value;
            ShowValue();
        }

        public event EventHandler<ValueChangedEventArgs<DynamicNumber>> ValueChanged;

        public DynamicNumber Value
        {
            get => (DynamicNumber)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public Range<DynamicNumber> Range
        {
            get => (Range<DynamicNumber>)GetValue(RangeProperty);
            set => SetValue(RangeProperty, value);
        }

        public DynamicNumber Interval
        {
            get => (DynamicNumber)GetValue(IntervalProperty);
            set => SetValue(IntervalProperty, value);
        }

        public bool AllowUndefinedValues
        {
            get => (bool)GetValue(AllowUndefinedValuesProperty);
            set => SetValue(AllowUndefinedValuesProperty, value);
        }

        public string FormattedValue
        {
            get => (string)GetValue(FormattedValueProperty);
            set => SetValue(FormattedValueProperty, value);
        }

        /// <summary>The value as last taken in, after parsing and clamping.</summary>
        public DynamicNumber CoercedValue { get; private set; }

        /// <summary>
        /// Takes the typed text into Value; false when the text is not a number of the value's
        /// type, which then shows the value again.
        /// </summary>
        public bool TryCommitValueChange()
        {
            var text = Text?.Trim() ?? string.Empty;
            if (text.Length == 0)
            {
                if (AllowUndefinedValues)
                {
                    SetCurrentValue(ValueProperty, DynamicNumber.Sentinel);
                    return true;
                }
                ShowValue();
                return false;
            }
            var type = Value?.Type ?? Range?.Minimum.Type ?? typeof(double);
            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
            {
                ShowValue();
                return false;
            }
            try
            {
                number = Clamp(number);
                var converted = type == typeof(double) ? number : Convert.ChangeType(number, type, CultureInfo.InvariantCulture);
                SetCurrentValue(ValueProperty, new DynamicNumber(converted));
            }
            catch (Exception ex) when (ex is InvalidCastException || ex is OverflowException || ex is FormatException)
            {
                ShowValue();
                return false;
            }
            ShowValue();
            return true;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                TryCommitValueChange();
            }
            base.OnKeyDown(e);
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            TryCommitValueChange();
            base.OnLostKeyboardFocus(e);
        }

        private double Clamp(double number)
        {
            if (Range != null && TryGetDouble(Range.Minimum, out var minimum) && number < minimum)
            {
                return minimum;
            }
            if (Range != null && TryGetDouble(Range.Maximum, out var maximum) && number > maximum)
            {
                return maximum;
            }
            return number;
        }

        private static bool TryGetDouble(DynamicNumber number, out double value)
        {
            value = 0.0;
            if (number?.Type == null || !(number.Value is IConvertible convertible))
            {
                return false;
            }
            try
            {
                value = convertible.ToDouble(CultureInfo.InvariantCulture);
                return true;
            }
            catch (InvalidCastException)
            {
                return false;
            }
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var editor = (NumericTextBoxDynamicNumber)d;
            var newValue = (DynamicNumber)e.NewValue;
            editor.CoercedValue = newValue;
            editor.ShowValue();
            editor.ValueChanged?.Invoke(editor, new ValueChangedEventArgs<DynamicNumber>((DynamicNumber)e.OldValue, newValue, PropertyChangeSource.UserInterface));
        }

        private void ShowValue()
        {
            var text = Value?.ToString() ?? string.Empty;
            SetCurrentValue(TextProperty, text);
            SetCurrentValue(FormattedValueProperty, text);
        }
    }
}
