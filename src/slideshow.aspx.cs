namespace PhotoRoom
{
	using System;
	using System.Web;

	using PhotoRoom.components;

	public class slideshow : PhotoRoom.components.AlbumPage
	{
		private string	_timeInterval;

        protected string TimeInterval
        {
			get
			{
				return _timeInterval;
			}
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The interval is passed through unchanged. SlideShowUrl writes it into the next link
			// so it persists across pages.
			_timeInterval = Request.QueryString["t"];
		}

		protected string SlideShowUrl(string timeInterval, int pictureIndex)
		{
			// Only t, a and i are carried. Zoom, colour and flip values are dropped from slideshow
			// links.
			string ret = string.Format("slideshow.aspx?t={0}&a={1}&i={2}", timeInterval, AlbumIndex, pictureIndex);

			return ret;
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
