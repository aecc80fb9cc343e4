/*
 * xUnit tests of the navigator window's site fields and of the build. One test builds a site by
 * hand from an HTML, a text and a Word page, then checks the written pages, navigation links and
 * tree images. Others check XmlNodeSort on a live child list and the fallback that makes the first
 * page the root. Tests that touch forms run their body inside Ui.Run.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Xml;
using HtmlNavigator;
using Xunit;

public class BuildTests
{
	[Fact]
	public void DomainOutputAndLastUpdatedFields()
	{
		Ui.Run(() =>
		{
			string output = Ui.TempDirectory();
			WinFormNavigator navigator = Ui.NavigatorNew();

			Ui.Edit(navigator, "textBoxDomainName", "www.example.org");
			Assert.Equal("example.org", Ui.LabelText(navigator, "labelDomainName"));
			Ui.Edit(navigator, "textBoxDomainName", "");
			Assert.Equal("Domain Name not defined!", Ui.LabelText(navigator, "labelDomainName"));

			Ui.Edit(navigator, "textBoxOutputDirectory", output);
			Assert.Equal(output, Ui.LabelText(navigator, "labelOutputDirectory"));
			Ui.Edit(navigator, "textBoxOutputDirectory", output + "missing");
			// A folder that does not exist keeps its path, gains a trailing slash and the warning.
			Assert.Equal(output + "missing/ - (Directory does not exist!)", Ui.LabelText(navigator, "labelOutputDirectory"));

			Ui.Edit(navigator, "textBoxLastUpdated", "Updated: today");
			Assert.Equal("Updated: today", navigator.ElementStructure.LastUpdated.ValueNative);
			Ui.Close(navigator);
		});
	}

	[Fact]
	public void BuildWritesAPagePerContentKindWithNavigation()
	{
		Ui.Run(() =>
		{
			// An apostrophe in the folder names, a link before an image.
			string directory = Ui.TempDirectory() + "Bob's/";
			string html = Ui.Write(directory + "docs/a.html", "<html><head><title>A</title></head><body><h2>Page A</h2><a href=\"b.txt\">B</a><img src=\"pic.gif\"></body></html>");
			string txt = Ui.Write(directory + "docs/b.txt", "line one" + Environment.NewLine + "line two" + Environment.NewLine);
			string doc = directory + "docs/c.doc";
			File.Copy("data/wordpage.doc", doc);
			new Bitmap(4, 4).Save(directory + "docs/pic.gif", ImageFormat.Gif);
			Directory.CreateDirectory(directory + "site");
			Directory.CreateDirectory(directory + "out");

			WinFormNavigator navigator = Ui.NavigatorNew();
			ElementStructureSource structure = navigator.ElementStructure;
			// Saved first so the structure has a file name; the later argument-less NavigatorSave
			// and the Generator call both rely on it.
			navigator.NavigatorSave(directory + "site/site.nav");
			structure.Pages[0].ContentFilename.ValueEditWrite(html);
			// Title1 goes at the top level after Home with the text file; Title2 becomes its child
			// with the Word file.
			navigator.NavigatorPageNew();
			((TreeNodePage)navigator.TreeNodeSelected).ElementPage.ContentFilename.ValueEditWrite(txt);
			navigator.NavigatorPageNewChild();
			((TreeNodePage)navigator.TreeNodeSelected).ElementPage.ContentFilename.ValueEditWrite(doc);
			structure.OutputDirectory.ValueEditWrite(directory + "out");

			// What NavigatorBuild does before it opens index.html.
			Utils.AttributeWrite(structure.XmlElement, "TemplateDirectory", Path.GetDirectoryName(structure.ThemeFilenameSelect.ValueEffective));
			ElementStructureSource.ValidateBeforeBuild(structure);
			Assert.True(navigator.NavigatorSave());
			// Builds from the saved file on disk, so the save above must succeed first.
			Generator.StructureSourceToStructureDest(structure.Filename.ValueEffective);
			Ui.Close(navigator);

			string home = File.ReadAllText(directory + "out/index.html");
			Assert.Contains("<title>Home</title>", home);
			Assert.Contains("<h1>Home</h1>", home);
			// The link to b.txt is rewritten to the page built from it, directory1/index.html; the
			// image reference stays and pic.gif is copied beside the page.
			Assert.Contains("<h2>Page A</h2><a href=\"directory1/index.html\">B</a><img src=\"pic.gif\">", home);
			Assert.Contains("src=\"Dest/_shared/container/header.gif\"", home);
			// Home's tree links to Title1 with image tn1; no 2a image appears, so the child Title2
			// is not listed from Home.
			Assert.Contains("<a href=\"directory1/index.html\"><img border=\"0\" name=\"tn1\" src=\"Dest/_shared/tree/1a.gif\"", home);
			Assert.DoesNotContain("2a.gif", home);
			Assert.DoesNotContain("[###", home);
			Assert.True(File.Exists(directory + "out/pic.gif"));
			Assert.True(File.Exists(directory + "out/Dest/_shared/container/logo.gif"));

			string one = File.ReadAllText(directory + "out/directory1/index.html");
			Assert.Contains("<title>Title1</title>", one);
			Assert.Contains("line one<br>line two<br>", one);
			Assert.Contains("<a href=\"../directory2/index.html\"><img border=\"0\" name=\"tn2\" src=\"../Dest/_shared/tree/2a.gif\"", one);

			string two = File.ReadAllText(directory + "out/directory2/index.html");
			Assert.Contains("<title>Title2</title>", two);
			Assert.Contains("Word page content", two);

			// Each listed tree image must be a real 150 by 20 GIF.
			foreach (string image in new[] {"0a", "0b", "0c", "1a", "2c"})
			{
				using (Image gif = Image.FromFile(directory + "out/Dest/_shared/tree/" + image + ".gif"))
				{
					Assert.Equal(ImageFormat.Gif, gif.RawFormat);
					Assert.Equal(new Size(150, 20), gif.Size);
				}
			}
		});
	}

	[Fact]
	public void LinkSortOrdersEveryNodeOfALiveList()
	{
		XmlDocument document = new XmlDocument();
		document.LoadXml("<Content><Link Start=\"30\"/><Link Start=\"17\"/><Link Start=\"4\"/></Content>");

		// Sorts the live child list in place by Start as a number: 30, 17, 4 become 4, 17, 30, not
		// the text order 17, 30, 4.
		Utils.XmlNodeSort.Sort(document.DocumentElement.ChildNodes, "Start", true);

		Assert.Equal("<Content><Link Start=\"4\" /><Link Start=\"17\" /><Link Start=\"30\" /></Content>", document.OuterXml);
	}

	[Fact]
	public void BuildMakesTheFirstPageTheRootWhenNoneIs()
	{
		Ui.Run(() =>
		{
			WinFormNavigator navigator = Ui.NavigatorNew();
			navigator.NavigatorPageNew();
			// Home gets folder start, so no page is the root; validation sets the first page back
			// to . and leaves Title1 at directory1.
			navigator.ElementStructure.Pages[0].DirectoryDest.ValueEditWrite("start");

			ElementStructureSource.ValidateBeforeBuild(navigator.ElementStructure);

			Assert.Equal(".", navigator.ElementStructure.Pages[0].DirectoryDest.ValueNative);
			Assert.Equal("directory1", navigator.ElementStructure.Pages[1].DirectoryDest.ValueNative);
			Ui.Close(navigator);
		});
	}
}
