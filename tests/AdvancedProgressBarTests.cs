/*
 * Checks AdvancedProgressBar by its drawn output. Each test builds a 200 by 100 bar with NewBar,
 * changes one or more settings, renders it with Draw and compares single pixels or colour
 * channels. Fill, Empty and the white BackColor all differ, so one sampled pixel tells whether a
 * point lies in the filled part, the unfilled track or outside the shape.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Xunit;

namespace AdvancedProgressBarControl
{
    // Each test draws a real bar with DrawToBitmap and reads its pixels; run under Mono and Xvfb.
    public class AdvancedProgressBarTests
    {
        /// <summary>
        /// Fill is used for both gradient colours, so every fill style except Hatch and Image
        /// becomes one flat colour that a single pixel can match.
        /// </summary>
        private static readonly Color Fill = Color.Blue;
        private static readonly Color Empty = Color.Yellow;

        /// <summary>
        /// Every test starts from the same bar: one solid fill colour, because Color1 equals
        /// Color2, and no border or percent text covering pixels, so only the fill geometry shows.
        /// </summary>
        private static AdvancedProgressBar NewBar(int Position)
        {
            AdvancedProgressBar Bar = new AdvancedProgressBar();
            Bar.Size = new Size(200, 100);
            Bar.BackColor = Color.White;
            Bar.ProgressBarBackColor = Empty;
            Bar.Color1 = Fill;
            Bar.Color2 = Fill;
            Bar.BorderDisplay = false;
            Bar.PercentDisplay = false;
            Bar.Position = Position;
            return Bar;
        }

        private static Bitmap Draw(AdvancedProgressBar Bar)
        {
            // The bitmap takes the control's size at each call, so a bar resized between calls is
            // captured at its new size.
            Bitmap Picture = new Bitmap(Bar.Width, Bar.Height);
            Bar.DrawToBitmap(Picture, new Rectangle(0, 0, Bar.Width, Bar.Height));
            return Picture;
        }

        private static void AssertPixel(Color Expected, Bitmap Picture, int X, int Y)
        {
            // The comparison uses ToArgb because Color equality also compares names, and the named
            // Color.Blue would not equal the unnamed colour GetPixel returns even with the same
            // ARGB value.
            Assert.Equal(Expected.ToArgb(), Picture.GetPixel(X, Y).ToArgb());
        }

        [Fact]
        public void PositionFillsTheLeftPartAndSetsText()
        {
            AdvancedProgressBar Bar = NewBar(40);
            Bitmap Picture = Draw(Bar);

            Assert.Equal("40%", Bar.Text);
            // At position 40 on a 200-pixel width the fill ends near x = 80, so x = 70 must be
            // filled and x = 90 must not be.
            AssertPixel(Fill, Picture, 70, 50);
            Assert.NotEqual(Fill.ToArgb(), Picture.GetPixel(90, 50).ToArgb());
        }

        /// <summary>
        /// At position 60 the fill reaches x = 120, and every inside point lies left of that; each
        /// outside point must keep the white control background because the shape does not cover
        /// it.
        /// </summary>
        [Theory]
        [InlineData(AdvancedProgressBar.ProgressBarShape.Ellipse, 60, 50, 3, 3)]
        [InlineData(AdvancedProgressBar.ProgressBarShape.Triangle, 90, 80, 20, 20)]
        [InlineData(AdvancedProgressBar.ProgressBarShape.MagenDavid, 60, 50, 20, 90)]
        [InlineData(AdvancedProgressBar.ProgressBarShape.CutOut, 90, 50, 3, 95)]
        public void ShapeIsFilledInsideItsOutlineOnly(AdvancedProgressBar.ProgressBarShape Shape, int InX, int InY, int OutX, int OutY)
        {
            AdvancedProgressBar Bar = NewBar(60);
            Bar.Shape = Shape;
            Bitmap Picture = Draw(Bar);

            AssertPixel(Fill, Picture, InX, InY);
            AssertPixel(Color.White, Picture, OutX, OutY);
        }

        [Fact]
        public void InclinationMovesTheParallelogramsSlantedEdge()
        {
            AdvancedProgressBar Bar = NewBar(100);
            Bar.Shape = AdvancedProgressBar.ProgressBarShape.Parallelogram;
            Bar.InclinationSize = 60;

            Bar.Inclination = AdvancedProgressBar.ProgressBarInclination.Left;
            Bitmap Left = Draw(Bar);
            Bar.Inclination = AdvancedProgressBar.ProgressBarInclination.Right;
            Bitmap Right = Draw(Bar);

            // At position 100 the whole shape is filled, so white at a top corner means the
            // slanted edge cut that corner off: Left keeps the top left corner and loses the top
            // right, and Right does the opposite.
            AssertPixel(Fill, Left, 10, 10);
            AssertPixel(Color.White, Left, 190, 10);
            AssertPixel(Color.White, Right, 10, 10);
            AssertPixel(Fill, Right, 190, 10);
        }

        [Fact]
        public void GradientsChangeColourAlongTheirOwnAxis()
        {
            AdvancedProgressBar Bar = NewBar(100);
            Bar.Color1 = Color.Black;
            Bar.Color2 = Color.White;

            Bar.GradientMethod = AdvancedProgressBar.FillDirection.Horizontal;
            Bitmap Horizontal = Draw(Bar);
            Bar.GradientMethod = AdvancedProgressBar.FillDirection.Vertical;
            Bitmap Vertical = Draw(Bar);
            Bar.GradientMethod = AdvancedProgressBar.FillDirection.Gradient3D;
            Bitmap Gradient3D = Draw(Bar);

            // With Color1 black and Color2 white, the red channel measures progress along the
            // gradient: a difference over 150 means the colour changes along that axis, and one
            // under 10 means it stays constant across it.
            Assert.True(Horizontal.GetPixel(10, 50).R - Horizontal.GetPixel(190, 50).R > 150);
            Assert.True(Math.Abs(Horizontal.GetPixel(100, 5).R - Horizontal.GetPixel(100, 95).R) < 10);
            Assert.True(Vertical.GetPixel(100, 5).R - Vertical.GetPixel(100, 95).R > 150);
            Assert.True(Math.Abs(Vertical.GetPixel(10, 50).R - Vertical.GetPixel(190, 50).R) < 10);
            // Gradient3D is expected to be light on the middle row and dark at both rows 3 and 96,
            // near the top and bottom edges.
            Assert.True(Gradient3D.GetPixel(100, 50).R - Gradient3D.GetPixel(100, 3).R > 150);
            Assert.True(Gradient3D.GetPixel(100, 50).R - Gradient3D.GetPixel(100, 96).R > 150);
        }

        [Fact]
        public void HatchDrawsBothColours()
        {
            AdvancedProgressBar Bar = NewBar(100);
            Bar.Color1 = Color.Red;
            Bar.FillHatchStyle = HatchStyle.Cross;
            Bar.GradientMethod = AdvancedProgressBar.FillDirection.Hatch;
            Bitmap Picture = Draw(Bar);

            // The run covers 20 neighbouring pixels from x = 50 on the middle row; Color2 is still
            // Fill from NewBar, so both Red and Fill must appear among them.
            int[] Colours = Enumerable.Range(0, 20).Select(X => Picture.GetPixel(50 + X, 50).ToArgb()).ToArray();
            Assert.Contains(Color.Red.ToArgb(), Colours);
            Assert.Contains(Fill.ToArgb(), Colours);
        }

        [Fact]
        public void ImageFillDrawsTheImageOrFallsBackToTheGradient()
        {
            AdvancedProgressBar Bar = NewBar(100);
            Bar.GradientMethod = AdvancedProgressBar.FillDirection.Image;
            // With no FillImage set, the Image style must fall back to the solid fill that NewBar
            // configures.
            AssertPixel(Fill, Draw(Bar), 50, 50);

            Bitmap Image = new Bitmap(200, 100);
            using (Graphics G = Graphics.FromImage(Image))
            {
                G.Clear(Color.Red);
                G.FillRectangle(Brushes.Lime, 100, 0, 100, 100);
            }
            Bar.FillImage = Image;
            Bitmap Picture = Draw(Bar);

            // The image is red on its left half and lime on its right, so these two points show it
            // is laid over the bar at its own size and orientation.
            AssertPixel(Color.Red, Picture, 50, 50);
            AssertPixel(Color.Lime, Picture, 150, 50);
            // Assert.Same requires the getter to return the very Bitmap instance that was
            // assigned.
            Assert.Same(Image, Bar.FillImage);
        }

        // Every fill style follows FillingMethod, on both sides across the fill (Gradient3D fills two halves);
        // the Image style gets a plain image in the fill colour.
        [Theory]
        [InlineData(AdvancedProgressBar.FillingType.Normal, 50, 50, 150, 50)]
        [InlineData(AdvancedProgressBar.FillingType.Reverse, 150, 50, 50, 50)]
        [InlineData(AdvancedProgressBar.FillingType.TopToBottom, 100, 25, 100, 75)]
        [InlineData(AdvancedProgressBar.FillingType.BottomToTop, 100, 75, 100, 25)]
        public void FillingMethodChoosesTheFilledPart(AdvancedProgressBar.FillingType Method, int FullX, int FullY, int EmptyX, int EmptyY)
        {
            // Position 50 fills half the bar; each row names one point in the filled half and one
            // in the empty half, for example Normal expects fill at x = 50 and track at x = 150.
            AdvancedProgressBar Bar = NewBar(50);
            Bar.FillingMethod = Method;
            Bar.FillImage = new Bitmap(200, 100);
            using (Graphics G = Graphics.FromImage(Bar.FillImage))
                G.Clear(Fill);

            foreach (AdvancedProgressBar.FillDirection Style in Enum.GetValues(typeof(AdvancedProgressBar.FillDirection)))
            {
                Bar.GradientMethod = Style;
                Bitmap Picture = Draw(Bar);
                foreach (int Side in new[] { -1, 1 })
                {
                    // The offset runs along the coordinate both points share, which is across the
                    // fill direction: for Normal both have y = 50, so the checks run at y = 25 and
                    // y = 75, and for TopToBottom both have x = 100, so they run at x = 50 and x =
                    // 150.
                    int AcrossX = FullX == EmptyX ? 50 * Side : 0;
                    int AcrossY = FullY == EmptyY ? 25 * Side : 0;
                    AssertPixel(Fill, Picture, FullX + AcrossX, FullY + AcrossY);
                    AssertPixel(Empty, Picture, EmptyX + AcrossX, EmptyY + AcrossY);
                }
            }
        }

        [Fact]
        public void BorderIsDrawnOnlyWhenShownWithASize()
        {
            AdvancedProgressBar Bar = NewBar(50);
            Bar.BorderColor = Color.Red;
            // With a border 3 pixels wide, x = 0 on the middle row is a border pixel; with size 0
            // or BorderDisplay false it must show the fill, since position 50 fills the left half.
            Bar.BorderSize = 3;

            Bar.BorderDisplay = true;
            AssertPixel(Color.Red, Draw(Bar), 0, 50);
            Bar.BorderSize = 0;
            AssertPixel(Fill, Draw(Bar), 0, 50);
            Bar.BorderSize = 3;
            Bar.BorderDisplay = false;
            AssertPixel(Fill, Draw(Bar), 0, 50);
        }

        [Fact]
        public void PercentTextAppearsOnlyWhenShownAndBackColourFillsTheRest()
        {
            AdvancedProgressBar Bar = NewBar(50);
            Bar.ForeColor = Color.Red;
            // HasText looks for a strongly red pixel, the ForeColor, in a 60 by 30 area at the
            // bar's centre; blue, yellow and white all fail the red-high, green-low test, so only
            // text can match.
            Func<Bitmap, bool> HasText = Picture => Enumerable.Range(70, 60).Any(X => Enumerable.Range(35, 30).Any(Y => Picture.GetPixel(X, Y).R > 200 && Picture.GetPixel(X, Y).G < 100));

            Bitmap Hidden = Draw(Bar);
            Bar.PercentDisplay = true;
            Bitmap Shown = Draw(Bar);

            Assert.False(HasText(Hidden));
            Assert.True(HasText(Shown));
            // The point 180,50 lies in the unfilled half and away from the text, so it must still
            // show ProgressBarBackColor.
            AssertPixel(Empty, Shown, 180, 50);
        }

        [Fact]
        public void NewSizeIsDrawnWhole()
        {
            AdvancedProgressBar Bar = NewBar(100);
            // A first draw happens at the old size, so the second draw must cover the whole
            // enlarged area, down to 295,145 near the new bottom right corner.
            Draw(Bar);
            Bar.Size = new Size(300, 150);
            Bitmap Picture = Draw(Bar);

            AssertPixel(Fill, Picture, 295, 145);
        }

        [Fact]
        public void DesignerAndPropertyGridSeeTheControl()
        {
            AdvancedProgressBar Bar = NewBar(0);
            // CreateDesigner follows the control's designer attribute, so this ties the bar to
            // AdvancedProgressBarDesigner.
            Assert.IsType<AdvancedProgressBarDesigner>(TypeDescriptor.CreateDesigner(Bar, typeof(IDesigner)));

            string[] Names = { "Position", "Shape", "Inclination", "InclinationSize", "GradientMethod", "FillingMethod", "Color1", "Color2", "FillImage", "ResizeImage", "FillHatchStyle", "BorderDisplay", "BorderSize", "BorderColor", "PercentDisplay", "ProgressBarBackColor" };
            PropertyDescriptorCollection Properties = TypeDescriptor.GetProperties(Bar);
            // Every listed property must carry the AddvancedProgressBar category and a non-empty
            // description, which is how the PropertyGrid groups and explains them.
            foreach (string Name in Names)
            {
                Assert.Equal("AddvancedProgressBar", Properties[Name].Category);
                Assert.NotEqual("", Properties[Name].Description);
            }
            Assert.Equal("Shape of the progress bar.", Properties["Shape"].Description);
        }

        [Fact]
        public void PositionOutsideTheRangeIsIgnoredAndItsEndsFillAllOrNothing()
        {
            AdvancedProgressBar Bar = NewBar(100);
            Bitmap Full = Draw(Bar);
            // Pixels at x = 2 and x = 197 sit just inside both ends, so full and empty positions
            // must reach all the way to the edges.
            AssertPixel(Fill, Full, 2, 50);
            AssertPixel(Fill, Full, 197, 50);

            Bar.Position = 0;
            Bitmap Nothing = Draw(Bar);
            AssertPixel(Empty, Nothing, 2, 50);
            AssertPixel(Empty, Nothing, 197, 50);

            Bar.Position = 40;
            // After the valid 40, the out-of-range values -1 and 101 must leave both Position and
            // Text unchanged.
            Bar.Position = -1;
            Bar.Position = 101;
            Assert.Equal(40, Bar.Position);
            Assert.Equal("40%", Bar.Text);
        }
    }
}
