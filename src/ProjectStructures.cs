/*
 * Models the root Structure element of a site project: its file name, domain, output directory,
 * selected theme, FTP settings, pages and themes. It also defines the attribute types that
 * interpret those values. Child elements and attributes find their structure through
 * ElementStructureBase.ElementStructure. The output directory and theme file are resolved relative
 * to the structure's own file. SaveAs and ValidateBeforeBuild walk the pages, SaveAs to rebase
 * paths and ValidateBeforeBuild to make sure one page is the site root.
 */
using System;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Xml;
using System.Web;
using System.IO;

public class ElementStructureSource : ElementBase
{
    public const string XmlName = "Structure";

    public ElementStructureSource(XmlElement xmlElement) : base(xmlElement)
    {
    }

    public ElementStructureSource(XmlDocument xmlDocument) : base(xmlDocument)
    {
    }

    /// <summary>
    /// Several XML names differ from the property names: Filename is FilenameStructureSource,
    /// DomainName is Url, OutputDirectory is UrlDirectory and ThemeFilenameSelect is ThemeFilename.
    /// </summary>
    public static string TypeAttributeName { get { return "Type"; } }
    public static string FilenameAttributeName { get { return "FilenameStructureSource"; } }
    public static string DomainNameAttributeName { get { return "Url"; } }
    public static string OutputDirectoryAttributeName { get { return "UrlDirectory"; } }
    public static string ThemeSelectFilenameAttributeName { get { return "ThemeFilename"; } }
    public static string LastUpdatedAttributeName { get { return "LastUpdated"; } }
    public static string FtpServerAttributeName { get { return "FtpServer"; } }
    public static string FtpUsernameAttributeName { get { return "FtpUsername"; } }
    public static string FtpPasswordAttributeName { get { return "FtpPassword"; } }
    public static string FtpPasswordSaveFlagAttributeName { get { return "FtpPasswordSaveFlag"; } }
    public static string FtpDirectoryAttributeName { get { return "FtpDirectory"; } }

    /// <summary>
    /// Each property returns a new wrapper bound to this element, so no state is cached and reads
    /// and writes go to the XML attribute.
    /// </summary>
    public AttributeBase Type
    {
        get { return new AttributeBase(XmlElement, TypeAttributeName); }
    }

    public AttributeFilenameStructure Filename 
    { 
        get { return new AttributeFilenameStructure(XmlElement, FilenameAttributeName); } 
    }

    public AttributeDomainName DomainName
    {
        get { return new AttributeDomainName(XmlElement, DomainNameAttributeName); }
    }

    public AttributeOutputDirectory OutputDirectory
    {
        get { return new AttributeOutputDirectory(XmlElement, OutputDirectoryAttributeName); }
    }

    public AttributeThemeFilenameSelect ThemeFilenameSelect
    {
        get { return new AttributeThemeFilenameSelect(XmlElement, ThemeSelectFilenameAttributeName); }
    }

    public AttributeBase LastUpdated
    {
        get { return new AttributeBase(XmlElement, LastUpdatedAttributeName); }
    }

    public AttributeBase FtpServer
    {
        get { return new AttributeBase(XmlElement, FtpServerAttributeName); }
    }

    public AttributeBase FtpUsername
    {
        get { return new AttributeBase(XmlElement, FtpUsernameAttributeName); }
    }

    /// <summary>
    /// Uses AttributePassword, so the XML holds the encoded form and ValueEffective gives the
    /// decoded password.
    /// </summary>
    public AttributePassword FtpPassword
    {
        get { return new AttributePassword(XmlElement, FtpPasswordAttributeName); }
    }

    public AttributeBoolBase FtpPasswordSaveFlag
    {
        get { return new AttributeBoolBase(XmlElement, FtpPasswordSaveFlagAttributeName); }
    }

    public AttributeBase FtpDirectory
    {
        get { return new AttributeBase(XmlElement, FtpDirectoryAttributeName); }
    }

    public ElementPageSource[] Pages
    {
        get { return SelectElements(typeof(ElementPageSource)) as ElementPageSource[]; }
    }

    public ElementPageSource[] PagesAll
    {
        get { return SelectElementsAll(typeof(ElementPageSource)) as ElementPageSource[]; }
    }

    public ElementPageSource PageAppend()
    {
        return ElementAppend(typeof(ElementPageSource)) as ElementPageSource;
    }

    public ElementPageSource PageAppend(Position position, ElementPageSource elementPageRef)
    {
        return ElementAppend(typeof(ElementPageSource), position, elementPageRef) as ElementPageSource;
    }
//Theme

