// Stand-in for the Unity 4 engine (UnityEngine): WWW. There is no network: a URL http(s)://<host>/<path> is
// answered from the file <WWW.root>/<host>/<path> (an empty path, or one ending in '/', means index.html there).
// The request is complete as soon as it is made (isDone is true from the constructor on). A URL with no file,
// or any URL while root is unset, ends with error set and no bytes, as an unreachable server does.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class WWW
	{
		// Host-set: the folder that stands in for the internet (the host and tests use stubs/www/).
		public static string root;

		readonly string _url;
		readonly byte[] _bytes;
		readonly string _error;

		public WWW(string url)
		{
			_url = url;
			string path;
			_error = Resolve(url, out path);
			if (_error == null)
			{
				try { _bytes = File.ReadAllBytes(path); }
				catch (Exception e) { _error = e.Message; }
			}
		}

		public string url { get { return _url; } }
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public string error { get { return _error; } }
		public int bytesDownloaded { get { return _bytes == null ? 0 : _bytes.Length; } }
		public byte[] bytes { get { return _bytes ?? new byte[0]; } }
		public string text { get { return _bytes == null ? string.Empty : Encoding.UTF8.GetString(_bytes); } }

		static string Resolve(string url, out string path)
		{
			path = null;
			Uri uri;
			if (url == null || !Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
				return "Unsupported URL";
			string host = uri.Host;
			if (string.IsNullOrEmpty(root) || host.Length == 0 || host.IndexOfAny(new[] { '/', '\\' }) >= 0 || host.StartsWith("."))
				return "Could not resolve host: " + host;
			string hostDir = Path.GetFullPath(Path.Combine(root, host));
			if (!Directory.Exists(hostDir)) return "Could not resolve host: " + host;
			string rel = Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/');
			if (rel.Length == 0 || rel.EndsWith("/")) rel += "index.html";
			string full = Path.GetFullPath(Path.Combine(hostDir, rel));
			if (!full.StartsWith(hostDir + Path.DirectorySeparatorChar, StringComparison.Ordinal) || !File.Exists(full))
				return "404 Not Found";
			path = full;
			return null;
		}
	}
}
