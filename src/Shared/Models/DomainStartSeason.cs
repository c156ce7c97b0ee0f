namespace AwcHelper.Shared.Models;

public class DomainStartSeason
{
    /// <summary>A front-end value of SeasonEnum.</summary>
    public string Season { get; set; } = "";
    public int? Year { get; set; }

    public override string ToString() => $"{Season} {Year}";
}
