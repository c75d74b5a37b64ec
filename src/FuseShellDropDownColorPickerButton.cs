using System.Windows;

namespace NationalInstruments.FuseControls
{
    /// <summary>
    /// Fuse shell drop-down button whose menu picks a colour.
    /// </summary>
    public class FuseShellDropDownColorPickerButton : FuseShellDropDownButton
    {
        /// <summary>
        /// Initializes the <see cref="FuseShellDropDownColorPickerButton"/> class.
        /// </summary>
        static FuseShellDropDownColorPickerButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FuseShellDropDownColorPickerButton), new FrameworkPropertyMetadata(typeof(FuseShellDropDownColorPickerButton)));
        }
    }
}
