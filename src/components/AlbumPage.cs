/*
 * Base page that gives every album page its shared state: the PhotoAlbum cached in session and the
 * navigation values read from the query string. OnInit builds the album on a session's first
 * request, then parses and range-checks each parameter. Derived pages can therefore read these
 * properties from Page_Load on.
 */
namespace PhotoRoom.components
{
	using System;
	using System.Web;

	public class AlbumPage : System.Web.UI.Page
	{
		// navigation values
		private int _albumIndex = 0;
		private int _pictureIndex = 0;
		private int _zoomIndex = 0;
		private int _colorIndex = 0;
		private int _xIndex = 0;
		private int _yIndex = 0;
		private PageCommand _command = PageCommand.Unknown;
		private int _pageIndex = 0;
		
		private PhotoAlbum _album;

		#region Public Properties
		public PhotoAlbum Album
		{
			get
			{
				return _album;
			}
		}

		public int AlbumIndex
		{
			get
			{
				return _albumIndex;
			}
		}

		public int	PictureIndex
		{
			get
			{
				return _pictureIndex;
			}
		}

		public int	zoomIndex
		{
			get
			{
				return _zoomIndex;
			}
		}

		public int	colorIndex
		{
			get
			{
				return _colorIndex;
			}
		}

		public int	xIndex
		{
			get
			{
				return _xIndex;
			}
		}

		public int	yIndex
		{
			get
			{
				return _yIndex;
			}
		}

		public PageCommand Command
		{
			get
			{
				return _command;
			}
		}

		public int	PageIndex
		{
			get
			{
				return _pageIndex;
			}
		}
		#endregion
   
		protected override void OnInit(EventArgs e)
		{
			// There is one album per session, so folders added after a session's first request are
			// not seen until a new session starts.
			_album = (PhotoAlbum) Session["album"];

			if (_album == null)
			{
				_album = new PhotoAlbum();

				Session["album"]	= _album;
			}

			if(Request.QueryString["a"] != null)
			{
				// A value that is not an integer makes int.Parse throw. An index outside the album
				// list falls back to the first album.
				_albumIndex	= int.Parse(Request.QueryString["a"]);
				
				if (_albumIndex < 0 || _albumIndex > _album.AlbumNames.GetUpperBound(0)) 
				{					
					_albumIndex = 0;
				}
			}

			if(Request.QueryString["z"] != null)
			{
				_zoomIndex = int.Parse(Request.QueryString["z"]);
				
				if (_zoomIndex < 0)
				{
					_zoomIndex = 0;
				}
			}

			if(Request.QueryString["c"] != null)
			{
				_colorIndex = int.Parse(Request.QueryString["c"]);
				
				if (_colorIndex < 0)
				{
					_colorIndex = 0;
				}
			}

			if(Request.QueryString["i"] != null)
			{
				// Checked against the album chosen by "a", so "a" must be parsed first. An
				// out-of-range value falls back to the first picture.
				_pictureIndex = int.Parse(Request.QueryString["i"]);
				
				if (_pictureIndex < 0 || (_pictureIndex > _album.AlbumImages[_albumIndex].GetUpperBound(0))) 
				{					
					_pictureIndex = 0;
				}
			}

			if(Request.QueryString["x"] != null)
			{
				_xIndex = int.Parse(Request.QueryString["x"]);
				
				// Flip flags may only be 0 or 1; any other value means no flip.
				if (_xIndex < 0 || _xIndex > 1) 
				{					
					_xIndex = 0;
				}
			}

			if(Request.QueryString["y"] != null)
			{
				_yIndex = int.Parse(Request.QueryString["y"]);
				
				if (_yIndex < 0 || _yIndex > 1) 
				{					
					_yIndex = 0;
				}
			}

			if(Request.QueryString["cmd"] != null)
			{
				// The number is cast to PageCommand without a range check. The thumbnail page
				// treats any value other than 1 to 3 like the default case.
				_command = (PageCommand)int.Parse(Request.QueryString["cmd"]);
			}

			if(Request.QueryString["p"] != null)
			{
				_pageIndex = int.Parse(Request.QueryString["p"]);
			}
			base.OnInit (e);
		}
	}
}
