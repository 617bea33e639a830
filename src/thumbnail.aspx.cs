/*
 * Serves one album image as the binary response, scaled to the size the cmd value asks for.
 * Page_Load picks the size limit and whether a watermark is drawn. DisplayImage then loads the
 * file named by the album and picture indexes, flips it, resizes it, and optionally greys and
 * watermarks it. It writes the result in the file's own format with a matching content type. Each
 * step may replace the Bitmap with a new one and dispose the old, so every later step works on
 * whatever the previous step left.
 */
namespace PhotoRoom
{
	using System;
	using System.IO;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Drawing = System.Drawing;

	using PhotoRoom.components;

	public class thumbnail : PhotoRoom.components.AlbumPage
	{
		private	bool	_showLogo = false;

		private void Page_Load(object sender, System.EventArgs e)
		{
			switch (Command)
			{
				// Each command pairs a size limit with its own watermark flag. _showLogo stays
				// false in the default case, so Unknown or out-of-range commands get a thumbnail
				// with no watermark.
				case PageCommand.DisplayImage:

					_showLogo = ((Config.Current.WatermarkFlag & LogoFlag.Image) ==  LogoFlag.Image) ? true : false;

					DisplayImage();
					break;
				case PageCommand.DisplaySlideShowImage:
					
					_showLogo = ((Config.Current.WatermarkFlag & LogoFlag.Slideshow) ==  LogoFlag.Slideshow) ? true : false;

					DisplaySlideShowImage();
					break;
				case PageCommand.DisplayThumbnailImage:
					
					_showLogo = ((Config.Current.WatermarkFlag & LogoFlag.Thumbnail) ==  LogoFlag.Thumbnail) ? true : false;

					DisplayThumbnailImage();
					break;
				default:

					DisplayThumbnailImage();
					break;
			}
		}

		private void DisplayImage()
		{
			DisplayImage(Config.Current.ImageDimension);
		}

		private void DisplayThumbnailImage()
		{
			DisplayImage(Config.Current.ThumbnailMaxDimension);
		}

		private void DisplaySlideShowImage()
		{
			DisplayImage(Config.Current.SlideshowMaxDimension);
		}

		private void DisplayImage(int maxDimension)
		{
			string	filename		= MapPath(Album.AlbumImages[AlbumIndex][PictureIndex]);
			Bitmap	image			= LoadBitmap(filename);
			// Read before any resizing, because a bitmap built in memory does not keep the file's
			// format. This value decides both the encoder and the content type.
			ImageFormat imageFormat	= image.RawFormat;

			// flip the bitmap loaded from the file, libgdiplus leaves a drawn one unflipped
			FlipImage(image);

			// Only an image smaller than the limit on both sides, with no zoom, is sent at its own
			// size.
			if (image.PhysicalDimension.Width < maxDimension && 
				image.PhysicalDimension.Height < maxDimension &&
				zoomIndex == 0)
			{
				// pass it on, there is nothing to do
			}
			else
			{
				if (zoomIndex > 0)
				{
					// Each zoom step raises the limit by 100, so z=2 turns a limit of 600 into
					// 800. Zoom can also enlarge a small image.
					maxDimension += zoomIndex * 100;
				}

				// The longer side gets the limit. An 800 x 600 image with a limit of 120 has a
				// ratio of 1.33 and becomes 120 x 90; a 600 x 800 image has a ratio of 0.75 and
				// becomes 90 x 120.
				float aspectRatio = image.PhysicalDimension.Width / image.PhysicalDimension.Height;
				Drawing.Size newSize;
				if (aspectRatio <= 1)
				{
					newSize = new Drawing.Size((int) (maxDimension * aspectRatio), maxDimension);
				}
				else
				{
					newSize = new Drawing.Size(maxDimension, (int) (maxDimension / aspectRatio));
				}
				Bitmap resized = new Bitmap(image, newSize);
				image.Dispose();
				image = resized;
			}

			// SetPixel takes no indexed bitmap, such as a GIF's: grey a full colour copy
			if (colorIndex == 1 && (image.PixelFormat & PixelFormat.Indexed) == PixelFormat.Indexed)
			{
				Bitmap copy = new Bitmap(image);
				image.Dispose();
				image = copy;
			}

			ToggleColorIndex(image);

			if (_showLogo)
			{
				DrawWatermark(ref image);
			}

			Response.ContentType = GetContentType(imageFormat);
			// The header names the original file, with its folder removed.
			Response.AppendHeader("Content-Disposition", "filename=\"" + ExtractFilename(Album.AlbumImages[AlbumIndex][PictureIndex]) + "\"");

			// GDI+ writes a PNG only to a stream it can seek
			MemoryStream stream = new MemoryStream();
			image.Save(stream, imageFormat);
			stream.WriteTo(Response.OutputStream);

			image.Dispose();
		}

		private string ExtractFilename(string name)
		{
			string ret = name;
			int	loc = name.LastIndexOf("\\");
			if (loc != -1)
			{
				ret = name.Substring(loc + 1);
			}

			return ret;
		}

