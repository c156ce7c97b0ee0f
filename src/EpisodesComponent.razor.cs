/*
 * Filters anime by an episode count and an average episode duration, each an optional threshold
 * paired with a direction taken from Options. Init clears both thresholds, which turns the filters
 * off, and sets both directions to "or more". ResetComponent restores those defaults and
 * re-renders.
 */
using AwcHelper.BlazorShared.IComponents;
using AwcHelper.Shared.Models;
using Microsoft.AspNetCore.Components;
using System;

namespace AwcHelper.BlazorShared.Components
{
    public partial class EpisodesComponent : ComponentBase, IAnimeFilterComponent
    {
        public int? EpisodeCount { get; private set; }
        public string EpisodeCountCompare { get; private set; }
        public int? EpisodeDuration { get; private set; }
        public string EpisodeDurationCompare { get; private set; }

        /// <summary>
        /// Index 0 means at least the threshold; any other value is treated as at most.
        /// </summary>
        string[] Options = new[] { "or more", "or less" };

        protected override async Task OnInitializedAsync()
        {
            Init();
            await base.OnInitializedAsync();
        }

        void Init()
        {
            EpisodeCount = null;
            EpisodeCountCompare = Options[0];
            EpisodeDuration = null;
            EpisodeDurationCompare = Options[0];
        }

        public void ResetComponent()
        {
            Init();
            InvokeAsync(StateHasChanged);
        }

        public IEnumerable<DomainAnime> FilterAnime(IEnumerable<DomainAnime> anime)
        {
            if (EpisodeCount is not null)
            {
                // Both directions include the threshold itself, so a count of 12 "or more" keeps a
                // 12-episode entry.
                if (EpisodeCountCompare == Options[0])
                {
                    anime = anime.Where(a => a.NumEpisodes >= EpisodeCount);
                }
                else
                {
                    anime = anime.Where(a => a.NumEpisodes <= EpisodeCount);
                }
            }
            if (EpisodeDuration is not null)
            {
                if (EpisodeDurationCompare == Options[0])
                {
                    // The threshold is multiplied by 60 before comparing, so 24 becomes 1440.
                    // Unlike the count filter, this result is turned into a list right away.
                    anime = anime.Where(a => a.AverageEpisodeDuration >= (EpisodeDuration * 60)).ToList();
                }
                else
                {
                    anime = anime.Where(a => a.AverageEpisodeDuration <= (EpisodeDuration * 60)).ToList();
                }
            }
            return anime;
        }
    }
}
