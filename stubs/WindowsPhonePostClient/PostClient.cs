// Stand-in for the third-party WindowsPhonePostClient library, which no registry serves: a
// PostClient that posts its parameters form-encoded through .NET's WebClient, whose completion
// comes back on the caller's (the UI) thread with .NET's own DownloadStringCompletedEventArgs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace WindowsPhonePostClient
{
    public class PostClient
    {
        private readonly Dictionary<string, object> parameters;

        public PostClient(Dictionary<string, object> parameters)
        {
            this.parameters = parameters;
        }

        public delegate void DownloadStringCompletedHandler(object sender, DownloadStringCompletedEventArgs e);

        public event DownloadStringCompletedHandler DownloadStringCompleted;

        public void DownloadStringAsync(Uri address)
        {
            var client = new FormClient
            {
                Encoding = Encoding.UTF8,
                Form = string.Join("&", parameters.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(Convert.ToString(p.Value))))
            };
            client.DownloadStringCompleted += (sender, e) => DownloadStringCompleted?.Invoke(this, e);
            client.DownloadStringAsync(address);
        }

        /// <summary>
        /// A WebClient whose request is a POST of the form.
        /// </summary>
        private class FormClient : WebClient
        {
            public string Form;

            protected override WebRequest GetWebRequest(Uri address)
            {
                WebRequest request = base.GetWebRequest(address);
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                byte[] body = Encoding.UTF8.GetBytes(Form);
                using (var stream = request.GetRequestStream())
                    stream.Write(body, 0, body.Length);
                return request;
            }
        }
    }
}
