/*
 * Runs Resizer.resize directly on bitmaps in their own folders and reads back the size written
 * over each file, one case per resize type, with enlarging on or off, and one for a file that is
 * not an image.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

namespace Dropresize.Tests
{
    public class ResizerTests
    {
        /// <summary>
        /// Draws a blue bitmap of the given size, sets type, target box, enlarge and change-size
        /// flags, and returns the size the file has once resize reports success.
        /// </summary>
        static Size Resize(int width, int height, int resizeType, int newWidth, int newHeight, bool enlarge, bool changeSize = true)
        {
            string image = FormHost.Draw(Path.Combine(FormHost.NewFolder(), "a.bmp"), width, height, ImageFormat.Bmp, Color.Blue);
            ResizeSettings settings = FormHost.Folder(Path.GetDirectoryName(image), newWidth);
            settings.SizeHeight = newHeight;
            settings.ResizeType = resizeType;
            settings.AllowBlowUp = enlarge;
            settings.Resize = changeSize;
            Assert.True(new Resizer().resize(image, settings));
            return FormHost.SizeOf(image);
        }

        [Fact]
        public void LongEndWidthAndHeightKeepTheRatio()
        {
            // Type 0 scales the long side to the width value: 300 by 400 has height 400 as the
            // long side, so width becomes 300 × 100 / 400 = 75; type 1 fits width 200 (height
            // 150), type 2 fits height 150 (width 200).
            Assert.Equal(new Size(75, 100), Resize(300, 400, 0, 100, 600, false));
            Assert.Equal(new Size(200, 150), Resize(400, 300, 1, 200, 600, false));
            Assert.Equal(new Size(200, 150), Resize(400, 300, 2, 800, 150, false));
        }

        [Fact]
        public void SmallerImagesGrowOnlyWhenEnlargeIsAllowed()
        {
            Assert.Equal(new Size(400, 300), Resize(400, 300, 1, 800, 600, false));
            Assert.Equal(new Size(800, 600), Resize(400, 300, 1, 800, 600, true));
            Assert.Equal(new Size(400, 300), Resize(400, 300, 2, 800, 600, false));
            Assert.Equal(new Size(800, 600), Resize(400, 300, 2, 800, 600, true));
        }

        [Fact]
        public void CustomSizeIsExactAndChangeSizeOffKeepsTheSize()
        {
            // Type 3 sets both sides exactly, ratio ignored; with change size off the file keeps
            // 400 by 300.
            Assert.Equal(new Size(50, 60), Resize(400, 300, 3, 50, 60, false));
            Assert.Equal(new Size(400, 300), Resize(400, 300, 3, 50, 60, false, false));
        }

        [Fact]
        public void AFileThatIsNoImageIsReportedAndLeftAsItWas()
        {
            string broken = Path.Combine(FormHost.NewFolder(), "broken.jpg");
            File.WriteAllText(broken, "no image");
            Assert.False(new Resizer().resize(broken, FormHost.Folder(Path.GetDirectoryName(broken), 100)));
            Assert.Equal("no image", File.ReadAllText(broken));
        }
    }
}
