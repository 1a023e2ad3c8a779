// Stand-in for the licence web service (token, activation, deactivation and tracker requests),
// which cannot be had here. It listens on this machine only and refuses every request, so no
// licence is ever granted. Usage: LicenceServer [prefix], by default http://127.0.0.1:5080/.
using System;
using System.Net;
using System.Text;

namespace LicenceServer
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(args.Length > 0 ? args[0] : "http://127.0.0.1:5080/");
            listener.Start();
            Console.WriteLine("Licence server stand-in: refusing every request on " + string.Join(", ", listener.Prefixes));
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                Console.WriteLine(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + ": refused");
                byte[] body = Encoding.UTF8.GetBytes("{\"status\":\"Refused\",\"message\":\"The licence server refuses this request.\"}");
                context.Response.StatusCode = 403;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
    }
}
