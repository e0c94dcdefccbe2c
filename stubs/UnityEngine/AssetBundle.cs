// Stand-in for the Unity engine (not rebuilt here): WWW and asset bundles. A bundle is a zip of files
// in the same forms as Resources; WWW reads a file: URL, or http on loopback only.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly Task<byte[]> download;

        private WWW(string url) { download = Task.Run(() => Fetch(new Uri(url))); }

        /// <summary>
        /// The version is ignored and nothing is cached, where Unity reuses a cached bundle of the
        /// same URL and version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

        public override bool keepWaiting { get { return !download.IsCompleted; } }

        public string error
        {
            get { return download.IsFaulted ? download.Exception.GetBaseException().Message : null; }
        }

        public AssetBundle assetBundle { get { return download.IsCompletedSuccessfully ? new AssetBundle(download.Result) : null; } }

        public void Dispose() { }

        private static async Task<byte[]> Fetch(Uri uri)
        {
            if (uri.IsFile) return File.ReadAllBytes(uri.LocalPath);
            // Unity reaches remote http and https too; here those fail.
            if (uri.Scheme != "http" || !uri.IsLoopback) throw new WebException("Only file: and loopback http URLs are reached here: " + uri);
            using (var client = new HttpClient()) return await client.GetByteArrayAsync(uri);
        }
    }

    public sealed class AssetBundle : Object
    {
        private readonly Dictionary<string, (string, byte[])> files = new Dictionary<string, (string, byte[])>(StringComparer.OrdinalIgnoreCase);

        internal AssetBundle(byte[] zip)
        {
            using (var archive = new ZipArchive(new MemoryStream(zip)))
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    var data = new MemoryStream();
                    using (Stream s = entry.Open()) s.CopyTo(data);
                    files[Path.GetFileNameWithoutExtension(entry.Name)] = (Path.GetExtension(entry.Name), data.ToArray());
                }
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            Object asset = files.TryGetValue(name, out var file) ? Assets.Read(name, file.Item1, file.Item2) : null;
            return new AssetBundleRequest { asset = type.IsInstanceOfType(asset) ? asset : null };
        }

        /// <summary>
        /// Ignores its argument; Unity with true also destroys assets already loaded.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { files.Clear(); }
    }

    public sealed class AssetBundleRequest
    {
        public bool isDone { get { return true; } }
        public Object asset { get; internal set; }
    }
}
