/*
 * Data object holding a single string payload in data.
 */
namespace PrineRex.OM
{
    public class Data64
    {
        public string data;
    }
}
