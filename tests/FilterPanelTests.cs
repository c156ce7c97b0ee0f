/*
 * Checks each filter panel on its own: it renders the panel, drives its inputs as a user would,
 * through typing, box clicks, select picks or raised value callbacks, then compares the ids
 * FilterAnime keeps and confirms ResetComponent brings the panel back to keeping everything. Small
 * hand-built anime lists sit just inside and just outside each rule, so boundaries and null values
 * show up in the expected ids.
 */
using AwcHelper.BlazorShared.Components;
using AwcHelper.Shared.Models;
using Bunit;
using MudBlazor;

namespace AwcHelper.BlazorShared.Tests;

public class FilterPanelTests : ComponentTest
{
    [Fact]
    public async Task Text_keeps_titles_that_start_with_and_contain_the_typed_text_in_any_case()
    {
        DomainAnime[] anime = { new() { Id = 1, Title = "Kimi no Na wa" }, new() { Id = 2, Title = "Naruto" }, new() { Id = 3, Title = "Kaguya" } };
        var cut = Context.Render<TextComponent>();

        // The first box needs a title starting with the text and the second a title containing it,
        // both ignoring case: anime 3 starts with k but lacks "na", and anime 2 contains it but
        // does not start with k.
        cut.FindAll("input")[0].Input("k");
        cut.FindAll("input")[1].Input("NA");

        AssertKeeps(cut.Instance, anime, 1);
        await AssertResetKeepsAll(cut, anime);
    }

    /// <summary>
    /// Each row gives a panel, one name to require, one to exclude, and a setter for the list that
    /// panel reads.
    /// </summary>
    public static TheoryData<Type, string, string, Action<DomainAnime, List<DomainGenre>>> TriStatePanels => new()
    {
        { typeof(GenresComponent), "Action", "Comedy", (a, names) => a.Genres = names },
        { typeof(ExplicitGenresComponent), "Ecchi", "Hentai", (a, names) => a.ExplicitGenres = names },
        { typeof(ThemesComponent), "Workplace", "Adult Cast", (a, names) => a.Themes = names },
        { typeof(DemographicsComponent), "Seinen", "Shounen", (a, names) => a.Demographics = names },
    };

    [Theory]
    [MemberData(nameof(TriStatePanels))]
    public async Task Tri_state_boxes_require_a_ticked_name_and_remove_a_crossed_one(Type panelType, string ticked, string crossed, Action<DomainAnime, List<DomainGenre>> setNames)
    {
        // Anime 1 has only the required name, 2 has both, 3 only the excluded one, 4 neither.
        var anime = new[] { Names(ticked), Names(ticked, crossed), Names(crossed), Names() }
            .Select((names, i) => { var a = new DomainAnime { Id = i + 1 }; setNames(a, names); return a; }).ToArray();
        var (cut, panel) = RenderPanel(panelType);

        // Two clicks take a box from null through true to false, which excludes the name and drops
        // anime 2 and 3; one click on the other box requires it, dropping anime 4 as well.
        Tick(cut, crossed, times: 2);
        AssertKeeps(panel, anime, 1, 4);
        Tick(cut, ticked);
        AssertKeeps(panel, anime, 1);

        await cut.InvokeAsync(panel.ResetComponent);
        AssertKeeps(panel, anime, 1, 2, 3, 4);
        // After reset every three-state box is back to null.
        Assert.All(cut.FindComponents<MudCheckBox<bool?>>(), box => Assert.Null(box.Instance.Value));
    }

    [Fact]
    public void Themes_shows_all_fifty_themes_in_three_columns()
    {
        var cut = Context.Render<ThemesComponent>();

        var columns = cut.FindComponents<MudList<string>>().Select(list => list.FindAll("label.mud-checkbox").Select(e => e.TextContent.Trim()).ToList()).ToList();

        // Fifty themes are split 17, 17 and 16, filled column by column in GenreCheckboxList
        // order, with no name repeated.
        Assert.Equal(new[] { 17, 17, 16 }, columns.Select(column => column.Count));
        Assert.Equal(cut.Instance.GenreCheckboxList.Select(box => box.BoxValue), columns.SelectMany(column => column));
        Assert.Equal(50, columns.SelectMany(column => column).Distinct().Count());
    }

