using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using NationalInstruments.Controls;
using NationalInstruments.Core;

namespace NationalInstruments.FuseControls
{
    /// <summary>
    /// Button class that supports <see cref="NationalInstruments.Core.ICommandSourceEx"/>
    /// </summary>
    public class FuseShellButton : Button, ICommandSourceEx    // CodeGen_Ignore
    {
        /// <summary>
        /// Dependency property backing property for preserving keyboard focus on keyup.
        /// </summary>
        /// <CodeGenerationDependencyProperty PropertyType="ButtonBase" DefaultValue="" DefaultValueInCodeBehind="true"/>
        public static readonly DependencyProperty PreserveFocusOnKeyUpProperty =
            DependencyProperty.Register("PreserveFocusOnKeyUp", typeof(bool), typeof(FuseShellButton), new PropertyMetadata(true));

        /// <summary>
        /// Set from the template in OnApplyTemplate. It stays null when the template has no
        /// PART_FastContentPresenter of this type, and measure and arrange then keep the base
        /// result.
        /// </summary>
        private ContentPresenter _contentPresenter;

        /// <summary>
        /// Initializes the <see cref="FuseShellButton"/> class.
        /// </summary>
        static FuseShellButton()
        {
            // These Merges should match a Control template;  See metadata for details
            CommandParameterProperty.OverrideMetadata(typeof(FuseShellButton), new FrameworkPropertyMetadata(BaseCommandParameter.HandleCommandParameterChanged));
            // OverrideMetadata attaches the BaseCommandParameter change handlers to the inherited
            // Command and CommandParameter properties for this type only. Other buttons keep their
            // default metadata.
            CommandProperty.OverrideMetadata(typeof(FuseShellButton), new FrameworkPropertyMetadata(BaseCommandParameter.HandleCommandChanged));
            // Makes the theme look up a style keyed by FuseShellButton instead of the Button
            // style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FuseShellButton), new FrameworkPropertyMetadata(typeof(FuseShellButton)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FuseShellButton"/> class.
        /// </summary>
        public FuseShellButton()
        {
            // we always need to have some parameter defined, since we want to change it (not all of it) under all circumstances
            SetCurrentValue(CommandParameterProperty, new BaseCommandParameter());
            // The handler cancels a focus loss only while OnKeyUp has its flag raised. At all
            // other times focus moves normally.
            PreviewLostKeyboardFocus += HandlePreviewLostKeyboardFocus;
        }

        /// <summary>
        /// Gets or sets boolean indicating if focus is to be preserved after the user pressed (and released) a button
        /// with the keyboard.
        /// </summary>
        /// <CodeGenerationStyledDependencyProperty PropertyType="ButtonBase"/>
        public bool PreserveFocusOnKeyUp
        {
            get { return (bool)GetValue(PreserveFocusOnKeyUpProperty); }
            set { SetValue(PreserveFocusOnKeyUpProperty, value); }
        }

        /// <summary>
        /// Provides a handler for the <see cref="E:System.Windows.FrameworkElement.Initialized"/>.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Default content is built only when nothing else supplies content. A binding whose
            // value is still null counts as supplied, so its later value is not overwritten.
            if (Content == null && GetBindingExpression(ContentProperty) == null)
            {
                // SetCurrentValue leaves the property's value source alone, so content assigned
                // later by a setter or style still takes over.
                SetCurrentValue(ContentProperty, CreateDefaultContent(this));
            }

            _contentPresenter = GetTemplateChild("PART_FastContentPresenter") as ContentPresenter;
        }

        /// <summary>
        /// Creates the default content for the button which is based on the command parameter.
        /// This will also bind the <see cref="CoreControlStyling.IconBrushProperty"/> if set.
        /// </summary>
        /// <param name="owner">The <see cref="ICommandSourceEx"/> owner.</param>
        /// <returns>The created content object.</returns>
        public static UIElement CreateDefaultContent(ICommandSourceEx owner)
        {
            // The image is bound to the owner, not filled once. It follows later changes to the
            // parameter's SmallImageSource and to the owner's icon brush.
            var element = new ImageMask();
            var imageBinding = new Binding("CommandParameter.SmallImageSource")
            {
                Source = owner
            };
            // Draws the icon at its natural size whatever the button size.
            element.Stretch = Stretch.None;
            element.SetBinding(System.Windows.Controls.Image.SourceProperty, imageBinding);
            // An attached property is bound through a PropertyPath built from the property itself,
            // not from a string path.
            element.SetBinding(ImageMask.BrushProperty,
                new Binding
                {
                    Path = new PropertyPath(CoreControlStyling.IconBrushProperty),
                    Source = owner
                });
            return element;
        }

        /// <summary>
        /// <see cref="M:System.Windows.UIElement.OnKeyUp(System.Windows.Input.KeyEventArgs)"/> is called when the button is focused and the user releases a key.
        /// </summary>
        /// <param name="e">The <see cref="T:System.Windows.Input.KeyEventArgs"/> that contains the event data.</param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            // The flag is raised only around the base key-up handling. A focus change triggered
            // during it, such as one caused by the executed command, is cancelled by
            // HandlePreviewLostKeyboardFocus. Lowering it afterwards lets later focus moves
            // through.
            DoNotClearFocusOnLostMouseCapture = true;
            base.OnKeyUp(e);
            DoNotClearFocusOnLostMouseCapture = false;
        }

