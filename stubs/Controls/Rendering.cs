// Stand-in for the maker's renderer parts in NationalInstruments.Controls (fast-template
// drawing, guideline layout), which cannot be had here; written from the calls of
// NationalInstruments.FuseControls, not from the maker's code. It stores what it is given and
// lays out or draws in the plainest way: children over the whole space, images stretched over it.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace NationalInstruments.Controls
{
    public class RenderData
    {
    }

    /// <summary>An image drawn over the whole space.</summary>
    public class NineGridData : RenderData
    {
        public ImageSource Image { get; set; }
    }

    public class RenderDataCollection
    {
        public IEnumerable<RenderData> DataSource { get; set; } = new Collection<RenderData>();
    }

    public class GuidelineCollection : Collection<double>
    {
        public static readonly DependencyProperty HorizontalGuidelinesProperty = DependencyProperty.RegisterAttached(
            "HorizontalGuidelines", typeof(GuidelineCollection), typeof(GuidelineCollection));

        public static readonly DependencyProperty VerticalGuidelinesProperty = DependencyProperty.RegisterAttached(
            "VerticalGuidelines", typeof(GuidelineCollection), typeof(GuidelineCollection));

        public static GuidelineCollection GetHorizontalGuidelines(DependencyObject element) => (GuidelineCollection)element.GetValue(HorizontalGuidelinesProperty);

        public static void SetHorizontalGuidelines(DependencyObject element, GuidelineCollection value) => element.SetValue(HorizontalGuidelinesProperty, value);

        public static GuidelineCollection GetVerticalGuidelines(DependencyObject element) => (GuidelineCollection)element.GetValue(VerticalGuidelinesProperty);

        public static void SetVerticalGuidelines(DependencyObject element, GuidelineCollection value) => element.SetValue(VerticalGuidelinesProperty, value);
    }

    /// <summary>A size of the renderer; converts from and to a WPF size.</summary>
    public readonly struct SMSize
    {
        public SMSize(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; }

        public double Height { get; }

        public static implicit operator SMSize(Size size) => new SMSize(size.Width, size.Height);

        public static implicit operator Size(SMSize size) => new Size(size.Width, size.Height);
    }

    /// <summary>
    /// Lays out and draws render data and children in a space.
    /// </summary>
    public sealed class GuidelineLayout
    {
        private readonly IEnumerable<RenderData> _renderData;
        private readonly IEnumerable<UIElement> _children;
        private readonly Size _size;

        private GuidelineLayout(IEnumerable<RenderData> renderData, IEnumerable<UIElement> children, GuidelineCollection horizontalGuidelines, GuidelineCollection verticalGuidelines, SMSize availableSize)
        {
            _renderData = renderData ?? Enumerable.Empty<RenderData>();
            _children = children ?? Enumerable.Empty<UIElement>();
            HorizontalGuidelines = horizontalGuidelines;
            VerticalGuidelines = verticalGuidelines;
            _size = availableSize;
        }

        public GuidelineCollection HorizontalGuidelines { get; }

        public GuidelineCollection VerticalGuidelines { get; }

        public static GuidelineLayout BeginLayout(IEnumerable<RenderData> renderData, GuidelineCollection horizontalGuidelines, GuidelineCollection verticalGuidelines, SMSize availableSize) =>
            new GuidelineLayout(renderData, null, horizontalGuidelines, verticalGuidelines, availableSize);

        public static GuidelineLayout BeginLayout(IEnumerable<RenderData> renderData, IEnumerable<UIElement> children, GuidelineCollection horizontalGuidelines, GuidelineCollection verticalGuidelines, SMSize availableSize) =>
            new GuidelineLayout(renderData, children, horizontalGuidelines, verticalGuidelines, availableSize);

        public static GuidelineLayout BeginLayout(IEnumerable<UIElement> children, GuidelineCollection horizontalGuidelines, GuidelineCollection verticalGuidelines, SMSize availableSize) =>
            new GuidelineLayout(null, children, horizontalGuidelines, verticalGuidelines, availableSize);

        /// <summary>Measures the children in the space; gives the largest of their sizes.</summary>
        public Size MeasureAll()
        {
            var result = new Size();
            foreach (var child in _children)
            {
                child.Measure(_size);
                result.Width = System.Math.Max(result.Width, child.DesiredSize.Width);
                result.Height = System.Math.Max(result.Height, child.DesiredSize.Height);
            }
            return result;
        }

        /// <summary>Arranges every child over the whole space.</summary>
        public void ArrangeAll()
        {
            foreach (var child in _children)
            {
                child.Arrange(new Rect(_size));
            }
        }

        /// <summary>Draws each image over the whole space, in order.</summary>
        public void RenderAll(UIElement owner, DrawingContext drawingContext)
        {
            foreach (var data in _renderData.OfType<NineGridData>().Where(d => d.Image != null))
            {
                drawingContext.DrawImage(data.Image, new Rect(_size));
            }
        }
    }

    /// <summary>
    /// A panel that draws its render data under its children, which it lays over its whole space.
    /// </summary>
    public class GuidelinePanel : Panel
    {
        private IEnumerable<RenderData> _renderData;

        public IEnumerable<RenderData> RenderData
        {
            get => _renderData;
            set
            {
                _renderData = value;
                InvalidateVisual();
            }
        }

        protected override Size MeasureOverride(Size availableSize) =>
            GuidelineLayout.BeginLayout(Children.Cast<UIElement>(), null, null, availableSize).MeasureAll();

        protected override Size ArrangeOverride(Size finalSize)
        {
            GuidelineLayout.BeginLayout(Children.Cast<UIElement>(), null, null, finalSize).ArrangeAll();
            return finalSize;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            GuidelineLayout.BeginLayout(_renderData, null, null, RenderSize).RenderAll(this, drawingContext);
        }
    }

    public interface IInteractiveTemplateOwner
    {
        bool CanSwitchToFastTemplateNow { get; set; }
    }

    /// <summary>
    /// Switches a control between its fast (drawn) template and its interactive one.
    /// </summary>
    public class InteractiveTemplateBehavior
    {
        public static readonly DependencyProperty InteractiveTemplateManagerProperty = DependencyProperty.RegisterAttached(
            "InteractiveTemplateManager", typeof(InteractiveTemplateBehavior), typeof(InteractiveTemplateBehavior));

        public bool IsInInteractiveMode { get; set; }

        public static InteractiveTemplateBehavior GetInteractiveTemplateManager(DependencyObject element) => (InteractiveTemplateBehavior)element.GetValue(InteractiveTemplateManagerProperty);

        public static void SetInteractiveTemplateManager(DependencyObject element, InteractiveTemplateBehavior value) => element.SetValue(InteractiveTemplateManagerProperty, value);
    }

    /// <summary>
    /// Images for the fast template, and whether the fast template is drawn.
    /// </summary>
    public static class CommonRenderProperties
    {
        public static readonly DependencyProperty BackgroundImageProperty = RegisterImage("BackgroundImage", typeof(CommonRenderProperties));

        public static readonly DependencyProperty DisabledImageProperty = RegisterImage("DisabledImage", typeof(CommonRenderProperties));

        public static readonly DependencyProperty RenderFastTemplateProperty = DependencyProperty.RegisterAttached(
            "RenderFastTemplate", typeof(bool), typeof(CommonRenderProperties), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        public static RenderDataCollection GetBackgroundImage(this DependencyObject element) => (RenderDataCollection)element.GetValue(BackgroundImageProperty);

        public static void SetBackgroundImage(DependencyObject element, RenderDataCollection value) => element.SetValue(BackgroundImageProperty, value);

        public static RenderDataCollection GetDisabledImage(this DependencyObject element) => (RenderDataCollection)element.GetValue(DisabledImageProperty);

        public static void SetDisabledImage(DependencyObject element, RenderDataCollection value) => element.SetValue(DisabledImageProperty, value);

        public static bool GetRenderFastTemplate(DependencyObject element) => (bool)element.GetValue(RenderFastTemplateProperty);

        public static void SetRenderFastTemplate(DependencyObject element, bool value) => element.SetValue(RenderFastTemplateProperty, value);

        public static bool ShouldRenderFastTemplate(this DependencyObject element) => GetRenderFastTemplate(element);

        internal static DependencyProperty RegisterImage(string name, System.Type owner) => DependencyProperty.RegisterAttached(
            name, typeof(RenderDataCollection), owner, new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.AffectsMeasure));
    }

    public static class BooleanRenderProperties
    {
        public static readonly DependencyProperty TrueImageProperty = CommonRenderProperties.RegisterImage("TrueImage", typeof(BooleanRenderProperties));

        public static readonly DependencyProperty FalseImageProperty = CommonRenderProperties.RegisterImage("FalseImage", typeof(BooleanRenderProperties));

        public static readonly DependencyProperty IndeterminateImageProperty = CommonRenderProperties.RegisterImage("IndeterminateImage", typeof(BooleanRenderProperties));

        public static RenderDataCollection GetTrueImage(DependencyObject element) => (RenderDataCollection)element.GetValue(TrueImageProperty);

        public static void SetTrueImage(DependencyObject element, RenderDataCollection value) => element.SetValue(TrueImageProperty, value);

        public static RenderDataCollection GetFalseImage(DependencyObject element) => (RenderDataCollection)element.GetValue(FalseImageProperty);

        public static void SetFalseImage(DependencyObject element, RenderDataCollection value) => element.SetValue(FalseImageProperty, value);

        public static RenderDataCollection GetIndeterminateImage(DependencyObject element) => (RenderDataCollection)element.GetValue(IndeterminateImageProperty);

        public static void SetIndeterminateImage(DependencyObject element, RenderDataCollection value) => element.SetValue(IndeterminateImageProperty, value);
    }

    /// <summary>The images of a combo box's fast template.</summary>
    public static class ComboBoxRenderProperties
    {
        public static readonly DependencyProperty DropDownButtonBackgroundImageProperty = CommonRenderProperties.RegisterImage("DropDownButtonBackgroundImage", typeof(ComboBoxRenderProperties));

        public static readonly DependencyProperty DropDownButtonImageProperty = CommonRenderProperties.RegisterImage("DropDownButtonImage", typeof(ComboBoxRenderProperties));

        public static readonly DependencyProperty ErrorIconImageProperty = CommonRenderProperties.RegisterImage("ErrorIconImage", typeof(ComboBoxRenderProperties));

        public static readonly DependencyProperty WarningIconImageProperty = CommonRenderProperties.RegisterImage("WarningIconImage", typeof(ComboBoxRenderProperties));

        public static readonly DependencyProperty InfoIconImageProperty = CommonRenderProperties.RegisterImage("InfoIconImage", typeof(ComboBoxRenderProperties));

        public static RenderDataCollection GetDropDownButtonBackgroundImage(this DependencyObject element) => (RenderDataCollection)element.GetValue(DropDownButtonBackgroundImageProperty);

        public static void SetDropDownButtonBackgroundImage(DependencyObject element, RenderDataCollection value) => element.SetValue(DropDownButtonBackgroundImageProperty, value);

        public static RenderDataCollection GetDropDownButtonImage(this DependencyObject element) => (RenderDataCollection)element.GetValue(DropDownButtonImageProperty);

        public static void SetDropDownButtonImage(DependencyObject element, RenderDataCollection value) => element.SetValue(DropDownButtonImageProperty, value);

        public static RenderDataCollection GetErrorIconImage(this DependencyObject element) => (RenderDataCollection)element.GetValue(ErrorIconImageProperty);

        public static void SetErrorIconImage(DependencyObject element, RenderDataCollection value) => element.SetValue(ErrorIconImageProperty, value);

        public static RenderDataCollection GetWarningIconImage(this DependencyObject element) => (RenderDataCollection)element.GetValue(WarningIconImageProperty);

        public static void SetWarningIconImage(DependencyObject element, RenderDataCollection value) => element.SetValue(WarningIconImageProperty, value);

        public static RenderDataCollection GetInfoIconImage(this DependencyObject element) => (RenderDataCollection)element.GetValue(InfoIconImageProperty);

        public static void SetInfoIconImage(DependencyObject element, RenderDataCollection value) => element.SetValue(InfoIconImageProperty, value);
    }
}
