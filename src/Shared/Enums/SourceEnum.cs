/*
 * Lists the seventeen source materials offered as choices; the order given here is the order users
 * see, with Other not last.
 */
namespace AwcHelper.Shared.Enums;

public class SourceEnum : FrontEndEnum
{
    public SourceEnum() : base("Original", "Manga", "4-koma manga", "Web manga", "Digital manga", "Novel", "Light novel", "Visual novel", "Game", "Card game", "Book", "Picture book", "Radio", "Music", "Other", "Web novel", "Mixed media")
    {
    }
}
