/*
 * Holds an anime's opening and ending songs, each list empty by default.
 */
namespace AwcHelper.Shared.Models;

public class DomainTheme
{
    public List<string> Openings { get; set; } = new();
    public List<string> Endings { get; set; } = new();
}
