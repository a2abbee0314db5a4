/*
 * Draws a percentage progress indicator as a Windows Forms control that paints itself in one of
 * several outline shapes. The completed part is filled with a gradient, a two-band 3D gradient, an
 * image or a hatch pattern. Every paint rebuilds the shared outline path and region from the
 * current size, shape and border width, then draws the background, the filling, an optional border
 * and optional centered percent text, in that order. The fill helpers clone the shared region and
 * cut away the unfilled part using rectangles computed from Position, so they rely on OnPaint
 * having built the region first. Property setters only store a value and request a repaint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace AdvancedProgressBarControl
{
    /// <summary>
    /// The control derives from Control rather than ProgressBar and draws everything itself; the
    /// ProgressBar type is referenced only for its toolbox icon.
    /// </summary>
    [
        ToolboxBitmap(typeof (ProgressBar)),
        Description("Addvanced Progress Bar."),
        Designer(typeof (AdvancedProgressBarDesigner))
    ]
    public class AdvancedProgressBar : Control
    {
        /// <summary>
        /// Disposed together with the control when Dispose runs with disposing set to true.
        /// </summary>
        private Container components;

        private Color _BorderColor;
        private Color _Color1;
        private Color _Color2;
        private Color _ProgressBarBackColor;
        private bool _PercentDisplay;
        private bool _BorderDisplay;
        private bool _ResizeImage;
        private int _BorderSize;
        /// <summary>
        /// Completed percentage, kept within 0..100 by the Position setter.
        /// </summary>
        private int _Position;
        /// <summary>
        /// Pixel offset of the slanted corners for the Parallelogram and Trapezoid shapes, not a
        /// percentage.
        /// </summary>
        private int _InclinationSize;
        private Image _FillImage;
        private FillDirection _GradientMethod;
        private FillingType _FillingMethod;
        /// <summary>
        /// Region of the current outline, rebuilt on every paint from ProgressBarPath; the fill
        /// helpers clone it instead of changing it, and OnPaint disposes the previous one before
        /// replacing it.
        /// </summary>
        private Region ProgressBarRegion;
        private HatchStyle _FillHatchStyle;
        private ProgressBarShape _Shape;
        private ProgressBarInclination _Inclination;
        /// <summary>
        /// Gradient direction used by ShapeFilling. Only setting GradientMethod to Horizontal or
        /// Vertical changes it, so for other methods it keeps the last of those two, starting as
        /// Horizontal, the enum's zero value.
        /// </summary>
        private LinearGradientMode GradientMode;
        /// <summary>
        /// Outline of the current shape in client coordinates. CreateRegion rebuilds it, and
        /// DrawBackground and DrawBorder draw with it.
        /// </summary>
        private GraphicsPath ProgressBarPath = new GraphicsPath();

        public AdvancedProgressBar()
        {
            // InitializeComponent runs first, so the size and back color set below override its
            // values; its Resize subscription is what remains of it.
            this.InitializeComponent();
            // SupportsTransparentBackColor has to be on before BackColor is set to
            // Color.Transparent below, because Control rejects a transparent back color without
            // it. UserPaint with AllPaintingInWmPaint and DoubleBuffer make OnPaint the only
            // painting and draw it off-screen.
            SetStyle(
                ControlStyles.UserPaint |
                ControlStyles.ResizeRedraw |
                ControlStyles.SupportsTransparentBackColor |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.DoubleBuffer, true);
            Size = new Size(200, 100);
            this.BackColor = Color.Transparent;
            this._Color1 = Color.Black;
            this._Color2 = Color.White;
            this._BorderColor = Color.OrangeRed;
            this._BorderSize = 1;
            this._BorderDisplay = true;
            this._PercentDisplay = true;
            this._ResizeImage = true;
            this._FillHatchStyle = HatchStyle.Wave;
            this.ForeColor = Color.Green;
            this.Font = new Font("Tahoma", 8);
            // Going through the setter rather than the field also sets Text to "0%", the label
            // DrawPercent shows.
            this.Position = 0;
            // Seeds the path with the full rectangle; CreateRegion resets and rebuilds it before
            // every paint.
            ProgressBarPath.AddRectangle(new Rectangle(0, 0, Width, Height));
        }

        /// <summary>
        /// Chooses how the completed part is painted: Image falls back to a plain gradient when
        /// FillImage is null, and Gradient3D paints two mirrored gradient bands.
        /// </summary>
        public enum FillDirection
        {
            Horizontal,
            Vertical,
            Gradient3D,
            Image,
            Hatch
        }

        /// <summary>
        /// Side the filling grows from: Normal fills left to right, Reverse right to left,
        /// TopToBottom and BottomToTop along the height.
        /// </summary>
        public enum FillingType
        {
            Normal,
            Reverse,
            TopToBottom,
            BottomToTop
        }

        /// <summary>
        /// Rectangles RectangleByRegion can return: Top, Bottom, Left and Right are fixed halves
        /// used as gradient brush bounds, the Empty values are the areas cut away from the fill,
        /// and Total is the whole client area.
        /// </summary>
        enum FillRegion
        {
            Top,
            Bottom,
            Left,
            Right,
            EmptyTop,
            EmptyBottom,
            EmptyLeft,
            EmptyRight,
            Total
        }

        /// <summary>
        /// Tells RectangleByRegion whether progress is measured along the width (Horizontal) or the
        /// height (Vertical); the other dimension is then halved.
        /// </summary>
        enum RegionDirection
        {
            Horizontal,
            Vertical
        }

        /// <summary>
        /// Releases the component container only when called from Dispose rather than a finalizer,
        /// then lets Control release its own resources.
        /// </summary>
        override protected void Dispose(bool disposing)
        {
            if (disposing)
                if (components != null)
                    components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Leaves a green 176x32 control wired to repaint on resize; the constructor replaces the
        /// color and size right after this runs.
        /// </summary>
        private void InitializeComponent()
        {
            this.BackColor = System.Drawing.Color.FromArgb(0, 192, 0);
            this.Size = new System.Drawing.Size(176, 32);
            this.Resize += new System.EventHandler(this.AdvancedProgressBar_Resize);
        }

        /// <summary>
        /// CreateRegion turns each value into a path; Rectangle and Ellipse also get dedicated
        /// border drawing in DrawBorder.
        /// </summary>
        public enum ProgressBarShape
        {
            Rectangle,
            Ellipse,
            RoundedRectangle,
            Triangle,
            Parallelogram,
            CutOut,
            Trapezoid,
            MagenDavid,
            Snake
        }

        /// <summary>
        /// Mirrors the Parallelogram, Trapezoid and CutOut outlines; the other shapes ignore it.
        /// </summary>
        public enum ProgressBarInclination
        {
            Left,
            Right
        }

        /// <summary>
        /// Like the other appearance properties below, the setter stores the value without
        /// validation and calls Refresh, which repaints at once.
        /// </summary>
        [Description("Shape of the progress bar."), Category("AddvancedProgressBar"), RefreshProperties(RefreshProperties.All)]
        public ProgressBarShape Shape
        {
            get { return _Shape; }
            set
            {
                _Shape = value;
                Refresh();
            }
        }

        [Description("Inclination of the progress bar."), Category("AddvancedProgressBar"), RefreshProperties(RefreshProperties.All)]
        public ProgressBarInclination Inclination
        {
            get { return _Inclination; }
            set
            {
                _Inclination = value;
                Refresh();
            }
        }

        [Description("The size of the progress bar inclination."), Category("AddvancedProgressBar"), RefreshProperties(RefreshProperties.All)]
        public int InclinationSize
        {
            get { return _InclinationSize; }
            set
            {
                _InclinationSize = value;
                Refresh();
            }
        }

        /// <summary>
        /// The caller keeps ownership of the image; ImageFilling only disposes the scaled copy it
        /// makes itself.
        /// </summary>
        [Description("The fill image of the progress."), Category("AddvancedProgressBar"), RefreshProperties(RefreshProperties.All)]
        public Image FillImage
        {
            get { return _FillImage; }
            set
            {
                _FillImage = value;
                Refresh();
            }
        }

        [Description("The hatch style of the progress."), Category("AddvancedProgressBar"), RefreshProperties(RefreshProperties.All)]
        public HatchStyle FillHatchStyle
        {
            get { return _FillHatchStyle; }
            set
            {
                _FillHatchStyle = value;
                Refresh();
            }
        }

        /// <summary>
        /// When true, ImageFilling stretches a copy of the image to the control size on every
        /// paint; when false the texture brush tiles the image at its own size.
        /// </summary>
        [Description("Enables / disables fill image resize."), Category("AddvancedProgressBar"), RefreshProperties(RefreshProperties.All)]
        public bool ResizeImage
        {
            get { return _ResizeImage; }
            set
            {
                _ResizeImage = value;
                Refresh();
            }
        }

        [Description("Method of filling for the progress bar."), Category("AddvancedProgressBar"), RefreshProperties(RefreshProperties.All)]
        public FillingType FillingMethod
        {
            get { return _FillingMethod; }
            set
            {
                _FillingMethod = value;
                Refresh();
            }
        }

        /// <summary>
        /// Painted over the whole shape by DrawBackground, underneath the filling.
        /// </summary>
        [Description("Back color of the progress bar."), Category("AddvancedProgressBar"), RefreshProperties(RefreshProperties.All)]
        public Color ProgressBarBackColor
        {
            get { return _ProgressBarBackColor; }
            set
            {
                _ProgressBarBackColor = value;
                Refresh();
            }
        }

        /// <summary>
        /// Color1 and Color2 are the gradient ends and, for the hatch fill, the hatch foreground
        /// and background.
        /// </summary>
        [Description("First color that's used for gradient."), Category("AddvancedProgressBar"), RefreshProperties(RefreshProperties.All)]
        public Color Color1
        {
            get { return _Color1; }
            set
            {
                _Color1 = value;
                Refresh();
            }
        }

        [Description("Second color that's used for gradient."), Category("AddvancedProgressBar"), RefreshProperties(RefreshProperties.All)]
        public Color Color2
        {
            get { return _Color2; }
            set
            {
                _Color2 = value;
                Refresh();
            }
        }

        [Description("Enables / disables the percent display."), Category("AddvancedProgressBar"), RefreshProperties(RefreshProperties.All)]
        public bool PercentDisplay
        {
            get { return _PercentDisplay; }
            set
            {
                _PercentDisplay = value;
                Refresh();
            }
        }

        [Description("Enables / disables the progress bar border."), Category("AddvancedProgressBar"), RefreshProperties(RefreshProperties.All)]
        public bool BorderDisplay
        {
            get { return _BorderDisplay; }
            set
            {
                _BorderDisplay = value;
                Refresh();
            }
        }

        /// <summary>
        /// Also insets most shapes in CreateRegion so the stroke fits inside the control; zero
        /// hides the border even when BorderDisplay is true.
        /// </summary>
        [Description("The size of the progress bar border."), Category("AddvancedProgressBar"), RefreshProperties(RefreshProperties.All)]
        public int BorderSize
        {
            get { return _BorderSize; }
            set
            {
                _BorderSize = value;
                Refresh();
            }
        }

        [Description("The color of the progress bar border."), Category("AddvancedProgressBar"), RefreshProperties(RefreshProperties.All)]
        public Color BorderColor
        {
            get { return _BorderColor; }
            set
            {
                _BorderColor = value;
                Refresh();
            }
        }

        /// <summary>
        /// Values outside 0..100 are ignored without an exception, keeping the previous value and
        /// text; e.g. setting 101 after 40 leaves 40 and "40%".
        /// </summary>
        [Description("The position value of the progress bar."), Category("AddvancedProgressBar"), RefreshProperties(RefreshProperties.All)]
        public int Position
        {
            get { return _Position; }
            set
            {
                if (value > 100) return;
                if (value < 0) return;
                _Position = value;
                // Text holds the label DrawPercent draws, so it is overwritten on every accepted
                // position change.
                Text = _Position + "%";
                // Invalidate instead of Refresh lets rapid position updates merge into one paint.
                Invalidate();
            }
        }

        /// <summary>
        /// Only Horizontal and Vertical change GradientMode. The other values keep the current
        /// mode, which ShapeFilling then uses when Image has no image and falls back to it.
        /// </summary>
        [Description("The style of the progress bar."), Category("AddvancedProgressBar"), RefreshProperties(RefreshProperties.All)]
        public FillDirection GradientMethod
        {
            get { return _GradientMethod; }
            set
            {
                switch (value)
                {
                    case FillDirection.Horizontal:
                        GradientMode = LinearGradientMode.Horizontal;
                        break;
                    case FillDirection.Vertical:
                        GradientMode = LinearGradientMode.Vertical;
                        break;
                }
                _GradientMethod = value;
                Refresh();
            }
        }

        /// <summary>
        /// Public repaint request; it only invalidates, so drawing happens on the next paint
        /// message.
        /// </summary>
        public void DrawProgressBar()
        {
            Invalidate();
        }

        /// <summary>
        /// The region is rebuilt before the fill helpers run because they clone it. The percent
        /// text is drawn last so it stays on top of the fill and border.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Antialiases the shape edges, arcs and curves.
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            // Frees the previous paint's region before replacing it, so only one is held at a
            // time.
            if (ProgressBarRegion != null)
                ProgressBarRegion.Dispose();
            ProgressBarRegion = CreateRegion();
            DrawBackground(e.Graphics);
            DrawFilling(e.Graphics);
            if (_BorderDisplay)
                DrawBorder(e.Graphics);
            if (_PercentDisplay)
                DrawPercent(e.Graphics);
        }

        /// <summary>
        /// Rebuilds ProgressBarPath for the current Shape and returns a new Region of it. Most
        /// outlines are inset by _BorderSize on every side so the border pen, centered on the path,
        /// stays inside the control. Rectangle, Ellipse, MagenDavid and Snake use the full bounds
        /// instead.
        /// </summary>
        private Region CreateRegion()
        {
            // Reset clears the previous paint's figures so shapes never accumulate in the path.
            ProgressBarPath.Reset();
            ProgressBarPath.CloseAllFigures();

            Point[] Points;
            int RoundedX, RoundedY, SixthWidth, FourthHeight;
            switch (_Shape)
            {
                case ProgressBarShape.Rectangle:
                    ProgressBarPath.AddRectangle(new Rectangle(0, 0, Width, Height));
                    break;

                case ProgressBarShape.Ellipse:
                    ProgressBarPath.AddEllipse(0, 0, Width, Height);
                    break;

                case ProgressBarShape.RoundedRectangle:
                    // Each corner arc uses an ellipse a third of the width by a third of the
                    // height; for 200x100 with border 1 that is 66x33, so the top-right arc starts
                    // at x = 200 - 66 - 1 = 133.
                    RoundedX = Width / 3;
                    RoundedY = Height / 3;
                    // AddArc joins consecutive arcs of one figure with straight lines, which form
                    // the straight edges; the start angles 180, 270, 0 and 90 walk the corners
                    // clockwise from top-left.
                    ProgressBarPath.AddArc(_BorderSize, _BorderSize, RoundedX, RoundedY, 180, 90);
                    ProgressBarPath.AddArc(Width - RoundedX - _BorderSize, _BorderSize, RoundedX, RoundedY, 270, 90);
                    ProgressBarPath.AddArc(Width - RoundedX - _BorderSize, Height - RoundedY - _BorderSize, RoundedX, RoundedY, 0, 90);
                    ProgressBarPath.AddArc(_BorderSize, Height - RoundedY - _BorderSize, RoundedX, RoundedY, 90, 90);
                    ProgressBarPath.CloseFigure();
                    break;

                case ProgressBarShape.Triangle:
                    Points = new Point[3];
                    // The base runs along the bottom inside the border, and the apex sits at the
                    // top center.
                    Points[0] = new Point(_BorderSize, Height - _BorderSize);
                    Points[1] = new Point(Width - _BorderSize, Height - _BorderSize);
                    Points[2] = new Point(Width / 2, _BorderSize);
                    ProgressBarPath.AddPolygon(Points);
                    ProgressBarPath.CloseFigure();
                    break;

                case ProgressBarShape.Parallelogram:
                    // Right shifts the top edge right and the bottom edge left by InclinationSize;
                    // e.g. 200x100, border 1, size 20 gives (21,1), (199,1), (179,99), (1,99).
                    // Left mirrors the slant.
                    if (_Inclination == ProgressBarInclination.Right)
                    {
                        Points = new[]
                                     {
                                         new Point(_InclinationSize + _BorderSize, _BorderSize), new Point(Width - _BorderSize, _BorderSize),
                                         new Point(Width - _InclinationSize - _BorderSize, Height - _BorderSize), new Point(_BorderSize, Height - _BorderSize)
                                     };
                    }
                    else
                    {
                        Points = new[]
                                     {
                                         new Point(_BorderSize, _BorderSize), new Point(Width - _InclinationSize - _BorderSize, _BorderSize), new Point(Width - _BorderSize, Height - _BorderSize),
                                         new Point(_InclinationSize + _BorderSize, Height - _BorderSize)
                                     };
                    }
                    ProgressBarPath.AddPolygon(Points);
                    ProgressBarPath.CloseFigure();
                    break;

                case ProgressBarShape.Trapezoid:
                    // Only one corner moves in by InclinationSize: the top-left for Right, the
                    // top-right for Left. One side stays vertical and the other slants.
                    if (_Inclination == ProgressBarInclination.Right)
                    {
                        Points = new[]
                                     {
                                         new Point(_InclinationSize + _BorderSize, _BorderSize), new Point(Width - _BorderSize, _BorderSize), new Point(Width - _BorderSize, Height - _BorderSize),
                                         new Point(_BorderSize, Height - _BorderSize)
                                     };
                    }
                    else
                    {
                        Points = new[]
                                     {
                                         new Point(_BorderSize, _BorderSize), new Point(Width - _InclinationSize - _BorderSize, _BorderSize), new Point(Width - _BorderSize, Height - _BorderSize),
                                         new Point(_BorderSize, Height - _BorderSize)
                                     };
                    }
                    ProgressBarPath.AddPolygon(Points);
                    ProgressBarPath.CloseFigure();
                    break;

                case ProgressBarShape.MagenDavid:
                    // Twelve-point star outline stepping x by a sixth of the width and y by a
                    // quarter of the height. For 200x100 the steps are 33 and 25, so the side tips
                    // reach x = 100 ± 99, and the path runs from (100,0) to (100,100) and back. It
                    // is not inset by the border.
                    SixthWidth = Width / 6;
                    FourthHeight = Height / 4;

                    Points = new[]
                                 {
                                     new Point(Width / 2, 0),
                                     new Point(Width / 2 + SixthWidth, FourthHeight),
                                     new Point(Width / 2 + SixthWidth * 3, FourthHeight),
                                     new Point(Width / 2 + SixthWidth * 2, FourthHeight * 2),
                                     new Point(Width / 2 + SixthWidth * 3, FourthHeight * 3),
                                     new Point(Width / 2 + SixthWidth, FourthHeight * 3),
                                     new Point(Width / 2, FourthHeight * 4),
                                     new Point(Width / 2 - SixthWidth, FourthHeight * 3),
                                     new Point(Width / 2 - SixthWidth * 3, FourthHeight * 3),
                                     new Point(Width / 2 - SixthWidth * 2, FourthHeight * 2),
                                     new Point(Width / 2 - SixthWidth * 3, FourthHeight),
                                     new Point(Width / 2 - SixthWidth, FourthHeight),
                                     new Point(Width / 2, 0)
                                 };
                    ProgressBarPath.AddLines(Points);
                    ProgressBarPath.CloseFigure();
                    break;

                case ProgressBarShape.CutOut:
                    // Each vertex is a fixed fraction of the inner box, which is the client area
                    // minus the border on each side. X is k/58 of the inner width, and y is k/80
                    // of the inner height measured up from the bottom. For 200x100 with border 1,
                    // the first vertex is (22*198/58 + 1, 99) = (76, 99) with integer division.
                    // Multiplying before dividing keeps each truncation under a pixel. Left
                    // mirrors every x as Width - x.
                    if (_Inclination == ProgressBarInclination.Right)
                        Points = new[]
                                     {
                                         new Point(22 * (Width - 2 * _BorderSize) / 58 + _BorderSize, Height - _BorderSize),
                                         new Point(_BorderSize, Height - 16 * (Height - 2 * _BorderSize) / 80 - _BorderSize),
                                         new Point(_BorderSize, Height - 31 * (Height - 2 * _BorderSize) / 80 - _BorderSize),
                                         new Point(14 * (Width - 2 * _BorderSize) / 58 + _BorderSize, Height - 37 * (Height - 2 * _BorderSize) / 80 - _BorderSize),
                                         new Point(1 * (Width - 2 * _BorderSize) / 58 + _BorderSize, Height - 48 * (Height - 2 * _BorderSize) / 80 - _BorderSize),
                                         new Point(15 * (Width - 2 * _BorderSize) / 58 + _BorderSize, Height - 56 * (Height - 2 * _BorderSize) / 80 - _BorderSize),
                                         new Point(4 * (Width - 2 * _BorderSize) / 58 + _BorderSize, Height - 68 * (Height - 2 * _BorderSize) / 80 - _BorderSize),
                                         new Point(26 * (Width - 2 * _BorderSize) / 58 + _BorderSize, Height - 80 * (Height - 2 * _BorderSize) / 80 - _BorderSize),
                                         new Point(58 * (Width - 2 * _BorderSize) / 58 + _BorderSize, Height - 65 * (Height - 2 * _BorderSize) / 80 - _BorderSize),
                                         new Point(39 * (Width - 2 * _BorderSize) / 58 + _BorderSize, Height - 51 * (Height - 2 * _BorderSize) / 80 - _BorderSize),
                                         new Point(50 * (Width - 2 * _BorderSize) / 58 + _BorderSize, Height - 45 * (Height - 2 * _BorderSize) / 80 - _BorderSize),
                                         new Point(41 * (Width - 2 * _BorderSize) / 58 + _BorderSize, Height - 38 * (Height - 2 * _BorderSize) / 80 - _BorderSize),
                                         new Point(52 * (Width - 2 * _BorderSize) / 58 + _BorderSize, Height - 25 * (Height - 2 * _BorderSize) / 80 - _BorderSize),
                                         new Point(40 * (Width - 2 * _BorderSize) / 58 + _BorderSize, Height - 15 * (Height - 2 * _BorderSize) / 80 - _BorderSize),
                                         new Point(40 * (Width - 2 * _BorderSize) / 58 + _BorderSize, Height - 5 * (Height - 2 * _BorderSize) / 80 - _BorderSize),
                                         new Point(22 * (Width - 2 * _BorderSize) / 58 + _BorderSize, Height - _BorderSize)
                                     };
                    else
                        Points = new[]
                                     {
                                         new Point(Width - (22 * (Width - 2 * _BorderSize) / 58 + _BorderSize), Height - _BorderSize),
                                         new Point(Width - _BorderSize, Height - 16 * (Height - 2 * _BorderSize) / 80 - _BorderSize),
                                         new Point(Width - _BorderSize, Height - 31 * (Height - 2 * _BorderSize) / 80 - _BorderSize),
                                         new Point(Width - (14 * (Width - 2 * _BorderSize) / 58 + _BorderSize), Height - 37 * (Height - 2 * _BorderSize) / 80 - _BorderSize),
                                         new Point(Width - (1 * (Width - 2 * _BorderSize) / 58 + _BorderSize), Height - 48 * (Height - 2 * _BorderSize) / 80 - _BorderSize),
                                         new Point(Width - (15 * (Width - 2 * _BorderSize) / 58 + _BorderSize), Height - 56 * (Height - 2 * _BorderSize) / 80 - _BorderSize),
                                         new Point(Width - (4 * (Width - 2 * _BorderSize) / 58 + _BorderSize), Height - 68 * (Height - 2 * _BorderSize) / 80 - _BorderSize),
                                         new Point(Width - (26 * (Width - 2 * _BorderSize) / 58 + _BorderSize), Height - 80 * (Height - 2 * _BorderSize) / 80 - _BorderSize),
                                         new Point(Width - (58 * (Width - 2 * _BorderSize) / 58 + _BorderSize), Height - 65 * (Height - 2 * _BorderSize) / 80 - _BorderSize),
                                         new Point(Width - (39 * (Width - 2 * _BorderSize) / 58 + _BorderSize), Height - 51 * (Height - 2 * _BorderSize) / 80 - _BorderSize),
                                         new Point(Width - (50 * (Width - 2 * _BorderSize) / 58 + _BorderSize), Height - 45 * (Height - 2 * _BorderSize) / 80 - _BorderSize),
                                         new Point(Width - (41 * (Width - 2 * _BorderSize) / 58 + _BorderSize), Height - 38 * (Height - 2 * _BorderSize) / 80 - _BorderSize),
                                         new Point(Width - (52 * (Width - 2 * _BorderSize) / 58 + _BorderSize), Height - 25 * (Height - 2 * _BorderSize) / 80 - _BorderSize),
                                         new Point(Width - (40 * (Width - 2 * _BorderSize) / 58 + _BorderSize), Height - 15 * (Height - 2 * _BorderSize) / 80 - _BorderSize),
                                         new Point(Width - (40 * (Width - 2 * _BorderSize) / 58 + _BorderSize), Height - 5 * (Height - 2 * _BorderSize) / 80 - _BorderSize),
                                         new Point(Width - (22 * (Width - 2 * _BorderSize) / 58 + _BorderSize), Height - _BorderSize)
                                     };
                    ProgressBarPath.AddLines(Points);
                    ProgressBarPath.CloseFigure();
                    break;

                case ProgressBarShape.Snake:
                {
                    // Control points step by a sixth of the width and a third of the height, with
                    // a few fixed pixel offsets. AddClosedCurve with tension 0.5 then passes a
                    // smooth closed curve through them. For 200x100 both steps are 33 and the
                    // sixth point is (196,96). It is not inset by the border.
                    RoundedX = Width / 6;
                    RoundedY = Height / 3;
                    Points = new Point[12];
                    Points[0] = new Point(1, 1);
                    Points[1] = new Point(RoundedX, RoundedY);
                    Points[2] = new Point(RoundedX * 2, 2);
                    Points[3] = new Point(RoundedX * 3, RoundedY);
                    Points[4] = new Point(RoundedX * 4, 3);
                    Points[5] = new Point(Width - 4, Height - 4);
                    Points[6] = new Point(RoundedX * 4 + 20, RoundedY * 2);
                    Points[7] = new Point(RoundedX * 3, RoundedY * 3 - 1);
                    Points[8] = new Point(RoundedX * 2, RoundedY * 2);
                    Points[9] = new Point(RoundedX, RoundedY * 3 - 1);
                    Points[10] = new Point(RoundedX / 2, RoundedY * 2);
                    Points[11] = new Point(1, 1);
                    ProgressBarPath.AddClosedCurve(Points, 0.5f);
                    ProgressBarPath.CloseFigure();
                    break;
                }
            }
            // The caller owns the returned region; OnPaint disposes it on the next paint.
            return new Region(ProgressBarPath);
        }

        /// <summary>
        /// Fills the outline rather than the whole client area, so everything outside the shape
        /// keeps the control's BackColor.
        /// </summary>
        private void DrawBackground(Graphics G)
        {
            SolidBrush BackBrush = new SolidBrush(_ProgressBarBackColor);
            G.FillPath(BackBrush, ProgressBarPath);
            BackBrush.Dispose();
        }

        /// <summary>
        /// Picks the fill painter from GradientMethod; each of them clones ProgressBarRegion and
        /// cuts away the unfilled part.
        /// </summary>
        private void DrawFilling(Graphics G)
        {
            if (_GradientMethod == FillDirection.Hatch)
                HatchFilling(G);
            else if (_GradientMethod == FillDirection.Image)
            {
                if (_FillImage != null)
                    ImageFilling(G);
                else
                    ShapeFilling(G);
            }
            else if (_GradientMethod == FillDirection.Gradient3D)
                ShapeFilling3D(G);
            else
                ShapeFilling(G);

            // A parameterless Region is infinite, so excluding the shape leaves everything outside
            // it, which is then filled with Color.Transparent.
            Region ExcludeRegion = new Region();
            ExcludeRegion.Exclude(ProgressBarRegion);
            SolidBrush ExcludeBrush = new SolidBrush(Color.Transparent);
            G.FillRegion(ExcludeBrush, ExcludeRegion);
            ExcludeBrush.Dispose();
            ExcludeRegion.Dispose();
        }

        private void DrawBorder(Graphics G)
        {
            // Returning here matters because a GDI+ pen of width 0 still draws a one-pixel line.
            if (_BorderSize == 0)
                return;
            Pen BorderPen = new Pen(_BorderColor, _BorderSize);
            switch (_Shape)
            {
                case ProgressBarShape.Rectangle:
                    // Rectangle and Ellipse paths are not inset, so they are stroked from computed
                    // bounds; shrinking the rectangle by the pen width keeps its right and bottom
                    // edges inside the control.
                    G.DrawRectangle(BorderPen, 0, 0, Width - _BorderSize, Height - _BorderSize);
                    break;
                case ProgressBarShape.Ellipse:
                    // The ellipse is offset by half the pen width (integer division, so 0 for a
                    // 1-pixel pen) and shrunk by the pen width so the stroke lies within the
                    // client area.
                    G.DrawEllipse(BorderPen, _BorderSize / 2, _BorderSize / 2, ClientRectangle.Width - _BorderSize + 0.5f, ClientRectangle.Height - _BorderSize + 0.5f);
                    break;
                default:
                    // The remaining outlines are already inset by the border size in CreateRegion,
                    // so the path itself is stroked.
                    G.DrawPath(BorderPen, ProgressBarPath);
                    break;
            }
            BorderPen.Dispose();
        }

        /// <summary>
        /// Centers Text, which the Position setter keeps as "N%"; e.g. a label measured at 30x13 on
        /// a 200x100 control is drawn at (85, 43.5).
        /// </summary>
        private void DrawPercent(Graphics G)
        {
            SizeF PercentSize = G.MeasureString(Text, Font);
            SolidBrush TextBrush = new SolidBrush(ForeColor);
            float BackPointX = (Width - PercentSize.Width) / 2;
            float BackPointY = (Height - PercentSize.Height) / 2;
            G.DrawString(Text, Font, TextBrush, new PointF(BackPointX, BackPointY));
            TextBrush.Dispose();
        }

        /// <summary>
        /// Paints the filled part as two bands with opposite gradients, Color1 to Color2 on one
        /// half and Color2 to Color1 on the other. Along Horizontal, RectangleByRegion returns
        /// fixed halves for EmptyTop and EmptyBottom and Position-based strips for EmptyLeft and
        /// EmptyRight; along Vertical it is the other way round. Each band is therefore the shape
        /// minus the unfilled strip minus the opposite half.
        /// </summary>
        private void ShapeFilling3D(Graphics G)
        {
            Region TopRegion;
            Region BottomRegion;

            switch (_FillingMethod)
            {
                case FillingType.Normal:
                    TopRegion = ProgressBarRegion.Clone();
                    // The top band drops the unfilled right strip and the bottom half; e.g.
                    // 200x100 at 30 removes x 60..200 and y 50..100, leaving x 0..60, y 0..50.
                    TopRegion.Exclude(RectangleByRegion(FillRegion.EmptyRight, RegionDirection.Horizontal));
                    TopRegion.Exclude(RectangleByRegion(FillRegion.EmptyBottom, RegionDirection.Horizontal));
                    FillShapeRegion(G, TopRegion, FillRegion.Top, _Color1, _Color2, LinearGradientMode.Vertical);

                    BottomRegion = ProgressBarRegion.Clone();
                    BottomRegion.Exclude(RectangleByRegion(FillRegion.EmptyRight, RegionDirection.Horizontal));
                    BottomRegion.Exclude(RectangleByRegion(FillRegion.EmptyTop, RegionDirection.Horizontal));
                    FillShapeRegion(G, BottomRegion, FillRegion.Bottom, _Color2, _Color1, LinearGradientMode.Vertical);
                    break;

                case FillingType.Reverse:
                    TopRegion = ProgressBarRegion.Clone();
                    TopRegion.Exclude(RectangleByRegion(FillRegion.EmptyLeft, RegionDirection.Horizontal));
                    TopRegion.Exclude(RectangleByRegion(FillRegion.EmptyBottom, RegionDirection.Horizontal));
                    FillShapeRegion(G, TopRegion, FillRegion.Top, _Color1, _Color2, LinearGradientMode.Vertical);

                    BottomRegion = ProgressBarRegion.Clone();
                    BottomRegion.Exclude(RectangleByRegion(FillRegion.EmptyLeft, RegionDirection.Horizontal));
                    BottomRegion.Exclude(RectangleByRegion(FillRegion.EmptyTop, RegionDirection.Horizontal));
                    FillShapeRegion(G, BottomRegion, FillRegion.Bottom, _Color2, _Color1, LinearGradientMode.Vertical);
                    break;

                case FillingType.TopToBottom:
                    TopRegion = ProgressBarRegion.Clone();
                    // Here EmptyLeft and EmptyRight are the left and right halves and EmptyBottom
                    // is the unfilled strip, so the filled top part is split into a left and a
                    // right band with horizontal gradients.
                    TopRegion.Exclude(RectangleByRegion(FillRegion.EmptyRight, RegionDirection.Vertical));
                    TopRegion.Exclude(RectangleByRegion(FillRegion.EmptyBottom, RegionDirection.Vertical));
                    FillShapeRegion(G, TopRegion, FillRegion.Left, _Color1, _Color2, LinearGradientMode.Horizontal);

                    BottomRegion = ProgressBarRegion.Clone();
                    BottomRegion.Exclude(RectangleByRegion(FillRegion.EmptyLeft, RegionDirection.Vertical));
                    BottomRegion.Exclude(RectangleByRegion(FillRegion.EmptyBottom, RegionDirection.Vertical));
                    FillShapeRegion(G, BottomRegion, FillRegion.Right, _Color2, _Color1, LinearGradientMode.Horizontal);
                    break;

                // Same split as TopToBottom, but the unfilled strip is cut from the top, leaving
                // the filled part at the bottom.
                case FillingType.BottomToTop:
                    TopRegion = ProgressBarRegion.Clone();
                    TopRegion.Exclude(RectangleByRegion(FillRegion.EmptyRight, RegionDirection.Vertical));
                    TopRegion.Exclude(RectangleByRegion(FillRegion.EmptyTop, RegionDirection.Vertical));
                    FillShapeRegion(G, TopRegion, FillRegion.Left, _Color1, _Color2, LinearGradientMode.Horizontal);

                    BottomRegion = ProgressBarRegion.Clone();
                    BottomRegion.Exclude(RectangleByRegion(FillRegion.EmptyLeft, RegionDirection.Vertical));
                    BottomRegion.Exclude(RectangleByRegion(FillRegion.EmptyTop, RegionDirection.Vertical));
                    FillShapeRegion(G, BottomRegion, FillRegion.Right, _Color2, _Color1, LinearGradientMode.Horizontal);
                    break;
            }
        }

        /// <summary>
        /// The gradient bounds are the whole client area (FillRegion.Total), so the gradient stays
        /// fixed and progress reveals more of it instead of stretching it over the filled part.
        /// Colors run from Color2 to Color1 along GradientMode.
        /// </summary>
        private void ShapeFilling(Graphics G)
        {
            Region TotalRegion = ProgressBarRegion.Clone();
            // At 100 nothing is cut away, so the full shape is filled without relying on
            // RectangleByRegion's arithmetic.
            if (_Position < 100)
            {
                switch (_FillingMethod)
                {
                    case FillingType.Normal:
                        TotalRegion.Exclude(RectangleByRegion(FillRegion.EmptyRight, RegionDirection.Horizontal));
                        break;
                    case FillingType.Reverse:
                        TotalRegion.Exclude(RectangleByRegion(FillRegion.EmptyLeft, RegionDirection.Horizontal));
                        break;
                    case FillingType.TopToBottom:
                        TotalRegion.Exclude(RectangleByRegion(FillRegion.EmptyBottom, RegionDirection.Vertical));
                        break;
                    case FillingType.BottomToTop:
                        TotalRegion.Exclude(RectangleByRegion(FillRegion.EmptyTop, RegionDirection.Vertical));
                        break;
                }
            }

            // FillShapeRegion draws nothing when no area remains, e.g. at Position 0.
            FillShapeRegion(G, TotalRegion, FillRegion.Total, _Color2, _Color1, GradientMode);
        }

        /// <summary>
        /// Same cut-away as ShapeFilling, then paints the remaining area with a texture brush made
        /// from FillImage.
        /// </summary>
        private void ImageFilling(Graphics G)
        {
            Region TotalRegion = ProgressBarRegion.Clone();

            if (_Position < 100)
            {
                switch (_FillingMethod)
                {
                    case FillingType.Normal:
                        TotalRegion.Exclude(RectangleByRegion(FillRegion.EmptyRight, RegionDirection.Horizontal));
                        break;
                    case FillingType.Reverse:
                        TotalRegion.Exclude(RectangleByRegion(FillRegion.EmptyLeft, RegionDirection.Horizontal));
                        break;
                    case FillingType.TopToBottom:
                        TotalRegion.Exclude(RectangleByRegion(FillRegion.EmptyBottom, RegionDirection.Vertical));
                        break;
                    case FillingType.BottomToTop:
                        TotalRegion.Exclude(RectangleByRegion(FillRegion.EmptyTop, RegionDirection.Vertical));
                        break;
                }
            }

            RectangleF CheckBounds = TotalRegion.GetBounds(G);
            // Nothing to draw when the filled part is empty, e.g. at Position 0, so no bitmap or
            // brush is created.
            if ((CheckBounds.Width == 0) || (CheckBounds.Height == 0))
                return;

            Image DrawnImage = _FillImage;
            if (_ResizeImage)
                DrawnImage = new Bitmap(_FillImage, Width, Height);
            TextureBrush Brush = new TextureBrush(DrawnImage);
            G.FillRegion(Brush, TotalRegion);
            Brush.Dispose();
            // Only the copy made above is disposed; the caller's FillImage is left intact.
            if (DrawnImage != _FillImage)
                DrawnImage.Dispose();
        }

        /// <summary>
        /// Same cut-away as the other flat fills, painted with a hatch of Color1 lines on a Color2
        /// background.
        /// </summary>
        private void HatchFilling(Graphics G)
        {
            Region TotalRegion = ProgressBarRegion.Clone();

            if (_Position < 100)
            {
                switch (_FillingMethod)
                {
                    case FillingType.Normal:
                        TotalRegion.Exclude(RectangleByRegion(FillRegion.EmptyRight, RegionDirection.Horizontal));
                        break;
                    case FillingType.Reverse:
                        TotalRegion.Exclude(RectangleByRegion(FillRegion.EmptyLeft, RegionDirection.Horizontal));
                        break;
                    case FillingType.TopToBottom:
                        TotalRegion.Exclude(RectangleByRegion(FillRegion.EmptyBottom, RegionDirection.Vertical));
                        break;
                    case FillingType.BottomToTop:
                        TotalRegion.Exclude(RectangleByRegion(FillRegion.EmptyTop, RegionDirection.Vertical));
                        break;
                }
            }

            RectangleF CheckBounds = TotalRegion.GetBounds(G);
            if ((CheckBounds.Width == 0) || (CheckBounds.Height == 0))
                return;

            HatchBrush Brush = new HatchBrush(_FillHatchStyle, Color1, Color2);
            G.FillRegion(Brush, TotalRegion);
            Brush.Dispose();
        }

        /// <summary>
        /// Fills DestRegion with a linear gradient whose bounds come from RegionLocation rather
        /// than from the region. The gradient therefore covers a fixed half, or the whole control
        /// for Total, however much is filled. Direction is passed as Horizontal because it only
        /// affects the Empty rectangles.
        /// </summary>
        private void FillShapeRegion(Graphics G, Region DestRegion, FillRegion RegionLocation, Color ColorA, Color ColorB, LinearGradientMode GradientType)
        {
            RectangleF CheckBounds = DestRegion.GetBounds(G);
            // An empty region, e.g. at Position 0, is skipped so no brush is created.
            if ((CheckBounds.Width == 0) || (CheckBounds.Height == 0))
                return;

            Rectangle FillRectangle = RectangleByRegion(RegionLocation, RegionDirection.Horizontal);
            LinearGradientBrush Brush = new LinearGradientBrush(FillRectangle, ColorA, ColorB, GradientType);
            G.FillRegion(Brush, DestRegion);
            Brush.Dispose();
        }

        /// <summary>
        /// Returns the rectangle for a FillRegion from the control size and Position; the Empty
        /// rectangles measure the unfilled part along Direction and take half of the other
        /// dimension. E.g. 200x100 at 30: one percent is 2 px, so TotalWidth = 200 - 60 = 140 and
        /// EmptyRight is (60,0,140,100). Along Vertical, TotalHeight = 100 - 30 = 70 and
        /// EmptyBottom is (0,30,200,70).
        /// </summary>
        private Rectangle RectangleByRegion(FillRegion SelectedRegion, RegionDirection Direction)
        {
            float WidthPerCent = Width / 100f;
            float HeightPerCent = Height / 100f;
            // The cast truncates the filled size, so the empty part rounds up; e.g. width 175 at
            // 33 gives 57.75, filled 57, empty 118.
            int TotalWidth = Width - ((int) (_Position * WidthPerCent));
            int TotalHeight = Height - ((int) (_Position * HeightPerCent));
            if (Direction == RegionDirection.Horizontal)
                TotalHeight = Height / 2;
            else
                TotalWidth = Width / 2;

            switch (SelectedRegion)
            {
                case FillRegion.Top:
                    // The half rectangles overlap the middle by a pixel or two: Top is Height/2 +
                    // 1 tall, Left is Width/2 + 2 wide, and Right starts at Width/2 - 1.
                    return new Rectangle(0, 0, Width, (Height / 2 + 1));
                case FillRegion.Bottom:
                    return new Rectangle(0, Height / 2, Width, Height / 2);
                case FillRegion.Left:
                    return new Rectangle(0, 0, (Width / 2 + 2), Height);
                case FillRegion.Right:
                    return new Rectangle((Width / 2 - 1), 0, Width / 2 + 2, Height);
                default:

                    // Handles the Empty rectangles; Total and any other value get the full client
                    // rectangle.
                    switch (SelectedRegion)
                    {
                        case FillRegion.EmptyTop:
                            return new Rectangle(0, 0, Width, TotalHeight);
                        case FillRegion.EmptyBottom:
                            return new Rectangle(0, (Height - TotalHeight), Width, TotalHeight);
                        case FillRegion.EmptyLeft:
                            return new Rectangle(0, 0, TotalWidth, Height);
                        case FillRegion.EmptyRight:
                            return new Rectangle((Width - TotalWidth), 0, TotalWidth, Height);
                        default:
                            return new Rectangle(0, 0, Width, Height);
                    }
            }
        }

        /// <summary>
        /// Resize handler wired in InitializeComponent; it only invalidates, and the paint rebuilds
        /// the shape for the new size.
        /// </summary>
        private void AdvancedProgressBar_Resize(object sender, EventArgs e)
        {
            DrawProgressBar();
        }
    }
}
