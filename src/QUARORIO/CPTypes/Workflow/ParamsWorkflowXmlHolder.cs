/*
 * Keeps a raw XML fragment next to a validity flag that callers set. Validate does no checking of
 * its own; it only reports that flag. WorkflowPrintParams keeps two of these and writes their text
 * back verbatim.
 */
using System;
using QUARORIO.BasicTypes.Interfaces;

namespace QUARORIO.CPTypes.Workflow
{
    public class ParamsWorkflowXmlHolder : IValidate
    {
        #region ParamsWorkflowXmlHolder members

        private String xml = String.Empty;
        private bool valid = true;
        #endregion

        #region ParamsWorkflowXmlHolder constructors
        public ParamsWorkflowXmlHolder()
        {
        }
        #endregion

        #region ParamsWorkflowXmlHolder properties
        public String Xml
        {
            get
            {
                return this.xml;
            }
            set
            {
                this.xml = value;
            }
        }

		public bool Valid
		{
			get
			{
				return this.valid;
			}
			set
			{
				this.valid = value;
			}
		}

        #endregion

        #region Interfaces

        /// <summary>
        /// Validates this instance.
        /// </summary>
        public bool Validate()
        {
            // Returns whatever was last assigned to Valid, which is true on a new instance, no
            // matter what Xml holds.
            return this.valid;
        }
        
        #endregion
    }
}
