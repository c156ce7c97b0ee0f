/*
 * Holds one anime's catalogue data as the filter panels and data grid read it: text fields for
 * type, status, source and rating, nullable numbers left null when unknown, start and end dates,
 * season, broadcast slot, genre-like name lists, company names, user statistics and theme songs.
 */
namespace AwcHelper.Shared.Models;

public class DomainAnime
{
    public int Id { get; set; }
    public string Title { get; set; } = "";
    public string Picture { get; set; } = "";
    public string MediaType { get; set; } = "";
    public string Status { get; set; } = "";
    public string Source { get; set; } = "";
    public string Rating { get; set; } = "";
    public string Synopsis { get; set; } = "";
    public double? Mean { get; set; }
    public int? Rank { get; set; }
    public int? Popularity { get; set; }
    public int? Favorites { get; set; }
    public int? NumEpisodes { get; set; }
    /// <summary>In seconds.</summary>
    public int? AverageEpisodeDuration { get; set; }
    /// <summary>
    /// Dates, statistics and theme start as empty objects so readers need no null check, unlike
    /// StartSeason and Broadcast, which may be null.
    /// </summary>
    public DomainDate StartDate { get; set; } = new();
    public DomainDate EndDate { get; set; } = new();
    public DomainStartSeason? StartSeason { get; set; }
    public DomainBroadcast? Broadcast { get; set; }
    public DateTime? LastUpdated { get; set; }
    public List<DomainGenre> Genres { get; set; } = new();
    public List<DomainGenre> ExplicitGenres { get; set; } = new();
    public List<DomainGenre> Themes { get; set; } = new();
    public List<DomainGenre> Demographics { get; set; } = new();
    public List<string> Producers { get; set; } = new();
    public List<string> Licensors { get; set; } = new();
    public List<string> Studios { get; set; } = new();
    public DomainStatistics Statistics { get; set; } = new();
    public DomainTheme Theme { get; set; } = new();

    /// <summary>
    /// Joins the names of genres, explicit genres, themes and demographics in that order with ", ",
    /// giving for example "Comedy, Ecchi, School, Seinen"; empty lists give an empty string.
    /// </summary>
    public string AllGenresThemesDemographicsToString()
    {
        return string.Join(", ", Genres.Concat(ExplicitGenres).Concat(Themes).Concat(Demographics).Select(g => g.Name));
    }

    /// <summary>
    /// Same join limited to genres and explicit genres.
    /// </summary>
    public string GenresAndExplicitGenresToString()
    {
        return string.Join(", ", Genres.Concat(ExplicitGenres).Select(g => g.Name));
    }
}
