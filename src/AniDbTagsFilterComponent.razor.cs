/*
 * Filters anime by AniDB tags that the user ticks in a tree. On initialization, the injected
 * service builds tree items from the tags of AniDB entries that have a last-updated value.
 * Toggling an item adds or removes its text from the selected set. FilterAnime keeps anime whose
 * Id matches the MalId of an AniDB entry carrying every selected tag. ResetComponent unticks the
 * tree, clears the selection and requests a re-render.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AwcHelper.BlazorShared.IComponents;
using AwcHelper.BlazorShared.Service;
using AwcHelper.Shared.Models;
using Microsoft.AspNetCore.Components;

namespace AwcHelper.BlazorShared.Components;

public partial class AniDbTagsFilterComponent : IAnimeFilterComponent
{
    [Inject]
    private AniDbTagsService aniDbTagService { get; set; }
    
    [Parameter]
    public IEnumerable<DomainAniDbAnime> AniDbAnimeList { get; set; }

    private HashSet<TreeItemData> TreeItems { get; set; } = new HashSet<TreeItemData>();
    private HashSet<string> SelectedTags { get; set; } = new HashSet<string>();

    protected override async Task OnInitializedAsync()
    {
        TreeItems = aniDbTagService.GetTreeItems(
            AniDbAnimeList
            .Where(a => a.LastUpdatedFromAniDb.HasValue)
            .SelectMany(a => a.Tags), false);
        await base.OnInitializedAsync();
    }

    public IEnumerable<DomainAnime> FilterAnime(IEnumerable<DomainAnime> anime)
    {
        // With no tags selected, the input passes through unchanged.
        if (SelectedTags.Count == 0)
        {
            return anime;
        }

        var aniDbAnimes = AniDbAnimeList.Where(a => a.Tags is not null);
        
        foreach (var aniDbTag in SelectedTags)
        {
            // Each pass narrows the query further, so an entry must carry all selected tags; with
            // {A, B} selected, an entry tagged only A is dropped.
            aniDbAnimes = aniDbAnimes.Where(a => a.Tags.Any(t => t.Name == aniDbTag));
        }

        var aniDbLookup = aniDbAnimes.ToLookup(a => a.MalId);
        
        // An anime with no matching MalId gets an empty lookup group and is excluded.
        return anime.Where(a => aniDbLookup[a.Id].Any());
    }

    public void ResetComponent()
    {
        DeselectTreeItems();
        
        SelectedTags = new();
        
        InvokeAsync(StateHasChanged);
    }
    
    private void DeselectTreeItems()
    {
        foreach (var item in TreeItems)
        {
            DeselectItem(item);
        }
    }

    private void DeselectItem(TreeItemData item)
    {
        // The recursion below also unticks nested children.
        item.IsChecked = false;
        if (item.HasChild)
        {
            foreach (var treeItem in item.TreeItems)
            {
                DeselectItem(treeItem);
            }
        }
    }

    protected void CheckedChanged(TreeItemData item)
    {
        item.IsChecked = !item.IsChecked;
        HandleSelectedTags(item.Text);
    }
    
    private async Task HandleSelectedTags(string name)
    {
        if (SelectedTags.Contains(name))
        {
            SelectedTags.Remove(name);
        }
        else
        {
            SelectedTags.Add(name);
        }
    }
}
