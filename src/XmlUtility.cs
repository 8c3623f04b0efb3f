/*
 * Applies an XSLT stylesheet to an XML file and writes the result to a third file, reporting the
 * outcome through an event instead of exceptions. Callers set the three paths, subscribe to
 * trasformazione, then call Transform. Transform checks the paths, loads the XML into an
 * XPathDocument, runs the stylesheet into a UTF-8 writer, and hands success or the caught
 * exception to OnTransform, which builds the XmlEventArgs.
 */
namespace XmlLib
{
    using System;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Xml;
    using System.Xml.XPath;
    using System.Xml.Xsl;

    public class XmlUtility
    {
        // Fields
        private XmlEventHandler _trasformazione;
        private string _pathXML;
        private string _pathXSL;
        private string _pathResult;

        // Events
        public event XmlEventHandler trasformazione
        {
            // Synchronized locks on the instance, so concurrent subscribe and unsubscribe calls
            // don't lose handlers.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this._trasformazione += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this._trasformazione -= value;
            }
        }

        // Methods
        public XmlUtility(string pathXML, string pathXSL, string pathResult)
        {
            this._pathXML = pathXML;
            this._pathXSL = pathXSL;
            this._pathResult = pathResult;
        }

        public XmlUtility() : this(null, null, null)
        {
        }

        public XmlUtility(string pathXML) : this(pathXML, null, null)
        {
        }

        public XmlUtility(string pathXML, string pathXSL) : this(pathXML, pathXSL, null)
        {
        }

        public void Transform()
        {
            try
            {
                // All three paths are required; a null one becomes an exception that the catches
                // below turn into a failure event.
                if (this._pathXML == null || this._pathXSL == null || this._pathResult == null)
                {
                    throw new ArgumentNullException();
                }
                // Only the inputs must exist; the writer creates or overwrites the result file.
                if (!File.Exists(this._pathXML) || !File.Exists(this._pathXSL))
                {
                    throw new FileLoadException(this._pathXML + " xsl: " + this._pathXSL);
                }
                XslTransform transform = new XslTransform();
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.DtdProcessing = DtdProcessing.Parse;
                // With no resolver the DTD is parsed, but external resources it references are not
                // fetched.
                settings.XmlResolver = null;
                XPathDocument document;
                // The reader can be disposed here because the XPathDocument has already loaded the
                // whole input into memory.
                using (XmlReader reader = XmlReader.Create(this._pathXML, settings))
                {
                    document = new XPathDocument(reader);
                }
                transform.Load(this._pathXSL);
                XPathNavigator navigator = document.CreateNavigator();
                using (XmlTextWriter writer = new XmlTextWriter(this._pathResult, Encoding.UTF8))
                {
                    transform.Transform(navigator, null, writer, null);
                    // Flush and Close must precede the success event so subscribers see a complete
                    // file; if Transform throws, the using block still closes the writer.
                    writer.Flush();
                    writer.Close();
                }
                // Reached only if nothing above threw; a subscriber that throws here lands in the
                // catches and is reported again as a failure.
                this.OnTransform(true, null);
            }
            catch (FileNotFoundException exception)
            {
                this.OnTransform(false, exception);
            }
            catch (XmlException exception)
            {
                this.OnTransform(false, exception);
            }
            catch (Exception exception)
            {
                // Every failure becomes an event, so Transform returns normally unless a
                // subscriber throws while a failure is reported.
                this.OnTransform(false, exception);
            }
        }

        private void OnTransform(bool risultato, Exception e)
        {
            // With no subscribers the outcome, including any error, is dropped.
            if (this._trasformazione != null)
            {
                if (risultato)
                {
                    // Only the file name is shown: a PathResult of out/report.html gives
                    // "Transformation completed! file: report.html".
                    this._trasformazione(this, new XmlEventArgs(risultato, "Transformation completed! file: " + Path.GetFileName(this.PathResult)));
                }
                else if (e != null)
                {
                    // The exception's full text, with type and stack trace, goes into
                    // MessageException.
                    this._trasformazione(this, new XmlEventArgs(false, "Transformation Error! file: " + Path.GetFileName(this.PathResult), e.ToString()));
                }
                else
                {
                    this._trasformazione(this, new XmlEventArgs(false, "Transformation Error! file: " + Path.GetFileName(this.PathResult), "Logical Error, null pointer"));
                }
            }
        }

        public override string ToString()
        {
            return this._pathXSL;
        }

        // Properties
        public string PathXML
        {
            get
            {
                return this._pathXML;
            }
            set
            {
                this._pathXML = value;
            }
        }

        public string PathXSL
        {
            get
            {
                return this._pathXSL;
            }
            set
            {
                this._pathXSL = value;
            }
        }

        public string PathResult
        {
            get
            {
                return this._pathResult;
            }
            set
            {
                this._pathResult = value;
            }
        }
        /// <summary>
        /// Handler signature for trasformazione; sender is the XmlUtility that ran the transform.
        /// </summary>
        public delegate void XmlEventHandler(object sender, XmlEventArgs args);
    }
}
