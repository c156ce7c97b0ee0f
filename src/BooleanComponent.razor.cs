using AwcHelper.BlazorShared.IComponents;
using AwcHelper.Shared.Enums;
using AwcHelper.Shared.Models;
using System.Text.RegularExpressions;

namespace AwcHelper.BlazorShared.Components;

public partial class BooleanComponent : Microsoft.AspNetCore.Components.ComponentBase, IAnimeFilterComponent
{
    /// <summary>No Licensor</summary>
    public bool NoLicensors { get; private set; }
    /// <summary>Licensors -- Streaming Licensors</summary>
    public bool StreamingLicensors { get; private set; }
    /// <summary>More Than 1 Studio</summary>
    public bool TwoStudios { get; private set; }
    /// <summary>MORE PLAN-TO-WATCH THAN COMPLETED (Excludes currently airing)</summary>
    public bool MorePtwThanCompleted { get; private set; }
    /// <summary>Rank - Popularity at least 1000</summary>
    public bool RankPopDiff { get; private set; }
    /// <summary>Total Duration 16+ Minutes, 1 Genre or Less Including Explicit Genres</summary>
    public bool OneGenreOrLess { get; private set; }
    /// <summary>Total Duration 16+ Minutes, 3+ Genres Including Explicit Genres</summary>
    public bool ThreeGenresOrMore { get; private set; }
    /// <summary>11th Word – One-Word Title</summary>
    public bool OneWord { get; private set; }
    /// <summary>11th Word - Length 11+ Episodes, Completed, MAL Rewrite Synopsis</summary>
    public bool MalRewrite { get; private set; }
    /// <summary>11th Word - Completed, No OP and No ED</summary>
    public bool NoOpEd { get; private set; }
    /// <summary>11th Word - Length 20+ Episodes, Only OP, Only ED</summary>
    public bool TwentyEpsOnlyOneOpEd { get; private set; }
    /// <summary>11th Word - 5+ OP or 5+ ED</summary>
    public bool AtLeastFiveOpOrEd { get; private set; }
    /// <summary>TV Studio - Their Multiple of 13 Checker</summary>
    public bool MultipleThirteen { get; private set; }

    protected override async Task OnInitializedAsync()
    {
        Init();
        await base.OnInitializedAsync();
    }

    /// <summary>
    /// Initializes the component.
    /// </summary>
    private void Init()
    {
        NoLicensors = false;
        StreamingLicensors = false;
        TwoStudios = false;
        MorePtwThanCompleted = false;
        RankPopDiff = false;
        OneGenreOrLess = false;
        ThreeGenresOrMore = false;
        OneWord = false;
        MalRewrite = false;
        NoOpEd = false;
        TwentyEpsOnlyOneOpEd = false;
        AtLeastFiveOpOrEd = false;
        MultipleThirteen = false;
    }