    [Fact]
    public async Task Details_start_on_finished_airing_and_narrow_by_type_status_source_and_rating()
    {
        DomainAnime[] anime =
        {
            new() { Id = 1, MediaType = "TV", Status = "Finished Airing", Source = "Manga", Rating = "PG - Children" },
            new() { Id = 2, MediaType = "Movie", Status = "Finished Airing", Source = "Original", Rating = "PG - Children" },
            new() { Id = 3, MediaType = "Movie", Status = "Currently Airing", Source = "Manga", Rating = "PG - Children" },
            new() { Id = 4, MediaType = "Movie", Status = "Currently Airing", Source = "Manga", Rating = "G - All Ages" },
        };
        var cut = Context.Render<EnumFieldsComponent>();
        // The status select starts on the finished value, so the currently airing anime 3 and 4
        // are left out before any pick.
        AssertKeeps(cut.Instance, anime, 1, 2);

        // Selects at indexes 0 to 3 are type, status, source and rating; only anime 3 matches all
        // four picks, since anime 4 differs in rating.
        await Pick<string>(cut, 1, "Currently Airing");
        await Pick<string>(cut, 0, "Movie");
        await Pick<string>(cut, 2, "Manga");
        await Pick<string>(cut, 3, "PG - Children");
        AssertKeeps(cut.Instance, anime, 3);

        await cut.InvokeAsync(cut.Instance.ResetComponent);
        AssertKeeps(cut.Instance, anime, 1, 2);
        // Reset puts status back to its finished default rather than to no choice.
        Assert.Equal("Finished Airing", cut.FindComponents<MudSelect<string>>()[1].Instance.Value);
    }

    [Fact]
    public async Task Episodes_compare_count_and_duration_in_minutes_against_seconds()
    {
        DomainAnime[] anime =
        {
            new() { Id = 1, NumEpisodes = 12, AverageEpisodeDuration = 1440 },
            new() { Id = 2, NumEpisodes = 24, AverageEpisodeDuration = 1439 },
            new() { Id = 3, NumEpisodes = 10, AverageEpisodeDuration = 1500 },
        };
        var cut = Context.Render<EpisodesComponent>();

        // The first field is the episode count, matched as that many or more by default: 12 keeps
        // anime 1 with 12 and anime 2 with 24 but not anime 3 with 10.
        await Change<MudNumericField<int?>, int?>(cut, 0, 12);
        AssertKeeps(cut.Instance, anime, 1, 2);
        // The second field is in minutes; 24 minutes is compared as 1440 seconds, so anime 2 at
        // 1439 fails and anime 1 at exactly 1440 stays.
        await Change<MudNumericField<int?>, int?>(cut, 1, 24);
        AssertKeeps(cut.Instance, anime, 1);
        // With both selects on "or less", 12 episodes and 24 minutes still keep anime 1 at both
        // limits, while anime 2 has too many episodes and anime 3 runs 1500 seconds.
        await Pick<string>(cut, 0, "or less");
        await Pick<string>(cut, 1, "or less");
        AssertKeeps(cut.Instance, anime, 1);

        await AssertResetKeepsAll(cut, anime);
    }

    /// <summary>
    /// Shared by the score, rank, popularity and favorites checks; a smaller rank or popularity
    /// number counts as better.
    /// </summary>
    private static readonly DomainAnime[] Ranked =
    {
        new() { Id = 1, Mean = 8.5, Rank = 50, Popularity = 800, Favorites = 1000 },
        new() { Id = 2, Mean = 7.0, Rank = 150, Popularity = 600, Favorites = 100 },
        new() { Id = 3, Mean = 9.0, Rank = 100, Popularity = 700, Favorites = 50 },
    };

