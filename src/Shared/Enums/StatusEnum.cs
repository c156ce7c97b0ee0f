/*
 * Lists the three airing states a user can choose, in display order.
 */
namespace AwcHelper.Shared.Enums;

public class StatusEnum : FrontEndEnum
{
    public StatusEnum() : base("Finished Airing", "Currently Airing", "Not yet aired")
    {
    }
}
