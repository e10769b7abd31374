/*
 * Builds a throwaway site under the temp folder by copying the site's root, bin and xml files, and
 * leaves logs and requests empty. It then overwrites RUHConfig.xml with five client entries and
 * writes a SQLite script, an XSL and a Check.ashx handler. The repo's start script is launched on
 * a free port, and the first line it prints becomes the base URL for Get and Call. Store writes
 * request files that the hooks then update, and Field reads the written values back. Dispose stops
 * the server and deletes the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Xml.Linq;

// A copy of the site, with its own store, config and a test handler, served by the README's start command.
public class SiteFixture : IDisposable
{
    static readonly XNamespace N = "http://www.biomni.com/Schemas";
    public readonly string Root = Path.Combine(Path.GetTempPath(), "hooksite-" + Guid.NewGuid().ToString("N"));
    readonly string url;
    readonly Process server;

    public SiteFixture()
    {
        // The test assembly is assumed to run five folders below the repo root.
        string repo = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../.."));
        string site = Path.Combine(repo, "src/AcceleratorRequestUpdateHook");
        // The empty name copies the site's top-level files; logs and requests are only created.
        foreach (string dir in new[] { "", "bin", "xml", "logs", "requests" })
        {
            Directory.CreateDirectory(Path.Combine(Root, dir));
            if (dir != "logs" && dir != "requests")
                foreach (string file in Directory.GetFiles(Path.Combine(site, dir)))
                    File.Copy(file, Path.Combine(Root, dir, Path.GetFileName(file)));
        }
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        // One pooled connection: a call that does not release it makes the next one time out.
        string sql = "Server=127.0.0.1," + (port + 2) + ";User Id=test;Password=test;Max Pool Size=1;Connect Timeout=2";
        // Five entries: MAPS (maps only), SQL (header and line queries), LITERAL (a placeholder
        // inside quotes), BROKEN (a failing header query plus a map) and BROKENLINE (only a
        // failing line query).
        File.WriteAllText(Path.Combine(Root, "xml/RUHConfig.xml"), "<RUHConfigs xmlns='http://www.biomni.com/Schemas'>"
            + Entry("MAPS", "", "", Maps("CUSTOMER", "{n:Request/n:Customer}", "PRODUCT", "{n:Request/n:Product}",
                "PRODUCT_NAME", "{n:Request/n:Product|Name}", "LINE_IN_HEADER", "{l:RequestItem/l:ProductCode}"),
                "", Maps("CODE", "{l:RequestItem/l:ProductCode}"))
            + Entry("SQL", sql, "SELECT Region AS REGION, Note AS NOTE FROM Customers WHERE Name = {n:Request/n:Customer}", "",
                "SELECT Description AS DESCRIPTION FROM Products WHERE Code = {l:RequestItem/l:ProductCode}", "")
            + Entry("LITERAL", sql, "SELECT Region FROM Customers WHERE Name = 'Customer {n:Request/n:Customer}'", "", "", "")
            + Entry("BROKEN", sql, "SELECT Region FROM Missing WHERE Name = {n:Request/n:Customer}", Maps("CUSTOMER", "{n:Request/n:Customer}"), "", "")
            + Entry("BROKENLINE", sql, "", "", "SELECT Description FROM Missing WHERE Code = {l:RequestItem/l:ProductCode}", "")
            + "</RUHConfigs>");
        // The rows match what Store writes: customer Acme Ltd and products P1 and P2.
        File.WriteAllText(Path.Combine(Root, "test.sql"), "CREATE TABLE Customers (Name TEXT, Region TEXT, Note TEXT);"
            + "INSERT INTO Customers VALUES ('Acme Ltd', 'North', NULL);"
            + "CREATE TABLE Products (Code TEXT, Description TEXT); INSERT INTO Products VALUES ('P1', 'Widget'), ('P2', 'Gadget');");
        File.WriteAllText(Path.Combine(Root, "xml/test.xsl"), "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'>"
            + "<xsl:template match='/'><out><xsl:value-of select='//b'/></out></xsl:template></xsl:stylesheet>");
        // The site compiles this handler on request; it calls the static getXMLDoc twice so that
        // the test can compare the two references.
        File.WriteAllText(Path.Combine(Root, "Check.ashx"), @"<%@ WebHandler Language=""C#"" Class=""Check"" %>
using System.Web;
using System.Xml;
public class Check : IHttpHandler {
    public bool IsReusable { get { return false; } }
    public void ProcessRequest(HttpContext context) {
        XmlDocument first = Helper.getXMLDoc(""xml\\RUHConfig.xml"");
        XmlDocument input = new XmlDocument();
        input.LoadXml(""<a><b>transformed</b></a>"");
        context.Response.Write(new Helper().getFile(""xml\\RUHConfig.xml"") + ""~"" + first.DocumentElement.LocalName + ""~""
            + object.ReferenceEquals(first, Helper.getXMLDoc(""xml\\RUHConfig.xml"")) + ""~""
            + Helper.getXslTransformation(""xml\\test.xsl"", input, null).OuterXml);
    }
}");
        // The start script gets the port, the site root and the SQL script to run once.
        server = Process.Start(new ProcessStartInfo("bash", Path.Combine(repo, "start") + " " + port + " " + Root + " " + Path.Combine(Root, "test.sql"))
            { UseShellExecute = false, RedirectStandardOutput = true });
        // This blocks until the script prints its first line; paths are appended to it directly,
        // so that line must end with a slash.
        url = server.StandardOutput.ReadLine();
    }

    /// <summary>
    /// Builds one RUHConfig element; an empty argument gives an empty element.
    /// </summary>
    public static string Entry(string clientId, string connection, string headerSql, string headerMaps, string lineSql, string lineMaps)
    {
        return "<RUHConfig><ClientID>" + clientId + "</ClientID><SQLConnectionString>" + connection + "</SQLConnectionString><Header><SQLStatement>"
            + headerSql + "</SQLStatement><XPathMaps>" + headerMaps + "</XPathMaps></Header><Line><SQLStatement>" + lineSql
            + "</SQLStatement><XPathMaps>" + lineMaps + "</XPathMaps></Line></RUHConfig>";
    }

    /// <summary>
    /// Takes pairs: an even index is a field code and the next one is its XPath.
    /// </summary>
    public static string Maps(params string[] codesAndPaths)
    {
        string maps = "";
        for (int i = 0; i < codesAndPaths.Length; i += 2)
            maps += "<XPathMapping><RequestFieldCode>" + codesAndPaths[i] + "</RequestFieldCode><XPathStatement>" + codesAndPaths[i + 1] + "</XPathStatement></XPathMapping>";
        return maps;
    }

    // Puts a sample request with two items into the store, as the host holds it.
    public void Store(int requestId)
    {
        // Product's value is Rows markup held as text, so it is escaped in the file and reaches
        // the site as text content.
        new XElement(N + "Request", new XElement(N + "RequestID", requestId), new XElement(N + "Customer", "Acme Ltd"),
            new XElement(N + "Product", "<Rows KeyColumnName=\"Code\"><Code>P1</Code><Name>Widget</Name></Rows>"),
            new XElement(N + "RequestItems",
                new XElement(N + "RequestItem", new XElement(N + "RequestItemID", 1), new XElement(N + "ProductCode", "P1")),
                new XElement(N + "RequestItem", new XElement(N + "RequestItemID", 2), new XElement(N + "ProductCode", "P2"))))
            .Save(Path.Combine(Root, "requests", requestId + ".xml"));
    }

    // The value that the hooks wrote to the stored request (itemId 0: the header), or null.
    public string Field(int requestId, string fieldCode, int itemId = 0)
    {
        // Header values are FieldValue children of Request, and item values are FieldValue
        // children of the matching RequestItem; an unknown item id makes Single throw.
        XElement owner = XElement.Load(Path.Combine(Root, "requests", requestId + ".xml"));
        if (itemId != 0)
            owner = owner.Descendants(N + "RequestItem").Single(i => (int)i.Element(N + "RequestItemID") == itemId);
        return owner.Elements(N + "FieldValue").Where(f => (string)f.Attribute("FieldCode") == fieldCode).Select(f => f.Value).SingleOrDefault();
    }

    public string Read(string path)
    {
        return File.ReadAllText(Path.Combine(Root, path));
    }

    // The trace log writes one file a day under LogPath.
    public string TodaysLog()
    {
        // Today's file is named by the local date as yyyyMMdd.
        return Read("logs/" + DateTime.Now.ToString("yyyyMMdd") + ".log");
    }

    public string Get(string path)
    {
        using (var client = new WebClient())
            return client.DownloadString(url + path);
    }

    // Calls a hook as the host does; a SOAP fault's text is returned too.
    public string Call(string hook, string method, string body)
    {
        using (var client = new WebClient())
        {
            client.Headers["Content-Type"] = "text/xml; charset=utf-8";
            // tempuri.org is the namespace that ASP.NET web services use when none is set.
            client.Headers["SOAPAction"] = "\"http://tempuri.org/" + method + "\"";
            try
            {
                return client.UploadString(url + hook + ".asmx", "<soap:Envelope xmlns:soap='http://schemas.xmlsoap.org/soap/envelope/'><soap:Body><"
                    + method + " xmlns='http://tempuri.org/'>" + body + "</" + method + "></soap:Body></soap:Envelope>");
            }
            catch (WebException ex)
            {
                // WebClient throws on the error status that comes with a fault, so the body is
                // read from the exception's response.
                return new StreamReader(ex.Response.GetResponseStream()).ReadToEnd();
            }
        }
    }

    public string RequestUpdated(int requestId, string clientId)
    {
        // Only requestId and clientIdentifier are sent; directaAPIUrl is left out.
        return Call("RequestUpdateHook", "RequestUpdated", "<requestId>" + requestId + "</requestId><clientIdentifier>" + clientId + "</clientIdentifier>");
    }

    public void Dispose()
    {
        // kill sends SIGTERM to the bash process; the folder is deleted only after it has exited.
        Process.Start("kill", server.Id.ToString()).WaitForExit();
        server.WaitForExit();
        Directory.Delete(Root, true);
    }
}
