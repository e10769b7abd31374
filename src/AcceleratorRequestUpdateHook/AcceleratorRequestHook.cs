/*
 * Fills Front Office request fields from per-client rules in xml\RUHConfig.xml whenever one of
 * four host hooks fires. Each hook class builds a fresh
 * AcceleratorRequestUpdateHookBusinessObjects and calls ProcessRequestUpdateHook with the request
 * id and the hook's parameter string as the client id. That method fetches the request XML through
 * the DAPI and finds every RUHConfig entry whose ClientID matches. It collects header and per-item
 * values from SQL queries and XPath mappings into one RequestFieldValues batch, which is written
 * back in a single update call. Placeholders such as {n:Path} or {l:Path|Key} are resolved by
 * ProcessXPath, and CreateSqlCommand turns them into numbered SQL parameters.
 */
using System;
using System.Data.SqlClient;
using System.Xml;
using System.Linq;
using Biomni.FrontOffice.Sdk.Adapters.RequestUpdate.V71;
using Biomni.FrontOffice.Sdk.Adapters.Fulfillment.V80;
using Biomni.FrontOffice.Sdk.Adapters.RequestUiFieldChanged.V80;
using Biomni.FrontOffice.Sdk.Services.Dapi.Request.V5;
using Biomni.FrontOffice.Sdk.Adapters.RequestEventHook.V84;

namespace AcceleratorRequestUpdateHook
{
    public class AcceleratorRequestUpdateHookBusinessObjects
    {
        /// <summary>
        /// Shared by every method here; it supplies the DAPI client, config file reading and trace
        /// logging.
        /// </summary>
        private Helper hp = new Helper();

