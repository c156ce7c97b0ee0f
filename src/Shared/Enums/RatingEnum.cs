/*
 * Lists the six age ratings, each with the label a user reads.
 */
namespace AwcHelper.Shared.Enums;

public class RatingEnum : FrontEndEnum
{
    public RatingEnum() : base("G - All Ages", "PG - Children", "PG-13 - Teens 13 or older", "R - 17+ (violence & profanity)", "R+ - Mild Nudity", "Rx - Hentai")
    {
    }
}
