// Stand-in for Unity's UnityEngine.WWW: downloads its address for real with HttpClient on a
// background task. It is a CustomYieldInstruction, so a coroutine that yields it waits until the
// download is done. error is null on success and holds a message on an HTTP error or a failure.
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine {
    public class WWW : CustomYieldInstruction, IDisposable {
        private static readonly HttpClient client = new HttpClient();

        private readonly CancellationTokenSource cancel = new CancellationTokenSource();
        private readonly string address;
        private volatile bool done;
        private byte[] data;
        private string errorText;

        public WWW(string url) {
            address = url;
            Task.Run(() => Download());
        }

        private async Task Download() {
            try {
                using (var response = await client.GetAsync(address, cancel.Token).ConfigureAwait(false)) {
                    data = await response.Content.ReadAsByteArrayAsync(cancel.Token).ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode) {
                        errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            } catch (OperationCanceledException) {
                errorText = "Request aborted";
            } catch (Exception e) {
                errorText = e.Message;
            } finally {
                done = true;
            }
        }

        public string url { get { return address; } }

        public bool isDone { get { return done; } }

        public override bool keepWaiting { get { return !done; } }

        public byte[] bytes {
            get { return done && data != null ? data : new byte[0]; }
        }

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

        public string error {
            get { return done ? errorText : null; }
        }

        public void Dispose() {
            if (!done) {
                cancel.Cancel();
            }
        }
    }
}