        /// <summary>
        /// Within one matching configuration, values are added in a fixed order: header SQL, header
        /// XPath mappings, line SQL, then line XPath mappings.
        /// </summary>
        public void ProcessRequestUpdateHook(int requestId, string clientIdentifier)
        {
            string sqlStatement = "";
            XmlHelper xmlHelper = new XmlHelper();
            var dapi = hp.GetDapi();
            var requestFieldValues = new RequestFieldValues();

            XmlDocument xmlRequest = new XmlDocument();
            // The request is fetched once and re-parsed as XML so that paths with the "n" prefix
            // can address its schema namespace.
            xmlRequest.LoadXml(dapi.GetRequestV5(requestId).ToString());
            hp.writeTrace("Received From Front Office", xmlRequest.OuterXml);

            XmlNamespaceManager nsMgrRequest = new XmlNamespaceManager(xmlRequest.NameTable);
            nsMgrRequest.AddNamespace("n", "http://www.biomni.com/Schemas");

            XmlDocument xmlConfig = new XmlDocument();
            // getFile maps the path against the current HTTP request, so this only works inside a
            // web request.
            xmlConfig.LoadXml(hp.getFile("xml\\RUHConfig.xml"));
            XmlNamespaceManager nsMgrConfig = new XmlNamespaceManager(xmlConfig.NameTable);
            nsMgrConfig.AddNamespace("n", "http://www.biomni.com/Schemas");
            XmlNodeList clientConfigurations = xmlConfig.GetElementsByTagName("RUHConfig");

            // This check runs after the request and config are loaded, so a failing fetch or a
            // missing config file is reported before an empty client id is.
            if (string.IsNullOrEmpty(clientIdentifier))
            {
                throw new ApplicationException("Client Id is empty!");
            }

            bool clientFound = false;

            // Every entry with a matching ClientID is processed, not just the first, so two
            // entries for one client both add their values.
            foreach (XmlNode clientConfiguration in clientConfigurations)
            {
                if (xmlHelper.GetElement("n:ClientID", clientConfiguration, nsMgrConfig) == clientIdentifier)
                {
                    clientFound = true;
                    // An empty header SQL statement skips the database step, but the header XPath
                    // mappings below still run.
                    sqlStatement = xmlHelper.GetElement("n:Header/n:SQLStatement", clientConfiguration, nsMgrConfig);

                    if (!string.IsNullOrEmpty(sqlStatement))
                    {
                        SqlDataReader dr = null;
                        SqlConnection sHeader = null;

                        try
                        {
                            sHeader = new SqlConnection(xmlHelper.GetElement("n:SQLConnectionString", clientConfiguration, nsMgrConfig));
                            sHeader.Open();
                            // Header SQL gets no item document, so an l: placeholder in it
                            // resolves to an empty string.
                            var mySqlCommand = CreateSqlCommand(sqlStatement, xmlRequest, nsMgrRequest, null, null, sHeader);
                            hp.writeTrace("Running SQL Statement", mySqlCommand.CommandText);
                            mySqlCommand.CommandType = System.Data.CommandType.Text;
                            dr = mySqlCommand.ExecuteReader();
                        }
                        catch (Exception ex)
                        {
                            // LogAndThrow always throws an ApplicationException carrying the
                            // original message, so the hook call fails and nothing is sent to the
                            // DAPI.
                            sHeader?.Close();
                            LogAndThrow("Error Running SQL Statement", ex);
                            return;
                        }

                        if (dr.HasRows)
                        {
                            while (dr.Read())
                            {
                                // Each non-null column becomes a header field whose code is the
                                // column name, and every row adds its values again. For example, a
                                // row with Cost=' 12 ' and Owner=NULL adds only Cost, with the
                                // value "12".
                                for (int i = 0; i < dr.FieldCount; i++)
                                {
                                    var newColumn = dr.GetName(i);
                                    if (!dr.IsDBNull(i))
                                    {
                                        var newValue = dr[i].ToString().Trim();
                                        requestFieldValues.AddHeaderFieldValue(new HeaderFieldValue(newColumn, newValue));
                                    }
                                }
                            }
                        }
                        dr.Close();
                        sHeader.Close();
                    }

                    // Each mapping pairs an XPathStatement with a target RequestFieldCode; the
                    // path is resolved against the whole request only, because no item document is
                    // passed.
                    XmlNodeList xPathMappings = clientConfiguration.SelectNodes("n:Header/n:XPathMaps/n:XPathMapping", nsMgrConfig);
                    foreach (XmlNode xPathMapping in xPathMappings)
                    {
                        var xpathStatement = xmlHelper.GetElement("n:XPathStatement", xPathMapping, nsMgrConfig);
                        requestFieldValues.AddHeaderFieldValue(xmlHelper.GetElement("n:RequestFieldCode", xPathMapping, nsMgrConfig), ProcessXPath(xmlRequest, nsMgrRequest, null, null, xpathStatement));
                    }

                    // Process Line
                    sqlStatement = xmlHelper.GetElement("n:Line/n:SQLStatement", clientConfiguration, nsMgrConfig);
                    // The items are collected once and reused by both the line SQL pass and the
                    // line XPath pass.
                    XmlNodeList RequestItems = xmlRequest.GetElementsByTagName("RequestItem");

                    if (!string.IsNullOrEmpty(sqlStatement) && RequestItems.Count > 0)
                    {
                        // One connection serves every item's query and is disposed by the using
                        // declaration when the enclosing block ends.
                        using var sLine = new SqlConnection(xmlHelper.GetElement("n:SQLConnectionString", clientConfiguration, nsMgrConfig));
                        sLine.Open();

                        foreach (XmlNode RequestItem in RequestItems)
                        {
                            // Copying the item into its own document lets "l:" paths such as
                            // l:Quantity resolve against that one item rather than the whole
                            // request.
                            XmlDocument xmlRequestItem = new XmlDocument();
                            xmlRequestItem.LoadXml(RequestItem.OuterXml);
                            XmlNamespaceManager nsMgrRequestItem = new XmlNamespaceManager(xmlRequestItem.NameTable);
                            nsMgrRequestItem.AddNamespace("l", "http://www.biomni.com/Schemas");

                            var myLineSqlCommand = CreateSqlCommand(sqlStatement, xmlRequest, nsMgrRequest, xmlRequestItem, nsMgrRequestItem, sLine);

                            hp.writeTrace("Running SQL Statement", myLineSqlCommand.CommandText);

                            myLineSqlCommand.CommandType = System.Data.CommandType.Text;
                            SqlDataReader drLine = null;
                            try
                            {
                                drLine = myLineSqlCommand.ExecuteReader();
                            }
                            catch (Exception ex)
                            {
                                LogAndThrow("Error Running SQL Statement", ex);
                                return;
                            }

                            if (drLine.HasRows)
                            {
                                while (drLine.Read())
                                {
                                    for (int i = 0; i < drLine.FieldCount; i++)
                                    {
                                        var newColumn = drLine.GetName(i);
                                        if (!drLine.IsDBNull(i))
                                        {
                                            var newValue = drLine[i].ToString().Trim();
                                            // The item id is read from the item node of the full
                                            // request with the "n" prefix; a value that is not an
                                            // integer makes Int32.Parse throw.
                                            requestFieldValues.AddItemFieldValue(new ItemFieldValue(Int32.Parse(xmlHelper.GetElement("n:RequestItemID", RequestItem, nsMgrRequest)), newColumn, newValue));
                                        }
                                    }
                                }
                            }
                            drLine.Close();
                        }
                        sLine.Close();
                    }

                    // Line XPath mappings run for each item even when there is no line SQL
                    // statement; with no RequestItem elements, nothing is added.
                    xPathMappings = clientConfiguration.SelectNodes("n:Line/n:XPathMaps/n:XPathMapping", nsMgrConfig);

                    foreach (XmlNode RequestItem in RequestItems)
                    {
                        XmlDocument xmlRequestItem = new XmlDocument();
                        xmlRequestItem.LoadXml(RequestItem.OuterXml);
                        XmlNamespaceManager nsMgrRequestItem = new XmlNamespaceManager(xmlRequestItem.NameTable);
                        nsMgrRequestItem.AddNamespace("l", "http://www.biomni.com/Schemas");

                        foreach (XmlNode xPathMapping in xPathMappings)
                        {
                            var xpathStatement = xmlHelper.GetElement("n:XPathStatement", xPathMapping, nsMgrConfig);

                            requestFieldValues.AddItemFieldValue(new ItemFieldValue(Int32.Parse(xmlHelper.GetElement("n:RequestItemID", RequestItem, nsMgrRequest)), xmlHelper.GetElement("n:RequestFieldCode", xPathMapping, nsMgrConfig), ProcessXPath(xmlRequest, nsMgrRequest, xmlRequestItem, nsMgrRequestItem, xpathStatement)));
                        }
                    }
                }
            }
            // No update call is made when nothing was collected, so a request with no matching
            // client is never touched.
            if (requestFieldValues.Count > 0)
            {
                try
                {
                    dapi.UpdateRequestFieldValues(requestId, requestFieldValues, true);
                }
                catch (Exception ex)
                {
                    LogAndThrow("Error Updating Field:", ex);
                }
            }
            // This is raised after any update. An unmatched client therefore leaves the request
            // unchanged but still fails the hook.
            if (!clientFound)
            {
                hp.writeTrace(String.Format("Client Id:{0}", clientIdentifier), "Not found in configuration file");
                throw new ApplicationException(String.Format("Client Id:{0} not found in configuration file", clientIdentifier));
            }
        }

