// Stand-in for the magazine's web site, which can't be had here: a small HTTP server on the
// loopback that keeps the site's content in memory, loaded from a data file (site.xml beside it by
// default), and answers the URLs that DaltaVel calls, doing the work on that content.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml.Linq;

namespace Site
{
    /// <summary>
    /// Server loads the data file once and adds an empty accounts element when it has none. A
    /// background thread then answers one request at a time, reading each body as a URL-encoded
    /// form and calling Answer under a lock on the in-memory tree. The shown code never writes
    /// registrations, posts, comments and votes back to the file. A null answer gives 404 and a
    /// thrown exception gives 400 with its message, and an answer starting with "&lt;" is labelled
    /// as XML.
    /// </summary>
    public sealed class Server : IDisposable
    {
        private const string Reserved = "0 Ce nom d'utilisateur est réservé ou incorrect. Connectez-vous s'il s'agit du votre.";
        private readonly XElement content;
        private readonly HttpListener listener = new HttpListener();

        public Server(string dataFile, string url)
        {
            content = XElement.Load(dataFile);
            if (content.Element("accounts") == null)
                content.Add(new XElement("accounts"));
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
                    catch (Exception e)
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
        /// site refuses throws.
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
                case "/win8/register":
                    if (string.IsNullOrEmpty(form["username"]) || Account("username", form["username"]) != null)
                        return Reserved;
                    string accountId = NewId(content.Element("accounts").Elements());
                    content.Element("accounts").Add(new XElement("account", new XElement("id", accountId), new XElement("username", form["username"]),
                        new XElement("email", form["email"]), new XElement("password", Decode(form["password"]))));
                    return accountId;
                case "/win8/login":
                    XElement account = Account("username", form["login"]);
                    string password = Decode(form["password"]);
                    return account != null && password.Length > 2 && password.Substring(2) == (string)account.Element("password")
                        ? (string)account.Element("id") : "ko";
                case "/win8/comment":
                    return Comment(form);
                case "/win8/post_forum":
                    string author = Author(form);
                    if (author == null)
                        return Reserved;
                    string threadId = NewId(Items());
                    content.Element("forum").AddFirst(new XElement("item", new XElement("id", threadId), new XElement("title", form["title"]),
                        new XElement("header", form["content"]), new XElement("text", form["content"]), new XElement("date", Now),
                        new XElement("fulldate", Now), new XElement("category", "Forum"), new XElement("appimage", "http://www.daltavel.example/images/forum.jpg"),
                        new XElement("thumbtitle", author), new XElement("commentscount", 0), new XElement("forum_comments")));
                    return threadId;
                case "/win8/poll_answer":
                    XElement poll = new XElement(content.Element("poll"));
                    double total = poll.Descendants("reponse").Sum(reponse => (int?)reponse.Attribute("votes") ?? 0);
                    foreach (XElement reponse in poll.Descendants("reponse"))
                    {
                        double votes = (int?)reponse.Attribute("votes") ?? 0;
                        reponse.SetAttributeValue("votes", null);
                        reponse.Add(new XElement("reponse_resultat", (total == 0 ? 0 : votes * 100 / total).ToString(CultureInfo.InvariantCulture)));
                    }
                    return new XElement("daltavel", poll).ToString();
                case "/polls.php":
                    XElement vote = content.Elements("poll").Where(p => form["action"] == "add_answer" && (string)p.Element("id") == form["poll_id"])
                        .Elements("reponses").Elements("reponse").First(reponse => (string)reponse.Element("reponse_id") == form["answer"]);
                    vote.SetAttributeValue("votes", ((int?)vote.Attribute("votes") ?? 0) + 1);
                    return "ok";
                default:
                    return null;
            }
        }

        private static string Now
        {
            get { return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); }
        }

        /// <summary>
        /// The home articles, files and forum threads, whose ids are unique together.
        /// </summary>
        private IEnumerable<XElement> Items()
        {
            return content.Elements("home").Concat(content.Elements("files")).Concat(content.Elements("forum")).Elements("item");
        }

        private static string NewId(IEnumerable<XElement> elements)
        {
            return (elements.Select(element => (int)element.Element("id")).DefaultIfEmpty(0).Max() + 1).ToString();
        }

        private static string Decode(string base64)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(base64 ?? ""));
        }

        private XElement Account(string element, string value)
        {
            return content.Element("accounts").Elements("account").FirstOrDefault(account => (string)account.Element(element) == value);
        }

        /// <summary>
        /// Who a post goes under: the account of a known account_id, else the name given, unless an
        /// account has that name (null).
        /// </summary>
        private string Author(NameValueCollection form)
        {
            XElement account = Account("id", form["account_id"]);
            if (account != null)
                return (string)account.Element("username");
            return Account("username", form["name"]) == null ? form["name"] : null;
        }

        /// <summary>
        /// Adds a comment, dated now, to the home article, file or forum thread with that id, and
        /// counts it.
        /// </summary>
        private string Comment(NameValueCollection form)
        {
            string author = Author(form);
            if (author == null)
                return Reserved;
            XElement item = Items().First(i => (string)i.Element("id") == form["id"]);
            bool forum = item.Parent.Name == "forum";
            string list = forum ? "forum_comments" : "home_comments";
            string count = forum ? "commentscount" : "comments";
            if (item.Element(list) == null)
                item.Add(new XElement(list));
            string id = (item.Element(list).Elements().Count() + 1).ToString();
            item.Element(list).Add(new XElement("comment", new XElement("comment_id", id), new XElement("comment_name", author),
                new XElement("comment_date", Now), new XElement("comment_text", form["text"])));
            item.SetElementValue(count, ((int?)item.Element(count) ?? 0) + 1);
            return id;
        }
    }
}
