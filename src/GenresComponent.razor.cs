/*
 * Keeps a fixed set of genre checkboxes and narrows an anime sequence with them. Each genre whose
 * box is true must be present, and each genre whose box is false must be absent; the conditions
 * are applied one after another, so they all combine.
 */
using AwcHelper.BlazorShared.IComponents;
using AwcHelper.BlazorShared.Services;
using AwcHelper.Shared.Models;
using Microsoft.AspNetCore.Components;

namespace AwcHelper.BlazorShared.Components;

public partial class GenresComponent : ComponentBase, IAnimeFilterComponent
{
    public List<DomainCheckboxModel> GenreCheckboxList { get; private set; }
    

    protected override async Task OnInitializedAsync()
    {
        Init();

        await base.OnInitializedAsync();
    }

    private void Init()
    {
        // Builds new checkbox objects on every call, so calling it again drops every earlier box
        // state. The first constructor argument is null for every genre.
        GenreCheckboxList = new List<DomainCheckboxModel>
        {
            new(null, "Action"),
            new(null, "Adventure"),
            new(null, "Avant Garde"),
            new(null, "Award Winning"),
            new(null, "Boys Love"),
            new(null, "Comedy"),
            new(null, "Drama"),
            new(null, "Fantasy"),
            new(null, "Girls Love"),
            new(null, "Gourmet"),
            new(null, "Horror"),
            new(null, "Mystery"),
            new(null, "Romance"),
            new(null, "Sci-Fi"),
            new(null, "Slice of Life"),
            new(null, "Sports"),
            new(null, "Supernatural"),
            new(null, "Suspense")
        };
    }

    public void ResetComponent()
    {
        Init();
        // Routes the re-render through the component's dispatcher; the returned task is not
        // awaited.
        InvokeAsync(StateHasChanged);
    }

    public IEnumerable<DomainAnime> FilterAnime(IEnumerable<DomainAnime> anime)
    {
        foreach (var genre in GenreCheckboxList)
        {
            // Each filter wraps the previous sequence, so checking Action and Comedy keeps only
            // anime that have both; nothing is enumerated until the caller reads the result.
            if (genre.BoxState == true) anime = IncludeGenre(anime, genre.BoxValue);
            if (genre.BoxState == false) anime = ExcludeGenre(anime, genre.BoxValue);
        }
        return anime;
    }

    public IEnumerable<DomainAnime> IncludeGenre(IEnumerable<DomainAnime> anime, string genre)
    {
        return anime.Where(a => a.Genres.Any(g => g.Name == genre));
    }

    public IEnumerable<DomainAnime> ExcludeGenre(IEnumerable<DomainAnime> anime, string genre)
    {
        return anime.Where(a => !a.Genres.Any(g => g.Name == genre));
    }
}