        /// <summary>
        /// Writes the failure to the trace log when tracing is enabled, then throws a new
        /// ApplicationException of the form "message, inner message" without the original exception
        /// attached.
        /// </summary>
        private void LogAndThrow(string message, Exception ex)
        {
            hp.writeTrace(message, ex.Message);
            throw new ApplicationException(String.Format("{0}, {1}", message, ex.Message));
        }

        /// <summary>
        /// Resolves one placeholder to a string. Braces are stripped first, and any text after a
        /// '|' is taken as the element name to read from inline XML. For example,
        /// "{n:Supplier|Code}" reads n:Supplier from the request, and if that value starts with
        /// "&lt;Rows", the text of its first Code element is returned. A path that starts with
        /// neither n: nor l: (in any case), or an l: path with no item document, returns an empty
        /// string. isSQL doubles single quotes.
        /// </summary>
        private string ProcessXPath(XmlDocument xmlRequest, XmlNamespaceManager nsMgrRequest, XmlDocument xmlLine,
            XmlNamespaceManager nsMgrLine, string xPath, bool isSQL = false)
        {
            XmlHelper xmlHelper = new XmlHelper();
            string result = "";
            string resultKeyXpath = null;

            xPath = xPath.Replace("{", "").Replace("}", "");
            if (xPath.Contains('|'))
            {
                // Only the second segment is used as the key. For example, "a|b|c" gives the key
                // "b", and the path left after the removal is "a|c".
                resultKeyXpath = xPath.Split('|')[1];
                xPath = xPath.Replace("|" + resultKeyXpath, "");
            }

            if (xPath.ToUpper().StartsWith("N:")) //Header
            {
                result = xmlHelper.GetElement(xPath, xmlRequest, nsMgrRequest);
            }

            if (xPath.ToUpper().StartsWith("L:") && xmlLine != null) //Line
            {
                result = xmlHelper.GetElement(xPath, xmlLine, nsMgrLine);
            }

            // The inline XML is expected to have a Rows root. Without an explicit key, its
            // KeyColumnName attribute names the element whose first occurrence supplies the value.
            if (result.StartsWith("<Rows")) //This is inline XML. This means that the value is comming from an XML.
            {
                XmlDocument internalXMLDoc = new XmlDocument();
                internalXMLDoc.LoadXml(result);
                if (resultKeyXpath == null)
                {
                    resultKeyXpath = internalXMLDoc.GetElementsByTagName("Rows")[0].Attributes["KeyColumnName"].InnerText;
                }
                result = internalXMLDoc.GetElementsByTagName(resultKeyXpath)[0].InnerText;
            }

            if (isSQL)
                result = result.Replace("'", "''");

            return result;
        }

