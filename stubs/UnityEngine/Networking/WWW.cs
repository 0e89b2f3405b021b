// Stand-in for the Unity engine's WWW: real HTTP through HttpClient; hosts listed in GAME_HOST_MAP go to the local server stand-in.
//
// Host map (environment variable GAME_HOST_MAP): comma-separated HOST=ADDRESS pairs, e.g.
//   GAME_HOST_MAP="game.server.example=127.0.0.1:8765,studio.example=127.0.0.1:8765"
// A URL whose host is in the map is fetched as http://ADDRESS/<path and query>; any other URL is fetched as it is.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(10) };

        readonly Task m_task;
        string m_error;
        byte[] m_bytes = new byte[0];

        public WWW(string url) : this(url, (WWWForm)null)
        {
        }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            string target = MapHost(url);
            m_task = Task.Run(() => Fetch(target, form));
        }

        public string url { get; private set; }

        /// <summary>
        /// As on a device, a reply never arrives in the frame the request is yielded: the coroutine waits one frame,
        /// then waits for the reply in the frame it checks it again, so a run does not depend on how fast frames go
        /// by against the wall clock (HttpClient times out after 10 s).
        /// </summary>
        public override bool keepWaiting
        {
            get
            {
                if (!m_waitedAFrame)
                {
                    m_waitedAFrame = true;
                    return true;
                }
                Complete();
                return false;
            }
        }

        bool m_waitedAFrame;

        public string error
        {
            get { Complete(); return m_error; }
        }

        public byte[] bytes
        {
            get { Complete(); return m_bytes; }
        }

        public string text
        {
            get { Complete(); return System.Text.Encoding.UTF8.GetString(m_bytes); }
        }

        /// <summary>A new texture sized from the PNG header (8x8 when the bytes are not a PNG) with the image loaded.</summary>
        public Texture2D texture
        {
            get
            {
                byte[] data = bytes;
                int width = 8;
                int height = 8;
                if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
                {
                    width = ReadBigEndian(data, 16);
                    height = ReadBigEndian(data, 20);
                }
                Texture2D tex = new Texture2D(width, height);
                tex.LoadImage(data);
                return tex;
            }
        }

        public void Dispose()
        {
        }

        void Complete()
        {
            try
            {
                m_task.Wait();
            }
            catch (AggregateException)
            {
            }
        }

        void Fetch(string target, WWWForm form)
        {
            try
            {
                HttpResponseMessage response;
                if (form != null)
                {
                    ByteArrayContent content = new ByteArrayContent(form.data);
                    content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                    response = s_client.PostAsync(target, content).GetAwaiter().GetResult();
                }
                else
                {
                    response = s_client.GetAsync(target).GetAwaiter().GetResult();
                }

                using (response)
                {
                    m_bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode)
                    {
                        m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                Exception inner = e.GetBaseException();
                m_error = inner.Message;
            }
        }

        static string MapHost(string url)
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                return url;
            }

            string map = Environment.GetEnvironmentVariable("GAME_HOST_MAP");
            if (string.IsNullOrEmpty(map))
            {
                return url;
            }

            foreach (string pair in map.Split(','))
            {
                string[] parts = pair.Split(new[] { '=' }, 2);
                if (parts.Length == 2 && string.Equals(parts[0].Trim(), uri.Host, StringComparison.OrdinalIgnoreCase))
                {
                    return "http://" + parts[1].Trim() + uri.PathAndQuery;
                }
            }
            return url;
        }

        static int ReadBigEndian(byte[] data, int offset)
        {
            return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
        }
    }
}
