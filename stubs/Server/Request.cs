// Stands in for the web server's request reading: one HTTP/1.1 request (absolute-URI or path request line, headers, body) with its query and form fields (urlencoded or multipart, as WWWForm sends them).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

class Request
{
	public string Method;
	public string Path;
	public Dictionary<string, string> Headers = new Dictionary<string, string> (StringComparer.OrdinalIgnoreCase);
	public Dictionary<string, string> Fields = new Dictionary<string, string> ();

	// Null when the connection closes before a request line.
	public static Request Read (Stream stream)
	{
		string line = ReadLine (stream);
		if (string.IsNullOrEmpty (line))
			return null;
		string[] parts = line.Split (' ');
		if (parts.Length < 2)
			return null;
		Request req = new Request { Method = parts [0].ToUpperInvariant () };
		string target = parts [1];
		// "GET http://host/path?query" through the proxy.
		int scheme = target.IndexOf ("://");
		if (scheme >= 0) {
			int slash = target.IndexOf ('/', scheme + 3);
			target = slash < 0 ? "/" : target.Substring (slash);
		}
		int q = target.IndexOf ('?');
		req.Path = q < 0 ? target : target.Substring (0, q);
		if (q >= 0)
			ParseUrlEncoded (target.Substring (q + 1), req.Fields);
		while (!string.IsNullOrEmpty (line = ReadLine (stream))) {
			int colon = line.IndexOf (':');
			if (colon > 0)
				req.Headers [line.Substring (0, colon).Trim ()] = line.Substring (colon + 1).Trim ();
		}
		string expect;
		if (req.Headers.TryGetValue ("Expect", out expect) && expect.ToLowerInvariant () == "100-continue") {
			byte[] go = Encoding.ASCII.GetBytes ("HTTP/1.1 100 Continue\r\n\r\n");
			stream.Write (go, 0, go.Length);
		}
		byte[] body = ReadBody (stream, req.Headers);
		string type;
		req.Headers.TryGetValue ("Content-Type", out type);
		if (type != null && type.StartsWith ("multipart/form-data", StringComparison.OrdinalIgnoreCase))
			ParseMultipart (body, type, req.Fields);
		else if (body.Length > 0)
			ParseUrlEncoded (Encoding.UTF8.GetString (body), req.Fields);
		return req;
	}

	static string ReadLine (Stream stream)
	{
		List<byte> bytes = new List<byte> ();
		int b;
		while ((b = stream.ReadByte ()) >= 0 && b != '\n')
			bytes.Add ((byte)b);
		if (b < 0 && bytes.Count == 0)
			return null;
		return Encoding.UTF8.GetString (bytes.ToArray ()).TrimEnd ('\r');
	}

	static byte[] ReadBody (Stream stream, Dictionary<string, string> headers)
	{
		string value;
		MemoryStream body = new MemoryStream ();
		if (headers.TryGetValue ("Transfer-Encoding", out value) && value.ToLowerInvariant ().Contains ("chunked")) {
			int size;
			while ((size = Convert.ToInt32 (ReadLine (stream).Split (';') [0].Trim (), 16)) > 0) {
				Copy (stream, body, size);
				ReadLine (stream);
			}
			while (!string.IsNullOrEmpty (ReadLine (stream))) {
			}
		} else if (headers.TryGetValue ("Content-Length", out value)) {
			Copy (stream, body, int.Parse (value));
		}
		return body.ToArray ();
	}

	static void Copy (Stream from, MemoryStream to, int count)
	{
		byte[] buffer = new byte[count];
		int read = 0, n;
		while (read < count && (n = from.Read (buffer, read, count - read)) > 0)
			read += n;
		to.Write (buffer, 0, read);
	}

	static void ParseUrlEncoded (string text, Dictionary<string, string> fields)
	{
		foreach (string pair in text.Split ('&')) {
			if (pair.Length == 0)
				continue;
			int eq = pair.IndexOf ('=');
			string key = eq < 0 ? pair : pair.Substring (0, eq);
			string val = eq < 0 ? string.Empty : pair.Substring (eq + 1);
			fields [Uri.UnescapeDataString (key.Replace ('+', ' '))] = Uri.UnescapeDataString (val.Replace ('+', ' '));
		}
	}

	static void ParseMultipart (byte[] body, string type, Dictionary<string, string> fields)
	{
		int b = type.IndexOf ("boundary=", StringComparison.OrdinalIgnoreCase);
		if (b < 0)
			return;
		string boundary = "--" + type.Substring (b + 9).Split (';') [0].Trim ().Trim ('"');
		string text = Encoding.UTF8.GetString (body);
		foreach (string part in text.Split (new[] { boundary }, StringSplitOptions.None)) {
			int end = part.IndexOf ("\r\n\r\n");
			if (end < 0)
				continue;
			string head = part.Substring (0, end);
			Match n = Regex.Match (head, "[; ]name=(\"([^\"]*)\"|[^;\r\n]*)");
			if (!n.Success)
				continue;
			string name = n.Groups [2].Success ? n.Groups [2].Value : n.Groups [1].Value.Trim ();
			string val = part.Substring (end + 4);
			if (val.EndsWith ("\r\n"))
				val = val.Substring (0, val.Length - 2);
			fields [name] = val;
		}
	}
}
