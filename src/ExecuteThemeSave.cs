/*
 * Commands on a theme element. Saving writes the theme's XML to the file the theme names.
 * Resetting extracts the theme's original files from an archive beside the program. The save
 * copies the element into a new XmlDocument and puts the Filename attribute back afterwards.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.Security.Cryptography;

public class ExecuteThemeSave : ExecuteStructureBase
{
    private ElementTheme elementTheme;
    public ElementTheme ElementTheme { get { return elementTheme; } }

    public ExecuteThemeSave(ElementTheme elementTheme) : base(elementTheme.XmlElement)
    {
        this.elementTheme = elementTheme;
    }

    public override void Execute()
    {
        try
        {
            XmlDocument xmlDocument = new XmlDocument();
            // The raw value is kept so that the finally block can restore the attribute after it
            // is removed.
            string value = ElementTheme.Filename.ValueNative;
            try
            {
                // The target path must be read before RemoveAttribute drops it from the element.
                // Removing it keeps the saved file from containing its own path.
                string filename = ElementTheme.Filename.ValueEffective;
                ElementTheme.Filename.RemoveAttribute();
                ElementTheme.ValidateClear();
                xmlDocument.InnerXml = ElementTheme.XmlElement.OuterXml;
                xmlDocument.Save(filename);
            }
            finally
            {
                ElementTheme.Filename.ValueNative = value;
            }
        }
        catch (Exception e)
        {
            // Any failure, including file errors from Save, ends here as a message box instead of
            // propagating.
            MessageBox.Show(string.Format("Could not save theme! {0}", e.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}

public class ExecuteThemeReset : ExecuteBase
{
    private ElementTheme elementTheme;
    public ElementTheme ElementTheme { get { return elementTheme; } }

    public ExecuteThemeReset(ElementTheme elementTheme)
    {
        this.elementTheme = elementTheme;
    }

    public override void Execute()
    {
        string filename = ElementTheme.Filename.ValueEffective;
        string directory = Utils.UriAbsDirectory(filename, "");
        string dirParent = Utils.UriAbsDirectory(filename, "..");
        if (MessageBox.Show(Utils.Translate("MessageBox", "Reset theme '{0}' to original? Changes to theme will be lost!", directory + "*.*"), "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
        {
            string dirZip = "";
            // The archive folder is chosen by concrete theme type. For any other theme type dirZip
            // stays empty, and nothing is extracted even after confirmation.
            if (ElementTheme is ElementThemeDefault) dirZip = "Theme Default\\";
            if (ElementTheme is ElementThemeSimple) dirZip = "Theme Simple\\";
            if (ElementTheme is ElementThemeFire) dirZip = "Theme Fire\\";
            if (ElementTheme is ElementThemeSpace) dirZip = "Theme Space\\";
            if (ElementTheme is ElementThemeFlower) dirZip = "Theme Flower\\";
            if (dirZip != "")
            {
                string filenameArchive = Utils.UriAbsFilename(Utils.MyDirectory(), "Theme.zip");
                string filenamesAndWildcards = dirZip + "*.*";
                // Entries matching the folder pattern are extracted under the parent of the theme
                // file's directory.
                Utils.UnzipArchive(filenameArchive, dirParent, filenamesAndWildcards);
            }
        }
    }
}