    public ElementTheme[] Themes
    {
        get { return SelectElements(typeof(ElementTheme)) as ElementTheme[]; }
    }

    public ElementTheme ThemeAppend()
    {
        return ElementAppend(typeof(ElementTheme)) as ElementTheme;
    }

    /// <summary>
    /// Passes the effective selected theme file to ElementTheme.FilenameToTheme and converts a
    /// non-null result with ToThemeSpecific. A null result is returned as is.
    /// </summary>
    public ElementTheme ThemeSelected()
    {
        ElementTheme elementTheme = ElementTheme.FilenameToTheme(this, ThemeFilenameSelect.ValueEffective);
        if (elementTheme != null) elementTheme = elementTheme.ToThemeSpecific();
        return elementTheme;
    }

    /// <summary>
    /// The source directory comes from the current Filename, so this must be called before Filename
    /// takes the new name, or source and target would be the same. It rebases the theme file, the
    /// output directory and each page's content file to the new directory.
    /// </summary>
    public void SaveAs(string filename)
    {
        string filenameSource = Utils.FilenameToDirectory(Filename.ValueEffective);
        string filenameDest = Utils.FilenameToDirectory(filename);
        ThemeFilenameSelect.ValueNative = Utils.TransformFilename(ThemeFilenameSelect.ValueNative, filenameSource, filenameDest);
        OutputDirectory.ValueNative = Utils.TransformDirectory(OutputDirectory.ValueNative, filenameSource, filenameDest);
        ElementPageSource[] pages = PagesAll;
        foreach (ElementPageSource elementPage in pages) elementPage.SaveAs(filename);
    }

    public ExecuteFtpUpload ExecuteFtpUpload
    {
        get { return new ExecuteFtpUpload(this.XmlElement); }
    }

    public ExecuteFtpDirectoryOpen ExecuteFtpDirectoryOpen
    {
        get { return new ExecuteFtpDirectoryOpen(this.XmlElement); }
    }

    /// <summary>
    /// Makes sure the build has a root page. If no page in PagesAll has the effective directory
    /// ".", the first page in Pages is set to ".". With no pages, nothing changes.
    /// </summary>
    public static void ValidateBeforeBuild(ElementStructureSource elementStructure)
    {
        bool bFound = false;
        foreach (ElementPageSource elementPage in elementStructure.PagesAll)
        {
            if (elementPage.DirectoryDest.ValueEffective == ".")
            {
                bFound = true;
                break;
            }
        }

        if (!bFound)
        {
            if (elementStructure.Pages.Length > 0) elementStructure.Pages[0].DirectoryDest.ValueEditWrite(".");
        }
    }
}

public class ElementStructureBase : ElementBase
{
    public ElementStructureBase(XmlElement xmlElement) : base(xmlElement)
    {
    }

    /// <summary>
    /// Finds the owning structure by XPath. The union with "." makes the element itself a
    /// candidate, and SelectSingleNode returns the first match in document order, so an enclosing
    /// Structure element wins over the element itself. If the match is not a structure, the "as"
    /// cast yields null.
    /// </summary>
    public ElementStructureSource ElementStructure
    {
        get
        {
            string xPath = XPathBuilder("ancestor::{0}|.", typeof(ElementStructureSource));
            XmlElement xmlElement = XmlElement.SelectSingleNode(xPath) as XmlElement;
            return ElementBase.ElementCreate(xmlElement) as ElementStructureSource;
        }
    }
}

public class AttributeFilenameStructure : AttributeBase
{
    public AttributeFilenameStructure(XmlElement xmlElement, string attributeName) : base(xmlElement, attributeName)
    {
    }

    public bool IsSaved()
    {
        // True when resolving the stored value against an empty directory leaves it unchanged.
        // FormatDisplay uses this to choose between the effective and the raw value.
        return Utils.UriAbsFilename("", ValueNative) == ValueNative;
    }

    protected override string FormatDisplay()
    {
        if (IsSaved()) return ValueEffective;
        else return ValueNative;
    }

    protected override string FormatEffective()
    {
        if (ValueNative == "") return "";
        string directory = ""; // Ignore current directory, is not known after Save, and Load.
        return Utils.UriAbsFilename(directory, ValueNative);
    }
}

public class AttributeDomainName : AttributeStructureBase
{
    public AttributeDomainName(XmlElement xmlElement, string attributeName) : base(xmlElement, attributeName)
    {
    }

