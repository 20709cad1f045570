/*
 * Tests ObdaLinXmlDocument: loading from a file or a string, XPath queries, adding an element and
 * saving, queries under a default namespace, and the ParseError it fills when loading fails.
 * Inputs are written into fresh directories from TestFiles.NewDir.
 */
using System.IO;
using ObdaLin.Functions.ObdaLinXml;
using Xunit;

namespace ObdaLin.Functions.Tests
{
    public class XmlTests
    {
        [Fact]
        public void LoadQueryEditSave()
        {
            string dir = TestFiles.NewDir();
            string file = Path.Combine(dir, "in.xml");
            File.WriteAllText(file, "<invoices><invoice id=\"1\"><amount>10.50</amount></invoice><invoice id=\"2\"><amount>4</amount></invoice></invoices>");

            var doc = new ObdaLinXmlDocument();
            Assert.True(doc.Load(file));
            // ReadyState 4 means loading finished; after a failed load it is 0, as the last test
            // shows.
            Assert.Equal(4, doc.ReadyState);
            Assert.Equal("invoices", doc.DocumentElement.NodeName);
            Assert.Equal(2, doc.SelectNodes("//invoice").Length);
            Assert.Equal("4", doc.SelectSingleNode("//invoice[@id='2']/amount").Text);
            Assert.Equal(2, doc.GetElementsByTagName("amount").Length);
            // The tag name may carry an XPath predicate, which here keeps the one invoice with id
            // 1.
            Assert.Equal(1, doc.DocumentElement.WbksGetElementByTagName("invoice[@id='1']").Length);

            ObdaLinXmlElement added = doc.CreateElement("invoice");
            added.SetAttribute("id", "3");
            doc.DocumentElement.AppendChild(added);
            string saved = Path.Combine(dir, "out.xml");
            doc.Save(saved);

            var reread = new ObdaLinXmlDocument();
            // Reading the saved text back checks that the added element was written with its
            // attribute.
            Assert.True(reread.LoadXml(File.ReadAllText(saved)));
            Assert.Equal(3, reread.SelectNodes("//invoice").Length);
            Assert.Equal(1, reread.SelectNodes("//invoice[@id='3']").Length);
        }

        [Fact]
        public void DefaultNamespaceQueries()
        {
            string file = Path.Combine(TestFiles.NewDir(), "ns.xml");
            File.WriteAllText(file, "<list xmlns=\"urn:x\"><item><v>1</v></item><item><v>2</v></item></list>");
            var doc = new ObdaLinXmlDocument();
            Assert.True(doc.Load(file));

            // "ns" stands for the root's default namespace.
            Assert.Equal(2, doc.SelectNodes("//ns:item").Length);
            // Without a prefix XPath finds nothing, and the name-matching fallback gives each match.
            ObdaLinXmlNodeList items = doc.SelectNodes("//item");
            Assert.Equal(2, items.Length);
            Assert.Equal("item", items.Item(0).NodeName);
            Assert.Equal("item", items.Item(1).NodeName);
        }

        [Fact]
        public void DefaultNamespaceDeclaredOnLoadedElement()
        {
            var doc = new ObdaLinXmlDocument();
            Assert.True(doc.LoadXml("<root><a>1</a></root>"));
            ObdaLinXmlElement root = doc.DocumentElement;
            // Setting xmlns on an element already loaded changes its NamespaceURI and keeps its
            // one child.
            root.SetAttribute("xmlns", "urn:x");
            Assert.Equal(1, root.ChildNodes.Length);
            Assert.Equal("urn:x", doc.DocumentElement.NamespaceURI);
            Assert.Equal(1, doc.DocumentElement.ChildNodes.Length);
        }

        [Fact]
        public void BadXmlFillsParseError()
        {
            var doc = new ObdaLinXmlDocument();
            // An unquoted attribute value is not well-formed XML, so loading fails and ReadyState
            // falls back to 0.
            Assert.False(doc.LoadXml("<a b=1/>"));
            Assert.Equal(0, doc.ReadyState);
            // MSXML's code for an unexpected token.
            Assert.Equal(-1072896764, doc.ParseError.ErrorCode);
            Assert.Contains("unexpected token", doc.ParseError.Reason);

            Assert.False(doc.LoadXml("<a><b></a>"));
            // A mismatched end tag also fails, but the test expects ErrorCode 0 for this kind of
            // error.
            Assert.Equal(0, doc.ParseError.ErrorCode);

            // A missing file fails too, with a non-empty Reason.
            Assert.False(doc.Load(Path.Combine(TestFiles.NewDir(), "missing.xml")));
            Assert.False(string.IsNullOrEmpty(doc.ParseError.Reason));
        }
    }
}
