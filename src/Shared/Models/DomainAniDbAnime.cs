namespace AwcHelper.Shared.Models;

public class DomainAniDbAnime
{
    /// <summary>The DomainAnime.Id this entry belongs to.</summary>
    public int MalId { get; set; }
    /// <summary>Null while the tags have not been fetched.</summary>
    public List<DomainAniDbTagSimple>? Tags { get; set; }
    public DateTime? LastUpdatedFromAniDb { get; set; }
}