    public void ResetComponent()
    {
        Init();
        // The call is not awaited, so the switches are already cleared when this returns, and the
        // redraw happens later.
        _ = InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Each switched-on item adds one more Where, so the filters combine with AND. When no switch
    /// is on, the input comes back unchanged. Filtering is lazy and runs when the result is
    /// enumerated.
    /// </summary>
    public IEnumerable<DomainAnime> FilterAnime(IEnumerable<DomainAnime> anime)
    {
        //No Licensor
        if (NoLicensors)
        {
            anime = anime.Where(a => !a.Licensors.Any());
        }

        //Licensors -- Streaming Licensors
        if (StreamingLicensors)
        {
            var streamingServices = new List<string> { "Funimation", "Crunchyroll", "Crunchyroll SC Anime Fund", "Netflix" };

            // Matches are exact, case-sensitive names taken from either producers or licensors.
            anime = anime.Where(a => a.Producers.Intersect(streamingServices).Any() || a.Licensors.Intersect(streamingServices).Any());
        }

        //More Than 1 Studio
        if (TwoStudios)
        {
            anime = anime.Where(a => a.Studios.Count() >= 2);
        }

        //MORE PLAN-TO-WATCH THAN COMPLETED (Excludes currently airing)
        if (MorePtwThanCompleted)
        {
            // Values[0] of StatusEnum is compared as the finished-airing status, which keeps
            // currently airing entries out of this filter, item 122 and item 140.
            anime = anime.Where(a => a.Status == new StatusEnum().Values[0].FrontEndValue && a.Statistics.PlanToWatch > a.Statistics.Completed);
        }

        //Rank - Popularity at least 1000
        if (RankPopDiff)
        {
            // Entries without a rank or popularity are dropped first, so the casts below never see
            // null. The difference is absolute, so either order of the two numbers counts.
            anime = anime.Where(a => a.Rank != null && a.Popularity != null)
                         .Where(a => Math.Abs((int)a.Rank! - (int)a.Popularity!) >= 1000);
        }

        //Total Duration 16+ Minutes, 1 Genre or Less Including Explicit Genres
        if (OneGenreOrLess)
        {
            // 960 seconds is 16 minutes, so the product is the total runtime in the same unit as
            // AverageEpisodeDuration. Example: 12 episodes at 80 each make 960 and pass. Genres
            // and explicit genres count together.
            anime = anime.Where(a => a.AverageEpisodeDuration * a.NumEpisodes >= 960 &&
                                (a.Genres.Count() + a.ExplicitGenres.Count()) <= 1);
        }

        //Total Duration 16+ Minutes, 3+ Genres Including Explicit Genres
        if (ThreeGenresOrMore)
        {
            anime = anime.Where(a => a.AverageEpisodeDuration * a.NumEpisodes >= 960 &&
                                (a.Genres.Count() + a.ExplicitGenres.Count()) >= 3);
        }

        //11th Word – One-Word Title
        if (OneWord)
        {
            // The whole title must be two or more ASCII letters, so titles with digits, spaces,
            // punctuation or accented letters are rejected.
            anime = anime.Where(a => Regex.Match(a.Title, @"^[a-zA-Z]{2,}$").Success);
        }

        //11th Word - Length 11+ Episodes, Completed, MAL Rewrite Synopsis
        if (MalRewrite)
        {
            anime = anime.Where(a => a.NumEpisodes >= 11 && a.Status == new StatusEnum().Values[0].FrontEndValue && a.Synopsis.Contains("MAL Rewrite"));
        }

        //11th Word - Completed, No OP and No ED
        if (NoOpEd)
        {
            anime = anime.Where(a => a.Status == new StatusEnum().Values[0].FrontEndValue && !a.Theme.Openings.Any() && !a.Theme.Endings.Any());
        }

        //11th Word - Length 20+ Episodes, Only OP, Only ED
        if (TwentyEpsOnlyOneOpEd)
        {
            anime = anime.Where(a => a.NumEpisodes >= 20 && a.Theme.Openings.Count() == 1 && a.Theme.Endings.Count() == 1);
        }

        //11th Word - 5+ OP or 5+ ED
        if (AtLeastFiveOpOrEd)
        {
            anime = anime.Where(a => a.Theme.Openings.Count() >= 5 || a.Theme.Endings.Count() >= 5);
        }

        //TV Studio - Their Multiple of 13 Checker
        if (MultipleThirteen)
        {
            // Only TV entries pass. An episode count passes when it is at least 3 from the nearest
            // multiple of 13: counts up to 10 are at least 3 from 13, and above that the remainder
            // mod 13 must lie in 3..10. Example: 36 % 13 = 10 passes (3 from 39), 37 % 13 = 11
            // fails (2 from 39).
            anime = anime.Where(a => a.MediaType == "TV" && (a.NumEpisodes <= 10 || (a.NumEpisodes % 13 >= 3 && a.NumEpisodes % 13 <= 10)));
        }

        return anime;
    }
}
