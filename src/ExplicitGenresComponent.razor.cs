/*
 * Renders a labelled list of tri-state checkboxes, one per explicit genre, and narrows an anime
 * sequence by them. Init builds the checkbox models, and each checkbox writes its state back to
 * its model through ValueChanged. FilterAnime then reads those states: true keeps only anime
 * having the genre, false drops anime having it, and null adds no condition. ResetComponent
 * rebuilds the models and asks for a re-render.
 */
#nullable disable
using AwcHelper.BlazorShared.IComponents;
using AwcHelper.BlazorShared.Services;
using AwcHelper.Shared.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace AwcHelper.BlazorShared.Components;
public class ExplicitGenresComponent : ComponentBase, IAnimeFilterComponent
{
    /// <summary>
    /// Shown for the null (indeterminate) state, which FilterAnime ignores; CrossedBoxIcon below is
    /// shown for false, the exclude state.
    /// </summary>
    private const string BlankBoxIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 5v14H5V5h14m0-2H5c-1.1 0-2 .9-2 2v14c0 1.1.9 2 2 2h14c1.1 0 2-.9 2-2V5c0-1.1-.9-2-2-2z\"/>";
    private const string CrossedBoxIcon = "<rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M3,3v18h18V3H3z M17,15.59L15.59,17L12,13.41L8.41,17L7,15.59L10.59,12L7,8.41L8.41,7L12,10.59L15.59,7L17,8.41L13.41,12 L17,15.59z\"/>";

    public List<DomainCheckboxModel> GenreCheckboxList { get; private set; }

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
            stack.AddAttribute(8, "ChildContent", (RenderFragment)(chip => chip.AddContent(9, "Explicit Genres")));
            stack.CloseComponent();

            stack.OpenComponent<MudList<string>>(10);
            stack.AddAttribute(11, "Dense", true);
            stack.AddAttribute(12, "Class", "justify-center py-1");
            stack.AddAttribute(13, "ChildContent", (RenderFragment)(list =>
            {
                foreach (DomainCheckboxModel genre in GenreCheckboxList)
                {
                    list.OpenComponent<MudCheckBox<bool?>>(14);
                    list.AddAttribute(15, "IndeterminateIcon", BlankBoxIcon);
                    list.AddAttribute(16, "UncheckedIcon", CrossedBoxIcon);
                    list.AddAttribute(17, "TriState", true);
                    list.AddAttribute(18, "Size", Size.Small);
                    list.AddAttribute(19, "Color", Color.Primary);
                    list.AddAttribute(20, "Dense", true);
                    list.AddAttribute(21, "Value", genre.BoxState);
                    // The callback writes straight into the model in GenreCheckboxList, so
                    // FilterAnime sees the choice with no extra copy; creating it with this as
                    // receiver makes this component re-render after each change.
                    list.AddAttribute(22, "ValueChanged", EventCallback.Factory.Create<bool?>(this, value => genre.BoxState = value));
                    list.AddAttribute(23, "ChildContent", (RenderFragment)(label => label.AddContent(24, genre.BoxValue)));
                    list.CloseComponent();
                }
            }));
            stack.CloseComponent();
        }));
        builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        // Init must run before the first render, because BuildRenderTree enumerates
        // GenreCheckboxList, which is null until Init assigns it.
        Init();
        await base.OnInitializedAsync();
    }

    private void Init()
    {
        // A new list replaces the old models, so any states the user set are discarded; each entry
        // gets null as its first argument and the genre name that FilterAnime matches against
        // ExplicitGenres.
        GenreCheckboxList = new()
        {
            new(null, "Ecchi"),
            new(null, "Erotica"),
            new(null, "Hentai")
        };
    }

    public void ResetComponent()
    {
        Init();
        // InvokeAsync runs StateHasChanged on the renderer's dispatcher, so ResetComponent can be
        // called from outside it; the returned task is discarded.
        _ = InvokeAsync(StateHasChanged);
    }

    public IEnumerable<DomainAnime> FilterAnime(IEnumerable<DomainAnime> anime)
    {
        // Conditions chain: with Ecchi true and Hentai false, the result keeps anime listing Ecchi
        // and lacking Hentai, while Erotica at null adds nothing.
        foreach (DomainCheckboxModel genre in GenreCheckboxList)
        {
            if (genre.BoxState == true)
                anime = IncludeGenre(anime, genre.BoxValue);
            if (genre.BoxState == false)
                anime = ExcludeGenre(anime, genre.BoxValue);
        }
        return anime;
    }

    public IEnumerable<DomainAnime> IncludeGenre(IEnumerable<DomainAnime> anime, string genre)
    {
        return anime.Where(a => a.ExplicitGenres.Any(g => g.Name == genre));
    }

    public IEnumerable<DomainAnime> ExcludeGenre(IEnumerable<DomainAnime> anime, string genre)
    {
        return anime.Where(a => !a.ExplicitGenres.Any(g => g.Name == genre));
    }
}
