using System.Windows;
using System.Windows.Media;

namespace NationalInstruments.FuseControls;

/// <summary>
/// Implements the styling DependencyProperties applied to all fuse controls.
/// </summary>
public static class FuseControlStyling
{
    /// <summary>
    /// The DependencyProperty for <see cref="GetCheckedBackgroundBrush"/> and <see cref="SetCheckedBackgroundBrush"/>.
    /// </summary>
    public static readonly DependencyProperty CheckedBackgroundBrushProperty = DependencyProperty.RegisterAttached(
        "CheckedBackgroundBrush",
        typeof(Brush),
        typeof(FuseControlStyling),
        new PropertyMetadata(null));

    /// <summary>
    /// The DependencyProperty for <see cref="GetCheckedBorderBrush"/> and <see cref="SetCheckedBorderBrush"/>.
    /// </summary>
    public static readonly DependencyProperty CheckedBorderBrushProperty = DependencyProperty.RegisterAttached(
        "CheckedBorderBrush",
        typeof(Brush),
        typeof(FuseControlStyling),
        new PropertyMetadata(null));

    /// <summary>
    /// The DependencyProperty for <see cref="GetCheckedForegroundBrush"/> and <see cref="SetCheckedForegroundBrush"/>.
    /// </summary>
    public static readonly DependencyProperty CheckedForegroundBrushProperty = DependencyProperty.RegisterAttached(
        "CheckedForegroundBrush",
        typeof(Brush),
        typeof(FuseControlStyling),
        new PropertyMetadata(null));

    /// <summary>
    /// The DependencyProperty for <see cref="GetFocusedBackgroundBrush"/> and <see cref="SetFocusedBackgroundBrush"/>.
    /// </summary>
    public static readonly DependencyProperty FocusedBackgroundBrushProperty = DependencyProperty.RegisterAttached(
        "FocusedBackgroundBrush",
        typeof(Brush),
        typeof(FuseControlStyling),
        new PropertyMetadata(null));

    /// <summary>
    /// The DependencyProperty for <see cref="GetFocusedBorderBrush"/> and <see cref="SetFocusedBorderBrush"/>.
    /// </summary>
    public static readonly DependencyProperty FocusedBorderBrushProperty = DependencyProperty.RegisterAttached(
        "FocusedBorderBrush",
        typeof(Brush),
        typeof(FuseControlStyling),
        new PropertyMetadata(null));

    /// <summary>
    /// The DependencyProperty for <see cref="GetFocusedForegroundBrush"/> and <see cref="SetFocusedForegroundBrush"/>.
    /// </summary>
    public static readonly DependencyProperty FocusedForegroundBrushProperty = DependencyProperty.RegisterAttached(
        "FocusedForegroundBrush",
        typeof(Brush),
        typeof(FuseControlStyling),
        new PropertyMetadata(null));

    /// <summary>
    /// The DependencyProperty for <see cref="GetIsSelected"/> and <see cref="SetIsSelected"/>.
    /// </summary>
    public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.RegisterAttached(
        "IsSelected",
        typeof(bool?),
        typeof(FuseControlStyling),
        new PropertyMetadata(null));

    /// <summary>
    /// The DependencyProperty for <see cref="GetMouseOverBackgroundBrush"/> and <see cref="SetMouseOverBackgroundBrush"/>.
    /// </summary>
    public static readonly DependencyProperty MouseOverBackgroundBrushProperty = DependencyProperty.RegisterAttached(
        "MouseOverBackgroundBrush",
        typeof(Brush),
        typeof(FuseControlStyling),
        new PropertyMetadata(null));

    /// <summary>
    /// The DependencyProperty for <see cref="GetMouseOverBorderBrush"/> and <see cref="SetMouseOverBorderBrush"/>.
    /// </summary>
    public static readonly DependencyProperty MouseOverBorderBrushProperty = DependencyProperty.RegisterAttached(
        "MouseOverBorderBrush",
        typeof(Brush),
        typeof(FuseControlStyling),
        new PropertyMetadata(null));

    /// <summary>
    /// The DependencyProperty for <see cref="GetMouseOverForegroundBrush"/> and <see cref="SetMouseOverForegroundBrush"/>.
    /// </summary>
    public static readonly DependencyProperty MouseOverForegroundBrushProperty = DependencyProperty.RegisterAttached(
        "MouseOverForegroundBrush",
        typeof(Brush),
        typeof(FuseControlStyling),
        new PropertyMetadata(null));

