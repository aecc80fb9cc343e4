/*
 * xUnit tests of the FTP upload against a pyftpdlib server started for each test instance. The
 * constructor picks a free port, starts the server with a user and password on a temporary root
 * and waits until it accepts connections; Dispose kills it. The tests upload through the navigator
 * window and read the files back under root.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using HtmlNavigator;
using Xunit;

/// <summary>
/// Uploads to an FTP server on this machine (Debian's python3-pyftpdlib), started per test on
/// 127.0.0.1 with a free port; that address is the structure's FtpServer setting.
/// </summary>
public class FtpTests : IDisposable
{
	readonly string root = Ui.TempDirectory();
	readonly Process server;
	readonly string address;

	public FtpTests()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		// Binding to port 0 lets the system choose a free port; the listener is stopped so the
		// server can bind it.
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		address = "127.0.0.1:" + port;

		ProcessStartInfo start = new ProcessStartInfo("/usr/bin/python3", "-m pyftpdlib -i 127.0.0.1 -p " + port + " -d \"" + root + "\" -u user -P secret -w");
		start.UseShellExecute = false;
		start.RedirectStandardError = true;
		server = Process.Start(start);
		// Standard error is read asynchronously and dropped, so the server never blocks on a full
		// pipe.
		server.ErrorDataReceived += (sender, e) => { };
		server.BeginErrorReadLine();
		// Up to 100 tries 100 ms apart, about ten seconds, before giving up.
		for (int i = 0; i < 100; i++)
		{
			try { new TcpClient("127.0.0.1", port).Close(); return; }
			catch (SocketException) { Thread.Sleep(100); }
		}
		throw new Exception("FTP server did not start");
	}

	public void Dispose()
	{
		server.Kill();
		server.WaitForExit();
	}

	[Fact]
	public void UploadSendsOutputFolderWithSubFolders()
	{
		Ui.Run(() =>
		{
			string output = Ui.TempDirectory();
			Ui.Write(output + "index.html", "home");
			Ui.Write(output + "directory1/index.html", "one");
			Ui.Write(output + "Dest/_shared/tree/0a.gif", "gif");
			WinFormNavigator navigator = Ui.NavigatorNew();
			ElementStructureSource structure = navigator.ElementStructure;
			structure.OutputDirectory.ValueEditWrite(output);
			Ui.Edit(navigator, "textBoxFtpServer", address);
			Ui.Edit(navigator, "textBoxFtpUsername", "user");
			Ui.Edit(navigator, "textBoxFtpPassword", "secret");
			// Target folder www/site under the server root, which the upload has to create along
			// with the output's sub-folders.
			Ui.Edit(navigator, "textBoxFtpDirectory", "www/site");

			Ui.Click(navigator, "buttonFtpUpload");
			Assert.Equal("home", File.ReadAllText(root + "www/site/index.html"));
			Assert.Equal("one", File.ReadAllText(root + "www/site/directory1/index.html"));
			Assert.Equal("gif", File.ReadAllText(root + "www/site/Dest/_shared/tree/0a.gif"));

			// Again, into the folders that now exist.
			File.WriteAllText(output + "index.html", "home 2");
			// A second upload into folders that now exist must still succeed and replace the file.
			structure.ExecuteFtpUpload.Execute();
			Assert.Equal("home 2", File.ReadAllText(root + "www/site/index.html"));

			Ui.Edit(navigator, "textBoxFtpPassword", "wrong");
			// A refused login must reach the caller as a WebException, unlike the folders that
			// already exist.
			Assert.Throws<WebException>(() => structure.ExecuteFtpUpload.Execute());
			Ui.Close(navigator);
		});
	}

	[Fact]
	public void PasswordIsKeptEncodedInTheStructure()
	{
		Ui.Run(() =>
		{
			WinFormNavigator navigator = Ui.NavigatorNew();
			Ui.Edit(navigator, "textBoxFtpPassword", "a b");

			// The structure keeps the password in encoded form; ValueEffective and the text box
			// give it back as typed.
			Assert.Equal("%2cm%2f", navigator.ElementStructure.FtpPassword.ValueNative);
			Assert.Equal("a b", navigator.ElementStructure.FtpPassword.ValueEffective);
			Assert.Equal("a b", Ui.Field<System.Windows.Forms.TextBox>(navigator, "textBoxFtpPassword").Text);
			Ui.Close(navigator);
		});
	}
}
