using System.Drawing;
using Xunit;

namespace AdvancedProgressBarControl
{
    public class AdvancedProgressBarTests
    {
        private static Bitmap Draw(AdvancedProgressBar Bar)
        {
            Bitmap Picture = new Bitmap(Bar.Width, Bar.Height);
            Bar.DrawToBitmap(Picture, new Rectangle(0, 0, Bar.Width, Bar.Height));
            return Picture;
        }

        [Fact]
        public void MagenDavidGetsFilled()
        {
            AdvancedProgressBar Bar = new AdvancedProgressBar { Size = new Size(120, 120), Color1 = Color.Blue, Color2 = Color.Blue, PercentDisplay = false };
            Bar.Shape = AdvancedProgressBar.ProgressBarShape.MagenDavid;
            Bar.Position = 60;
            Bitmap Picture = Draw(Bar);
            Assert.Equal(Color.Blue.ToArgb(), Picture.GetPixel(40, 60).ToArgb());
        }
    }
}
