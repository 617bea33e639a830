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
			fileName = string.Join("", response.Content.Headers.GetValues("Content-Disposition")).Replace("filename=", "");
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
			return c.R > 200 && c.G > 200 && c.B < 80;
		}

		[Fact]
		public void ThumbnailFitsThumbnailMaxDimension()
		{
			Bitmap picture = Picture("cmd=2&a=0&i=0");
			Assert.True(System.Math.Max(picture.Width, picture.Height) <= 120);
		}
	}
}
