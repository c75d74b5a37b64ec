using System.Windows;

namespace NationalInstruments.FuseControls
{
    /// <summary>
    /// Fuse shell button shown as a hyperlink.
    /// </summary>
    public class FuseShellHyperlinkButton : FuseShellButton
    {
        /// <summary>
        /// Initializes the <see cref="FuseShellHyperlinkButton"/> class.
        /// </summary>
        static FuseShellHyperlinkButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FuseShellHyperlinkButton), new FrameworkPropertyMetadata(typeof(FuseShellHyperlinkButton)));
        }
    }
}
