/*
 * Theme filename attribute: validation checks the effective value as a filename, and the effective
 * form combines the raw value with the owning structure's effective filename.
 */
using System;
using System.Xml;

public class AttributeThemeFilename : AttributeStructureBase
	{
	public AttributeThemeFilename(XmlElement xmlElement, String attributeName) : base(xmlElement, attributeName)
		{
		}

	protected override void Validate(ref String validateError, ref String validateInfo)
		{
		ValidateFilename(this.ValueEffective, ref validateError, ref validateInfo);
		}

	protected override String FormatEffective()
		{
		return FormatEffectiveFilename(this.ElementStructure.Filename.ValueEffective, this.ValueNative);
		}
	}
