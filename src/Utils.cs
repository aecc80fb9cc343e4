/*
 * Shared helpers for a Windows Forms HTML viewer. They detect file types by extension and load
 * page text: .doc files go through a native converter into a fresh temporary folder, Word markup
 * is then filtered out, and plain text gets <br> line breaks. A static nesting counter drives the
 * wait cursor, so every MouseWait needs a later MouseDefault, and the MouseStatus delegate
 * receives status text along the way. Most path helpers convert between local paths and URIs by
 * resolving against System.Uri bases and calling MakeRelative. Two nested option classes each
 * lazily load and cache their own copy of HtmlNavigator.options from the program directory.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using System.Xml;

public class Utils
{
	public enum FileExtensions { None, Html, Txt, Doc };
	public enum ImageIndex { Default, Structure, Txt, Doc, Html, Root, Error };
	public delegate void MouseStatusEvent(string status);

	/// <summary>
	/// Invoked only by the string overloads of MouseWait and MouseDefault; a null delegate means no
	/// status text is shown.
	/// </summary>
	public static MouseStatusEvent MouseStatus;
	/// <summary>
	/// Nesting depth of wait requests; the cursor returns to default only when the count comes back
	/// to zero.
	/// </summary>
	private static int mouseWaitCounter = 0;
	/// <summary>
	/// Path.GetTempFileName creates an empty file when the class initializes, and every SaveAsGif
	/// call reuses that one path.
	/// </summary>
	private static string saveAsGifFilenameTemp = Path.GetTempFileName();

	/// <summary>
	/// Native entry points; the strings they return are discarded by every caller in this class.
	/// </summary>
	[DllImport("HtmlNavigator.dll")]
	private static extern string Unzip(string filenameZip, string directoryOutput, string args);

	[DllImport("HtmlNavigator.dll")]
	public static extern string Html(string filenameDoc, string filenameHtml);

	[DllImport("HtmlNavigator.dll")]
	public static extern string Color8(string fileName);
	
	/// <summary>
	/// Comparison is case-insensitive through ToUpper, e.g. "Report.Doc" gives ".DOC" and so Doc.
	/// Both ".htm" and ".html" map to Html, and any other extension, or none, gives None.
	/// </summary>
	public static FileExtensions FileExtension(string filename)
	{
		string ext = Path.GetExtension(filename).ToUpper();
		FileExtensions fileExtension = FileExtensions.None;

		if (ext == ".HTML") fileExtension = FileExtensions.Html;
		if (ext == ".HTM") fileExtension = FileExtensions.Html;
		if (ext == ".TXT") fileExtension = FileExtensions.Txt;
		if (ext == ".DOC") fileExtension = FileExtensions.Doc;

		return fileExtension;
	}

	/// <summary>
	/// An empty name or a missing file silently clears the picture; only a file that exists but
	/// cannot be decoded shows an error.
	/// </summary>
	public static void LoadImage(PictureBox pictureBox, string filename)
	{
		if (filename == "")
		{
			pictureBox.Image = null;
			return;
		}

		if (File.Exists(filename))
		{
			try
			{
				// The picture is copied off the file, so the stream can be closed, also when the
				// file is no image.
				using (FileStream fileStream = new FileStream(filename, FileMode.Open))
				using (Image image = new Bitmap(fileStream))
					pictureBox.Image = new Bitmap(image);
			}
			catch (Exception)
			{
				pictureBox.Image = null;
				MessageBox.Show(string.Format("Could not load image '{0}'",filename),"Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}
		else
		{
			pictureBox.Image = null;
		}
	}

	/// <summary>
	/// DoEvents lets the cursor change paint before the long work starts, but it also runs pending
	/// messages, so other event handlers may execute inside this call.
	/// </summary>
	public static void MouseWait()
	{
		Cursor.Current = Cursors.WaitCursor;
		mouseWaitCounter++;
		Application.DoEvents();
	}

	public static void MouseWait(string status)
	{
		MouseWait();
		if (MouseStatus != null) MouseStatus(status);
	}

	/// <summary>
	/// Each call must pair with an earlier MouseWait. The counter is not clamped, so extra calls
	/// push it below zero and the cursor is no longer reset.
	/// </summary>
	public static void MouseDefault()
	{
		mouseWaitCounter--;
		if (mouseWaitCounter == 0) Cursor.Current = Cursors.Default;
	}

	public static void MouseDefault(string status)
	{
		MouseDefault();
		if (MouseStatus != null) MouseStatus(status);
	}

	/// <summary>
	/// The caller's filename may be replaced: for a .doc it becomes the converted temporary file,
	/// or "" when conversion failed. html and microsoftWordStyle are "" for an empty name or a
	/// failed read. Read errors are shown in a message box and never thrown.
	/// </summary>
	public static void LoadHtml(ref string filename, out string html, out string microsoftWordStyle)
	{
		bool microsoftWordConverterFlag = false;
		microsoftWordStyle = "";
		html = "";

		if (filename != "")
		{
			string filenameTemp = "";
			if (FileExtension(filename) == FileExtensions.Doc)
			{
				microsoftWordConverterFlag = true;
				filenameTemp = Path.GetTempFileName();
				// Picks the first missing HtmlNavigator~1, ~2, … below the system temp folder, so
				// each conversion writes into a folder of its own.
				string directoryTemp = DirectoryTemp(Path.GetDirectoryName(filenameTemp), "HtmlNavigator~");
				Directory.CreateDirectory(directoryTemp);
				// Only the name of the empty file made by GetTempFileName is used.
				File.Delete(filenameTemp);
				// E.g. tmp1A2.tmp from the temp folder becomes …\HtmlNavigator~3\tmp1A2.tmp.
				filenameTemp = Path.Combine(directoryTemp, Path.GetFileName(filenameTemp));

				try
				{
					MicrosoftWordToHtml(filename, filenameTemp);
					// The converter can return without writing output; a missing file is treated
					// like a failure.
					if (!File.Exists(filenameTemp)) filenameTemp = "";
				}
				catch (Exception exception)
				{
					filenameTemp = "";
					System.Windows.Forms.MessageBox.Show(
						Translate(
						"MicrosoftWordToHtml",
						"Could not convert file '{0}'! {1}",
						new string[] {filename, exception.Message}),
						"Converter",
						MessageBoxButtons.OK,
						MessageBoxIcon.Error);
				}

				filename = filenameTemp;
			}
	
			if (filename != "")
			{
				try
				{
					// Encoding.Default decodes with the system's default code page, not by any
					// charset declared in the file.
					StreamReader file = new StreamReader(filename, Encoding.Default);
					html = file.ReadToEnd();
					file.Close();
					// Only the converted temporary file is deleted; filenameTemp stays "" for
					// ordinary inputs.
					if (filenameTemp != "") File.Delete(filenameTemp);
					// Only CR LF pairs become tags, e.g. "a\r\nb" gives "a<br>b". A converted .doc
					// never matches here, since its path now ends in .tmp.
					if (FileExtension(filename) == FileExtensions.Txt) html = html.Replace(Environment.NewLine, "<br>");
					if (microsoftWordConverterFlag) MicrosoftWordHtmlFilter(html, out html, out microsoftWordStyle);
				}
				catch (Exception exception)
				{
					MessageBox.Show("Could file '" + filename + "' not read! (" + exception.Message + ")","Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
				}
			}
		}
	}

	/// <summary>
	/// Builds the result from the text between matches plus replaceText, which is inserted
	/// literally, so "$1" is not expanded as in Regex.Replace. Matching ignores case and lets "."
	/// cross newlines. E.g. "a&lt;B&gt;b&lt;b&gt;" with "&lt;b&gt;" and "" gives "ab".
	/// </summary>
	public static string Replace(string html, string regularExpression, string replaceText)
	{
		string htmlReplaced = "";
		Regex regex = new Regex(regularExpression, RegexOptions.Singleline | RegexOptions.IgnoreCase);
		Match match = regex.Match(html);
		int indexNext = 0;
		while (match.Success)
		{
			// copy current html
			htmlReplaced += html.Substring(indexNext, match.Index - indexNext);

			// copy next element to insert
			htmlReplaced += replaceText;

			// set next index behind regular expression
			indexNext = match.Index + match.Length;

			// search next match
			match = match.NextMatch();
		}

		// copy rest of html data
		htmlReplaced += html.Substring(indexNext, html.Length - indexNext);

		return htmlReplaced;
	}
	
	/// <summary>
	/// The style block is taken out first because its content sits inside "&lt;!--", and the
	/// comment removal below would otherwise delete it.
	/// </summary>
	public static void MicrosoftWordHtmlFilter(string html, out string htmlFiltered, out string microsoftWordStyle)
	{
		microsoftWordStyle = "";

		// extract and remove the style block
		string regularExpression = "<style[^>]*>[^>]*<!--(.*?)</style>";
		Regex regex = new Regex(regularExpression, RegexOptions.Singleline | RegexOptions.IgnoreCase);
		Match match = regex.Match(html);
		if (match.Success)
		{
			// Group 0 keeps the <style> and </style> tags, so MicrosoftWordStyleInsert can put
			// back a complete element.
			microsoftWordStyle = match.Groups[0].Value;
			html = html.Substring(0, match.Index) + html.Substring(match.Index + match.Length, html.Length - (match.Index + match.Length));
		}

		// remove <!-- ..: -->
		html = Replace(html, "<html[^>]*>", "<html>");
		// The character class cannot cross "-->", so each match runs from "<!--" to the nearest
		// following "-->".
		html = Replace(html, "<!--[^'-->']*(.*?)-->", "");
		// Removes opening conditional markers; each match ends at the first "]>" after "<![if"
		// plus one character.
		html = Replace(html, "<!\\[if[^\\]](.*?)\\]>", "");
		html = Replace(html, "<!\\[endif\\]>", "");
		htmlFiltered = html;
	}

	/// <summary>
	/// The greedy group ends at the last "&lt;/head&gt;", so the style goes just before it, e.g.
	/// after "&lt;/title&gt;" in "&lt;head&gt;&lt;title&gt;t&lt;/title&gt;&lt;/head&gt;". Without a
	/// head element the input is returned unchanged.
	/// </summary>
	public static string MicrosoftWordStyleInsert(string htmlContainer, string microsoftWordStyle)
	{
		string regularExpression = "<head[^>]*>(.*)</head>";
		Regex regex = new Regex(regularExpression, RegexOptions.Singleline | RegexOptions.IgnoreCase);
		Match match = regex.Match(htmlContainer);
		if (match.Success) htmlContainer = htmlContainer.Insert(match.Groups[1].Index + match.Groups[1].Length, microsoftWordStyle);
		return htmlContainer;
	}

	/// <summary>
	/// finally balances the wait counter even when the native call throws; the exception still
	/// propagates.
	/// </summary>
	public static void UnzipArchive(string filenameZip, string directoryOutput, string args)
	{
		MouseWait("Unzip: " + filenameZip);
		try
		{
			Unzip(filenameZip, directoryOutput, args);
		}
		finally
		{
			MouseDefault("");
		}
	}

	/// <summary>
	/// Exceptions propagate after the cursor is restored; LoadHtml catches them and reports the
	/// file.
	/// </summary>
	public static void MicrosoftWordToHtml(string filenameDoc, string filenameHtml)
	{
		MouseWait("Converting: " + filenameDoc);
		try
		{
			Html(filenameDoc, filenameHtml);
		}
		finally
		{
			MouseDefault("");
		}
	}

	/// <summary>
	/// The description argument is ignored in every overload; the text is returned as given or
	/// filled through string.Format.
	/// </summary>
	public static string Translate(string description, string native) 
	{
		return native;
	}

	/// <summary>
	/// Because string.Format is applied, literal braces in the text must be written "{{" and "}}".
	/// E.g. ("x", "File '{0}'", "a.doc") gives "File 'a.doc'".
	/// </summary>
	public static string Translate(string description, string native, string argument) 
	{
		native = string.Format(native, argument);
		return native;
	}

	public static string Translate(string description, string native, string argument1, string argument2) 
	{
		native = string.Format(native, argument1, argument2);
		return native;
	}

	public static string Translate(string description, string native, string[] arguments) 
	{
		native = string.Format(native, arguments);
		return native;
	}

	public static void ShellExec(string filename)
	{
		ShellExec(filename, "");
	}

	/// <summary>
	/// Verb "open" only takes effect when the process is started through the shell. The status
	/// shows the arguments, or the filename when there are none. Start errors are shown, not
	/// thrown, and the process is not waited for.
	/// </summary>
	public static void ShellExec(string filename, string arguments)
	{
		Process process = new Process();
		process.StartInfo.Verb = "open";
		process.StartInfo.FileName = filename;
		process.StartInfo.Arguments = arguments;

		string caption = arguments;
		if (caption == "") caption = filename;
		MouseWait(string.Format("Open '{0}'",caption));

		try
		{
			process.Start();
		}
		catch (Exception exception)
		{
			MessageBox.Show(exception.Message,"Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
		}

		// Runs after the catch, so the wait counter stays balanced whichever way Start ends.
		MouseDefault("");
	}

	/// <summary>
	/// Writes to the Application event log under the source HtmlNavigator. Any failure, such as a
	/// source that cannot be registered, is shown in a message box instead of thrown.
	/// </summary>
	public static void ErrorLog(string error)
	{
		try
		{
			EventLog eventLog = new EventLog();
			eventLog.Log = "Application";
			eventLog.Source = "HtmlNavigator";
			eventLog.WriteEntry(error,EventLogEntryType.Error,0);
			eventLog.Close();
		}
		catch(Exception exception)
		{
			MessageBox.Show(exception.Message,"Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
		}
	} 

	/// <summary>
	/// Arrays are compared by element type only when both are arrays, one level deep, e.g. object[]
	/// and string[] gives true. IsSubclassOf ignores interfaces, so implementing an interface does
	/// not count.
	/// </summary>
	public static bool IsType(Type typeBase, Type type)
	{
		bool flag = false;
		
		// is type an array?
		if (typeBase.IsArray & type.IsArray)
		{
			typeBase = typeBase.GetElementType();
			type = type.GetElementType();
		}

		// does typeBase match
		if (typeBase == type)
		{
			flag = true;
		}
		else
		{
			// is type a derived class out of typeBase?
			flag = type.IsSubclassOf(typeBase);
		}

		return flag;
	}
	
	public static void TypeChk(Type typeBase, Type type)
	{
		if (IsType(typeBase, type) == false) throw new Exception("Wrong Type!");
	}
	
	/// <summary>
	/// A null value is rejected whatever typeBase is.
	/// </summary>
	public static void TypeChk(Type typeBase, object value)
	{
		if (value == null) throw new Exception("Wrong Type!");
		TypeChk(typeBase, value.GetType());
	}
	
	/// <summary>
	/// The bitmap is disposed on every path, so the caller must not use it afterwards. The image
	/// travels through the shared temp file because Color8 only takes a file name.
	/// </summary>
	public static void SaveAsGif(System.Drawing.Bitmap bitmap, string filename)
	{
		// the bitmap is reduced to 8 bit colors with Color8 before it is saved as GIF
		try
		{
			bitmap.Save(saveAsGifFilenameTemp);
			bitmap.Dispose();
			Utils.Color8(saveAsGifFilenameTemp);
			bitmap = new Bitmap(saveAsGifFilenameTemp);
			bitmap.Save(filename, System.Drawing.Imaging.ImageFormat.Gif);
			bitmap.Dispose();
		}
		catch(Exception exception)
		{
			bitmap.Dispose();
			System.Windows.Forms.MessageBox.Show(string.Format("Could not save '{0}' ({1})",filename,exception.Message),"Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
		}
	}
	
	/// <summary>
	/// remove "www." from host
	/// add scheme if not available
	/// </summary>
	public static string StringToUri(string value)
	{
		UriBuilder uriBuilder = new UriBuilder(value);
		string host = uriBuilder.Host.ToUpper();
		if (host.Length >= 4 && host.Substring(0,4) == "WWW.") 
		{
			host = host.Substring(4, host.Length -4);
			uriBuilder.Host = host;
		}

		return	uriBuilder.Uri.AbsoluteUri;
	}
	
	public static string DirectoryToUri(string uriBase, string directoryBase, string directoryDest)
	{
		// The prefix test ignores case; a directoryDest outside directoryBase throws.
		if (directoryBase.Length > directoryDest.Length || directoryDest.Substring(0, directoryBase.Length).ToUpper() != directoryBase.ToUpper()) 
			throw new Exception("DirectoryBase no part of DirectoryDest!");
		
		string uri = Utils.UriRel(directoryBase, directoryDest);
		UriBuilder uriBuilder = new UriBuilder(uriBase);
		uriBuilder.Path = uri;
		return uriBuilder.Uri.AbsoluteUri;
	}

	/// <summary>
	/// Each call attaches another handler, so calling twice logs and shows every UI-thread
	/// exception twice.
	/// </summary>
	public static void ThreadExceptionInit()
	{
		Application.ThreadException += new ThreadExceptionEventHandler(OnThreadException);
	}

	public static void OnThreadException(object sender, ThreadExceptionEventArgs t)
	{
		Utils.ErrorLog(t.Exception.Message);
		System.Windows.Forms.MessageBox.Show(t.Exception.Message,"Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
	}

	/// <summary>
	/// Appends one line to Debug.txt in the program directory, which UriAbsFilename picks for an
	/// empty base.
	/// </summary>
	public static void Debug(string text)
	{
		string filename = UriAbsFilename("", "Debug.txt");
		StreamWriter file = new StreamWriter(filename, true);
		file.WriteLine(text);
		file.Close();
	}

	/// <summary>
	/// CodeBase is a file URI, so it is unescaped before use; the result ends with a separator and
	/// serves as the default base for the URI helpers.
	/// </summary>
	public static string MyDirectory()
	{
		string dir = Assembly.GetExecutingAssembly().GetName().CodeBase;
		Uri uri = new Uri(dir);
		dir = Path.GetDirectoryName(Uri.UnescapeDataString(uri.AbsolutePath));
		dir = BackSlashDirectory(dir);
		return	dir;
	}

	/// <summary>
	/// Returns "" for a null node or a missing attribute, so an empty attribute cannot be told
	/// apart from an absent one.
	/// </summary>
	public static string AttributeRead(System.Xml.XmlNode xmlNode, string name)
	{
		string attributeValue = "";

		if (xmlNode != null)
		{
			if (xmlNode.Attributes[name] != null)
			{
				attributeValue = xmlNode.Attributes[name].Value;
			}
		}

		return attributeValue;
	}

	public static string AttributeRead(XmlNode xmlNode, string name, string valueDefault)
	{
		string value = AttributeRead(xmlNode, name);
		if (value == "") value = valueDefault;
		return value;
	}

	/// <summary>
	/// Quotes a value for an XPath expression. XPath 1.0 has no escape, so a value holding
	/// apostrophes is quoted with double quotes, or built with concat() when it holds both.
	/// </summary>
	public static string XPathLiteral(string value)
	{
		if (!value.Contains("'")) return "'" + value + "'";
		if (!value.Contains("\"")) return "\"" + value + "\"";
		return "concat('" + value.Replace("'", "',\"'\",'") + "')";
	}

	/// <summary>
	/// XmlAttributeCollection.Append replaces an attribute of the same name, so rewriting a value
	/// does not duplicate it.
	/// </summary>
	public static void AttributeWrite(XmlNode xmlNode, string name, string value)
	{
		XmlAttribute xmlAttribute = xmlNode.OwnerDocument.CreateAttribute(name);
		xmlAttribute.Value = value;
		xmlNode.Attributes.Append(xmlAttribute);
	}

	/// <summary>
	/// Recursive; files already at the destination are overwritten and subfolder names are kept.
	/// </summary>
	public static void DirectoryCopy(string sourcePath, string destPath)
	{
		if (!Directory.Exists(destPath)) Directory.CreateDirectory(destPath);

		// copy files
		foreach (string file in Directory.GetFiles(sourcePath))
		{
			string fileDest = Path.Combine(destPath, Path.GetFileName(file));
			File.Copy(file, fileDest, true);
		}

		// copy sub directories
		foreach (string directory in Directory.GetDirectories(sourcePath))
		{
			string directoryDest = Path.Combine(destPath, Path.GetFileName(directory));
			DirectoryCopy(directory, directoryDest);
		}
	}

	public class Options2
	{
		private static XmlDocument xmlDocument;
		
		/// <summary>
		/// The first access loads the file and caches the document in the static field; later
		/// accesses wrap the same cached document in a new ElementOptions.
		/// </summary>
		public static ElementOptions ElementOptions
		{
			get
			{
				if (xmlDocument == null)
				{
					// read options filename
					string filename = Utils.UriAbsFilename("","HtmlNavigator.options");
					// This local shadows the static field, so the field is set explicitly through
					// Options2.xmlDocument below.
					XmlDocument xmlDocument = new XmlDocument();
					xmlDocument.Load(filename);

					// create option access
					ElementOptions elementOptions = new ElementOptions(xmlDocument);

					// save xml document
					Options2.xmlDocument = xmlDocument;

					// done, return access
					return elementOptions;
				}
				else
				{
					// create option access
					return new ElementOptions(xmlDocument);
				}
			}
		}

		public static void Save()
		{
			string filename = Utils.UriAbsFilename("", "HtmlNavigator.options");
			// Reading the property makes sure the document is loaded, since the field is null
			// until the first access.
			ElementOptions elementOptions = Options2.ElementOptions;
			xmlDocument.Save(filename);
		}
	}
	
	/// <summary>
	/// Keeps its own cached document, separate from Options2, so an edit made through one class is
	/// not seen by a copy the other has already loaded.
	/// </summary>
	public class Options
	{
		private static XmlDocument xmlDocument;
		
		private static XmlDocument XmlDocument
		{
			get
			{
				if (xmlDocument == null)
				{
					// The field is set only after Load succeeds, so a failed load is retried on
					// the next access.
					XmlDocument xmlDocumentLoaded = new XmlDocument();
					string filename = Utils.UriAbsFilename("","HtmlNavigator.options");
					xmlDocumentLoaded.Load(filename);
					xmlDocument = xmlDocumentLoaded;
					return xmlDocument;
				}
				else
				{
					return xmlDocument;
				}
			}
		}

		/// <summary>
		/// Linear scan of Options/Item elements, comparing the Name attribute exactly and
		/// case-sensitively; returns the first match or null.
		/// </summary>
		private static XmlNode ItemFind(string name)
		{
			foreach (XmlNode xmlNode in XmlDocument.SelectNodes("Options/Item"))
			{
				XmlAttribute xmlAttribute = xmlNode.Attributes["Name"];
				if (xmlAttribute != null && xmlAttribute.Value == name) return xmlNode;
			}
			return null;
		}
	
		/// <summary>
		/// A new Item is appended under the root Options element, which must exist. The whole file
		/// is saved on every write.
		/// </summary>
		public static void ValueWrite(string name, string value)
		{
			XmlNode xmlNodeOptions = XmlDocument.SelectSingleNode("Options");
			XmlNode xmlNode = ItemFind(name);
			if (xmlNode == null) xmlNode = Utils.CreateElement(xmlNodeOptions,"Item");
			
			Utils.AttributeWrite(xmlNode,"Name",name);
			Utils.AttributeWrite(xmlNode,"Value",value);
			string filename = Utils.UriAbsFilename("","HtmlNavigator.options");
			XmlDocument.Save(filename);
		}

		/// <summary>
		/// Gives "" when no item has this name, since AttributeRead accepts a null node.
		/// </summary>
		public static string ValueRead(string name)
		{
			XmlNode xmlNode = ItemFind(name);
			string value = Utils.AttributeRead(xmlNode,"Value");
			return value;
		}

		/// <summary>
		/// A stored empty value also yields valueDefault.
		/// </summary>
		public static string ValueRead(string name, string valueDefault)
		{
			string value = ValueRead(name);
			if (value == "") value = valueDefault;
			return value;
		}
		
	}
	
	public class XmlNodeSort
	{
		struct XmlNodeStruct
		{
			public XmlNode XmlNode;
			/// <summary>
			/// The parent is captured up front because RemoveChild clears ParentNode, yet each node
			/// has to go back to its own parent.
			/// </summary>
			public XmlNode XmlNodeParent;
			public XmlNodeStruct(XmlNode xmlNode)
			{
				XmlNode = xmlNode;
				XmlNodeParent  = xmlNode.ParentNode;
			}
		}

		/// <summary>
		/// Nodes may come from different parents; they are ordered together, and each is
		/// re-appended to its own parent. ArrayList.Sort is not stable, so nodes with equal keys
		/// may change order.
		/// </summary>
		public static void Sort(XmlNodeList xmlNodeList, string attributeName, bool numberFlag)
		{
			// move to sortList
			System.Collections.ArrayList sortList = new System.Collections.ArrayList();
			foreach (XmlNode xmlNode in xmlNodeList)
			{
				sortList.Add(new XmlNodeStruct(xmlNode));
			}
			foreach (XmlNodeStruct xmlNodeStruct in sortList)
			{
				// Each node is detached, once the list has been read to its end, and later
				// re-appended to its own former parent. Sorted nodes therefore end up after any
				// siblings that were not in the list.
				xmlNodeStruct.XmlNodeParent.RemoveChild(xmlNodeStruct.XmlNode);
			}

			// sort list
			sortList.Sort(new ComparerXmlAttribute(attributeName, numberFlag));

			// insert nodes back to xml file
			foreach (XmlNodeStruct xmlNodeStruct in sortList)
			{
				xmlNodeStruct.XmlNodeParent.AppendChild(xmlNodeStruct.XmlNode);
			}
		}
		
		/// <summary>
		/// Every node must carry the attribute; otherwise SelectSingleNode returns null and reading
		/// Value throws.
		/// </summary>
		private class ComparerXmlAttribute: System.Collections.IComparer
		{
			private string attributeName;
			private bool numberFlag;
			
			public ComparerXmlAttribute(string attributeName, bool numberFlag)
			{
				this.attributeName = attributeName;
				this.numberFlag = numberFlag;
			}
			
			int System.Collections.IComparer.Compare (object x, object y)
			{
				XmlNode xmlNode1 = ((XmlNodeStruct)x).XmlNode;
				XmlNode xmlNode2 = ((XmlNodeStruct)y).XmlNode;

				string value1 = xmlNode1.SelectSingleNode("@" + attributeName).Value;
				string value2 = xmlNode2.SelectSingleNode("@" + attributeName).Value;

				// "Name" 
				if (!numberFlag) return System.Collections.Comparer.Default.Compare(value1, value2);

				// "Size"
				double value1Double = Convert.ToDouble(value1);
				double value2Double = Convert.ToDouble(value2);
				if (value1Double < value2Double) return -1;
				if (value1Double > value2Double) return 1;
				return 0;
			}
		}
	}

	/// <summary>
	/// delta carries the total length change, so indexes computed on the original string can be
	/// applied one after another to the edited one. They must come in increasing order without
	/// overlap. E.g. "abcdef", index 1, length 2, "XYZW" gives "aXYZWdef" and delta 2; then index
	/// 4, length 1, "" lands on 'e' at 6 and gives "aXYZWdf" with delta 1.
	/// </summary>
	public static void Replace(ref string data, int index, int length, string value, ref int delta)
	{
		index = index + delta;
		// concat:
		// head		[0..(index-1)]
		// insert	value
		// tail		[(index+length)]
				
		string dataNew = data.Substring(0, index);
		dataNew = dataNew + value;
		dataNew = dataNew + data.Substring(index + length, data.Length - (index + length));
		delta = delta + (value.Length - length);
		data = dataNew;
	}

	/// <summary>
	/// The path leads from destDirectory to the file, with '/' separators, e.g. dest "C:\a\b",
	/// source "C:\a\c" and "f.htm" give "../c/f.htm".
	/// </summary>
	public static string GetRelativePath(string sourceDirectory, string sourceFileName, string destDirectory)
	{
		sourceDirectory = BackSlashDirectory(sourceDirectory);
		destDirectory = BackSlashDirectory(destDirectory);
		// create absolute path
		sourceDirectory = Path.Combine(sourceDirectory, sourceFileName);

		// calc relative path
		Uri url1 = new Uri(destDirectory);
		Uri url2 = new Uri(sourceDirectory);
		string result = url1.MakeRelative(url2);
		if (result == "") result = "./";
		return result;
	}

	/// <summary>
	/// Identical folders give "" from MakeRelative, which is returned as "./".
	/// </summary>
	public static string GetRelativePath(string sourceDirectory, string destDirectory)
	{
		sourceDirectory = BackSlashDirectory(sourceDirectory);
		destDirectory   = BackSlashDirectory(destDirectory);
		
		Uri url1 = new Uri(destDirectory);
		Uri url2 = new Uri(sourceDirectory);
		string result = url1.MakeRelative(url2);
		if (result == "") result = "./";
		return result;
	}

	public static bool IsInDirectory(string uriBase, string uri)
	{
		// normalize
		uriBase = StringToUri(uriBase);
		uri		= StringToUri(uri);

		Uri uriBaseUri = new Uri(new Uri(uriBase), ".");
		uriBase		= uriBaseUri.AbsoluteUri.ToUpper();
		uri			= uri.ToUpper();
		// normalize, remove "/../"
		Uri uriUri = new Uri(uri);
		uri			= uriUri.AbsoluteUri.ToUpper();

		// status: uri in uriBase?
		if (uri.Length >= uriBase.Length && uri.Substring(0, uriBase.Length) == uriBase) return true;
		return false;
	}
	
	public static XmlNode CreateElement(XmlNode xmlNodeParent, string name)
	{
		return CreateElement(xmlNodeParent, name, "");
	}

	/// <summary>
	/// nameInsertBefore is an XPath relative to the parent; when it selects nothing, InsertBefore
	/// with null appends at the end.
	/// </summary>
	public static XmlNode CreateElement(XmlNode xmlNodeParent, string name, string nameInsertBefore)
	{
		XmlNode xmlNode = xmlNodeParent.OwnerDocument.CreateElement(name);
		
		// name already exists -> insert before
		if (nameInsertBefore != "")
		{
			XmlNode xmlNodeInsertBefore = xmlNodeParent.SelectSingleNode(nameInsertBefore);
			xmlNodeParent.InsertBefore(xmlNode, xmlNodeInsertBefore);
		}
		else
		{
			xmlNodeParent.AppendChild(xmlNode);
		}
		return xmlNode;
	}
	
	/// <summary>
	/// Appends the document element; a document that already has one throws.
	/// </summary>
	public static XmlNode CreateElement(XmlDocument xmlDocument, string name)
	{
		XmlNode xmlNode = xmlDocument.CreateElement(name);
		xmlDocument.AppendChild(xmlNode);
		return xmlNode;
	}
	
	/// <summary>
	/// Greedy: takes from the first &lt;body…&gt; to the last &lt;/body&gt;; without a body the
	/// whole input is returned.
	/// </summary>
	public static string HtmlToBody(string html)
	{
		string regularExpression = "<body[^>]*>(.*)</body>";
		Regex regex = new Regex(regularExpression, RegexOptions.Singleline | RegexOptions.IgnoreCase);
		Match match = regex.Match(html);
		if (match.Success) return match.Groups[1].Value;
		return html;
	}
	
	/// <summary>
	/// An absolute path2 wins, and GetFullPath resolves "..", e.g. "C:\a\b" and "..\c" give
	/// "C:\a\c".
	/// </summary>
	public static string CombinePath(string path1, string path2)
	{
		return Path.GetFullPath(Path.Combine(path1, path2));
	}
	
	/// <summary>
	/// Relative input takes each base's host, so the two results differ; input with a scheme or
	/// drive resolves the same against both bases and counts as absolute.
	/// </summary>
	public static bool IsAbsoluteFilename(string filename)
	{
		filename = BackSlashFilename(filename);
		// A path rooted at this system's separator, "/tmp/a.html" where that is '/', is absolute.
		if (Path.DirectorySeparatorChar == '/' && filename.StartsWith("/")) return true;
		
		Uri baseA = new Uri("http://www.test_A.com");
		Uri fileA = new Uri(baseA, filename);
		
		Uri baseB = new Uri("http://www.test_B.com");
		Uri fileB = new Uri(baseB, filename);

		return	fileA.AbsoluteUri == fileB.AbsoluteUri;
	}
	
	public static bool IsAbsoluteDirectory(string directory)
	{
		directory = BackSlashDirectory(directory);
		// A path rooted at this system's separator, "/tmp/a.html" where that is '/', is absolute.
		if (Path.DirectorySeparatorChar == '/' && directory.StartsWith("/")) return true;
		
		Uri baseA = new Uri("http://www.test_A.com");
		Uri dirA = new Uri(baseA, directory);
		
		Uri baseB = new Uri("http://www.test_B.com");
		Uri dirB = new Uri(baseB, directory);

		return	dirA.AbsoluteUri == dirB.AbsoluteUri;
	}
	
	/// <summary>
	/// Resolving "." cuts the base back to its folder, so a page file may serve as the base. E.g.
	/// base "C:\site\docs\" and "../img/a.gif" give "C:\site\img\a.gif". A file result is a local
	/// path without a trailing separator; anything else stays an escaped URI.
	/// </summary>
	public static string UriAbsFilename(string uriBase, string uriRel)
	{
		// default: my directory
		if (uriBase == "")
		{
			uriBase = Utils.MyDirectory();
			uriBase = BackSlashDirectory(uriBase);
		}
		// normalize ".\", "..\..", ...
		Uri uriRelDot = new Uri(new Uri(uriBase), ".");
		uriBase = uriRelDot.AbsoluteUri;

		// create path: http://www.anywhere.com\dir1\dir2\file.html
		Uri uri = new Uri(new Uri(uriBase), uriRel);

		// if scheme is file, return with system path seperators: c:\dir1\
		if (uri.IsFile)
		{
			string absolutePath = Path.GetFullPath(Uri.UnescapeDataString(uri.AbsolutePath));
			absolutePath = BackSlashFilename(absolutePath);
			return absolutePath;
		}
		else
		{
			// else, return with url path seperators: http://server/dir1/file.html
			return uri.AbsoluteUri;
		}
	}

	/// <summary>
	/// UrlDecode also turns '+' into a space, e.g. "a+b.html" gives "a b.html".
	/// </summary>
	public static string UriDecode(string uri)
	{
		// c:/temp/aa%20bb > c:/temp/aa bb
		return	HttpUtility.UrlDecode(uri);
	}
	
	public static string UriDirectory(string uriStr)
	{
		// Only AbsolutePath is kept, so any query or fragment is dropped before decoding.
		Uri uri = new Uri(new Uri("http://www.test.com"), uriStr);
		uriStr = HttpUtility.UrlDecode(uri.AbsolutePath);
		// uriAbs is now http://www.test.com\file.txt?x=1
		// the absolute part is extracted here
		// -> \file.txt

		uriStr = BackSlashDirectory(uriStr);
		uriStr = Path.GetDirectoryName(uriStr);
		if (uriStr == null) uriStr = "";

		// files in root \file.txt return a blank "\file.txt"
		// remove it
		if (uriStr.Length > 0 && uriStr[0] == Path.DirectorySeparatorChar) uriStr = uriStr.Substring(1);

		// add back slash, if not already needed
		if (uriStr != Path.DirectorySeparatorChar.ToString()) uriStr = BackSlashDirectory(uriStr);
		return	uriStr;
	}
	
	public static string UriAbsolutePath(Uri uri)
	{
		string absolutePath = uri.AbsolutePath;

		// decode escapes: data/images/272cm%C2%B2.gif -> data/images/272cm²gif
		absolutePath = Uri.UnescapeDataString(absolutePath);

		// make absolute path: /c:/temp/ -> c:\temp\
		absolutePath = Path.GetFullPath(absolutePath);
		return absolutePath;
	}
		
	public static string UriAbsFilename(string uriBase, string uriRel, string uriRelDefault)
	{
		// default
		if (uriRel == "") uriRel = uriRelDefault;

		return UriAbsFilename(uriBase, uriRel);
	}

	/// <summary>
	/// BackSlashDirectory adds a separator unless one is already present, e.g. "C:\site\img" gives
	/// "C:\site\img\".
	/// </summary>
	public static string UriAbsDirectory(string uriBase, string uriRel, string uriRelDefault)
	{
		string absFilename = UriAbsFilename(uriBase, uriRel, uriRelDefault);
		absFilename = BackSlashDirectory(absFilename);
		return		  absFilename;
	}

	public static string UriAbsDirectory(string uriBase, string uriRel)
	{
		string absFilename = UriAbsFilename(uriBase, uriRel);
		absFilename = BackSlashDirectory(absFilename);
		return		  absFilename;
	}

	/// <summary>
	/// The base is cut back to its folder; uriAbs must be absolute, and an empty one means the base
	/// itself, giving ".". E.g. base "C:\site\" and "C:\site\img\a.gif" give "img/a.gif".
	/// </summary>
	public static string UriRel(string uriBase, string uriAbs)
	{
		// default: my directory
		if (uriBase == "")
		{
			uriBase = Utils.MyDirectory();
			uriBase = BackSlashDirectory(uriBase);
		}
		// normalize ".\", "..\..", ...
		Uri uriRelDot = new Uri(new Uri(uriBase), ".");

		// default
		if (uriAbs == "") uriAbs = uriBase;
		Uri uriBaseRel = new Uri(uriAbs);

		// hint: cannot extract host: not needed!
		// done
		string uri = uriRelDot.MakeRelative(uriBaseRel);
		if (uri == "") uri = ".";
		
		return	uri;
	}

	/// <summary>
	/// Counts up from 1 to the first name that does not exist yet; the folder itself is not created
	/// here.
	/// </summary>
	public static string DirectoryTemp(string directoryBase, string directorySub)
	{
		int index = 0;
		string directoryTemp;
		do
		{
			index++;
			directoryTemp = Path.Combine(directoryBase, directorySub + index);
		}
		while(Directory.Exists(directoryTemp));

		return	directoryTemp;
	}
	
	/// <summary>
	/// Gives a path relative to directoryBase with backslashes, e.g. "C:\site\img\a.gif" against
	/// "C:\site" gives "img\a.gif".
	/// </summary>
	public static string FilenameToRelative(string filename, string directoryBase)
	{
		// handle empty filename
		if (filename == "") return "";
		directoryBase = BackSlashDirectory(directoryBase);
		filename = BackSlashFilename(filename);

		// calc
		Uri urlDirectoryBase = new Uri(directoryBase, true);
		Uri urlFilename = new Uri(filename, true);
		string uri = urlDirectoryBase.MakeRelative(urlFilename);
		
		// correct back slash
		uri = BackSlashPath(uri);
		
		// done
		return	uri;
	}

	/// <summary>
	/// A trailing separator is stripped first, so "C:\site\img\" against "C:\site\" gives "img".
	/// </summary>
	public static string DirectoryToRelative(string directory, string directoryBase)
	{
		// handle empty directory
		if (directory == "") return "";
		directoryBase = BackSlashDirectory(directoryBase);
		directory = BackSlashFilename(directory);
		
		// calc
		Uri urlDirectoryBase = new Uri(directoryBase, true);
		Uri urlDirectory = new Uri(directory, true);
		string uri = urlDirectoryBase.MakeRelative(urlDirectory);
		
		// correct back slash
		uri = BackSlashPath(uri);
		
		// done
		return	uri;
	}

	/// <summary>
	/// Input with a trailing separator is trimmed first, so "C:\a\b\" gives its parent "C:\a\",
	/// just as "C:\a\b.txt" does. When GetDirectoryName yields null, the input itself is used.
	/// </summary>
	public static string FilenameToDirectory(string filename)
	{
		filename = BackSlashFilename(filename);

		// first, get directory portion
		string directory = Path.GetDirectoryName(filename);

		// handle filename only
		if (directory == null) directory = filename;

		// done
		directory = BackSlashDirectory(directory);
		return	directory;	
	}

	public static string TransformFilename(string filename, string directoryOld, string directoryNew)
	{
		if (filename == "") return "";
		filename = BackSlashFilename(filename);
		directoryOld   = BackSlashDirectory(directoryOld);
		directoryNew   = BackSlashDirectory(directoryNew);

		// no transform on absolute paths, like: http://www.server.com/hallo/test.html
		if (IsAbsoluteFilename(filename)) return filename;

		// build uri
		//  "C:\temp1\test.html" from temp2 -> temp1
		//   filename   = test.html
		//   directory1 = C:\temp1\
		//   directory2 = C:\temp2\
		//   uri        = ..\temp1
		Uri urlDirectoryOld = new Uri(directoryOld, true);
		Uri urlDirectoryNew = new Uri(directoryNew, true);
		string uri	   = urlDirectoryNew.MakeRelative(urlDirectoryOld);
		// BackSlashPath then collapses the joined text into one backslash path, keeping leading
		// "..", e.g. "..\temp1\img\a.gif".
		string filenameNew = Path.Combine(uri, filename);
		filenameNew = BackSlashFilename(filenameNew);
		filenameNew = BackSlashPath(filenameNew);
		
		// done
		return filenameNew;
	}

	public static string TransformDirectory(string directory, string directoryOld, string directoryNew)
	{
		if (directory == "") return "";
		directory   = BackSlashFilename(directory);
		directoryOld   = BackSlashDirectory(directoryOld);
		directoryNew   = BackSlashDirectory(directoryNew);

		// no transform on absolute paths, like: http://www.server.com/hallo/test.html
		if (IsAbsoluteDirectory(directory)) return directory;

		// build uri
		//  "C:\temp1\" from temp2 -> temp1
		//   directory1 = C:\temp1\
		//   directory2 = C:\temp2\
		//   uri        = ..\temp1
		Uri urlDirectoryOld = new Uri(directoryOld);
		Uri urlDirectoryNew = new Uri(directoryNew);
		string uri	   = urlDirectoryNew.MakeRelative(urlDirectoryOld);
		string directoryNew2 = Path.Combine(uri, directory);
		// The result always ends with a separator, unlike TransformFilename.
		directoryNew2 = BackSlashDirectory(directoryNew2);
		directoryNew2 = BackSlashPath(directoryNew2);
		
		// done
		return directoryNew2;
	}

	public static string BackSlashPath(string path)
	{
		// aa/bb/ -> aa\bb\, aa/../cc/file.txt -> cc\file.txt
		// The base lies many folders deep, so leading ".." segments are kept and not swallowed
		// by the host's root: "../cc/file.txt" stays "..\cc\file.txt".
		Uri uriBase = new Uri("http://www.test.com/" + new StringBuilder().Insert(0, "x/", 64));
		Uri uri = new Uri(uriBase, path, true);
		string filename = uri.LocalPath;
		// Only a path that stayed on the test host is made relative again; an absolute input such
		// as "C:/a/b" has another host and keeps its LocalPath "C:\a\b".
		if (uri.Host == uriBase.Host) filename = Uri.UnescapeDataString(uriBase.MakeRelativeUri(uri).OriginalString);

		filename = filename.Replace("/", "\\");
		if (filename.StartsWith("\\")) filename = filename.Remove(0, 1);
		
		return	filename;
	}

	public static string BackSlashDirectory(string directory)
	{
		if (directory != "")
		{
			string lastChar = directory.Substring(directory.Length - 1, 1);
			if (lastChar != "\\" && lastChar != "/")
			{
				directory = directory + Path.DirectorySeparatorChar;
			}
		}
		return	directory;
	}
	
	/// <summary>
	/// Removes one trailing separator only, e.g. "C:\" gives "C:".
	/// </summary>
	public static string BackSlashFilename(string filename)
	{
		if (filename != "")
		{
			string lastChar = filename.Substring(filename.Length - 1, 1);
			if (lastChar == "\\" | lastChar == "/")
			{
				filename = filename.Substring(0, filename.Length - 1);
			}
		}
		return	filename;
	}
}
