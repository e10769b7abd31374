/*
 * Each test stores a sample request under its own id through the shared SiteFixture, calls a hook
 * over SOAP, then reads the request file back to check the FieldValue elements the hook wrote.
 * Distinct ids (2001 to 2007, 2101 to 2105) keep the tests from touching each other's files,
 * because xUnit builds one SiteFixture for the whole class. Tests on SQL entries also depend on
 * the fixture's SQLite script and its one-connection pool. One test instead fetches the fixture's
 * Check.ashx handler to inspect the site's file helpers.
 */
using System;
using System.IO;
using Xunit;

// The four hooks and the rules they rest on, called by SOAP through the site as the start command serves it.
public class HostTests : IClassFixture<SiteFixture>
{
    readonly SiteFixture site;

    public HostTests(SiteFixture site)
    {
        this.site = site;
    }

    /// <summary>
    /// These values come from the fixture's MAPS entry: CUSTOMER from the header path, and CODE
    /// from each item's ProductCode, which Store sets to P1 for item 1 and P2 for item 2.
    /// </summary>
    void AssertMappedValuesWritten(int requestId)
    {
        Assert.Equal("Acme Ltd", site.Field(requestId, "CUSTOMER"));
        Assert.Equal("P1", site.Field(requestId, "CODE", 1));
        Assert.Equal("P2", site.Field(requestId, "CODE", 2));
    }

    [Fact]
    public void RequestUpdateHookWritesTheMappedValues()
    {
        site.Store(2001);
        // Call returns a fault's text as well, so the response element's name is what shows the
        // call succeeded.
        Assert.Contains("<RequestUpdatedResponse", site.RequestUpdated(2001, "MAPS"));
        AssertMappedValuesWritten(2001);
    }

    [Fact]
    public void FulfilmentHookAnswersANewGuid()
    {
        site.Store(2002);
        // The child element names match the properties of the settings class that the hook
        // receives.
        string answer = site.Call("FulfilmentHook", "FulfilRequest", "<settings><RequestId>2002</RequestId><Parameters>MAPS</Parameters></settings>");
        // Index 1 is the text between the result tags; if the tags are missing, Split gives one
        // element and the test fails on the index.
        string result = answer.Split(new[] { "<FulfilRequestResult>", "</FulfilRequestResult>" }, StringSplitOptions.None)[1];
        Assert.True(Guid.TryParse(result, out _), answer);
        AssertMappedValuesWritten(2002);
    }

    [Fact]
    public void FieldChangedHookAnswersAFieldMessage()
    {
        site.Store(2003);
        // A self-closing result element means an empty FieldMessage came back.
        Assert.Contains("<UIFieldChangedResult />", site.Call("FieldChangedUpdateHook", "UIFieldChanged",
            "<settings><RequestId>2003</RequestId><FieldParameters>MAPS</FieldParameters></settings>"));
        AssertMappedValuesWritten(2003);
    }

    [Fact]
    public void RequestEventHookOnLoadAnswersAResult()
    {
        site.Store(2004);
        Assert.Contains("<RequestLoadedResult />", site.Call("RequestEventHook", "RequestLoaded",
            "<requestEventHook><Request><Id>2004</Id></Request><Event><Parameters>MAPS</Parameters></Event></requestEventHook>"));
        AssertMappedValuesWritten(2004);
    }

    [Fact]
    public void EmptyAndUnknownClientIdsAreRefusedAndNothingIsWritten()
    {
        site.Store(2005);
        // Comparing the file's text before and after shows that no update reached the store, since
        // an update rewrites the file.
        string stored = site.Read("requests/2005.xml");
        Assert.Contains("Client Id is empty!", site.RequestUpdated(2005, ""));
        Assert.Contains("Client Id:NOBODY not found in configuration file", site.RequestUpdated(2005, "NOBODY"));
        Assert.Equal(stored, site.Read("requests/2005.xml"));
    }