    [Fact]
    public async Task ScoreRankPop_keeps_a_better_rank_and_popularity_by_the_smaller_number()
    {
        var cut = Context.Render<ScoreRankPopComponent>();

        // Score 8 in the default direction keeps means 8.5 and 9.0.
        await Change<MudNumericField<double?>, double?>(cut, 0, 8);
        AssertKeeps(cut.Instance, Ranked, 1, 3);
        // The int fields are rank, popularity and favorites in that order; by default rank 100
        // keeps 50 and 100, and popularity 800 keeps 800 and 700, so anime 1 and 3 remain.
        await Change<MudNumericField<int?>, int?>(cut, 0, 100);
        await Change<MudNumericField<int?>, int?>(cut, 1, 800);
        AssertKeeps(cut.Instance, Ranked, 1, 3);
        // Favorites default to at least the value, so 100 keeps 1000 and drops 50.
        await Change<MudNumericField<int?>, int?>(cut, 2, 100);
        AssertKeeps(cut.Instance, Ranked, 1);

        await AssertResetKeepsAll(cut, Ranked);
    }

    [Fact]
    public async Task ScoreRankPop_other_directions_keep_a_lower_score_a_worse_rank_and_popularity_and_fewer_favorites()
    {
        var cut = Context.Render<ScoreRankPopComponent>();

        // Each step sets one direction and value, checks it, then clears the value to null so the
        // next criterion is checked alone.
        await Pick<string>(cut, 0, "or below");
        await Change<MudNumericField<double?>, double?>(cut, 0, 8.5);
        // Score 8.5 or below keeps 8.5 and 7.0, the bound itself included.
        AssertKeeps(cut.Instance, Ranked, 1, 2);
        await Change<MudNumericField<double?>, double?>(cut, 0, null);
        await Pick<string>(cut, 1, "or lower");
        await Change<MudNumericField<int?>, int?>(cut, 0, 100);
        // A lower rank means a larger number, so 150 and 100 pass for 100.
        AssertKeeps(cut.Instance, Ranked, 2, 3);
        await Change<MudNumericField<int?>, int?>(cut, 0, null);
        await Pick<string>(cut, 2, "or lower");
        await Change<MudNumericField<int?>, int?>(cut, 1, 700);
        // Popularity "or lower" with 700 keeps 800 and 700.
        AssertKeeps(cut.Instance, Ranked, 1, 3);
        await Change<MudNumericField<int?>, int?>(cut, 1, null);
        await Pick<string>(cut, 3, "or less");
        await Change<MudNumericField<int?>, int?>(cut, 2, 100);
        // Favorites "or less" with 100 keeps 100 and 50.
        AssertKeeps(cut.Instance, Ranked, 2, 3);
    }

    [Fact]
    public async Task ScoreRankPop_hint_opens_with_the_rank_and_popularity_selects_until_closed_with_its_icon()
    {
        var cut = Context.Render<ScoreRankPopComponent>();
        // Opens a select's menu and waits until its list is open and the hint alert is shown or
        // absent as expected.
        async Task Open(int select, bool hint)
        {
            await cut.InvokeAsync(() => cut.FindComponents<MudSelect<string>>()[select].Instance.OpenMenu());
            Popovers.WaitForAssertion(() => Assert.Single(Popovers.FindAll(".mud-popover-open .mud-list")));
            Popovers.WaitForAssertion(() => Assert.Equal(hint, Popovers.FindAll(".mud-popover-open .mud-alert").Count == 1));
        }
        // ToggleMenu on an open select closes it; the wait holds until no popover is open.
        async Task Close(int select)
        {
            await cut.InvokeAsync(() => cut.FindComponents<MudSelect<string>>()[select].Instance.ToggleMenu());
            Popovers.WaitForAssertion(() => Assert.Empty(Popovers.FindAll(".mud-popover-open")));
        }

        // The score select shows no hint, while the rank and popularity selects do.
        await Open(0, hint: false);
        await Close(0);
        await Open(1, hint: true);
        await Close(1);
        await Open(2, hint: true);

        // Closing the alert hides it, and reopening the rank select shows no hint, so one
        // dismissal covers both selects.
        Popovers.Find(".mud-alert .mud-alert-close button").Click();
        Popovers.WaitForAssertion(() => Assert.Empty(Popovers.FindAll(".mud-popover-open .mud-alert")));
        await Close(2);
        await Open(1, hint: false);
    }

