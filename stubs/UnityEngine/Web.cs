// Stand-in for UnityEngine.Networking.UnityWebRequest and UnityEngine.WWW: real HTTP requests that
// run beside the frame loop; a coroutine waits on them. A PNG's size is read from its header.
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : System.IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly string url;
        Task<(int status, byte[] data, string error)> request;

        UnityWebRequest(string url) => this.url = url;
        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri);

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            request = Fetch(url);
            return new UnityWebRequestAsyncOperation { done = () => request.IsCompleted };
        }

        public bool isNetworkError => request.Result.status == 0;
        public bool isHttpError => request.Result.status >= 400;
        public string error => request.Result.error;
        public DownloadHandler downloadHandler => new DownloadHandler { text = System.Text.Encoding.UTF8.GetString(request.Result.data) };
        /// <summary>Nothing native is held here: the answer is a managed array.</summary>
        public void Dispose() { }

        internal static async Task<(int, byte[], string)> Fetch(string url)
        {
            try
            {
                using var response = await client.GetAsync(url);
                var data = await response.Content.ReadAsByteArrayAsync();
                int status = (int)response.StatusCode;
                return (status, data, status >= 400 ? $"HTTP/1.1 {status} {response.ReasonPhrase}" : null);
            }
            catch (System.Exception e)
            {
                return (0, new byte[0], e.Message);
            }
        }
    }
}

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, System.IDisposable
    {
        readonly Task<(int status, byte[] data, string error)> request;
        public WWW(string url) => request = Networking.UnityWebRequest.Fetch(url);
        public override bool keepWaiting => !request.IsCompleted;
        public string error => request.Result.error;
        public void Dispose() { }

        /// <summary>Takes a PNG's width and height from its IHDR header; anything else leaves the
        /// texture as it was.</summary>
        public void LoadImageIntoTexture(Texture2D texture)
        {
            var d = request.Result.data;
            if (d.Length < 24 || d[1] != 'P' || d[2] != 'N' || d[3] != 'G') return;
            texture.width = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19];
            texture.height = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
        }
    }
}
