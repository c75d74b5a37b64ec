using System;
using System.Windows;
using System.Windows.Controls;
using System.Text.RegularExpressions;
using System.Windows.Media;
using System.Windows.Documents;

namespace NationalInstruments.FuseControls
{
    /// <summary>
    /// FuseHighlightableTextBlock is a TextBlock which allows text portions to
    /// be formatted differently based on TextToMatch Property
    /// </summary>
    public class FuseHighlightableTextBlock : TextBlock
    {
        private Regex _compiledRegex;

        #region Text To Match Property

        /// <summary>
        /// Identifies TextToMatch Dependency Property
        /// </summary>
        public static readonly DependencyProperty TextToMatchProperty = DependencyProperty.Register("TextToMatch",
            typeof(string),
            typeof(FuseHighlightableTextBlock),
            new PropertyMetadata(string.Empty, OnTextToMatchChanged));

        /// <summary>
        /// Portion of the Text to be highlightted
        /// </summary>
        public string TextToMatch
        {
            get { return (string)GetValue(TextToMatchProperty); }
            set { SetValue(TextToMatchProperty, value); }
        }

        #endregion TextToMatch

        #region IsMatchingCaseSensitive Property

        /// <summary>
        /// Identifies IsMatchingCaseSensitive Dependency Property
        /// </summary>
        public static readonly DependencyProperty IsMatchingCaseSensitiveProperty =
            DependencyProperty.Register("IsMatchingCaseSensitive", typeof(bool), typeof(FuseHighlightableTextBlock),
            new PropertyMetadata(OnTextToMatchChanged));

        /// <summary>
        /// Controls case sensitivity in matching TextToMatch and Text properties
        /// </summary>
        public bool IsMatchingCaseSensitive
        {
            get { return (bool)GetValue(IsMatchingCaseSensitiveProperty); }
            set { SetValue(IsMatchingCaseSensitiveProperty, value); }
        }

        #endregion IsMatchingCaseSensitive

        #region MatchedTextForegroundColor Property

        /// <summary>
        /// Identifies MatchedTextForegroundColor Dependency Property
        /// </summary>
        public static readonly DependencyProperty MatchedTextForegroundColorProperty =
            DependencyProperty.Register("MatchedTextForegroundColor", typeof(Brush),
            typeof(FuseHighlightableTextBlock),
            new PropertyMetadata(OnTextToMatchChanged));

        /// <summary>
        /// Gets or sets MatchedTextForegroundColor
        /// </summary>
        public Brush MatchedTextForegroundColor
        {
            get { return (Brush)GetValue(MatchedTextForegroundColorProperty); }
            set { SetValue(MatchedTextForegroundColorProperty, value); }
        }
        #endregion MatchedTextForegroundColor

        #region MatchedTextBackgroundColor Property

        /// <summary>
        /// Identifies MatchedTextBackgroundColor Dependency Property
        /// </summary>
        public static readonly DependencyProperty MatchedTextBackgroundColorProperty =
            DependencyProperty.Register("MatchedTextBackgroundColor", typeof(Brush),
            typeof(FuseHighlightableTextBlock),
            new PropertyMetadata(OnTextToMatchChanged));

        /// <summary>
        /// Gets or sets MatchedTextBackgroundColor
        /// </summary>
        public Brush MatchedTextBackgroundColor
        {
            get { return (Brush)GetValue(MatchedTextBackgroundColorProperty); }
            set { SetValue(MatchedTextBackgroundColorProperty, value); }
        }

        #endregion MatchedTextBackgroundColor

        /// <summary>
        /// Updates control when TextToMatchProperty is changed
        /// </summary>
        /// <param name="d">DependencyObject</param>
        /// <param name="e">DependencyPropertyChangedEventArgs</param>
        private static void OnTextToMatchChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // This handler is registered for TextToMatch, case sensitivity and both brushes. A
            // change to Text alone does not rebuild the inlines.
            FuseHighlightableTextBlock control = (FuseHighlightableTextBlock)d;
            // When the search term is cleared, the inlines are rebuilt as the plain text, so no
            // earlier highlight is left showing.
            if (!string.IsNullOrEmpty(control.TextToMatch))
            {
                // Brush changes reuse the cached regex. It already exists, because TextToMatch
                // becoming non-empty raised its own change and built it.
                if (e.Property == TextToMatchProperty
                    || e.Property == IsMatchingCaseSensitiveProperty)
                {
                    //cache regex based on TextToMatch
                    RegexOptions cachedRegexOptions = control.IsMatchingCaseSensitive ? RegexOptions.None : RegexOptions.IgnoreCase;
                    // Escape makes the search term literal, so "a.b" matches only "a.b" and never
                    // "axb". The capturing group makes Split keep each matched piece in its result
                    // instead of dropping it.
                    control._compiledRegex = new Regex("(" + Regex.Escape(control.TextToMatch) + ")", RegexOptions.Compiled | cachedRegexOptions);
                }

                // Text is read before clearing because Text reflects the inline content, so it
                // would be lost after Clear.
                string txt = control.Text;
                control.Inlines.Clear();
                //Match and Substring
                //[0] = preText to be displayed random case
                //[1] = matching text to be displayed highlighted
                //[2] = postText to be displayed random case
                string[] stringParts = control._compiledRegex.Split(txt);

                //build part by part, highlighting the matched segments
                for (int i = 0; i < stringParts.Length; ++i)
                {
                    // Split puts each match at an odd index: "abcABC" searched for "b" with case
                    // ignored gives "a", "b", "cA", "B", "C". Adjacent matches leave empty strings
                    // between them, which add empty inlines.
                    if (i % 2 == 1)
                    {
                        //odd index, part of segment match text
                        //even index, part not match text
                        Run formattedRun = new()
                        {
                            Text = stringParts[i],
                        };
                        // A null brush leaves the run inheriting the text block's own colours.
                        if (control.MatchedTextBackgroundColor != null)
                        {
                            formattedRun.Background = control.MatchedTextBackgroundColor;
                        }
                        if (control.MatchedTextForegroundColor != null)
                        {
                            formattedRun.Foreground = control.MatchedTextForegroundColor;
                        }

                        control.Inlines.Add(formattedRun);
                    }
                    else
                    {
                        control.Inlines.Add(stringParts[i]);
                    }
                }
            }
            else if (e.Property == TextToMatchProperty)
            {
                string txt = control.Text;
                control.Inlines.Clear();
                control.Inlines.Add(txt);
            }
        }

        /// <summary>
        /// Points the default style key at this type, so a theme style keyed on it is used instead
        /// of the TextBlock one.
        /// </summary>
        static FuseHighlightableTextBlock()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FuseHighlightableTextBlock),
                new FrameworkPropertyMetadata(typeof(FuseHighlightableTextBlock)));
        }
    }
}
