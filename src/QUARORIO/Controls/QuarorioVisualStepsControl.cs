using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using BasicTools;
using BasicTools.Logging;
using PropertyChangedEventArgs = QUARORIO.Controls.ImageLayout.PropertyChangedEventArgs;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Description of QuarorioVisualStepsControl.
    /// </summary>
    public class QuarorioVisualStepsControl : QuarorioBaseControl, IVisualStepsControl
    {
        #region Fields

        /// <summary>
        /// Description of VisualStepsControl.VisualSteps.VisualStepsEnabled.
        /// </summary>
        private bool _enabledStyle;
        /// <summary>
        /// Description of VisualStepsControl.VisualSteps.Steps.
        /// </summary>
        private Collection<VisualStep> _steps;

        /// <summary>
        /// Description of VisualStepsControl.VisualSteps.BackColors.
        /// </summary>
        private Dictionary<string, Color> _backColors;
        /// <summary>
        /// Description of VisualStepsControl.VisualSteps.CheckMarks.
        /// </summary>
        private Dictionary<string, Image> _checkMarks;
        /// <summary>
        /// Description of VisualStepsControl.VisualSteps.Fonts.
        /// </summary>
        private Dictionary<string, Font> _fonts;
        /// <summary>
        /// Description of VisualStepsControl.VisualSteps.FontColors.
        /// </summary>
        private Dictionary<string, Color> _fontColors;
        /// <summary>
        /// Description of VisualStepsControl.VisualSteps.Logo.
        /// </summary>
        private Image _logo;
        /// <summary>
        /// Description of VisualStepsControl.VisualSteps.BackColor.
        /// </summary>
        private Color _backColor;
        /// <summary>
        /// Description of VisualStepsControl.VisualSteps.HeaderColor.
        /// </summary>
        private Color _headerColor;
        /// <summary>
        /// Description of VisualStepsControl.VisualSteps.MinWidth.
        /// </summary>
        private int _minWidth;
        /// <summary>
        /// Description of VisualStepsControl.VisualSteps.MinHeight.
        /// </summary>
        private int _minHeight;
        /// <summary>
        /// Description of VisualStepsControl.VisualSteps.LogoPosition.
        /// </summary>
        private Point _logoPosition;
        /// <summary>
        /// Description of VisualStepsControl.VisualSteps.HeaderHeight.
        /// </summary>
        private int _headerHeight;
        /// <summary>
        /// Description of VisualStepsControl.VisualSteps.StepsDist.
        /// </summary>
        private int _stepsDist;
        /// <summary>
        /// Description of VisualStepsControl.VisualSteps.StepsHeight.
        /// </summary>
        private int _stepsHeight;
        /// <summary>
        /// Description of VisualStepsControl.VisualSteps.JumpArrowDist.
        /// </summary>
        private int _jumpArrowDist;
        /// <summary>
        /// Description of VisualStepsControl.VisualSteps.StepsImageDist.
        /// </summary>
        private int _stepsImageDist;
        /// <summary>
        /// Description of VisualStepsControl.VisualSteps.StepsImageSize.
        /// </summary>
        private Size _stepsImageSize;
        /// <summary>
        /// Description of VisualStepsControl.VisualSteps.CheckMarkDist.
        /// </summary>
        private int _checkMarkDist;
        /// <summary>
        /// Description of VisualStepsControl.VisualSteps.TextDist.
        /// </summary>
        private int _textDist;
        /// <summary>
        /// Description of VisualStepsControl.VisualSteps.LittleArrowDist.
        /// </summary>
        private int _littleArrowDist;

        /// <summary>
        /// Description of VisualStepsControl.VisualSteps.BackImage.
        /// </summary>
        private Image _backImage;
        /// <summary>
        /// Description of VisualStepsControl.VisualSteps.PropertyChanged.
        /// </summary>
        private bool _propertyChanged;
        /// <summary>
        /// Indicates whether the visual control is white-linearization oriented.
        /// </summary>
        private bool _isWhiteLinearization;
        #endregion Fields

        #region Constructors

        /// <summary>
        /// Description of QuarorioVisualStepsControl.QuarorioVisualStepsControl().
        /// </summary>
        public QuarorioVisualStepsControl()
        {
            // InitData runs first and sets MinimumSize while _minWidth and _minHeight are still 0;
            // InitializeComponent then sets the real 260 x 509 limits.
            InitData();
            InitializeComponent();
        }
        #endregion Constructors

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(QuarorioVisualStepsControl));
            SuspendLayout();
            resources.ApplyResources(this, "$this");
            MaximumSize = new Size(260, 5000);
            MinimumSize = new Size(260, 509);
            Name = "QuarorioVisualStepsControl";
            Paint += QuarorioVisualStepsControl_Paint;
            ResumeLayout(false);
        }

        #region Methods

        /// <summary>
        /// Description of QuarorioVisualStepsControl.InitData().
        /// </summary>
        private void InitData()
        {
            // Double buffering together with painting everything in WM_PAINT keeps the cached
            // bitmap from flickering when it is redrawn.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            this._enabledStyle = true;

            this._propertyChanged = true;

            // At this point both fields are still 0, so this sets a 0 x 0 minimum that
            // InitializeComponent overrides later.
            MinimumSize = new Size(_minWidth, _minHeight);

            this._steps = new Collection<VisualStep>();



            /**
			 *Popolo i dictionary aventi come chiave la descrizione di 
			 *ogni VisualSTepState
			 */

            this._backColors = new Dictionary<string, Color>();

            this._checkMarks = new Dictionary<string, Image>();

            this._fonts = new Dictionary<string, Font>();

            this._fontColors = new Dictionary<string, Color>();
            // Every VisualStepState name becomes a key, so DrawStep can look up
            // step.State.ToString() directly; a new enum value not handled in the switch would
            // have no entries and DrawStep would throw KeyNotFoundException for it.
            foreach (QuarorioControlConstants.VisualStepState v in Enum.GetValues(typeof(QuarorioControlConstants.VisualStepState)))
            {
                string s = v.ToString();
                if (this._backColors.ContainsKey(s)) continue;

                switch (v)
                {
                    case QuarorioControlConstants.VisualStepState.Finished:

                        this._backColors.Add(s, QuarorioControlConstants.VisualStepsBackColor);

                        this._checkMarks.Add(s, QuarorioControlResources.checkmark_enabled);

                        this._fonts.Add(s, QuarorioControlConstants.VisualStepsRegularFont);

                        this._fontColors.Add(s, Color.Black);

                        break;
                    case QuarorioControlConstants.VisualStepState.InCycle:

                        this._backColors.Add(s, QuarorioControlConstants.VisualStepsBackColor);

                        this._checkMarks.Add(s, QuarorioControlResources.checkmark_disabled);

                        this._fonts.Add(s, QuarorioControlConstants.VisualStepsRegularFont);

                        this._fontColors.Add(s, Color.Black);

                        break;
                    case QuarorioControlConstants.VisualStepState.Waiting:

                        this._backColors.Add(s, QuarorioControlConstants.VisualStepsBackColor);

                        this._checkMarks.Add(s, null);

                        this._fonts.Add(s, QuarorioControlConstants.VisualStepsRegularFont);

                        this._fontColors.Add(s, Color.Black);

                        break;
                }
            }
            // "Selected" is a separate style key that overrides the step's own state whenever
            // step.Selected is true.
            this._backColors.Add("Selected", Color.White);

            // A null check mark means DrawStep draws no mark for that style.
            this._checkMarks.Add("Selected", null);

            this._fonts.Add("Selected", QuarorioControlConstants.VisualStepsSelectedFont);

            this._fontColors.Add("Selected", QuarorioControlConstants.VisualStepsSelectedColor);



            this._logo = QuarorioControlResources.quarorio_logo;

            this._backColor = QuarorioControlConstants.VisualStepsBackColor;

            this._headerColor = Color.White;

            // The layout values are set after SetBackImage would need them only because
            // SetBackImage is called below; moving that call above here would draw with zero
            // sizes.
            this._minWidth = 260;

            this._minHeight = 509;

            this._logoPosition = QuarorioControlConstants.VisualStepsLogoPosition;

            this._headerHeight = 87;

            this._stepsDist = 109;

            this._stepsHeight = 80;

            this._jumpArrowDist = 20;

            this._stepsImageDist = 45;

            this._stepsImageSize = QuarorioControlConstants.VisualStepsImageSize;

            this._checkMarkDist = 115;

            this._textDist = 150;

            this._littleArrowDist = 68;



            //Imposto l'immagine di backup.

            this.SetBackImage();



            // The handler is attached to a static event, so a change to any VisualStep marks every
            // instance of this control dirty and repaints it.
            VisualStep.OnPropertyChanged += new EventHandler<PropertyChangedEventArgs>(VisualStep_OnPropertyChanged);
        }

        /// <summary>
        /// Description of QuarorioVisualStepsControl.GetSelectedStep().
        /// </summary>
        /// <returns></returns>
        private VisualStep GetSelectedStep()
        {
            VisualStep selectedStep = null;

            bool found = false;

            // When several steps are selected, the first one in list order wins and each extra one
            // only logs a warning; none selected returns null.
            foreach (VisualStep s in this._steps)
            {
                //Se lo step è dello stato selezionato allora:
                if (s.Selected)
                {

                    //se lo step non è stato ancora trovato corrisponde al selezionato
                    if (!found)
                    {
                        //Lo aggiungo a stepSelected
                        selectedStep = s;
                        found = true;

                    }
                    //se lo step è stato trovato allora c'è un problema
                    else
                    {
                        TraceBase<GenericTrace>.StaticTrace(TraceLevels.Warning, "More than one step is set to be selected!");
                    }
                }



            }

            return selectedStep;
        }

        /// <summary>
        /// Description of QuarorioVisualStepsControl.SetBackImage().
        /// </summary>
        private void SetBackImage()
        {
            //Faccio in modo di non farlo restringere piú della dimensione minima.
            int width = this._minWidth;
            // width starts at _minWidth, so the back image is always exactly _minWidth wide.
            if (width < this._minWidth)
            {
                width = this._minWidth;
            }

            // With defaults, 5 steps give 109 + 5 * 80 = 509, exactly the minimum; 6 steps give
            // 589 and the bitmap grows.
            int height = this._stepsDist + this.Steps.Count * this._stepsHeight;
            if (height < this._minHeight)
            {
                height = this._minHeight;
            }

            // The previous bitmap is replaced without being disposed.
            this._backImage = new Bitmap(width, height);

            // The Graphics object is not disposed here.
            Graphics gr = Graphics.FromImage(this._backImage);

            this.DrawAll(gr);

        }

        /// <summary>
        /// Description of QuarorioVisualStepsControl.DrawAll(Graphics).
        /// </summary>
        /// <param name="g"></param>
        private void DrawAll(Graphics g)
        {
            //Se enabled é a false non disegno nulla, sará fatto nel OnPaintBackground
            if (this._enabledStyle)
            {
                //disegno l'intestazione
                using (SolidBrush housingBrush = new SolidBrush(this._headerColor))
                {
                    // The header is always _minWidth wide, not the control width.
                    g.FillRectangle(housingBrush, 0, 0, this._minWidth, this._headerHeight);
                }
                //Disegno il logo
                if (this._logo != null)
                {
                    g.DrawImage(this._logo, this._logoPosition);
                }
                //Disegno gli step
                foreach (VisualStep step in this._steps)
                {
                    // IndexOf returns the first match, so a step added twice is drawn twice at the
                    // position of its first occurrence.
                    this.DrawStep(g, step, this._steps.IndexOf(step));
                }
                // Disegno le frecce piccole
                this.DrawLittleArrows(g);


                // The jump arrow is skipped in white-linearization mode; the little arrows between
                // steps are still drawn.
                if (!_isWhiteLinearization)
                {
                    //Disegno la freccia di salto
                    this.DrawJumpArrow(g);
                }
            }
        }

        /// <summary>
        /// Description of QuarorioVisualStepsControl.DrawStep(Graphics, VisualStep, Int32).
        /// </summary>
        /// <param name="g"></param>
        /// <param name="step"></param>
        /// <param name="index"></param>
        private void DrawStep(Graphics g, VisualStep step, int index)
        {
            string currentState = step.State.ToString();
            //Se lo step è Seleccionato ne prendo il giusto stile
            if (step.Selected)
            {
                currentState = "Selected";
            }
            // With defaults the third step (index 2) starts at 109 + 2 * 80 = 269.
            int y = this._stepsDist + index * this._stepsHeight;

            //Se step è all'interno del visual mi disegno il suo stile.
            if (y + this._stepsHeight <= this.Height)
            {
                //Disegno le striscie
                using (SolidBrush stripBrush = new SolidBrush(this._backColors[currentState]))
                {
                    // The strip uses the control width while the bitmap is _minWidth wide, so
                    // anything beyond the bitmap is cut off.
                    g.FillRectangle(stripBrush, 0, y, this.Width, this._stepsHeight);
                }


                //Disegno l'icona dello step
                if (step.Picture != null)
                {
                    // The icon is scaled to StepsImageSize and centred vertically in the strip.
                    g.DrawImage(step.Picture, this._stepsImageDist, y + (this._stepsHeight - this._stepsImageSize.Height) / 2, this._stepsImageSize.Width, this._stepsImageSize.Height);
                }
                //Disegno il movice di completamento o nessun segno
                if (this._checkMarks[currentState] != null)
                {
                    Point p = new Point(this._checkMarkDist, y + (this._stepsHeight - this._checkMarks[currentState].Height) / 2);
                    g.DrawImage(this._checkMarks[currentState], p);
                }

                //Disegno il testo
                if (!string.IsNullOrEmpty(step.Text))
                {
                    using (SolidBrush txtBrush = new SolidBrush(this._fontColors[currentState]))
                    {
                        //Centra verticalmente il testo nello step
                        int h = (int)Math.Floor(g.MeasureString(step.Text, this._fonts[currentState]).Height);

                        g.DrawString(step.Text, this._fonts[currentState], txtBrush, this._textDist, y + (this._stepsHeight - h) / 2 + 1);
                    }
                }
            }
        }

        /// <summary>
        /// Description of QuarorioVisualStepsControl.DrawLittleArrows(Graphics).
        /// </summary>
        /// <param name="g"></param>
        private void DrawLittleArrows(Graphics g)
        {
            // One arrow is drawn between each pair of neighbouring steps, so n steps give n - 1
            // arrows and none for 0 or 1 step.
            for (int i = 0; i < this._steps.Count - 1; i++)
            {
                // Each arrow is centred on the boundary between step i and i + 1, shifted up one
                // pixel; with defaults and i = 0 the boundary is 109 - 1 + 80 = 188.
                int y = this._stepsDist - 1 + (i + 1) * this._stepsHeight - QuarorioControlResources.arrow_enabled.Height / 2;
                g.DrawImage(QuarorioControlResources.arrow_enabled, this._littleArrowDist, y);
            }
        }

        /// <summary>
        /// Description of QuarorioVisualStepsControl.DrawJumpArrow(Graphics).
        /// </summary>
        /// <param name="g"></param>
        private void DrawJumpArrow(Graphics g)
        {
            int firstPostion = -1;
            int secondPostion = -1;

            //Questo foreach serve per sapere quali sono le posizioni dello strat e dello stop nel ciclo
            foreach (VisualStep step in this._steps)
            {
                // Only the first step in the list that has an alternate step gets a jump arrow;
                // later ones are ignored.
                if (step.AlternateStep != null)
                {
                    firstPostion = this._steps.IndexOf(step);
                    // An alternate step that is not in this control gives -1 and no arrow is
                    // drawn.
                    secondPostion = this._steps.IndexOf(step.AlternateStep);
                    break;
                }
            }

            // A step jumping to itself draws nothing.
            if (firstPostion >= 0 && secondPostion >= 0 && firstPostion != secondPostion)
            {
                Image start = null;
                Image middle = QuarorioControlResources.middle_jump_enabled;
                Image stop = null;
                //se sono da basso verso l'alto faccio queste cose
                if (firstPostion > secondPostion)
                {
                    start = QuarorioControlResources.startdown_jump_enabled;
                    stop = QuarorioControlResources.endup_jump_enabled;

                    // Upward jump: the start piece is drawn at the lower step, the arrow head at
                    // the upper step, and full-height shafts for the steps between.
                    for (int i = firstPostion; i >= secondPostion; i--)
                    {
                        if (i == firstPostion)
                        {
                            //Disegno la coda della punta della freccia
                            g.DrawImage(start, this._jumpArrowDist, this._stepsDist + i * this._stepsHeight + (this._stepsHeight - start.Height) / 2, start.Width, start.Height);
                            //Disegno metà della freccia
                            g.DrawImage(middle, this._jumpArrowDist, this._stepsDist + i * this._stepsHeight, middle.Width, (this._stepsHeight - start.Height) / 2);
                        }
                        else if (i == secondPostion)
                        {
                            //Disegno la punta
                            g.DrawImage(stop, this._jumpArrowDist, this._stepsDist + i * this._stepsHeight + (this._stepsHeight - stop.Height) / 2, stop.Width, stop.Height);
                            //Disegno l'altra metà della coda
                            g.DrawImage(middle, this._jumpArrowDist, this._stepsDist + i * this._stepsHeight + (this._stepsHeight - stop.Height) / 2 + stop.Height, middle.Width, (this._stepsHeight - stop.Height) / 2 + 1);
                        }
                        else
                        {
                            //Disegno il bastoncino della freccia
                            g.DrawImage(middle, this._jumpArrowDist, this._stepsDist + i * this._stepsHeight, middle.Width, this._stepsHeight);
                        }
                    }
                }
                //se sono da alto verso il basso faccio queste cose
                else
                {
                    start = QuarorioControlResources.startup_jump_enabled;
                    stop = QuarorioControlResources.enddown_jump_enabled;

                    // Downward jump mirrors the upward case: the shaft at the start row runs below
                    // the start piece and at the stop row above the arrow head.
                    for (int i = firstPostion; i <= secondPostion; i++)
                    {
                        if (i == firstPostion)
                        {
                            //Disegno la coda della punta della freccia
                            g.DrawImage(start, this._jumpArrowDist, this._stepsDist + i * this._stepsHeight + (this._stepsHeight - start.Height) / 2, start.Width, start.Height);
                            //Disegno metà della freccia
                            g.DrawImage(middle, this._jumpArrowDist, this._stepsDist + i * this._stepsHeight + (this._stepsHeight - start.Height) / 2 + start.Height, middle.Width, (this._stepsHeight - start.Height) / 2 + 1);
                        }
                        else if (i == secondPostion)
                        {
                            //Disegno la punta
                            g.DrawImage(stop, this._jumpArrowDist, this._stepsDist + i * this._stepsHeight + (this._stepsHeight - stop.Height) / 2, stop.Width, stop.Height);
                            //Disegno l'altra metà della coda
                            g.DrawImage(middle, this._jumpArrowDist, this._stepsDist + i * this._stepsHeight, middle.Width, (this._stepsHeight - stop.Height) / 2);
                        }
                        else
                        {
                            //Disegno il bastoncino della freccia
                            g.DrawImage(middle, this._jumpArrowDist, this._stepsDist + i * this._stepsHeight, middle.Width, this._stepsHeight);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Description of QuarorioVisualStepsControl.QuarorioVisualStepsControl_Paint(Object, PaintEventArgs).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void QuarorioVisualStepsControl_Paint(object sender, PaintEventArgs e)
        {
            //Controllo se ho cambiato qualcosa che devo ridisegnare
            if (this._propertyChanged)
            {
                //la reimposto e basta.
                this.SetBackImage();
                // The flag is cleared only after the image is rebuilt, so a failure here leaves it
                // set and the rebuild is retried on the next paint.
                this._propertyChanged = false;
            }

            // Painting always copies the cached bitmap; layout property setters do not set
            // _propertyChanged, so their changes show only after a step change triggers a rebuild.
            e.Graphics.DrawImage(this._backImage, 0, 0);
        }

        /// <summary>
        /// Description of QuarorioVisualStepsControl.VisualStep_OnPropertyChanged(Object, PropertyChangedEventArgs).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void VisualStep_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this._propertyChanged = true;
            this.Invalidate();
        }
        #endregion Methods

        #region Public Properties

        public bool IsWhiteLinearization
        {
            get
            {
                return _isWhiteLinearization;
            }
            set
            {
                // Changing this does not mark the image dirty or invalidate, so the jump arrow
                // only appears or vanishes on the next rebuild.
                _isWhiteLinearization = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="EnabledStyle"/> is enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if enabled; otherwise, <c>false</c>.
        /// </value>
        [DefaultValue(true)]
        public bool EnabledStyle
        {
            get { return _enabledStyle; }
            set
            {
                // The cached bitmap is marked dirty so it is rebuilt on the next paint.
                this._enabledStyle = value;
                this._propertyChanged = true;
                this.Invalidate();
            }
        }


        /// <summary>
        /// Gets the steps.
        /// </summary>
        /// <value>
        /// The steps.
        /// </value>
        [Browsable(false)]
        [ReadOnly(true)]
        public Collection<VisualStep> Steps
        {
            get
            {
                return this._steps;
            }
        }

        /// <summary>
        /// Gets the back colors.
        /// </summary>
        /// <value>
        /// The back colors.
        /// </value>
        public Dictionary<string, Color> BackColors
        {
            get
            {
                return this._backColors;
            }
        }

        /// <summary>
        /// Gets the check marks.
        /// </summary>
        /// <value>
        /// The check marks.
        /// </value>
        public Dictionary<string, Image> CheckMarks
        {
            get
            {
                return this._checkMarks;
            }
        }

        /// <summary>
        /// Gets the fonts.
        /// </summary>
        /// <value>
        /// The fonts.
        /// </value>
        public Dictionary<string, Font> Fonts
        {
            get
            {
                return this._fonts;
            }
        }

        /// <summary>
        /// Gets the font colors.
        /// </summary>
        /// <value>
        /// The font colors.
        /// </value>
        public Dictionary<string, Color> FontColors
        {
            get
            {
                return this._fontColors;
            }
        }

        /// <summary>
        /// Gets or sets the logo.
        /// </summary>
        /// <value>The logo.</value>
        public Image Logo
        {
            get
            {
                return this._logo;
            }
            set
            {
                _logo = value;
            }
        }


        /// <summary>
        /// Gets or sets the color of the back.
        /// </summary>
        /// <value>The color of the back.</value>
        public override Color BackColor
        {
            get
            {
                return this._backColor;
            }
            set
            {
                this._backColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the color of the header.
        /// </summary>
        /// <value>The color of the header.</value>
        public Color HeaderColor
        {
            get
            {
                return this._headerColor;
            }
            set
            {
                this._headerColor = value;
            }
        }


        /// <summary>
        /// Gets or sets the logo position.
        /// </summary>
        /// <value>The logo position.</value>
        public Point LogoPosition
        {
            get
            {
                return this._logoPosition;
            }
            set
            {
                this._logoPosition = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of the header.
        /// </summary>
        /// <value>The height of the header.</value>
        [DefaultValue(87)]
        public int HeaderHeight
        {
            get
            {
                return this._headerHeight;
            }
            set
            {
                this._headerHeight = value;
            }
        }

        /// <summary>
        /// Gets or sets the steps dist.
        /// </summary>
        /// <value>The steps dist.</value>
        [DefaultValue(109)]
        public int StepsDist
        {
            get
            {
                return this._stepsDist;
            }
            set
            {
                this._stepsDist = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of the steps.
        /// </summary>
        /// <value>The height of the steps.</value>
        [DefaultValue(80)]
        public int StepsHeight
        {
            get
            {
                return this._stepsHeight;
            }
            set
            {
                this._stepsHeight = value;
            }
        }

        /// <summary>
        /// Gets or sets the jump arrow dist.
        /// </summary>
        /// <value>The jump arrow dist.</value>
        [DefaultValue(20)]
        public int JumpArrowDist
        {
            get
            {
                return this._jumpArrowDist;
            }
            set
            {
                this._jumpArrowDist = value;
            }
        }

        /// <summary>
        /// Gets or sets the steps image dist.
        /// </summary>
        /// <value>The steps image dist.</value>
        [DefaultValue(45)]
        public int StepsImageDist
        {
            get
            {
                return this._stepsImageDist;
            }
            set
            {
                this._stepsImageDist = value;
            }
        }

        /// <summary>
        /// Gets or sets the size of the steps image.
        /// </summary>
        /// <value>The size of the steps image.</value>
        public Size StepsImageSize
        {
            get
            {
                return this._stepsImageSize;
            }
            set
            {
                this._stepsImageSize = value;
            }
        }

        /// <summary>
        /// Gets or sets the check mark dist.
        /// </summary>
        /// <value>The check mark dist.</value>
        [DefaultValue(115)]
        public int CheckMarkDist
        {
            get
            {
                return this._checkMarkDist;
            }
            set
            {
                this._checkMarkDist = value;
            }
        }

        /// <summary>
        /// Gets or sets the text dist.
        /// </summary>
        /// <value>The text dist.</value>
        [DefaultValue(150)]
        public int TextDist
        {
            get
            {
                return this._textDist;
            }
            set
            {
                this._textDist = value;
            }
        }

        /// <summary>
        /// Gets or sets the little arrow dist.
        /// </summary>
        /// <value>The little arrow dist.</value>
        [DefaultValue(68)]
        public int LittleArrowDist
        {
            get
            {
                return this._littleArrowDist;
            }
            set
            {
                this._littleArrowDist = value;
            }
        }

        #region Read only

        /// <summary>
        /// Gets the selected step.
        /// </summary>
        /// <value>The selected step.</value>
        [Browsable(false)]
        [ReadOnly(true)]
        public VisualStep SelectedStep
        {
            get
            {
                return this.GetSelectedStep();
            }
        }
        #endregion Read only


        #endregion Public Properties

        #region Override Methods

        /// <summary>
        /// Description of QuarorioVisualStepsControl.OnPaintBackground(PaintEventArgs).
        /// </summary>
        /// <param name="pevent"></param>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            //Se non è abilitato disegno quello che c'é di default.
            using (SolidBrush back = new SolidBrush(this._backColor))
            {
                // Only the clip region is filled with BackColor, which the cached bitmap then
                // paints over.
                pevent.Graphics.FillRectangle(back, pevent.ClipRectangle);
            }
        }

        /// <summary>
        /// Description of QuarorioVisualStepsControl.Dispose(Boolean).
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                VisualStep.OnPropertyChanged -= new EventHandler<PropertyChangedEventArgs>(VisualStep_OnPropertyChanged);
            }
            base.Dispose(disposing);
        }
        #endregion Override Methods
    }
}
