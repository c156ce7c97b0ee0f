/*
 * Turns an anime's Id into its MyAnimeList page link and a duration given in seconds into readable
 * hours, minutes or seconds text.
 */
using System.Text;
using AwcHelper.Shared.Models;
using Microsoft.AspNetCore.Components;

namespace AwcHelper.BlazorShared.Components
{
    public partial class AnimeDataGrid : ComponentBase
    {
        [Parameter]
        public IEnumerable<DomainAnime> Anime { get; set; }

        [Parameter]
        public IEnumerable<DomainAniDbAnime>? AniDbAnimeList { get; set; }

        private string IdToLink(DomainAnime anime)
        {
            return $"https://myanimelist.net/anime/{anime.Id}";
        }

        private string? EpisodeDurationToString(int? episodeDuration)
        {
            if (episodeDuration is null)
            {
                return null;
            }
            else if (episodeDuration >= 3600)
            {
                var result = new StringBuilder($"{episodeDuration / 3600} hr.");
                // Example: 5400 gives "1 hr.", and 5400 % 3600 / 60 = 30 appends " 30 min."; 3600
                // stays "1 hr." and leftover seconds are dropped.
                if (episodeDuration % 3600 / 60 != 0)
                {
                    result.Append($" {episodeDuration % 3600 / 60} min.");
                }

                return result.ToString();
            }
            else if (episodeDuration >= 60)
            {
                // Integer division drops leftover seconds, so 90 gives "1 min.".
                return $"{episodeDuration / 60} min.";
            }
            else
            {
                return $"{episodeDuration} sec.";
            }
        }
    }
}
