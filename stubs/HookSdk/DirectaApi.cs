// Stands in for the host's SDK: its API client. The host's server is not rebuilt; its stand-in is a
// folder (the url) holding one file <requestId>.xml per request. Sign-in is not checked.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Biomni.FrontOffice.Sdk.Services.Dapi.Request.V5;

namespace Biomni.FrontOffice.Sdk.Services.Dapi
{
    public class DirectaApi
    {
        private readonly string store;
        private readonly string user;
        private readonly string password;

        private DirectaApi(string url, string user, string password)
        {
            // A relative url resolves against the site's root.
            store = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, url);
            this.user = user;
            this.password = password;
        }

        public static DirectaApi CreateUsingAnonymousAuthentication(string url)
        {
            return new DirectaApi(url, null, null);
        }

        public static DirectaApi CreateUsingBasicAuthentication(string url, string user, string password)
        {
            return new DirectaApi(url, user, password);
        }

        private string RequestFile(int requestId)
        {
            string file = Path.Combine(store, requestId + ".xml");
            if (!File.Exists(file))
                throw new ArgumentException("Request " + requestId + " not found");
            return file;
        }

        public object GetRequestV5(int requestId)
        {
            return XElement.Load(RequestFile(requestId));
        }

        // The meaning of the last argument is not known here; it has no effect.
        public void UpdateRequestFieldValues(int requestId, RequestFieldValues values, bool option)
        {
            string file = RequestFile(requestId);
            XElement request = XElement.Load(file);
            foreach (HeaderFieldValue value in values.HeaderValues)
                SetFieldValue(request, value.FieldCode, value.Value);
            foreach (ItemFieldValue value in values.ItemValues)
            {
                XElement item = request.Descendants(request.Name.Namespace + "RequestItem")
                    .First(i => (int)i.Element(request.Name.Namespace + "RequestItemID") == value.RequestItemId);
                SetFieldValue(item, value.FieldCode, value.Value);
            }
            request.Save(file);
        }

        // A value is stored as <FieldValue FieldCode="...">value</FieldValue>; a later one replaces it.
        private static void SetFieldValue(XElement owner, string fieldCode, string value)
        {
            XName name = owner.Name.Namespace + "FieldValue";
            XElement field = owner.Elements(name).FirstOrDefault(f => (string)f.Attribute("FieldCode") == fieldCode);
            if (field == null)
                owner.Add(field = new XElement(name, new XAttribute("FieldCode", fieldCode)));
            field.Value = value;
        }
    }
}
