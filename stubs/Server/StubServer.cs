// Stand-in for the studio's servers (ad switches, cross promotion): a small HTTP listener on 127.0.0.1 serving files from stubs/Server/data.
using System;
using System.Collections.Generic;
using System.IO;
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

        /// <summary>A white PNG of the given size, written by the engine stand-in's PNG encoder.</summary>
        static byte[] BlankPng(int width, int height)
        {
            byte[] rgba = new byte[width * height * 4];
            for (int i = 0; i < rgba.Length; i++)
                rgba[i] = 0xFF;
            return UnityEngine.PngCodec.Encode(width, height, rgba);
        }
    }
}
