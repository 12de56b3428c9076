/*
 * Loads, downsamples, re-encodes and rotates image files for display. Decoding takes two passes. A
 * bounds-only decode fills OutWidth and OutHeight, CalculateInSampleSize turns these into a
 * power-of-two sample size, and a second decode produces the smaller bitmap. LoadBitmap with a
 * size first rewrites the file upright through FixOrientation, so the file on disk changes.
 */
using System;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Media;
using Android.Widget;
using Java.IO;

namespace MijnSportpaspoort.Droid.Helpers
{
    public static class Bitmaps
    {
        /// <summary>
        /// Ignores any alpha in the app colour and makes the result fully opaque.
        /// </summary>
        public static Color Convert(MijnSportpaspoort.Helpers.Color color) => Color.Argb(255, color.R, color.G, color.B);

        public static async Task SetImageViewBitmap(ImageView imageView, string Filename)
        {
            imageView.SetScaleType(ImageView.ScaleType.CenterCrop);
            // With one argument, overload resolution picks the single-parameter LoadBitmap. The
            // image is therefore decoded at full size and without orientation correction.
            imageView.SetImageBitmap(await LoadBitmap(Filename));
        }

        public static async Task<Bitmap> LoadBitmap(string Filename)
        {
            return await BitmapFactory.DecodeFileAsync(new Java.IO.File(Filename).AbsolutePath, new BitmapFactory.Options());
        }

        public static async Task<bool> DownscaleBitmap(string Filename, int Width = 100, int Height = 100, string SaveTo = "")
        {
            // An empty target means the original file is overwritten by the smaller copy.
            if(string.IsNullOrEmpty(SaveTo)) {
                SaveTo = Filename;
            }
            try
            {
                var OrgFilename = new Java.IO.File(Filename);

                BitmapFactory.Options Options = new BitmapFactory.Options
                {
                    InJustDecodeBounds = true,
                    InDither = true,
                    InPreferredConfig = Bitmap.Config.Argb4444
                };

                // This pass decodes no pixels; it only fills Options.OutWidth and OutHeight for
                // the sample-size calculation.
                await BitmapFactory.DecodeFileAsync(OrgFilename.AbsolutePath, Options);
                Options.InSampleSize = CalculateInSampleSize(Options, Width, Height);
                Options.InJustDecodeBounds = false;
                Bitmap Resized = await BitmapFactory.DecodeFileAsync(OrgFilename.AbsolutePath, Options);

                // The old file is deleted first because FileMode.CreateNew fails if the file
                // already exists.
                if (System.IO.File.Exists(SaveTo)) {
                    System.IO.File.Delete(SaveTo);
                }

                using (var Output = new System.IO.FileStream(SaveTo, System.IO.FileMode.CreateNew))
                {
                    // Stored as JPEG at quality 75, whatever the source format was.
                    Resized.Compress(Bitmap.CompressFormat.Jpeg, 75, Output);

                    await Output.FlushAsync();

                    Resized.Recycle();
                }

                return true;
            } catch (Exception) {
                return false;
            }
        }

        public static async Task<Bitmap> LoadBitmap(string Filename, int Width = 100, int Height = 100)
        {
            // Unlike DownscaleBitmap, a missing file raises FileNotFoundException before anything
            // is decoded.
            if (!System.IO.File.Exists(Filename))
            {
                throw new System.IO.FileNotFoundException("File not found: " + Filename);
            }
            
            await FixOrientation(Filename);

            var OrgFilename = new Java.IO.File(Filename);

            BitmapFactory.Options Options = new BitmapFactory.Options
            {
                InJustDecodeBounds = true,
                InDither = true,
                InPreferredConfig = Bitmap.Config.Argb4444
            };

            await BitmapFactory.DecodeFileAsync(OrgFilename.AbsolutePath, Options);

            Options.InSampleSize = CalculateInSampleSize(Options, Width, Height);
            Options.InJustDecodeBounds = false;

            return await BitmapFactory.DecodeFileAsync(OrgFilename.AbsolutePath, Options);
        }

        public static int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            int height = options.OutHeight;
            int width = options.OutWidth;
            // Stays 1 when the image already fits within the requested size.
            var InSampleSize = 1;

            // Example: a 4000x3000 image with a 100x100 request gives halves of 2000x1500. The
            // loop doubles 1 up to 16, where 1500/16 = 93 falls below 100, so it returns 16 and
            // the decode is about 250x187.
            if (height > reqHeight || width > reqWidth)
            {
                int halfWidth = width / 2;
                int halfHeight = height / 2;

                while ((halfHeight / InSampleSize) >= reqHeight && (halfWidth / InSampleSize) >= reqWidth)
                {
                    InSampleSize *= 2;
                }
            }

            return InSampleSize;
        }

        public static async Task FixOrientation(string OriginalImageFilename)
        {
            try
            {
                ExifInterface exif = new ExifInterface(OriginalImageFilename);
                int orientation = exif.GetAttributeInt(ExifInterface.TagOrientation, 0);
                // A missing orientation tag reads as 0, which, like 1, returns without touching
                // the file.
                if (orientation <= 1)
                {
                    return;
                }

                Matrix matrix = new Matrix();
                // EXIF codes 6, 3 and 8 become rotations of 90, 180 and 270 degrees. Any other
                // value leaves the matrix as identity, but the file is still re-encoded below.
                if (orientation == 6)
                {
                    matrix.PostRotate(90f);
                }
                else if (orientation == 3)
                {
                    matrix.PostRotate(180f);
                }
                else if (orientation == 8)
                {
                    matrix.PostRotate(270f);
                }

                Bitmap Source = await BitmapFactory.DecodeFileAsync(OriginalImageFilename);
                // The final true argument applies filtering while the rotated copy is drawn.
                Bitmap FixedThumb = Bitmap.CreateBitmap(Source, 0, 0, Source.Width, Source.Height, matrix, true);

                // Truncate rewrites the original file in place, as JPEG at quality 75.
                using (var Output = new System.IO.FileStream(OriginalImageFilename, System.IO.FileMode.Truncate))
                {
                    FixedThumb.Compress(Bitmap.CompressFormat.Jpeg, 75, Output);

                    await Output.FlushAsync();
                }

                Source.Recycle();
                FixedThumb.Recycle();
            }
            catch (Exception)
            {
            }
        }
    }
}