    /// <summary>
    /// The DependencyProperty for <see cref="GetPressedBackgroundBrush"/> and <see cref="SetPressedBackgroundBrush"/>.
    /// </summary>
    public static readonly DependencyProperty PressedBackgroundBrushProperty = DependencyProperty.RegisterAttached(
        "PressedBackgroundBrush",
        typeof(Brush),
        typeof(FuseControlStyling),
        new PropertyMetadata(null));

    /// <summary>
    /// The DependencyProperty for <see cref="GetPressedBorderBrush"/> and <see cref="SetPressedBorderBrush"/>.
    /// </summary>
    public static readonly DependencyProperty PressedBorderBrushProperty = DependencyProperty.RegisterAttached(
        "PressedBorderBrush",
        typeof(Brush),
        typeof(FuseControlStyling),
        new PropertyMetadata(null));

    /// <summary>
    /// The DependencyProperty for <see cref="GetPressedForegroundBrush"/> and <see cref="SetPressedForegroundBrush"/>.
    /// </summary>
    public static readonly DependencyProperty PressedForegroundBrushProperty = DependencyProperty.RegisterAttached(
        "PressedForegroundBrush",
        typeof(Brush),
        typeof(FuseControlStyling),
        new PropertyMetadata(null));

    /// <summary>
    /// Gets the Brush used in the ControlNormalPresenter's Background property if the parent control's value is true.
    /// </summary>
    /// <param name="element">The element to get the brush from.</param>
    public static Brush? GetCheckedBackgroundBrush(UIElement element) => (Brush?)element.GetValue(CheckedBackgroundBrushProperty);

    /// <summary>
    /// Sets the Brush used in the ControlNormalPresenter's Background property if the parent control's value is true.
    /// </summary>
    /// <param name="element">The element to set the property on.</param>
    public static void SetCheckedBackgroundBrush(UIElement element, Brush? value) => element.SetValue(CheckedBackgroundBrushProperty, value);

    /// <summary>
    /// Gets the Brush used in the ControlNormalPresenter's BorderBrush property if the parent control's value is true.
    /// </summary>
    /// <param name="element">The element to get the brush from.</param>
    public static Brush? GetCheckedBorderBrush(UIElement element) => (Brush?)element.GetValue(CheckedBorderBrushProperty);

    /// <summary>
    /// Sets the Brush used in the ControlNormalPresenter's BorderBrush property if the parent control's value is true.
    /// </summary>
    /// <param name="element">The element to set the property on.</param>
    public static void SetCheckedBorderBrush(UIElement element, Brush? value) => element.SetValue(CheckedBorderBrushProperty, value);

    /// <summary>
    /// Gets the Brush used in the ControlNormalPresenter's Foreground property if the parent control's value is true.
    /// </summary>
    /// <param name="element">The element to get the brush from.</param>
    public static Brush? GetCheckedForegroundBrush(UIElement element) => (Brush?)element.GetValue(CheckedForegroundBrushProperty);

    /// <summary>
    /// Sets the Brush used in the ControlNormalPresenter's Foreground property if the parent control's value is true.
    /// </summary>
    /// <param name="element">The element to set the property on.</param>
    public static void SetCheckedForegroundBrush(UIElement element, Brush? value) => element.SetValue(CheckedForegroundBrushProperty, value);

    /// <summary>
    /// Gets the Brush used in the ControlNormalPresenter's Background property if the parent control is focused.
    /// </summary>
    /// <param name="element">The element to get the brush from.</param>
    public static Brush? GetFocusedBackgroundBrush(UIElement element) => (Brush?)element.GetValue(FocusedBackgroundBrushProperty);

    /// <summary>
    /// Sets the Brush used in the ControlNormalPresenter's Background property if the parent control is focused.
    /// </summary>
    /// <param name="element">The element to set the property on.</param>
    public static void SetFocusedBackgroundBrush(UIElement element, Brush? value) => element.SetValue(FocusedBackgroundBrushProperty, value);

    /// <summary>
    /// Gets the Brush used in the ControlNormalPresenter's BorderBrush property if the parent control is focused.
    /// </summary>
    /// <param name="element">The element to get the brush from.</param>
    public static Brush? GetFocusedBorderBrush(UIElement element) => (Brush?)element.GetValue(FocusedBorderBrushProperty);

    /// <summary>
    /// Sets the Brush used in the ControlNormalPresenter's BorderBrush property if the parent control is focused.
    /// </summary>
    /// <param name="element">The element to set the property on.</param>
    public static void SetFocusedBorderBrush(UIElement element, Brush? value) => element.SetValue(FocusedBorderBrushProperty, value);

