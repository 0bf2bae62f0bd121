/*
 * Converts images between GDI+ bitmaps and WPF BitmapSource objects, and joins two bitmaps side by
 * side. Conversions take one of three routes: copying raw pixels into a locked 32bpp
 * premultiplied-ARGB buffer, going through a GDI bitmap handle that is freed afterwards, or
 * encoding to BMP in memory and decoding it again. The methods share no state and need no call
 * order.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Drawing.Imaging;
using System.Windows.Media.Imaging;

namespace Common.Utilities
{
    public class ImageHelper
    {
        /// <summary>
        /// Frees the GDI handle made by GetHbitmap in ConvertBitmapToBitmapSource, so a conversion
        /// leaves no GDI object behind.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Puts second to the right of first in a new bitmap. Its width is the sum of both widths
        /// and its height is the taller of the two, so 100x50 and 80x70 give 180x70. The area below
        /// the shorter image keeps the new bitmap's initial pixels.
        /// </summary>
        public static System.Drawing.Bitmap AddBitmap(Bitmap first, Bitmap second)
        {
            int resultHeight = Math.Max(first.Height, second.Height);//大高度

            Bitmap newBitmap = new Bitmap(first.Width + second.Width, resultHeight);

            for (int i = 0; i <= first.Width - 1; i++)
                for (int j = 0; j <= first.Height - 1; j++)
                {
                    System.Drawing.Color pixel = first.GetPixel(i, j);
                    newBitmap.SetPixel(i, j, pixel);
                }

            for (int i = 0; i <= second.Width - 1; i++)
                for (int j = 0; j <= second.Height - 1; j++)
                {
                    System.Drawing.Color pixel = second.GetPixel(i, j);
                    // Columns of second are shifted by first's width, so in the example above its
                    // pixel (0,0) lands at (100,0).
                    newBitmap.SetPixel(first.Width + i, j, pixel);
                }

            // Both inputs are disposed here, so the caller owns only the returned bitmap.
            if (first != null)
                first.Dispose();

            if (second != null)
                second.Dispose();

            return newBitmap;
        }

        public static Bitmap GetBitmap(System.Windows.Media.Imaging.BitmapSource source)
        {
            Bitmap bmp = new Bitmap(
                source.PixelWidth,
                source.PixelHeight,
                System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            BitmapData data = bmp.LockBits(
                new System.Drawing.Rectangle(System.Drawing.Point.Empty, bmp.Size),
                ImageLockMode.WriteOnly,
                System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            // Int32Rect.Empty copies the whole source, and the buffer size is the locked bitmap's
            // rows times its stride.
            source.CopyPixels(
                    Int32Rect.Empty,
                    data.Scan0,
                    data.Height * data.Stride,
                    data.Stride);
            bmp.UnlockBits(data);
            return bmp;
        }

        public static System.Windows.Media.Imaging.BitmapSource ConvertBitmapToBitmapSource(Bitmap bmp)
        {
            // GetHbitmap creates a GDI bitmap handle, which is deleted once the source holds a
            // copy.
            IntPtr hBitmap = bmp.GetHbitmap();
            try
            {
                BitmapSource bs = Imaging.CreateBitmapSourceFromHBitmap(
                  hBitmap, IntPtr.Zero,
                  System.Windows.Int32Rect.Empty,
                  System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                return bs;
            }
            finally
            {
                DeleteObject(hBitmap);
            }
        }

        /// <summary>
        /// Encodes the source as a BMP into a memory stream, then decodes it into a GDI+ bitmap.
        /// </summary>
        public static Bitmap GetBitmapFromBitmapSource(BitmapSource bmpSource)
        {
            Bitmap bmp;
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            try
            {
                BmpBitmapEncoder enc = new BmpBitmapEncoder();
                enc.Frames.Add(BitmapFrame.Create(bmpSource));
                enc.Save(ms);
                // A bitmap read from a stream needs that stream for its lifetime, so a copy that
                // does not is returned.
                using (Bitmap streamBmp = new Bitmap(ms))
                {
                    bmp = new Bitmap(streamBmp);
                }
            }
            finally
            {
                if (ms != null)
                    ms.Dispose();
            }
            return bmp;
        }
    }
}
