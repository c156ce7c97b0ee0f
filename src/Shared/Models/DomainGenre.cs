/*
 * Wraps one genre, explicit genre, theme or demographic name.
 */
namespace AwcHelper.Shared.Models;

public class DomainGenre
{
    public string Name { get; set; } = "";
}
