/*
 * Customer extended with two extra GL code strings and no added behaviour.
 */
namespace Obdalin.CYTELIO.DAL
{
    using Obdalin.CYTELIO.OM;

    public class CopyCustomer : Customer
    {
        public string GLCode { get; set; }
        public string GLCode2 { get; set; }
    }
}
