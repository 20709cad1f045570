// Stand-in for the DEP REST API (see Program.cs): reads multipart/form-data uploads.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace DepServer
{
    public static class Multipart
    {
        public class Part
        {
            public string FileName;
            public Dictionary<string, string> Params = new Dictionary<string, string>();
            public byte[] Data;
        }

        public static List<Part> Parse(string contentType, byte[] body)
        {
            var parts = new List<Part>();
            var m = Regex.Match(contentType ?? "", "boundary=\"?([^\";]+)\"?");
            if (!m.Success) return parts;
            byte[] delimiter = Encoding.ASCII.GetBytes("--" + m.Groups[1].Value);
            int pos = IndexOf(body, delimiter, 0);
            while (pos >= 0)
            {
                int start = pos + delimiter.Length;
                if (start + 1 < body.Length && body[start] == '-' && body[start + 1] == '-') break;
                start += 2; // CRLF after the delimiter
                int headerEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
                if (headerEnd < 0) break;
                int next = IndexOf(body, delimiter, headerEnd + 4);
                if (next < 0) break;
                string headers = Encoding.UTF8.GetString(body, start, headerEnd - start);
                var part = new Part();
                foreach (Match p in Regex.Matches(headers, "([A-Za-z0-9_\\-]+)=\"([^\"]*)\""))
                    part.Params[p.Groups[1].Value] = p.Groups[2].Value;
                part.FileName = part.Params.ContainsKey("filename") ? part.Params["filename"] : (part.Params.ContainsKey("name") ? part.Params["name"] : "");
                int dataEnd = next - 2; // CRLF before the next delimiter
                part.Data = new byte[Math.Max(dataEnd - (headerEnd + 4), 0)];
                Array.Copy(body, headerEnd + 4, part.Data, 0, part.Data.Length);
                parts.Add(part);
                pos = next;
            }
            return parts;
        }

        static int IndexOf(byte[] data, byte[] pattern, int from)
        {
            for (int i = from; i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j]) j++;
                if (j == pattern.Length) return i;
            }
            return -1;
        }
    }
}
