/*
 * Defines the theme element classes and the attributes that point at theme files. Each theme
 * variant uses the XML name Theme and exposes its image files as AttributeThemeFilenameImage
 * wrappers. These attributes find their theme through the element that carries them. They resolve
 * their paths against that theme's own file rather than the structure file.
 */
using System.Xml;
using System.Windows.Forms;
using System.Resources;
using System.Security.Cryptography;

public class ElementThemeDefault : ElementTheme
{
    /// <summary>
    /// Every variant hides XmlName with the same value, so the element name alone does not tell the
    /// variants apart. ExecuteThemeReset distinguishes them by their CLR type instead.
    /// </summary>
    public new const string XmlName = "Theme";
    /// <summary>
    /// Attribute names such as FilenameHeader recur across variants, so a theme element read as
    /// another variant sees the same stored header path.
    /// </summary>
    private const string AttributeNameFilenameHeader = "FilenameHeader";
    private const string AttributeNameFilenameLogo = "FilenameLogo";

    public ElementThemeDefault(XmlElement xmlElement) : base(xmlElement)
    {
    }

    public AttributeThemeFilenameImage AttributeFilenameHeader
    {
        get { return new AttributeThemeFilenameImage(XmlElement, AttributeNameFilenameHeader); }
    }

    public AttributeThemeFilenameImage AttributeFilenameLogo
    {
        get { return new AttributeThemeFilenameImage(XmlElement, AttributeNameFilenameLogo); }
    }
}

/// <summary>
/// Declares no image attributes of its own, only the inherited ElementTheme members.
/// </summary>
public class ElementThemeSimple : ElementTheme
{
    public new const string XmlName = "Theme";

    public ElementThemeSimple(XmlElement xmlElement) : base(xmlElement)
    {
    }
}

public class ElementThemeSpace : ElementTheme
{
    public new const string XmlName = "Theme";
    private const string AttributeNameFilenameHeader = "FilenameHeader";
    private const string AttributeNameFilenameFooter = "FilenameFooter";
    private const string AttributeNameFilenameNavigator = "FilenameNavigator";

    public ElementThemeSpace(XmlElement xmlElement) : base(xmlElement)
    {
    }

    public AttributeThemeFilenameImage AttributeFilenameHeader
    {
        get { return new AttributeThemeFilenameImage(XmlElement, AttributeNameFilenameHeader); }
    }

    public AttributeThemeFilenameImage AttributeFilenameFooter
    {
        get { return new AttributeThemeFilenameImage(XmlElement, AttributeNameFilenameFooter); }
    }

    public AttributeThemeFilenameImage AttributeFilenameNavigator
    {
        get { return new AttributeThemeFilenameImage(XmlElement, AttributeNameFilenameNavigator); }
    }
}

public class ElementThemeFire : ElementTheme
{
    public new const string XmlName = "Theme";
    private const string AttributeNameFilenameHeader = "FilenameHeader";
    private const string AttributeNameFilenameFooter = "FilenameFooter";

    public ElementThemeFire(XmlElement xmlElement) : base(xmlElement)
    {
    }

    public AttributeThemeFilenameImage AttributeFilenameHeader
    {
        get { return new AttributeThemeFilenameImage(XmlElement, AttributeNameFilenameHeader); }
    }

    public AttributeThemeFilenameImage AttributeFilenameFooter
    {
        get { return new AttributeThemeFilenameImage(XmlElement, AttributeNameFilenameFooter); }
    }
}

public class ElementThemeFlower : ElementTheme
{
    public new const string XmlName = "Theme";
    private const string AttributeNameFilenameLogo = "FilenameLogo";
    private const string AttributeNameFilenameHeader = "FilenameHeader";
    private const string AttributeNameFilenameFlower = "FilenameFlower";
    private const string AttributeNameFilenameFooter = "FilenameFooter";

    public ElementThemeFlower(XmlElement xmlElement) : base(xmlElement)
    {
    }

    public AttributeThemeFilenameImage AttributeFilenameLogo
    {
        get { return new AttributeThemeFilenameImage(XmlElement, AttributeNameFilenameLogo); }
    }

    public AttributeThemeFilenameImage AttributeFilenameHeader
    {
        get { return new AttributeThemeFilenameImage(XmlElement, AttributeNameFilenameHeader); }
    }

    public AttributeThemeFilenameImage AttributeFilenameFlower
    {
        get { return new AttributeThemeFilenameImage(XmlElement, AttributeNameFilenameFlower); }
    }

    public AttributeThemeFilenameImage AttributeFilenameFooter
    {
        get { return new AttributeThemeFilenameImage(XmlElement, AttributeNameFilenameFooter); }
    }
}

public class AttributeThemeBase : AttributeStructureBase
{
    public AttributeThemeBase(XmlElement xmlElement, string attributeName) : base(xmlElement, attributeName)
    {
    }

    /// <summary>
    /// Hides the inherited member. The XPath "." selects the element that carries this attribute,
    /// and that element becomes the theme. The "as" cast gives null when the element is not a
    /// theme.
    /// </summary>
    public new ElementTheme ElementTheme
    {
        get
        {
            string xPath = ElementBase.XPathBuilder(".");
            XmlElement xmlElement = XmlElement.SelectSingleNode(xPath) as XmlElement;
            return ElementBase.ElementCreate(xmlElement) as ElementTheme;
        }
    }
}

public class AttributeThemeFilenameImage : AttributeThemeBase
{
    public AttributeThemeFilenameImage(XmlElement xmlElement, string attributeName) : base(xmlElement, attributeName)
    {
    }

    /// <summary>
    /// Each access creates a new command bound to this attribute.
    /// </summary>
    public ExecuteMsPaint ExecuteMsPaint
    {
        get { return new ExecuteMsPaint(this); }
    }

    protected override void Validate(ref string validateError, ref string validateInfo)
    {
        // Only ValidateFilename runs, and no extra empty-value message is added, unlike in
        // AttributeThemeFilenameSelect.
        ValidateFilename(ValueEffective, ref validateError, ref validateInfo);
    }

    /// <summary>
    /// The base for the raw value is the owning theme's effective file name, not the structure
    /// file.
    /// </summary>
    protected override string FormatEffective()
    {
        return AttributeBase.FormatEffectiveFilename(ElementTheme.Filename.ValueEffective, ValueNative);
    }
}

/// <summary>
/// Uses the same theme lookup and path base as the image attribute, but offers a file-open command
/// instead of the paint command.
/// </summary>
public class AttributeThemeFilenameHtml : AttributeThemeBase
{
    public AttributeThemeFilenameHtml(XmlElement xmlElement, string attributeName) : base(xmlElement, attributeName)
    {
    }

    public ExecuteFileOpen ExecuteFileOpen
    {
        get { return new ExecuteFileOpen(this); }
    }

    protected override void Validate(ref string validateError, ref string validateInfo)
    {
        ValidateFilename(ValueEffective, ref validateError, ref validateInfo);
    }

    protected override string FormatEffective()
    {
        return AttributeBase.FormatEffectiveFilename(ElementTheme.Filename.ValueEffective, ValueNative);
    }
}
