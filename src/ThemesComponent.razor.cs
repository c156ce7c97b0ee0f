/*
 * Builds a theme filter for anime as three columns of tri-state checkboxes, one per theme name,
 * and narrows a sequence of DomainAnime by them in FilterAnime. Init creates a fresh list with
 * every state null and then splits it into three column lists. The column lists hold the same
 * DomainCheckboxModel objects as GenreCheckboxList, so a checkbox change made through a column is
 * seen by FilterAnime. ResetComponent reruns Init, which discards all selections, and then
 * requests a re-render.
 */
#nullable disable

using AwcHelper.BlazorShared.IComponents;
using AwcHelper.Shared.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace AwcHelper.BlazorShared.Components;

public partial class ThemesComponent : ComponentBase, IAnimeFilterComponent
{
    /// <summary>
    /// SVG markup used as checkbox icons: NeutralIcon for the null state and ExcludedIcon for the
    /// false state.
    /// </summary>
    private const string NeutralIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 5v14H5V5h14m0-2H5c-1.1 0-2 .9-2 2v14c0 1.1.9 2 2 2h14c1.1 0 2-.9 2-2V5c0-1.1-.9-2-2-2z\"/>";
    private const string ExcludedIcon = "<rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M3,3v18h18V3H3z M17,15.59L15.59,17L12,13.41L8.41,17L7,15.59L10.59,12L7,8.41L8.41,7L12,10.59L15.59,7L17,8.41L13.41,12 L17,15.59z\"/>";

    #region Properties
    /// <summary>
    /// Holds every theme and its checkbox state. It is replaced as a whole by Init, not edited in
    /// place.
    /// </summary>
    public List<DomainCheckboxModel> GenreCheckboxList { get; private set; }
    /// <summary>
    /// The three column lists are rebuilt by SplitList and share their elements with
    /// GenreCheckboxList.
    /// </summary>
    private List<DomainCheckboxModel> FirstThird { get; set; } = new();
    private List<DomainCheckboxModel> SecondThird { get; set; } = new();
    private List<DomainCheckboxModel> ThirdThird { get; set; } = new();
    #endregion

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudStack>(0);
        builder.AddAttribute(1, "Spacing", 0);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(stack =>
        {
            stack.OpenComponent<MudChip<string>>(3);
            stack.AddAttribute(4, "Label", true);
            stack.AddAttribute(5, "Size", Size.Large);
            stack.AddAttribute(6, "Color", Color.Primary);
            stack.AddAttribute(7, "Class", "pointer-events-none");
            stack.AddAttribute(8, "ChildContent", (RenderFragment)(chip => chip.AddContent(9, "Themes")));
            stack.CloseComponent();

            stack.OpenComponent<MudGrid>(10);
            stack.AddAttribute(11, "Class", "justify-center");
            stack.AddAttribute(12, "ChildContent", (RenderFragment)(grid =>
            {
                // Each column is wrapped in its own region because BuildColumn restarts its
                // sequence numbers at 0. Without the regions, the three calls would collide in the
                // diff.
                grid.OpenRegion(13);
                BuildColumn(grid, FirstThird);
                grid.CloseRegion();
                grid.OpenRegion(14);
                BuildColumn(grid, SecondThird);
                grid.CloseRegion();
                grid.OpenRegion(15);
                BuildColumn(grid, ThirdThird);
                grid.CloseRegion();
            }));
            stack.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders one grid item at a third of the width on small and large screens, holding a dense
    /// list with a checkbox for each model in the given list.
    /// </summary>
    private void BuildColumn(RenderTreeBuilder builder, List<DomainCheckboxModel> genres)
    {
        builder.OpenComponent<MudItem>(0);
        builder.AddAttribute(1, "xs", 4);
        builder.AddAttribute(2, "lg", 4);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenComponent<MudList<string>>(4);
            item.AddAttribute(5, "Dense", true);
            item.AddAttribute(6, "ChildContent", (RenderFragment)(list =>
            {
                foreach (DomainCheckboxModel genre in genres)
                {
                    // Every checkbox in the loop reuses sequence 7, so across renders the diff
                    // pairs checkboxes by their order in the list.
                    list.OpenComponent<MudCheckBox<bool?>>(7);
                    list.AddAttribute(8, "IndeterminateIcon", NeutralIcon);
                    list.AddAttribute(9, "UncheckedIcon", ExcludedIcon);
                    // TriState lets the value be null as well as true or false. FilterAnime treats
                    // null as neutral, true as include and false as exclude.
                    list.AddAttribute(10, "TriState", true);
                    list.AddAttribute(11, "Size", Size.Small);
                    list.AddAttribute(12, "Color", Color.Primary);
                    list.AddAttribute(13, "Dense", true);
                    list.AddAttribute(14, "Value", genre.BoxState);
                    // Each loop pass captures its own genre, so a click writes BoxState on the
                    // model it belongs to.
                    list.AddAttribute(15, "ValueChanged", EventCallback.Factory.Create<bool?>(this, value => genre.BoxState = value));
                    list.AddAttribute(16, "ChildContent", (RenderFragment)(box => box.AddContent(17, genre.BoxValue)));
                    list.CloseComponent();
                }
            }));
            item.CloseComponent();
        }));
        builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        Init();

