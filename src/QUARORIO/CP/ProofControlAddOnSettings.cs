/*
 * Holds five add-on settings objects plus the system they belong to, and turns them into six
 * property pages for display. The system's admin mode picks the page layout. In admin mode each
 * page gets only its group's sub-tab names; in any other mode every page also gets a single
 * empty-string array, with the group names passed after it. Pages rebuilds the whole array on
 * every read from the current fields, so the pages show whatever settings are assigned at that
 * moment.
 */
using QUARORIO.CPTypes.ProofControlAddOn;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;

namespace QUARORIO.CP
{
    [QUARORIOXmlSerializable(NodeName = "ProofControlAddOn")]
    public class ProofControlAddOnSettings
    {
        /// <summary>
        /// Only AdminMode is read from it, when the pages are built, so it must not be null by the
        /// time Pages is read.
        /// </summary>
        readonly QUARORIO.CPTypes.System.ICPSystem _cpSystem;
        
        /// <summary>
        /// Filled by CheckPropertyPage on each read of Pages.
        /// </summary>
        QUARORIOPropertyPage[] _pages;

        /// <summary>
        /// Each settings object is wrapped as-is by one page; the constructor sets none of them, so
        /// any left unassigned gives a page whose object is null.
        /// </summary>
        IProofControlOutputSettings _proofControlOutputSettings;
        IProofControlLabelSettings _proofControlLabelSettings;
        IProofControlReportSettings _proofControlReportSettings;
        IProofControlledJobEvaluationActionSettings _proofControlledJobEvaluationActionSettings;
        IProofControlSpotColorsAndOpenColorSettings _proofControlSpotColorsAndOpenColorSettings;

        public IProofControlOutputSettings ProofControlOutputSettings
        {
            get { return _proofControlOutputSettings; }
            set { _proofControlOutputSettings = value; }
        }

        public IProofControlLabelSettings ProofControlLabelSettings
        {
            get { return _proofControlLabelSettings; }
            set { _proofControlLabelSettings = value; }
        }

        public IProofControlReportSettings ProofControlReportSettings
        {
            get { return _proofControlReportSettings; }
            set { _proofControlReportSettings = value; }
        }

        public IProofControlledJobEvaluationActionSettings ProofControlledJobEvaluationActionSettings
        {
            get { return _proofControlledJobEvaluationActionSettings; }
            set { _proofControlledJobEvaluationActionSettings = value; }
        }

        public IProofControlSpotColorsAndOpenColorSettings ProofControlSpotColorsAndOpenColorSettings
        {
            get { return _proofControlSpotColorsAndOpenColorSettings; }
            set { _proofControlSpotColorsAndOpenColorSettings = value; }
        }
        
        /// <summary>
        /// Each read creates new page objects, so callers holding an earlier array keep the old
        /// pages.
        /// </summary>
        public QUARORIOPropertyPage[] Pages 
        {
            get
            {
                CheckPropertyPage();
                return _pages;
            }
        }
        #region Constructor
        /// <summary>
        /// Only stores the system; the settings are assigned later through the properties.
        /// </summary>
        public ProofControlAddOnSettings(QUARORIO.CPTypes.System.ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;
        }
        #endregion
        
        #region Private Methods

