/*
 * Extension methods that write a 200 OK response body to an HttpListenerResponse from a string, a
 * byte array or a file. None of them closes the response or its output stream.
 */
using System.IO;
using System.Net;
using System.Text;

public static class ResponseExtension
{
    public static void WriteString(this HttpListenerResponse response, string input, string type = "text/plain")
    {
        response.StatusCode = (int)HttpStatusCode.OK;
        response.StatusDescription = "OK";
        // A null or empty string sends the status only, with no length or content type set.
        if (!string.IsNullOrEmpty(input))
        {
            byte[] bytes = Encoding.UTF8.GetBytes(input);
            response.ContentLength64 = bytes.Length;
            response.ContentType = type;
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }
    }

    public static void WriteBytes(this HttpListenerResponse response, byte[] bytes)
    {
        response.StatusCode = (int)HttpStatusCode.OK;
        response.StatusDescription = "OK";
        // No content type is set here.
        response.ContentLength64 = bytes.LongLength;
        response.OutputStream.Write(bytes, 0, bytes.Length);
    }

    public static void WriteFile(this HttpListenerResponse response, string path, string type = "application/octet-stream", bool download = false)
    {
        using (FileStream fs = File.OpenRead(path))
        {
            response.StatusCode = (int)HttpStatusCode.OK;
            response.StatusDescription = "OK";
            response.ContentLength64 = fs.Length;
            response.ContentType = type;

            if (download)
            {
                response.AddHeader("Content-disposition", string.Format("attachment; filename={0}", Path.GetFileName(path)));
            }

            // The file is copied in 64 KiB chunks rather than loaded whole; Sleep(0) gives up the
            // rest of the time slice between chunks.
            byte[] buffer = new byte[65536];
            int bytesRead;

            while ((bytesRead = fs.Read(buffer, 0, buffer.Length)) > 0)
            {
                System.Threading.Thread.Sleep(0);
                response.OutputStream.Write(buffer, 0, bytesRead);
            }
        }
    }
}
