// Stand-in for the licence web service that SolidEdgeSLU asks (https://cs.license-service.example and
// the cst. test name, /LicenseService/V1/WS?ACTION=...&REQUEST=...). It is a licence server, so it
// always refuses a licence: SLU_GL and SLU_DL get code Error with system message code 101201 (it knows
// no proxy code or sold-to id), a malformed or undecryptable request gets 101100, and no answer ever
// holds licence data. SLU_RH records the reported status in its log and is acknowledged.
// REQUEST is decrypted with the helper's own key scheme: its PKCSKeyGenerator and the key constants
// of its Utilities class, read from the built SolidEdgeSLU assembly.
// Usage: mono LicenseService.exe <server certificate .pfx> (listens on 127.0.0.1:443; stubs/license-service.sh).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using SolidEdgeSLU.Cryptography;

internal static class LicenseService
{
    private const string UnknownCodeOrSoldTo = "101201";
    private const string MalformedRequest = "101100";
    private static readonly string LogFile = Path.Combine(Path.GetTempPath(), "LicenseService.log");
    private static readonly object LogLock = new object();

    private static readonly Dictionary<string, string[]> FieldsOfAction = new Dictionary<string, string[]>
    {
        { "SLU_GL", new[] { "ID", "MN", "SYSN", "PRD", "PVR", "UVR", "TM" } },
        { "SLU_DL", new[] { "INST", "SYSN", "PRD", "PVR", "UVR", "TM" } },
        { "SLU_RH", new[] { "INST", "PRD", "SYSN", "PVR", "RPKY", "RPVL", "UVR", "TM" } },
    };

    private static void Main(string[] args)
    {
        var certificate = new X509Certificate2(args[0], "");
        var listener = new TcpListener(IPAddress.Loopback, 443);
        listener.Start();
        Log("listening on 127.0.0.1:443");
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            Task.Run(() => Serve(client, certificate));
        }
    }

    private static void Serve(TcpClient client, X509Certificate2 certificate)
    {
        try
        {
            using (client)
            using (var ssl = new SslStream(client.GetStream()))
            {
                ssl.AuthenticateAsServer(certificate, false, SslProtocols.Tls12, false);
                var reader = new StreamReader(ssl, Encoding.ASCII);
                string requestLine = reader.ReadLine() ?? "";
                while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                string[] parts = requestLine.Split(' ');
                string body = parts.Length == 3 && parts[0] == "GET" ? Answer(parts[1]) : null;
                string status = body == null ? "404 Not Found" : "200 OK";
                byte[] content = Encoding.ASCII.GetBytes(body ?? "");
                byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: text/xml\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n");
                ssl.Write(head, 0, head.Length);
                ssl.Write(content, 0, content.Length);
                ssl.Flush();
            }
        }
        catch (Exception ex)
        {
            Log("connection failed: " + ex.Message);
        }
    }

    /// <summary>The XML answer for one request target, null for a path that is not the service's.</summary>
    private static string Answer(string target)
    {
        int query = target.IndexOf('?');
        if (query < 0 || target.Substring(0, query) != "/LicenseService/V1/WS") { return null; }
        var parameters = HttpUtility.ParseQueryString(target.Substring(query + 1));
        string action = parameters["ACTION"] ?? "";
        Dictionary<string, string> fields = Decrypt(parameters["REQUEST"]);
        if (fields == null || !FieldsOfAction.ContainsKey(action) || FieldsOfAction[action].Any(name => !fields.ContainsKey(name)))
        {
            Log(action + ": malformed request refused");
            return Response("Error", "Malformed request", MalformedRequest);
        }
        if (action == "SLU_RH")
        {
            Log("SLU_RH: INST=" + fields["INST"] + " PRD=" + fields["PRD"] + " RPVL=" + fields["RPVL"]);
            return Response("Success", "Complete", "");
        }
        string who = action == "SLU_GL" ? "proxy code " + fields["ID"] : "sold-to id " + fields["INST"];
        Log(action + ": " + who + " not recognized, refused");
        return Response("Error", "The " + who + " is not recognized", UnknownCodeOrSoldTo);
    }

    /// <summary>The fields of REQUEST ("KEY:=VALUE||..."), null when it cannot be decrypted.</summary>
    private static Dictionary<string, string> Decrypt(string request)
    {
        try
        {
            Type utilities = typeof(PKCSKeyGenerator).Assembly.GetType("SolidEdgeSLU.Utilities");
            const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Static;
            var generator = new PKCSKeyGenerator((string)utilities.GetField("strPassword", Private).GetValue(null),
                (byte[])utilities.GetField("saltIV", Private).GetValue(null), (int)utilities.GetField("intIterationCount", Private).GetValue(null), 1);
            byte[] encrypted = Convert.FromBase64String(request);
            string text = Encoding.UTF8.GetString(generator.Decryptor.TransformFinalBlock(encrypted, 0, encrypted.Length));
            var fields = new Dictionary<string, string>();
            foreach (string field in text.Split(new[] { "||" }, StringSplitOptions.RemoveEmptyEntries))
            {
                int separator = field.IndexOf(":=");
                if (separator < 0) { return null; }
                fields[field.Substring(0, separator)] = field.Substring(separator + 2);
            }
            return fields;
        }
        catch (Exception)
        {
            return null;
        }
    }

    private static string Response(string code, string message, string systemCode)
    {
        const string data = "";
        byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(data));
        string checksum = string.Concat(hash.Select(b => b.ToString("x2")));
        return "<response><version>1.0</version><code>" + code + "</code><message_text>" + message + "</message_text><system_message_code>"
            + systemCode + "</system_message_code><data>" + data + "</data><checksum>" + checksum + "</checksum></response>";
    }

    private static void Log(string line)
    {
        lock (LogLock)
        {
            line = DateTime.Now.ToString("s") + " " + line;
            Console.WriteLine(line);
            File.AppendAllText(LogFile, line + Environment.NewLine);
        }
    }
}
