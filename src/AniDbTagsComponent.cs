/*
 * Shows the AniDB tags of one anime as a wrapped tree in which each item has an expand toggle, an
 * icon chosen from its weight, and its text. On initialization the AniDbTagsService turns the
 * AnimeTags parameter, if one is given, into tree items. When there are no items, a placeholder
 * text replaces the tree. Each item's expanded flag is stored on its TreeItemData, so the item and
 * its toggle button read and write the same state.
 */
using AwcHelper.BlazorShared.Service;
using AwcHelper.Shared.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace AwcHelper.BlazorShared.Components;

public class AniDbTagsComponent : ComponentBase
{
    [Inject] AniDbTagsService aniDbTagService { get; set; } = null!;
    [Parameter] public IEnumerable<DomainAniDbTagSimple>? AnimeTags { get; set; }

    /// <summary>
    /// Starts empty, so the placeholder is shown when AnimeTags is null or the service returns no
    /// items.
    /// </summary>
    private HashSet<TreeItemData> TreeItems { get; set; } = new();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudPaper>(0);
        builder.AddAttribute(1, "Class", "ma-1 pa-1");
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenComponent<MudText>(3);
            paper.AddAttribute(4, "Class", "ml-2");
            paper.AddAttribute(5, "Typo", Typo.body1);
            paper.AddAttribute(6, "ChildContent", (RenderFragment)(title => title.AddMarkupContent(7, "<b>AniDb tags</b>")));
            paper.CloseComponent();
            paper.AddMarkupContent(8, "\r\n    ");
            paper.OpenComponent<MudDivider>(9);
            paper.AddAttribute(10, "Class", "ma-1");
            paper.CloseComponent();

            // Returning here leaves only the paper's child-content lambda, so the tree is skipped
            // while the outer CloseComponent still runs.
            if (TreeItems.Count == 0)
            {
                paper.OpenComponent<MudText>(11);
                paper.AddAttribute(12, "Class", "ma-3");
                paper.AddAttribute(13, "Typo", Typo.body1);
                paper.AddAttribute(14, "ChildContent", (RenderFragment)(empty => empty.AddContent(15, "empty / not fetched")));
                paper.CloseComponent();
                return;
            }

            paper.OpenComponent<MudTreeView<string>>(16);
            paper.AddAttribute(17, "Hover", true);
            paper.AddAttribute(18, "Class", "d-flex flex-wrap");
            paper.AddAttribute(19, "Items", TreeItems);
            paper.AddAttribute(20, "ItemTemplate", (RenderFragment<MudBlazor.TreeItemData<string>>)(item => tree =>
            {
                // The cast relies on each item passed to the template being a TreeItemData, as the
                // entries in the TreeItems set are; it gives access to IsExpanded, HasChild and
                // Weight.
                var context = (TreeItemData)item;
                tree.OpenComponent<MudTreeViewItem<string>>(21);
                // Combined with the d-flex flex-wrap class on the tree, this basis lets items wrap
                // into rows of several columns.
                tree.AddAttribute(22, "Style", "flex: 1 0 15%;");
                tree.AddAttribute(23, "Items", context.TreeItems);
                tree.AddAttribute(24, "Expanded", context.IsExpanded);
                // Both this callback and the toggle button's callback write the same IsExpanded
                // flag, which keeps the item and its button in step across re-renders.
                tree.AddAttribute(25, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, value => context.IsExpanded = value));
                tree.AddAttribute(26, "Content", (RenderFragment)(content =>
                {
                    content.OpenComponent<MudTreeViewItemToggleButton>(27);
                    content.AddAttribute(28, "Visible", context.HasChild);
                    content.AddAttribute(29, "Expanded", context.IsExpanded);
                    content.AddAttribute(30, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, value => context.IsExpanded = value));
                    content.CloseComponent();
                    content.AddMarkupContent(31, "\r\n                        ");
                    content.OpenComponent<MudIcon>(32);
                    content.AddAttribute(33, "Color", Color.Info);
                    // The icon markup is fixed per weight band, so items with similar weights show
                    // the same icon.
                    content.AddAttribute(34, "Icon", SetIcon(context.Weight));
                    content.CloseComponent();
                    content.AddMarkupContent(35, "\r\n                        ");
                    content.OpenComponent<MudText>(36);
                    content.AddAttribute(37, "Class", "ma-1 pa-0");
                    content.AddAttribute(38, "ChildContent", (RenderFragment)(text => text.AddContent(39, context.Text)));
                    content.CloseComponent();
                }));
                tree.CloseComponent();
            }));
            paper.CloseComponent();
        }));
        builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        if (AnimeTags != null)
        {
            // The tree is built only here, from the AnimeTags value present at initialization.
            TreeItems = aniDbTagService.GetTreeItems(AnimeTags, true);
        }

        await base.OnInitializedAsync();
    }

    //https://fonts.google.com/icons?selected=Material+Icons&icon.size=24&icon.color=%231f1f1f&icon.set=Google
    private static string SetIcon(int? weight)
    {
        // The lifted comparisons on int? are false when weight is null, so a null weight falls
        // through to minus. For example, 300 fails > 400, passes > 200 and returns
        // star_half_filled; 0 or a negative weight returns minus.
        if (weight > 400)
        {
            return star_filled;
        }
        if (weight > 200)
        {
            return star_half_filled;
        }
        if (weight > 0)
        {
            return star_outline_filled;
        }

        return minus;
    }

    /// <summary>
    /// These static fields hold inline SVG markup that SetIcon passes to MudIcon's Icon parameter.
    /// </summary>
    private static string star_filled = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 17.27 18.18 21l-1.64-7.03L22 9.24l-7.19-.61L12 2 9.19 8.63 2 9.24l5.46 4.73L5.82 21z\"/>";
    private static string star_half_filled = "<g><rect fill=\"none\" height=\"24\" width=\"24\" x=\"0\"/></g><g><g><g><path d=\"M22,9.24l-7.19-0.62L12,2L9.19,8.63L2,9.24l5.46,4.73L5.82,21L12,17.27L18.18,21l-1.63-7.03L22,9.24z M12,15.4V6.1 l1.71,4.04l4.38,0.38l-3.32,2.88l1,4.28L12,15.4z\"/></g></g></g>";
    private static string star_outline_filled = "<path d=\"M22 9.24l-7.19-.62L12 2 9.19 8.63 2 9.24l5.46 4.73L5.82 21 12 17.27 18.18 21l-1.63-7.03L22 9.24zM12 15.4l-3.76 2.27 1-4.28-3.32-2.88 4.38-.38L12 6.1l1.71 4.04 4.38.38-3.32 2.88 1 4.28L12 15.4z\"/>";
    private static string minus = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M18 13H6c-.55 0-1-.45-1-1s.45-1 1-1h12c.55 0 1 .45 1 1s-.45 1-1 1z\"/>";
}
