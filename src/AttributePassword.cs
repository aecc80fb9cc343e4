/*
 * Stores a password attribute in a reversible encoded form. On write, each character's low byte is
 * XORed with a fixed key byte and the result is URL-encoded. The effective value undoes both steps
 * in reverse order.
 */
using System.Resources;
using System.Xml;
using System.Security.Cryptography;

public class AttributePassword : AttributeBase
{
    public AttributePassword(XmlElement xmlElement, string attributeName) : base(xmlElement, attributeName)
    {
    }

    protected override string FormatEffective()
    {
        // URL-decoding must come first because URL-encoding was the last step on write. XOR with
        // the same byte then restores each character.
        string passwordEncoded = System.Web.HttpUtility.UrlDecode(ValueNative);
        string passwordInclear = "";
        foreach (char c in passwordEncoded.ToCharArray())
        {
            passwordInclear += (char)(((byte)c) ^ (byte)'M' /*0x4D*/);
        }
        return passwordInclear;
    }

    protected override string FormatDisplay()
    {
        return ValueEffective;
    }

    protected override void ValueEditWrite(string text, ref string error)
    {
        string passwordEncoded = "";
        foreach (char c in text.ToCharArray())
        {
            passwordEncoded += (char)(((byte)c) ^ (byte)'M' /*0x4D*/);
        }
        passwordEncoded = System.Web.HttpUtility.UrlEncode(passwordEncoded);
        ValueNative = passwordEncoded;
    }
}
