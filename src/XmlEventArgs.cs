/*
 * Carries the outcome of an XML transformation to event subscribers: a success flag, a readable
 * message and, on failure, the exception text. XmlUtility builds one each time it raises its
 * transformation event.
 */
namespace XmlLib
{
    using System;

    public class XmlEventArgs : EventArgs
    {
        // Fields
        private string _message;
        private bool _result;
        private string _messageException;

        // Methods
        public XmlEventArgs()
        {
            this._message = "";
            this._result = false;
            this._messageException = "";
        }

        /// <summary>
        /// MessageException is not set here and so stays null, unlike in the parameterless
        /// constructor.
        /// </summary>
        public XmlEventArgs(bool result, string message)
        {
            this.Message = message;
            this.Result = result;
        }

        public XmlEventArgs(bool result, string message, string messageException)
        {
            this.Message = message;
            this.Result = result;
            this.MessageException = messageException;
        }

        // Properties
        public bool Result
        {
            get
            {
                return this._result;
            }
            set
            {
                this._result = value;
            }
        }

        public string Message
        {
            get
            {
                return this._message;
            }
            set
            {
                this._message = value;
            }
        }

        /// <summary>
        /// Holds the full exception text on failure, or a fixed note when none was supplied.
        /// </summary>
        public string MessageException
        {
            get
            {
                return this._messageException;
            }
            set
            {
                this._messageException = value;
            }
        }
    }
}
