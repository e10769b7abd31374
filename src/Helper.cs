/*
 * Shared utilities for the hooks: a DAPI client built from app settings, file reading and XML
 * caching with paths mapped through the current HTTP request, daily trace logs, SQL parameter
 * building and XSLT transforms. Every member that maps a path relies on HttpContext.Current, so
 * those members work only during a web request.
 */
using System.Web;
using System;
using System.IO;
using System.Xml;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Xml.Xsl;
using System.Xml.XPath;

public class Helper
{
    //Retrieve appropriate DirectaAPI. Assumes always using anonymous authentication unless DapiUser setting is available
    public Biomni.FrontOffice.Sdk.Services.Dapi.DirectaApi GetDapi()
    {
        Biomni.FrontOffice.Sdk.Services.Dapi.DirectaApi directaApi;
        // Basic authentication is used only when DapiUser is non-empty; DapiPassword is then
        // passed as it is read from the settings.
        if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["DapiUser"]))
        {
            directaApi =  Biomni.FrontOffice.Sdk.Services.Dapi.DirectaApi.CreateUsingBasicAuthentication(ConfigurationManager.AppSettings["DapiUrl"], ConfigurationManager.AppSettings["DapiUser"], ConfigurationManager.AppSettings["DapiPassword"]);
        } else
        {
            directaApi =  Biomni.FrontOffice.Sdk.Services.Dapi.DirectaApi.CreateUsingAnonymousAuthentication(ConfigurationManager.AppSettings["DapiUrl"]);
        }
        return directaApi;    
    }
    
    //Retrieve a file from the local path
    public string getFile(string fileName)
    {
        // The relative name is resolved against the current request, so "xml\\RUHConfig.xml" is
        // looked up under the web application's folder.
        string strfile_full = HttpContext.Current.Request.MapPath(fileName);
        StreamReader sr = new StreamReader(strfile_full);
        string str = sr.ReadToEnd();
        sr.Close();
        return str;
    }

    public string NormalisePath(string PathName)
    {
        // appends '\' to directory path if required
        if (!PathName.EndsWith("\\"))
        {
            PathName += "\\";
        }
        return PathName;
    }

    public SqlParameter CreateParameter<T>(string parameterName, SqlDbType parameterType, T parameterValue, int parameterSize)
    {
        SqlParameter cmdParam = new SqlParameter();
        cmdParam.ParameterName = parameterName;
        cmdParam.SqlDbType = parameterType;
        cmdParam.Value = parameterValue;
        // Size is applied only to VarChar and Char; for every other type, parameterSize is
        // ignored.
        if (parameterType == SqlDbType.VarChar | parameterType == SqlDbType.Char)
        {
            cmdParam.Size = parameterSize;
        }
        return cmdParam;
    }

    public void writeTrace(string Description, string Message)
    {
        // Tracing is on only when TraceLog is exactly the lowercase string "true"; any other
        // value, including "True", skips it.
        if (ConfigurationManager.AppSettings["TraceLog"] == "true")
        {
            writeToLog("\r\n---------------------------------------------------------------------\r\n" + System.DateTime.Now.ToLongTimeString() + " " + Description + ":\r\n" + Message + "\r\n---------------------------------------------------------------------\r\n");
        }
    }

    public void writeToLog(string LogText)
    {
        // One file per day. LogPath is joined directly to the date, so it needs its own trailing
        // separator (NormalisePath can add one).
        string _logpath = System.Configuration.ConfigurationManager.AppSettings["LogPath"] + System.DateTime.Now.ToString("yyyyMMdd") + ".log";
        string logpath = HttpContext.Current.Request.MapPath(_logpath);
        TextWriter writetext;
        try
        {
            writetext = File.AppendText(logpath);
            writetext.WriteLine(LogText);
            writetext.Close();
        }
        catch (Exception ex)
        {
            // Any write failure is rethrown as an ApplicationException, so a failing log also
            // fails the trace call and whatever called it.
            throw new ApplicationException("Error logging :" + ex.Message);
        }
    }

    public static XmlDocument getXMLDoc(string _file)
    {
        XmlDocument xPathdoc;
        string strfile = HttpContext.Current.Request.MapPath(_file);
        // The parsed document is cached under its mapped path with a file dependency, so editing
        // the file evicts it and the next call reloads it; callers share the cached instance.
        if (HttpContext.Current.Cache[strfile] == null)
        {
            xPathdoc = new XmlDocument();
            try
            {
                xPathdoc.Load(strfile);
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Error loading XML document from file " + strfile + ":" + ex.Message);
            }
            System.Web.Caching.CacheDependency fileDep = new System.Web.Caching.CacheDependency(strfile);
            HttpContext.Current.Cache.Insert(strfile, xPathdoc, fileDep);
        }
        else
        {
            xPathdoc = (XmlDocument)HttpContext.Current.Cache[strfile];
        }
        return xPathdoc;
    }

    private static XslCompiledTransform getXslTransform(string transformName)
    {
        XslCompiledTransform v_result = new XslCompiledTransform();
        XsltSettings xslt_settings = new XsltSettings();
        // Script blocks in the stylesheet are allowed, and the transform is loaded again on every
        // call.
        xslt_settings.EnableScript = true;
        string strXslName = HttpContext.Current.Request.MapPath(transformName);
        v_result.Load(strXslName, xslt_settings, null);
        return v_result;
    }

    public static XmlDocument getXslTransformation(string XsltName, XmlNode xNode, XsltArgumentList ArgList)
    {
        XmlDocument XDoc = new XmlDocument();
        XslCompiledTransform objTransform;
        objTransform = getXslTransform(XsltName);
        // Output goes straight into the new document through its navigator, and disposing the
        // writer completes the document before it is returned.
        using (XmlWriter wrt = XDoc.CreateNavigator().AppendChild())
        {
            objTransform.Transform(xNode,ArgList, wrt);
        }
        return XDoc;
    }
}
