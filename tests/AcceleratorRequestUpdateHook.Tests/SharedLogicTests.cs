/*
 * Calls the shared logic directly, without the site: placeholder filling in ParseSQLStatment,
 * Helper.CreateParameter and Helper.NormalisePath.
 */
using System.Data;
using System.Xml;
using AcceleratorRequestUpdateHook;
using Xunit;

public class SharedLogicTests
{
    [Fact]
    public void ParseSQLStatmentFillsEachPlaceholderInlineWithQuotesDoubled()
    {
        var request = new XmlDocument();
        request.LoadXml("<Request xmlns='http://www.biomni.com/Schemas'><Customer>O'Brien</Customer></Request>");
        var nsRequest = new XmlNamespaceManager(request.NameTable);
        nsRequest.AddNamespace("n", "http://www.biomni.com/Schemas");
        var line = new XmlDocument();
        line.LoadXml("<RequestItem xmlns='http://www.biomni.com/Schemas'><Code>P1</Code></RequestItem>");
        var nsLine = new XmlNamespaceManager(line.NameTable);
        nsLine.AddNamespace("l", "http://www.biomni.com/Schemas");
        var logic = new AcceleratorRequestUpdateHookBusinessObjects();

        // n: paths are read from the request and l: paths from the line. Each placeholder is
        // replaced inline, a repeated one every time, a missing node gives '' and a quote is
        // doubled (O'Brien becomes O''Brien).
        Assert.Equal("SELECT 'O''Brien', 'P1', '' WHERE c = 'O''Brien'",
            logic.ParseSQLStatment("SELECT '{n:Request/n:Customer}', '{l:RequestItem/l:Code}', '{n:Request/n:Missing}' WHERE c = '{n:Request/n:Customer}'", request, nsRequest, line, nsLine));
        Assert.Equal("", logic.ParseSQLStatment("", request, nsRequest, line, nsLine));
    }

    [Fact]
    public void CreateParameterKeepsTheSizeForVarCharAndCharOnly()
    {
        var helper = new Helper();
        // VarChar and Char keep the given size (10 and 4), while Int gets 0 even though 10 is
        // passed.
        var varChar = helper.CreateParameter("@a", SqlDbType.VarChar, "x", 10);
        Assert.Equal("@a", varChar.ParameterName);
        Assert.Equal(SqlDbType.VarChar, varChar.SqlDbType);
        Assert.Equal("x", varChar.Value);
        Assert.Equal(10, varChar.Size);
        Assert.Equal(4, helper.CreateParameter("@b", SqlDbType.Char, "abcd", 4).Size);
        Assert.Equal(0, helper.CreateParameter("@c", SqlDbType.Int, 5, 10).Size);
    }

    [Fact]
    public void NormalisePathEndsTheFolderWithOneBackslash()
    {
        // A backslash is added only when the path does not already end with one.
        Assert.Equal("logs\\", new Helper().NormalisePath("logs"));
        Assert.Equal("logs\\", new Helper().NormalisePath("logs\\"));
    }
}
