/*
 * Tests of the program's start and main window. Every body runs through Ui.Run on the one UI
 * thread, so the main window built on the first use of Ui.Main is shared by all later tests. A
 * test that opens a modal window registers its answer with Ui.OnDialog before the call that shows
 * the window, because that call returns only after the timer's click closes it.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using HtmlNavigator;
using Xunit;

public class StartTests
{
	[Fact]
	public void ProductKeyDialogCancelEndsTheStart()
	{
		Ui.Run(() =>
		{
			ElementOptions options = Utils.Options2.ElementOptions;
			// With no stored key, validation brings up the key dialog that the registered answer
			// cancels.
			options.ProductKey.ValueNative = "";
			Ui.OnDialog<WinFormProductKey>(dialog => Ui.Click(dialog, "buttonCancel"));

			// Cancel gives false rather than an exception, and the empty key is not replaced.
			Assert.False(options.ProductKeyValidate());
			Assert.Equal("", options.ProductKey.ValueNative);
		});
	}

	[Fact]
	public void MistypedProductKeyIsRefused()
	{
		Ui.Run(() =>
		{
			ElementOptions options = Utils.Options2.ElementOptions;
			options.ProductKey.ValueNative = "";
			Ui.OnDialog<WinFormProductKey>(dialog =>
			{
				dialog.Controls["textBoxProductKey"].Text = "1234-5678-9ABC";
				Ui.Click(dialog, "buttonOK");
			});
			// A refused key ends in an exception with this message, not in a false result as
			// Cancel does.
			Exception typed = Assert.Throws<Exception>(() => options.ProductKeyValidate());
			Assert.Equal("Invalid product key!", typed.Message);

			// A key already held in the options is judged the same way.
			options.ProductKey.ValueNative = "ABCD-EF01-2345";
			Exception stored = Assert.Throws<Exception>(() => options.ProductKeyValidate());
			Assert.Equal("Invalid product key!", stored.Message);
			options.ProductKey.ValueNative = "";

			// The out variables are declared only to make the call; DecodeKey reports the
			// malformed key by returning false, without throwing.
			byte version; Edition edition; bool update; int counter;
			Assert.False(ProductKey.DecodeKey("12-34", out version, out edition, out update, out counter, false));
		});
	}

	[Fact]
	public void MainWindowShowsMenuAndToolbar()
	{
		Ui.Run(() =>
		{
			// This first read saves the options, unzips the themes, shows the window and opens it
			// with an empty file list.
			WinFormMain main = Ui.Main;

			Assert.True(main.Visible);
			Assert.True(main.IsMdiContainer);
			Assert.Equal(new[] {"&File", "&Help"}, main.Menu.MenuItems.Cast<MenuItem>().Select(item => item.Text));
			// The toolbar is a private field, so it is read by reflection.
			Assert.Equal(8, Ui.Field<ToolBar>(main, "toolBar").Buttons.Count);
		});
	}

	[Fact]
	public void AboutShowsVersionAndEdition()
	{
		Ui.Run(() =>
		{
			string text = null;
			Ui.OnDialog<WinFormDialogAbout>(dialog =>
			{
				// The label is read before OK closes the dialog, and it is asserted only after
				// PerformClick returns.
				text = dialog.Controls["labelVersion"].Text;
				Ui.Click(dialog, "buttonOK");
			});
			// Index 1 is "&Help", the second top-level item checked in
			// MainWindowShowsMenuAndToolbar.
			MenuItem help = Ui.Main.Menu.MenuItems[1];
			help.MenuItems.Cast<MenuItem>().Single(item => item.Text == "&About HtmlNavigator").PerformClick();

			Assert.Equal("Version 2004, Trial Edition", text);
		});
	}

	[Fact]
	public void HelpRequestIsHandled()
	{
		// Mono's Help.ShowHelp runs this viewer on the .chm; "true" stands for one that opens.
		Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", "true");
		Ui.Run(() =>
		{
			HelpEventArgs mainHelp = new HelpEventArgs(Point.Empty);
			// Ui.Raise calls the protected OnHelpRequested, so the handlers the window wired run,
			// and Handled shows that one took the request.
			Ui.Raise(Ui.Main, "OnHelpRequested", mainHelp);
			Assert.True(mainHelp.Handled);

			WinFormNavigator navigator = Ui.NavigatorNew();
			HelpEventArgs navigatorHelp = new HelpEventArgs(Point.Empty);
			Ui.Raise(navigator, "OnHelpRequested", navigatorHelp);
			Assert.True(navigatorHelp.Handled);
			Ui.Close(navigator);
		});
	}

	[Fact]
	public void MainWindowTakesDroppedFiles()
	{
		Ui.Run(() =>
		{
			// The drop itself opens a new window and asks to link the first file to its Home
			// page, a message box no test answers.
			DragEventArgs files = new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] {"/tmp/a.html"}), 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
			// Only the drag-over step is raised, and it picks the effect from the data's format: a
			// file list gets Copy.
			Ui.Raise(Ui.Main, "OnDragOver", files);
			Assert.Equal(DragDropEffects.Copy, files.Effect);

			DragEventArgs text = new DragEventArgs(new DataObject(DataFormats.Text, "a"), 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
			Ui.Raise(Ui.Main, "OnDragOver", text);
			Assert.Equal(DragDropEffects.None, text.Effect);
		});
	}

	[Fact]
	public void CloseEndsAnUnchangedWindowAndMarksChanges()
	{
		Ui.Run(() =>
		{
			WinFormNavigator navigator = Ui.NavigatorNew();
			Assert.False(navigator.Modified);
			// An unmodified navigator closes without a prompt, so it is disposed at once.
			Ui.Main.NavigatorClose();
			Assert.True(navigator.IsDisposed);

			// A change is what makes Close ask "Save changes to ...?".
			WinFormNavigator changed = Ui.NavigatorNew();
			// Adding a page sets Modified, which would make a plain Close wait on the save
			// question until Run times out after 120 s.
			changed.NavigatorPageNew();
			Assert.True(changed.Modified);
			Ui.Close(changed);
		});
	}
}
