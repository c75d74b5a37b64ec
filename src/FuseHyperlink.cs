using System.Windows;
using System.Windows.Documents;

namespace NationalInstruments.FuseControls;

/// <summary>
/// A <see cref="System.Windows.Documents.Hyperlink" /> that overrides <see cref="Style" /> to support the
/// default FUSE inline hyperlink style.
/// </summary>
public class FuseHyperlink : Hyperlink
{
    /// <summary>
    /// Points the default style key at this type, so WPF looks up a theme style keyed by
    /// FuseHyperlink instead of Hyperlink's. Without it, instances get the plain Hyperlink style.
    /// Set in the static constructor so it applies once, before any instance is created.
    /// </summary>
    static FuseHyperlink() =>
        DefaultStyleKeyProperty.OverrideMetadata(typeof(FuseHyperlink), new FrameworkPropertyMetadata(typeof(FuseHyperlink)));

    /// <summary>
    /// Creates an instance of <see cref="FuseHyperlink" />.
    /// </summary>
    public FuseHyperlink() { }

    /// <summary>
    /// Creates an instance of <see cref="FuseHyperlink" />.
    /// </summary>
    public FuseHyperlink(Inline childInline) : base(childInline) { }

    /// <summary>
    /// Creates an instance of <see cref="FuseHyperlink" />.
    /// </summary>
    public FuseHyperlink(Inline childInline, TextPointer insertionPosition) : base(childInline, insertionPosition) { }

    /// <summary>
    /// Creates an instance of <see cref="FuseHyperlink" />.
    /// </summary>
    public FuseHyperlink(TextPointer start, TextPointer end) : base(start, end) { }
}
