/*
 * Lists the four seasons in display order, starting with Winter.
 */
namespace AwcHelper.Shared.Enums;

public class SeasonEnum : FrontEndEnum
{
    public SeasonEnum() : base("Winter", "Spring", "Summer", "Fall")
    {
    }
}
