using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace NationalInstruments.FuseControls
{
#pragma warning disable CS0618 // Type or member is obsolete
    /// <summary>
    /// A simple TextBlock control with a Hyperlink
    /// </summary>
    public class FuseShellTextBlockWithHyperlink : FuseShellTextBlock
#pragma warning restore CS0618 // Type or member is obsolete
    {
        /// <summary>
        /// Registers a custom dependency property for the ICommand interface	that gets
        /// triggered when the hyperlink is clicked on.	The corresponding CLR property is <see cref="HyperlinkCommand"/> property.
        /// </summary>
        public static readonly DependencyProperty HyperlinkCommandProperty =
            DependencyProperty.Register(
                nameof(HyperlinkCommand),
                typeof(ICommand),
                typeof(FuseShellTextBlockWithHyperlink),
                new FrameworkPropertyMetadata(
                    null,
                    FrameworkPropertyMetadataOptions.AffectsRender,
                    OnHyperlinkCommandChanged));

        /// <summary>
        /// Identifies the dependency property
        /// <see cref="FormatString"/>
        /// </summary>
        public static readonly DependencyProperty FormatStringProperty =
            DependencyProperty.Register(
                nameof(FormatString),
                typeof(string),
                typeof(FuseShellTextBlockWithHyperlink),
                new FrameworkPropertyMetadata(
                    null,
                    FrameworkPropertyMetadataOptions.AffectsRender,
                    OnFormatStringChanged));

        /// <summary>
        /// Set the style base value
        /// </summary>
        static FuseShellTextBlockWithHyperlink()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                typeof(FuseShellTextBlockWithHyperlink),
                new FrameworkPropertyMetadata(
                    typeof(FuseShellTextBlockWithHyperlink)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FuseShellTextBlockWithHyperlink"/> class.
        /// </summary>
        public FuseShellTextBlockWithHyperlink()
        {
            // Visible default text until a FormatString is set, since only OnFormatStringChanged
            // fills the inlines.
            Text = "PLACEHOLDER";
        }

        /// <summary>
        /// Gets or sets the ICommand to execute when the hyperlink	is clicked on.
        /// </summary>
        public ICommand HyperlinkCommand
        {
            get => (ICommand)GetValue(HyperlinkCommandProperty);
            set => SetValue(HyperlinkCommandProperty, value);
        }

        /// <summary>
        /// Called when <see cref="HyperlinkCommandProperty"/> is changed.
        /// </summary>
        /// <param name="d">HyperlinkTextBlock in which an Icommand property is placed.</param>
        /// <param name="e">Event arguments.</param>
        private static void OnHyperlinkCommandChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            FuseShellTextBlockWithHyperlink textBlock = (FuseShellTextBlockWithHyperlink)d;
            ICommand command = (ICommand)e.NewValue;

            // Only the first FuseHyperlink is updated, matching the single link the parser
            // produces. When there is no link yet, the command is applied later when the format
            // string builds one.
            if (textBlock.Inlines.OfType<FuseHyperlink>().FirstOrDefault() is FuseHyperlink fuseHyperlink)
            {
                fuseHyperlink.Command = command;
            }
        }

        /// <summary>
        /// Gets or sets the format string to be used to create the hyperlink document. Currently supports 1 hyperlink anywhere in the string, enclosed in tags such as &lt;a&gt;link&lt;/a&gt;.
        /// </summary>
        public string FormatString
        {
            get => (string)GetValue(FormatStringProperty);
            set => SetValue(FormatStringProperty, value);
        }

        private static void OnFormatStringChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Representing one of three parts of the string format. beforeLink is before the link text or uri demarcation. inLink is the string inside one of the demarcations. afterLink is after the ending of the terminiating
            // uri character.
            var textBlock = d as FuseShellTextBlockWithHyperlink;
            var formatString = e.NewValue as string;

            // Clearing first keeps the inlines matching only the newest format string; a null
            // string leaves the block empty.
            textBlock.Inlines.Clear();

            if (formatString is null)
            {
                return;
            }

            (string textBlockFirstFormatSection, string textBlockSecondFormatSection, string textBlockThirdFormatSection) = ParseSingleLinkFormatString(formatString);

            Run firstRun = new Run(textBlockFirstFormatSection);
            textBlock.Inlines.Add(firstRun);

            // The link and the trailing run are added only when the tagged text is non-empty, so
            // "<a></a>" shows just the leading text.
            if (!string.IsNullOrEmpty(textBlockSecondFormatSection))
            {
                FuseHyperlink hyperlink = new FuseHyperlink(new Run(textBlockSecondFormatSection));
                // Takes the current command when the link is built, because
                // OnHyperlinkCommandChanged only updates a link that already exists; this keeps
                // either setting order working.
                hyperlink.Command = textBlock.HyperlinkCommand;
                textBlock.Inlines.Add(hyperlink);
                Run lastRun = new Run(textBlockThirdFormatSection);
                textBlock.Inlines.Add(lastRun);
            }
        }

        internal static (string TextBlockFirstFormatSection, string TextBlockSecondFormatSection, string TextBlockThirdFormatSection) ParseSingleLinkFormatString(string formatString)
        {
            // With no '<', or no '>' after the first '<', the whole string becomes plain text with
            // no link.
            string[] splitStrings = formatString.Split('<');
            string textBlockFirstFormatSection = splitStrings[0];
            if (splitStrings.Length < 2 || !splitStrings[1].Contains('>'))
            {
                return (formatString, string.Empty, string.Empty);
            }
            // Takes the text between the first '>' after the first '<' and the next '>'. Example:
            // "Click <a>here</a> now" splits on '<' into "Click ", "a>here", "/a> now"; "a>here"
            // split on '>' gives "here".
            string middleSection = splitStrings[1].Split('>')[1];
            // The trailing text is whatever follows the last '>' in the last '<' segment, so for
            // the example above it is " now". With more than one tag pair, any text between the
            // pairs is dropped.
            string textBlockThirdFormatSection = splitStrings[splitStrings.Length - 1].Split('>').Last();
            return (textBlockFirstFormatSection, middleSection, textBlockThirdFormatSection);
        }
    }
}
