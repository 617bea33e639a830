/*
 * These tests fetch rendered pages from the shared site and check their HTML: the album list,
 * thumbnail paging, slideshow refresh links and the transform links on the tricks page. The
 * expected counts come from the fixture's settings, page_size 2 and image_columns 2, with three
 * pictures in Beach and one in City.
 */
namespace PhotoRoom.Tests
{
	using System.Text.RegularExpressions;
	using Xunit;

	/// <summary>
	/// Joining the "site" collection gives these tests the one server that the thumbnail tests also
	/// use.
	/// </summary>
	[Collection("site")]
	public class PageTests
	{
		private readonly SiteFixture _site;

		public PageTests(SiteFixture site)
		{
			_site = site;
		}

		private static int Count(string page, string text)
		{
			// Escaping makes the text match literally, so this counts its non-overlapping
			// occurrences in the page.
			return Regex.Matches(page, Regex.Escape(text)).Count;
		}

		[Fact]
		public void AlbumPageListsAlbumsAndFirstPageOfThumbnails()
		{
			string page = _site.Page("");
			Assert.Contains("<a href=\"Default.aspx?a=0\">Beach (3)</a>", page);
			Assert.Contains("<a href=\"Default.aspx?a=1\">City (1)</a>", page);
			// Neither the bin folder nor one named components may appear on the page.
			Assert.DoesNotContain("components", page);
			Assert.DoesNotContain("bin", page);
			Assert.Contains("<a href=\"tricks.aspx?a=0&i=0\"><img src=\"thumbnail.aspx?cmd=2&a=0&i=0\"", page);
			Assert.Contains("<img src=\"thumbnail.aspx?cmd=2&a=0&i=1\"", page);
			// A page_size of 2 shows two of Beach's three pictures, and 2 columns fit them in a
			// single row.
			Assert.Equal(2, Count(page, "<img"));
			Assert.Equal(1, Count(page, "<tr>"));
			Assert.Contains("href=\"Default.aspx?a=0&p=1\">", page);
			Assert.Contains("href=\"slideshow.aspx?t=5&a=0&i=0\"", page);
		}

		[Fact]
		public void LastPageHasNoNextLink()
		{
			// Page 1 holds only the third picture (i=2), links back to p=0, and has no p=2 link
			// because no pictures remain.
			string page = _site.Page("Default.aspx?a=0&p=1");
			Assert.Contains("<img src=\"thumbnail.aspx?cmd=2&a=0&i=2\"", page);
			Assert.Equal(1, Count(page, "<img"));
			Assert.Contains("href=\"Default.aspx?a=0&p=0\">", page);
			Assert.DoesNotContain("p=2", page);
		}

		[Fact]
		public void AlbumOutOfRangeShowsFirstAlbum()
		{
			// An album index past the end (99) falls back to album 0.
			Assert.Contains("<span id=\"albumName\">Beach (3)</span>", _site.Page("Default.aspx?a=99"));
			Assert.Contains("<span id=\"albumName\">City (1)</span>", _site.Page("Default.aspx?a=1"));
		}

		[Fact]
		public void SlideshowShowsPictureAndRefreshesToTheNext()
		{
			string page = _site.Page("slideshow.aspx?t=3&a=0&i=1");
			Assert.Contains("<img src=\"thumbnail.aspx?cmd=1&a=0&i=1\">", page);
			// The refresh delay comes from t, and the target is the next index, i+1.
			Assert.Contains("content=\"3; url=slideshow.aspx?t=3&a=0&i=2\"", page);
		}

		[Fact]
		public void SlideshowStartsAgainPastTheLastPicture()
		{
			// Index 3 is past Beach's last picture (index 2), so the page shows picture 0 and
			// refreshes to picture 1.
			string page = _site.Page("slideshow.aspx?t=3&a=0&i=3");
			Assert.Contains("<img src=\"thumbnail.aspx?cmd=1&a=0&i=0\">", page);
			Assert.Contains("url=slideshow.aspx?t=3&a=0&i=1\"", page);
		}

		[Fact]
		public void TricksPageShowsPictureAndTransformLinks()
		{
			// Each expected link changes one parameter from this request: i moves to 2, z to 2 or
			// 0, and c, x and y each toggle.
			string page = _site.Page("tricks.aspx?a=0&i=1&z=1&c=0&x=0&y=1");
			Assert.Contains("<img src=\"thumbnail.aspx?cmd=3&a=0&i=1&z=1&c=0&x=0&y=1\">", page);
			Assert.Contains("\"tricks.aspx?a=0&i=2&z=1&c=0&x=0&y=1\"", page);
			Assert.Contains("\"tricks.aspx?a=0&i=1&z=2&c=0&x=0&y=1\"", page);
			Assert.Contains("\"tricks.aspx?a=0&i=1&z=0&c=0&x=0&y=1\"", page);
			Assert.Contains("\"tricks.aspx?a=0&i=1&z=1&c=1&x=0&y=1\"", page);
			Assert.Contains("\"tricks.aspx?a=0&i=1&z=1&c=0&x=1&y=1\"", page);
			Assert.Contains("\"tricks.aspx?a=0&i=1&z=1&c=0&x=0&y=0\"", page);
			// mirroring works in an album of one picture too
			Assert.Contains("&x=1&y=0\">", _site.Page("tricks.aspx?a=1&i=0&x=1"));
		}
	}
}
