// Stand-in for the maker's NationalInstruments.Core helpers, which cannot be had here; written
// from the calls of NationalInstruments.FuseControls, not from the maker's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Threading;

namespace NationalInstruments.Core
{
    /// <summary>
    /// A flag raised for the length of a scope; scopes may nest.
    /// </summary>
    public class ScopedFlag
    {
        internal static readonly IDisposable NoScope = new Scope(null);
        private int _depth;

        public ScopedFlag(string description)
        {
            Description = description;
        }

        public string Description { get; }

        public bool IsSet => _depth > 0;

        public IDisposable SetFlag()
        {
            _depth++;
            return new Scope(this);
        }

        private sealed class Scope : IDisposable
        {
            private ScopedFlag _flag;

            public Scope(ScopedFlag flag)
            {
                _flag = flag;
            }

            public void Dispose()
            {
                if (_flag != null)
                {
                    _flag._depth--;
                    _flag = null;
                }
            }
        }
    }

    public class ValueChangedEventArgs<T> : EventArgs
    {
        public ValueChangedEventArgs(T oldValue, T newValue, NationalInstruments.Controls.PropertyChangeSource source)
        {
            OldValue = oldValue;
            NewValue = newValue;
            Source = source;
        }

        public T OldValue { get; }

        public T NewValue { get; }

        public NationalInstruments.Controls.PropertyChangeSource Source { get; }
    }

    public static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
            {
                action(item);
            }
        }

        public static IEnumerable<T> ToEnumerable<T>(this T item)
        {
            yield return item;
        }

        public static bool IsEmpty(this IEnumerable items)
        {
            var enumerator = items.GetEnumerator();
            try
            {
                return !enumerator.MoveNext();
            }
            finally
            {
                (enumerator as IDisposable)?.Dispose();
            }
        }
    }

    public static class TreeExtensions
    {
        /// <summary>The nearest ancestor of the type, through visual parents, then logical ones.</summary>
        public static T FindAncestorOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            var current = element == null ? null : GetParent(element);
            while (current != null && !(current is T))
            {
                current = GetParent(current);
            }
            return (T)current;
        }

        private static DependencyObject GetParent(DependencyObject element)
        {
            var parent = element is Visual || element is Visual3D ? VisualTreeHelper.GetParent(element) : null;
            return parent ?? LogicalTreeHelper.GetParent(element);
        }
    }

    public static class DispatcherExtensions
    {
        /// <summary>Lets an operation run on without waiting for it; a fault is traced.</summary>
        public static void IgnoreAwait(this DispatcherOperation operation)
        {
            operation.Task.ContinueWith(t => Trace.TraceError(t.Exception?.ToString()), TaskContinuationOptions.OnlyOnFaulted);
        }
    }

    public static class StringExtensions
    {
        /// <summary>The part of text that lies within the span from start of the given length.</summary>
        public static string GetSubstringOrSpan(string text, int start, int length)
        {
            if (string.IsNullOrEmpty(text) || start >= text.Length || length <= 0)
            {
                return string.Empty;
            }
            start = Math.Max(0, start);
            return text.Substring(start, Math.Min(length, text.Length - start));
        }
    }

    public static class KeyboardHelpers
    {
        public static IInputElement FocusedElement => Keyboard.FocusedElement;

        public static bool IsShiftKeyDown() => (Keyboard.Modifiers & ModifierKeys.Shift) != 0;

        public static bool IsCtrlKeyDown() => (Keyboard.Modifiers & ModifierKeys.Control) != 0;
    }

    public static class Log
    {
        /// <summary>Reports a failed condition through Trace.</summary>
        public static void Assert(int id, bool condition, string message)
        {
            if (!condition)
            {
                Trace.TraceError("Assertion {0} failed: {1}", id, message);
            }
        }
    }

    public static class EnumUtility
    {
        public static bool IsDefined(Enum value) => value != null && Enum.IsDefined(value.GetType(), value);
    }

    /// <summary>
    /// A brush named by the maker's colour names: "NI" followed by a WPF colour name.
    /// </summary>
    public sealed class PlatformBrush
    {
        private PlatformBrush(Brush brush)
        {
            Brush = brush;
        }

        public Brush Brush { get; }

        public static PlatformBrush Parse(string name)
        {
            var colorName = name.StartsWith("NI", StringComparison.Ordinal) ? name.Substring(2) : name;
            var brush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(colorName));
            brush.Freeze();
            return new PlatformBrush(brush);
        }
    }

    /// <summary>
    /// The element that shows a tree item's header.
    /// </summary>
    public class PlatformVisual : ContentPresenter
    {
    }

    /// <summary>
    /// An automation peer that exposes no children, for when automation peers are turned off.
    /// </summary>
    public class DisabledAutomationPeer : FrameworkElementAutomationPeer
    {
        public DisabledAutomationPeer(FrameworkElement owner)
            : base(owner)
        {
        }

        protected override List<AutomationPeer> GetChildrenCore() => null;
    }
}
