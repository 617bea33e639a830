/*
 * On construction, loads every folder that is not excluded as an album, with its image paths and a
 * display title. It then returns either an album's full image list or one page of it.
 */
namespace PhotoRoom.components
{
	public class PhotoAlbum
	{
		// data store
		private string[]	_directories;
		private string[]	_titles;
		private string[][]	_images;

		public string[]	AlbumNames
		{
			get
			{
				return _titles;
			}
		}

		public string[][]	AlbumImages
		{
			get
			{
				return _images;
			}
		}

		public PhotoAlbum()
		{
			// load all our images
			DirectoryLister	lister = new DirectoryLister();

			// Get the albums
			_directories = lister.ListDirectories(".");

			// With no folders both arrays stay null, so AlbumNames and AlbumImages return null.
			if (_directories.Length > 0)
			{
				// allocate the album image arrays
				_images = new string[_directories.Length][];

				// allocate the album titles
				_titles = new string[_directories.Length];

				// load the images and titles
				for (int i = 0 ; i < _directories.Length ; i++)
				{
					_images[i] = lister.ListImages(_directories[i]);

					if (Config.Current.DisplayImageCount)
					{
						// Produces, for example, "Trip (12)" for a folder holding 12 images.
						_titles[i] = System.String.Format("{0} ({1})", _directories[i], _images[i].Length);
					}
					else
					{
						_titles[i] = _directories[i];
					}
				}
			}
		}

		public string[] GetImageSet(int albumIndex, int page, int pageSize, out int indexOffset)
		{
			if (_directories.Length > 0)
			{	
				string[] set = _images[albumIndex];
				indexOffset = page * pageSize;

				// A page past the end falls back to the first page. With 25 images and a page size
				// of 10, page 2 gives offset 20 and 5 images, while page 5 gives offset 0 and 10
				// images. An offset exactly equal to the length yields an empty set.
				if (indexOffset > set.Length)
				{
					indexOffset = 0;
				}

				int r = System.Math.Min(set.Length - indexOffset, pageSize);
				string[] ret = new string[r];
				for (int i = 0 ; i < r ; i++)
				{
					ret[i] = set[i + indexOffset];
				}

				return ret;
			}
			indexOffset = 0;
			return null;
		}
	}
}
