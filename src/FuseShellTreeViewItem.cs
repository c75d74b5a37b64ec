using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using NationalInstruments.Core;

namespace NationalInstruments.FuseControls
{
public class FuseShellTreeView : TreeView
{
    #region constructors 

    static FuseShellTreeView()
    {
        FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(FuseShellTreeView), new FrameworkPropertyMetadata(typeof(FuseShellTreeView)));
    }
    #endregion

    protected override DependencyObject GetContainerForItemOverride()
    {
        // Top-level containers start at depth 0, so they keep the template's margin.
        return new FuseShellTreeViewItem {Depth = 0};
    }
}

/// <summary>
/// Represents a data holder for building up the tree view.
/// </summary>
public class FuseShellTreeViewItem : TreeViewItem
{
    public int Depth {get; set;}

    /// <inheritdoc />
    protected override DependencyObject GetContainerForItemOverride()
    {
        // Each nested container is one level deeper than its parent, so Depth is set before its
        // template applies.
        return new FuseShellTreeViewItem {Depth = this.Depth + 1};
    }

    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();

        // To convert TreeViewitems which have different depths to look like Shell Panel tree, we need to modified thems style on the fly.
        // we need to read the up-to-date depth, so it their is no binding.
        // applying template is called for every container when it is needed.
        ToggleButton expander = (ToggleButton)GetTemplateChild("Expander");
        var margin = expander.Margin;
        // Adds 12 per level to the template's left margin; depth 2 adds 24.
        expander.Margin = new Thickness(margin.Left + Depth * 12, margin.Top, margin.Right, margin.Bottom);
    }

    public PlatformVisual HeaderVisual => (PlatformVisual)GetTemplateChild("PART_Header");
}
}