    [Fact]
    public async Task Broadcast_keeps_the_weekday_and_a_time_window_that_may_cross_midnight()
    {
        // Anime 5 has no broadcast and is never kept once a day is picked.
        DomainAnime[] anime =
        {
            new() { Id = 1, Broadcast = new() { DayOfTheWeek = "Monday", StartTime = "23:30" } },
            new() { Id = 2, Broadcast = new() { DayOfTheWeek = "Monday", StartTime = "01:00" } },
            new() { Id = 3, Broadcast = new() { DayOfTheWeek = "Monday", StartTime = "12:00" } },
            new() { Id = 4, Broadcast = new() { DayOfTheWeek = "Tuesday", StartTime = "23:30" } },
            new() { Id = 5 },
        };
        var cut = Context.Render<BroadcastComponent>();

        await Pick<string>(cut, 0, "Monday");
        AssertKeeps(cut.Instance, anime, 1, 2, 3);
        // MudTimePicker raises TimeChanged rather than ValueChanged, so the callback name is
        // passed; with only one end of the window set, time does not narrow the list.
        await Change<MudTimePicker, TimeSpan?>(cut, 0, new TimeSpan(22, 0, 0), "TimeChanged");
        AssertKeeps(cut.Instance, anime, 1, 2, 3);
        // From 22:00 to 02:00 crosses midnight: 23:30 and 01:00 fall inside, 12:00 does not.
        await Change<MudTimePicker, TimeSpan?>(cut, 1, new TimeSpan(2, 0, 0), "TimeChanged");
        AssertKeeps(cut.Instance, anime, 1, 2);
        await Change<MudTimePicker, TimeSpan?>(cut, 0, new TimeSpan(1, 0, 0), "TimeChanged");
        // From 01:00 to 12:00 keeps both edge times, so both ends count as inside.
        await Change<MudTimePicker, TimeSpan?>(cut, 1, new TimeSpan(12, 0, 0), "TimeChanged");
        AssertKeeps(cut.Instance, anime, 2, 3);

        await AssertResetKeepsAll(cut, anime);
        // Reset also empties both time pickers.
        Assert.All(cut.FindComponents<MudTimePicker>(), picker => Assert.Null(picker.Instance.Time));
    }

    [Fact]
    public async Task AiredSeason_keeps_the_season_and_year_premiered()
    {
        DomainAnime[] anime =
        {
            new() { Id = 1, StartSeason = new() { Season = "Spring", Year = 2011 } },
            new() { Id = 2, StartSeason = new() { Season = "Spring", Year = 2012 } },
            new() { Id = 3, StartSeason = new() { Season = "Fall", Year = 2011 } },
            new() { Id = 4 },
        };
        var cut = Context.Render<AiredSeasonComponent>();

        // Spring keeps anime 1 and 2; anime 4, with no start season, drops as soon as a season is
        // chosen.
        await Pick<string>(cut, 0, "Spring");
        AssertKeeps(cut.Instance, anime, 1, 2);
        // The year list is the only int? select here, so it is index 0; 2011 leaves only anime 1.
        await Pick<int?>(cut, 0, "2011");
        AssertKeeps(cut.Instance, anime, 1);

        await AssertResetKeepsAll(cut, anime);
    }

    /// <summary>
    /// Each row pairs a date panel with a setter for the date it reads, start or end.
    /// </summary>
    public static TheoryData<Type, Action<DomainAnime, DomainDate>> DatePanels => new()
    {
        { typeof(BeganAiringComponent), (a, date) => a.StartDate = date },
        { typeof(FinishedAiringComponent), (a, date) => a.EndDate = date },
    };

    [Theory]
    [MemberData(nameof(DatePanels))]
    public async Task Date_panels_keep_each_chosen_day_month_and_year(Type panelType, Action<DomainAnime, DomainDate> setDate)
    {
        // Anime 2 differs from anime 1's 2011-04-06 only in day, 3 only in year, 4 only in month.
        var anime = new[] { (2011, 4, 6), (2011, 4, 7), (2012, 4, 6), (2011, 5, 6) }
            .Select((d, i) => { var a = new DomainAnime { Id = i + 1 }; setDate(a, new() { Year = d.Item1, Month = d.Item2, Day = d.Item3 }); return a; }).ToArray();
        var (cut, panel) = RenderPanel(panelType);

        // Day, month and year are int? selects 0, 1 and 2; each pick removes the one anime that
        // differs there.
        await Pick<int?>(cut, 0, "6");
        AssertKeeps(panel, anime, 1, 3, 4);
        await Pick<int?>(cut, 1, "4");
        AssertKeeps(panel, anime, 1, 3);
        await Pick<int?>(cut, 2, "2011");
        AssertKeeps(panel, anime, 1);

        await cut.InvokeAsync(panel.ResetComponent);
        AssertKeeps(panel, anime, 1, 2, 3, 4);
    }

