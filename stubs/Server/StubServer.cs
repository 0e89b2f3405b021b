// Stand-in for the studio's servers (ad switches, cross promotion): a small HTTP listener on 127.0.0.1 serving files from stubs/Server/data.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Threading;

namespace StubServerHost
{
    /// <summary>
    /// Routes come from data/routes.txt, one a line: "PATH FILE CONTENT-TYPE" serves the file from the data folder;
    /// "PATH png:WIDTHxHEIGHT" serves a blank PNG of that size made at start-up. Any path matches whatever the method.
    /// Each request is recorded in <see cref="Requests"/> as "METHOD PATH BODY".
    /// </summary>
    public static class StubServer
    {
        static readonly object s_lock = new object();
        static readonly List<string> s_requests = new List<string>();
        static HttpListener s_listener;
        static Dictionary<string, KeyValuePair<byte[], string>> s_routes;

        public static bool IsRunning
        {
            get { return s_listener != null; }
        }

        public static string[] Requests
        {
            get { lock (s_lock) { return s_requests.ToArray(); } }
        }

        public static void Start(int port, string dataDir)
        {
            Stop();
            s_routes = LoadRoutes(dataDir);
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            s_listener = listener;
            Thread thread = new Thread(() => Serve(listener));
            thread.IsBackground = true;
            thread.Start();
        }

        public static void Stop()
        {
            HttpListener listener = s_listener;
            s_listener = null;
            if (listener != null)
            {
                listener.Close();
            }
        }

        static void Serve(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                try
                {
                    Respond(context);
                }
                catch (Exception)
                {
                    // The client went away; keep serving.
                }
            }
        }

        static void Respond(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            string body;
            using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            lock (s_lock)
            {
                s_requests.Add(context.Request.HttpMethod + " " + path + " " + body);
            }

            KeyValuePair<byte[], string> route;
            HttpListenerResponse response = context.Response;
            if (s_routes.TryGetValue(path, out route))
            {
                response.StatusCode = 200;
                response.ContentType = route.Value;
                response.ContentLength64 = route.Key.Length;
                response.OutputStream.Write(route.Key, 0, route.Key.Length);
            }
            else
            {
                response.StatusCode = 404;
            }
            response.Close();
        }

        static Dictionary<string, KeyValuePair<byte[], string>> LoadRoutes(string dataDir)
        {
            Dictionary<string, KeyValuePair<byte[], string>> routes = new Dictionary<string, KeyValuePair<byte[], string>>();
            foreach (string rawLine in File.ReadAllLines(Path.Combine(dataDir, "routes.txt")))
            {
                string line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }

                string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts[1].StartsWith("png:"))
                {
                    string[] size = parts[1].Substring(4).Split('x');
                    routes[parts[0]] = new KeyValuePair<byte[], string>(BlankPng(int.Parse(size[0]), int.Parse(size[1])), "image/png");
                }
                else
                {
                    byte[] content = File.ReadAllBytes(Path.Combine(dataDir, parts[1]));
                    routes[parts[0]] = new KeyValuePair<byte[], string>(content, parts.Length > 2 ? parts[2] : "application/octet-stream");
                }
            }
            return routes;
        }

        /// <summary>A white RGB PNG of the given size.</summary>
        static byte[] BlankPng(int width, int height)
        {
            int stride = width * 3 + 1;
            byte[] raw = new byte[stride * height];
            for (int y = 0; y < height; y++)
            {
                raw[y * stride] = 0; // filter: none
                for (int i = 1; i < stride; i++)
                {
                    raw[y * stride + i] = 0xFF;
                }
            }

            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);

            byte[] header = new byte[13];
            WriteBigEndian(header, 0, width);
            WriteBigEndian(header, 4, height);
            header[8] = 8;  // bit depth
            header[9] = 2;  // colour type: RGB
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", Zlib(raw));
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static byte[] Zlib(byte[] data)
        {
            MemoryStream output = new MemoryStream();
            output.WriteByte(0x78);
            output.WriteByte(0x01);
            using (DeflateStream deflate = new DeflateStream(output, CompressionLevel.Optimal, true))
            {
                deflate.Write(data, 0, data.Length);
            }

            uint a = 1;
            uint b = 0;
            foreach (byte d in data)
            {
                a = (a + d) % 65521;
                b = (b + a) % 65521;
            }
            byte[] adler = new byte[4];
            WriteBigEndian(adler, 0, (int)((b << 16) | a));
            output.Write(adler, 0, 4);
            return output.ToArray();
        }

        static void WriteChunk(Stream stream, string type, byte[] data)
        {
            byte[] length = new byte[4];
            WriteBigEndian(length, 0, data.Length);
            stream.Write(length, 0, 4);

            byte[] typeAndData = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type, 0, 4, typeAndData, 0);
            Buffer.BlockCopy(data, 0, typeAndData, 4, data.Length);
            stream.Write(typeAndData, 0, typeAndData.Length);

            uint crc = 0xFFFFFFFF;
            foreach (byte d in typeAndData)
            {
                crc ^= d;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            byte[] crcBytes = new byte[4];
            WriteBigEndian(crcBytes, 0, (int)(crc ^ 0xFFFFFFFF));
            stream.Write(crcBytes, 0, 4);
        }

        static void WriteBigEndian(byte[] data, int offset, int value)
        {
            data[offset] = (byte)(value >> 24);
            data[offset + 1] = (byte)(value >> 16);
            data[offset + 2] = (byte)(value >> 8);
            data[offset + 3] = (byte)value;
        }
    }
}
