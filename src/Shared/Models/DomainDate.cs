namespace AwcHelper.Shared.Models;

public class DomainDate
{
    /// <summary>The date as shown, such as "2011-04-06", or "2011" when only the year is known.</summary>
    public string Full { get; set; } = "";
    public int? Year { get; set; }
    public int? Month { get; set; }
    public int? Day { get; set; }
}
