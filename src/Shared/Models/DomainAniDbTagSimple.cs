/*
 * One AniDB tag; ParentId, when set, points at another tag's Id.
 */
namespace AwcHelper.Shared.Models;

public class DomainAniDbTagSimple
{
    public int Id { get; set; }
    public int? ParentId { get; set; }
    public string Name { get; set; } = "";
    public int? Weight { get; set; }
}
