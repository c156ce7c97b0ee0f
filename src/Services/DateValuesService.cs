namespace AwcHelper.BlazorShared.Services;

/// <summary>
/// The values the date drop-downs offer; years run from the current one down to 1917.
/// </summary>
public class DateValuesService
{
    public IEnumerable<int> DayValues { get; } = Enumerable.Range(1, 31);

    public IEnumerable<int> MonthValues { get; } = Enumerable.Range(1, 12);

    public IEnumerable<int> YearValues { get; } = Enumerable.Range(1917, DateTime.Now.Year - 1916).Reverse();
}
