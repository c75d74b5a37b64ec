// Stand-in for the maker's NationalInstruments.Controls control bases, which cannot be had here;
// written from the calls of NationalInstruments.FuseControls, not from the maker's code. Each
// derives from the WPF control it stands for and keeps that control's behaviour.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using NationalInstruments.Core;

namespace NationalInstruments.Controls
{
    public class LVCheckBox : CheckBox
    {
    }

    public class LVLinearProgressBar : ProgressBar
    {
    }

    public class ColorPicker : Control
    {
    }

    public class StringControl : TextBox
    {
    }

    /// <summary>
    /// A menu item made for a command; with showCommandLabel it shows the command's label.
    /// </summary>
    public class PopupMenuItem : MenuItem, ICommandSourceEx
    {
        private readonly bool _showCommandLabel;

        static PopupMenuItem()
        {
            CommandProperty.OverrideMetadata(typeof(PopupMenuItem), new FrameworkPropertyMetadata(OnCommandChanged));
        }

        public PopupMenuItem(bool showCommandLabel)
        {
            _showCommandLabel = showCommandLabel;
        }

        private static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = (PopupMenuItem)d;
            if (item._showCommandLabel && e.NewValue is ICommandEx command)
            {
                item.Header = command.Label;
            }
        }
    }

    /// <summary>
    /// A separator that stands in a menu for a separator command.
    /// </summary>
    public class NISeparator : Separator, ICommandSourceEx
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(NISeparator));

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register(nameof(CommandParameter), typeof(object), typeof(NISeparator));

        public static readonly DependencyProperty CommandTargetProperty =
            DependencyProperty.Register(nameof(CommandTarget), typeof(IInputElement), typeof(NISeparator));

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
    }

    /// <summary>
    /// Gives whether the value equals the converter parameter.
    /// </summary>
    public class IsEqualConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => Equals(value, parameter);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Binding.DoNothing;
    }

    /// <summary>
    /// Gives an italic font style for true, a normal one otherwise.
    /// </summary>
    public class BooleanToItalicFontConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is true ? FontStyles.Italic : FontStyles.Normal;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            Equals(value, FontStyles.Italic);
    }

    /// <summary>
    /// An image used as a mask: where Brush is set, the image's shape is filled with it.
    /// </summary>
    public class ImageMask : Image
    {
        public static readonly DependencyProperty BrushProperty = DependencyProperty.Register(
            nameof(Brush), typeof(Brush), typeof(ImageMask), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public Brush Brush
        {
            get => (Brush)GetValue(BrushProperty);
            set => SetValue(BrushProperty, value);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            if (Brush == null || Source == null)
            {
                base.OnRender(drawingContext);
                return;
            }
            drawingContext.PushOpacityMask(new ImageBrush(Source));
            drawingContext.DrawRectangle(Brush, null, new Rect(RenderSize));
            drawingContext.Pop();
        }
    }

    public static class CoreControlStyling
    {
        /// <summary>The brush icons are drawn with; inherited down the tree.</summary>
        public static readonly DependencyProperty IconBrushProperty = DependencyProperty.RegisterAttached(
            "IconBrush", typeof(Brush), typeof(CoreControlStyling), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public static Brush GetIconBrush(DependencyObject element) => (Brush)element.GetValue(IconBrushProperty);

        public static void SetIconBrush(DependencyObject element, Brush value) => element.SetValue(IconBrushProperty, value);
    }
}
