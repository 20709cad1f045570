// Stand-in for the Connect REST API server (can't be had here): reads multipart/form-data bodies.
// Lenient on the closing delimiter, since some callers end the body without the final "--".
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace ConnectServer
{
	public static class Multipart
	{
		public class Part
		{
			/// <summary>Content-Disposition parameters (name, filename and any others).</summary>
			public Dictionary<string, string> Parameters = new Dictionary<string, string>();
			public string ContentType;
			public byte[] Data;
		}

		public static List<Part> Parse(string contentType, byte[] body)
		{
			List<Part> parts = new List<Part>();
			Match m = contentType == null ? Match.Empty : Regex.Match(contentType, "boundary=\"?([^\";]+)\"?");
			if (!m.Success || body == null)
				return parts;
			byte[] delimiter = Encoding.ASCII.GetBytes("--" + m.Groups[1].Value);
			byte[] blank = Encoding.ASCII.GetBytes("\r\n\r\n");
			int start = IndexOf(body, delimiter, 0);
			while (start >= 0)
			{
				int from = start + delimiter.Length;
				int next = IndexOf(body, delimiter, from);
				int end = next < 0 ? body.Length : next;
				int headersEnd = IndexOf(body, blank, from);
				if (headersEnd < 0 || headersEnd >= end)
					break;
				Part part = new Part();
				foreach (string line in Encoding.UTF8.GetString(body, from, headersEnd - from).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
				{
					int colon = line.IndexOf(':');
					if (colon < 0)
						continue;
					string name = line.Substring(0, colon).Trim(), value = line.Substring(colon + 1).Trim();
					if (name.Equals("Content-Disposition", StringComparison.OrdinalIgnoreCase))
						foreach (Match p in Regex.Matches(value, "([\\w\\[\\]-]+)=\"([^\"]*)\""))
							part.Parameters[p.Groups[1].Value] = p.Groups[2].Value;
					else if (name.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
						part.ContentType = value;
				}
				int dataStart = headersEnd + blank.Length;
				int dataEnd = end;
				// The CRLF before the next delimiter belongs to the delimiter.
				if (next >= 0 && dataEnd - 2 >= dataStart && body[dataEnd - 2] == '\r' && body[dataEnd - 1] == '\n')
					dataEnd -= 2;
				part.Data = new byte[Math.Max(0, dataEnd - dataStart)];
				Array.Copy(body, dataStart, part.Data, 0, part.Data.Length);
				parts.Add(part);
				start = next;
			}
			return parts;
		}

		private static int IndexOf(byte[] data, byte[] pattern, int from)
		{
			for (int i = from; i <= data.Length - pattern.Length; i++)
			{
				int j = 0;
				while (j < pattern.Length && data[i + j] == pattern[j])
					j++;
				if (j == pattern.Length)
					return i;
			}
			return -1;
		}
	}
}
