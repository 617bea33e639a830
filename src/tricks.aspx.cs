namespace PhotoRoom
{
	using System;
	using System.Web;

	using PhotoRoom.components;


	// show the image index and allow to transform it
	public class tricks : PhotoRoom.components.AlbumPage
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		protected string ImageUrl(int pictureIndex, int zoom, int color, int xIndex, int yIndex)
		{
			// All transform values are written explicitly, so a link that should keep a setting
			// must pass the current value back. cmd and t are not carried.
			string ret = string.Format("tricks.aspx?a={0}&i={1}&z={2}&c={3}&x={4}&y={5}", AlbumIndex, pictureIndex, zoom, color, xIndex, yIndex );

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
