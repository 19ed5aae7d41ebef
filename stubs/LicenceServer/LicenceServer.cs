// Stand-in for the activation (licence) server: on 127.0.0.1, answers every apiActivateCode call with a refusal.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class LicenceServer
{
    public const string Refusal = "{\"resultCode\":101,\"msg\":\"Activation refused by the local licence stand-in\",\"dataList\":[{\"isActivated\":false}]}";

    // Serves in the background; port 0 picks a free one. Returns the base URL, as FARM_SERVER_URL takes it.
    public static string Start(int port)
    {
        if (port == 0) { var l = new TcpListener(IPAddress.Loopback, 0); l.Start(); port = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop(); }
        string url = "http://127.0.0.1:" + port + "/";
        var http = new HttpListener();
        http.Prefixes.Add(url);
        http.Start();
        new Thread(() =>
        {
            while (true)
            {
                var c = http.GetContext();
                bool api = c.Request.Url.AbsolutePath.StartsWith("/apiActivateCode/");
                Console.WriteLine("licence: " + c.Request.Url.PathAndQuery + (api ? " -> refused" : " -> 404"));
                byte[] body = Encoding.UTF8.GetBytes(api ? Refusal : "");
                c.Response.StatusCode = api ? 200 : 404;
                c.Response.ContentType = "application/json";
                c.Response.OutputStream.Write(body, 0, body.Length);
                c.Response.Close();
            }
        }) { IsBackground = true }.Start();
        return url;
    }

    public static void Main(string[] args)
    {
        Console.WriteLine("licence stand-in at " + Start(args.Length > 0 ? int.Parse(args[0]) : 8081));
        Thread.Sleep(Timeout.Infinite);
    }
}
