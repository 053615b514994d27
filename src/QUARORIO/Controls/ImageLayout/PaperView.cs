/*
 * Renders the paper described by an IPaper and keeps four margin lines in step with that paper's
 * margins. Whenever a paper is assigned, at construction with a PaperDummy or through the Paper
 * setter, the view subscribes to its OnPropertyChanged, recomputes the margin positions and
 * re-raises the change as its own "Paper" event. The caller passes scale, zoom, scroll and offset
 * on every Draw call, and nothing about them is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;

namespace QUARORIO.Controls.ImageLayout {
    public class PaperView : IPaperView {
        private IPaper _paper;
        private List<MarginLine> _margins;

        #region IPaperView Members
        [ReadOnly(true)]
        public IPaper Paper {
            get { return _paper; }
            // The value must not be null, because the subscription line dereferences it. Margins
            // are recomputed before the event is raised, so listeners see positions that match the
            // new paper.
            set {
                object old = _paper;
                _paper = value;
                _paper.OnPropertyChanged += new EventHandler<PropertyChangedEventArgs>(_paper_OnPropertyChanged);
                SetMargins();
                PropertyChanged("Paper", old, value);
            }
        }
        
        [Browsable(true)]
        public List<MarginLine> Margins {
            // Returns the live list, not a copy; SetMargins updates its four entries in place
            // whenever the paper changes.
            get { return _margins; }
        }
        #endregion

        public PaperView() {
            InitData();
        }
        private void InitData() {
            _paper = new PaperDummy();
            _paper.OnPropertyChanged += new EventHandler<PropertyChangedEventArgs>(_paper_OnPropertyChanged);
            SetMargins();
        }

        /// <summary>
        /// Every paper property change is reported under the name "Paper" but carries the inner
        /// property's old and new values. Listeners therefore cannot tell from the name alone which
        /// property changed.
        /// </summary>
        void _paper_OnPropertyChanged(object sender, PropertyChangedEventArgs e) {
            SetMargins();
            PropertyChanged("Paper", e.OldValue, e.NewValue);
        }

        public void Draw(Graphics g, float pixelsPerUnit, float zoomIndex, float scrollStepX, float scrollStepY, float paperOffset) {
            DrawPaper(g, pixelsPerUnit, zoomIndex, scrollStepX, scrollStepY, paperOffset);
        } 

        /// <summary>
        /// Draws the paper on which the images will be placed
        /// </summary>
        private void DrawPaper(Graphics g, float pixelsPerUnit, float zoomIndex, float scrollStepX, float scrollStepY, float paperOffset)
        {
            // Converts paper units to pixels. With offset 20, scroll 5, width 230, 2 pixels per
            // unit and zoom 1.5, the paper starts at x 15 and is 230 * 2 * 1.5 = 690 wide.
            float paperX = paperOffset - scrollStepX;
            float paperY = paperOffset - scrollStepY;
            float paperWidth = _paper.Width * pixelsPerUnit * zoomIndex;
            float paperHeight = _paper.Height * pixelsPerUnit * zoomIndex;

            // The shadow is filled first, 3 pixels down and right. The paper drawn over it then
            // leaves only a dark strip along the bottom and right edges.
            RectangleF shadow = new RectangleF(paperX + 3, paperY + 3, paperWidth, paperHeight);
            RectangleF paper = new RectangleF(paperX, paperY, paperWidth, paperHeight);

            //Fill background
            using (SolidBrush blackBrush = new SolidBrush(Color.Black)) {
                g.FillRectangle(blackBrush, shadow);
            }
            // A transparent paper is shown as a tiled background image from the resources instead
            // of an invisible fill.
            if (_paper.Color == Color.Transparent) {
                using (Image backgroundImage = new Bitmap(Properties.Resources.background)) {
                    using (Brush textureBrush = new TextureBrush(backgroundImage)) {
                        g.FillRectangle(textureBrush, paper.X, paper.Y, paper.Width, paper.Height);
                    }
                }
            }
            else {
                using (SolidBrush paperBrush = new SolidBrush(_paper.Color)) {
                    g.FillRectangle(paperBrush, paper);
                }
            }
            g.DrawRectangle(Pens.Blue, paper.X, paper.Y, paper.Width, paper.Height);
        }

        private void SetMargins() {
            // The four lines and their color are set once, on the first call; later calls only
            // overwrite orientation, type and position. Index 0 is therefore always left, 1 top, 2
            // right and 3 bottom.
            if (_margins == null) {
                _margins = new List<MarginLine>();
                for (int i = 0; i < 4; i++) {
                    MarginLine margin = new MarginLine();
                    margin.LineColor = Color.BlueViolet;
                    _margins.Add(margin);
                }
            }

            _margins[0].Orientation = ImageLayoutConstants.Orientation.Vertical;
            _margins[0].MarginType = ImageLayoutConstants.MarginType.Left;
            _margins[0].Position = _paper.LeftMargin;

            _margins[1].Orientation = ImageLayoutConstants.Orientation.Horizontal;
            _margins[1].MarginType = ImageLayoutConstants.MarginType.Top;
            _margins[1].Position = _paper.TopMargin;

            _margins[2].Orientation = ImageLayoutConstants.Orientation.Vertical;
            _margins[2].MarginType = ImageLayoutConstants.MarginType.Right;
            _margins[2].Position = _paper.RightMargin;

            _margins[3].Orientation = ImageLayoutConstants.Orientation.Horizontal;
            _margins[3].MarginType = ImageLayoutConstants.MarginType.Bottom;
            _margins[3].Position = _paper.BottomMargin;
        }

        #region ADoElement Members
        public event EventHandler<PropertyChangedEventArgs> OnPropertyChanged;
        public void PropertyChanged(string propertyName, object oldValue, object newValue) {
            if (OnPropertyChanged != null) {
                PropertyChangedEventArgs args =
                    new PropertyChangedEventArgs(propertyName, oldValue, newValue);
                OnPropertyChanged(this, args);
            }
        }
        #endregion
    }
}
