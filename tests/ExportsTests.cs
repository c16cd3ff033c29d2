/*
 * Checks the two validation exports against a small order schema and the codes they return: 0 for
 * a valid document, -100 for a validation break, -200 for a schema that does not compile and -300
 * for any other failure. Every file is written through a helper into a GUID-named temporary
 * directory. The out Result is checked for a matching status, line, position, message and source
 * URI.
 */
using System;
using System.IO;
using Xunit;

namespace XmlValidator.Tests
{
    public class ExportsTests
    {
        private const string Schema =
            "<xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\">\n" +
            "  <xs:element name=\"order\">\n" +
            "    <xs:complexType><xs:sequence><xs:element name=\"qty\" type=\"xs:int\"/></xs:sequence></xs:complexType>\n" +
            "  </xs:element>\n" +
            "</xs:schema>\n";
        private const string Valid = "<order><qty>2</qty></order>";
        private const string Invalid = "<order>\n  <qty>two</qty>\n</order>";

        /// <summary>
        /// xUnit creates a new class instance for each test, so each test gets its own directory
        /// and the reused file names never collide.
        /// </summary>
        private readonly string dir = Directory.CreateDirectory(
            Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        private string write(string name, string text)
        {
            var path = Path.Combine(dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void ValidateFilePath_GivesZeroForValidAndLocatesSchemaBreak()
        {
            var xsd = write("order.xsd", Schema);
            Exports.Result result;

            Assert.Equal(0, Exports.ValidateFilePath(write("ok.xml", Valid), xsd, out result));
            Assert.Equal(0, result.StatusCode);

            var bad = write("bad.xml", Invalid);
            Assert.Equal(-100, Exports.ValidateFilePath(bad, xsd, out result));
            Assert.Equal(-100, result.StatusCode);
            Assert.Equal(2, result.LineNumber);
            Assert.Equal(13, result.LinePosition);
            Assert.NotEmpty(result.Message);
            // SourceUri reports the document as an absolute file URI, not as the plain path that
            // was passed in.
            Assert.Equal(new Uri(bad).AbsoluteUri, result.SourceUri);
        }

        [Fact]
        public void ValidateFileContent_GivesZeroForValidAndLocatesSchemaBreak()
        {
            // The content export is given the schema as an absolute URI, because a relative schema
            // path yields -300, as checked below.
            var xsd = new Uri(write("order.xsd", Schema)).AbsoluteUri;
            Exports.Result result;

            Assert.Equal(0, Exports.ValidateFileContent(Valid, xsd, out result));

            Assert.Equal(-100, Exports.ValidateFileContent(Invalid, xsd, out result));
            Assert.Equal(2, result.LineNumber);
            Assert.Equal(13, result.LinePosition);
        }

        [Fact]
        public void SchemaThatDoesNotCompile_GivesMinus200WithSchemaUri()
        {
            // The element's type names an undeclared type, so the schema cannot compile.
            var xsd = write("broken.xsd",
                "<xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\">\n" +
                "  <xs:element name=\"order\" type=\"undeclared\"/>\n" +
                "</xs:schema>\n");
            Exports.Result result;

            Assert.Equal(-200, Exports.ValidateFilePath(write("ok.xml", Valid), xsd, out result));
            Assert.Equal(new Uri(xsd).AbsoluteUri, result.SourceUri);
        }

        [Fact]
        public void OtherFailures_GiveMinus300WithMessage()
        {
            var xsd = write("order.xsd", Schema);
            var xml = write("ok.xml", Valid);
            Exports.Result result;

            // A blank path, an empty schema, a missing file, a relative schema path and an
            // unclosed document all give -300 rather than -100.
            Assert.Equal(-300, Exports.ValidateFilePath(" ", xsd, out result));
            Assert.NotEmpty(result.Message);
            Assert.Equal(-300, Exports.ValidateFileContent(Valid, "", out result));
            Assert.NotEmpty(result.Message);
            Assert.Equal(-300, Exports.ValidateFilePath(Path.Combine(dir, "missing.xml"), xsd, out result));
            Assert.NotEmpty(result.Message);
            Assert.Equal(-300, Exports.ValidateFilePath(xml, "order.xsd", out result));
            Assert.NotEmpty(result.Message);
            Assert.Equal(-300, Exports.ValidateFileContent("<order><qty>2</qty>", xsd, out result));
            Assert.NotEmpty(result.Message);
        }

        [Fact]
        public void UnknownRootElement_WarningFailsWithMinus100()
        {
            Exports.Result result;

            // The root element is not declared in the schema, and the test expects this to fail
            // with -100.
            Assert.Equal(-100, Exports.ValidateFileContent("<invoice/>", write("order.xsd", Schema), out result));
        }
    }
}
