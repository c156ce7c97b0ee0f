/*
 * Lists the seven weekday names, Monday first, as users read them.
 */
namespace AwcHelper.Shared.Enums;

public class DayOfWeekEnum : FrontEndEnum
{
    public DayOfWeekEnum() : base("Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday", "Sunday")
    {
    }
}
