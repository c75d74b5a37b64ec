using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using NationalInstruments.Controls;
using NationalInstruments.Core;

namespace NationalInstruments.FuseControls
{
    /// <summary>
    /// Checkbox class that supports <see cref="NationalInstruments.Core.ICommandSourceEx"/> and checkable commands.
    /// </summary>
    public class FuseShellCheckBox : LVCheckBox, ICommandSourceEx    // CodeGen_Ignore
    {
        /// <summary>
        /// Same role as the presenter in FuseShellButton. It is null when the template lacks the
        /// part.
        /// </summary>
        private ContentPresenter _fastContentPresenter;

        /// <summary>
        /// True only while OnKeyUp runs the base key-up handling.
        /// </summary>
        private bool DoNotClearFocusOnLostMouseCapture { get; set; }

        /// <summary>
        /// Initializes the <see cref="FuseShellCheckBox"/> class.
        /// </summary>
        static FuseShellCheckBox()
        {
            // Style lookup and the BaseCommandParameter change handlers apply to this type only,
            // as in FuseShellButton.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FuseShellCheckBox), new FrameworkPropertyMetadata(typeof(FuseShellCheckBox)));
            CommandParameterProperty.OverrideMetadata(typeof(FuseShellCheckBox), new FrameworkPropertyMetadata(BaseCommandParameter.HandleCommandParameterChanged));
            CommandProperty.OverrideMetadata(typeof(FuseShellCheckBox), new FrameworkPropertyMetadata(BaseCommandParameter.HandleCommandChanged));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FuseShellCheckBox"/> class.
        /// </summary>
        public FuseShellCheckBox()
        {
            // we always need to have a checkable parameter, since we want to change it
            CommandParameter = new CheckableCommandParameter();
            // Unlike FuseShellButton, there is no PreserveFocusOnKeyUp check here. Any focus loss
            // raised during key-up is cancelled.
            PreviewLostKeyboardFocus += HandlePreviewLostKeyboardFocus;
        }

        /// <summary>
        /// Provides a handler for the <see cref="E:System.Windows.FrameworkElement.Initialized"/>.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _fastContentPresenter = GetTemplateChild("PART_FastContentPresenter") as ContentPresenter;
        }

        /// <summary>
        /// This will layout the button's content on top of the rendering.
        /// </summary>
        /// <param name="arrangeBounds">The final area within the parent that this object should use to arrange itself and its children.</param>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            // With the fast presenter, only that presenter is arranged on the guidelines and the
            // full arrangeBounds is reported. Without it, the base arrange decides the size.
            if (_fastContentPresenter != null)
            {
                GuidelineLayout.BeginLayout(_fastContentPresenter.ToEnumerable<FrameworkElement>(),
                    GuidelineCollection.GetHorizontalGuidelines(this),
                    GuidelineCollection.GetVerticalGuidelines(this),
                    arrangeBounds).ArrangeAll();
            }
            else
            {
                return base.ArrangeOverride(arrangeBounds);
            }
            return arrangeBounds;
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
            var renderData = GetRenderDataForLayout();
            var size = base.MeasureOverride(constraint);

            // Guideline measuring needs both the presenter and at least one image layer. Otherwise
            // the base size is returned.
            if (_fastContentPresenter != null && renderData.Any())
            {
                return GuidelineLayout.BeginLayout(
                    //the background image is actually not necessary to be in here since we dont need to measure it (its stretchy)
                    renderData,
                //since background images are going to be special cased as nine grids, they will not be measured.
                //in this case we would want to have no other content than an image in a checkbox style.
                _fastContentPresenter.ToEnumerable(),
                    GuidelineCollection.GetHorizontalGuidelines(this),
                    GuidelineCollection.GetVerticalGuidelines(this),
                    constraint).MeasureAll();
            }

            return size;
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

            // Nothing is drawn when neither a background image nor a state image exists.
            var renderData = GetRenderDataForLayout();
            //we dont need to render this if there is no background image.
            if (renderData.Any())
            {
                GuidelineLayout.BeginLayout(
                    renderData,
                    GuidelineCollection.GetHorizontalGuidelines(this),
                    GuidelineCollection.GetVerticalGuidelines(this),
                    RenderSize).RenderAll(this, drawingContext);
            }
        }

        /// <summary>
        /// Returns the background layers first, then the layers of exactly one state image chosen
        /// by IsChecked. A state without an image adds nothing.
        /// </summary>
        private List<NineGridData> GetRenderDataForLayout()
        {
            var renderData = new List<NineGridData>();
            var backgroundRenderData = CommonRenderProperties.GetBackgroundImage(this);
            //if its checked we need to render a checked image on top
            if (backgroundRenderData != null)
            {
                backgroundRenderData.DataSource.ForEach(x => renderData.Add(x as NineGridData));
            }
            // IsChecked is a nullable bool, so the true, false and null branches cover every
            // value.
            if (IsChecked == true)
            {
                var trueRenderData = BooleanRenderProperties.GetTrueImage(this);
                if (trueRenderData != null)
                {
                    trueRenderData.DataSource.ForEach(x => renderData.Add(x as NineGridData));
                }
            }
            else if (IsChecked == false)
            {
                var falseRenderData = BooleanRenderProperties.GetFalseImage(this);
                if (falseRenderData != null)
                {
                    falseRenderData.DataSource.ForEach(x => renderData.Add(x as NineGridData));
                }
            }
            else if (IsChecked == null)
            {
                var indeterminateRenderData = BooleanRenderProperties.GetIndeterminateImage(this);
                if (indeterminateRenderData != null)
                {
                    indeterminateRenderData.DataSource.ForEach(x => renderData.Add(x as NineGridData));
                }
            }
            return renderData;
        }

        /// <summary>
        /// Raises the <see cref="M:System.Windows.Controls.Button.OnClick"/> method.
        /// </summary>
        protected override void OnClick()
        {
            //because of the way boolean functionality works we have to flip the checked state manually,
            //this is because the base implementation of this class uses Threestate and IsChecked returns false

            //flip our checked state
            var wasChecked = CheckableCommandParameter.IsCheckedOrDefault(CommandParameter, false);
            // The new state is read from the command parameter, not from IsChecked, with false as
            // the fallback. A parameter without a checked value therefore becomes checked on the
            // first click.
            var isChecked = !wasChecked;
            // Stored before base.OnClick so the command already sees the new state when it runs.
            CheckableCommandParameter.SetChecked(CommandParameter, isChecked);
            // base.OnClick runs inside the scope returned by WrapExecuting. The using block
            // disposes it even if a click handler throws.
            using (BaseCommandParameter.WrapExecuting(CommandParameter))
            {
                base.OnClick();
            }
        }

        /// <summary>
        /// <see cref="M:System.Windows.UIElement.OnKeyUp(System.Windows.Input.KeyEventArgs)"/> is called when the window receives a KeyUp event.
        /// </summary>
        /// <param name="e">The <see cref="T:System.Windows.Input.KeyEventArgs"/> that contains the event data.</param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Raised only around the base key-up handling and lowered afterwards.
            DoNotClearFocusOnLostMouseCapture = true;
            base.OnKeyUp(e);
            DoNotClearFocusOnLostMouseCapture = false;
        }

        private void HandlePreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (DoNotClearFocusOnLostMouseCapture)
            {
                // Handling the preview event cancels the focus move.
                e.Handled = true;
            }
        }
    }
}
