/*
 * Models a page node in the structure XML: its title, destination directory, content file
 * attributes and nested child pages. It also defines how the content path and the destination
 * directory are interpreted. AttributeDirectoryDest reduces its stored value to the directory part
 * and reports "." for the root.
 */
using System;
using System.Resources;
using System.Xml;

public class ElementPageSource : ElementStructureBase
{
    public new const string XmlName = "Page";

    public ElementPageSource(XmlElement xmlElement) : base(xmlElement)
    {
    }

    /// <summary>
    /// The XML attribute names differ from the property names: TitleNavigation is stored in Text
    /// and ContentFilename in FilenameSource.
    /// </summary>
    public static string TitleNavigationAttributeName { get { return "Text"; } }
    public static string TitleDocumentAttributeName { get { return "TitleDocument"; } }
    public static string DirectoryDestAttributeName { get { return "DirectoryDest"; } }
    public static string ContentFilenameAttributeName { get { return "FilenameSource"; } }

    public AttributeBase TitleNavigation
    {
        get { return new AttributeBase(XmlElement, TitleNavigationAttributeName); }
    }

    public AttributeBase TitleDocument
    {
        get { return new AttributeBase(XmlElement, TitleDocumentAttributeName); }
    }

    public AttributeDirectoryDest DirectoryDest
    {
        get { return new AttributeDirectoryDest(XmlElement, DirectoryDestAttributeName); }
    }

    public AttributeContentFilename ContentFilename
    {
        get { return new AttributeContentFilename(XmlElement, ContentFilenameAttributeName); }
    }

    public ElementPageSource[] Pages
    {
        get { return SelectElements(typeof(ElementPageSource)) as ElementPageSource[]; }
    }

    public ElementPageSource PageAppend()
    {
        return ElementAppend(typeof(ElementPageSource)) as ElementPageSource;
    }

    public ElementPageSource PageAppend(Position position, ElementPageSource elementPageRef)
    {
        return ElementAppend(typeof(ElementPageSource), position, elementPageRef) as ElementPageSource;
    }

    // "http://www.test.com" <--> "."
    public bool IsRoot
    {
        get 
        {
            // Resolves the destination directory against a fixed placeholder base. Only a value
            // that resolves back to the base itself, such as ".", counts as root.
            return Utils.UriAbsFilename("http://test.com/", DirectoryDest.ValueEffective) == "http://test.com/";
        }
    }

    /// <summary>
    /// Reads the owning structure's current Filename as the source directory, so it must run before
    /// that Filename changes. The content file name is rebased from that directory to the target
    /// file's directory.
    /// </summary>
    public virtual void SaveAs(string filename)
    {
        string filenameSource = Utils.FilenameToDirectory(ElementStructure.Filename.ValueEffective);
        string filenameDest = Utils.FilenameToDirectory(filename);
        ContentFilename.ValueNative = Utils.TransformFilename(ContentFilename.ValueNative, filenameSource, filenameDest);
    }
}

public class AttributeDirectoryDest : AttributeStructureBase
{
    public AttributeDirectoryDest(XmlElement xmlElement, string attributeName) : base(xmlElement, attributeName)
    {
    }

    /// <summary>
    /// With a domain name, the info is the full address on that host. Without one, only the
    /// resolved path is shown, so "docs/" gives "/docs/".
    /// </summary>
    protected override void Validate(ref string validateError, ref string validateInfo)
    {
        if (ElementStructure.DomainName.ValueEffective != "")
        {
            Uri uri = new Uri(new Uri("http://" + ElementStructure.DomainName.ValueEffective), ValueEffective);
            validateInfo = uri.AbsoluteUri;
        }
        else
        {
            Uri uri = new Uri(new Uri("http://www.test.com"), ValueEffective);
            validateInfo = uri.AbsolutePath;
        }
    }

    protected override string FormatEffective()
    {
        string dir = Utils.UriDirectory(ValueNative);
        // IsRoot and ElementStructureSource.ValidateBeforeBuild both match on this mapping of an
        // empty directory to ".".
        if (dir == "") dir = ".";
        return dir;
    }

    protected override void ValueEditWrite(string text, ref string error)
    {
        ValueNative = text;
        if (ValueNative.ToUpper().StartsWith("WWW."))
            System.Windows.Forms.MessageBox.Show("Use the filed 'Domain name' to change the host.", "Information", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
        if (ValueNative.ToUpper().StartsWith("HTTP:"))
            System.Windows.Forms.MessageBox.Show("Use the filed 'Domain name' to change the host.", "Information", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
    }
}
