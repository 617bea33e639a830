/*
 * Holds the site settings, read once from appSettings into a single lazily created instance that
 * callers reach through Current. Numbers, flags and strings are parsed when that instance is
 * built. A missing or malformed required key therefore fails on the first read of Current, not
 * where the setting is used. The logo setting is a set of flags naming which kinds of image get a
 * watermark.
 */
namespace PhotoRoom.components
{
	using System;
	using System.Configuration;

	/// <summary>
	/// Bit flags, so several kinds can be combined; for example, Image | Thumbnail = 3.
	/// </summary>
	[Flags]
	public enum LogoFlag {NoLogo=0, Image=1, Thumbnail=2, Slideshow=4};
	public enum SortOrder {Ascending=0, Descending=1};

	public class Config
	{
		#region Class Variables
		private string	_imageSearchPatterns;
		private string	_excludeDirectories;
		private int		_imageDimension;
		private int		_thumbnailMaxDimension;
		private int		_slideshowMaxDimension;
		private string	_prefixDelimiter;
		private bool	_displayImageCount;
		private SortOrder	_directorySortOrder;
		private LogoFlag	_watermarkFlag;
		private string	_watermarkImage;
		private int		_pageSize;
		private int		_imageColumns;
		private bool	_displayFileNameInThumbnailAlt;
		#endregion

		#region Public Static Property
		public static Config Current
		{
			get
			{
				EnsureConfig();
				return _config;
			}
		}
		#endregion
   
		#region Public Properties
		public string	ImageSearchPatterns
		{
			get
			{
				return _imageSearchPatterns;
			}
		}

		public string	ExcludeDirectories
		{
			get
			{
				return _excludeDirectories;
			}
		}

		public int		ImageDimension
		{
			get
			{
				return _imageDimension;
			}
		}

		public int		ThumbnailMaxDimension
		{
			get
			{
				return _thumbnailMaxDimension;
			}
		}

		public int		SlideshowMaxDimension
		{
			get
			{
				return _slideshowMaxDimension;
			}
		}

		public string	PrefixDelimiter
		{
			get
			{
				return _prefixDelimiter;
			}
		}

		public bool		DisplayImageCount
		{
			get
			{
				return _displayImageCount;
			}
		}

		public SortOrder	DirectorySortOrder
		{
			get
			{
				return _directorySortOrder;
			}
		}
		
		public LogoFlag	WatermarkFlag
		{
			get
			{
				return _watermarkFlag;
			}
		}

		public string	WatermarkImage
		{
			get
			{
				return _watermarkImage;
			}
		}

		public int		PageSize
		{
			get
			{
				return _pageSize;
			}
		}

		public int		ImageColumns
		{
			get
			{
				return _imageColumns;
			}
		}

		public bool		DisplayFileNameInThumbnailAlt
		{
			get
			{
				return _displayFileNameInThumbnailAlt;
			}
		}
		#endregion

		private Config()
		{
			SetConfigSettings();
		}			
		
		private static void EnsureConfig()
		{
			// The check outside the lock skips locking once the instance exists. The second check
			// inside the lock stops two concurrent first calls from both building an instance.
			if(_config == null)
			{
				try
				{
					System.Threading.Monitor.Enter(typeof(Config));
					if(_config == null)
					{
						_config = new Config();
					}
				}
				finally
				{
					System.Threading.Monitor.Exit(typeof(Config));
				}
			}
		}

		private void SetConfigSettings()
		{
			System.Collections.Specialized.NameValueCollection	args = ConfigurationSettings.AppSettings;

			this._imageSearchPatterns			= args["image_search_patterns"];
			this._excludeDirectories			= args["exclude_directories"];
			// Only the three dimensions have defaults: 600, 120 and 200. Every key read below with
			// ToLower, int.Parse or Length must be present, because a missing one makes that call
			// throw.
			this._imageDimension				= args["photo_start_dimension"] == null ? 600 : int.Parse(args["photo_start_dimension"]);
			this._thumbnailMaxDimension			= args["thumbnail_max_dimension"] == null ? 120 : int.Parse(args["thumbnail_max_dimension"]);
			this._slideshowMaxDimension			= args["slideshow_max_dimension"] == null ? 200 : int.Parse(args["slideshow_max_dimension"]);
			this._prefixDelimiter				= args["prefix_delimiter"];
			this._displayImageCount				= args["display_image_count"].ToLower()=="true" ? true:false;
			// Only "desc", in any letter case, gives a descending folder order; any other value
			// sorts ascending.
			this._directorySortOrder			= (args["directory_sort_order"].ToLower()=="desc") ? SortOrder.Descending : SortOrder.Ascending;
			this._pageSize						= int.Parse(args["page_size"]);
			this._imageColumns					= int.Parse(args["image_columns"]);
			this._displayFileNameInThumbnailAlt	= args["display_img_alt"].ToLower()=="true" ? true:false;

			// parse the logo flag
			this._watermarkFlag = LogoFlag.NoLogo;
			// An empty value leaves the flag at NoLogo and skips reading the logo image path.
			if(args["logo_flag"].Length > 0)
			{
				string[] logoSettings = args["logo_flag"].Split('|');
				for (int i=0; i<logoSettings.Length; i++)
				{
					// Names are matched ignoring case and OR-ed together, so "image|slideshow"
					// gives Image | Slideshow = 5. An unknown name makes Enum.Parse throw.
					LogoFlag e = (LogoFlag) Enum.Parse(typeof(LogoFlag), logoSettings[i], true);
					this._watermarkFlag |= e;
				}

				this._watermarkImage	= args["logo_image"];
			}
		}

		// Config private class to enforce singleton pattern
		private static Config _config = null;
	}
}
