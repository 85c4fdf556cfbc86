/*
 * Runs web-service gateway requests against a proxy class compiled at load time from source text.
 * Each request's XML becomes the argument of a proxy method, and the method's result is serialized
 * back as XML. The Shop.Client proxy keeps three customer rows in memory; a constructor taking a
 * city keeps only that city's rows, which shows which instance answered. Request builds the script
 * line, and Run filters the output down to results, error descriptions and log lines.
 */
using System.Linq;
using Xunit;

namespace com.torrimex.rte.tests
{
    public class GatewayTests
    {
        /// <summary>
        /// Read returns the rows inside the Id range and leaves Name or City null unless it is
        /// named in Columns, and Update changes only City. Find looks for a name between tags: it
        /// returns an empty string for &lt;Find/&gt; and an error text when nothing matches. Fail
        /// always throws with the data source in its message.
        /// </summary>
        static readonly string Proxy = DotNetTests.Compile("gw", "using System.Linq;using System.Collections.Generic;namespace Shop{" +
            "public class Customer{public int Id{get;set;}public string Name{get;set;}public string City{get;set;}}" +
            "public class IdRange{public int Min{get;set;}public int Max{get;set;}}public class Ranges{public IdRange Id{get;set;}}" +
            "public class ReadRequest{public string Database,Datasource;public string[] Columns;public Ranges Ranges;}" +
            "public class WriteRequest{public string Database,Datasource;public Customer Record,Where;}" +
            "public class Changes{public List<WriteRequest> Creates,Updates,Deletes;}public class Answer{public int Count;public Customer[] Rows;}" +
            "public class Client{List<Customer> rows=new List<Customer>{new Customer{Id=1,Name=\"Ann\",City=\"Oslo\"}," +
            "new Customer{Id=2,Name=\"Bob\",City=\"Rome\"},new Customer{Id=3,Name=\"Cy\",City=\"Oslo\"}};" +
            "public Client(){}public Client(string city){rows.RemoveAll(c=>c.City!=city);}" +
            "Answer Rows(IEnumerable<Customer> c){var a=c.ToArray();return new Answer{Count=a.Length,Rows=a};}" +
            "public Answer Read(ReadRequest r){return Rows(rows.Where(c=>c.Id>=r.Ranges.Id.Min&&c.Id<=r.Ranges.Id.Max).Select(c=>new Customer{Id=c.Id," +
            "Name=r.Columns.Contains(\"Name\")?c.Name:null,City=r.Columns.Contains(\"City\")?c.City:null}));}" +
            "public Answer Create(WriteRequest r){rows.Add(r.Record);return Rows(rows);}" +
            "public Answer Update(WriteRequest r){foreach(var c in rows.Where(c=>c.Id==r.Where.Id))c.City=r.Record.City;return Rows(rows);}" +
            "public Answer Delete(WriteRequest r){rows.RemoveAll(c=>c.Id==r.Where.Id);return Rows(rows);}" +
            "public Answer Manipulate(Changes m){m.Creates.ForEach(r=>Create(r));m.Updates.ForEach(r=>Update(r));m.Deletes.ForEach(r=>Delete(r));return Rows(rows);}" +
            "public Answer Fail(ReadRequest r){throw new System.Exception(r.Datasource+\" is down\");}" +
            "public string Find(string xml){var c=rows.FirstOrDefault(x=>xml.Contains(\">\"+x.Name+\"<\"));return xml==\"<Find/>\"?\"\":c==null?\"Error: none\":\"<Id>\"+c.Id+\"</Id>\";}}}");

        const string DB = "<Database>shop</Database><Datasource>Customers</Datasource>";

        /// <summary>
        /// Produces "ExecuteWSGatewayRequest 7 Shop.&lt;proxy&gt; &lt;method&gt; &lt;endpoint&gt;
        /// &lt;xml&gt; &lt;members&gt;". The endpoint is null or a word, and members are three
        /// words, which Manipulate sets to its list names.
        /// </summary>
        static string Request(string method, string xml, string endpoint = "null", string members = "null null null", string proxy = "Client")
        {
            return "ExecuteWSGatewayRequest 7 Shop." + proxy + " " + method + " " + endpoint + " " + xml + " " + members + "\n";
        }

