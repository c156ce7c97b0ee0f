using AwcHelper.Shared.Models;

namespace AwcHelper.BlazorShared.Service;

public class AniDbTagsService
{
    /// <summary>
    /// Builds one tree item per distinct tag; a tag whose parent is among the tags goes under that
    /// parent, the others are returned as the roots.
    /// </summary>
    public HashSet<TreeItemData> GetTreeItems(IEnumerable<DomainAniDbTagSimple> tags, bool isExpanded)
    {
        var distinctTags = tags.DistinctBy(t => t.Id).ToList();
        var items = distinctTags.ToDictionary(t => t.Id, t => new TreeItemData(t.Name, t.Weight, isExpanded));
        var roots = new HashSet<TreeItemData>();

        foreach (var tag in distinctTags)
        {
            if (tag.ParentId is int parentId && items.TryGetValue(parentId, out var parent))
            {
                parent.TreeItems.Add(items[tag.Id]);
            }
            else
            {
                roots.Add(items[tag.Id]);
            }
        }

        return roots;
    }
}
