/*
 * Lists album folders, and the image files inside them, relative to the folder of the current
 * request. It uses the search patterns, exclusions and sort order from Config.
 */
namespace PhotoRoom.components
{
	using System;
	using System.Collections;
	using System.Web;
	using System.IO;

	public class DirectoryLister 
	{
		public DirectoryLister()
		{
		}

		public string[]	ListImages(string directory)
		{
			string[] exts = Config.Current.ImageSearchPatterns.Split(' ');
			ArrayList	files = new ArrayList();

			DirectoryInfo	di = new DirectoryInfo(HttpContext.Current.Server.MapPath(".\\"+directory));

			for(int k=0;k<exts.Length;k++)
			{
				// Each pattern is searched separately, so a file that matches two patterns is
				// listed twice.
				foreach(FileInfo f in di.GetFiles(exts[k]))
				{
					files.Add(directory + "\\" + f.Name);
				}
			}
			return (string[])files.ToArray(typeof(string));
		}

		public string[]	ListDirectories(string directory) 
		{
			string	toBeExcluded = "|" + Config.Current.ExcludeDirectories.ToUpper();
			if ( !toBeExcluded.EndsWith("|") ) 
			{
				toBeExcluded += "|";
			}

			ArrayList directories = new ArrayList();

			DirectoryInfo	di = new DirectoryInfo(HttpContext.Current.Server.MapPath(".\\"+directory));

			foreach( DirectoryInfo diSub in di.GetDirectories() ) 
			{
				// The exclusion list and each folder name are upper-cased and wrapped in pipes, so
				// only whole names match, regardless of case. With "bin|Temp", a folder named
				// "BIN" is excluded but "BINDER" is not.
				if ( -1 == toBeExcluded.IndexOf("|"+diSub.Name.ToUpper()+"|") )
				{
					directories.Add(diSub.Name);
				}
			}

			if (Config.Current.DirectorySortOrder == SortOrder.Ascending)
			{
				directories.Sort();
			}
 			else
			{
				directories.Sort(new ReverseComparer(new GenericComparer(new GenericComparer.ComparisonDelegate(Compare))));
			}
			return (string[])directories.ToArray(typeof(string));
		}

		public int Compare(object x, object y)
		{
            	int iResult = 0;
			if ( x is string && y is string)
			{
				// Items that are not both strings compare as equal.
				iResult = ((string)x).CompareTo( y );
			}
			return iResult;
		}
	}
}
