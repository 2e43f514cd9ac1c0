/*
 * Runs a small HttpListener server that answers GET requests using the response extensions
 * WriteString, WriteBytes and WriteFile, and reads the answers back with HttpClient. The server
 * task handles exactly four requests and the client makes exactly four. Awaiting the task
 * afterwards confirms it finished and surfaces any exception it raised.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

public class ResponseExtensionTests
{
    [Fact]
    public async Task WritersAnswerAnHttpClient()
    {
        // Binding to port 0 lets the system pick a free port, and the probe is stopped so
        // HttpListener can take that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();

        // A unique name keeps separate runs from sharing the file.
        string file = Path.Combine(Path.GetTempPath(), "resp-" + Guid.NewGuid().ToString("N") + ".bin");
        File.WriteAllBytes(file, new byte[] { 1, 2, 3, 4, 5 });

        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        var server = Task.Run(async () =>
        {
            for (int i = 0; i < 4; i++)
            {
                var context = await listener.GetContextAsync();
                switch (context.Request.Url.AbsolutePath)
                {
                    // The "text/html" type passed here must come back as the media type.
                    case "/text": context.Response.WriteString("hello", "text/html"); break;
                    case "/empty": context.Response.WriteString(""); break;
                    case "/bytes": context.Response.WriteBytes(new byte[] { 9, 8, 7 }); break;
                    case "/file": context.Response.WriteFile(file, "application/x-test", true); break;
                }
                // Each response is closed after writing, which ends that request.
                context.Response.Close();
            }
        });

        using (var client = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:" + port + "/") })
        {
            var text = await client.GetAsync("text");
            Assert.Equal(HttpStatusCode.OK, text.StatusCode);
            Assert.Equal("text/html", text.Content.Headers.ContentType.MediaType);
            Assert.Equal("hello", await text.Content.ReadAsStringAsync());

            var empty = await client.GetAsync("empty");
            Assert.Equal(HttpStatusCode.OK, empty.StatusCode);
            // Written without a type, the empty answer carries no Content-Type header and no body.
            Assert.Null(empty.Content.Headers.ContentType);
            Assert.Empty(await empty.Content.ReadAsByteArrayAsync());

            var bytes = await client.GetAsync("bytes");
            Assert.Equal(new byte[] { 9, 8, 7 }, await bytes.Content.ReadAsByteArrayAsync());

            var download = await client.GetAsync("file");
            Assert.Equal("application/x-test", download.Content.Headers.ContentType.MediaType);
            Assert.Equal(5, download.Content.Headers.ContentLength);
            // With the true argument, the file comes as an attachment, with its length of 5 bytes
            // stated.
            Assert.Equal("attachment", download.Content.Headers.ContentDisposition.DispositionType);
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, await download.Content.ReadAsByteArrayAsync());
        }
        await server;
        listener.Stop();
        // The file is deleted only once the server task and listener are done.
        File.Delete(file);
    }
}