        private SqlCommand CreateSqlCommand(string sqlStatement, XmlDocument xmlRequest, XmlNamespaceManager nsMgrRequest, XmlDocument lineXml, XmlNamespaceManager nsMgrLine, SqlConnection connection)
        {
            var command = new SqlCommand();
            command.Connection = connection;
            var commandText = new System.Text.StringBuilder();
            bool inLiteral = false;
            int counter = 0;
            while (counter < sqlStatement.Length)
            {
                char current = sqlStatement[counter];
                int closing = current == '{' ? sqlStatement.IndexOf('}', counter + 1) : -1;
                if (closing < 0)
                {
                    // Each single quote flips the literal state, so a doubled quote '' inside a
                    // literal flips it twice and leaves it unchanged.
                    if (current == '\'')
                        inLiteral = !inLiteral;
                    commandText.Append(current);
                    counter++;
                    continue;
                }
                string placeholder = sqlStatement.Substring(counter + 1, closing - counter - 1);
                // The name comes from the current parameter count, so names are unique and
                // numbered from zero; a repeated placeholder adds a second parameter.
                string parameterName = "@RequestValue" + command.Parameters.Count;
                command.Parameters.AddWithValue(parameterName, ProcessXPath(xmlRequest, nsMgrRequest, lineXml, nsMgrLine, placeholder));
                commandText.Append(inLiteral ? "' + " + parameterName + " + '" : parameterName);
                counter = closing + 1;
            }
            command.CommandText = commandText.ToString();
            return command;
        }

