/*
 * Converts images between WPF and GDI+ types and downloads image bytes. One method copies WPF
 * pixels into a GDI+ Bitmap, another re-decodes a Bitmap as a frozen BitmapImage through an
 * in-memory BMP, and the third fetches raw bytes over HTTP with an optional cookie.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using Microsoft.Win32;
using System.IO;
using System.Net;

namespace NordaRo.Class
{
    public class ChangePic
    {
        public static Bitmap ImageSourceToBitmap(ImageSource imageSource)
        {
            // The cast throws InvalidCastException unless the source is a BitmapSource.
            BitmapSource m = new FormatConvertedBitmap((BitmapSource)imageSource, PixelFormats.Pbgra32, null, 0);
            Bitmap bmp = new Bitmap(m.PixelWidth, m.PixelHeight, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            // Locking exposes the Bitmap's pixel buffer for the copy; UnlockBits must follow or
            // the Bitmap stays locked.
            System.Drawing.Imaging.BitmapData data = bmp.LockBits(new Rectangle(System.Drawing.Point.Empty, bmp.Size),
                System.Drawing.Imaging.ImageLockMode.WriteOnly,
                System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            // The source is first converted to Pbgra32, the layout of the 4-byte-per-pixel
            // premultiplied ARGB buffer, so 24-bit and indexed images copy correctly too.
            // Int32Rect.Empty copies the whole image.
            m.CopyPixels(Int32Rect.Empty, data.Scan0, data.Height * data.Stride, data.Stride);
            bmp.UnlockBits(data);
            return bmp;
        }

        public static BitmapImage BitmapToBitmapImage(Bitmap bitmap)
        {
            using (MemoryStream memory = new MemoryStream())
            {
                bitmap.Save(memory, System.Drawing.Imaging.ImageFormat.Bmp);
                // Save leaves the position at the end, so without rewinding the decoder would read
                // nothing.
                memory.Position = 0;
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                // OnLoad decodes everything during EndInit, so the image stays valid after the
                // using block disposes the stream.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.StreamSource = memory;
                bitmapImage.EndInit();
                // Frozen, the image can be used from threads other than the one that created it.
                bitmapImage.Freeze();
                return bitmapImage;
            }
        }

        public static byte[] GetImageFromResponse(string url, string cookie = null)
        {
            try
            {
                WebRequest webRequest = WebRequest.Create(url);
                if (!string.IsNullOrWhiteSpace(cookie))
                {
                    webRequest.Headers[HttpRequestHeader.Cookie] = cookie;
                }
                WebResponse webResponse = webRequest.GetResponse();
                using (Stream responseStream = webResponse.GetResponseStream())
                {
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        byte[] buffer = new byte[1024];
                        int count = 0;
                        // The first pass writes zero bytes; each later pass copies one chunk,
                        // stopping when Read returns 0.
                        do
                        {
                            memoryStream.Write(buffer, 0, count);
                            count = responseStream.Read(buffer, 0, buffer.Length);
                        }
                        while (count != 0);
                        return memoryStream.ToArray();
                    }
                }
            }
            catch (System.Exception)
            {
                // Any failure, such as a bad URL or a network error, gives null instead of an
                // exception.
                return null;
            }
        }
    }
}
