/*
 * Gives an attribute access to the structure source element that encloses its XML element, or is
 * that element, through an XPath ancestor-or-self lookup.
 */
using System;
using System.Xml;

public class AttributeStructureBase : AttributeBase
	{
	public AttributeStructureBase(XmlElement xmlElement, String attributeName) : base(xmlElement, attributeName)
		{
		}

	public ElementStructureSource ElementStructure
		{
		get
			{
			String xpath = ElementBase.XPathBuilder("ancestor::{0}|.", typeof(ElementStructureSource));
			XmlElement xmlSearchedElement = this.XmlElement.SelectSingleNode(xpath) as XmlElement;
			return ElementBase.ElementCreate(xmlSearchedElement) as ElementStructureSource;
			}
		}
	}
