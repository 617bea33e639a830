/*
 * These tests run PhotoRoomInstall the way the setup does, with an InstallContext that holds the
 * INSTALLOPTIONBUTTON and TARGETDIR parameters, inside a fresh temporary folder that becomes the
 * current directory. They then check whether a PhotoRoom.csproj.webinfo appeared there: option "1"
 * must write one, and option "0" must write none.
 */
namespace PhotoRoom.Tests
{
	using System;
	using System.Collections;
	using System.Configuration.Install;
	using System.IO;
	using Xunit;

	public class InstallTests
	{
		// runs the install step as the setup does, in an empty folder; returns the .webinfo it wrote, or null
		private static string Install(string optionButton)
		{
			string folder = Path.Combine(Path.GetTempPath(), "photoroom-" + Guid.NewGuid().ToString("N"));
			string current = Environment.CurrentDirectory;
			Directory.CreateDirectory(folder);
			// The webinfo is looked for in this folder. The old directory is restored before the
			// delete so that later code does not run inside a removed folder.
			Environment.CurrentDirectory = folder;
			try
			{
				PhotoRoomInstall installer = new PhotoRoomInstall();
				installer.Context = new InstallContext();
				installer.Context.Parameters["INSTALLOPTIONBUTTON"] = optionButton;
				installer.Context.Parameters["TARGETDIR"] = @"C:\Inetpub\wwwroot\Photos\";
				installer.Install(new Hashtable());
				string webInfo = Path.Combine(folder, "PhotoRoom.csproj.webinfo");
				return File.Exists(webInfo) ? File.ReadAllText(webInfo) : null;
			}
			finally
			{
				Environment.CurrentDirectory = current;
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void InstallOptionOneWritesWebInfo()
		{
			Assert.Contains("URLPath=\"http://localhost/Photos/PhotoRoom.csproj\"", Install("1"));
		}

		[Fact]
		public void InstallOptionZeroWritesNothing()
		{
			Assert.Null(Install("0"));
		}
	}
}
