/*
 * Rotates an image file by quarter turns and saves the result beside the original. PictureRotate
 * loads the bitmap, has KiRotate90 rotate it in place, and then writes it under a new name in a
 * format chosen from the extension. The bitmap is disposed whether or not the save succeeds.
 */
using System;
using System.Drawing;



namespace Tester
{
    class PictureRotation
    {
        //图片翻转
        public static Bitmap KiRotate90(Bitmap img, int Rotation)
        {
            // Rotation counts clockwise quarter turns from 0 to 3. Any other value leaves the
            // image unchanged, and the same Bitmap object is returned.
            switch (Rotation)
            {
                case 0:
                    img.RotateFlip(RotateFlipType.RotateNoneFlipNone);
                    break;
                case 1:
                    img.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    break;
                case 2:
                    img.RotateFlip(RotateFlipType.Rotate180FlipNone);
                    break;
                case 3:
                    img.RotateFlip(RotateFlipType.Rotate270FlipNone);
                    break;
                default:
                    break;
            }
            return img;
        }

        //图片旋转
        public static void PictureRotate(string SourceFile, int Rotation)
        {
            Bitmap img = new Bitmap(SourceFile);
            try
            {
                // The word "rotation" goes before the last dot, so C:\img\a.bmp becomes
                // C:\img\arotation.bmp. If the path has no dot, LastIndexOf returns -1 and Insert
                // throws.
                string SaveFile = SourceFile.Insert(SourceFile.LastIndexOf("."), "rotation");
                string ExtName = SourceFile.Substring(SourceFile.LastIndexOf(".") + 1);
                //旋转
                img = KiRotate90(img, Rotation);
                //保存
                switch (ExtName.ToLower())
                {
                    case "bmp":
                        img.Save(SaveFile, System.Drawing.Imaging.ImageFormat.Bmp);
                        break;
                    case "gif":
                        img.Save(SaveFile, System.Drawing.Imaging.ImageFormat.Gif);
                        break;
                    // Every extension other than bmp and gif, png included, is written as JPEG
                    // data.
                    default:
                        img.Save(SaveFile, System.Drawing.Imaging.ImageFormat.Jpeg);
                        break;
                }
            }
            finally
            {
                img.Dispose();
            }
        }
    }
}