    /// <summary>
    /// Gets the Brush used in the ControlNormalPresenter's Foreground property if the parent control is focused.
    /// </summary>
    /// <param name="element">The element to get the brush from.</param>
    public static Brush? GetFocusedForegroundBrush(UIElement element) => (Brush?)element.GetValue(FocusedForegroundBrushProperty);

    /// <summary>
    /// Sets the Brush used in the ControlNormalPresenter's Foreground property if the parent control is focused.
    /// </summary>
    /// <param name="element">The element to set the property on.</param>
    public static void SetFocusedForegroundBrush(UIElement element, Brush? value) => element.SetValue(FocusedForegroundBrushProperty, value);

    /// <summary>
    /// Sets the bool determining whether this element is shown as selected.
    /// </summary>
    /// <param name="element">The element to set the property on.</param>
    public static void SetIsSelected(UIElement element, bool? value) => element.SetValue(IsSelectedProperty, value);

    /// <summary>
    /// Gets the bool determining whether this element is shown as selected.
    /// </summary>
    /// <param name="element">The element to get the property from.</param>
    public static bool? GetIsSelected(UIElement element) => element.GetValue(IsSelectedProperty) as bool?;

    /// <summary>
    /// Sets the Background Brush For a MouseOver State.
    /// </summary>
    /// <param name="element">The element to set the property on.</param>
    public static void SetMouseOverBackgroundBrush(UIElement element, Brush? value) => element.SetValue(MouseOverBackgroundBrushProperty, value);

    /// <summary>
    /// Gets the Background Brush For a MouseOver State.
    /// </summary>
    /// <param name="element">The element to get the property from.</param>
    public static Brush? GetMouseOverBackgroundBrush(UIElement element) => element.GetValue(MouseOverBackgroundBrushProperty) as Brush;

    /// <summary>
    /// Sets the Border Brush For a MouseOver State.
    /// </summary>
    /// <param name="element">The element to set the property on.</param>
    public static void SetMouseOverBorderBrush(UIElement element, Brush? value) => element.SetValue(MouseOverBorderBrushProperty, value);

    /// <summary>
    /// Gets the Border Brush For a MouseOver State.
    /// </summary>
    /// <param name="element">The element to get the property from.</param>
    public static Brush? GetMouseOverBorderBrush(UIElement element) => element.GetValue(MouseOverBorderBrushProperty) as Brush;

    /// <summary>
    /// Sets the Foreground Brush For a MouseOver State.
    /// </summary>
    /// <param name="element">The element to set the property on.</param>
    public static void SetMouseOverForegroundBrush(UIElement element, Brush? value) => element.SetValue(MouseOverForegroundBrushProperty, value);

    /// <summary>
    /// Gets the Foreground Brush For a MouseOver State.
    /// </summary>
    /// <param name="element">The element to get the property from.</param>
    public static Brush? GetMouseOverForegroundBrush(UIElement element) => element.GetValue(MouseOverForegroundBrushProperty) as Brush;

    /// <summary>
    /// Sets the Background Brush For a Pressed State.
    /// </summary>
    /// <param name="element">The element to set the property on.</param>
    public static void SetPressedBackgroundBrush(UIElement element, Brush? value) => element.SetValue(PressedBackgroundBrushProperty, value);

    /// <summary>
    /// Gets the Background Brush For a Pressed State.
    /// </summary>
    /// <param name="element">The element to get the property from.</param>
    public static Brush? GetPressedBackgroundBrush(UIElement element) => element.GetValue(PressedBackgroundBrushProperty) as Brush;

    /// <summary>
    /// Sets the Border Brush For a Pressed State.
    /// </summary>
    /// <param name="element">The element to set the property on.</param>
    public static void SetPressedBorderBrush(UIElement element, Brush? value) => element.SetValue(PressedBorderBrushProperty, value);

    /// <summary>
    /// Gets the Border Brush For a Pressed State.
    /// </summary>
    /// <param name="element">The element to get the property from.</param>
    public static Brush? GetPressedBorderBrush(UIElement element) => element.GetValue(PressedBorderBrushProperty) as Brush;

    /// <summary>
    /// Sets the Foreground Brush For a Pressed State.
    /// </summary>
    /// <param name="element">The element to set the property on.</param>
    public static void SetPressedForegroundBrush(UIElement element, Brush? value) => element.SetValue(PressedForegroundBrushProperty, value);

    /// <summary>
    /// Gets the Foreground Brush For a Pressed State.
    /// </summary>
    /// <param name="element">The element to get the property from.</param>
    public static Brush? GetPressedForegroundBrush(UIElement element) => element.GetValue(PressedForegroundBrushProperty) as Brush;
}
