/*
 * Holds the XML element a command works on and finds its enclosing structure source element.
 */
using System;
using System.Xml;

public class ExecuteStructureBase : ExecuteBase
	{
	XmlElement xmlElement;
	public XmlElement XmlElement { get { return xmlElement; } }

	public ExecuteStructureBase(XmlElement xmlElement)
		{
		this.xmlElement = xmlElement;
		}

	public ElementStructureSource ElementStructure
		{
		get
			{
			// Ancestors come before the node in document order, so the outermost match wins, and
			// '.' makes the element itself the fallback.
			String xpath = ElementBase.XPathBuilder("ancestor::{0}|.", typeof(ElementStructureSource));
			XmlElement xmlSearchedElement = this.XmlElement.SelectSingleNode(xpath) as XmlElement;
			return ElementBase.ElementCreate(xmlSearchedElement) as ElementStructureSource;
			}
		}
	}