    [Fact]
    public async Task BeganAiringBetween_keeps_both_years_and_flags_an_inverted_range()
    {
        DomainAnime[] anime = { new() { Id = 1, StartDate = new() { Year = 2009 } }, new() { Id = 2, StartDate = new() { Year = 2010 } },
            new() { Id = 3, StartDate = new() { Year = 2012 } }, new() { Id = 4, StartDate = new() { Year = 2013 } } };
        var cut = Context.Render<BeganAiringBetweenComponent>();

        // From 2010 to 2012 keeps both end years and drops 2009 and 2013.
        await Pick<int?>(cut, 0, "2010");
        await Pick<int?>(cut, 1, "2012");
        AssertKeeps(cut.Instance, anime, 2, 3);

        // A start year after the end year shows the invalid range message, which goes once the
        // range is valid again; WaitForAssertion lets the markup catch up after the pick.
        await Pick<int?>(cut, 0, "2015");
        cut.WaitForAssertion(() => Assert.Contains("invalid range", cut.Markup));
        await Pick<int?>(cut, 0, "2011");
        cut.WaitForAssertion(() => Assert.DoesNotContain("invalid range", cut.Markup));

        // An inverted range made from the end side shows the message too, and reset removes it
        // along with the filter.
        await Pick<int?>(cut, 1, "2009");
        cut.WaitForAssertion(() => Assert.Contains("invalid range", cut.Markup));
        await AssertResetKeepsAll(cut, anime);
        Assert.DoesNotContain("invalid range", cut.Markup);
    }

    [Fact]
    public async Task Production_searches_names_in_any_case_and_keeps_exact_producer_licensor_and_studio()
    {
        DomainAnime[] anime =
        {
            new() { Id = 1, Producers = { "Aniplex", "Dentsu" }, Licensors = { "Funimation" }, Studios = { "Sunrise" } },
            new() { Id = 2, Producers = { "Aniplex" }, Licensors = { "Funimation" }, Studios = { "Bones" } },
            new() { Id = 3, Producers = { "Sunrise Beyond" }, Licensors = { "Sentai" }, Studios = { "Sunrise" } },
        };
        // The panel builds its name suggestions from the anime list passed as a parameter.
        var cut = Context.Render<ProductionComponent>(parameters => parameters.Add(p => p.AnimeList, anime));
        var autocompletes = cut.FindComponents<MudAutocomplete<string>>();

        // SearchFunc is called directly: an empty query lists each distinct name once in
        // alphabetical order, as the studio list shows since its first-seen order differs, and a
        // query matches anywhere in a name, ignoring case.
        Assert.Equal(new[] { "Aniplex", "Dentsu", "Sunrise Beyond" }, await autocompletes[0].Instance.SearchFunc("", default));
        Assert.Equal(new[] { "Sunrise Beyond" }, await autocompletes[0].Instance.SearchFunc("sUN", default));
        Assert.Equal(new[] { "Funimation" }, await autocompletes[1].Instance.SearchFunc("MATION", default));
        Assert.Equal(new[] { "Bones", "Sunrise" }, await autocompletes[2].Instance.SearchFunc("", default));

        // Picking a producer keeps only anime that list it; adding licensor and studio then keeps
        // only anime 1, since anime 2's studio differs.
        await Change<MudAutocomplete<string>, string>(cut, 0, "Aniplex");
        AssertKeeps(cut.Instance, anime, 1, 2);
        await Change<MudAutocomplete<string>, string>(cut, 1, "Funimation");
        await Change<MudAutocomplete<string>, string>(cut, 2, "Sunrise");
        AssertKeeps(cut.Instance, anime, 1);

        await AssertResetKeepsAll(cut, anime);
    }
}
