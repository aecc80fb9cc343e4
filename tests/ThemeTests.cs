/*
 * Tests of theme handling in navigator windows: choosing a theme tab, typing a theme file path,
 * reloading and refreshing a theme file, starting the image editor from a theme picture, and
 * restoring themes from Theme.zip. ThemeCopy copies a theme folder from the program directory into
 * a temporary one so a test can change the files there. ThemeZipRestoresMissingAndChangedThemes
 * alters the program's own theme folders, and then extracts the Fire folder again.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using HtmlNavigator;
using Xunit;

public class ThemeTests
{
	/// <summary>
	/// For "Fire" this returns directory + "Theme Fire/Fire.thm", the directory ending in "/" as
	/// Ui.TempDirectory gives it; the Ui.Main read comes first so the source folder already exists.
	/// </summary>
	static string ThemeCopy(string directory, string theme)
	{
		// The start unzips the themes.
		Assert.NotNull(Ui.Main);
		Utils.DirectoryCopy(Utils.MyDirectory() + "Theme " + theme, directory + "Theme " + theme);
		return directory + "Theme " + theme + "/" + theme + ".thm";
	}

	[Fact]
	public void EachThemeTabLoadsItsThemeAndImages()
	{
		Ui.Run(() =>
		{
			WinFormNavigator navigator = Ui.NavigatorNew();
			Ui.Field<TabControl>(navigator, "tabControl").SelectedTab = Ui.Field<TabPage>(navigator, "tabPageTheme");
			TabControl tabs = Ui.Field<TabControl>(navigator, "tabControlTheme");
			Type[] kinds = {typeof(ElementThemeSimple), typeof(ElementThemeFire), typeof(ElementThemeSpace), typeof(ElementThemeFlower), typeof(ElementThemeDefault)};

			foreach (Type kind in kinds)
			{
				// ElementThemeFire gives "Fire", which names the tab field tabPageThemeFire and
				// the shipped file "Theme Fire/Fire.thm".
				string name = kind.Name.Substring("ElementTheme".Length);
				TabPage tab = Ui.Field<TabPage>(navigator, "tabPageTheme" + name);
				tabs.SelectedTab = tab;

				// Selecting a tab switches the selected theme to that class and its file to the
				// shipped one, and the tab stays selected.
				Assert.IsType(kind, navigator.ElementStructure.ThemeSelected());
				Assert.Equal(Utils.MyDirectory() + "Theme " + name + "/" + name + ".thm", navigator.ElementStructure.ThemeFilenameSelect.ValueEffective);
				Assert.Same(tab, tabs.SelectedTab);
			}
			// Each of these picture boxes holds an image once its tab has been shown.
			Assert.NotNull(Ui.Field<PictureBox>(navigator, "pictureBoxThemeFireFooter").Image);
			Assert.NotNull(Ui.Field<PictureBox>(navigator, "pictureBoxThemeSpaceNavigator").Image);
			Assert.NotNull(Ui.Field<PictureBox>(navigator, "pictureBoxThemeFlowerFlower").Image);
			Assert.NotNull(Ui.Field<PictureBox>(navigator, "pictureBoxThemeDefaultLogo").Image);
			// A theme change marks the window modified, so it is closed through Ui.Close.
			Assert.True(navigator.Modified);
			Ui.Close(navigator);
		});
	}

	[Fact]
	public void ThemeFileFieldShowsPathAndUnknownTheme()
	{
		Ui.Run(() =>
		{
			string directory = Ui.TempDirectory();
			string fire = ThemeCopy(directory, "Fire");
			// The navigator maps this file to no theme class, so ThemeSelected is null and the
			// Unknown tab is shown.
			string unknown = Ui.Write(directory + "Mine.thm", "<Theme Type=\"9\" />");
			WinFormNavigator navigator = Ui.NavigatorNew();
			TabControl tabs = Ui.Field<TabControl>(navigator, "tabControlTheme");

			// Ui.Edit sets the text, marks it modified and raises Validating, as leaving the field
			// does; the label then shows the path and the tab follows the file's theme.
			Ui.Edit(navigator, "textBoxThemeFilename", fire);
			Assert.Equal(fire, Ui.LabelText(navigator, "labelThemeFilename"));
			Assert.IsType<ElementThemeFire>(navigator.ElementStructure.ThemeSelected());
			Assert.Same(Ui.Field<TabPage>(navigator, "tabPageThemeFire"), tabs.SelectedTab);

			Ui.Edit(navigator, "textBoxThemeFilename", unknown);
			Assert.Null(navigator.ElementStructure.ThemeSelected());
			Assert.Same(Ui.Field<TabPage>(navigator, "tabPageThemeUnknown"), tabs.SelectedTab);

			// A theme reloaded beside the selected one is read from its own file.
			string space = ThemeCopy(directory, "Space");
			ElementTheme reloaded = ElementTheme.ThemeReload(navigator.ElementStructure, space);
			// ThemeReload returns a general ElementTheme, and ToThemeSpecific turns it into the
			// class of its theme.
			Assert.IsType<ElementThemeSpace>(reloaded.ToThemeSpecific());
			Assert.Equal(space, reloaded.Filename.ValueEffective);
			Ui.Close(navigator);
		});
	}

	[Fact]
	public void ClickingThemeImageStartsTheImageEditor()
	{
		string directory = Ui.TempDirectory();
		string record = directory + "mspaint.txt";
		// The test's own mspaint on PATH records what the program hands it.
		Ui.Write(directory + "bin/mspaint", "#!/bin/sh\necho \"$@\" > '" + record + "'\n");
		System.Diagnostics.Process.Start("chmod", "+x " + directory + "bin/mspaint").WaitForExit();
		// Prepending the bin folder makes this script the mspaint found on PATH, for the rest of
		// the test process too.
		Environment.SetEnvironmentVariable("PATH", directory + "bin:" + Environment.GetEnvironmentVariable("PATH"));

		string header = null;
		Ui.Run(() =>
		{
			WinFormNavigator navigator = Ui.NavigatorNew();
			// The header path is read before the click, as the value expected to reach the editor.
			header = ((ElementThemeDefault)navigator.ElementStructure.ThemeSelected()).AttributeFilenameHeader.ValueEffective;
			Ui.Raise(Ui.Field<PictureBox>(navigator, "pictureBoxThemeDefaultHeader"), "OnClick", EventArgs.Empty);
			Ui.Close(navigator);
		});

		// The editor runs as its own process, so the record file is polled for up to 100 × 100 ms
		// = 10 s.
		for (int i = 0; i < 100 && !File.Exists(record); i++) Thread.Sleep(100);
		// The relative header name of the default theme comes back as a full path inside the
		// shipped theme folder.
		Assert.Equal(Utils.MyDirectory() + "Theme Default/Container/header.gif", header);
		Assert.Equal(header, File.ReadAllText(record).Trim());
	}

	[Fact]
	public void RefreshReloadsTheChangedThemeFile()
	{
		Ui.Run(() =>
		{
			string fire = ThemeCopy(Ui.TempDirectory(), "Fire");
			WinFormNavigator navigator = Ui.NavigatorNew();
			Ui.Edit(navigator, "textBoxThemeFilename", fire);

			// Only the copied file is changed; Refresh reads it again from disk.
			File.WriteAllText(fire, File.ReadAllText(fire).Replace("FilenameHeader=\"Container/header.gif\"", "FilenameHeader=\"Container/footer.gif\""));
			Ui.Click(navigator, "buttonThemeRefresh");

			ElementThemeFire theme = (ElementThemeFire)navigator.ElementStructure.ThemeSelected();
			// Path.GetDirectoryName drops the trailing separator, hence the "/" before Container.
			Assert.Equal(Path.GetDirectoryName(fire) + "/Container/footer.gif", theme.AttributeFilenameHeader.ValueEffective);
			Ui.Close(navigator);
		});
	}

	[Fact]
	public void ThemeZipRestoresMissingAndChangedThemes()
	{
		Ui.Run(() =>
		{
			// The start has unzipped the themes.
			Assert.NotNull(Ui.Main);
			string themes = Utils.MyDirectory();
			// These changes are made in the program's own theme folders, not in a copy.
			Directory.Delete(themes + "Theme Simple", true);
			File.WriteAllText(themes + "Theme Fire/Fire.thm", "changed");

			// At start only missing folders come back.
			ElementTheme.ThemeUnzip();
			Assert.True(File.Exists(themes + "Theme Simple/Simple.thm"));
			Assert.Equal("changed", File.ReadAllText(themes + "Theme Fire/Fire.thm"));

			// Theme Reset extracts the theme's folder again over the changed files.
			Utils.UnzipArchive(themes + "Theme.zip", themes, "Theme Fire\\*.*");
			// The "changed" text holds no Type attribute, so finding one shows that the file came
			// back from the archive.
			Assert.Contains("Type=\"3\"", File.ReadAllText(themes + "Theme Fire/Fire.thm"));
		});
	}
}