        /// <summary>
        /// Substitutes resolved values straight into the SQL text, with single quotes doubled.
        /// Scanning walks the unchanged input while replacements go into a copy, and Replace swaps
        /// every occurrence of the same placeholder at once. For example, "WHERE Name = '{n:Name}'"
        /// with the value A'B gives "WHERE Name = 'A''B'". An empty statement is returned as it is.
        /// </summary>
        public string ParseSQLStatment(string sqlStatement, XmlDocument xmlRequest, XmlNamespaceManager nsMgrRequest, XmlDocument lineXml, XmlNamespaceManager nsMgrLine)
        {
            bool blnMore = true; //do while true
            int counter = 0; //keep track of current character in string

            string tempString;
            string origVal = sqlStatement;

            if (origVal.Length > 0)
            {
                string workVal = origVal;
                while (blnMore)
                {
                    if (workVal.Substring(counter, 1) == "{")
                    {
                        counter = counter + 1;
                        // The placeholder text runs from just after '{' to the next '}'; scanning
                        // then continues from inside it, where only another '{' would act.
                        tempString = workVal.Substring(counter, workVal.IndexOf("}", counter) - counter);

                        origVal = origVal.Replace("{" + tempString + "}", ProcessXPath(xmlRequest, nsMgrRequest, lineXml, nsMgrLine, tempString, true));
                    }
                    else
                    {
                        counter = counter + 1;
                    }
                    if (counter >= workVal.Length)
                    {
                        blnMore = false;
                    }
                }
            }
            return origVal;
        }
    }

    /// <summary>
    /// The configured field parameters are used as the client id, and an empty FieldMessage is
    /// returned once the update finishes.
    /// </summary>
    public class FieldChangedUpdateHook : WebServiceUIFieldChangedHookBase
    {
        protected override FieldMessage ProcessUIFieldChanged(UIFieldChangedSettings uIFieldChangedSettings)
        {
            var businessObjects = new AcceleratorRequestUpdateHookBusinessObjects();
            businessObjects.ProcessRequestUpdateHook(uIFieldChangedSettings.RequestId.Value, uIFieldChangedSettings.FieldParameters);
            return new FieldMessage();
        }
    }

    public class FulfilmentHook : WebServiceFulfillmentHookBase
    {
        /// <summary>
        /// Returns a fresh GUID string after the update; nothing from the processing feeds into it.
        /// </summary>
        protected override string RequestFulfillment(FulfillmentHookSettings settings)
        {
            var businessObjects = new AcceleratorRequestUpdateHookBusinessObjects();
            businessObjects.ProcessRequestUpdateHook(settings.RequestId, settings.Parameters);
            return Guid.NewGuid().ToString();
        }
    }

    public class RequestEventHook : WebServiceRequestEventHookBase
    {
        /// <summary>
        /// The event's Parameters serve as the client id, and the update finishes before the base
        /// OnLoad result is returned.
        /// </summary>
        public override RequestEventHookResult OnLoad(RequestEventHook<RequestEventHookEventOnLoad> requestEventHook)
        {
            var businessObjects = new AcceleratorRequestUpdateHookBusinessObjects();
            businessObjects.ProcessRequestUpdateHook(requestEventHook.Request.Id, requestEventHook.Event.Parameters);
            return base.OnLoad(requestEventHook);
        }
    }

    public class RequestUpdateHook : WebServiceRequestUpdateHookBase
    {
        /// <summary>
        /// The client identifier passed in by the host selects the RUHConfig entry to apply.
        /// </summary>
        protected override void ProcessUpdateHook(int requestId, string clientIdentifier, string directaAPIUrl)
        {
            var businessObjects = new AcceleratorRequestUpdateHookBusinessObjects();
            businessObjects.ProcessRequestUpdateHook(requestId, clientIdentifier);
        }
    }
}
