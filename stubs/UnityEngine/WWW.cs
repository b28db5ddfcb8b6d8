/* Stands in for Unity's WWW for local files only (a plain path or file://); there is no network
   here, and anything else (such as a jar:file:// path inside an Android package) is not found.
   It is done at once; a coroutine that yields it waits one frame. */
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWW
    {
        private readonly byte[] data;

        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
            if (!path.Contains("://") && File.Exists(path))
            {
                data = File.ReadAllBytes(path);
            }
        }

        public string text
        {
            get { return data == null ? null : Encoding.UTF8.GetString(data); }
        }
    }
}
