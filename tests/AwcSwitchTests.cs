/*
 * Checks the switch panel that BooleanComponent renders: each of its 13 switches, turned on alone,
 * should keep exactly the listed ids out of seven anime built to sit on either side of each rule,
 * and a reset should bring all seven back.
 */
using AwcHelper.BlazorShared.Components;
using AwcHelper.Shared.Models;
using Bunit;

namespace AwcHelper.BlazorShared.Tests;

public class AwcSwitchTests : ComponentTest
{
    /// <summary>
    /// Builds an anime from positional values; opening and ending counts become lists of repeated
    /// placeholder entries, and explicit genres default to none.
    /// </summary>
    private static DomainAnime Make(int id, string title, string type, string status, int? episodes, int? duration, string[] genres,
        string[] producers, string[] licensors, string[] studios, int? rank, int? popularity, int planToWatch, int completed,
        string synopsis, int openings, int endings, string[]? explicitGenres = null)
    {
        return new DomainAnime
        {
            Id = id, Title = title, MediaType = type, Status = status, NumEpisodes = episodes, AverageEpisodeDuration = duration,
            Genres = Names(genres), ExplicitGenres = Names(explicitGenres ?? Array.Empty<string>()),
            Producers = producers.ToList(), Licensors = licensors.ToList(), Studios = studios.ToList(), Rank = rank, Popularity = popularity,
            Statistics = new() { PlanToWatch = planToWatch, Completed = completed }, Synopsis = synopsis,
            Theme = new() { Openings = Enumerable.Repeat("OP", openings).ToList(), Endings = Enumerable.Repeat("ED", endings).ToList() },
        };
    }

    private const string Finished = "Finished Airing";

    /// <summary>
    /// Boundary cases: anime 5 has rank and popularity exactly 1000 apart and 12 × 80 = 960
    /// seconds, which is 16 minutes, while anime 4 has 12 × 79 = 948 seconds, under 16; anime 5 and
    /// 6 have equal plan-to-watch and completed counts and are not kept by that rule.
    /// </summary>
    private static readonly DomainAnime[] Anime =
    {
        Make(1, "Hyouka", "TV", Finished, 22, 1440, new[] { "Mystery", "Slice of Life" }, new string[0], new string[0], new[] { "Kyoto Animation" },
            300, 1500, 500, 100, "A school club. [Written by MAL Rewrite]", 1, 1),
        Make(2, "Steins;Gate", "TV", Finished, 24, 1440, new[] { "Drama", "Sci-Fi", "Suspense" }, new[] { "Frontier Works" }, new[] { "Funimation" },
            new[] { "White Fox", "Nitroplus" }, 3, 13, 100, 2000, "Time travel.", 1, 2),
        Make(3, "Akira", "Movie", Finished, 1, 7440, new[] { "Action" }, new[] { "Kodansha" }, new string[0], new[] { "TMS" },
            null, 700, 50, 20, "Neo-Tokyo.", 0, 0),
        Make(4, "Short 2", "ONA", "Currently Airing", 12, 79, new[] { "Comedy" }, new[] { "Crunchyroll" }, new[] { "Sentai" }, new[] { "A", "B" },
            5000, 3000, 900, 10, "MAL Rewrite", 5, 0),
        Make(5, "Mini", "TV", Finished, 12, 80, new string[0], new string[0], new[] { "Aniplex" }, new[] { "X" },
            100, 1100, 5, 5, "Short.", 0, 0, new[] { "Ecchi" }),
        Make(6, "Gintama", "TV", Finished, 36, 1440, new[] { "Action", "Comedy" }, new string[0], new[] { "Crunchyroll SC Anime Fund" }, new[] { "Sunrise" },
            10, 200, 10, 10, "MAL Rewrite", 1, 6, new[] { "Ecchi" }),
        Make(7, "K", "TV", "Not yet aired", 10, null, new string[0], new string[0], new string[0], new string[0],
            null, 900, 10, 0, "", 0, 0),
    };

    /// <summary>
    /// Index is the switch's position in the panel. Anime 2's title has no space yet is not kept as
    /// one word, and anime 7's one-letter title is not kept either. For the multiple-of-13 rule, 22
    /// is 4 from 26 and 36 is 3 from 39, so both pass, 24 is only 2 from 26, and anime 7's 10
    /// episodes are 3 from 13.
    /// </summary>
    [Theory]
    [InlineData(0, new[] { 1, 3, 7 })]    // (15) no licensor
    [InlineData(1, new[] { 2, 4, 6 })]    // (16) a streaming service among licensors or producers
    [InlineData(2, new[] { 2, 4 })]       // (19) two or more studios
    [InlineData(3, new[] { 1, 4, 5 })]    // (43) rank and popularity 1,000 or more apart
    [InlineData(4, new[] { 3, 5 })]       // (97) 16+ minutes in all, genres and explicit genres 1 or less
    [InlineData(5, new[] { 2, 6 })]       // (98) 16+ minutes in all, genres and explicit genres 3 or more
    [InlineData(6, new[] { 1, 3 })]       // (100) finished, more plan-to-watch than completed
    [InlineData(7, new[] { 1, 3, 5, 6 })] // (101) one-word title
    [InlineData(8, new[] { 1, 6 })]       // (122) 11+ episodes, finished, MAL Rewrite synopsis
    [InlineData(9, new[] { 3, 5 })]       // (140) finished, no OP and no ED
    [InlineData(10, new[] { 1 })]         // (141) 20+ episodes, one OP and one ED
    [InlineData(11, new[] { 4, 6 })]      // (142) 5+ OPs or 5+ EDs
    [InlineData(12, new[] { 1, 6, 7 })]   // (146) TV, episodes at least 3 from a multiple of 13
    public async Task Each_awc_switch_keeps_the_anime_its_item_asks_for(int index, int[] expected)
    {
        var cut = Context.Render<BooleanComponent>();
        var switches = cut.FindAll("input[type=checkbox]");
        // Fails if the panel offers a different number of switches, which would shift every index.
        Assert.Equal(13, switches.Count);

        // The click sends the flipped checked state, turning this one switch on.
        Click(switches[index]);

        AssertKeeps(cut.Instance, Anime, expected);
        await AssertResetKeepsAll(cut, Anime);
    }
}