		private string GetContentType(ImageFormat imageFormat)
		{
			string ret;

			if ( imageFormat.Guid == ImageFormat.Jpeg.Guid)
			{
				ret = "image/jpeg";
			}
			else if ( imageFormat.Guid == ImageFormat.Gif.Guid)
			{
				ret = "image/gif";
			}
			else if ( imageFormat.Guid == ImageFormat.Png.Guid)
			{
				ret = "image/png";
			}
			else if ( imageFormat.Guid == ImageFormat.Tiff.Guid)
			{
				ret = "image/tiff";
			}
			else if ( imageFormat.Guid == ImageFormat.Bmp.Guid)
			{
				ret = "image/x-ms-bmp";
			}
			else if ( imageFormat.Guid == ImageFormat.Wmf.Guid)
			{
				ret = "image/x-ms-wmf";
			}
			else if ( imageFormat.Guid == ImageFormat.Emf.Guid)
			{
				ret = "image/x-emf";
			}
			else
			{
				// Any format not listed above is labelled as JPEG.
				ret = "image/jpeg";
			}

			return ret;
		}

		private Bitmap LoadBitmap(string filename)
		{
			return new Bitmap(filename);
		}

		private void DrawWatermark(ref Bitmap image)
		{
			Drawing.Image	logo		= LoadBitmap(Server.MapPath(Config.Current.WatermarkImage));
			int logoWidth	= logo.Width;
			int logoHeight	= logo.Height;
			// Places the logo in the top right corner, 2 pixels in from the edges. A 40-pixel-wide
			// logo on a 120-pixel-wide image starts at x = 78.
			int logoLoc		= image.Width - logoWidth - 2;
			int logoTop		= 2;

			// Drawing goes onto a full-colour copy, because Graphics.FromImage does not accept
			// indexed pixel formats.
			Bitmap	canvas				= new Bitmap(image);

			// libgdiplus reports 0 dpi for a drawn bitmap
			if (image.HorizontalResolution > 0 && image.VerticalResolution > 0)
			{
				canvas.SetResolution(image.HorizontalResolution, image.VerticalResolution);
			}

			Drawing.Graphics graphic	= Drawing.Graphics.FromImage(canvas);

			ImageAttributes	logoAttr	= new ImageAttributes();
			ColorMap		cm			= new ColorMap();
			// Pure opaque green in the logo is mapped to fully transparent.
			cm.OldColor					= System.Drawing.Color.FromArgb(255,0,255,0);
			cm.NewColor					= System.Drawing.Color.FromArgb(0,0,0,0);
			ColorMap[] rgCm				= {cm};

			logoAttr.SetRemapTable(rgCm, ColorAdjustType.Bitmap);
			// The matrix keeps the colours and scales alpha by 0.3, so the logo is drawn at 30
			// percent opacity.
			float[][] rgb =
			{
				new float[]{1, 0, 0, 0, 0},
				new float[]{0, 1, 0, 0, 0},
				new float[]{0, 0, 1, 0, 0},				
				new float[]{0, 0, 0, 0.3F,      0},
				new float[]{0, 0, 0, 0, 1}
			};

			ColorMatrix logoCm = new ColorMatrix(rgb);
			logoAttr.SetColorMatrix(logoCm, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

			graphic.DrawImage(logo, 
				new Rectangle(logoLoc ,logoTop ,logoWidth, logoHeight),
				0, 0 , logoWidth, logoHeight,
				GraphicsUnit.Pixel, logoAttr);

			graphic.Dispose();
			logoAttr.Dispose();
			logo.Dispose();
			// The caller's bitmap is replaced through ref, so the old one is disposed here.
			image.Dispose();
			image = canvas;
		}

		private void FlipImage(Bitmap image)
		{
			if (xIndex == 1)
			{
				// Flipping both ways amounts to a 180-degree turn.
				image.RotateFlip(Drawing.RotateFlipType.RotateNoneFlipX);
			}
			if (yIndex == 1)
			{
				image.RotateFlip(Drawing.RotateFlipType.RotateNoneFlipY);
			}
		}

		private void ToggleColorIndex(Bitmap image)
		{
			// convert to grayscale
			if (colorIndex == 1)
			{
				for (int x = 0; x < image.Width; x++)
				{
					for (int y = 0; y < image.Height; y++)
					{
						//The grey value function
						System.Drawing.Color c = image.GetPixel(x,y);
						// Uses the plain mean of the three channels, so (200, 100, 0) gives 100.
						// The three-argument FromArgb makes the pixel fully opaque.
						int grey = (c.R + c.G + c.B)/3;
						image.SetPixel(x,y, System.Drawing.Color.FromArgb(grey,grey,grey));
					}
				}
			}
		}

		#region Web Form Designer generated code

		/// <summary>
		/// InitializeComponent hooks Page_Load before base.OnInit parses the query string, and both
		/// happen before Load fires.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
