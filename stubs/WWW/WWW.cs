// Stand-in for Unity's UnityEngine.WWW: downloads its address for real with HttpClient on a
// background task. It is a CustomYieldInstruction, so a coroutine that yields it waits until the
// download is done. A failed download leaves text empty and error set; an error status sets error
// and keeps the body as text.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {
    public class WWW : CustomYieldInstruction {
        private static readonly HttpClient client = new HttpClient();

        private readonly string address;
        private volatile bool done;
        private byte[] data;
        private volatile string failure;

        public WWW(string url) {
            address = url;
            Task.Run(() => Download());
        }

        private async Task Download() {
            try {
                using (var response = await client.GetAsync(address).ConfigureAwait(false)) {
                    data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode) {
                        failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            } catch (Exception e) {
                // A failed download leaves no data.
                failure = e.Message;
            } finally {
                done = true;
            }
        }

        public override bool keepWaiting { get { return !done; } }

        public string error { get { return done ? failure : null; } }

        public string text {
            get {
                if (!done || data == null) {
                    return string.Empty;
                }
                // A UTF-8 byte order mark is not part of the text.
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }
    }
}
