// Stand-in for the magazine's web site, which can't be had here: a small HTTP server on the
// loopback that keeps the site's content in memory, loaded from a data file (site.xml beside it by
// default), and answers the URLs that DaltaVel calls, doing the work on that content.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml.Linq;

namespace Site
{
    public sealed class Server : IDisposable
    {
        private readonly XElement content;
        private readonly HttpListener listener = new HttpListener();

        public Server(string dataFile, string url)
        {
            content = XElement.Load(dataFile);
            listener.Prefixes.Add(url);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>
        /// dotnet run --project stubs/Site -- [data file] [url]
        /// </summary>
        public static void Main(string[] args)
        {
            string url = args.Length > 1 ? args[1] : "http://127.0.0.1:5080/";
            using (new Server(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "site.xml"), url))
            {
                Console.WriteLine("Site stand-in on " + url);
                Thread.Sleep(Timeout.Infinite);
            }
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (true)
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
                string answer;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    NameValueCollection form = HttpUtility.ParseQueryString(reader.ReadToEnd());
                    try
                    {
                        lock (content)
                            answer = Answer(context.Request.Url.AbsolutePath, form);
                        context.Response.StatusCode = answer == null ? 404 : 200;
                    }
                    catch (ArgumentException e)
                    {
                        answer = e.Message;
                        context.Response.StatusCode = 400;
                    }
                }
                byte[] body = Encoding.UTF8.GetBytes(answer ?? "");
                context.Response.ContentType = (answer ?? "").StartsWith("<") ? "text/xml; charset=utf-8" : "text/plain; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        /// <summary>
        /// The answer to one request, null for a URL the site does not have; a request that the
        /// site refuses throws ArgumentException.
        /// </summary>
        private string Answer(string path, NameValueCollection form)
        {
            switch (path)
            {
                case "/win8/home":
                case "/win8/files":
                case "/win8/forum":
                case "/win8/cinema":
                    return new XElement("daltavel", content.Element(path.Substring(6)).Elements()).ToString();
                default:
                    return null;
            }
        }
    }
}
