/*
 * Checks the anime data grid: title links, column headers, genre text, sorting and paging,
 * expandable rows with details and an AniDB tag tree, and the wording of episode durations. Each
 * test renders AnimeDataGrid with its Anime list and, where needed, the AniDB entries.
 */
using AwcHelper.BlazorShared.Components;
using AwcHelper.Shared.Models;
using Bunit;
using MudBlazor;

namespace AwcHelper.BlazorShared.Tests;

public class AnimeDataGridTests : ComponentTest
{
    /// <summary>
    /// Builds a fully filled anime so every detail line has text; duration defaults to 1440
    /// seconds, which is 24 minutes.
    /// </summary>
    private static DomainAnime Make(int id, string title, int? duration = 1440)
    {
        return new DomainAnime
        {
            Id = id, Title = title, Mean = 7.5, MediaType = "TV", NumEpisodes = 12, AverageEpisodeDuration = duration, Rating = "PG - Children",
            Status = "Finished Airing", Source = "Manga", Genres = Names("Comedy"), ExplicitGenres = Names("Ecchi"), Themes = Names("School"),
            Demographics = Names("Seinen"), StartDate = new() { Full = "2011-04-06" }, EndDate = new() { Full = "2011" },
            StartSeason = new() { Season = "Spring", Year = 2011 }, Broadcast = new() { DayOfTheWeek = "Monday", StartTime = "23:30" },
            Statistics = new() { Watching = 1, Completed = 2, OnHold = 3, Dropped = 4, PlanToWatch = 5, Total = 15 },
            Producers = { "Aniplex" }, Licensors = { "Funimation" }, Studios = { "Sunrise" }, Synopsis = "A story.",
        };
    }

    /// <summary>
    /// One entry for anime 1 whose tags, with fighting nested under action, carry weights 401, 400,
    /// 200 and 0 so each is expected to get its own icon.
    /// </summary>
    private static readonly DomainAniDbAnime[] AniDb =
    {
        new()
        {
            MalId = 1, LastUpdatedFromAniDb = DateTime.Today, Tags = new()
            {
                new() { Id = 1, Name = "action", Weight = 401 }, new() { Id = 2, Name = "fighting", ParentId = 1, Weight = 400 },
                new() { Id = 3, Name = "school", Weight = 200 }, new() { Id = 4, Name = "comedy", Weight = 0 },
            },
        },
    };

    [Fact]
    public void Grid_links_titles_shows_the_columns_and_sorts_and_pages_the_list()
    {
        // Id 1 gets title "Anime 25" and id 25 gets "Anime 01", so sorting by title reverses the
        // input order.
        var anime = Enumerable.Range(1, 25).Select(id => Make(id, $"Anime {26 - id:00}")).ToArray();
        var cut = Context.Render<AnimeDataGrid>(parameters => parameters.Add(p => p.Anime, anime));
        IEnumerable<string> Titles() => cut.FindAll("td[data-label=Title] a").Select(a => a.TextContent.Trim());

        // The first header is expected to be empty; only each header's first child node is read.
        Assert.Equal(new[] { "", "Title", "Score", "Genres", "Type", "Episodes", "Episode duration", "Rating" }, cut.FindAll("th .column-header").Select(header => header.FirstChild!.TextContent.Trim()));
        // Of 25 rows, 20 show on the first page.
        Assert.Equal(20, Titles().Count());
        Assert.Equal("https://myanimelist.net/anime/1", cut.Find("td[data-label=Title] a").GetAttribute("href"));
        // The Genres cell joins all four name lists.
        Assert.Equal("Comedy, Ecchi, School, Seinen", cut.Find("td[data-label=Genres]").TextContent.Trim());

        // Clicking the Title header sorts ascending, putting "Anime 01" first; the pagination
        // button at index 2 is then expected to show the last five titles.
        cut.FindAll(".sortable-column-header").First(e => e.TextContent == "Title").Click();
        Assert.Equal("Anime 01", Titles().First());
        cut.FindAll(".mud-table-pagination-actions button")[2].Click();
        Assert.Equal(new[] { "Anime 21", "Anime 22", "Anime 23", "Anime 24", "Anime 25" }, Titles());
    }

    [Fact]
    public void Expanded_row_shows_the_details_and_the_anidb_tag_tree_with_weight_icons()
    {
        var anime = new[] { Make(1, "Tagged"), Make(2, "Untagged") };
        // Clearing the second anime's statistics leaves anime 1 as the only source of "Members:
        // 15".
        anime[1].Statistics = new();
        var cut = Context.Render<AnimeDataGrid>(parameters => parameters.Add(p => p.Anime, anime).Add(p => p.AniDbAnimeList, AniDb));

        foreach (var button in cut.FindAll("tbody tr td:first-child button").ToList())
        {
            button.Click();
        }

        var details = cut.FindAll(".mud-paper").Select(paper => paper.TextContent).ToList();
        // Expected detail text: dates from DomainDate.Full, season and broadcast through their
        // ToString, genres without themes or demographics, and 1440 seconds shown as 24 min.
        Assert.Contains(details, text => text.Contains("Aired: 2011-04-06 to 2011") && text.Contains("Premiered: Spring 2011")
            && text.Contains("Broadcast: Monday 23:30") && text.Contains("Genres: Comedy, Ecchi") && text.Contains("24 min."));
        Assert.Contains(details, text => text.Contains("Members: 15"));
        // Anime 2 has no AniDB entry, so its panel shows the empty message.
        Assert.Contains(details, text => text.Contains("AniDb tags") && text.Contains("empty / not fetched"));

        // Maps each tag name to its icon's SVG markup; ToDictionary throws on a repeated name, and
        // the key order shows the child right after its parent.
        var icons = cut.FindAll(".mud-treeview-item-content").ToDictionary(item => item.QuerySelector("p")!.TextContent, item => item.QuerySelector("svg.mud-info-text")!.InnerHtml);
        Assert.Equal(new[] { "action", "fighting", "school", "comedy" }, icons.Keys);
        // Each of the four weights is expected to render a different icon, told apart by a
        // fragment of its path data.
        Assert.Contains("M12 17.27 18.18 21", icons["action"]);
        Assert.Contains("M12,15.4V6.1", icons["fighting"]);
        Assert.Contains("M12 15.4l-3.76", icons["school"]);
        Assert.Contains("M18 13H6", icons["comedy"]);

        // Re-rendering with only the untagged anime removes the tree and keeps the empty message.
        cut.Render(parameters => parameters.Add(p => p.Anime, new[] { anime[1] }));
        Assert.Empty(cut.FindAll(".mud-treeview-item-content"));
        Assert.Contains("empty / not fetched", cut.Markup);
    }

    [Fact]
    public void Episode_duration_reads_as_hours_minutes_or_seconds()
    {
        var anime = new[] { Make(1, "a", 5400), Make(2, "b", 3600), Make(3, "c", 90), Make(4, "d", 45), Make(5, "e", null) };
        var cut = Context.Render<AnimeDataGrid>(parameters => parameters.Add(p => p.Anime, anime));

        // 5400 seconds reads as 1 hr. 30 min., 3600 drops the zero minutes, 90 shows only 1 min.
        // with no seconds, 45 shows seconds, and null leaves the cell empty.
        Assert.Equal(new[] { "1 hr. 30 min.", "1 hr.", "1 min.", "45 sec.", "" }, cut.FindAll("td[data-label='Episode duration']").Select(td => td.TextContent.Trim()));
    }
}
