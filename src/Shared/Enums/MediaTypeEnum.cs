/*
 * Lists the six media types a user can pick, in display order.
 */
namespace AwcHelper.Shared.Enums;

public class MediaTypeEnum : FrontEndEnum
{
    public MediaTypeEnum() : base("TV", "OVA", "Movie", "Special", "ONA", "Music")
    {
    }
}
