using AwcHelper.Shared.Models;

namespace AwcHelper.BlazorShared.IComponents;

/// <summary>
/// A filter panel: it narrows the anime list by its current choices and can be put back to its
/// start state.
/// </summary>
public interface IAnimeFilterComponent
{
    IEnumerable<DomainAnime> FilterAnime(IEnumerable<DomainAnime> anime);

    void ResetComponent();
}
