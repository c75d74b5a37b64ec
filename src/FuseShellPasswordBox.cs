using System.Windows;
using System.Windows.Controls;

namespace NationalInstruments.FuseControls
{
    /// <summary>
    /// Fuse shell password box; its template holds a PasswordBox, which is sealed and cannot be derived from.
    /// </summary>
    public class FuseShellPasswordBox : Control
    {
        /// <summary>
        /// Initializes the <see cref="FuseShellPasswordBox"/> class.
        /// </summary>
        static FuseShellPasswordBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FuseShellPasswordBox), new FrameworkPropertyMetadata(typeof(FuseShellPasswordBox)));
        }
    }
}
