namespace CydaLin
{
    using System.Security.Cryptography;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Placeholder for writing a CydaLinOcr instance as JSON; the constructor keeps nothing from
    /// its argument.
    /// </summary>
    public class JsonLogOcr
    {
        public JsonLogOcr(CydaLinOcr logOcr)
        {
        }
    }
}