    [Fact]
    public void RowsValuesAreReplacedByTheKeyedElementAndLinePathsInTheHeaderAreEmpty()
    {
        // Store puts a Rows fragment keyed on Code into Product. The test expects a plain path to
        // give the keyed element's text (P1), a path ending in "|Name" to give that element
        // (Widget), and a line path (l:) in the header map to give an empty value.
        site.Store(2006);
        site.RequestUpdated(2006, "MAPS");
        Assert.Equal("P1", site.Field(2006, "PRODUCT"));
        Assert.Equal("Widget", site.Field(2006, "PRODUCT_NAME"));
        Assert.Equal("", site.Field(2006, "LINE_IN_HEADER"));
    }

    [Fact]
    public void TraceLogHoldsTheReceivedRequestInTheDaysFile()
    {
        site.Store(2007);
        site.RequestUpdated(2007, "MAPS");
        string log = site.TodaysLog();
        // The request is logged after a "Received From Front Office:" line, as the stored XML
        // starting with its RequestID.
        Assert.Contains("Received From Front Office:\r\n<Request xmlns=\"http://www.biomni.com/Schemas\"><RequestID>2007</RequestID>", log);
    }

    [Fact]
    public void SiteFilesAreReadParsedOnceAndTransformedWithinARequest()
    {
        // Check.ashx writes four parts joined by "~": the file text, the root's local name,
        // whether a second getXMLDoc call returned the same object, and the XSL output.
        string[] answer = site.Get("Check.ashx").Split('~');
        Assert.Equal(site.Read("xml/RUHConfig.xml"), answer[0]);
        Assert.Equal("RUHConfigs", answer[1]);
        Assert.Equal("True", answer[2]);
        Assert.Equal("<out>transformed</out>", answer[3]);
    }

    [Fact]
    public void HeaderAndLineSqlColumnsAreWrittenAsHeaderAndItemValues()
    {
        // The Acme Ltd row has Region North and a NULL Note, so a NULL column is expected to write
        // no field value at all; the line statement runs once per item, giving P1 Widget and P2
        // Gadget.
        site.Store(2101);
        site.RequestUpdated(2101, "SQL");
        Assert.Equal("North", site.Field(2101, "REGION"));
        Assert.Null(site.Field(2101, "NOTE"));
        Assert.Equal("Widget", site.Field(2101, "DESCRIPTION", 1));
        Assert.Equal("Gadget", site.Field(2101, "DESCRIPTION", 2));
    }

    [Fact]
    public void PlaceholderInsideAQuotedLiteralIsJoinedAsAParameter()
    {
        site.Store(2102);
        // Only the logged statement is checked: the quoted text around the placeholder is expected
        // to be split off and joined to @RequestValue0 with "+".
        site.RequestUpdated(2102, "LITERAL");
        string log = site.TodaysLog();
        Assert.Contains("Running SQL Statement:\r\nSELECT Region FROM Customers WHERE Name = 'Customer ' + @RequestValue0 + ''\r\n", log);
    }

    [Fact]
    public void FailingSqlIsReportedAndNothingIsWritten()
    {
        site.Store(2103);
        string stored = site.Read("requests/2103.xml");
        // The pool holds one connection, so each call fails the same way only if the one before released it.
        foreach (string clientId in new[] { "BROKEN", "BROKEN", "BROKENLINE", "BROKENLINE" })
            Assert.Contains("Error Running SQL Statement, SQLite Error 1: 'no such table: Missing'", site.RequestUpdated(2103, clientId));
        Assert.Equal(stored, site.Read("requests/2103.xml"));
    }

    [Fact]
    public void ANonNumericItemIdFailsTheLineRowsAndReleasesTheConnection()
    {
        site.Store(2104);
        // Making item 1's id non-numeric is expected to fail the line rows with a FormatException.
        File.WriteAllText(Path.Combine(site.Root, "requests/2104.xml"), site.Read("requests/2104.xml").Replace("<RequestItemID>1<", "<RequestItemID>x<"));
        Assert.Contains("System.FormatException", site.RequestUpdated(2104, "SQL"));
        // With Max Pool Size 1 and a 2-second connect timeout, this second update succeeds only if
        // the failed one released its connection.
        site.Store(2105);
        site.RequestUpdated(2105, "SQL");
        Assert.Equal("Widget", site.Field(2105, "DESCRIPTION", 1));
    }
}
