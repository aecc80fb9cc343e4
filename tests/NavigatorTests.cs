/*
 * xUnit tests of the navigator MDI child window, driven through its public methods and through
 * private controls and handlers that the Ui helper reaches by name. Helpers find tree nodes by
 * navigation title and walk the tree and control hierarchies depth first. Modal dialogs and
 * message boxes are answered by handlers registered with Ui.OnDialog and Ui.OnMessage before the
 * call that opens them, since that call blocks until the dialog closes.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using HtmlNavigator;
using Xunit;

public class NavigatorTests
{
	/// <summary>
	/// Reads the window's private tree control by its field name.
	/// </summary>
	static TreeView Tree(WinFormNavigator navigator)
	{
		return Ui.Field<TreeView>(navigator, "treeView");
	}

	/// <summary>
	/// Single throws unless exactly one node in the whole tree has that title, so tests keep titles
	/// unique.
	/// </summary>
	static TreeNodePage Node(WinFormNavigator navigator, string title)
	{
		return AllNodes(Tree(navigator).Nodes).Single(node => node.ElementPage.TitleNavigation.ValueNative == title);
	}

	/// <summary>
	/// Depth first, each node before its children: Home, then Title1, then Title2 when Title2 is a
	/// child of Title1.
	/// </summary>
	static TreeNodePage[] AllNodes(TreeNodeCollection nodes)
	{
		return nodes.OfType<TreeNodePage>().SelectMany(node => new[] {node}.Concat(AllNodes(node.Nodes))).ToArray();
	}

	static string[] Titles(ElementPageSource[] pages)
	{
		return pages.Select(page => page.TitleNavigation.ValueNative).ToArray();
	}

	/// <summary>
	/// Wraps a tree node as drag data with Move both allowed and chosen, as a tree drag would.
	/// </summary>
	static DragEventArgs Drop(object data)
	{
		return new DragEventArgs(new DataObject(data), 0, 0, 0, DragDropEffects.All, DragDropEffects.Move);
	}

	[Fact]
	public void NewWindowHasHomeAtRootWithDefaultTheme()
	{
		Ui.Run(() =>
		{
			WinFormNavigator navigator = Ui.NavigatorNew();

			// A new window holds exactly one page, Home, whose folder . marks the root, and
			// selects the default theme with no validation error.
			ElementPageSource home = navigator.ElementStructure.Pages.Single();
			Assert.Equal("Home", home.TitleNavigation.ValueNative);
			Assert.Equal(".", home.DirectoryDest.ValueEffective);
			Assert.Equal((int)Utils.ImageIndex.Root, Node(navigator, "Home").ImageIndex);
			Assert.IsType<ElementThemeDefault>(navigator.ElementStructure.ThemeSelected());
			Assert.Equal(Utils.MyDirectory() + "Theme Default/Default.thm", navigator.ElementStructure.ThemeFilenameSelect.ValueEffective);
			Assert.Equal("", navigator.ElementStructure.ThemeFilenameSelect.ValidateError);
			Assert.Same(Ui.Field<TabPage>(navigator, "tabPageThemeDefault"), Ui.Field<TabControl>(navigator, "tabControlTheme").SelectedTab);
			Ui.Close(navigator);
		});
	}

	[Fact]
	public void OpenFromCommandLineAndReopen()
	{
		Ui.Run(() =>
		{
			string filename = Ui.TempDirectory() + "site.nav";
			WinFormNavigator saved = Ui.NavigatorNew();
			saved.NavigatorPageNew();
			Assert.True(saved.NavigatorSave(filename));
			Ui.Close(saved);

			// Opening by command-line arguments makes the opened window the active MDI child and
			// puts the file first in the reopen list.
			Ui.Main.NavigatorOpen(new[] {filename});
			WinFormNavigator opened = (WinFormNavigator)Ui.Main.ActiveMdiChild;
			Assert.Equal(new[] {"Home", "Title1"}, Titles(opened.ElementStructure.Pages));
			Assert.Equal(filename, Utils.Options2.ElementOptions.ReopenFilenames[0]);
			Ui.Close(opened);

			MenuItem reopen = Ui.Field<MenuItem>(Ui.Main, "menuItemReopen");
			// Reopen items are numbered with an access key, &1 for the newest.
			Assert.Equal("&1 " + filename, reopen.MenuItems[0].Text);
			// Clicking that item loads the same file again in a new active window.
			reopen.MenuItems[0].PerformClick();
			WinFormNavigator reopened = (WinFormNavigator)Ui.Main.ActiveMdiChild;
			Assert.Equal(filename, reopened.ElementStructure.Filename.ValueEffective);
			Ui.Close(reopened);
		});
	}

	[Fact]
	public void ReopenListKeepsFiveNewestFirst()
	{
		Ui.Run(() =>
		{
			ElementOptions options = Utils.Options2.ElementOptions;
			// Seven adds with 6 twice: the duplicate is listed once and the oldest, 1, drops off
			// to keep five, newest first.
			foreach (string name in new[] {"1", "2", "3", "4", "5", "6", "6"}) options.ReopenFilenameAdd("/tmp/" + name + ".nav");

			Assert.Equal(new[] {"/tmp/6.nav", "/tmp/5.nav", "/tmp/4.nav", "/tmp/3.nav", "/tmp/2.nav"}, options.ReopenFilenames);
		});
	}

	[Fact]
	public void BrokenFileIsRefused()
	{
		Ui.Run(() =>
		{
			string filename = Ui.Write(Ui.TempDirectory() + "broken.nav", "<Structure><Page");

			// Truncated XML is refused with an exception whose message starts with the fixed text
			// below.
			Exception exception = Assert.Throws<Exception>(() => Ui.Main.NavigatorOpen(filename));
			Assert.StartsWith("Could file not load or file is invalid!", exception.Message);
		});
	}

	[Fact]
	public void SaveAsIntoAnotherFolderKeepsContentThemeAndOutput()
	{
		Ui.Run(() =>
		{
			string directory = Ui.TempDirectory();
			string content = Ui.Write(directory + "docs/a.html", "<html><body>A</body></html>");
			Directory.CreateDirectory(directory + "out");
			Directory.CreateDirectory(directory + "one");
			Directory.CreateDirectory(directory + "two/deeper");
			WinFormNavigator navigator = Ui.NavigatorNew();
			navigator.NavigatorSave(directory + "one/site.nav");
			ElementPageSource home = navigator.ElementStructure.Pages[0];
			// Both paths are relative to the first save folder, one/, pointing at docs/a.html and
			// out/.
			home.ContentFilename.ValueEditWrite("../docs/a.html");
			navigator.ElementStructure.OutputDirectory.ValueEditWrite("../out");
			string theme = navigator.ElementStructure.ThemeFilenameSelect.ValueEffective;

			navigator.NavigatorSave(directory + "two/deeper/site.nav");
			Ui.Close(navigator);
			// Saving in two/deeper rewrites the relative content path for the new folder, with
			// backslash separators.
			Assert.Equal("..\\..\\docs\\a.html", home.ContentFilename.ValueNative);

			WinFormNavigator reopened = Ui.NavigatorNew();
			reopened.NavigatorLoad(directory + "two/deeper/site.nav");
			// After reopening, content, theme and output resolve to the same places as before the
			// move.
			Assert.Equal(content, reopened.ElementStructure.Pages[0].ContentFilename.ValueEffective);
			Assert.Equal(theme, reopened.ElementStructure.ThemeFilenameSelect.ValueEffective);
			Assert.Equal(directory + "out/", reopened.ElementStructure.OutputDirectory.ValueEffective);
			Assert.IsType<ElementThemeDefault>(reopened.ElementStructure.ThemeSelected());
			Ui.Close(reopened);
		});
	}

	[Fact]
	public void CloseStaysOpenAndChangedWhenTheSaveFails()
	{
		Ui.Run(() =>
		{
			// A folder stands where the file should go, so it cannot be written.
			string target = Ui.TempDirectory() + "site.nav";
			Directory.CreateDirectory(target);
			WinFormNavigator navigator = Ui.NavigatorNew();
			navigator.NavigatorPageNew();
			// Answers in order: Yes to saving the changes, the target path in Save As, then OK to
			// the error the failed write shows.
			Ui.OnMessage("Confirm", "Yes");
			OnFileDialog("Save As", target, "Save");
			Ui.OnMessage("Error", "OK");

			Ui.Main.NavigatorClose();

			// A failed save cancels the close, leaving the window open and still marked changed.
			Assert.False(navigator.IsDisposed);
			Assert.True(navigator.Modified);
			Ui.Close(navigator);
		});
	}

	[Fact]
	public void TreeIconsFollowContentRootAndErrors()
	{
		Ui.Run(() =>
		{
			string directory = Ui.TempDirectory();
			WinFormNavigator navigator = Ui.NavigatorNew();
			ElementStructureSource structure = navigator.ElementStructure;
			string[] contents = {"a.html", "b.txt", "c.doc", "missing.htm"};
			foreach (string content in contents)
			{
				if (content != "missing.htm") Ui.Write(directory + content, "x");
				// Pages added through the static method, each with a content path; their icons
				// appear only after Synchronize.
				WinFormNavigator.NavigatorPageNew(structure, Position.None, null, directory + content);
			}
			navigator.Synchronize();

			// Icon by content: root for Home, then by extension .html, .txt and .doc; a file that
			// does not exist shows the error icon.
			Assert.Equal((int)Utils.ImageIndex.Root, Node(navigator, "Home").ImageIndex);
			Assert.Equal((int)Utils.ImageIndex.Html, Node(navigator, "Title1").ImageIndex);
			Assert.Equal((int)Utils.ImageIndex.Txt, Node(navigator, "Title2").ImageIndex);
			Assert.Equal((int)Utils.ImageIndex.Doc, Node(navigator, "Title3").ImageIndex);
			Assert.Equal((int)Utils.ImageIndex.Error, Node(navigator, "Title4").ImageIndex);
			Ui.Close(navigator);
		});
	}

	[Fact]
	public void AddPageAndChildPage()
	{
		Ui.Run(() =>
		{
			WinFormNavigator navigator = Ui.NavigatorNew();

			// New pages are numbered in order of creation, Title1 with directory1, then Title2
			// with directory2.
			navigator.NavigatorPageNew();
			ElementPageSource page = ((TreeNodePage)navigator.TreeNodeSelected).ElementPage;
			Assert.Equal("Title1", page.TitleNavigation.ValueNative);
			Assert.Equal("directory1", page.DirectoryDest.ValueNative);

			navigator.NavigatorPageNewChild();
			ElementPageSource child = ((TreeNodePage)navigator.TreeNodeSelected).ElementPage;
			Assert.Equal("Title2", child.TitleNavigation.ValueNative);
			Assert.Equal("directory2", child.DirectoryDest.ValueNative);
			// The child sits under Title1 only; the top level still holds Home and Title1.
			Assert.Equal(new[] {"Title2"}, Titles(page.Pages));
			Assert.Equal(new[] {"Home", "Title1"}, Titles(navigator.ElementStructure.Pages));
			Ui.Close(navigator);
		});
	}

	[Fact]
	public void EditingPageFieldsCommitsThemAndShowsLabels()
	{
		Ui.Run(() =>
		{
			string content = Ui.Write(Ui.TempDirectory() + "about.html", "<html><body>About</body></html>");
			WinFormNavigator navigator = Ui.NavigatorNew();
			navigator.NavigatorPageNew();
			ElementPageSource page = ((TreeNodePage)navigator.TreeNodeSelected).ElementPage;

			Ui.Edit(navigator, "textBoxPageTitleNavigation", "About");
			Ui.Edit(navigator, "textBoxPageTitleDocument", "About us");
			Ui.Edit(navigator, "textBoxPageDirectoryDest", "company/about");
			Assert.Equal("About", page.TitleNavigation.ValueNative);
			Assert.Equal("About", Node(navigator, "About").Text);
			Assert.Equal("About us", page.TitleDocument.ValueNative);
			// The label joins the domain and the page folder with a trailing slash; mycompany.com
			// is the new structure's domain, as none was typed.
			Assert.Equal("http://mycompany.com/company/about/", Ui.LabelText(navigator, "labelDirectoryDest"));

			// Enter in a field commits it too.
			TextBox title = Ui.Field<TextBox>(navigator, "textBoxPageTitleNavigation");
			// The form's OnKeyPress gets Enter while the changed title box is active, which
			// commits the text without leaving the box.
			navigator.ActiveControl = title;
			title.Text = "About Us";
			title.Modified = true;
			Ui.Raise(navigator, "OnKeyPress", new KeyPressEventArgs('\r'));
			Assert.Equal("About Us", page.TitleNavigation.ValueNative);

			// Typing is kept when the window refreshes, as on a toolbar click.
			title.Text = "About Them";
			title.Modified = true;
			// Synchronize commits the changed text before it refreshes, so the stored title is not
			// written back over the typing.
			navigator.Synchronize();
			Assert.Equal("About Them", page.TitleNavigation.ValueNative);

			Ui.Edit(navigator, "textBoxPageContentFilename", content + ".missing.html");
			// A missing file keeps its path and gains the warning.
			Assert.Equal(content + ".missing.html - (File does not exist!)", Ui.LabelText(navigator, "labelPageContentFilename"));
			Ui.Edit(navigator, "textBoxPageContentFilename", content);
			Assert.Equal(content, Ui.LabelText(navigator, "labelPageContentFilename"));
			Ui.Edit(navigator, "textBoxPageContentFilename", "");
			// Clearing the box empties the content path and leaves the window marked changed.
			Assert.Equal("", page.ContentFilename.ValueNative);
			Assert.True(navigator.Modified);
			Ui.Close(navigator);
		});
	}

	[Fact]
	public void ContentFileDialogSetsTheContent()
	{
		Ui.Run(() =>
		{
			string content = Ui.Write(Ui.TempDirectory() + "products.html", "<html><body>P</body></html>");
			WinFormNavigator navigator = Ui.NavigatorNew();
			// Registered before the click, as the file dialog is modal and the click returns only
			// once it closes.
			OnFileDialog("Select Content", content, "Open");
			Ui.Click(navigator, "buttonFilenameSource");

			Assert.Equal(content, navigator.ElementStructure.Pages[0].ContentFilename.ValueEffective);
			Assert.Equal(content, Ui.LabelText(navigator, "labelPageContentFilename"));
			Ui.Close(navigator);
		});
	}

	/// <summary>
	/// Every descendant control, depth first, used to reach the controls inside a dialog.
	/// </summary>
	static Control[] All(Control parent)
	{
		return parent.Controls.Cast<Control>().SelectMany(control => new[] {control}.Concat(All(control))).ToArray();
	}

	/// <summary>
	/// Answers Mono's file dialog: the editable box is the file name, then its Open or Save button.
	/// </summary>
	static void OnFileDialog(string caption, string filename, string buttonText)
	{
		Ui.OnDialog<Form>(dialog =>
		{
			Control[] controls = All(dialog);
			// Single throws if there is no such box or more than one, and likewise for a button
			// with that text.
			controls.OfType<ComboBox>().Single(box => box.DropDownStyle == ComboBoxStyle.DropDown).Text = filename;
			controls.OfType<Button>().Single(button => button.Text == buttonText).PerformClick();
		}, caption);
	}

	[Fact]
	public void DeleteKeyRemovesPageWithItsChildPages()
	{
		Ui.Run(() =>
		{
			WinFormNavigator navigator = Ui.NavigatorNew();
			// Builds Home, Title1 with child Title2, then Title3, added while Home is selected, at
			// the top level after it.
			navigator.NavigatorPageNew();
			navigator.NavigatorPageNewChild();
			Tree(navigator).SelectedNode = Node(navigator, "Home");
			navigator.NavigatorPageNew();

			// As after a save.
			navigator.Modified = false;
			// The changed flag was cleared above, so the assertion below shows that the delete
			// itself marks the window changed.
			Tree(navigator).SelectedNode = Node(navigator, "Title1");
			Ui.OnMessage("Confirm", "OK");
			// Delete on Title1, confirmed with OK, removes its child Title2 too and moves the
			// selection to Home.
			Ui.Raise(Tree(navigator), "OnKeyDown", new KeyEventArgs(Keys.Delete));

			Assert.Equal(new[] {"Home", "Title3"}, AllNodes(Tree(navigator).Nodes).Select(node => node.Text));
			Assert.Equal("Home", Tree(navigator).SelectedNode.Text);
			Assert.True(navigator.Modified);
			Ui.Close(navigator);
		});
	}

	[Fact]
	public void RenamingInTheTreeSetsTheTitle()
	{
		Ui.Run(() =>
		{
			WinFormNavigator navigator = Ui.NavigatorNew();
			TreeNodePage home = Node(navigator, "Home");

			// Raised directly, as a finished label edit in the tree would be.
			Ui.Raise(Tree(navigator), "OnAfterLabelEdit", new NodeLabelEditEventArgs(home, "Start"));
			Assert.Equal("Start", home.ElementPage.TitleNavigation.ValueNative);
			Assert.True(navigator.Modified);
			// A cancelled edit has no label and keeps the title.
			Ui.Raise(Tree(navigator), "OnAfterLabelEdit", new NodeLabelEditEventArgs(home, null));
			Assert.Equal("Start", home.ElementPage.TitleNavigation.ValueNative);
			Ui.Close(navigator);
		});
	}

	[Theory]
	[InlineData("buttonBefore", Position.Before)]
	[InlineData("buttonInto", Position.Into)]
	[InlineData("buttonAfter", Position.After)]
	[InlineData("buttonCancel", Position.None)]
	public void PositionDialogButtonGivesPosition(string button, Position expected)
	{
		Ui.Run(() =>
		{
			// Each case clicks one button; Cancel has no shared handler and closes with None.
			Ui.OnDialog<WinFormDialogPosition>(dialog => Ui.Click(dialog, button));
			Assert.Equal(expected, WinFormDialogPosition.ShowDialogDirect());
		});
	}

	[Fact]
	public void DraggingPageAsksForPositionAndMovesIt()
	{
		Ui.Run(() =>
		{
			WinFormNavigator navigator = Ui.NavigatorNew();
			navigator.NavigatorPageNew();
			navigator.NavigatorPageNew();
			TreeView tree = Tree(navigator);
			// As after a save.
			navigator.Modified = false;

			// With Home selected and Into chosen, Title2 becomes Home's child and leaves the top
			// level.
			tree.SelectedNode = Node(navigator, "Home");
			Ui.OnDialog<WinFormDialogPosition>(dialog => Ui.Click(dialog, "buttonInto"));
			navigator.treeView_DragDrop(null, Drop(Node(navigator, "Title2")));
			Assert.Equal(new[] {"Home", "Title1"}, Titles(navigator.ElementStructure.Pages));
			Assert.Equal(new[] {"Title2"}, Titles(navigator.ElementStructure.Pages[0].Pages));
			Assert.True(navigator.Modified);

			tree.SelectedNode = Node(navigator, "Home");
			// Cancel in the dialog leaves the tree as it was.
			Ui.OnDialog<WinFormDialogPosition>(dialog => Ui.Click(dialog, "buttonCancel"));
			navigator.treeView_DragDrop(null, Drop(Node(navigator, "Title1")));
			Assert.Equal(new[] {"Home", "Title1"}, Titles(navigator.ElementStructure.Pages));

			// Dropped on empty space, the page moves to the end of the top level.
			navigator.Modified = false;
			tree.SelectedNode = null;
			navigator.treeView_DragDrop(null, Drop(Node(navigator, "Title2")));
			Assert.Equal(new[] {"Home", "Title1", "Title2"}, Titles(navigator.ElementStructure.Pages));
			Assert.True(navigator.Modified);
			Ui.Close(navigator);
		});
	}

	[Fact]
	public void FilesDroppedBesidePagesBecomePages()
	{
		Ui.Run(() =>
		{
			string directory = Ui.TempDirectory();
			string[] files = {Ui.Write(directory + "news.html", "n"), Ui.Write(directory + "notes.txt", "t")};
			WinFormNavigator navigator = Ui.NavigatorNew();
			Tree(navigator).SelectedNode = null;

			// Files dropped with no node selected become top-level pages at the end, titled by
			// file name without extension.
			navigator.treeView_DragDrop(null, new DragEventArgs(new DataObject(DataFormats.FileDrop, files), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));

			ElementPageSource[] pages = navigator.ElementStructure.Pages;
			Assert.Equal(new[] {"Home", "news", "notes"}, Titles(pages));
			// Content paths are the dropped files in drop order, and the folders go on with the
			// page numbering.
			Assert.Equal(files, pages.Skip(1).Select(page => page.ContentFilename.ValueEffective));
			Assert.Equal(new[] {"directory1", "directory2"}, pages.Skip(1).Select(page => page.DirectoryDest.ValueNative));
			Assert.True(navigator.Modified);
			Ui.Close(navigator);
		});
	}
}
