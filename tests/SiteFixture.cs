/*
 * Parallel test runs are turned off because the tests share one server and InstallTests changes
 * the process-wide current directory. SiteFixture finds the repository by walking up to serve.sh
 * and copies src's non-source files and bin into a temporary site. It then edits Web.config, draws
 * the test pictures, picks a free port, starts serve.sh and polls until the root page answers.
 * Dispose stops the server and deletes the copy.
 */
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace PhotoRoom.Tests
{
	using System;
	using System.Diagnostics;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.IO;
	using System.Net.Http;
	using System.Net.Sockets;
	using System.Threading;
	using Xunit;

	// a copy of the built site with two albums of drawn pictures, served by serve.sh
	public class SiteFixture : IDisposable
	{
		public readonly HttpClient Client = new HttpClient();
		private readonly string _site = Path.Combine(Path.GetTempPath(), "photoroom-" + Guid.NewGuid().ToString("N"));
		private readonly Process _server;

		public SiteFixture()
		{
			string repo = AppDomain.CurrentDomain.BaseDirectory;
			// At the drive root GetDirectoryName returns null, so a missing serve.sh ends in an
			// exception from Path.Combine rather than an endless loop.
			while (!File.Exists(Path.Combine(repo, "serve.sh")))
			{
				repo = Path.GetDirectoryName(repo);
			}
			string src = Path.Combine(repo, "src");
			Directory.CreateDirectory(Path.Combine(_site, "bin"));
			foreach (string f in Directory.GetFiles(src))
			{
				// Only the top-level files of src are copied, and of its subfolders only bin.
				if (!f.EndsWith(".cs") && !f.EndsWith(".csproj"))
				{
					File.Copy(f, Path.Combine(_site, Path.GetFileName(f)));
				}
			}
			foreach (string f in Directory.GetFiles(Path.Combine(src, "bin")))
			{
				File.Copy(f, Path.Combine(_site, "bin", Path.GetFileName(f)));
			}
			string config = Path.Combine(_site, "Web.config");
			// Each Replace matches the exact text, so a setting spelled any other way keeps its
			// original value. The small page and column sizes make paging visible with three
			// pictures.
			File.WriteAllText(config, File.ReadAllText(config)
				.Replace("\"page_size\" value=\"12\"", "\"page_size\" value=\"2\"")
				.Replace("\"image_columns\" value=\"4\"", "\"image_columns\" value=\"2\"")
				.Replace("\"logo_flag\" value=\"Image|Slideshow\"", "\"logo_flag\" value=\"Slideshow\""));

			// Beach gets a wide picture, a tall one and one smaller than the thumbnail bound.
			// Icons holds a GIF for the indexed-bitmap case.
			Draw("1_Beach", "wide.jpg", 640, 480);
			Draw("1_Beach", "tall.jpg", 300, 500);
			Draw("1_Beach", "small.jpg", 100, 80);
			Draw("2_City", "one.jpg", 400, 300);
			Draw("3_Icons", "icon.gif", 60, 40);

			// Binding port 0 lets the OS pick a free port, which is freed again so serve.sh can
			// bind it.
			TcpListener listener = new TcpListener(System.Net.IPAddress.Loopback, 0);
			listener.Start();
			int port = ((System.Net.IPEndPoint) listener.LocalEndpoint).Port;
			listener.Stop();
			Client.BaseAddress = new Uri("http://127.0.0.1:" + port + "/");
			_server = Process.Start(new ProcessStartInfo("bash", string.Format("serve.sh \"{0}\" {1}", _site, port)) { WorkingDirectory = repo, UseShellExecute = false });

			// The loop polls up to 120 times at 500 ms, about a minute. Refused connections
			// surface from .Result as AggregateException and are ignored. If the site never
			// answers, the constructor still returns and the tests fail on their own requests.
			for (int tries = 0; tries < 120; tries++)
			{
				try
				{
					if (Client.GetAsync("").Result.IsSuccessStatusCode)
					{
						break;
					}
				}
				catch (AggregateException)
				{
				}
				Thread.Sleep(500);
			}
		}

		// top-left quarter yellow, the rest blue
		private void Draw(string album, string name, int width, int height)
		{
			Directory.CreateDirectory(Path.Combine(_site, album));
			using (Bitmap bitmap = new Bitmap(width, height))
			{
				using (Graphics g = Graphics.FromImage(bitmap))
				{
					g.Clear(Color.Blue);
					// Integer division sets the yellow area; a 100x80 picture, for example, gets a
					// 50x40 yellow block.
					g.FillRectangle(Brushes.Yellow, 0, 0, width / 2, height / 2);
				}
				bitmap.Save(Path.Combine(_site, album, name), name.EndsWith(".gif") ? ImageFormat.Gif : ImageFormat.Jpeg);
			}
		}

		public string Page(string url)
		{
			return Client.GetStringAsync(url).Result;
		}

		public void Dispose()
		{
			// kill sends SIGTERM to the bash process, and the fixture waits for it to exit before
			// deleting the folder it serves.
			Process.Start("kill", "-TERM " + _server.Id).WaitForExit();
			_server.WaitForExit();
			Directory.Delete(_site, true);
		}
	}

	/// <summary>
	/// This definition binds the name "site" to a single SiteFixture, built once for every class in
	/// the collection and disposed after the last one finishes.
	/// </summary>
	[CollectionDefinition("site")]
	public class SiteCollection : ICollectionFixture<SiteFixture>
	{
	}
}
