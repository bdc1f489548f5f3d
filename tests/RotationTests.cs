/*
 * Checks PicRotation on real images. A BMP turned once is written as a separate BMP whose name
 * adds "rotation" to the base name, with width and height swapped, while the source file stays
 * byte-for-byte the same. A PNG comes back as JPEG data under a .png name. It is turned half way
 * for 2 and left as it was for 7.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Tester;
using Xunit;

public class RotationTests
{
    /// <summary>
    /// Each call makes a new random folder, so the output files of different runs cannot collide.
    /// </summary>
    static string Folder()
    {
        string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(folder);
        return folder;
    }

    [Fact]
    public void PicRotationTurnsABmpAQuarterClockwise()
    {
        string source = Path.Combine(Folder(), "a.bmp");
        using (Bitmap picture = new Bitmap(3, 2))
        {
            picture.SetPixel(0, 0, Color.Red);
            picture.SetPixel(2, 1, Color.Blue);
            picture.Save(source, ImageFormat.Bmp);
        }
        byte[] sourceBytes = File.ReadAllBytes(source);

        ((_Numbers)new Numbers()).PicRotation(source, 1);

        Assert.Equal(sourceBytes, File.ReadAllBytes(source));
        using (Bitmap turned = new Bitmap(source.Replace("a.bmp", "arotation.bmp")))
        {
            Assert.Equal(ImageFormat.Bmp, turned.RawFormat);
            Assert.Equal(new Size(2, 3), turned.Size);
            // A quarter clockwise sends (x, y) in a 3x2 picture to (1 - y, x) in the 2x3 result,
            // so red at (0,0) lands at (1,0).
            Assert.Equal(Color.Red.ToArgb(), turned.GetPixel(1, 0).ToArgb());
            // Blue at (2,1) lands at (1 - 1, 2) = (0,2).
            Assert.Equal(Color.Blue.ToArgb(), turned.GetPixel(0, 2).ToArgb());
        }
    }

    // Left half red, right half blue; the result is JPEG, so colours are only near.
    static Bitmap TurnPng(int turn)
    {
        string source = Path.Combine(Folder(), "p.png");
        using (Bitmap picture = new Bitmap(16, 8))
        using (Graphics g = Graphics.FromImage(picture))
        {
            g.FillRectangle(Brushes.Red, 0, 0, 8, 8);
            g.FillRectangle(Brushes.Blue, 8, 0, 8, 8);
            picture.Save(source, ImageFormat.Png);
        }
        ((_Numbers)new Numbers()).PicRotation(source, turn);
        Bitmap turned = new Bitmap(source.Replace("p.png", "protation.png"));
        Assert.Equal(ImageFormat.Jpeg, turned.RawFormat);
        // The size stays 16x8 both for a half turn and for an unturned picture.
        Assert.Equal(new Size(16, 8), turned.Size);
        return turned;
    }

    [Fact]
    public void PicRotationSavesOtherFormatsAsJpegAndLeavesTurnsOutOfRangeUnturned()
    {
        using (Bitmap half = TurnPng(2))
        {
            // After a half turn the left half is blue, so (3,4) is blue. The loose thresholds
            // allow for JPEG's lossy colours.
            Assert.True(half.GetPixel(3, 4).B > 200 && half.GetPixel(3, 4).R < 50);
            Assert.True(half.GetPixel(12, 4).R > 200 && half.GetPixel(12, 4).B < 50);
        }
        using (Bitmap unturned = TurnPng(7))
        {
            // 7 is out of range, so red stays on the left and blue on the right.
            Assert.True(unturned.GetPixel(3, 4).R > 200 && unturned.GetPixel(3, 4).B < 50);
            Assert.True(unturned.GetPixel(12, 4).B > 200 && unturned.GetPixel(12, 4).R < 50);
        }
    }
}
