/*
 * Plain data holder for one page: its id, its document's id, an optional position, an ocr string
 * and a GetFile reference.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ObdaLin.Connect.SDK.Client;

namespace PrivoMex
{
    [ComVisible(true)]
    [GuidAttribute("2D4148BC-FFED-4FA5-A562-3725F06E30B2")]
    public class GetPage : IGetPage
    {
        public int document_id { get; set; }
        public int id { get; set; }
        public int? position { get; set; }
        public string ocr { get; set; }
        public GetFile file { get; set; }
    }
}
