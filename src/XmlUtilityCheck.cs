/*
 * Extends XmlUtility with a Check flag that each constructor sets; the transformation is inherited
 * unchanged.
 */
namespace XmlLib
{
    public class XmlUtilityCheck : XmlUtility
    {
        // Fields
        private bool _check;

        // Methods
        public XmlUtilityCheck() : base(null, null, null)
        {
            this.Check = false;
        }

        /// <summary>
        /// This and the next constructor leave PathResult null, so Transform reports failure until
        /// it is set.
        /// </summary>
        public XmlUtilityCheck(string pathXML, bool check) : base(pathXML, null, null)
        {
            this.Check = check;
        }

        public XmlUtilityCheck(string pathXML, string pathXSL, bool check) : base(pathXML, pathXSL, null)
        {
            this.Check = check;
        }

        public XmlUtilityCheck(string pathXML, string pathXSL, string pathOUT, bool check) : base(pathXML, pathXSL, pathOUT)
        {
            this.Check = check;
        }

        // Properties
        public bool Check
        {
            // Stored only; neither this class nor Transform reads it.
            get
            {
                return this._check;
            }
            set
            {
                this._check = value;
            }
        }
    }
}
