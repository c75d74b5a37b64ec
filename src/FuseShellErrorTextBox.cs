using System.Windows;

namespace NationalInstruments.FuseControls
{
    /// <summary>
    /// Fuse shell text box that shows an error state.
    /// </summary>
    public class FuseShellErrorTextBox : FuseShellTextBox
    {
        /// <summary>
        /// Initializes the <see cref="FuseShellErrorTextBox"/> class.
        /// </summary>
        static FuseShellErrorTextBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FuseShellErrorTextBox), new FrameworkPropertyMetadata(typeof(FuseShellErrorTextBox)));
        }
    }
}
