/*
 * Holds application-wide options on an Options XML element: paths, a trial tick value, a product
 * key and a five-slot list of recently opened files, plus the licensing check. ProductKeyValidate
 * combines the stored or newly entered product key with a separate key file, read and written
 * through HtmlNavigator.ProductKey. It also sets the static Edition. Version, VersionByte and
 * Edition are static, so every instance shares them, and keys and key files are compared against
 * VersionByte.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Windows.Forms;

public class ElementOptions : ElementBase
{
    public const string XmlName = "Options";
    const string FilenameStructureDestAttributeName = "FilenameStructureDest";
    const string TemplateDirectoryContainerAttributeName = "TemplateDirectoryContainer";
    const string TemplateDirectoryTreeAttributeName = "TemplateDirectoryTree";
    const string TicksTrialAttributeName = "Ticks";
    public static string ProductKeyAttributeName { get { return "ProductKey"; } }
    const string ReopenFilenamesAttributePrefix = "ReopenFilename";

    public static string Version = "2004";
    /// <summary>
    /// During first-time key entry, a Trial key file whose version byte is lower than this is
    /// re-stamped with it. A stored product key must match it exactly.
    /// </summary>
    public static byte VersionByte = 3;
    /// <summary>
    /// Starts as Trial and is changed only by ProductKeyValidate, from the decoded key or the key
    /// file.
    /// </summary>
    public static Edition Edition = Edition.Trial;

    public ElementOptions(XmlElement xmlElement) : base(xmlElement)
    {
    }

    public ElementOptions(XmlDocument xmlDocument) : base(xmlDocument)
    {
    }

    // "..\Structures\Personal.frg"
    public string FilenameStructureDest 
    {
        get { return AttributeReadExplicit(FilenameStructureDestAttributeName); }
        set { AttributeWrite(FilenameStructureDestAttributeName, value); }
    }

    // "..\Templates\Container\"
    public string TemplateDirectoryContainer
    {
        get { return AttributeReadExplicit(TemplateDirectoryContainerAttributeName); }
        set { AttributeWrite(TemplateDirectoryContainerAttributeName, value); }
    }

    // "..\Templates\Tree\"
    public string TemplateDirectoryTree
    {
        get { return AttributeReadExplicit(TemplateDirectoryTreeAttributeName); }
        set { AttributeWrite(TemplateDirectoryTreeAttributeName, value); }
    }

    // "119231233"
    public string TicksTrial
    {
        get { return AttributeRead(TicksTrialAttributeName); }
        set { AttributeWrite(TicksTrialAttributeName, value); }
    }

    /// <summary>
    /// Returns a new wrapper on each access, and its reads and writes go straight to the ProductKey
    /// attribute of this element.
    /// </summary>
    public AttributeBase ProductKey
    {
        get { return new AttributeBase(XmlElement, ProductKeyAttributeName); }
    }

    /// <summary>
    /// Reads slots ReopenFilename0 to ReopenFilename4 into a new array, with slot 0 the most
    /// recent. Changing the returned array does not change the XML.
    /// </summary>
    public string[] ReopenFilenames
    {
        get
        {
            string sFilename0 = AttributeRead(ReopenFilenamesAttributePrefix + 0);
            string sFilename1 = AttributeRead(ReopenFilenamesAttributePrefix + 1);
            string sFilename2 = AttributeRead(ReopenFilenamesAttributePrefix + 2);
            string sFilename3 = AttributeRead(ReopenFilenamesAttributePrefix + 3);
            string sFilename4 = AttributeRead(ReopenFilenamesAttributePrefix + 4);
            return new string[] { sFilename0, sFilename1, sFilename2, sFilename3, sFilename4 };
        }
    }

    /// <summary>
    /// Moves filename to slot 0, pushes the rest down and drops whatever was in slot 4. With
    /// [a,b,c,d,e], adding c first closes its gap to give [a,b,d,e,""] and then inserts it, giving
    /// [c,a,b,d,e]. Adding f gives [f,a,b,c,d]. If filename is already in slot 0, nothing is
    /// written.
    /// </summary>
    public void ReopenFilenameAdd(string filename)
    {
        string[] names = ReopenFilenames;
        // A file further down the list leaves its old place, so it is listed once.
        int index = Array.IndexOf(names, filename);
        if (index > 0) {for (; index < 4; index++) names[index] = names[index + 1]; names[4] = "";}
        if (names[0] != filename)
        {
            names[4] = names[3];
            names[3] = names[2];
            names[2] = names[1];
            names[1] = names[0];
            names[0] = filename;
            AttributeWrite(ReopenFilenamesAttributePrefix + 0, names[0]);
            AttributeWrite(ReopenFilenamesAttributePrefix + 1, names[1]);
            AttributeWrite(ReopenFilenamesAttributePrefix + 2, names[2]);
            AttributeWrite(ReopenFilenamesAttributePrefix + 3, names[3]);
            AttributeWrite(ReopenFilenamesAttributePrefix + 4, names[4]);
        }
    }

    /// <summary>
    /// Returns true, and stores the key, only when licensing passes. With no stored key, the user
    /// is asked for one and a key file is created or updated. A stored key must carry the current
    /// VersionByte. A Trial edition then also needs a readable key file that is not expired.
    /// </summary>
    public bool ProductKeyValidate()
    {
        bool bValidated = false;
        string productKey = ProductKey.ValueNative;
        string keyFile;
        byte versionByte;
        Edition edition;
        bool bTrial;
        bool bUnlimited;
        int maxParseCount;
        long ticksExpireTrial;

        if (productKey == "")
        {
            // If the entry is empty, everything below is skipped and the method returns false.
            HtmlNavigator.WinFormProductKey.ShowDialogDirect(out productKey);
            if (productKey != "")
            {
                HtmlNavigator.ProductKey.DecodeKey(productKey, out versionByte, out edition, out bUnlimited, out maxParseCount, true);
                bValidated = true;
                ElementOptions.Edition = edition;

                // A key flagged unlimited is accepted only when an existing key file holds a
                // non-Trial edition. The edition then comes from the key file, not from the
                // entered key.
                if (bUnlimited)
                {
                    bValidated = false;
                    if (HtmlNavigator.ProductKey.KeyFileRead(out keyFile, false))
                    {
                        HtmlNavigator.ProductKey.DecodeTicks(keyFile, out versionByte, out edition, out bTrial, out ticksExpireTrial, true);
                        if (edition == Edition.Trial)
                        {
                            bValidated = false;
                            MessageBox.Show("To complete update, first install and register\r\nthe previous product!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        else
                        {
                            bValidated = true;
                            ElementOptions.Edition = edition;
                            keyFile = HtmlNavigator.ProductKey.EncodeTicks(ElementOptions.VersionByte, edition, false, DateTime.Now.Ticks); // Upgrade resets trial counter
                            HtmlNavigator.ProductKey.KeyFileWrite(keyFile);
                        }
                    }
                    else
                    {
                        bValidated = false;
                        MessageBox.Show("To complete update, first install and register\r\nthe previous product!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }            

                // For Trial, the key file is created if absent, or re-stamped with the current
                // version and time if an older version wrote it. A validated non-Trial edition is
                // recorded in a fresh key file instead.
                if (ElementOptions.Edition == Edition.Trial)
                {
                    if (HtmlNavigator.ProductKey.KeyFileRead(out keyFile, false))
                    {
                        HtmlNavigator.ProductKey.DecodeTicks(keyFile, out versionByte, out edition, out bTrial, out ticksExpireTrial, true);
                        if (versionByte < ElementOptions.VersionByte)
                        {
                            keyFile = HtmlNavigator.ProductKey.EncodeTicks(ElementOptions.VersionByte, edition, false, DateTime.Now.Ticks); // Upgrade resets trial counter
                            HtmlNavigator.ProductKey.KeyFileWrite(keyFile);
                        }
                    }
                    else
                    {
                        keyFile = HtmlNavigator.ProductKey.EncodeTicks(ElementOptions.VersionByte, edition, false, DateTime.Now.Ticks);
                        HtmlNavigator.ProductKey.KeyFileWrite(keyFile);
                    }
                }
                else if (bValidated)
                {
                    keyFile = HtmlNavigator.ProductKey.EncodeTicks(ElementOptions.VersionByte, ElementOptions.Edition, false, DateTime.Now.Ticks);
                    HtmlNavigator.ProductKey.KeyFileWrite(keyFile);
                }
            }
        }
        else
        {
            // A stored key is accepted only when its version byte equals VersionByte exactly, so
            // both older and newer keys fail.
            HtmlNavigator.ProductKey.DecodeKey(productKey, out versionByte, out edition, out bUnlimited, out maxParseCount, true);
            if (versionByte == ElementOptions.VersionByte)
            {
                bValidated = true;
                ElementOptions.Edition = edition;
            }
            else
            {
                bValidated = false;
                MessageBox.Show("Invalid product key!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Trial check: the key file must be readable, TrialExpired must report its ticks as not
        // expired, and its trial flag must be unset.
        if (bValidated)
        {
            HtmlNavigator.ProductKey.DecodeKey(productKey, out versionByte, out edition, out bUnlimited, out maxParseCount, true);
            if (ElementOptions.Edition == Edition.Trial)
            {
                if (HtmlNavigator.ProductKey.KeyFileRead(out keyFile, true))
                {
                    HtmlNavigator.ProductKey.DecodeTicks(keyFile, out versionByte, out edition, out bTrial, out ticksExpireTrial, true);
                    if (HtmlNavigator.ProductKey.TrialExpired(ticksExpireTrial) || bTrial)
                    {
                        bValidated = false;
                        // Writes the key file back with the flag set and the same ticks. Later
                        // runs then fail on the flag even when the tick test alone would pass.
                        keyFile = HtmlNavigator.ProductKey.EncodeTicks(ElementOptions.VersionByte, edition, true, ticksExpireTrial);
                        HtmlNavigator.ProductKey.KeyFileWrite(keyFile);
                        MessageBox.Show(string.Format("HtmlNavigator {0} trial periode of 30 days has expired! Please Contact\r\nyour distributor or www.pelvono.com for updates. Thanks for your interest in\r\nour products.", ElementOptions.Version), "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    // When KeyFileRead returns false, the Trial check fails.
                    bValidated = false;
                }
            }
        }

        // Because the key is saved only on success, a rejected key leaves the stored value
        // unchanged, and the next call prompts again if that value was empty.
        if (bValidated) ProductKey.ValueNative = productKey;
        return bValidated;
    }
}
