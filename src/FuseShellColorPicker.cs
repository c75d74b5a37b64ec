using System.Windows;
using NationalInstruments.Controls;

namespace NationalInstruments.FuseControls
{
    /// <summary>
    /// Fuse shell color picker control, used for selecting colors.
    /// </summary>
    /// <CodeGenerationProperty PropertyType="Base"/>
    public class FuseShellColorPicker : ColorPicker
    {
        /// <summary>
        /// Initializes the <see cref="FuseShellColorPicker"/> class.
        /// </summary>
        static FuseShellColorPicker()
        {
            // Makes the theme look up a style keyed by FuseShellColorPicker instead of the
            // ColorPicker default style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FuseShellColorPicker), new FrameworkPropertyMetadata(typeof(FuseShellColorPicker)));
        }
    }
}