    /// <summary>
    /// An empty effective domain is an error, and the info always shows the effective host, even
    /// when it is empty.
    /// </summary>
    protected override void Validate(ref string validateError, ref string validateInfo)
    {
        if (ValueEffective == "") validateError = "Domain Name not defined!";
        validateInfo = ValueEffective;
    }

    protected override void ValueEditWrite(string text, ref string error)
    {
        ValueNative = text;
        // The whole structure is revalidated after the change, and AttributeDirectoryDest.Validate
        // is one check that reads the domain.
        ElementStructure.Validate();
    }

    protected override string FormatEffective()
    {
        // An empty value stays empty. Otherwise the value is turned into a URL and only its host
        // is kept, dropping scheme, port and path. A value that Uri cannot parse throws
        // UriFormatException.
        if (ValueNative == "") return "";
        string urlHtml = Utils.StringToUri(ValueNative);
        Uri uri = new Uri(urlHtml);
        return uri.Host;
    }
}

public class AttributeOutputDirectory : AttributeStructureBase
{
    public AttributeOutputDirectory(XmlElement xmlElement, string attributeName) : base(xmlElement, attributeName)
    {
    }

    public ExecuteDirectoryDialog ExecuteDirectoryDialog
    {
        get { return new ExecuteDirectoryDialog(this, "Select the folder you want the compiled homepage"); }
    }

    public ExecuteDirectoryOpen ExecuteDirectoryOpen
    {
        get { return new ExecuteDirectoryOpen(this); }
    }

    protected override void Validate(ref string validateError, ref string validateInfo)
    {
        ValidateDirectory(ValueEffective, ref validateError, ref validateInfo);
    }

    protected override string FormatEffective()
    {
        // The structure file's effective name is the base against which the raw value is resolved.
        return FormatEffectiveDirectory(ElementStructure.Filename.ValueEffective, ValueNative);
    }

    /// <summary>
    /// Returns true at once when an output directory is set, without checking that it exists.
    /// Otherwise it proposes a directory from Utils.DirectoryTemp, built from the structure file's
    /// directory and the name Output. It creates and stores that directory only after the user
    /// confirms, and cancelling returns false.
    /// </summary>
    public bool DirectoryOutputCreate()
    {
        bool bValidated = false;
        if (ValueEffective != "")
        {
            bValidated = true;
        }
        else
        {
            string directoryStructure = Path.GetDirectoryName(ElementStructure.Filename.ValueEffective);
            string directoryOutput = Utils.DirectoryTemp(directoryStructure, "Output");
            if (MessageBox.Show(Utils.Translate("MessageBox.OutputDirectory", "Create directory {0} for output files?", directoryOutput), "Confirm", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                Directory.CreateDirectory(directoryOutput);
                ValueEditWrite(directoryOutput);
                bValidated = true;
            }
        }
        return bValidated;
    }
}

public class AttributeThemeFilenameSelect : AttributeStructureBase
{
    public AttributeThemeFilenameSelect(XmlElement xmlElement, string attributeName) : base(xmlElement, attributeName)
    {
    }

    public ExecuteFileDialog ExecuteFileDialog
    {
        get { return new ExecuteFileDialog(this, "Select Theme", "Theme Files (*.thm)|*.thm|All Files (*.*)|*.*"); }
    }

    public ExecuteDirectoryOpen ExecuteDirectoryOpen
    {
        get 
        { 
            return new ExecuteDirectoryOpen(this);
        }
    }

    public ExecuteMakeRelativeFilename ExecuteMakeRelative
    {
        get { return new ExecuteMakeRelativeFilename(this, ElementStructure.Filename); }
    }

    protected override void Validate(ref string validateError, ref string validateInfo)
    {
        // For an empty value, "Theme not defined!" replaces any error that ValidateFilename set.
        ValidateFilename(ValueEffective, ref validateError, ref validateInfo);
        if (ValueEffective == "") validateError = "Theme not defined!";
    }

    protected override string FormatEffective()
    {
        return FormatEffectiveFilename(ElementStructure.Filename.ValueEffective, ValueNative);
    }

    protected override void ValueEditWrite(string text, ref string error)
    {
        // The value is stored before the reload, so it stays even when ThemeReload throws, and the
        // exception message comes back through error instead.
        ValueNative = text;
        try
        {
            ElementTheme.ThemeReload(ElementStructure, ValueEffective);
        }
        catch (Exception e)
        {
            error = e.Message;
        }
    }
}
