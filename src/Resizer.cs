/*
 * Resizes one image file on disk in place. resize loads the file and picks target dimensions
 * through the computeDimension helpers. It redraws the pixels onto a new bitmap with the chosen
 * interpolation and optional greyscale, can copy the original property items across, and hands the
 * result to a per-format save method. The instance fields hold the state of the current call:
 * resize must set them before any save method runs, because those methods read the output path and
 * settings from them. The result overwrites the original path and is then renamed when a prefix or
 * suffix is set, and any exception inside resize ends in a false return.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.IO;
using System.Threading;

namespace Dropresize
{
	class Resizer
	{
		#region MIME types / Image types
		/// <summary>
		/// These strings are compared exactly against each encoder's MimeType in getCodecInfo;
		/// within this class only the JPEG and TIFF ones are looked up.
		/// </summary>
		public const string MIMETYPE_JPEG     = "image/jpeg";
		public const string MIMETYPE_TIFF     = "image/tiff";
		public const string MIMETYPE_BITMAP   = "image/bmp";
		public const string MIMETYPE_PNG      = "image/png";
		public const string MIMETYPE_GIF      = "image/gif";
		#endregion

		#region Member variables
		/// <summary>
		/// NONE marks a source whose RawFormat matches none of the five checks in resize; such a
		/// source is drawn at 24 bits per pixel and written with the JPEG encoder.
		/// </summary>
		private enum ImageType {NONE, JPEG, GIF, BITMAP, PNG, TIFF}
		/// <summary>
		/// These path and settings fields are overwritten by every resize call and read by the save
		/// methods, so they describe only the call in progress.
		/// </summary>
		private ResizeSettings resizeSettings = null;
		private string currImagePath = string.Empty;
		private string newImagePath = string.Empty;
		/// <summary>
		/// The metadata is captured while the source image is still open, so it can be copied onto
		/// the new bitmap after the source is disposed.
		/// </summary>
		private PropertyItem[] fileProperties = null;
		#endregion

		public void resizeJPEG()
		{
		}

		/// <summary>
		/// Primary resizing function
		/// </summary>
		/// <param name="imagePath">Path of image to resize</param>
		/// <param name="resizeInfo">Resizing settings object</param>
		/// <returns>false when the image could not be resized</returns>
		public bool resize(string imagePath, ResizeSettings resizeInfo)
		{
			// These are declared outside the try so the finally block can dispose whatever was
			// created before a failure.
			Image oldImage = null;
			Bitmap newImage = null;
			Graphics newGFX = null;
			try
			{
				resizeSettings = resizeInfo;
				currImagePath = imagePath;
				// For example "C:\pics\a.jpg" with Prefix "s_" and Suffix "_x" gives
				// "C:\pics\s_a_x.jpg"; the extension is kept even if the image is later saved in
				// another format.
				newImagePath = Path.GetDirectoryName(imagePath) + Path.DirectorySeparatorChar + resizeInfo.Prefix + Path.GetFileNameWithoutExtension(imagePath) + resizeInfo.Suffix + Path.GetExtension(imagePath);
				
				// The backup is copied before anything is decoded or overwritten, and it replaces
				// any earlier backup with the same file name.
				if(resizeInfo.UsingBackup)
					File.Copy(imagePath, resizeInfo.BackupPath + Path.DirectorySeparatorChar + Path.GetFileName(imagePath), true);

				oldImage = Image.FromFile(imagePath);
				ImageType oldImageType = ImageType.NONE;

				#region Determine type of original image
				if(oldImage.RawFormat.Equals(ImageFormat.Jpeg))
					oldImageType = ImageType.JPEG;
				else if(oldImage.RawFormat.Equals(ImageFormat.Tiff))
					oldImageType = ImageType.TIFF;
				else if(oldImage.RawFormat.Equals(ImageFormat.Bmp))
					oldImageType = ImageType.BITMAP;
				else if(oldImage.RawFormat.Equals(ImageFormat.Png))
					oldImageType = ImageType.PNG;
				else if(oldImage.RawFormat.Equals(ImageFormat.Gif))
					oldImageType = ImageType.GIF;
				#endregion

				// This must be read before the source is disposed further down, or the items would
				// no longer be available.
				fileProperties = oldImage.PropertyItems;

				Point originalDims = new Point(oldImage.Width, oldImage.Height);
				Point newDims = new Point();

				// ResizeType 0 and any unknown value fit the longer edge to SizeWidth, and 1 and 2
				// fit one edge while keeping the aspect ratio. Type 3 forces exactly SizeWidth by
				// SizeHeight, ignoring both the aspect ratio and AllowBlowUp.
				switch(resizeInfo.ResizeType)
				{
					case 0:
						newDims = computeDimensionByLongEnd(originalDims.X, originalDims.Y, resizeInfo.SizeWidth, resizeInfo.AllowBlowUp);
						break;
					case 1:
						newDims = computeDimensionByWidth(originalDims.X, originalDims.Y, resizeInfo.SizeWidth, resizeInfo.AllowBlowUp);
						break;
					case 2:
						newDims = computeDimensionByHeight(originalDims.X, originalDims.Y, resizeInfo.SizeHeight, resizeInfo.AllowBlowUp);
						break;
					case 3:
						newDims = new Point();
						newDims.X = resizeInfo.SizeWidth;
						newDims.Y = resizeInfo.SizeHeight;
						break;
					default :
						newDims = computeDimensionByLongEnd(originalDims.X, originalDims.Y, resizeInfo.SizeWidth, resizeInfo.AllowBlowUp);
						break;
				}

				// With resizing off, the original size is kept, but the pixels are still redrawn
				// and re-encoded, so the greyscale, metadata and quality settings still take
				// effect.
				if(!(resizeInfo.Resize))
				{
					newDims.X = originalDims.X;
					newDims.Y = originalDims.Y;
				}

				// do image transform
				
				PixelFormat outputFormat;
				// Only PNG keeps an alpha channel; every other source, including an unrecognised
				// one, is flattened to 24-bit RGB.
				switch(oldImageType)
				{
					case ImageType.NONE:
						outputFormat = System.Drawing.Imaging.PixelFormat.Format24bppRgb;
						break;
					case ImageType.JPEG:
						outputFormat = System.Drawing.Imaging.PixelFormat.Format24bppRgb;
						break;
					case ImageType.GIF:
						outputFormat = System.Drawing.Imaging.PixelFormat.Format24bppRgb;
						break;
					case ImageType.BITMAP:
						outputFormat = System.Drawing.Imaging.PixelFormat.Format24bppRgb;
						break;
					case ImageType.PNG:
						outputFormat = System.Drawing.Imaging.PixelFormat.Format32bppArgb;
						break;
					case ImageType.TIFF:
						outputFormat = System.Drawing.Imaging.PixelFormat.Format24bppRgb;
						break;
					default :
						outputFormat = System.Drawing.Imaging.PixelFormat.Format24bppRgb;
						break;
				}
				newImage = new Bitmap(newDims.X, newDims.Y, outputFormat);
				newGFX = Graphics.FromImage(newImage);

				#region InterpolationMode
				// Any ResizeMethod value other than 1 or 2 falls back to HighQualityBicubic.
				switch(resizeInfo.ResizeMethod)
				{
					case 0:
						newGFX.InterpolationMode = InterpolationMode.HighQualityBicubic;
						break;
					case 1:
						newGFX.InterpolationMode = InterpolationMode.Bicubic;
						break;
					case 2:
						newGFX.InterpolationMode = InterpolationMode.NearestNeighbor;
						break;
					default :
						newGFX.InterpolationMode = InterpolationMode.HighQualityBicubic;
						break;
				}
				#endregion

				ImageAttributes imgAtt;

				if(resizeSettings.Greyscale)
				{
					// Each column carries the same weights for red, green and blue, so all three
					// output channels receive one identical weighted sum and the result is grey.
					// The weights add to 1, so white (1,1,1) stays at 1, and alpha passes through
					// unchanged.
					System.Drawing.Imaging.ColorMatrix colorMat = new ColorMatrix(new float[][]{new float[]{0.3f, 0.3f, 0.3f, 0f, 0f}, new float[]{0.59f, 0.59f, 0.59f, 0f, 0f}, new float[]{0.11f, 0.11f, 0.11f, 0f, 0f}, new float[]{0f, 0f, 0f, 1f, 0f}, new float[]{0f, 0f, 0f, 0f, 1f}});
					imgAtt = new ImageAttributes();
					imgAtt.SetColorMatrix(colorMat);
					// TileFlipXY mirrors the source at its edges for sampling, so interpolation
					// near the border does not blend in pixels from outside the image.
					imgAtt.SetWrapMode(WrapMode.TileFlipXY);

					// Drawing the whole source rectangle into the whole target rectangle is what
					// performs the scaling.
					newGFX.DrawImage(oldImage, new Rectangle(0, 0, newDims.X, newDims.Y), 0, 0, originalDims.X, originalDims.Y, GraphicsUnit.Pixel, imgAtt);
				}
				else
				{
					imgAtt = new ImageAttributes();
					imgAtt.SetWrapMode(WrapMode.TileFlipXY);
					newGFX.DrawImage(oldImage, new Rectangle(0, 0, newDims.X, newDims.Y), 0, 0, originalDims.X, originalDims.Y, GraphicsUnit.Pixel, imgAtt);
				}

				newGFX.Dispose();
				Image finalImage = newImage;
				// The source must be released before saving, because Image.FromFile keeps the file
				// open and the save writes back to that same path.
				oldImage.Dispose();

				// Each captured property item is set on the new bitmap, so the encoder writes it
				// along with the pixels.
				if(resizeSettings.IncludeExif)
				{
					for(int i = 0; i < fileProperties.Length; i++)
					{
						finalImage.SetPropertyItem(fileProperties[i]);
					}
				}

				// save file in original format
				switch(oldImageType)
				{
					// Output goes to the original path in the source's own format; an unrecognised
					// source is written with the JPEG encoder under its original name.
					case ImageType.JPEG:
						saveJPEG(ref finalImage);
						break;
					case ImageType.PNG:
						savePNG(ref finalImage);
						break;
					case ImageType.TIFF:
						saveTIFF(ref finalImage);
						break;
					case ImageType.BITMAP:
						saveBMP(ref finalImage);
						break;
					case ImageType.GIF:
						saveGIF(ref finalImage);
						break;
					case ImageType.NONE:
						saveJPEG(ref finalImage);
						break;
					default:
						saveJPEG(ref finalImage);
						break;
				}

				// At this point the new image sits at the original path. It is moved to
				// newImagePath, and any file already there is deleted first because File.Move does
				// not overwrite; setting only the Archive attribute clears read-only so that the
				// delete can succeed.
				if(resizeSettings.Prefix.Length > 0 || resizeSettings.Suffix.Length > 0)
				{
					// The prefix/suffix needs to be changed
					if(File.Exists(newImagePath))
					{
						File.SetAttributes(newImagePath, FileAttributes.Archive);
						File.Delete(newImagePath);
					}

					File.Move(currImagePath, newImagePath);
				}

				finalImage.Dispose();
				return true;
			}
			catch
			{
				// Every exception, including the IOException a save method throws after its
				// retries, ends in false; by then the backup may already exist and the original
				// may already be overwritten.
				return false;
			}
			finally
			{
				if(newGFX != null)
					newGFX.Dispose();
				if(newImage != null)
					newImage.Dispose();
				if(oldImage != null)
					oldImage.Dispose();
			}
		}

		/// <summary>
		/// Compute which is the longer edge and calculate the new image size accordingly
		/// </summary>
		/// <param name="width">Current image width</param>
		/// <param name="height">Current image height</param>
		/// <param name="size">New width OR height size</param>
		/// <param name="alsoBlowUp">Allow 'blowing up' of image if new dimensions are larger than original</param>
		/// <returns></returns>
		private Point computeDimensionByLongEnd(int width, int height, int size, bool alsoBlowUp)
		{
			// For a 3000x4000 image with size 800, the height path gives 600x800; a square image
			// takes the width path.
			if(width < height)
				return computeDimensionByHeight(width, height, size, alsoBlowUp);
			else
				return computeDimensionByWidth(width, height, size, alsoBlowUp);
		}

		/// <summary>
		/// Compute new image width and height
		/// </summary>
		/// <param name="width">Current image width</param>
		/// <param name="height">Current image height</param>
		/// <param name="newWidth">New width</param>
		/// <param name="alsoBlowUp">Allow 'blowing up' of image if new dimensions are larger than original</param>
		/// <returns>Point containing the new image dimensions</returns>
		private Point computeDimensionByWidth(int width, int height, int newWidth, bool alsoBlowUp)
		{
			Point newPoint = new Point();

			if(alsoBlowUp)
			{
				newPoint.X = newWidth;
				// With blow-up allowed, a 400x300 image at width 800 becomes 800x600; the product
				// is formed before dividing, and integer division truncates any fraction.
				newPoint.Y = (newWidth * height) / width;
			}
			else
			{
				// Without blow-up, the width is only ever reduced: 4000x3000 at 800 gives 800x600,
				// while an image already 800 wide or narrower keeps its size.
				if(width > newWidth)
				{
					newPoint.X = newWidth;
					newPoint.Y = (newWidth * height) / width;
				}
				else
				{
					newPoint.X = width;
					newPoint.Y = height;
				}
			}

			return newPoint;
		}

		/// <summary>
		/// Compute new image width and height
		/// </summary>
		/// <param name="width">Current image width</param>
		/// <param name="height">Current image height</param>
		/// <param name="newHeight">New height</param>
		/// <param name="alsoBlowUp">Allow 'blowing up' of image if new dimensions are larger than original</param>
		/// <returns>Point containing the new image dimensions</returns>
		private Point computeDimensionByHeight(int width, int height, int newHeight, bool alsoBlowUp)
		{
			Point newPoint = new Point();

			if(alsoBlowUp)
			{
				// With blow-up allowed, a 300x400 image at height 800 becomes 600x800, truncating
				// any fraction.
				newPoint.X = (newHeight * width) / height;
				newPoint.Y = newHeight;
			}
			else
			{
				// Without blow-up, the height is only ever reduced, and an image no taller than
				// newHeight is returned at its original size.
				if(height > newHeight)
				{
					newPoint.X = (newHeight * width) / height;
					newPoint.Y = newHeight;
				}
				else
				{
					newPoint.X = width;
					newPoint.Y = height;
				}
			}

			return newPoint;
		}

		/// <summary>
		/// Retrieve the encoder for a MIME type
		/// </summary>
		/// <param name="mimeType">MIME type of the encoder to find</param>
		/// <returns>ImageCodecInfo value</returns>
		private ImageCodecInfo getCodecInfo(string mimeType)
		{
			// Every installed encoder is scanned, and the last one whose MimeType matches exactly,
			// with case-sensitive comparison, is kept; the result is null when nothing matches.
			ImageCodecInfo codecInfo = null;
			ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();
			for (int i = 0; i < encoders.Length; i++)
			{
				if (encoders[i].MimeType.Equals(mimeType))
				{
					codecInfo = encoders[i];
				}
			}
			return codecInfo;
		}

		private void saveJPEG(ref Image image)
		{
			ImageCodecInfo enc = getCodecInfo(MIMETYPE_JPEG);
			EncoderParameters encParams = new EncoderParameters(1);
			// A single quality parameter taken from the settings controls the JPEG compression
			// level.
			encParams.Param[0] = new EncoderParameter(Encoder.Quality, resizeSettings.JPEGQuality);
			
			// added in to retry saving of file in case of a delay por previous
			// operations - fix for errors when acessing USB/FTP resources
			bool keepGoing = true;
			// There are up to 20 attempts with a 250 ms pause after each failure, about 5 seconds
			// in all, before an IOException is thrown, which resize turns into false.
			int attempts = 20;
			while(keepGoing && attempts > 0)
			{
				try
				{
					image.Save(currImagePath, enc, encParams);
					keepGoing = false;
				}
				catch
				{
					Thread.Sleep(250);
					attempts--;
				}
			}
			if(keepGoing)
				throw new IOException("Cannot save " + currImagePath);
		}

		private void savePNG(ref Image image)
		{
			bool keepGoing = true;
			// This uses the same retry scheme as saveJPEG, with the built-in PNG encoder and no
			// parameters.
			int attempts = 20;
			while(keepGoing && attempts > 0)
			{
				try
				{
					image.Save(currImagePath, ImageFormat.Png);
					keepGoing = false;
				}
				catch
				{
					Thread.Sleep(250);
					attempts--;
				}
			}
			if(keepGoing)
				throw new IOException("Cannot save " + currImagePath);
		}

		private void saveTIFF(ref Image image)
		{
			ImageCodecInfo enc = getCodecInfo(MIMETYPE_TIFF);
			EncoderParameters encParams = new EncoderParameters(1);
			// LZW compression is lossless, so the pixels are kept exactly while the file shrinks.
			encParams.Param[0] = new EncoderParameter(Encoder.Compression, (long)EncoderValue.CompressionLZW);
			
			bool keepGoing = true;
			int attempts = 20;
			while(keepGoing && attempts > 0)
			{
				try
				{
					image.Save(currImagePath, enc, encParams);
					keepGoing = false;
				}
				catch
				{
					Thread.Sleep(250);
					attempts--;
				}
			}
			if(keepGoing)
				throw new IOException("Cannot save " + currImagePath);
		}

		private void saveBMP(ref Image image)
		{
			bool keepGoing = true;
			// This uses the same retry scheme as saveJPEG, with the built-in BMP encoder.
			int attempts = 20;
			while(keepGoing && attempts > 0)
			{
				try
				{
					image.Save(currImagePath, ImageFormat.Bmp);
					keepGoing = false;
				}
				catch
				{
					Thread.Sleep(250);
					attempts--;
				}
			}
			if(keepGoing)
				throw new IOException("Cannot save " + currImagePath);
		}

		private void saveGIF(ref Image image)
		{
		}
	}
}
