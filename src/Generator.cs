/*
 * Builds a static website from an XML structure file. StructureSourceToStructureDest reads the
 * source structure and builds a new Structure document: absolute paths and URLs in OptionsDest,
 * preorder page numbers, and a per-page navigation tree. It then writes one index.html per page by
 * filling a container template with title, tree, location and body content. Later steps read
 * attributes written by earlier ones, so the call order there must be kept. Every link found in
 * generated HTML is recorded per page and pooled under Structure/Links, keyed by uppercase source.
 * CopyFiles finally copies or downloads the entries flagged for copying.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Drawing;
using System.Net;

/// <summary>
/// Has only static members and no fields; all state travels in the XML document passed between the
/// methods.
/// </summary>
public class Generator
{
	/// <summary>
	/// Runs last, after every page has been rendered, because rendering is what fills
	/// Structure/Links. Each copy-flagged entry is handled in its own try block, so one failing
	/// copy or download shows a message box and the loop goes on with the next entry.
	/// </summary>
	public static void CopyFiles(XmlNode xmlNodeStructure)
	{
		XmlNodeList xmlNodeListLink = xmlNodeStructure.SelectNodes("Links/Link[@CopyFlag='True']");
		foreach(XmlNode xmlNodeLink in xmlNodeListLink)
		{
			string linkSource = xmlNodeLink.SelectSingleNode("@LinkSource").Value;
			string linkDest = xmlNodeLink.SelectSingleNode("@LinkDest").Value;
		
			try
			{
				// The comparison is case-sensitive. A file that resolved to its own location, such
				// as a tree image already in the tree directory, needs no copy.
				if (linkSource != linkDest)
				{
					// A source that is not an absolute URI makes this constructor throw, which the
					// catch below reports.
					Uri uri = new Uri(linkSource);
					if (uri.IsFile)
					{
						// The destination directory is created first so File.Copy has a target;
						// overwrite is true so a rerun replaces earlier copies.
						string directory = Path.GetDirectoryName(linkDest);
						Directory.CreateDirectory(directory);
						File.Copy(linkSource, linkDest, true);
					}
					else
					{
						// Any non-file URI, such as http or https, is fetched with WebClient
						// instead of copied.
						WebClient webClient = new WebClient();
						webClient.DownloadFile(linkSource, linkDest);
					}
				}
			}
			catch (Exception exception)
			{
				MessageBox.Show("Copy or download error: " + exception.Message);
			}
		}
	}

	/// <summary>
	/// Makes linkDest unique among copy-flagged entries by adding _1, _2, ... before the extension.
	/// Example: if "C:\out\pic.gif" is taken, the result is "C:\out\pic_1.gif", then
	/// "C:\out\pic_2.gif". The check uses LinkDestUpper, so names differing only in case count as
	/// the same. Entries that are not copied are never checked.
	/// </summary>
	static void LinkDest(ref string linkDest, XmlNode xmlNodeLinks)
	{
		string linkBase;
		string linkExtension;
		
		// Base
		linkBase = Path.GetFileNameWithoutExtension(linkDest);

		// Extension
		string filename = Path.GetFileName(linkDest);
		linkExtension = "";
		if (linkBase != filename)
		{
			// Takes the text after the last dot. Example: "a.tar.gz" gives base "a.tar" and
			// extension "gz".
			linkExtension = filename.Substring(Path.GetFileNameWithoutExtension(linkDest).Length + 1,  filename.Length - Path.GetFileNameWithoutExtension(linkDest).Length - 1);
		}

		// With no base part, for example a path ending in a separator, the whole path becomes the
		// base, so "C:\out\" would become "C:\out\_1".
		if (linkBase == "")
		{
		 	linkBase = linkDest;
		}
		else
		{
		 	// The directory is added back so the suffix is attached to the full path, not just the
		 	// file name.
		 	linkBase = Path.Combine(Path.GetDirectoryName(linkDest), linkBase);
		}
		
		// Ordinal
		int ordinal = 0;
    	// The candidate being tested is the current linkDest, so the loop ends at the first
    	// numbered name that no copy-flagged entry holds.
    	while (xmlNodeLinks.SelectSingleNode("Link[@CopyFlag='True' and @LinkDestUpper=" + Utils.XPathLiteral(linkDest.ToUpper()) + "]") != null)
		{
			ordinal++;
			linkDest = linkBase + "_" + ordinal.ToString();
			if (linkExtension != "")
			{
				linkDest = linkDest + "." + linkExtension;
			}
		}
	}

	/// <summary>
	/// Resolves one absolute link source to a destination and a copy flag. For file URIs it tries,
	/// in order: a page directory, a page source file, a file outside the structure (copied), and a
	/// directory holding a page source, and otherwise warns. For web URIs it matches page URLs,
	/// copies unmatched images, and keeps other links as external. After a warning linkDest stays
	/// "".
	/// </summary>
	static void LinkSourceToDest(string linkSource, string linkType, out string linkDest, out bool copyFlag, string url, string directoryCopy, XmlNodeList xmlNodeListPage)
	{
		linkDest = "";
		copyFlag = false;

		Uri uri = new Uri(linkSource);
		if (uri.IsFile)
		{
			// Test for file
			string filename = Utils.UriAbsolutePath(uri);
			
			// Test for directory
			string directory = linkSource;
			// Treats the link as a page directory. Example: "C:\site\about" becomes
			// "C:\site\about\index.html", which is compared without regard to case against each
			// generated page file.
			if (!(directory.EndsWith("\\")) && !(directory.EndsWith("/")))
			{
				directory += Path.DirectorySeparatorChar;
			}
			directory += "index.html";
			foreach(XmlNode xmlNodePage in xmlNodeListPage)
			{
				if (directory.ToUpper() == xmlNodePage.SelectSingleNode("OptionsDest/@FilenameDest").Value.ToUpper())
				{
					linkDest = xmlNodePage.SelectSingleNode("OptionsDest/@FilenameDest").Value;
					break;
				}
			}
			if (linkDest != "")
			{
				return;
			}
			
			// File
			if (File.Exists(filename))
			{
				// File is in structure?
				foreach(XmlNode xmlNodePage in xmlNodeListPage)
				{
					// A link to a page's source HTML is redirected to that page's generated
					// index.html.
					if (filename.ToUpper() == xmlNodePage.SelectSingleNode("OptionsDest/@FilenameSource").Value.ToUpper())
					{
						linkDest = xmlNodePage.SelectSingleNode("OptionsDest/@FilenameDest").Value;
						break;
					}
				}

				// File not in structure but still in directory structure?
				if (linkDest == "")
				{
					string filenameOnly = Path.GetFileName(filename);
					linkDest = Utils.UriAbsFilename(directoryCopy, filenameOnly);
					copyFlag = true;		// flag for copying file to destination
					return;
				}
			}

			// Directory
			else if (Directory.Exists(filename))
			{
				// Directory is in structure?
				string fileNameIndex = Utils.UriAbsFilename(Utils.BackSlashDirectory(filename), "Index.html");
				foreach(XmlNode xmlNodePage in xmlNodeListPage)
				{
					if (fileNameIndex.ToUpper() == xmlNodePage.SelectSingleNode("OptionsDest/@FilenameSource").Value.ToUpper())
					{
						linkDest = xmlNodePage.SelectSingleNode("OptionsDest/@FilenameDest").Value;
						break;
					}
				}

				// Directory not in structure?
				if (linkDest == "")
				{
					MessageBox.Show("Link '" + linkSource + "' points to an existing but invalid directory!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}
			}

			// File or directory not found
			else
			{
				MessageBox.Show("Link to file or directory '" + linkSource + "' does not exist!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
		}
		
		// Http/Https
		else
		{
			// Test for directory
			string directory = Utils.StringToUri(linkSource);
			if (directory.ToUpper().EndsWith("INDEX.HTML/"))
			{
				directory = directory.Substring(0, directory.Length - 1);
			}
			if (!directory.ToUpper().EndsWith("INDEX.HTML"))
			{
				if (!(directory.EndsWith("/")))
				{
					directory += "/";
				}
				directory += "index.html";
			}
			foreach(XmlNode xmlNodePage in xmlNodeListPage)
			{
				if (directory.ToUpper() == xmlNodePage.SelectSingleNode("OptionsDest/@Url").Value.ToUpper())
				{
					linkDest = xmlNodePage.SelectSingleNode("OptionsDest/@FilenameDest").Value;
					break;
				}
			}

			// Link to not copied image
			if (linkDest == "")
			{
				if (linkType == "Image")
				{
					uri = new Uri(linkSource);
					string filenameOnly = Path.GetFileName(uri.LocalPath);
					linkDest = Utils.UriAbsFilename(directoryCopy, filenameOnly);
					copyFlag = true;		// flag for copying file to destination
					return;
				}

				// Linkt to not in structure i.e. external link
				linkDest = linkSource;
				if (Utils.IsInDirectory(url, linkSource))
				{
					MessageBox.Show("Link '" + linkSource + "' might get lost!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
		}
	}

	/// <summary>
	/// Finds or creates the pooled entry for this source, matched through LinkSourceUpper. A new
	/// entry returns "" so the caller resolves it. An existing entry returns its stored LinkDest,
	/// so the same source on several pages shares one destination and is copied once.
	/// </summary>
	static XmlNode LinkAdd(XmlNode xmlNodeLinks, string linkSource, out string linkDest)
	{
		XmlNode xmlNodeLink = xmlNodeLinks.SelectSingleNode("Link[@LinkSourceUpper=" + Utils.XPathLiteral(linkSource.ToUpper()) + "]");
		if (xmlNodeLink == null)
		{
			xmlNodeLink = Utils.CreateElement(xmlNodeLinks, "Link");
			Utils.AttributeWrite(xmlNodeLink, "LinkSource", linkSource);
			Utils.AttributeWrite(xmlNodeLink, "LinkSourceUpper", linkSource.ToUpper());
			linkDest = "";	// New link
		}
		else
		{
			linkDest = xmlNodeLink.SelectSingleNode("@LinkDest").Value;	// Old link
		}

		return xmlNodeLink;
	}
	
	/// <summary>
	/// For each Link recorded under a Content element, makes its value absolute against the Content
	/// Filename and stores it as LinkSource. It then resolves the destination through the pooled
	/// entry and stores it as LinkDest for LinkUpdate. Only entries whose stored destination is ""
	/// are resolved again.
	/// </summary>
	static void LinkSourceToDest(XmlNode xmlNodeContent, string directoryCopy)
	{
		// Structure/Links
		XmlNode xmlNodeLinks = xmlNodeContent.OwnerDocument.SelectSingleNode("Structure/Links");
		if (xmlNodeLinks == null)
		{
			xmlNodeLinks = Utils.CreateElement(xmlNodeContent.OwnerDocument.SelectSingleNode("Structure"), "Links", "Page");
		}

		// Url from OptionsSource
		string urlSource = xmlNodeContent.OwnerDocument.SelectSingleNode("Structure/OptionsDest/@Url").Value;

		// Page filename
		string filename = xmlNodeContent.SelectSingleNode("@Filename").Value;

		// Page directory
		string directoryDest = xmlNodeContent.SelectSingleNode("../OptionsDest/@DirectoryDest").Value;

		// No copy directory
		if (directoryCopy == "")
		{
			// Callers pass "" for page content, so copied files then land in the page's own output
			// directory.
			directoryCopy = directoryDest;
		}

		// Loop page links
		XmlNodeList xmlNodeListLink = xmlNodeContent.SelectNodes("Link");
		foreach(XmlNode xmlNodeLink in xmlNodeListLink)
		{
			// Link source
			string attributeLink = xmlNodeLink.SelectSingleNode("@Value").Value;

			// Link type
			string linkType = xmlNodeLink.SelectSingleNode("@Type").Value;

			// Link source
			string linkSource = Utils.UriAbsFilename(filename, attributeLink);
			Utils.AttributeWrite(xmlNodeLink, "LinkSource", linkSource);
			
			// Link destination
			string linkDest = "";
			XmlNode xmlNodeLinkStructure = LinkAdd(xmlNodeLinks, linkSource, out linkDest);
			if (linkDest == "")
			{
				bool copyFlag = false;
				XmlNodeList xmlNodeListPage = xmlNodeContent.OwnerDocument.SelectNodes("Structure//Page");
				LinkSourceToDest(linkSource, linkType, out linkDest, out copyFlag, urlSource, directoryCopy, xmlNodeListPage);
				// Uniqueness is applied after resolution. The pooled entry keeps the final name,
				// and later occurrences of the same source reuse it.
				LinkDest(ref linkDest, xmlNodeLinks);
				Utils.AttributeWrite(xmlNodeLinkStructure, "LinkDest", linkDest);
				Utils.AttributeWrite(xmlNodeLinkStructure, "LinkDestUpper", linkDest.ToUpper());
				string s = "False";
				if (copyFlag)
				{
					s = "True";
				}
				Utils.AttributeWrite(xmlNodeLinkStructure, "CopyFlag", s);
			}
			// The per-page Link carries the destination that LinkUpdate writes into the HTML.
			Utils.AttributeWrite(xmlNodeLink, "LinkDest", linkDest);
		}
	}
	
	/// <summary>
	/// Rewrites each recorded span (Start, Length) in html with the destination made relative to
	/// the page's DirectoryDest. Start values are positions in the unmodified HTML. offset carries
	/// over from one replacement to the next, which is why the links must already be ordered by
	/// Start.
	/// </summary>
	static void LinkUpdate(ref string html, XmlNode xmlNodeContent)
	{
		// Page directory
		string directoryDest = xmlNodeContent.SelectSingleNode("../OptionsDest/@DirectoryDest").Value;

		// Loop page links
		XmlNodeList xmlNodeListLink = xmlNodeContent.SelectNodes("Link");
		int offset = 0;
		foreach(XmlNode xmlNodeLink in xmlNodeListLink)
		{
			// Link position
			int start  = Convert.ToInt32(xmlNodeLink.SelectSingleNode("@Start").Value);
			int length = Convert.ToInt32(xmlNodeLink.SelectSingleNode("@Length").Value);

			// Link destination
			string valueData = xmlNodeLink.SelectSingleNode("@LinkDest").Value;
			
			// Link destination
			valueData = Utils.UriRel(directoryDest, valueData);

			// Replace link destination
			Utils.Replace(ref html, start, length, valueData, ref offset);
		}
	}
	
	/// <summary>
	/// Records each match's group 1 as a Link with its position and length in html. html is not
	/// changed while scanning, so all positions refer to the same text. Length covers any internal
	/// markers, so the later rewrite removes them too. The stored Value has the markers stripped.
	/// </summary>
	static void LinkScan(string html, XmlNode xmlNodeContent, string pattern, string type)
	{
		Regex re = new Regex(pattern, RegexOptions.IgnoreCase);
		for (Match m = re.Match(html); m.Success; m = m.NextMatch())
		{
			XmlNode xmlNodeLink = Utils.CreateElement(xmlNodeContent, "Link");
			Utils.AttributeWrite(xmlNodeLink, "Type",   type);
			Utils.AttributeWrite(xmlNodeLink, "Start",  m.Groups[1].Index.ToString());
			Utils.AttributeWrite(xmlNodeLink, "Length", m.Groups[1].Length.ToString());
			string value = m.Groups[1].Value;
			value = value.Replace("<###INTERNAL>", "");
			Utils.AttributeWrite(xmlNodeLink, "Value",  value);
		}
	}
	
	               			              
	/// <summary>
	/// Creates a Content element under the page, records the file name that relative links resolve
	/// against, and scans with each pattern. It then sorts, resolves and rewrites html in place. It
	/// is called separately for the container, tree and content HTML of a page.
	/// </summary>
	static void LinkScan(ref string html, string filename, string directoryCopy, XmlNode xmlNodePage)
	{
		// Create links node
		XmlNode xmlNodeContent = Utils.CreateElement(xmlNodePage, "Content", "Tree");
		Utils.AttributeWrite(xmlNodeContent, "Filename", filename);

		// Img indicated by internal marker
		string pattern = "(<###INTERNAL>.*?<###INTERNAL>)";
		LinkScan(html, xmlNodeContent, pattern, "Image");

		// Img. A value ends at the quote that opened it, so the other quote may stand in it; the
		// named group comes after the unnamed one, so group 1 stays the value.
		pattern = "<img\\s[^>]*?src[\\s]*=[\\s]*(?<quote>[\"'])(.*?)\\k<quote>";
		LinkScan(html, xmlNodeContent, pattern, "Image");

		// Body.Background
		pattern = "<body\\s[^>]*?background[\\s]*=[\\s]*(?<quote>[\"'])(.*?)\\k<quote>";
		LinkScan(html, xmlNodeContent, pattern, "Image");

		// TD.Background
		pattern = "<td\\s[^>]*?background[\\s]*=[\\s]*(?<quote>[\"'])(.*?)\\k<quote>";
		LinkScan(html, xmlNodeContent, pattern, "Image");

		// A
		pattern = "<a\\s[^>]*?href[\\s]*=[\\s]*(?<quote>[\"'])(.*?)\\k<quote>";
		LinkScan(html, xmlNodeContent, pattern, "Href");

		// Sort
		XmlNodeList xmlNodeListContent = xmlNodeContent.SelectNodes("Link");
		// The scans add links pattern by pattern, not by position, so they are ordered by Start
		// here before LinkUpdate applies its running offset.
		Utils.XmlNodeSort.Sort(xmlNodeListContent, "Start", true);

		// Replace link source with link destination
		LinkSourceToDest(xmlNodeContent, directoryCopy);
			
		// Replace start/length with link destination
		LinkUpdate(ref html, xmlNodeContent);
	}

	/// <summary>
	/// Adds Connection elements to a tree item, starting at the page's own level and moving up one
	/// ancestor per call. At its own level a page gets Crossing if a sibling follows and End
	/// otherwise. At each higher level it gets Straight if that ancestor has a following sibling
	/// and None otherwise. The recursion stops at a top-level page, which adds nothing.
	/// </summary>
	static void TreeConnection(XmlNode xmlNode, XmlNode xmlNodeParent, XmlNode xmlNodeItem)
	{
		// Main item?
		bool mainItem = xmlNodeParent.SelectSingleNode("parent::Page") != null;
		if (mainItem)
		{
			// Index values are unique from StructureIndex, so this is true only on the first call,
			// where both arguments are the same page.
			bool indexDiff = Utils.AttributeRead(xmlNode, "Index") == Utils.AttributeRead(xmlNodeParent, "Index");
			
			bool hasSibling = (xmlNodeParent.SelectSingleNode("following-sibling::Page") != null);

			string direction = "";
			if (indexDiff)
			{
				if (hasSibling)
				{
					direction = "Crossing";
				}
				else
				{
					direction = "End";
				}
			}
			else if (hasSibling)
			{
				direction = "Straight";
			}
			else
			{
				direction = "None";
			}
			
			XmlNode xmlNodeConnection = Utils.CreateElement(xmlNodeItem, "Connection", "Connection");
			Utils.AttributeWrite(xmlNodeConnection, "Direction", direction);
		}
		
		// Connection
		xmlNodeParent = xmlNodeParent.SelectSingleNode("parent::Page");
		if (xmlNodeParent != null)
		{
			TreeConnection(xmlNode, xmlNodeParent, xmlNodeItem);
		}
	}

	/// <summary>
	/// An item is visible from a page if it is that page, its child, its ancestor, a child of an
	/// ancestor, or a top-level page. Matching is by Index.
	/// </summary>
	static bool TreeItemVisible(XmlNode xmlNodePage, XmlNode xmlNodeLink)
	{
		XmlNodeList xmlNodeList = xmlNodePage.SelectNodes("Page | ancestor::Page | ancestor::Page/Page | ancestor::Structure/Page | . ");
		foreach(XmlNode xmlNode in xmlNodeList)
		{
			if (Utils.AttributeRead(xmlNode, "Index") == Utils.AttributeRead(xmlNodeLink, "Index"))
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Fills each page's Tree element with one Item for every page in the document, in document
	/// order, so N pages give N×N items. Each item carries Selected, Visible and its connections.
	/// Pages are handled level by level, then recursively. Needs the Index values from
	/// StructureIndex.
	/// </summary>
	static void Tree(XmlNode xmlNode)
	{
		XmlNodeList xmlNodeList1 = xmlNode.SelectNodes("Page");
		foreach(XmlNode xmlNode1 in xmlNodeList1)
		{
			// Tree node
			XmlNode xmlNodeTree = xmlNode1.SelectSingleNode("Tree");
		
			// Loop structure
			XmlNodeList xmlNodeList = xmlNode1.OwnerDocument.SelectNodes("//Page");
			foreach(XmlNode xmlNode2 in xmlNodeList)
			{
				// Visited item
				XmlNode xmlNodeItem = Utils.CreateElement(xmlNodeTree, "Item");
				Utils.AttributeWrite(xmlNodeItem,   "Text", Utils.AttributeRead(xmlNode2, "Text"));
				Utils.AttributeWrite(xmlNodeItem,  "Index", Utils.AttributeRead(xmlNode2, "Index"));
				if (Utils.AttributeRead(xmlNode2, "Index") == Utils.AttributeRead(xmlNode1, "Index"))
				{
					Utils.AttributeWrite(xmlNodeItem, "Selected", "True");
				}
				else
				{
					Utils.AttributeWrite(xmlNodeItem, "Selected", "False");
				}
				if (TreeItemVisible(xmlNode1, xmlNode2))
				{
					Utils.AttributeWrite(xmlNodeItem, "Visible", "True");
				}
				else
				{
					Utils.AttributeWrite(xmlNodeItem, "Visible", "False");
				}

				// Connections
				TreeConnection(xmlNode2, xmlNode2, xmlNodeItem);
			}	
		}


		// Pages
		foreach(XmlNode xmlNode1 in xmlNodeList1)
		{
			Tree(xmlNode1);
		}
		
	}
	
	/// <summary>
	/// Fills Structure/OptionsDest from OptionsSource, turning relative entries into absolute
	/// paths. Missing entries fall back to values passed to Utils.Options.ValueRead. Must run
	/// before DirectoryPage, which reads FilenameStructureDest, UrlDirectory and Url from here.
	/// </summary>
	static void Directories(XmlNode xmlNode)
	{
		// Options
		XmlNode xmlNodeOptionsSource = xmlNode.SelectSingleNode("OptionsSource");
		XmlNode xmlNodeOptionsDest = Utils.CreateElement(xmlNode, "OptionsDest");

		// Filename Structure
		string filenameStructureSource =               Utils.AttributeRead(xmlNode,              "FilenameStructureSource");   // Structure filename
		string filenameStructureDest=   Utils.AttributeRead(xmlNodeOptionsSource, "FilenameStructureDest");    // OptionsSource
		filenameStructureDest = Utils.UriAbsFilename(filenameStructureSource, filenameStructureDest, Utils.Options2.ElementOptions.FilenameStructureDest);  // build absolute path
	    Utils.AttributeWrite(xmlNodeOptionsDest, "FilenameStructureDest", filenameStructureDest);   // OptionsDest

		// Url absolute url
		string urlDest =            Utils.AttributeRead(xmlNodeOptionsSource, "Url");                 // OptionsSource
		urlDest = Utils.StringToUri(urlDest);
	    Utils.AttributeWrite(xmlNodeOptionsDest, "Url", urlDest);               // OptionsDest

		// Directory absolute directory
		string directoryUrl =            Utils.AttributeRead (xmlNodeOptionsSource, "UrlDirectory");   // OptionsSource
		// UrlDirectory is the root of the site output; page directories, tree images and container
		// files are all resolved under it.
		directoryUrl = Utils.UriAbsDirectory(filenameStructureSource, directoryUrl, Utils.Options.ValueRead("UrlDirectory", "Dest"));
	    Utils.AttributeWrite(xmlNodeOptionsDest, "UrlDirectory", directoryUrl);       // OptionsDest

		// Template directory absolute directory
		string directoryTemplate =   Utils.AttributeRead(xmlNodeOptionsSource, "TemplateDirectory");  // OptionsSource
		directoryTemplate = Utils.UriAbsDirectory(filenameStructureSource, directoryTemplate, "Template");

		// File container absolute filename
		string fileNameContainer = Utils.UriAbsFilename(directoryTemplate, Utils.Options.ValueRead("TemplateFilenameContainer", "Container/index.html"));
		Utils.AttributeWrite(xmlNodeOptionsDest, "FilenameContainerSource", fileNameContainer);       // OptionsDest

		// Directory tree absolute directory
		directoryTemplate =   Utils.AttributeRead(xmlNodeOptionsSource, "TemplateDirectory");  // OptionsSource
		directoryTemplate = Utils.UriAbsDirectory(filenameStructureSource, directoryTemplate, "Template");
		string directoryTreeSource = Utils.UriAbsDirectory(directoryTemplate, Utils.Options.ValueRead("TemplateDirectoryTree", "Tree"));
		Utils.AttributeWrite(xmlNodeOptionsDest, "DirectoryTreeSource", directoryTreeSource);    // OptionsDest

		// Directory tree absolute directory
		string directoryTreeDest = Utils.AttributeRead (xmlNodeOptionsSource, "DirectoryTreeDest");  // OptionsSource
		// The tree image output directory is resolved against the site directory, not against the
		// structure file.
		directoryTreeDest = Utils.UriAbsDirectory(directoryUrl, directoryTreeDest, Utils.Options.ValueRead("DirectoryTreeDest", "Dest/_shared/tree"));
		Utils.AttributeWrite(xmlNodeOptionsDest, "DirectoryTreeDest", directoryTreeDest);    // OptionsDest
		
		// Directory container absolute directory
		string directoryContainerDest = Utils.AttributeRead (xmlNodeOptionsSource, "DirectoryContainerDest");  // OptionsSource
		directoryContainerDest = Utils.UriAbsDirectory(directoryUrl, directoryContainerDest, Utils.Options.ValueRead("DirectoryContainerDest", "Dest/_shared/container"));
		Utils.AttributeWrite(xmlNodeOptionsDest, "DirectoryContainerDest", directoryContainerDest);    // OptionsDest

		// Show all tree items
		string treeShowAll = Utils.AttributeRead (xmlNodeOptionsSource, "TreeShowAll", Utils.Options.ValueRead("TreeShowAll", "False"));
		Utils.AttributeWrite(xmlNodeOptionsDest, "TreeShowAll", treeShowAll);    // OptionsDest

		// Last updated
		string lastUpdated = Utils.AttributeRead (xmlNodeOptionsSource, "LastUpdated");  // OptionsSource
		Utils.AttributeWrite(xmlNodeOptionsDest, "LastUpdated", lastUpdated);
	}
	
	/// <summary>
	/// For each page, writes absolute DirectoryDest, FilenameDest (DirectoryDest plus index.html),
	/// FilenameSource, an uppercase Url, and titles into OptionsDest. It handles all pages at one
	/// level before recursing into each.
	/// </summary>
	static void DirectoryPage(XmlNode xmlNode)
	{
		XmlNodeList xmlNodeList1 = xmlNode.SelectNodes("Page");
		foreach(XmlNode xmlNode1 in xmlNodeList1)
		{
			// Directory of structure path
			string directoryStructure = Utils.BackSlashDirectory(
			                            Path.GetDirectoryName(
	    	                            xmlNode1.OwnerDocument.SelectSingleNode("Structure/OptionsDest/@FilenameStructureDest").Value));
			string urlDirectory =                         xmlNode1.OwnerDocument.SelectSingleNode("Structure/OptionsDest/@UrlDirectory").Value;

			// Directory absolute directory
			string directoryDest = Utils.AttributeRead(xmlNode1.SelectSingleNode("OptionsSource"), "DirectoryDest");   // OptionsSource
			directoryDest = Utils.UriAbsDirectory(urlDirectory, directoryDest);
		    Utils.AttributeWrite(xmlNode1.SelectSingleNode("OptionsDest"), "DirectoryDest", directoryDest);

			// File dest absolute filename
			string filenameDest = Utils.UriAbsFilename(directoryDest, "index.html");
		    Utils.AttributeWrite(xmlNode1.SelectSingleNode("OptionsDest"), "FilenameDest", filenameDest);

			// File source absolute filename
			string filenameSource =   Utils.AttributeRead(xmlNode1.SelectSingleNode("OptionsSource"), "FilenameSource");   // OptionsSource
			// A relative source file is resolved against the directory of FilenameStructureDest;
			// an empty value stays empty.
			if (filenameSource != "")
			{
				// Relative to directory of structure path
				filenameSource = Utils.UriAbsFilename(directoryStructure, filenameSource);
			}
		    Utils.AttributeWrite(xmlNode1.SelectSingleNode("OptionsDest"), "FilenameSource", filenameSource); // OptionsDest

			// Url absolute directory
			string urlStructure = xmlNode1.OwnerDocument.SelectSingleNode("Structure/OptionsDest/@Url").Value;
			string urlDest = Utils.DirectoryToUri(urlStructure, urlDirectory, filenameDest);
			Utils.AttributeWrite(xmlNode1.SelectSingleNode("OptionsDest"), "Url", urlDest.ToUpper());

			// Title
			string title =   Utils.AttributeRead(xmlNode1.SelectSingleNode("OptionsSource"), "Title");   // OptionsSource
			// Title and TitleDocument fall back to the page's Text when not set.
			if (title == "")
			{
				title = Utils.AttributeRead(xmlNode1, "Text");
			}
		    Utils.AttributeWrite(xmlNode1.SelectSingleNode("OptionsDest"), "Title", title);

			// TitleDocument
			string titleDocument =   Utils.AttributeRead(xmlNode1.SelectSingleNode("OptionsSource"), "TitleDocument");   // OptionsSource
			if (titleDocument == "")
			{
				titleDocument = Utils.AttributeRead(xmlNode1, "Text");
			}
		    Utils.AttributeWrite(xmlNode1.SelectSingleNode("OptionsDest"), "TitleDocument", titleDocument);

		}
	
		foreach(XmlNode xmlNode1 in xmlNodeList1)
		{
			DirectoryPage(xmlNode1);
		}
	    
	}
	
	/// <summary>
	/// Numbers pages in preorder with one counter shared by reference. Example: A with children A1
	/// and A2, then B, gives A=0, A1=1, A2=2, B=3. The numbers identify tree items and name tree
	/// images such as "1a.gif".
	/// </summary>
	static void StructureIndex(XmlNode xmlNode, ref int index)
	{
		XmlNodeList xmlNodeList = xmlNode.SelectNodes("Page");
		foreach(XmlNode xmlNode1 in xmlNodeList)
		{
			// Index
			Utils.AttributeWrite(xmlNode1, "Index", index.ToString());
	
			// Increment index
			index = index + 1;

			// Page
			StructureIndex(xmlNode1, ref index);
		}
	}

	/// <summary>
	/// Copies the Page hierarchy, keeping Text on the page and moving the four per-page settings
	/// into OptionsSource. It also creates empty OptionsDest and Tree elements for later steps.
	/// </summary>
	static void CopyStructure(XmlNode xmlNodeSource, XmlNode xmlNodeDest)
	{
		XmlNodeList xmlNodeList = xmlNodeSource.SelectNodes("Page");
		foreach(XmlNode xmlNode1 in xmlNodeList)
		{
			// Structure page
			XmlNode xmlNodePageDest = Utils.CreateElement(xmlNodeDest, "Page");
			Utils.AttributeWrite(xmlNodePageDest, "Text",   Utils.AttributeRead(xmlNode1, "Text"));

			// OptionsSource/OptionsDest
			XmlNode xmlNodeOptionsSource = Utils.CreateElement(xmlNodePageDest, "OptionsSource");
			XmlNode xmlNodeOptionsDest   = Utils.CreateElement(xmlNodePageDest, "OptionsDest");
			XmlNode xmlNodeTree          = Utils.CreateElement(xmlNodePageDest, "Tree");

			// Page options
			Utils.AttributeWrite(xmlNodeOptionsSource, "DirectoryDest",  Utils.AttributeRead(xmlNode1, "DirectoryDest"));
			Utils.AttributeWrite(xmlNodeOptionsSource, "FilenameSource", Utils.AttributeRead(xmlNode1, "FilenameSource"));
			Utils.AttributeWrite(xmlNodeOptionsSource, "Title", Utils.AttributeRead(xmlNode1, "Title"));
			Utils.AttributeWrite(xmlNodeOptionsSource, "TitleDocument", Utils.AttributeRead(xmlNode1, "TitleDocument"));

			// Pages
			CopyStructure(xmlNode1, xmlNodePageDest);
		}
	}
	
	/// <summary>
	/// Entry point. The source is only read; the output structure is built in a new document whose
	/// root is Structure, so "Structure/..." paths from OwnerDocument work in every later step. The
	/// steps run in a fixed order: options, pages, numbering, page paths, trees, HTML output, and
	/// then file copies.
	/// </summary>
	public static void StructureSourceToStructureDest(string filenameStructureSource)
	{
		// Filename source
		filenameStructureSource = Utils.UriAbsFilename("", filenameStructureSource);

		// Read structure source
		XmlDocument xmlDocumentSource = new XmlDocument();
		xmlDocumentSource.Load(filenameStructureSource);

		// Dest
		XmlDocument xmlDocumentDest = new XmlDocument();
		XmlNode xmlNodeStructure = Utils.CreateElement(xmlDocumentDest, "Structure");
		Utils.AttributeWrite(xmlNodeStructure,    "FilenameStructureSource", filenameStructureSource);

		// Options
		XmlNode xmlNodeSourceStructure = xmlDocumentSource.SelectSingleNode("Structure");
		XmlNode xmlNodeOptionsSource = Utils.CreateElement(xmlNodeStructure, "OptionsSource");
		Utils.AttributeWrite(xmlNodeOptionsSource, "FilenameStructureDest", Utils.AttributeRead(xmlNodeSourceStructure, "FilenameStructureDest"));
		Utils.AttributeWrite(xmlNodeOptionsSource, "Url",                   Utils.AttributeRead(xmlNodeSourceStructure, "Url"));
		Utils.AttributeWrite(xmlNodeOptionsSource, "UrlDirectory",          Utils.AttributeRead(xmlNodeSourceStructure, "UrlDirectory"));
		Utils.AttributeWrite(xmlNodeOptionsSource, "TemplateDirectory",     Utils.AttributeRead(xmlNodeSourceStructure, "TemplateDirectory"));
		Utils.AttributeWrite(xmlNodeOptionsSource, "LastUpdated",           Utils.AttributeRead(xmlNodeSourceStructure, "LastUpdated"));
		Utils.AttributeWrite(xmlNodeOptionsSource, "DirectoryTreeDest",     Utils.AttributeRead(xmlNodeSourceStructure, "DirectoryTreeDest"));
		Utils.AttributeWrite(xmlNodeOptionsSource, "DirectoryContainerDest",Utils.AttributeRead(xmlNodeSourceStructure, "DirectoryContainerDest"));
		Utils.AttributeWrite(xmlNodeOptionsSource, "TreeShowAll",           Utils.AttributeRead(xmlNodeSourceStructure, "TreeShowAll"));

		// Directories
		Directories(xmlNodeStructure);

		// Copy structure source to structure dest
		CopyStructure(xmlNodeSourceStructure, xmlNodeStructure);

		// Number structure items
		int index = 0;
		StructureIndex(xmlNodeStructure, ref index);
		
		// Directory page
		DirectoryPage(xmlNodeStructure);

		// Tree
		Tree(xmlNodeStructure);
		
		// Convert structure to pages
		XmlToHtml(xmlNodeStructure);

		// Copy files
		CopyFiles(xmlNodeStructure);
	}
	
	/// <summary>
	/// Creates the site directory and every page directory, then three tree images per page, then
	/// the pages. The images must exist before pages are built, because the link resolution in
	/// HtmlTree checks File.Exists on them.
	/// </summary>
	static void XmlToHtml(XmlNode xmlNodeStructure)
	{
		// Create directory
		string directoryStructure = xmlNodeStructure.SelectSingleNode("OptionsDest/@UrlDirectory").Value;
		Directory.CreateDirectory(directoryStructure);

		// Loop directories
		XmlNodeList xmlNodeListPage = xmlNodeStructure.SelectNodes("//Page");
		foreach(XmlNode xmlNodePage in xmlNodeListPage)
		{
			// Create directories
			string directoryDest = xmlNodePage.SelectSingleNode("OptionsDest/@DirectoryDest").Value;
			Directory.CreateDirectory(directoryDest);
		}

		// Tree source directory
		string directoryTreeSource = xmlNodeStructure.SelectSingleNode("OptionsDest/@DirectoryTreeSource").Value;
		
		// Tree dest directory
		string directoryTreeDest = xmlNodeStructure.SelectSingleNode("OptionsDest/@DirectoryTreeDest").Value;
		
		// Loop directories
		foreach(XmlNode xmlNodePage in xmlNodeListPage)
		{   
			// Text
			string text      = xmlNodePage.SelectSingleNode("@Text").Value;
			string pageIndex = xmlNodePage.SelectSingleNode("@Index").Value;
			
			// Directory 
			if (xmlNodePage == xmlNodeListPage[0])
			{
				Directory.CreateDirectory(directoryTreeDest);
			}

			// Create Tree Item Image
			CreateTreeItemImage(text, pageIndex, directoryTreeSource, directoryTreeDest);
		}
   
   		
		// Loop structure source
		foreach(XmlNode xmlNodePage in xmlNodeListPage)
		{
			// Create page
			CreatePage(xmlNodePage);
		}
	}

	/// <summary>
	/// Draws the text in black at (15,3), then in the given color at (14,2), giving a one-pixel
	/// shadow.
	/// </summary>
	static void BitmapWriteText(Bitmap bitmap, string text, Color color)
	{
		Graphics graphics = Graphics.FromImage(bitmap);
		Font font = new Font("Arial", 10);
		Brush brush = new SolidBrush(Color.Black);
		graphics.DrawString(text, font, brush, 15, 3);
		brush.Dispose();
		
		brush = new SolidBrush(color);
        graphics.DrawString(text, font, brush, 14, 2);
		brush.Dispose();
		font.Dispose();
		graphics.Dispose();
	}
	
	
	/// <summary>
	/// Creates three GIFs per page from item1, item2 and item3.bmp. For index 4 these are "4a.gif"
	/// (normal), "4b.gif" (mouse over) and "4c.gif" (selected, white text). HtmlTree chooses among
	/// them.
	/// </summary>
	static void CreateTreeItemImage(string text, string pageIndex, string directoryTreeSource, string directoryTreeDest)
	{
		// Item 1
		string filenameSource = "";
		string filenameDest = "";
		Bitmap bitmapItem = null;
		
		filenameSource = Utils.UriAbsFilename(directoryTreeSource, "item1.bmp");
		filenameDest = Utils.UriAbsFilename(directoryTreeDest, pageIndex + "a.gif");
		bitmapItem = new Bitmap(filenameSource);
		BitmapWriteText(bitmapItem, text, Color.LightGray);
		Utils.SaveAsGif(bitmapItem, filenameDest);

		filenameSource = Utils.UriAbsFilename(directoryTreeSource, "item2.bmp");
		filenameDest = Utils.UriAbsFilename(directoryTreeDest, pageIndex + "b.gif");
		bitmapItem = new Bitmap(filenameSource);
		BitmapWriteText(bitmapItem, text, Color.LightGray);
		Utils.SaveAsGif(bitmapItem, filenameDest);

		filenameSource = Utils.UriAbsFilename(directoryTreeSource, "item3.bmp");
		filenameDest = Utils.UriAbsFilename(directoryTreeDest, pageIndex + "c.gif");
		bitmapItem = new Bitmap(filenameSource);
		BitmapWriteText(bitmapItem, text, Color.White);
		Utils.SaveAsGif(bitmapItem, filenameDest);
	}
	

	static string HtmlLocation(XmlNode xmlNodePage)
	{
		string location;
		
		// The union returns nodes in document order, root first, so the result reads like "Home :
		// Products : Tools".
		XmlNodeList xmlNodeListItem = xmlNodePage.SelectNodes("ancestor::Page | .");
		location = "";
		foreach(XmlNode xmlNodeItem in xmlNodeListItem)
		{
			if (location != "")
			{
				location = location + " : ";
			}
			location = location + xmlNodeItem.SelectSingleNode("@Text").Value;
		}

		return location;
	}
	
	/// <summary>
	/// Builds a script that preloads the a, b and c images of every visible item. Each path is
	/// wrapped in markers so LinkScan rewrites it relative to the page.
	/// </summary>
	static string HtmlTreeScript(XmlNode xmlNodePage)
	{
		string script;
		string fileList;

		// Script
		script =  "<script language=\"javascript\">\r\n";
		script += "  fileList = new Array([###FILELIST]);\r\n";
		script += "  imgList = new Array();\r\n";
		script += "  for (i = 0; i < fileList.length; i++)\r\n";
		script += "  {\r\n";
		script += "    img = new Image();\r\n";
		script += "\t   imgList[i] = img;\r\n";
		script += "\t   img.src = fileList[i];\r\n";
		script += "  }\r\n";
		script += "</script>\r\n";

		// File list
		fileList = "";
		string directoryTree = xmlNodePage.OwnerDocument.SelectSingleNode("Structure/OptionsDest/@DirectoryTreeDest").Value;
		XmlNodeList xmlNodeListItem = xmlNodePage.SelectNodes("Tree/Item[@Visible='True']");
		foreach(XmlNode xmlNodeItem in xmlNodeListItem)
		{
			if (xmlNodeItem != xmlNodeListItem[0])
			{
				fileList = fileList + ", ";
			}

			string pageIndex =                 xmlNodeItem.SelectSingleNode("@Index").Value;
			fileList = fileList + "\"" + "<###INTERNAL>" + directoryTree + pageIndex + "a.gif" + "<###INTERNAL>\"";
			fileList = fileList + ", \"" + "<###INTERNAL>" + directoryTree + pageIndex + "b.gif" + "<###INTERNAL>\"";
			fileList = fileList + ", \"" + "<###INTERNAL>" + directoryTree + pageIndex + "c.gif" + "<###INTERNAL>\"";
		}
		script = script.Replace("[###FILELIST]", fileList);
		
		return script;
	}
	
	/// <summary>
	/// Builds the navigation HTML. For each item it emits a spacer row, the connector images and a
	/// rollover image linking to that page's directory. LinkScan then makes all paths relative.
	/// Tree images are copied into the tree directory, where they already exist.
	/// </summary>
	static string HtmlTree(XmlNode xmlNodePage)
	{
		string html;
		
		// Script
		html = HtmlTreeScript(xmlNodePage);
		
		// Loop visible tree items
		string path;
		string treeShowAll = xmlNodePage.OwnerDocument.SelectSingleNode("Structure/OptionsDest/@TreeShowAll").Value;
		string directoryTreeSource = xmlNodePage.OwnerDocument.SelectSingleNode("Structure/OptionsDest/@DirectoryTreeSource").Value;
		if (treeShowAll == "True")
		{
			path = "Tree/Item";
		}
		else
		{
			path = "Tree/Item[@Visible='True']";
		}
		XmlNodeList xmlNodeListItem = xmlNodePage.SelectNodes(path);
		foreach(XmlNode xmlNodeItem in xmlNodeListItem)
		{
			string pageIndex =                      xmlNodeItem.SelectSingleNode("@Index").Value;
			// Index is numeric, so the XPath needs no quotes around it.
			XmlNode xmlNodeStructurePage = xmlNodePage.OwnerDocument.SelectSingleNode("Structure//Page[@Index=" + pageIndex + "]");
			string directoryStructure =             xmlNodeStructurePage.SelectSingleNode("OptionsDest/@DirectoryDest").Value;
			string directoryTree =                  xmlNodePage.OwnerDocument.SelectSingleNode("Structure/OptionsDest/@DirectoryTreeDest").Value;
			
			// Selected?
			string selected = xmlNodeItem.SelectSingleNode("@Selected").Value;
			
			// Image filenames
			string imageNormal = pageIndex;
			string imageOver   = pageIndex;
			// The selected item uses the c image for both states, so hovering over it does not
			// change it.
			if (selected == "True")
			{
				imageNormal += "c.gif";
				imageOver   += "c.gif";
			}
			else
			{
				imageNormal += "a.gif";
				imageOver   += "b.gif";
			}
			imageNormal = Utils.UriAbsFilename(directoryTree, imageNormal);
			imageOver   = Utils.UriAbsFilename(directoryTree, imageOver);
			
			// Image name
			string imageName = "tn" + pageIndex;

			// Connection item
			string TEMPLATE_mainitem = "<a href=\"###REF\"><img border=\"0\" name=\"###NAME\" src=\"###IMAGE\" onmouseover=\"###NAME.src='###IMAGEOVER'\" onmouseout=\"###NAME.src='###IMAGEOUT'\"></a><br>";
		    TEMPLATE_mainitem = TEMPLATE_mainitem.Replace("###REF", directoryStructure);
		    TEMPLATE_mainitem = TEMPLATE_mainitem.Replace("###NAME", imageName);
		    // The longer ###IMAGEOVER and ###IMAGEOUT tags are replaced before ###IMAGE, because
		    // ###IMAGE is a prefix of both. Their values carry markers because they sit in script
		    // attributes that no src or href pattern finds.
		    TEMPLATE_mainitem = TEMPLATE_mainitem.Replace("###IMAGEOVER", "<###INTERNAL>" + imageOver + "<###INTERNAL>");
		    TEMPLATE_mainitem = TEMPLATE_mainitem.Replace("###IMAGEOUT", "<###INTERNAL>" + imageNormal + "<###INTERNAL>");
		    TEMPLATE_mainitem = TEMPLATE_mainitem.Replace("###IMAGE", imageNormal);
   
			// Connections to all aliblings
			string sRefTree = "";
			string sRefTreeSpace = "";
			XmlNodeList xmlNodeListConnection = xmlNodeItem.SelectNodes("Connection[position()>0]");
			foreach(XmlNode xmlNodeConnection in xmlNodeListConnection)
			{
		        // Connector
		        string tree = "";
		        string treeSpace = "";
	
				// Direction
				string direction = xmlNodeConnection.SelectSingleNode("@Direction").Value;
	            switch (direction)
	            {
	                case "None":
	                    tree = "connection4.gif";
	                    treeSpace = "connectionspace4.gif";
	                    break;
	                case "Straight":
	                    tree = "connection1.gif";
	                    treeSpace = "connectionspace1.gif";
	                    break;
	                case "Crossing":
	                    tree = "connection2.gif";
	                    treeSpace = "connectionspace2.gif";
	                    break;
	                case "End":
	                    tree = "connection3.gif";
	                    treeSpace = "connectionspace3.gif";
	                    break;
	            }

				// Space image
				treeSpace = Utils.UriAbsFilename(directoryTreeSource, treeSpace);
				string TEMPLATE_connectionspace = "<img border=\"0\" src=\"###IMAGE\">";
				TEMPLATE_connectionspace = TEMPLATE_connectionspace.Replace("###IMAGE", treeSpace);                
				sRefTreeSpace = sRefTreeSpace + TEMPLATE_connectionspace;

	            // Connection image
				tree = Utils.UriAbsFilename(directoryTreeSource, tree);
				string TEMPLATE_connection = "<img border=\"0\" src=\"###IMAGE\">";
				TEMPLATE_connection = TEMPLATE_connection.Replace("###IMAGE", tree);
				sRefTree = sRefTree + TEMPLATE_connection;
			 }

			// Connector space image
			string treeSpaceSingle = Utils.UriAbsFilename(directoryTreeSource, "connectionspace4.gif");
			string templateConnectionSpaceSingle = "<img border=\"0\" src=\"###IMAGE\">";
			templateConnectionSpaceSingle = templateConnectionSpaceSingle.Replace("###IMAGE", treeSpaceSingle);
			sRefTreeSpace = sRefTreeSpace + templateConnectionSpaceSingle;
			sRefTreeSpace += "<br>";
			
			// First item
			if (xmlNodeItem == xmlNodeListItem[0])
			{
				sRefTreeSpace = "";
			}

			// Html
			html = html + sRefTreeSpace + sRefTree + TEMPLATE_mainitem + "\r\n";
		}
            
        // Directory
		string directoryTreeDest = xmlNodePage.OwnerDocument.SelectSingleNode("Structure/OptionsDest/@DirectoryTreeDest").Value;
			
		// Update link
		LinkScan(ref html, "", directoryTreeDest, xmlNodePage);

		// Signum
		string signum =           "";
		signum +=           "<br>";
		signum += "<font size='2'>";
		signum += "  <a href='http://www.pelvono.example/htmlnavigator' style='text-decoration: none'>";
		signum += "    <font color='#FF8800'>Pelvono®</font>";
		signum += "    <br>";
		signum += "    <font color='#FF4400'>HtmlNavigator</font>";
		signum += "    <br>";
		signum += "    <font color='#FF0000'>Trial Edition</font>";
		signum += "  </a>";
		signum += "</font>";
		signum = signum.Replace("'", "\"");
		if (ElementOptions.Edition == Edition.Trial)
		{
			html+=  signum;
		}

		return html;
	}

	/// <summary>
	/// Loads the page source through Utils.LoadHtml, which may change filename and also returns
	/// style text. Links are rewritten before Utils.HtmlToBody cuts out the body, so links
	/// elsewhere in the file are also recorded and resolved.
	/// </summary>
	static string HtmlContent(XmlNode xmlNodePage, out string microsoftWordStyle)
	{
		string html;
		
		// Source filename
		string filename = xmlNodePage.SelectSingleNode("OptionsDest/@FilenameSource").Value;
		
		// Read file
		html = "";
		microsoftWordStyle = "";
		Utils.LoadHtml(ref filename, out html, out microsoftWordStyle);

		// Update links
		LinkScan(ref html, filename, "", xmlNodePage);

		// Body
		html = Utils.HtmlToBody(html);

		return html;
	}

	/// <summary>
	/// Reads the container template with the system default encoding and rewrites its links into
	/// the container output directory. With no template set, only an empty string goes through the
	/// placeholder step.
	/// </summary>
	static string HtmlContainer(XmlNode xmlNodePage)
	{
		string html = "";
		
		// Container filename
		string filenameContainer = xmlNodePage.OwnerDocument.SelectSingleNode("Structure/OptionsDest/@FilenameContainerSource").Value;
		string directoryContainer = xmlNodePage.OwnerDocument.SelectSingleNode("Structure/OptionsDest/@DirectoryContainerDest").Value;
		
		// Read file
		if (filenameContainer != "")
		{
			StreamReader streamReader = new StreamReader(filenameContainer, System.Text.Encoding.Default);
			html = streamReader.ReadToEnd();
			streamReader.Close();
		
			// Update links
			LinkScan(ref html, filenameContainer, directoryContainer, xmlNodePage);
		}
		
		// Last updated
		string lastUpdated = xmlNodePage.OwnerDocument.SelectSingleNode("Structure/OptionsDest/@LastUpdated").Value;
		html = html.Replace("[###LASTUPDATED]", lastUpdated);
		
		return html;
	}
	
	static string HtmlTitle(XmlNode xmlNodePage)
	{
		// Dest data
		string titlePage = xmlNodePage.SelectSingleNode("OptionsDest/@Title").Value;
				
		// Content
		return titlePage;
	}

	static string HtmlTitleDocument(XmlNode xmlNodePage)
	{
		// Dest data
		string titleDocument = xmlNodePage.SelectSingleNode("OptionsDest/@TitleDocument").Value;
				
		// Content
		return titleDocument;
	}

	/// <summary>
	/// Gathers the container, title, tree and location first, then the body content, so the
	/// container's links are recorded before the page's. Tags are replaced one after another over
	/// the whole page, so tag text inside content already inserted is also replaced by any later
	/// tag in the list.
	/// </summary>
	static void CreatePage(XmlNode xmlNodePage)
	{
		// Container
		string htmlPage = HtmlContainer(xmlNodePage);
		string htmlTitle = HtmlTitle(xmlNodePage);
		string htmlTitleDocument = HtmlTitleDocument(xmlNodePage);
		string htmlTree = HtmlTree(xmlNodePage);
		string htmlLocation = HtmlLocation(xmlNodePage);
		
		// Content
		string htmlMicrosoftWordStyle = "";
		string htmlContent = HtmlContent(xmlNodePage, out htmlMicrosoftWordStyle);
	    // The style text is inserted into the container before the tags are filled.
	    htmlPage = Utils.MicrosoftWordStyleInsert(htmlPage, htmlMicrosoftWordStyle);
		
		// Replace [###tags]
		htmlPage = htmlPage.Replace("[###TITLE]",         htmlTitle);
		htmlPage = htmlPage.Replace("[###TITLEDOCUMENT]", htmlTitleDocument);
		htmlPage = htmlPage.Replace("[###NAVIGATION]",    htmlTree);
		htmlPage = htmlPage.Replace("[###CONTENT]",       htmlContent);
		htmlPage = htmlPage.Replace("[###LOCATION]",      htmlLocation);
       
		// Output filename
		string directoryDest = xmlNodePage.SelectSingleNode("OptionsDest/@DirectoryDest").Value;
		string filenameDest = Utils.UriAbsFilename(directoryDest, "index.html");

		// Output page
		StreamWriter streamWriter = new StreamWriter(filenameDest, false, System.Text.Encoding.Default);
		streamWriter.WriteLine(htmlPage);
		streamWriter.Close();
	}
}
