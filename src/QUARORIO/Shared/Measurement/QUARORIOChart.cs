using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

using QUARORIO.Shared.Measurement.Events;

namespace QUARORIO.Shared.Measurement
{
    /// <summary>
    /// A calibration chart of CMYK pages (<see cref="QUARORIOChartPageCMYK"/>), one per template
    /// file, each with the test chart image printed for it. The init settings and the chart file
    /// are XML: &lt;chartpages&gt;&lt;chartpage testchart="image"&gt;template&lt;/chartpage&gt;…&lt;/chartpages&gt;.
    /// </summary>
    public class QUARORIOChart : IChart
    {
        private const string _pagesElement = "chartpages";
        private const string _pageElement = "chartpage";
        private const string _testchartAttribute = "testchart";

        private List<IChartPage> _pages = new List<IChartPage>();

        public string Name { get; set; }

        /// <summary>
        /// True when the chart has pages and all of them are measured.
        /// </summary>
        public bool Measured
        {
            get { return _pages.Count > 0 && _pages.TrueForAll(p => p.Measured); }
        }

        public List<IChartPage> Pages
        {
            get { return _pages; }
            set { _pages = value; }
        }

        /// <summary>
        /// Initializes the chart from the XML list of its pages.
        /// </summary>
        public bool Init(string initSettings)
        {
            List<string> templates = new List<string>();
            List<string> testcharts = new List<string>();
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(initSettings);
                foreach (XmlNode node in doc.DocumentElement.SelectNodes(_pageElement))
                {
                    templates.Add(node.InnerText.Trim());
                    XmlAttribute testchart = node.Attributes[_testchartAttribute];
                    testcharts.Add(testchart != null ? testchart.Value : string.Empty);
                }
            }
            catch (XmlException)
            {
                return false;
            }
            return Init(templates, testcharts);
        }

        /// <summary>
        /// Initializes the chart with a page for each template; entry i of testcharts is the test
        /// chart image of page i.
        /// </summary>
        public bool Init(List<string> templates, List<string> testcharts)
        {
            if (OnLoadStarted != null)
            {
                OnLoadStarted(this, new LoadStartedEventArgs());
            }

            List<IChartPage> pages = new List<IChartPage>();
            bool success = true;
            for (int i = 0; i < templates.Count; i++)
            {
                string testchart = (testcharts != null && i < testcharts.Count) ? testcharts[i] : string.Empty;
                QUARORIOChartPageCMYK page = new QUARORIOChartPageCMYK(templates[i], testchart);
                page.Init();
                success &= page.Patches.Count > 0;
                page.OnMeasuredChanged += new EventHandler<ChartPageChangedEventArgs>(Page_OnMeasuredChanged);
                pages.Add(page);

                if (OnLoadProgress != null)
                {
                    OnLoadProgress(this, new LoadProgressEventArgs(100.0 * (i + 1) / templates.Count));
                }
            }
            _pages = pages;
            if (string.IsNullOrEmpty(Name) && pages.Count > 0)
            {
                Name = pages[0].Name;
            }

            if (OnLoadFinished != null)
            {
                OnLoadFinished(this, new LoadFinishedEventArgs());
            }
            return success;
        }

        /// <summary>
        /// Initializes the chart from a file written by <see cref="Save"/>.
        /// </summary>
        public bool Load(string filename)
        {
            if (!File.Exists(filename))
                return false;
            return Init(File.ReadAllText(filename));
        }

        /// <summary>
        /// Writes the list of pages (templates and test chart images) to the file.
        /// </summary>
        public void Save(string filename)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement(_pagesElement);
            doc.AppendChild(root);
            foreach (IChartPage page in _pages)
            {
                XmlElement element = doc.CreateElement(_pageElement);
                element.InnerText = page.Template;
                element.SetAttribute(_testchartAttribute, page.ChartFileName);
                root.AppendChild(element);
            }
            doc.Save(filename);
        }

        /// <summary>
        /// Clears the measured values of all pages.
        /// </summary>
        public void Reset()
        {
            foreach (IChartPage page in _pages)
            {
                page.Reset();
            }
        }

        public event EventHandler<ChartChangedEventArgs> OnPageMeasured;

        public event EventHandler<LoadStartedEventArgs> OnLoadStarted;

        public event EventHandler<LoadProgressEventArgs> OnLoadProgress;

        public event EventHandler<LoadFinishedEventArgs> OnLoadFinished;

        private void Page_OnMeasuredChanged(object sender, ChartPageChangedEventArgs e)
        {
            if (e.ChangedChartPage.Measured && OnPageMeasured != null)
            {
                OnPageMeasured(this, new ChartChangedEventArgs(this));
            }
        }
    }
}
