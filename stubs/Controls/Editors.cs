// Stand-in for the maker's numeric editors (NationalInstruments.Controls and
// NationalInstruments.Core.UIInternal), which cannot be had here; written from the calls of
// NationalInstruments.FuseControls, not from the maker's code. Small text-box editors: they show
// the value as text, take edited text back into the value on Enter or focus loss, and step the
// value by Interval on Up and Down.
using System;
using System.Globalization;
using System.Numerics;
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

        private string _shownText;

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
            base.OnKeyDown(e);
        }

        // Up and Down are taken before the text box's own caret keys can handle them.
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if ((InteractionMode & NumericTextBoxInteractionModes.ArrowKeys) != 0 && (e.Key == Key.Up || e.Key == Key.Down))
            {
                var step = e.Key == Key.Up ? Interval.TotalSeconds : -Interval.TotalSeconds;
                SetCurrentValue(ValueProperty, Clamp(PrecisionTimeSpan.FromSeconds(Value.TotalSeconds + step)));
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            CommitText();
            base.OnLostKeyboardFocus(e);
        }

        private void CommitText()
        {
            // Text still as it was last shown is no edit.
            if (Text != _shownText && PrecisionTimeSpan.TryParse(Text, out var entered))
            {
                SetCurrentValue(ValueProperty, Clamp(entered));
            }
            ShowValue();
        }

        private PrecisionTimeSpan Clamp(PrecisionTimeSpan value) =>
            value.CompareTo(Minimum) < 0 ? Minimum : value.CompareTo(Maximum) > 0 ? Maximum : value;

        private void ShowValue() => SetCurrentValue(TextProperty, _shownText = Value.ToString());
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

        public static readonly DependencyProperty InteractionModeProperty = DependencyProperty.Register(
            nameof(InteractionMode), typeof(NumericTextBoxInteractionModes), typeof(NumericTextBoxDynamicNumber),
            new PropertyMetadata(NumericTextBoxInteractionModes.ArrowKeys | NumericTextBoxInteractionModes.ButtonClicks | NumericTextBoxInteractionModes.ScrollWheel | NumericTextBoxInteractionModes.TextInput));

        public static readonly DependencyProperty SelectOnFocusProperty = DependencyProperty.Register(
            nameof(SelectOnFocus), typeof(bool), typeof(NumericTextBoxDynamicNumber), new PropertyMetadata(false));

        private string _shownText;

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

        public NumericTextBoxInteractionModes InteractionMode
        {
            get => (NumericTextBoxInteractionModes)GetValue(InteractionModeProperty);
            set => SetValue(InteractionModeProperty, value);
        }

        public bool SelectOnFocus
        {
            get => (bool)GetValue(SelectOnFocusProperty);
            set => SetValue(SelectOnFocusProperty, value);
        }

        /// <summary>The value as last taken in, after parsing and clamping.</summary>
        public DynamicNumber CoercedValue { get; private set; }

        /// <summary>
        /// Takes the typed text into Value; false when the text is not a number of the value's
        /// type, which then shows the value again. Text still as it was last shown is no edit.
        /// </summary>
        public bool TryCommitValueChange()
        {
            var text = Text?.Trim() ?? string.Empty;
            if (text == _shownText)
            {
                return true;
            }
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
            var committed = TryStore(text, 0);
            ShowValue();
            return committed;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                TryCommitValueChange();
            }
            base.OnKeyDown(e);
        }

        // With ArrowKeys, Up and Down step Value by Interval; they are taken before the text box's
        // own caret keys.
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if ((InteractionMode & NumericTextBoxInteractionModes.ArrowKeys) != 0 && (e.Key == Key.Up || e.Key == Key.Down))
            {
                TryStore(null, e.Key == Key.Up ? 1 : -1);
                ShowValue();
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            if (SelectOnFocus)
            {
                SelectAll();
            }
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            TryCommitValueChange();
            base.OnLostKeyboardFocus(e);
        }

        /// <summary>
        /// Stores the number that the text gives, or with null text Value stepped by Interval
        /// times step, worked out in the value's own kind of number (integers exactly, complex
        /// numbers part by part) and clamped into Range.
        /// </summary>
        private bool TryStore(string text, int step)
        {
            var type = Value?.Type ?? Range?.Minimum.Type ?? typeof(double);
            object number;
            try
            {
                if (type == typeof(ComplexSingle) || type == typeof(ComplexDouble))
                {
                    if (!TryGetComplex(text, step, out var complex))
                    {
                        return false;
                    }
                    var real = Clamp(complex.Real, bound => ToComplex(bound).Real);
                    var imaginary = Clamp(complex.Imaginary, bound => ToComplex(bound).Imaginary);
                    number = type == typeof(ComplexSingle) ? new ComplexSingle((float)real, (float)imaginary) : new ComplexDouble(real, imaginary);
                }
                else if (Type.GetTypeCode(type) >= TypeCode.SByte && Type.GetTypeCode(type) <= TypeCode.UInt64 && !type.IsEnum)
                {
                    if (!TryGetInteger(text, step, out var integer))
                    {
                        return false;
                    }
                    number = Convert.ChangeType((decimal)Clamp(integer, ToInteger), type, CultureInfo.InvariantCulture);
                }
                else
                {
                    if (!TryGetReal(text, step, out var real))
                    {
                        return false;
                    }
                    number = Convert.ChangeType(Clamp(real, ToReal), type, CultureInfo.InvariantCulture);
                }
            }
            catch (Exception ex) when (ex is InvalidCastException || ex is OverflowException || ex is FormatException)
            {
                return false;
            }
            SetCurrentValue(ValueProperty, new DynamicNumber(number));
            return true;
        }

        private bool TryGetReal(string text, int step, out double real)
        {
            if (text == null)
            {
                real = ToReal(Value.Value) + step * ToReal(Interval.Value);
                return true;
            }
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out real);
        }

        // Integer text is parsed exactly; other number text is rounded to an integer.
        private bool TryGetInteger(string text, int step, out BigInteger integer)
        {
            if (text == null)
            {
                integer = ToInteger(Value.Value) + step * ToInteger(Interval.Value);
                return true;
            }
            if (BigInteger.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out integer))
            {
                return true;
            }
            var parsed = double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var real);
            integer = parsed ? new BigInteger(Math.Round(real)) : BigInteger.Zero;
            return parsed;
        }

        // Complex text is taken in the form that the complex types' ToString writes: "a + bi".
        private bool TryGetComplex(string text, int step, out (double Real, double Imaginary) complex)
        {
            if (text == null)
            {
                var value = ToComplex(Value.Value);
                var interval = ToComplex(Interval.Value);
                complex = (value.Real + step * interval.Real, value.Imaginary + step * interval.Imaginary);
                return true;
            }
            var parts = text.EndsWith("i", StringComparison.Ordinal) ? text.Substring(0, text.Length - 1).Split(" + ") : Array.Empty<string>();
            complex = default;
            return parts.Length == 2
                && double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out complex.Real)
                && double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out complex.Imaginary);
        }

        private static double ToReal(object value) => Convert.ToDouble(value, CultureInfo.InvariantCulture);

        private static BigInteger ToInteger(object value) => new BigInteger(Convert.ToDecimal(value, CultureInfo.InvariantCulture));

        // A real number counts as a complex number with no imaginary part.
        private static (double Real, double Imaginary) ToComplex(object value) =>
            value is ComplexSingle single ? (single.Real, single.Imaginary)
            : value is ComplexDouble complex ? (complex.Real, complex.Imaginary)
            : (ToReal(value), 0.0);

        /// <summary>
        /// The number within Range; a bound that cannot be expressed in the number's kind does
        /// not limit it, and NaN lies below no bound, so it is kept.
        /// </summary>
        private T Clamp<T>(T number, Func<object, T> convert) where T : IComparable<T>
        {
            if (number is double real && double.IsNaN(real))
            {
                return number;
            }
            if (TryConvertBound(Range?.Minimum, convert, out var minimum) && number.CompareTo(minimum) < 0)
            {
                return minimum;
            }
            if (TryConvertBound(Range?.Maximum, convert, out var maximum) && number.CompareTo(maximum) > 0)
            {
                return maximum;
            }
            return number;
        }

        private static bool TryConvertBound<T>(DynamicNumber bound, Func<object, T> convert, out T value)
        {
            value = default;
            if (bound?.Type == null)
            {
                return false;
            }
            try
            {
                value = convert(bound.Value);
                return true;
            }
            catch (Exception ex) when (ex is InvalidCastException || ex is OverflowException)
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
            var text = _shownText = Value?.ToString() ?? string.Empty;
            SetCurrentValue(TextProperty, text);
            SetCurrentValue(FormattedValueProperty, text);
        }
    }
}
