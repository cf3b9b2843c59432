// Stand-in for the leaderboard's server, a MongoDB Atlas Data API: an HttpListener on 127.0.0.1
// at the port it is given. POST /action/insertOne stores the body's document in the named
// collection; POST /action/find answers that collection's documents. In memory, for the life of
// the process.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class DataApiServer
{
    private readonly HttpListener listener = new HttpListener();
    private readonly Dictionary<string, JArray> collections = new Dictionary<string, JArray>();

    public DataApiServer(int port)
    {
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        listener.BeginGetContext(OnRequest, null);
    }

    private void OnRequest(IAsyncResult asyncResult)
    {
        HttpListenerContext context = listener.EndGetContext(asyncResult);
        listener.BeginGetContext(OnRequest, null);
        string body = new StreamReader(context.Request.InputStream).ReadToEnd();
        int status = 200;
        JObject answer;
        try
        {
            answer = Answer(context.Request.Url.AbsolutePath, body);
            if (answer == null)
            {
                status = 404;
                answer = new JObject { ["error"] = "no such action" };
            }
        }
        catch (JsonException e)
        {
            status = 400;
            answer = new JObject { ["error"] = e.Message };
        }
        byte[] bytes = Encoding.UTF8.GetBytes(answer.ToString(Formatting.None));
        context.Response.StatusCode = status;
        context.Response.ContentType = "application/json";
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }

    private JObject Answer(string path, string body)
    {
        if (path != "/action/find" && path != "/action/insertOne")
            return null;
        JObject request = JObject.Parse(body);
        lock (collections)
        {
            string name = (string)request["collection"] ?? "";
            if (!collections.TryGetValue(name, out JArray documents))
                collections[name] = documents = new JArray();
            if (path == "/action/find")
                return new JObject { ["documents"] = documents.DeepClone() };
            string id = Guid.NewGuid().ToString("N");
            documents.Add(request["document"]);
            return new JObject { ["insertedId"] = id };
        }
    }
}
