namespace Obdalin.Apis.Services.ServicesModel
{
    /// <summary>
    /// One answer of the entity API: its JSON text, and the path the server gives when the data
    /// goes on in a next chunk (empty when this chunk is the last).
    /// </summary>
    public class ResponseChunk
    {
        public const string PATH_TO_CONTINUE_KEY = "PathToContinue";

        public ResponseChunk(string content, string pathToContinue)
        {
            Content = content;
            PathToContinue = pathToContinue;
        }

        public string Content { get; }
        public string PathToContinue { get; }
        public bool IsLast => string.IsNullOrEmpty(PathToContinue);
    }
}
