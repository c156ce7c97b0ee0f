namespace AwcHelper.BlazorShared.Service;

/// <summary>
/// One AniDB tag in a tree view. MudBlazor compares tree items by Value, so Value holds the tag
/// name as Text does.
/// </summary>
public class TreeItemData : MudBlazor.TreeItemData<string>
{
    public TreeItemData(string text, int? weight, bool isExpanded)
    {
        Value = Text = text;
        Weight = weight;
        IsExpanded = isExpanded;
    }

    public HashSet<TreeItemData> TreeItems { get; } = new();

    public bool IsExpanded { get; set; }

    public bool IsChecked { get; set; }

    public int? Weight { get; }

    public bool HasChild => TreeItems.Count > 0;
}
