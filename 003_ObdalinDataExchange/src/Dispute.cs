/*
 * A plain holder for an array of message strings, with no behavior.
 */
namespace Obdalin.DataExchange
{
    public class Dispute
    {
        public string[] messages;
    }
}
