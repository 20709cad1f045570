/*
 * Data object wrapping one integer field, count.
 */
namespace PrineRex.OM
{
    public class Count
    {
        public int count;
    }
}