        await base.OnInitializedAsync();
    }

    private void Init()
    {
        // Every state starts as null, which means neutral. FilterAnime compares these labels with
        // == against theme names, so they must match those names exactly, including case.
        GenreCheckboxList = new()
        {
            new DomainCheckboxModel(null, "Adult Cast"),
            new DomainCheckboxModel(null, "Anthropomorphic"),
            new DomainCheckboxModel(null, "CGDCT"),
            new DomainCheckboxModel(null, "Childcare"),
            new DomainCheckboxModel(null, "Combat Sports"),
            new DomainCheckboxModel(null, "Crossdressing"),
            new DomainCheckboxModel(null, "Delinquents"),
            new DomainCheckboxModel(null, "Detective"),
            new DomainCheckboxModel(null, "Educational"),
            new DomainCheckboxModel(null, "Gag Humor"),
            new DomainCheckboxModel(null, "Gore"),
            new DomainCheckboxModel(null, "Harem"),
            new DomainCheckboxModel(null, "High Stakes Game"),
            new DomainCheckboxModel(null, "Historical"),
            new DomainCheckboxModel(null, "Idols (Female)"),
            new DomainCheckboxModel(null, "Idols (Male)"),
            new DomainCheckboxModel(null, "Isekai"),
            new DomainCheckboxModel(null, "Iyashikei"),
            new DomainCheckboxModel(null, "Love Polygon"),
            new DomainCheckboxModel(null, "Magical Sex Shift"),
            new DomainCheckboxModel(null, "Mahou Shoujo"),
            new DomainCheckboxModel(null, "Martial Arts"),
            new DomainCheckboxModel(null, "Mecha"),
            new DomainCheckboxModel(null, "Medical"),
            new DomainCheckboxModel(null, "Military"),
            new DomainCheckboxModel(null, "Music"),
            new DomainCheckboxModel(null, "Mythology"),
            new DomainCheckboxModel(null, "Organized Crime"),
            new DomainCheckboxModel(null, "Otaku Culture"),
            new DomainCheckboxModel(null, "Parody"),
            new DomainCheckboxModel(null, "Performing Arts"),
            new DomainCheckboxModel(null, "Pets"),
            new DomainCheckboxModel(null, "Psychological"),
            new DomainCheckboxModel(null, "Racing"),
            new DomainCheckboxModel(null, "Reincarnation"),
            new DomainCheckboxModel(null, "Reverse Harem"),
            new DomainCheckboxModel(null, "Romantic Subtext"),
            new DomainCheckboxModel(null, "Samurai"),
            new DomainCheckboxModel(null, "School"),
            new DomainCheckboxModel(null, "Showbiz"),
            new DomainCheckboxModel(null, "Space"),
            new DomainCheckboxModel(null, "Strategy Game"),
            new DomainCheckboxModel(null, "Super Power"),
            new DomainCheckboxModel(null, "Survival"),
            new DomainCheckboxModel(null, "Team Sports"),
            new DomainCheckboxModel(null, "Time Travel"),
            new DomainCheckboxModel(null, "Vampire"),
            new DomainCheckboxModel(null, "Video Game"),
            new DomainCheckboxModel(null, "Visual Arts"),
            new DomainCheckboxModel(null, "Workplace"),
        };

        // Must run after the list is assigned, because it indexes into GenreCheckboxList to fill
        // the columns.
        SplitList();
    }

    public void ResetComponent()
    {
        Init();
        InvokeAsync(StateHasChanged);
    }

    private void SplitList()
    {
        // p is the size of the first two columns. With 50 themes, p = 50 / 3 + 1 = 17, so the
        // first column takes indexes 0 to 16, the second 17 to 33, and the third 34 to 49, which
        // is 16 items.
        int p = GenreCheckboxList.Count() / 3 + 1;

        FirstThird = new List<DomainCheckboxModel>();
        SecondThird = new List<DomainCheckboxModel>();
        ThirdThird = new List<DomainCheckboxModel>();

        for (int i = 0; i <= p - 1; i++)
        {
            FirstThird.Add(GenreCheckboxList[i]);
        }
        for (int i = p; i <= p * 2 - 1; i++)
        {
            SecondThird.Add(GenreCheckboxList[i]);
        }
        // The third column takes whatever remains after the first 2 * p items.
        for (int i = p * 2; i <= GenreCheckboxList.Count() - 1; i++)
        {
            ThirdThird.Add(GenreCheckboxList[i]);
        }
    }

    public IEnumerable<DomainAnime> FilterAnime(IEnumerable<DomainAnime> anime)
    {
        // The filters are chained in list order. Several included themes must all be present on an
        // anime, and any excluded theme removes it. Null states add no filter.
        foreach (DomainCheckboxModel genre in GenreCheckboxList)
        {
            if (genre.BoxState is true)
            {
                anime = IncludeGenre(anime, genre.BoxValue);
            }
            if (genre.BoxState is false)
            {
                anime = ExcludeGenre(anime, genre.BoxValue);
            }
        }
        return anime;
    }

    public IEnumerable<DomainAnime> IncludeGenre(IEnumerable<DomainAnime> anime, string genre)
    {
        // Keeps anime that have at least one theme whose Name equals the genre under ordinal,
        // case-sensitive comparison.
        return anime.Where(a => a.Themes.Any(g => g.Name == genre));
    }

    public IEnumerable<DomainAnime> ExcludeGenre(IEnumerable<DomainAnime> anime, string genre)
    {
        // The inverse of IncludeGenre: drops any anime that has a theme with that exact name, and
        // keeps anime with no themes at all.
        return anime.Where(a => !a.Themes.Any(g => g.Name == genre));
    }
}