        void CheckPropertyPage()
        {
            // The page order is fixed: this object, then the output, label, report, job-evaluation
            // and spot-color settings, at indexes 0 to 5.
            _pages = new QUARORIOPropertyPage[6];
            // Each page receives a one-element array holding its object.
            object[] MainObject1 = new object[1];
            object[] MainObject2 = new object[1];
            object[] MainObject3 = new object[1];
            object[] MainObject4 = new object[1];
            object[] MainObject5 = new object[1];
            object[] MainObject6 = new object[1];

            MainObject1[0] = this;
            MainObject2[0] = _proofControlOutputSettings;
            MainObject3[0] = _proofControlLabelSettings;
            MainObject4[0] = _proofControlReportSettings;
            MainObject5[0] = _proofControlledJobEvaluationActionSettings;
            MainObject6[0] = _proofControlSpotColorsAndOpenColorSettings;

            // Each ArrayList-to-array step yields a plain string array with one name per group,
            // except label printing, which has two: one for proofers with direct label printing
            // and one for proofers without it.
            System.Collections.ArrayList GeneralAlList = new System.Collections.ArrayList();
            GeneralAlList.Add("General Configuration");
            string[] GeneralSubTabNames = (string[])GeneralAlList.ToArray(typeof(string));

            System.Collections.ArrayList LabelPrintingAlList = new System.Collections.ArrayList();
            LabelPrintingAlList.Add("Proofer Supporting Direct Label Printing");
            LabelPrintingAlList.Add("Proofer Not Supporting Direct Label Printing");
            string[] LabelPrintingSubTabNames = (string[])LabelPrintingAlList.ToArray(typeof(string));

            System.Collections.ArrayList ReportAlList = new System.Collections.ArrayList();
            ReportAlList.Add("Report Printing");
            string[] ReportSubTabNames = (string[])ReportAlList.ToArray(typeof(string));

            System.Collections.ArrayList ProofControlledJobEvaluationActionList = new System.Collections.ArrayList();
            ProofControlledJobEvaluationActionList.Add("Job and Image Proof Strip Evaluation Actions");
            string[] ProofControlledJobEvaluationActionSubTabNames = (string[])ProofControlledJobEvaluationActionList.ToArray(typeof(string));

            System.Collections.ArrayList ProofControlSpotColorsAndOpenColorList = new System.Collections.ArrayList();
            ProofControlSpotColorsAndOpenColorList.Add("Spot Colors and OpenColor");
            string[] ProofControlSpotColorsAndOpenColorSubTabNames = (string[])ProofControlSpotColorsAndOpenColorList.ToArray(typeof(string));

            // Admin mode: the first page gets no names, and the other five each get their own
            // group's names.
            if (_cpSystem.AdminMode == true)
            {
                _pages[0] = new QUARORIOPropertyPage(MainObject1, null, null, false);
                _pages[1] = new QUARORIOPropertyPage(MainObject2, null, null, false, GeneralSubTabNames);
                _pages[2] = new QUARORIOPropertyPage(MainObject3, null, null, false, LabelPrintingSubTabNames);
                _pages[3] = new QUARORIOPropertyPage(MainObject4, null, null, false, ReportSubTabNames);
                _pages[4] = new QUARORIOPropertyPage(MainObject5, null, null, false, ProofControlledJobEvaluationActionSubTabNames);
                _pages[5] = new QUARORIOPropertyPage(MainObject6, null, null, false, ProofControlSpotColorsAndOpenColorSubTabNames);
            }
            else
            {
                // Any other mode: "Basic" is the only entry in the extra array for the first page.
                System.Collections.ArrayList AlList = new System.Collections.ArrayList();
                AlList.Add("Basic");
                string[] ParentTabNames = (string[])AlList.ToArray(typeof(string));

                // The shared one-element array holding an empty string is passed to all six pages,
                // ahead of each page's own names.
                string[] SubTabNames = { string.Empty };
                _pages[0] = new QUARORIOPropertyPage(MainObject1, null, null, false, SubTabNames, ParentTabNames);
                _pages[1] = new QUARORIOPropertyPage(MainObject2, null, null, false, SubTabNames, GeneralSubTabNames);
                _pages[2] = new QUARORIOPropertyPage(MainObject3, null, null, false, SubTabNames, LabelPrintingSubTabNames);
                _pages[3] = new QUARORIOPropertyPage(MainObject4, null, null, false, SubTabNames, ReportSubTabNames);
                _pages[4] = new QUARORIOPropertyPage(MainObject5, null, null, false, SubTabNames, ProofControlledJobEvaluationActionSubTabNames);
                _pages[5] = new QUARORIOPropertyPage(MainObject6, null, null, false, SubTabNames, ProofControlSpotColorsAndOpenColorSubTabNames);
            }
        }
        #endregion
    }
}
