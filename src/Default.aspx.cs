/*
 * Renders an album page: the list of albums, the current album's title, and its images, either all
 * at once or one page at a time. Page_Load runs after AlbumPage.OnInit has loaded the session
 * album and the query-string indexes, then binds both repeaters. The markup calls the helper
 * methods during binding to format names and to emit table cells. ShowPhotoAlbum sets the paging
 * offset that SeparatorTDEnd reads, so the offset must be set before the images are bound.
 */
namespace PhotoRoom
{
	using System;
	using PhotoRoom.components;

	public class _default : PhotoRoom.components.AlbumPage
	{
		protected System.Web.UI.WebControls.Repeater albumImages;
		protected System.Web.UI.WebControls.Repeater albumNames;
		protected System.Web.UI.WebControls.Label albumName;

		private int		_indexOffset		= 0;
		private int		_imageColumns		= Config.Current.ImageColumns;

		protected int LastPage
		{
			get
			{
				int numImages = 0;

				if (Album.AlbumImages != null)
				{
					numImages = Album.AlbumImages[AlbumIndex].Length;
				}
				// Index of the last page. With 25 images and a page size of 10 this is 24 / 10 =
				// 2. With no images it is -1 / 10, which C# truncates to 0.
				return (numImages - 1) / Config.Current.PageSize;
			}
		}
		
		protected int IndexOffset
		{
			get
			{
				return _indexOffset;
			}
		}

		protected bool EnablePaging
		{
			get
			{
				return (Config.Current.PageSize == 0) ? false : true;
			}
		}

		protected bool DisplayFileNameInAlt
		{
			get
			{
				return Config.Current.DisplayFileNameInThumbnailAlt;
			}
		}

		protected bool DisplayInTable
		{
			get
			{
				return _imageColumns > 0;
			}
		}

		protected string SeparatorTDStart(int index)
		{
			string ret = "";

			if (_imageColumns > 0)
			{
				// With 3 columns, items 0, 3 and 6 open a new row; the others only open a cell.
				ret = (index % (_imageColumns) == 0) ? "<tr><td>" : "<td>";
			}

			return ret;
		}

		protected string SeparatorTDEnd(int index)
		{
			string ret = "&nbsp;";

			if (_imageColumns > 0)
			{
				if ((index + 1) % (_imageColumns) == 0)
				{
					ret = "</td></tr>";
				}
				else
				{
					// The album's last image closes an unfinished row and pads it with empty
					// cells. With 3 columns and the last image at index 4, the loop runs from 1
					// while below 2, so it adds one empty cell.
					if (index + _indexOffset == Album.AlbumImages[AlbumIndex].Length - 1)
					{
						ret = "</td>";
						for(int i = index % _imageColumns ; i < _imageColumns - 1; i++)
						{
							ret += "<td>&nbsp;</td>";
						}
						ret += "</tr>";
					}
					else
					{
						ret = "</td>";
					}
				}
			}

			return ret;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			ShowPhotoAlbum();
		}

		protected string FormatAlbumName(string name)
		{
			int iLoc = name.IndexOf(Config.Current.PrefixDelimiter);

			// A delimiter at the very start does not count as a prefix, so the whole name is kept.
			// When the delimiter is not found, -1 + 1 = 0 also keeps the whole name.
			if(iLoc == 0)
				iLoc = -1;
			
			return name.Substring( iLoc + 1);
		}

		protected string FormatFileName(object name)
		{
			string ret = "";

			if (name is string)
			{
				ret = (string) name;
				int iLoc = ret.LastIndexOf("\\") + 1;
				// Drops the folder and the extension, so "Trip\beach.jpg" becomes "beach".
				ret = ret.Substring( iLoc, ret.LastIndexOf(".") - iLoc);
			}

			return ret;
		}

		protected string SetHeightWidth(int index)
		{
			string ret = "";

			return ret;
		}

		private void ShowPhotoAlbum()
		{
			albumNames.DataSource	= Album.AlbumNames;
			albumNames.DataBind();

			if (!EnablePaging)
			{
				albumImages.DataSource	= Album.AlbumImages[AlbumIndex];
			}
			else
			{
				albumImages.DataSource	= Album.GetImageSet(AlbumIndex, PageIndex, Config.Current.PageSize, out _indexOffset);
			}
			
			if(albumImages.DataSource != null)
			{
				albumImages.DataBind();

				// Set the album title
				albumName.Text			= FormatAlbumName(Album.AlbumNames[AlbumIndex]);
			}
			else
			{
				albumName.Text			= "";
			}
		}

		#region Web Form Designer generated code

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
