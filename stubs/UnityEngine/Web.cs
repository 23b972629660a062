// Stand-in for the Unity engine's WWW, WWWForm and asset bundles. A WWW makes its real HTTP request
// (GET, or a form POST) when it is created and is done when the constructor returns, so the game's
// time-outs, counted in game time, cannot fire early; an address that can't be reached (any but
// this machine's) fails fast with `error` set. Asset bundles come from the asset file, not from a
// download.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
    }

    public sealed class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { ConnectTimeout = TimeSpan.FromSeconds(3) })
        {
            Timeout = TimeSpan.FromSeconds(30)
        };

        private readonly byte[] body = new byte[0];
        private AssetBundle bundle;

        public string url { get; }
        public string error { get; private set; }
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public string text { get { return Encoding.UTF8.GetString(body); } }
        public AssetBundle assetBundle { get { return bundle; } }
        public override bool keepWaiting { get { return false; } }

        public WWW(string url) : this(url, (WWWForm)null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            // Only this machine can be reached here, so any other address fails at once, unasked.
            if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri) || !uri.IsLoopback)
            {
                error = "Cannot resolve destination host";
                return;
            }
            try
            {
                HttpResponseMessage response = form == null
                    ? client.GetAsync(url).GetAwaiter().GetResult()
                    : client.PostAsync(url, new FormUrlEncodedContent(form.fields)).GetAwaiter().GetResult();
                body = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }

        private WWW(string url, AssetBundle bundle)
        {
            this.url = url;
            this.bundle = bundle;
        }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            string name = url.Substring(url.LastIndexOf('/') + 1);
            return new WWW(url, new AssetBundle(name));
        }

        public void LoadImageIntoTexture(Texture2D tex) { }
        public void Dispose() { }
    }

    public sealed class AssetBundleRequest : CustomYieldInstruction
    {
        public Object asset { get; internal set; }
        public bool isDone { get { return true; } }
        public override bool keepWaiting { get { return false; } }
    }

    /// <summary>An asset bundle whose assets are named in the asset file; others are blank placeholders.</summary>
    public sealed class AssetBundle : Object
    {
        public AssetBundle(string bundleName) { name = bundleName; }

        public Object Load(string assetName, Type type) { return AssetFile.LoadBundleAsset(name, assetName, type); }
        public AssetBundleRequest LoadAsync(string assetName, Type type) { return new AssetBundleRequest { asset = Load(assetName, type) }; }
        public void Unload(bool unloadAllLoadedObjects) { }
    }
}
