/*
 * Narrows a sequence of anime to those whose media type, airing status, source and rating equal
 * the chosen strings, skipping any criterion left null. The component starts with airing status
 * set to the first StatusEnum value and the other three empty, and ResetComponent restores that
 * state before asking for a re-render.
 */
using AwcHelper.BlazorShared.IComponents;
using AwcHelper.Shared.Enums;
using AwcHelper.Shared.Models;
using Microsoft.AspNetCore.Components;

namespace AwcHelper.BlazorShared.Components;

public partial class EnumFieldsComponent : ComponentBase, IAnimeFilterComponent
{
    public string MediaType { get; private set; }
    public string AiringStatus { get; private set; }
    public string Source { get; private set; }
    public string Rating { get; private set; }

    protected override async Task OnInitializedAsync()
    {
        Init();
        await base.OnInitializedAsync();
    }

    void Init()
    {
        MediaType = null;
        // Airing status is the only criterion with a default, so filtering by status stays on
        // unless it is set to null.
        AiringStatus = new StatusEnum().Values[0].FrontEndValue;
        Source = null;
        Rating = null;
    }

    public void ResetComponent()
    {
        Init();
        // InvokeAsync runs StateHasChanged on the component's renderer context, so the reset
        // values show on screen.
        InvokeAsync(StateHasChanged);
    }

    public IEnumerable<DomainAnime> FilterAnime(IEnumerable<DomainAnime> anime)
    {

        // Each set criterion adds one equality Where, so an anime must match all of them.
        if (MediaType is not null)
        {
            anime = anime.Where(a => a.MediaType == MediaType);
        }
        if (AiringStatus is not null)
        {
            anime = anime.Where(a => a.Status == AiringStatus);
        }
        if (Source is not null)
        {
            anime = anime.Where(a => a.Source == Source);
        }
        if (Rating is not null)
        {
            anime = anime.Where(a => a.Rating == Rating);
        }

        return anime;
    }

}
