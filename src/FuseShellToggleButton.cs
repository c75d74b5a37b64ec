using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using NationalInstruments.Core;
using NationalInstruments.Controls;

namespace NationalInstruments.FuseControls
{
    /// <summary>
    /// Represents a toggle button in Fuse Shell.
    /// </summary>
    public class FuseShellToggleButton : ToggleButton, ICommandSourceEx
    {
        /// <summary>
        /// Null until a template with a ContentPresenter named PART_FastContentPresenter is
        /// applied; measure and arrange both handle the null case.
        /// </summary>
        private ContentPresenter _contentPresenter;

        /// <summary>
        /// Initializes static members of the FuseShellToggleButton class.
        /// </summary>
        static FuseShellToggleButton()
        {
            // Need to override these to allow commands to be used and to update the
            // action state.
            CommandParameterProperty.OverrideMetadata(
                typeof(FuseShellToggleButton),
                new FrameworkPropertyMetadata(BaseCommandParameter.HandleCommandParameterChanged));

            CommandProperty.OverrideMetadata(
                typeof(FuseShellToggleButton),
                new FrameworkPropertyMetadata(BaseCommandParameter.HandleCommandChanged));

            // Point to the properties
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(FuseShellToggleButton),
                new FrameworkPropertyMetadata(typeof(FuseShellToggleButton)));
        }

        /// <summary>
        /// Initializes a new instance of the FuseShellToggleButton class.
        /// </summary>
        public FuseShellToggleButton()
        {
            // By default, use a checkable command parameter.
            CommandParameter = new CheckableCommandParameter();
        }

        /// <summary>
        /// Called when the template is applied to the control to give us a chance
        /// to populate defaults and setup template parts.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // If no content has been set, create a default content control.
            if (Content == null &&
                GetBindingExpression(ContentControl.ContentProperty) == null)
            {
                // SetCurrentValue is used so that later styles, triggers or bindings on Content
                // can still take effect. This runs only when Content is unset and not bound.
                this.SetCurrentValue(ContentControl.ContentProperty, FuseShellButton.CreateDefaultContent(this));
            }

            // The 'as' cast leaves the field null when the template lacks this part or the part is
            // not a ContentPresenter.
            _contentPresenter = GetTemplateChild("PART_FastContentPresenter") as ContentPresenter;
        }

        /// <summary>
        /// Invoked whenever an unhandled System.Windows.Controls.Primitives.ButtonBase.Click
        /// routed event reaches this class in its route. Implement this method to add
        /// class handling for this event.
        /// </summary>
        protected override void OnClick()
        {
            // We got a new click. Mark this command and update state
            CheckableCommandParameter.SetChecked(
                CommandParameter, !CheckableCommandParameter.IsCheckedOrDefault(CommandParameter, false));

            // The checked state is flipped before base.OnClick, so the command it invokes sees the
            // new state. The using block disposes the wrapper even if the command throws.
            using (BaseCommandParameter.WrapExecuting(CommandParameter))
            {
                base.OnClick();
            }
        }

        /// <summary>
        /// Renders backgrounds.
        /// </summary>
        /// <param name="drawingContext">
        /// The drawing instructions for a specific element. This is the drawing context
        /// for the control.
        /// </param>
        protected override void OnRender(DrawingContext drawingContext)
        {
            // This method draws only when the fast template is in use; otherwise it draws nothing.
            if (!CommonRenderProperties.ShouldRenderFastTemplate(this))
            {
                return;
            }
            
            GuidelineLayout
                .BeginLayout(
                        GetRenderData(),
                        GuidelineCollection.GetHorizontalGuidelines(this),
                        GuidelineCollection.GetVerticalGuidelines(this),
                        RenderSize)
                .RenderAll(this, drawingContext);
        }

        /// <summary>
        /// Order matters: background image data is added first and the true image after it, so the
        /// true image draws on top. DataSource items that are not NineGridData are added as null.
        /// </summary>
        private IEnumerable<RenderData> GetRenderData()
        {
            var toRender = new List<RenderData>();

            var backgroundImage = CommonRenderProperties.GetBackgroundImage(this);
            if (backgroundImage != null)
            {
                backgroundImage.DataSource.ForEach(x => toRender.Add(x as NineGridData));
            }

            // If the button is checked, render the true image
            if (IsChecked == true)
            {
                // Only IsChecked == true adds the true image; false and the indeterminate null
                // both skip it.
                var trueImage = BooleanRenderProperties.GetTrueImage(this);
                if (trueImage != null)
                {
                    trueImage.DataSource.ForEach(x => toRender.Add(x as NineGridData));
                }
            }

            return toRender;
        }

        /// <summary> Measures the control. </summary>
        /// <remarks>
        /// Defers to NineGridData to ensure the control is at least large enough to contains its
        /// background images.
        /// </remarks>
        /// <param name="constraint"> Constraint. </param>
        /// <returns> Measured size. </returns>
        protected override Size MeasureOverride(Size constraint)
        {
            var measuredSize = base.MeasureOverride(constraint);
            IEnumerable<RenderData> renderData = GetRenderData();
            InteractiveTemplateBehavior itManager = InteractiveTemplateBehavior.GetInteractiveTemplateManager(this);
            // Guideline measurement replaces the base size only when an interactive template
            // manager is attached and not in interactive mode. The base measure always runs first.
            if (itManager != null && !itManager.IsInInteractiveMode)
            {
                // If the presenter part is missing, layout uses no children and only the image
                // data.
                return GuidelineLayout.BeginLayout(
                        renderData: renderData,
                        children: _contentPresenter?.ToEnumerable() ?? Enumerable.Empty<FrameworkElement>(),
                        horizontalGuidelines: GuidelineCollection.GetHorizontalGuidelines(this),
                        verticalGuidelines: GuidelineCollection.GetVerticalGuidelines(this),
                        availableSize: constraint)
                    .MeasureAll();
            }
            return measuredSize;
        }

        /// <summary> Arranges the control. </summary>
        /// <remarks>
        /// Defers to NineGridData to ensure the children are arranged correctly in the contol
        /// when using background images.
        /// </remarks>
        /// <param name="arrangeBounds"> Bounds to arrange in. </param>
        /// <returns> Arranged size. </returns>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            var arrangeSize = base.ArrangeOverride(arrangeBounds);
            if (_contentPresenter != null)
            {
                // Guideline arrange repositions the presenter after the base arrange, but the base
                // result is still returned.
                GuidelineLayout.BeginLayout(
                        _contentPresenter.ToEnumerable(),
                        GuidelineCollection.GetHorizontalGuidelines(this),
                        GuidelineCollection.GetVerticalGuidelines(this),
                        arrangeBounds)
                .ArrangeAll();
            }
            return arrangeSize;
        }
    }
}