        static string[] Run(string requests)
        {
            // Keeps results, description lines and log lines in output order, so tests can index
            // into them. It also removes the result prefix and the standard xsd/xsi namespace
            // attributes so that expected strings stay short.
            return App.Run(DotNetTests.Start(Proxy) + requests).Where(l => l.StartsWith("ExecuteWSGatewayRequest") || l.Contains("<description>") || l.StartsWith("log:"))
                      .Select(l => l.Trim().Replace("ExecuteWSGatewayRequest -> ", "").Replace(" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"", ""))
                      .ToArray();
        }

        /// <summary>
        /// Shared start of every serialized Answer; tests append the count and the rows.
        /// </summary>
        const string Answer = "<?xml version=\"1.0\" encoding=\"utf-16\"?><Answer><Count>";

        [Fact]
        public void ReadSendsTheColumnsAndRangesToTheProxyCreatedWithTheEndpointAndKeptPerEndpoint()
        {
            // The range 2..3 with columns Id and City leaves Name out of every row.
            string read = "<Read>" + DB + "<Columns><string>Id</string><string>City</string></Columns><Ranges><Id><Min>2</Min><Max>3</Max></Id></Ranges></Read>";
            // The first request names the endpoint Oslo, and its proxy holds only row 3 within the
            // range. The second request, without an endpoint, sees rows 2 and 3.
            string[] output = Run(Request("Read", read, "Oslo") + Request("Read", read));
            Assert.Equal(new[] { Answer + "1</Count><Rows><Customer><Id>3</Id><City>Oslo</City></Customer></Rows></Answer>",
                                 Answer + "2</Count><Rows><Customer><Id>2</Id><City>Rome</City></Customer><Customer><Id>3</Id><City>Oslo</City></Customer></Rows></Answer>" }, output);
        }

        [Fact]
        public void CreateUpdateAndDeleteEachChangeARow()
        {
            // The three calls act on the same rows in turn. Create adds Id 4, giving a count of 4;
            // update sets its City; delete removes Id 1, leaving 3 rows starting at Id 2.
            string[] output = Run(Request("Create", "<Create>" + DB + "<Row><Id>4</Id><Name>Dan</Name></Row></Create>") +
                                  Request("Update", "<Update>" + DB + "<Row><City>Nice</City></Row><Where><Id>4</Id></Where></Update>") +
                                  Request("Delete", "<Delete>" + DB + "<Where><Id>1</Id></Where></Delete>"));
            Assert.Contains("4</Count>", output[0]);
            Assert.EndsWith("<Customer><Id>4</Id><Name>Dan</Name><City>Nice</City></Customer></Rows></Answer>", output[1]);
            Assert.StartsWith(Answer + "3</Count><Rows><Customer><Id>2</Id>", output[2]);
        }

        [Fact]
        public void AManipulateCarriesListsOfCreatesUpdatesAndDeletes()
        {
            // The member words name the lists that the Create, Update and Delete elements fill.
            // Applied in that order, they leave rows 2, 3 and 5, with row 2 moved to Nice.
            string[] output = Run(Request("Manipulate", "<Manipulate><Create>" + DB + "<Row><Id>5</Id><Name>Eve</Name></Row></Create><Update>" + DB +
                                  "<Row><City>Nice</City></Row><Where><Id>2</Id></Where></Update><Delete>" + DB + "<Where><Id>1</Id></Where></Delete></Manipulate>",
                                  "null", "Creates Updates Deletes"));
            Assert.Equal(Answer + "3</Count><Rows><Customer><Id>2</Id><Name>Bob</Name><City>Nice</City></Customer><Customer><Id>3</Id><Name>Cy</Name>" +
                         "<City>Oslo</City></Customer><Customer><Id>5</Id><Name>Eve</Name></Customer></Rows></Answer>", output.Single());
        }

        [Fact]
        public void AStringMethodGetsTheRequestAsItIsAndABadAnswerIsAnError()
        {
            // Find gets the raw XML string. A match returns <Id>2</Id> as it is, the Error: text
            // becomes a description, and the empty answer for <Find/> is reported as Invalid
            // response.
            string[] output = Run(Request("Find", "<Find><Name>Bob</Name></Find>") + Request("Find", "<Find><Name>Zed</Name></Find>") + Request("Find", "<Find/>"));
            Assert.Equal(new[] { "<Id>2</Id>", "<?xml version=\"1.0\" encoding=\"utf-16\"?>", "<description>Error: none</description>",
                                 "<?xml version=\"1.0\" encoding=\"utf-16\"?>", "<description>Invalid response</description>" }, output);
        }

        [Fact]
        public void AnUnknownClassOrMethodOrAThrowingMethodGivesTheErrorResponseAndALogLine()
        {
            string read = "<Read>" + DB + "<Columns><string>Id</string></Columns></Read>";
            // Orders is not a compiled class, Count is not a method of Client, and Fail throws.
            string[] output = Run(Request("Read", read, "null", "null null null", "Orders") + Request("Count", read) + Request("Fail", read));
            Assert.Equal("log: error: Type <Shop.Orders> not found. Please check if assembly for wcf service is loaded.", output[0]);
            // Each failure gives a log line followed by a description, with the angle brackets
            // escaped in the XML. The method error's log text is checked only for its prefix.
            Assert.Equal("<description>Type &lt;Shop.Orders&gt; not found. Please check if assembly for wcf service is loaded.</description>", output[2]);
            Assert.StartsWith("log: error: ", output[3]);
            Assert.Equal(new[] { "log: error: Customers is down", "<?xml version=\"1.0\" encoding=\"utf-16\"?>", "<description>Customers is down</description>" }, output.Skip(6));
        }
    }
}
