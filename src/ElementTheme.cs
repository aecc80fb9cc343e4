/*
 * Wraps a Theme XML element and exposes its attributes and its load, save and reset commands. It
 * narrows the element to a type-specific subclass and maps between built-in themes and theme
 * files. Theme elements under a structure are matched by filename, ignoring case. When no theme
 * matches, a new one is appended and loaded from its file. Built-in theme folders are extracted on
 * demand from Theme.zip next to the program.
 */
using System;
using System.IO;
using System.Xml;
using System.Windows.Forms;

public class ElementTheme : ElementBase
	{
	public const String XmlName = "Theme";

	public ElementTheme(XmlElement xmlElement) : base(xmlElement)
		{
		}

	//
	// Attributes
	//
	public static String AttributeNameType { get { return "Type"; } }
	public static String AttributeNameThemeFilename { get { return "Filename"; } }
	public static String AttributeNameThemeFilenameIndex { get { return "FilenameIndex"; } }

	public AttributeBase Type { get { return new AttributeBase(this.XmlElement, ElementTheme.AttributeNameType); } }
	public AttributeThemeFilename Filename { get { return new AttributeThemeFilename(this.XmlElement, ElementTheme.AttributeNameThemeFilename); } }
	public AttributeThemeFilenameHtml AttributeThemeFilenameIndex { get { return new AttributeThemeFilenameHtml(this.XmlElement, ElementTheme.AttributeNameThemeFilenameIndex); } }
	
	//
	// Execute
	//
	public ExecuteThemeLoad ExecuteThemeLoad { get { return new ExecuteThemeLoad(this); } }
	public ExecuteThemeSave ExecuteThemeSave { get { return new ExecuteThemeSave(this); } }
	public ExecuteThemeReset ExecuteThemeReset { get { return new ExecuteThemeReset(this); } }

	/// <summary>
	/// Type values "1" to "5" select the subclass, and any other Type text returns null.
	/// </summary>
	public ElementTheme ToThemeSpecific()
		{
		switch(this.Type.ValueNative)
			{
			case "1": return new ElementThemeDefault(this.XmlElement);
			case "2": return new ElementThemeSimple(this.XmlElement);
			case "3": return new ElementThemeFire(this.XmlElement);
			case "4": return new ElementThemeSpace(this.XmlElement);
			case "5": return new ElementThemeFlower(this.XmlElement);
			}

		return null;
		}

	/// <summary>
	/// Removes every theme whose effective filename matches ignoring case. Unless filename is
	/// empty, it then appends a fresh theme element, stores the name and loads the file into it. An
	/// empty filename returns null.
	/// </summary>
	public static ElementTheme ThemeReload(ElementStructureSource elementStructure, String filename)
		{
		foreach(ElementTheme elementTheme in elementStructure.Themes)
			if(elementTheme.Filename.ValueEffective.ToUpper() == filename.ToUpper()) elementTheme.RemoveXmlElement();

		ElementTheme elementTheme2 = null;
		if(filename != "")
			{
			elementTheme2 = elementStructure.ThemeAppend();
			elementTheme2.Filename.ValueEditWrite(filename);
			elementTheme2.ExecuteThemeLoad.Execute();
			}

		return elementTheme2;
		}

	/// <summary>
	/// Reuses an existing theme with the same filename, compared case-insensitively; otherwise
	/// ThemeReload appends and loads one.
	/// </summary>
	public static ElementTheme FilenameToTheme(ElementStructureSource elementStructure, String filename)
		{
		foreach(ElementTheme elementTheme in elementStructure.Themes)
			if(elementTheme.Filename.ValueEffective.ToUpper() == filename.ToUpper()) return elementTheme;

		return ThemeReload(elementStructure, filename);
		}

	public static String ThemeToFilename(Theme theme, ElementStructureSource elementStructure)
		{
		// A theme element whose Type text equals the enum's integer value and whose filename is
		// nonempty overrides the built-in path.
		foreach(ElementTheme elementTheme in elementStructure.Themes)
			if(elementTheme.Type.ValueNative == ((int)theme).ToString() && elementTheme.Filename.ValueEffective != "") return elementTheme.Filename.ValueEffective;
		
		String filename = "";

		switch(theme)
			{
			case Theme.Default: filename = "Theme Default\\Default.thm"; break;
			case Theme.Simple: filename = "Theme Simple\\Simple.thm"; break;
			case Theme.Fire: filename = "Theme Fire\\Fire.thm"; break;
			case Theme.Space: filename = "Theme Space\\Space.thm"; break;
			case Theme.Flower: filename = "Theme Flower\\Flower.thm"; break;
			}

		// Built-in paths are relative and are resolved against the program directory; an unhandled
		// theme value stays empty.
		if(filename != "")
			filename = Utils.UriAbsFilename(Utils.MyDirectory(), filename);

		return filename;
		}

	/// <summary>
	/// Each built-in folder is extracted from Theme.zip only when it is missing. Because there is a
	/// single try block, the first failure skips the remaining folders and shows its message.
	/// </summary>
	public static void ThemeUnzip()
		{
		try
			{
			String myDirectory = Utils.MyDirectory();
			String themeZip = Utils.UriAbsFilename(myDirectory, "Theme.zip");

			if(!Directory.Exists(Utils.UriAbsDirectory(myDirectory, "Theme Default")))
				Utils.UnzipArchive(themeZip, myDirectory, "Theme Default\\*.*");
			if(!Directory.Exists(Utils.UriAbsDirectory(myDirectory, "Theme Simple")))
				Utils.UnzipArchive(themeZip, myDirectory, "Theme Simple\\*.*");
			if(!Directory.Exists(Utils.UriAbsDirectory(myDirectory, "Theme Fire")))
				Utils.UnzipArchive(themeZip, myDirectory, "Theme Fire\\*.*");
			if(!Directory.Exists(Utils.UriAbsDirectory(myDirectory, "Theme Space")))
				Utils.UnzipArchive(themeZip, myDirectory, "Theme Space\\*.*");
			if(!Directory.Exists(Utils.UriAbsDirectory(myDirectory, "Theme Flower")))
				Utils.UnzipArchive(themeZip, myDirectory, "Theme Flower\\*.*");
			}
		catch(Exception e)
			{
			MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