        private bool DoNotClearFocusOnLostMouseCapture { get; set; }

        private void HandlePreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Both conditions must hold: the focus loss happens inside key-up, and
            // PreserveFocusOnKeyUp is true, which is its default.
            if (DoNotClearFocusOnLostMouseCapture && PreserveFocusOnKeyUp)
            {
                // Handling the preview event cancels the focus change, so the button keeps
                // keyboard focus.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Draws the content of a <see cref="T:System.Windows.Media.DrawingContext"/> object during the render pass of a <see cref="T:System.Windows.Controls.Control"/> element.
        /// This will set the rects for the individual <see cref="FastRenderData"/> and draw them using the <see cref="GuidelineLayout" /> class.
        /// </summary>
        /// <param name="drawingContext">The <see cref="T:System.Windows.Media.DrawingContext"/> to draw.</param>
        protected override void OnRender(DrawingContext drawingContext)
        {
            // dont render this if we are rendering already as FastTemplate or not using FastTemplates
            if (!CommonRenderProperties.ShouldRenderFastTemplate(this))
            {
                return;
            }

            // Render data is rebuilt on every pass from the current pressed and enabled state.
            GuidelineLayout.BeginLayout(
                GetRenderData(),
                GuidelineCollection.GetHorizontalGuidelines(this),
                GuidelineCollection.GetVerticalGuidelines(this),
                RenderSize).RenderAll(this, drawingContext);
        }

        /// <summary>
        /// Gets the renderdata needed based on current state.
        /// </summary>
        private IEnumerable<RenderData> GetRenderData()
        {
            // Layers are collected in a fixed order: background, then the pressed image, then the
            // disabled image.
            var toRender = new List<RenderData>();

            //normal
            var backgroundImageData = CommonRenderProperties.GetBackgroundImage(this);
            if (backgroundImageData != null)
            {
                backgroundImageData.DataSource.ForEach(x => toRender.Add(x as NineGridData));
            }
            //special cased, requires that the image be in the enabled dictionary instead of the
            //two-way true and false images dicts.
            if (IsPressed)
            {
                // Pressed uses the true image, the same attached image the check box uses for its
                // checked state.
                var trueimageData = BooleanRenderProperties.GetTrueImage(this);
                if (trueimageData != null)
                {
                    trueimageData.DataSource.ForEach(x => toRender.Add(x as NineGridData));
                }
            }
            // The disabled image is added in addition to the others. A disabled button that is
            // pressed gets all three layers.
            if (!IsEnabled)
            {
                var disabledImageData = CommonRenderProperties.GetDisabledImage(this);
                if (disabledImageData != null)
                {
                    disabledImageData.DataSource.ForEach(x => toRender.Add(x as NineGridData));
                }
            }
            return toRender;
        }

        /// <summary>
        /// Provides the behavior for the Measure pass of Silverlight layout. Classes can override this method to define their own Measure pass behavior.
        /// </summary>
        /// <param name="constraint">The size that was assigned by the parent layout system.</param>
        /// <returns>
        /// The size that this object determines it needs during layout, based on its calculations of child object allotted sizes.
        /// </returns>
        protected override Size MeasureOverride(Size constraint)
        {
            var size = base.MeasureOverride(constraint);
            var renderData = GetRenderData();

            //we only want to do this if we are not in interactive mode
            var interactiveManager = InteractiveTemplateBehavior.GetInteractiveTemplateManager(this);
            // Guideline measuring applies only when an interactive-template manager exists and is
            // not in interactive mode. With no manager, or in interactive mode, the base size is
            // returned.
            if (interactiveManager != null && !interactiveManager.IsInInteractiveMode)
            {
                // The content presenter, when present, is measured together with the image layers
                // against the same guidelines.
                return GuidelineLayout.BeginLayout(renderData,
                    _contentPresenter == null ? Enumerable.Empty<UIElement>() : _contentPresenter.ToEnumerable(),
                    GuidelineCollection.GetHorizontalGuidelines(this),
                    GuidelineCollection.GetVerticalGuidelines(this),
                    constraint).MeasureAll();
            }
            return size;
        }

        /// <summary>
        /// This will layout the button's content on top of the rendering.
        /// </summary>
        /// <param name="arrangeBounds">The final area within the parent that this object should use to arrange itself and its children.</param>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            // Base arrange runs first. The presenter is then re-placed on the guidelines, and the
            // base size is returned unchanged.
            var size = base.ArrangeOverride(arrangeBounds);
            if (_contentPresenter != null)
            {
                GuidelineLayout.BeginLayout(_contentPresenter.ToEnumerable<FrameworkElement>(),
                    GuidelineCollection.GetHorizontalGuidelines(this),
                    GuidelineCollection.GetVerticalGuidelines(this),
                    arrangeBounds).ArrangeAll();
            }
            return size;
        }
    }
}
