/*
 * Names the kinds of image request that the cmd query value selects.
 */
namespace PhotoRoom.components
{
	public class Constants
	{
		private Constants()
		{
		}
	}

	public enum PageCommand
	{
		Unknown = 0,
		DisplaySlideShowImage,
		DisplayThumbnailImage,
		DisplayImage
	}
}
