/*
 * User counts per list status, each null when unknown; Total is shown as the member count.
 */
namespace AwcHelper.Shared.Models;

public class DomainStatistics
{
    public int? Watching { get; set; }
    public int? Completed { get; set; }
    public int? OnHold { get; set; }
    public int? Dropped { get; set; }
    public int? PlanToWatch { get; set; }
    public int? Total { get; set; }
}
