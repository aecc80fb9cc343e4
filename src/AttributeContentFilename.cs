using System;
using System.Windows.Forms;
using System.Xml;

/// <summary>
/// Represents XML attribute class 'ContentFilename'.
/// </summary>
public class AttributeContentFilename : AttributeStructureBase
{
	/// <summary>
	/// AttributeContentFilename ctor.
	/// </summary>
	/// <param name="xmlElement">Reference to the owning element.</param>
	/// <param name="attributeName">Attribute name.</param>
	public AttributeContentFilename(XmlElement xmlElement, string attributeName) : base(xmlElement, attributeName)
	{
	}

	/// <summary>
	/// Execute FileDialog
	/// </summary>
	public ExecuteFileDialog ExecuteFileDialog {get {return new ExecuteFileDialog(this, "Select Content", "Content Files (*.html;*.htm;*.txt;*.doc)|*.html;*.htm;*.txt;*.doc|Html Files (*.html;*.htm)|*.html;*.htm|Text Files (*.txt)|*.txt|Microsoft Word Documents (*.doc)|*.doc|All Files (*.*)|*.*");}}
	/// <summary>
	/// Execute FileOpen
	/// </summary>
	public ExecuteFileOpen ExecuteFileOpen {get {return new ExecuteFileOpen(this);}}
	/// <summary>
	/// Execute DirectoryOpen
	/// </summary>
	public ExecuteDirectoryOpen ExecuteDirectoryOpen {get {return new ExecuteDirectoryOpen(this);}}
	
	/// <summary>
	/// Validate effective value.
	/// </summary>
	/// <param name="validateError">Validate error message.</param>
	/// <param name="validateInfo">Validate info message.</param>
	protected override void Validate(ref string validateError, ref string validateInfo)
	{
		ValidateFilename(ValueEffective, ref validateError, ref validateInfo);
	}
	
	/// <summary>
	/// Format effective value.
	/// </summary>
	/// <returns>Returns formated string.</returns>
	protected override string FormatEffective()
	{
		// The display value is built from the source Filename of the owning element plus the
		// native value, so this cast requires the element to be an ElementStructureSource.
		return FormatEffectiveFilename(((ElementStructureSource)ElementStructure).Filename.ValueEffective, ValueNative);
	}
	
	/// <summary>
	/// Write native value; unsupported file types show a warning and are not written.
	/// </summary>
	/// <param name="text">Value to write.</param>
	/// <param name="error">Return error message.</param>
	protected override void ValueEditWrite(string text, ref string error)
	{
		// An empty value is accepted and clears the content filename, so the page can exist
		// without content.
		if (text == "")
		{
			ValueNative = text;
			return;
		}
		// Only Html, Txt and Doc extensions are written; this set matches the "Content Files"
		// filter of the file dialog, so changing one means changing the other.
		if (Utils.FileExtension(text) == Utils.FileExtensions.Html)
		{
			ValueNative = text;
			return;
		}
		if (Utils.FileExtension(text) == Utils.FileExtensions.Txt)
		{
			ValueNative = text;
			return;
		}
		if (Utils.FileExtension(text) == Utils.FileExtensions.Doc)
		{
			ValueNative = text;
			return;
		}
		// Any other extension leaves ValueNative unchanged and the error out parameter untouched,
		// so the caller sees no error even though the value was rejected.
		MessageBox.Show("Accept only *.doc, *.htm, *.html and *.txt files!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
	}
}
/// <summary>
/// Open execute file open.
/// </summary>
public class ExecuteFileOpen : ExecuteBase
{
	private AttributeBase attribute;

	/// <summary>
	/// Instantiate execute file open object.
	/// </summary>
	/// <param name="attribute">Reference to attribute worked with.</param>
	public ExecuteFileOpen(AttributeBase attribute)
	{
		this.attribute = attribute;
	}

