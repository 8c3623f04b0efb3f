/*
 * Tests for XmlUtility and XmlUtilityCheck that run real transforms on files in a private
 * temporary folder and check what the trasformazione event reports and what lands on disk. Each
 * test writes its inputs with Write, then calls Run, which subscribes to the event before calling
 * Transform. The constructor creates the folder and Dispose removes it, so each test starts with
 * an empty folder.
 */
namespace XmlLib.Tests
{
    using System;
    using System.IO;
    using System.Text;
    using Xunit;

    public class XmlUtilityTests : IDisposable
    {
        /// <summary>
        /// Copies the text of the first books/book element into an out element. The tests check for
        /// that element in the output file.
        /// </summary>
        private const string Stylesheet = "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\">"
            + "<xsl:template match=\"/\"><out><xsl:value-of select=\"books/book\"/></out></xsl:template></xsl:stylesheet>";

        // Fields
        private readonly string _folder;

        // Methods
        public XmlUtilityTests()
        {
            // The "N" format gives 32 hex digits with no hyphens, so each test instance gets its
            // own folder name and tests do not share files.
            this._folder = Path.Combine(Path.GetTempPath(), "XmlLib.Tests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(this._folder);
        }

        public void Dispose()
        {
            // The recursive flag also removes the input and output files the test wrote.
            Directory.Delete(this._folder, true);
        }

        private string Write(string name, string content)
        {
            string path = Path.Combine(this._folder, name);
            File.WriteAllText(path, content);
            return path;
        }

        private static XmlEventArgs Run(XmlUtility utility)
        {
            XmlEventArgs received = null;
            // Only the last report is kept. The subscription has to come before Transform, or the
            // report would be missed.
            utility.trasformazione += (object sender, XmlEventArgs args) => received = args;
            utility.Transform();
            Assert.NotNull(received);
            return received;
        }

        [Fact]
        public void TransformWritesTheResultAndReportsSuccess()
        {
            // The internal DTD entity has to be expanded for the output to contain Acme Press, so
            // this also checks DTD handling.
            string xml = this.Write("in.xml", "<!DOCTYPE books [<!ENTITY pub \"Acme Press\">]><books><book>&pub;</book></books>");
            string output = Path.Combine(this._folder, "out.xml");

            XmlEventArgs args = Run(new XmlUtility(xml, this.Write("in.xsl", Stylesheet), output));

            Assert.True(args.Result);
            // The message carries only the file name, not the full output path.
            Assert.Equal("Transformation completed! file: out.xml", args.Message);
            Assert.Contains("<out>Acme Press</out>", Encoding.UTF8.GetString(File.ReadAllBytes(output)), StringComparison.Ordinal);
        }

        [Fact]
        public void CheckTransformsWithPathsSetThroughProperties()
        {
            XmlUtilityCheck utility = new XmlUtilityCheck(this.Write("in.xml", "<books><book>A</book></books>"), true);
            utility.PathXSL = this.Write("in.xsl", Stylesheet);
            utility.PathResult = Path.Combine(this._folder, "out.xml");

            Assert.True(Run(utility).Result);
            Assert.Contains("<out>A</out>", File.ReadAllText(utility.PathResult));
        }

        [Theory]
        [InlineData(null, "System.ArgumentNullException")]
        [InlineData("missing.xml", "System.IO.FileLoadException")]
        [InlineData("bad.xml", "System.Xml.XmlException")]
        public void FailuresAreReportedThroughTheEvent(string xmlName, string exceptionType)
        {
            // This is written on every row so the bad.xml row finds a file with a mismatched
            // closing tag.
            this.Write("bad.xml", "<books><book></books>");
            string xml = xmlName == null ? null : Path.Combine(this._folder, xmlName);
            string xsl = this.Write("in.xsl", Stylesheet);
            string output = Path.Combine(this._folder, "out.xml");

            XmlEventArgs args = Run(new XmlUtility(xml, xsl, output));

            Assert.False(args.Result);
            Assert.StartsWith("Transformation Error!", args.Message);
            Assert.StartsWith(exceptionType + ":", args.MessageException);
            // No output file may remain after any of these failures.
            Assert.False(File.Exists(output));
            // With no subscriber the same failure passes silently, without a throw.
            new XmlUtility(xml, xsl, output).Transform();
        }

        [Fact]
        public void AFailingTransformReleasesTheOutputFile()
        {
            // The terminating message stops the transform partway, after the output file has been
            // opened.
            string xsl = this.Write("stop.xsl", Stylesheet.Replace("<out>", "<out><xsl:message terminate=\"yes\">stop</xsl:message>"));
            string output = Path.Combine(this._folder, "out.xml");

            XmlEventArgs args = Run(new XmlUtility(this.Write("in.xml", "<books/>"), xsl, output));

            Assert.False(args.Result);
            // The writer is closed, so nothing else still holds the output file open.
            File.Open(output, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
        }
    }
}
