using AwcHelper.BlazorShared.Components;
using AwcHelper.Shared.Models;
using Bunit;
using MudBlazor;

namespace AwcHelper.BlazorShared.Tests;

public class FilterPanelTests : ComponentTest
{
    [Fact]
    public async Task Text_keeps_titles_that_start_with_and_contain_the_typed_text_in_any_case()
    {
        DomainAnime[] anime = { new() { Id = 1, Title = "Kimi no Na wa" }, new() { Id = 2, Title = "Naruto" }, new() { Id = 3, Title = "Kaguya" } };
        var cut = Context.Render<TextComponent>();

        cut.FindAll("input")[0].Input("k");
        cut.FindAll("input")[1].Input("NA");

        AssertKeeps(cut.Instance, anime, 1);
        await AssertResetKeepsAll(cut, anime);
    }

    [Fact]
    public async Task BeganAiringBetween_keeps_both_years_and_flags_an_inverted_range()
    {
        DomainAnime[] anime = { new() { Id = 1, StartDate = new() { Year = 2009 } }, new() { Id = 2, StartDate = new() { Year = 2010 } },
            new() { Id = 3, StartDate = new() { Year = 2012 } }, new() { Id = 4, StartDate = new() { Year = 2013 } } };
        var cut = Context.Render<BeganAiringBetweenComponent>();

        await Pick(cut, 0, "2010");
        await Pick(cut, 1, "2012");
        AssertKeeps(cut.Instance, anime, 2, 3);

        await Pick(cut, 0, "2015");
        cut.WaitForAssertion(() => Assert.Contains("invalid range", cut.Markup));
        await Pick(cut, 0, "2011");
        cut.WaitForAssertion(() => Assert.DoesNotContain("invalid range", cut.Markup));
        await AssertResetKeepsAll(cut, anime);
    }

    private async Task Pick(IRenderedComponent<Microsoft.AspNetCore.Components.IComponent> cut, int index, string item)
    {
        var select = cut.FindComponents<MudSelect<int?>>()[index];
        await cut.InvokeAsync(() => select.Instance.OpenMenu());
        Popovers.FindAll(".mud-list-item").First(e => e.TextContent.Trim() == item).Click();
        Popovers.WaitForAssertion(() => Assert.Empty(Popovers.FindAll(".mud-popover-open")));
    }
}
