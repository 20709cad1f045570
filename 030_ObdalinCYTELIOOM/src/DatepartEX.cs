/*
 * Date parts. Only Year is numbered, so each next member adds one, ending with Nanosecond at 11.
 */
namespace Obdalin.CYTELIO.OM
{
    public enum DatepartEx
    {
        Year = 0,

        Quarter,

        Month,

        DayOfYear,

        Day,

        Week,

        Hour,

        Minute,

        Second,

        Millisecond,

        Microsecond,

        Nanosecond
    }
}
