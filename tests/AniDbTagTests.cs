/*
 * Checks the AniDB tag filter panel: its tree shows each tag once with children nested under their
 * parents, and ticking tags keeps only anime whose AniDB entry carries every ticked tag, until a
 * reset clears the choices.
 */
using AwcHelper.BlazorShared.Components;
using AwcHelper.Shared.Models;
using Bunit;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace AwcHelper.BlazorShared.Tests;

public class AniDbTagTests : ComponentTest
{
    private static DomainAniDbTagSimple Tag(int id, string name, int? parentId = null, int? weight = null)
    {
        return new DomainAniDbTagSimple { Id = id, Name = name, ParentId = parentId, Weight = weight };
    }

    /// <summary>
    /// Entry 4 has no LastUpdatedFromAniDb, so its "not refreshed" tag stays out of the tree, yet
    /// its tags still count when filtering; entry 3 has null tags, and anime 5 has no entry at all.
    /// </summary>
    private static readonly DomainAniDbAnime[] AniDb =
    {
        new() { MalId = 1, LastUpdatedFromAniDb = DateTime.Today, Tags = new() { Tag(1, "fantasy"), Tag(2, "magic", 1), Tag(3, "school") } },
        new() { MalId = 2, LastUpdatedFromAniDb = DateTime.Today, Tags = new() { Tag(1, "fantasy"), Tag(3, "school") } },
        new() { MalId = 3 },
        new() { MalId = 4, Tags = new() { Tag(3, "school"), Tag(4, "not refreshed") } },
    };

    private static readonly DomainAnime[] Anime = { new() { Id = 1 }, new() { Id = 2 }, new() { Id = 3 }, new() { Id = 4 }, new() { Id = 5 } };

    /// <summary>
    /// Single fails unless exactly one tree item shows that text, which also checks that each tag
    /// appears once.
    /// </summary>
    private static void TickTag(IRenderedComponent<IComponent> cut, string name)
    {
        Click(cut.FindAll(".mud-treeview-item-content").Single(e => e.QuerySelector("p")!.TextContent == name).QuerySelector("input")!);
    }

    [Fact]
    public async Task Tag_filter_shows_each_tag_once_under_its_parent_and_keeps_anime_with_every_ticked_tag()
    {
        var cut = Context.Render<AniDbTagsFilterComponent>(parameters => parameters.Add(p => p.AniDbAnimeList, AniDb));
        Assert.Equal(new[] { "fantasy", "school" }, cut.FindAll("ul.d-flex > li > .mud-treeview-item-content p").Select(e => e.TextContent));
        Assert.Equal(new[] { "magic" }, cut.FindAll(".mud-treeview-group p").Select(e => e.TextContent));
        AssertKeeps(cut.Instance, Anime, 1, 2, 3, 4, 5);

        // School is on anime 1, 2 and 4; after fantasy and magic only anime 1 has all three, and
        // unticking magic brings anime 2 back.
        TickTag(cut, "school");
        AssertKeeps(cut.Instance, Anime, 1, 2, 4);
        TickTag(cut, "fantasy");
        TickTag(cut, "magic");
        AssertKeeps(cut.Instance, Anime, 1);
        TickTag(cut, "magic");
        AssertKeeps(cut.Instance, Anime, 1, 2);

        await cut.InvokeAsync(cut.Instance.ResetComponent);
        AssertKeeps(cut.Instance, Anime, 1, 2, 3, 4, 5);
        // Reset clears every box, so ticking fantasy alone keeps only 1 and 2.
        Assert.All(cut.FindComponents<MudCheckBox<bool>>(), box => Assert.False(box.Instance.Value));
        TickTag(cut, "fantasy");
        AssertKeeps(cut.Instance, Anime, 1, 2);
    }
}
