// Stand-in for the setup (Windows Installer) that runs PhotoRoomInstall as its custom action.
// Usage: InstallHost.exe INSTALLOPTIONBUTTON TARGETDIR
namespace PhotoRoom.Stubs
{
	using System.Collections;
	using System.Configuration.Install;

	public class InstallHost
	{
		public static void Main(string[] args)
		{
			PhotoRoomInstall installer = new PhotoRoomInstall();
			installer.Context = new InstallContext();
			installer.Context.Parameters["INSTALLOPTIONBUTTON"] = args[0];
			installer.Context.Parameters["TARGETDIR"] = args[1];
			installer.Install(new Hashtable());
		}
	}
}
