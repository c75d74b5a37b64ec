// Stand-in for the maker's NationalInstruments.Core command parameters, which cannot be had
// here; written from the calls of NationalInstruments.FuseControls, not from the maker's code.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace NationalInstruments.Core
{
    public interface ICommandParameter
    {
    }

    public interface IValueCommandParameter : ICommandParameter
    {
        object Value { get; }
    }

    public interface IServiceAggregator
    {
    }

    public interface IQueryService
    {
    }

    /// <summary>
    /// The state a command source hands to its command: shown or not, a state word such as
    /// "Error", an image; plus the services attached to it for one execution.
    /// </summary>
    public class BaseCommandParameter : INotifyPropertyChanged, ICommandParameter, IServiceAggregator, IQueryService
    {
        private readonly List<object> _services = new List<object>();
        private readonly ScopedFlag _executing = new ScopedFlag("Executing the command of this parameter");
        private string _state;
        private bool _visible = true;
        // Held as object, so copying and clearing it loads no WPF type.
        private object _smallImageSource;

        public event PropertyChangedEventHandler PropertyChanged;

        public string State
        {
            get => _state;
            set => Set(ref _state, value, nameof(State));
        }

        public bool Visible
        {
            get => _visible;
            set => Set(ref _visible, value, nameof(Visible));
        }

        public ImageSource SmallImageSource
        {
            get => (ImageSource)_smallImageSource;
            set => Set(ref _smallImageSource, value, nameof(SmallImageSource));
        }

        internal bool IsExecuting => _executing.IsSet;

        public void AttachService(object service) => _services.Add(service);

        public void RemoveService(object service) => _services.Remove(service);

        /// <summary>Copies the state of a source parameter.</summary>
        protected virtual void Initialize(ICommandParameter source)
        {
            if (source is BaseCommandParameter other)
            {
                State = other.State;
                Visible = other.Visible;
                Set(ref _smallImageSource, other._smallImageSource, nameof(SmallImageSource));
            }
        }

        /// <summary>Returns to the defaults.</summary>
        public virtual void Reset()
        {
            State = null;
            Visible = true;
            Set(ref _smallImageSource, null, nameof(SmallImageSource));
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private protected void Set<T>(ref T field, T value, string propertyName)
        {
            if (Equals(field, value))
            {
                return;
            }
            field = value;
            OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// When a command source's Command changes, its parameter is reset, then initialized from
        /// the new command's own parameter.
        /// </summary>
        public static void HandleCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ICommandSource source && source.CommandParameter is BaseCommandParameter parameter)
            {
                parameter.Reset();
                if (e.NewValue is ICommandEx { Parameter: { } model })
                {
                    parameter.Initialize(model);
                }
            }
        }

        /// <summary>
        /// A parameter newly set on a command source is initialized from the current command's
        /// parameter.
        /// </summary>
        public static void HandleCommandParameterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is BaseCommandParameter parameter && d is ICommandSource { Command: ICommandEx { Parameter: { } model } })
            {
                parameter.Initialize(model);
            }
        }

        /// <summary>Marks the parameter as executing until the result is disposed.</summary>
        public static IDisposable WrapExecuting(object parameter)
        {
            return parameter is BaseCommandParameter baseParameter ? baseParameter._executing.SetFlag() : ScopedFlag.NoScope;
        }
    }

    public class ValueCommandParameter : BaseCommandParameter, IValueCommandParameter
    {
        private object _value;

        public object Value
        {
            get => _value;
            set
            {
                if (Equals(_value, value))
                {
                    return;
                }
                _value = value;
                OnPropertyChanged(nameof(Value));
                OnValueChanged();
            }
        }

        /// <summary>Called after Value changed (needed by the stand-in: the choice parameter follows it).</summary>
        private protected virtual void OnValueChanged()
        {
        }

        protected override void Initialize(ICommandParameter source)
        {
            base.Initialize(source);
            if (source is IValueCommandParameter valueSource)
            {
                Value = valueSource.Value;
            }
        }

        public override void Reset()
        {
            base.Reset();
            Value = null;
        }
    }

    public class CheckableCommandParameter : BaseCommandParameter
    {
        private bool _isChecked;

        public bool IsChecked
        {
            get => _isChecked;
            set => Set(ref _isChecked, value, nameof(IsChecked));
        }

        public static bool IsCheckedOrDefault(object parameter, bool defaultValue) =>
            parameter is CheckableCommandParameter checkable ? checkable.IsChecked : defaultValue;

        public static void SetChecked(object parameter, bool isChecked)
        {
            if (parameter is CheckableCommandParameter checkable)
            {
                checkable.IsChecked = isChecked;
            }
        }

        protected override void Initialize(ICommandParameter source)
        {
            base.Initialize(source);
            if (source is CheckableCommandParameter checkable)
            {
                IsChecked = checkable.IsChecked;
            }
        }

        public override void Reset()
        {
            base.Reset();
            IsChecked = false;
        }
    }

    /// <summary>
    /// One choice of a ChoiceCommandParameter.
    /// </summary>
    public class ChoiceCommandParameterChoice
    {
        public ChoiceCommandParameterChoice(string label, object value, bool isEnabled = true)
        {
            Label = label;
            Value = value;
            IsEnabled = isEnabled;
        }

        public string Label { get; }

        public object Value { get; }

        public bool IsEnabled { get; }

        public override string ToString() => Label;
    }

    /// <summary>
    /// A value picked from a list of choices. SelectedChoice and Value stay in step, and Chosen is
    /// Value under the name the editable combo box and the radio buttons bind.
    /// </summary>
    public class ChoiceCommandParameter : ValueCommandParameter
    {
        private IList<ChoiceCommandParameterChoice> _choices = new List<ChoiceCommandParameterChoice>();
        private object _selectedChoice;

        public IList<ChoiceCommandParameterChoice> Choices
        {
            get => _choices;
            set
            {
                _choices = value ?? new List<ChoiceCommandParameterChoice>();
                OnPropertyChanged(nameof(Choices));
                OnValueChanged();
            }
        }

        public object SelectedChoice
        {
            get => _selectedChoice;
            set
            {
                if (Equals(_selectedChoice, value))
                {
                    return;
                }
                _selectedChoice = value;
                OnPropertyChanged(nameof(SelectedChoice));
                if (value is ChoiceCommandParameterChoice choice)
                {
                    Value = choice.Value;
                }
            }
        }

        public object Chosen
        {
            get => Value;
            set => Value = value;
        }

        private protected override void OnValueChanged()
        {
            OnPropertyChanged(nameof(Chosen));
            if (!(_selectedChoice is ChoiceCommandParameterChoice selected && Equals(selected.Value, Value)))
            {
                _selectedChoice = _choices.FirstOrDefault(c => Equals(c.Value, Value));
                OnPropertyChanged(nameof(SelectedChoice));
            }
        }

        protected override void Initialize(ICommandParameter source)
        {
            if (source is ChoiceCommandParameter choiceSource)
            {
                Choices = new List<ChoiceCommandParameterChoice>(choiceSource.Choices);
            }
            base.Initialize(source);
        }

        public override void Reset()
        {
            Choices = new List<ChoiceCommandParameterChoice>();
            base.Reset();
        }
    }

    public class TextCommandParameter : BaseCommandParameter
    {
        private string _text;
        private bool _italicize;

        public string Text
        {
            get => _text;
            set => Set(ref _text, value, nameof(Text));
        }

        public bool Italicize
        {
            get => _italicize;
            set => Set(ref _italicize, value, nameof(Italicize));
        }

        protected override void Initialize(ICommandParameter source)
        {
            base.Initialize(source);
            if (source is TextCommandParameter textSource)
            {
                Text = textSource.Text;
                Italicize = textSource.Italicize;
            }
        }

        public override void Reset()
        {
            base.Reset();
            Text = null;
            Italicize = false;
        }
    }

    /// <summary>
    /// The parameter of a source whose command stands for a list of items.
    /// </summary>
    public class ItemsEnumerableCommandParameter : BaseCommandParameter
    {
    }
}
