/*
 * Setup-time installer that first runs the standard install. Only when setup passes
 * INSTALLOPTIONBUTTON as "1" does it also write a small XML file in the folder above the assembly.
 * That file points a project path on the local web server at a virtual directory named after the
 * last folder of the install target.
 */
namespace PhotoRoom
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Configuration.Install;
	using System.Reflection;
	using System.Xml;

	[RunInstaller(true)]
	public class PhotoRoomInstall : System.Configuration.Install.Installer
	{
		private System.ComponentModel.Container components = null;

		public PhotoRoomInstall()
		{
			InitializeComponent();
		}

		public override void Install(IDictionary stateSaver)
		{
			base.Install(stateSaver);

			if(Context.Parameters["INSTALLOPTIONBUTTON"] == "1")
			{
				BuildWebInfo();
			}
		}

		private void BuildWebInfo()
		{
			XmlDocument	doc = new XmlDocument();
			doc.LoadXml(string.Format("<VisualStudioUNCWeb>\n\t<Web URLPath = \"http://localhost/{0}/PhotoRoom.csproj\" />\n</VisualStudioUNCWeb>", VirtualAppName()));
			doc.Save(WebInfoPath());
		}
		
		private string VirtualAppName()
		{	
			// extract the virtual root name
			string	rootDir = Context.Parameters["TARGETDIR"];
			// TARGETDIR ends with a backslash, so the search starts just before it. For
			// "C:\web\Photos\" it finds the backslash at 6 and returns the 6 characters "Photos".
			int pos = rootDir.LastIndexOf("\\", rootDir.Length - 2);
			return rootDir.Substring(pos + 1, rootDir.Length - pos - 2);
		}
		
		private string WebInfoPath()
		{
			Assembly asm = Assembly.GetExecutingAssembly();
			string fileName = "PhotoRoom.csproj.webinfo";
			int pos = asm.Location.LastIndexOf("\\");
			if ( -1 != pos )
			{
				// Goes one folder up from the assembly's folder. If the location has no backslash,
				// the bare file name is used, relative to the current directory.
				fileName = asm.Location.Substring(0, pos) + @"\..\" + fileName;
			}
			return fileName;
		}
			
		#region Web Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
