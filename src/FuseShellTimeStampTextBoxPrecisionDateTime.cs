using System.Windows;
using System.Windows.Controls;

namespace NationalInstruments.FuseControls
{
    /// <summary>
    /// Fuse shell text box for timestamps of date-and-time precision.
    /// </summary>
    public class FuseShellTimeStampTextBoxPrecisionDateTime : TextBox
    {
        /// <summary>
        /// Initializes the <see cref="FuseShellTimeStampTextBoxPrecisionDateTime"/> class.
        /// </summary>
        static FuseShellTimeStampTextBoxPrecisionDateTime()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FuseShellTimeStampTextBoxPrecisionDateTime), new FrameworkPropertyMetadata(typeof(FuseShellTimeStampTextBoxPrecisionDateTime)));
        }
    }
}
