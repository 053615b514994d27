/*
 * Holds five Guid identifiers for printer, media, template, CaliSet and workflow, and builds
 * string keys by joining their text forms. Each key extends the previous one.
 * PrinterMediaTemplateGuidCombination joins three Guids,
 * PrinterMediaTemplateCaliSetGuidCombination adds CaliSetId, and ToString adds WorkflowId, so
 * every shorter key is a prefix of the longer ones.
 */
using System;

namespace QUARORIO.CP.GUIElements
{
    public class NestingListViewCombinationTag
    {
        #region Variables

        private Guid mPrinterId;
        private Guid mMediaId;
        private Guid mTemplateId;
        private Guid mCaliSetId;
        private Guid mWorkflowId;

        #endregion

        #region Propertyes

        public Guid PrinterId
        {
            get
            {
                return mPrinterId;
            }
            set
            {
                mPrinterId = value;
            }
        }

        public Guid MediaId
        {
            get
            {
                return mMediaId;
            }
            set
            {
                mMediaId = value;
            }
        }

        public Guid TemplateId
        {
            get
            {
                return mTemplateId;
            }
            set
            {
                mTemplateId = value;
            }
        }

        public Guid CaliSetId
        {
            get
            {
                return mCaliSetId;
            }
            set
            {
                mCaliSetId = value;
            }
        }

        public Guid WorkflowId
        {
            get
            {
                return mWorkflowId;
            }
            set
            {
                mWorkflowId = value;
            }
        }

        public string PrinterMediaTemplateGuidCombination
        {
            get
            {
                // Guid.ToString() with no format gives 36 characters, so this key is always 108
                // characters long. Because each piece has a fixed width, no separator is needed to
                // tell the ids apart.
                return (mPrinterId.ToString() + mMediaId.ToString() + mTemplateId.ToString());
            }
        }

        public string PrinterMediaTemplateCaliSetGuidCombination
        {
            get
            {
                // Builds on the three-Guid key instead of repeating the joining, which gives 144
                // characters and keeps the two keys consistent if one of them changes.
                return PrinterMediaTemplateGuidCombination + mCaliSetId.ToString();
            }
        }

        #endregion

        #region Init and Exit

        /// <summary>
        /// Default constructor of this class
        /// </summary>
        public NestingListViewCombinationTag()
        {
            // Every id starts unset, so a default instance still produces combination keys of the
            // same fixed lengths.
            mPrinterId = Guid.Empty;
            mMediaId = Guid.Empty;
            mTemplateId = Guid.Empty;
            mCaliSetId = Guid.Empty;
            mWorkflowId = Guid.Empty;
        }

        /// <summary>
        /// Custom constructor
        /// </summary>
        /// <param name="iPrinterId"></param>
        /// <param name="iMediaId"></param>
        /// <param name="iTemplateId"></param>
        /// <param name="iCaliSetId"></param>
        /// <param name="iWorkflowId"></param>
        public NestingListViewCombinationTag(Guid iPrinterId, Guid iMediaId, Guid iTemplateId, Guid iCaliSetId, Guid iWorkflowId)
        {
            mPrinterId = iPrinterId;
            mMediaId = iMediaId;
            mTemplateId = iTemplateId;
            mCaliSetId = iCaliSetId;
            mWorkflowId = iWorkflowId;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="iOriginal"></param>
        public NestingListViewCombinationTag(NestingListViewCombinationTag iOriginal)
        {
            // Reads through the public properties; a null iOriginal throws NullReferenceException.
            // Guid is a value type, so the copy shares no state with the original.
            mPrinterId = iOriginal.PrinterId;
            mMediaId = iOriginal.MediaId;
            mTemplateId = iOriginal.TemplateId;
            mCaliSetId = iOriginal.CaliSetId;
            mWorkflowId = iOriginal.WorkflowId;
        }
        #endregion

        /// <summary>
        /// String representation of a object, used for logging
        /// </summary>
        /// <returns></returns>
        public override String ToString()
        {
            // Appends WorkflowId to the CaliSet key, giving five 36-character Guid strings joined
            // into 180 characters with no separator.
            return PrinterMediaTemplateCaliSetGuidCombination + mWorkflowId.ToString();
        }
    }
}
