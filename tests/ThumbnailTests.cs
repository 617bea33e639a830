/*
 * These tests request thumbnail.aspx with the cmd, a, i, z, c, x and y parameters, decode the
 * returned JPEG and check its size, colours, mirroring and watermark against the drawn pictures.
 * Picture asserts status 200, an image/jpeg content type and real JPEG data before returning the
 * bitmap.
 */
namespace PhotoRoom.Tests
{
	using System.Collections.Generic;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.IO;
	using System.Net.Http;
	using Xunit;

	[Collection("site")]
	public class ThumbnailTests
	{
		private readonly SiteFixture _site;

		public ThumbnailTests(SiteFixture site)
		{
			_site = site;
		}

		// the picture that thumbnail.aspx answers; fileName is the one its Content-Disposition names
		private Bitmap Picture(string query, out string fileName)
		{
			HttpResponseMessage response = _site.Client.GetAsync("thumbnail.aspx?" + query).Result;
			Assert.Equal(200, (int) response.StatusCode);
			Assert.Equal("image/jpeg", response.Content.Headers.ContentType.MediaType);
			// Header values are joined, "filename=" is removed and the quotes are trimmed. The
			// expected sizes are keyed by this name, so no listing order is assumed.
			fileName = string.Join("", response.Content.Headers.GetValues("Content-Disposition")).Replace("filename=", "").Trim('"');
			Bitmap picture = new Bitmap(new MemoryStream(response.Content.ReadAsByteArrayAsync().Result));
			Assert.Equal(ImageFormat.Jpeg.Guid, picture.RawFormat.Guid);
			return picture;
		}

		private Bitmap Picture(string query)
		{
			string fileName;
			return Picture(query, out fileName);
		}

		private static bool IsYellow(Color c)
		{
			// Loose bounds allow for JPEG artefacts: yellow has high red and green and low blue,
			// and pure blue fails the test.
			return c.R > 200 && c.G > 200 && c.B < 80;
		}

		[Fact]
		public void ThumbnailFitsThumbnailMaxDimension()
		{
			Bitmap picture = Picture("cmd=2&a=0&i=0");
			Assert.True(System.Math.Max(picture.Width, picture.Height) <= 120);
		}

		[Fact]
		public void SizeFollowsCommandAndZoom()
		{
			// cmd=1 fits a 200-pixel box without enlarging: 640x480 becomes 200x150, 300x500
			// becomes 120x200, and 100x80 stays as it is. cmd=3 with z=2 fits 800 and does
			// enlarge: 100x80 becomes 800x640.
			Dictionary<string, Size> slideshow = new Dictionary<string, Size> {
				{"wide.jpg", new Size(200, 150)}, {"tall.jpg", new Size(120, 200)}, {"small.jpg", new Size(100, 80)}};
			Dictionary<string, Size> zoomed = new Dictionary<string, Size> {
				{"wide.jpg", new Size(800, 600)}, {"tall.jpg", new Size(480, 800)}, {"small.jpg", new Size(800, 640)}};
			for (int i = 0; i < 3; i++)
			{
				string fileName;
				Size size = Picture("cmd=1&a=0&i=" + i, out fileName).Size;
				Assert.Equal(slideshow[fileName], size);
				size = Picture("cmd=3&z=2&a=0&i=" + i, out fileName).Size;
				Assert.Equal(zoomed[fileName], size);
			}
		}

		[Fact]
		public void GreyscaleGivesGreyPixels()
		{
			Bitmap picture = Picture("cmd=3&c=1&a=0&i=0");
			// One sample lies in the yellow quarter and one in the blue lower half. A tolerance of
			// ±8 between channels absorbs JPEG colour error.
			foreach (Color c in new Color[] {picture.GetPixel(picture.Width / 4, picture.Height / 4), picture.GetPixel(picture.Width / 4, picture.Height * 3 / 4)})
			{
				Assert.InRange(c.R - c.G, -8, 8);
				Assert.InRange(c.G - c.B, -8, 8);
			}
			// a GIF loads as an indexed bitmap
			HttpResponseMessage gif = _site.Client.GetAsync("thumbnail.aspx?cmd=3&c=1&a=2&i=0").Result;
			// This response is requested directly because Picture would reject its non-JPEG type.
			Assert.Equal("image/gif", gif.Content.Headers.ContentType.MediaType);
		}

		[Fact]
		public void FlipsMirrorTheResizedPicture()
		{
			// x=1 moves the yellow quarter to the top right, and y=1 moves it to the bottom left.
			Bitmap picture = Picture("cmd=2&z=1&x=1&a=0&i=0");
			Assert.True(IsYellow(picture.GetPixel(picture.Width * 3 / 4, picture.Height / 4)));
			Assert.False(IsYellow(picture.GetPixel(picture.Width / 4, picture.Height / 4)));
			picture = Picture("cmd=2&z=1&y=1&a=0&i=0");
			Assert.True(IsYellow(picture.GetPixel(picture.Width / 4, picture.Height * 3 / 4)));
			Assert.False(IsYellow(picture.GetPixel(picture.Width / 4, picture.Height / 4)));
		}

		[Fact]
		public void WatermarkOnlyOnTheKindsLogoFlagNames()
		{
			// the fixture's logo_flag is Slideshow alone: the faint red logo sits in the blue top-right corner
			Bitmap slideshow = Picture("cmd=1&a=0&i=0");
			// Fourteen pixels in from the top-right corner the picture is blue, with red near
			// zero. Red above 40 shows the logo there, and below 30 shows it absent.
			Assert.True(slideshow.GetPixel(slideshow.Width - 14, 14).R > 40);
			Bitmap thumbnail = Picture("cmd=2&a=0&i=0");
			Assert.True(thumbnail.GetPixel(thumbnail.Width - 14, 14).R < 30);
		}
	}
}
