using System.Windows;

namespace NationalInstruments.FuseControls
{
    /// <summary>
    /// Fuse shell drop-down button split into a command part and a menu part.
    /// </summary>
    public class FuseShellSplitButton : FuseShellDropDownButton
    {
        /// <summary>
        /// Initializes the <see cref="FuseShellSplitButton"/> class.
        /// </summary>
        static FuseShellSplitButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FuseShellSplitButton), new FrameworkPropertyMetadata(typeof(FuseShellSplitButton)));
        }
    }
}
