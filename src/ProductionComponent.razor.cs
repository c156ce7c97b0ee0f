/*
 * Offers producer, licensor and studio pickers built from the AnimeList parameter and filters
 * anime by whichever values are chosen. The option lists are computed at initialisation as
 * distinct, alphabetically ordered names. The three search methods return either a whole list or
 * its case-insensitive substring matches. A null selection means no filter for that field, and
 * non-null selections combine, so an anime must match all of them.
 */
using AwcHelper.BlazorShared.IComponents;
using AwcHelper.BlazorShared.Services;
using AwcHelper.Shared;
using AwcHelper.Shared.Models;
using Microsoft.AspNetCore.Components;

namespace AwcHelper.BlazorShared.Components;

public partial class ProductionComponent : ComponentBase, IAnimeFilterComponent
{
    [Inject] private DateValuesService dateValues { get; set; }
    [Parameter] public IEnumerable<DomainAnime> AnimeList { get; set; }
    public string Producer { get; private set; }
    public string Licensor { get; private set; }
    public string Studio { get; private set; }
    private IEnumerable<string> Producers { get; set; }
    private IEnumerable<string> Licensors { get; set; }
    private IEnumerable<string> Studios { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // Needs AnimeList set before initialisation. These are deferred queries, so each
        // enumeration re-runs the distinct and sort.
        Producers = AnimeList.SelectMany(a => a.Producers).Distinct().OrderBy(p => p);
        Licensors = AnimeList.SelectMany(a => a.Licensors).Distinct().OrderBy(l => l);
        Studios = AnimeList.SelectMany(a => a.Studios).Distinct().OrderBy(s => s);

        Init();

        await base.OnInitializedAsync();
    }

    private void Init()
    {
        Producer = null;
        Licensor = null;
        Studio = null;
    }

    private async Task<IEnumerable<string>> SearchProducers(string value, CancellationToken token)
    {
        // Null or empty search text returns every option, so the full list shows before anything
        // is typed; the token is not consulted.
        if (string.IsNullOrEmpty(value)) return Producers;
        return Producers.Where(x => x.Contains(value, StringComparison.InvariantCultureIgnoreCase));
    }

    private async Task<IEnumerable<string>> SearchLicensors(string value, CancellationToken token)
    {
        if (string.IsNullOrEmpty(value)) return Licensors;
        return Licensors.Where(x => x.Contains(value, StringComparison.InvariantCultureIgnoreCase));
    }

    private async Task<IEnumerable<string>> SearchStudios(string value, CancellationToken token)
    {
        if (string.IsNullOrEmpty(value)) return Studios;
        return Studios.Where(x => x.Contains(value, StringComparison.InvariantCultureIgnoreCase));
    }

    public void ResetComponent()
    {
        Init();
        InvokeAsync(StateHasChanged);
    }

    public IEnumerable<DomainAnime> FilterAnime(IEnumerable<DomainAnime> anime)
    {
        // Contains here tests exact membership, unlike the substring search, so only a value equal
        // to one of the listed names matches.
        if (Producer != null) anime = anime.Where(a => a.Producers.Contains(Producer));
        if (Licensor != null) anime = anime.Where(a => a.Licensors.Contains(Licensor));
        if (Studio != null) anime = anime.Where(a => a.Studios.Contains(Studio));
        return anime;
    }
}
