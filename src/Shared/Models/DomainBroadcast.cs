/*
 * Weekly airing slot; ToString joins day and time with a space, such as Monday 23:30.
 */
namespace AwcHelper.Shared.Models;

public class DomainBroadcast
{
    /// <summary>A front-end value of DayOfWeekEnum.</summary>
    public string DayOfTheWeek { get; set; } = "";
    /// <summary>"HH:mm"</summary>
    public string? StartTime { get; set; }

    public override string ToString() => $"{DayOfTheWeek} {StartTime}";
}
