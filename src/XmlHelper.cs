using System.Xml;

public class XmlHelper
{
    //Returns the text of the first node that xPath selects from node, or "" when it selects none
    public string GetElement(string xPath, XmlNode node, XmlNamespaceManager nsMgr)
    {
        XmlNode selected = node.SelectSingleNode(xPath, nsMgr);
        return selected == null ? "" : selected.InnerText;
    }
}