	/// <summary>
	/// Execute operation
	/// </summary>
	public override void Execute()
	{
		// An empty value does nothing, with no message; a non-empty value that is not an existing
		// file shows a warning instead of running the shell.
		if (attribute.ValueEffective != "")
		{
			if (System.IO.File.Exists(attribute.ValueEffective))
			{
				Utils.ShellExec(attribute.ValueEffective);
			}
			else
			{
				MessageBox.Show(string.Format("File '{0}' does not exist!", attribute.ValueEffective), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}
	}
}
/// <summary>
/// Execute directory open.
/// </summary>
public class ExecuteDirectoryOpen : ExecuteBase
{
	private AttributeBase attribute;

	/// <summary>
	/// Instantiate execute directory open object.
	/// </summary>
	/// <param name="attribute">Reference to attribute worked with.</param>
	public ExecuteDirectoryOpen(AttributeBase attribute)
	{
		this.attribute = attribute;
	}

	/// <summary>
	/// Execute operation.
	/// </summary>
	public override void Execute()
	{
		if (attribute.ValueEffective != "")
		{
			string directory = "";
			// A value naming a directory is opened as is; otherwise it is treated as a file path
			// and its containing directory is opened, so a missing file in an existing directory
			// still opens that directory.
			if (System.IO.Directory.Exists(attribute.ValueEffective)) 
			{
				directory = attribute.ValueEffective;				
			}
			else
			{
				directory = System.IO.Path.GetDirectoryName(attribute.ValueEffective);
			}
			if (System.IO.Directory.Exists(directory)) 
			{
				Utils.ShellExec(directory);
			}
			else
			{
				// The message shows the attribute value, not the computed directory, so for a file
				// path it names the file.
				MessageBox.Show("Directory '" + attribute.ValueEffective + "' does not exist!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}
	}
}
/// <summary>
/// Execute Ms Paint.
/// </summary>
public class ExecuteMsPaint : ExecuteBase
{
	private AttributeBase attribute;

	/// <summary>
	/// Instantiate execute Ms Paint object.
	/// </summary>
	/// <param name="attribute">Reference to attribute worked with.</param>
	public ExecuteMsPaint(AttributeBase attribute)
	{
		this.attribute = attribute;
	}
	/// <summary>
	/// Execute operation
	/// </summary>
	public override void Execute()
	{
		string filename = attribute.ValueEffective;
		if (filename != "")
		{
			if (System.IO.File.Exists(filename))
			{
				// The filename is wrapped in quotes so that paths containing spaces reach mspaint
				// as a single argument.
				Utils.ShellExec("mspaint", "\"" + filename + "\"");
			}
			else
			{
				MessageBox.Show(string.Format("File does not exist! '{0}'", filename), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
/// <summary>
/// Execute FileDialog.
/// </summary>
public class ExecuteFileDialog : ExecuteBase
{
	private AttributeBase attribute;
	private string title;
	private string filter;
	/// <summary>
	/// Constructor.
	/// </summary>
	/// <param name="attribute">Reference to attribute worked with.</param>
	/// <param name="title">Dialog title.</param>
	/// <param name="filter">OpenFileDialog Filter.</param>
	public ExecuteFileDialog(AttributeBase attribute, string title, string filter)
	{
		this.attribute = attribute;
		this.title = title;
		this.filter = filter;
	}
	/// <summary>
	/// Execute operation.
	/// </summary>
	public override void Execute()
	{
		System.Windows.Forms.OpenFileDialog fileDialog = new System.Windows.Forms.OpenFileDialog();
		fileDialog.Filter = this.filter;
		fileDialog.Title = this.title;
		// Cancelling the dialog leaves the attribute unchanged; a chosen file goes through
		// ValueEditWrite, so its extension rules apply to it.
		if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
		{
			this.attribute.ValueEditWrite(fileDialog.FileName);
		}
	}
}
/// <summary>
/// Execute DirectoryDialog.
/// </summary>
public class ExecuteDirectoryDialog : ExecuteBase
{
	private AttributeBase attribute;
	private string description;

	/// <summary>
	/// Constructor.
	/// </summary>
	/// <param name="attribute">Reference to attribute worked with.</param>
	/// <param name="description">Brief, Xml relevant description of the folder, to be declared to the user.</param>
	public ExecuteDirectoryDialog(AttributeBase attribute, string description)
	{
		this.attribute = attribute;
		this.description = description;
	}
	/// <summary>
	/// Execute FolderBrowserDialog operation.
	/// </summary>
	public override void Execute()
	{
		System.Windows.Forms.FolderBrowserDialog folderBrowser = new System.Windows.Forms.FolderBrowserDialog();
		// The browser opens at the process working directory, not at the current attribute value.
		folderBrowser.SelectedPath = System.IO.Directory.GetCurrentDirectory();
		folderBrowser.Description = this.description;
		if (folderBrowser.ShowDialog() == System.Windows.Forms.DialogResult.OK)
		{
			this.attribute.ValueEditWrite(folderBrowser.SelectedPath);
		}
	}
}

/// <summary>
/// Execute make relative filename.
/// </summary>
public class ExecuteMakeRelativeFilename : ExecuteBase
{
	private AttributeBase attributeFilename;
	private AttributeBase attributeFilenameBase;

	/// <summary>
	/// Constructor.
	/// </summary>
	/// <param name="attributeFilename">Filename attribute to make relative.</param>
	/// <param name="attributeFilenameBase">Attribute holding the base filename.</param>
	public ExecuteMakeRelativeFilename(AttributeBase attributeFilename, AttributeBase attributeFilenameBase)
	{
		this.attributeFilename = attributeFilename;
		this.attributeFilenameBase = attributeFilenameBase;
	}
	/// <summary>
	/// Execute MakeRelative operation.
	/// </summary>
	public override void Execute()
	{
		// Only an absolute native value is rewritten; a value that is already relative is left as
		// is, so running this twice gives the same result.
		if (Utils.IsAbsoluteFilename(attributeFilename.ValueNative))
		{
			// Effective values are used for both paths, so the relative result is computed from
			// what the values resolve to rather than from their stored text.
			string filename = attributeFilename.ValueEffective;
			string filenameBase = attributeFilenameBase.ValueEffective;
			string filenameRelative = Utils.FilenameToRelative(filename, filenameBase);
			attributeFilename.ValueNative = filenameRelative;
		}
	}
}
