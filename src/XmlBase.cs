/*
 * Object wrappers over an XmlDocument, which remains the only store of data. AttributeBase binds
 * one named attribute of an element. It reads a missing attribute as an empty string and creates
 * the attribute on write. Subclasses override its display, edit and validation hooks, and
 * validation results are stored back as companion attributes named <name>_ValidateError and
 * <name>_ValidateInfo. ElementBase binds an element whose tag must match the name mapped from the
 * wrapper's type, creates wrappers from tag names, builds XPath queries from types, appends child
 * elements, and uses reflection over its public properties to validate attributes and nested
 * element arrays.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.Reflection;
using System.Collections;
using System.IO;

public class AttributeBase
{
	private XmlElement xmlElement;
	private string attributeName;

	public XmlElement XmlElement		{ get { return xmlElement; } }
	public string AttributeName			{ get { return attributeName; } }
	
	public AttributeBase(XmlElement xmlElement, string attributeName)
	{
		this.xmlElement = xmlElement;
		this.attributeName = attributeName;
	}
	
	//----------
	
	public string ValueNative 
	{ 
		get	
		{ 
			return AttributeRead(AttributeName); 
		} 
		set
		{ 
			AttributeWrite(AttributeName, value);
		}
	}

	public string ValueDisplay 
	{ 
		get	
		{ 
			return FormatDisplay(); 
		} 
	}
	
	public string ValueEffective 
	{ 
		get	
		{ 
			return FormatEffective(); 
		} 
	}
	
	public string ValueEdit 
	{ 
		get	
		{ 
			return FormatEdit(); 
		} 
	}

	//----------
	
	public string ValidateError 
	{ 
		// Reads the companion attribute written by Validate; it is empty if Validate has not run
		// or after ValidateClear.
		get	
		{ 
			return AttributeRead(AttributeName+"_ValidateError"); 
		} 
	}

	public string ValidateInfo 
	{ 
		get	
		{ 
			return AttributeRead(AttributeName+"_ValidateInfo"); 
		} 
	}

	//----------
	
	public void ValueEditWrite(string text)
	{
		string error = "";
		
		ValueEditWrite(text, ref error);
		
		// Success means the error is left exactly "", so an override that sets it to null is
		// treated as an error.
		if (error != "")
		{
			MessageBox.Show(error, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
		else
		{
			Validate();
		}
	}

	//----------
	
	private string AttributeRead(string attributeName)
	{
		string value = "";

		// check for defined
		if (this.XmlElement.Attributes[attributeName] != null)
		{
			value = XmlElement.Attributes[attributeName].Value;
		}
		
		return value;
	}

	private void AttributeWrite(string attributeName, string value)
	{
		// check for defined
		if (XmlElement.Attributes[attributeName] == null)
		{	
			// A missing attribute is created on the first write, so even writing an empty string
			// adds the attribute to the element.
			XmlAttribute attribute = this.XmlElement.OwnerDocument.CreateAttribute(attributeName);
			attribute.Value = value;
			XmlElement.Attributes.Append(attribute);
		}
		else
		{
			XmlElement.Attributes[attributeName].Value = value;
		}
	}
	
	//----------
	
	public void Validate()
	{
		// Both companion attributes are written even when empty: validating attribute "Path"
		// always leaves "Path_ValidateError" and "Path_ValidateInfo" on the element.
		string validateError = "";
		string validateInfo = "";
		
		Validate(ref	validateError, ref validateInfo);
		
		AttributeWrite(AttributeName+"_ValidateError", validateError);
		AttributeWrite(AttributeName+"_ValidateInfo", validateInfo);
	}
	
	public void ValidateClear()
	{
		// XmlElement.RemoveAttribute does nothing when the attribute is absent, so clearing twice
		// is harmless.
		XmlElement.RemoveAttribute(AttributeName+"_ValidateError");
		XmlElement.RemoveAttribute(AttributeName+"_ValidateInfo");
	}
	
	//----------
	
	protected virtual void ValueEditWrite(string text, ref string error)
	{
		ValueNative = text;
	}
	
	protected virtual string FormatDisplay()
	{
		return ValueNative;
	}
	
	protected virtual string FormatEffective()
	{
		return ValueNative;
	}
	
	protected virtual string FormatEdit()
	{
		return ValueNative;
	}
	
	protected virtual void Validate(ref string validateError, ref string validateInfo)
	{
		validateError = "";
		validateInfo = "";
	}

	//----------
	
	public void RemoveAttribute()
	{
		XmlElement.RemoveAttribute(AttributeName);
	}
	
	//----------
	
	protected static void ValidateFilename(string valueEffective, ref string validateError, ref string validateInfo)
	{
		// An empty value sets neither error nor info and leaves both refs as the caller passed
		// them.
		if (valueEffective != "")
		{
			if (!File.Exists(valueEffective))
			{
				// For example, a missing "a.txt" yields the error "a.txt - (File does not
				// exist!)".
				validateError = valueEffective + " - (File does not exist!)";
			}
			else
			{
				validateInfo = valueEffective;
			}
		}
	}

	protected static void ValidateDirectory(string valueEffective, ref string validateError, ref string validateInfo)
	{
		if (valueEffective != "")
		{
			if (!Directory.Exists(valueEffective))
			{
				validateError = valueEffective + " - (Directory does not exist!)";
			}
			else
			{
				validateInfo = valueEffective;
			}
		}
	}
	
	//----------
	
	protected static string FormatEffectiveFilename(string uriBase, string valueNative)
	{
		if (valueNative == "")
		{
			return "";
		}
		else
		{
			// A relative valueNative is resolved against uriBase; an empty one stays empty instead
			// of resolving to uriBase itself.
			return Utils.UriAbsFilename(uriBase, valueNative);
		}
	}
	
	protected static string FormatEffectiveDirectory(string uriBase, string valueNative)
	{
		if (valueNative == "")
		{
			return "";
		}
		else
		{
			return Utils.UriAbsDirectory(uriBase, valueNative);
		}
	}
}

//------------------------------------------------------------------------------

public class AttributeBoolBase : AttributeBase
{
	public AttributeBoolBase(XmlElement xmlElement, string attributeName) : base(xmlElement, attributeName)
	{
	}
	
	public bool ValueNativeBool 
	{ 
		get	
		{ 
			// Any stored value other than "1", including empty or "true", reads as false.
			return ValueNative == "1"; 
		} 
		set
		{
			if (value)
			{
				ValueNative = "1";
			}
			else
			{
				ValueNative = "0";
			}
		}
	}
	
	protected override void ValueEditWrite(string text, ref string error)
	{
		// TRUE and FALSE are matched case-insensitively; other text such as "yes" stores an empty
		// string, which reads back as false, and no error is reported.
		string bool_value = "";
		
		if (text == "1") {bool_value = "1";}
		if (text == "0") {bool_value = "0";}
		if (text.ToUpper() == "TRUE") {bool_value = "1";}
		if (text.ToUpper() == "FALSE") {bool_value = "0";}
		
		ValueNative = bool_value;
	}
	
	protected override string FormatDisplay()
	{
		if (ValueNativeBool)
		{
			return "True";
		}
		else
		{
			return "False";
		}
	}
}

//------------------------------------------------------------------------------

public class ElementBase
{
	public 	const string XmlName = "ElementBase";
	private XmlElement xmlElement = null;
	
	public XmlElement XmlElement	
	{ 
		get { return xmlElement; }
		set
		{
			// The check uses the name mapped from the runtime type, so any of the theme types
			// accepts a "Theme" element.
			if (value.Name != ElementToXmlName())
			{
				throw new System.Exception("XmlElement type wrong! ("+value.Name+", "+this.ElementToXmlName()+")");
			}
			xmlElement = value; 
		}
	}
	
	//----------
	
	public ElementBase(XmlElement xmlElement)
	{
		XmlElement = xmlElement;
	}
	
	public ElementBase(XmlDocument xmlDocument)
	{
		if (xmlDocument.DocumentElement == null)
		{
			// An empty document gets a root element named for this wrapper's type, so the tag
			// check in the setter passes.
			XmlElement xmlElement = xmlDocument.CreateElement(ElementToXmlName());
			xmlDocument.AppendChild(xmlElement);
		}
		XmlElement = xmlDocument.DocumentElement;
	}
	
	//----------
	
	public static ElementBase ElementCreate(XmlElement xmlElement)
	{
		if (xmlElement != null)
		{
			// Each tag maps to exactly one wrapper: "Theme" always becomes ElementTheme, never one
			// of the other theme types listed in ElementToXmlName, and unknown tags or null return
			// null.
			if (xmlElement.Name == XmlName) 				return new ElementBase(xmlElement);
			
			if (xmlElement.Name == "Structure") 			return new ElementStructureSource(xmlElement);
			if (xmlElement.Name == "Page") 				return new ElementPageSource(xmlElement);
			if (xmlElement.Name == "Options") 				return new ElementOptions(xmlElement);
			if (xmlElement.Name == "Theme") 				return new ElementTheme(xmlElement);
		}
		
		return null;
	}
	
	public static ElementBase ElementCreate(XmlElement xmlElement, Type typeExpected)
	{
		Utils.TypeChk(typeof(ElementBase), typeExpected);
		
		ElementBase element = ElementCreate(xmlElement);
		
		// The types must match exactly, not by assignability: asking for ElementThemeSimple on a
		// "Theme" element fails, because ElementCreate returns ElementTheme.
		if (element == null || element.GetType() != typeExpected)
		{
			string typeName = element == null ? "null" : element.GetType().Name;
			string message = string.Format("Created Element is Wrong Type! Type={0} Expected={1}", typeName, typeExpected.Name);
			Utils.ErrorLog(message);
			throw new Exception(message);
		}
		
		return element;
	}

	//----------
	
	public string ElementToXmlName()
	{
		return ElementToXmlName(this.GetType());
	}
	
	public static string ElementToXmlName(Type type)
	{
		Utils.TypeChk(typeof(ElementBase), type);
		                                               
		// Several theme types share the "Theme" tag, so this mapping cannot be reversed uniquely,
		// and ElementCreate resolves the shared tag to ElementTheme.
		if (type == typeof(ElementBase)) 				return ElementBase.XmlName;

		if (type == typeof(ElementStructureSource)) 	return "Structure";
		if (type == typeof(ElementPageSource)) 			return "Page";
		if (type == typeof(ElementOptions)) 			return "Options";
		if (type == typeof(ElementTheme)) 				return "Theme";
		if (type == typeof(ElementThemeDefault)) 		return "Theme";
		if (type == typeof(ElementThemeSimple)) 		return "Theme";
		if (type == typeof(ElementThemeFire)) 			return "Theme";
		if (type == typeof(ElementThemeSpace)) 			return "Theme";
		if (type == typeof(ElementThemeFlower)) 		return "Theme";

		string message = string.Format("Element name for '{0}' unknown!", type.Name);
		Utils.ErrorLog(message);
		throw new Exception(message);
	}
	
	//----------
	
	public ElementBase ElementParent()
	{
		return ElementCreate(this.XmlElement.ParentNode as XmlElement);
	}
	
	public static string XPathBuilder(string xPath)
	{
		return XPathBuilder(xPath, new Type[] {});
	}
	
	public static string XPathBuilder(string xPath, Type type)
	{
		return XPathBuilder(xPath, new Type[] {type});
	}
	
	/// <summary>
	/// Replaces the {0}, {1} placeholders with tag names in order: "{0}/{1}" with
	/// ElementStructureSource and ElementPageSource gives "Structure/Page".
	/// </summary>
	public static string XPathBuilder(string xPath, Type[] types)
	{
		ArrayList list = new ArrayList();
		
		foreach (Type type in types)
		{
			Utils.TypeChk(typeof(ElementBase), type);
			list.Add(ElementToXmlName(type));
		}
		
		return string.Format(xPath, list.ToArray());
	}

	//----------
	
	protected string AttributeRead(string name)
	{
		string value = "";

		// check for defined
		if (this.xmlElement.Attributes[name] != null)
		{
			value = xmlElement.Attributes[name].Value;
		}
		
		return value;
	}

	/// <summary>
	/// Unlike AttributeRead, a missing attribute throws here instead of reading as empty, which
	/// lets callers tell an absent attribute from an empty one.
	/// </summary>
	protected string AttributeReadExplicit(string name)
	{
		// check for defined
		if (this.xmlElement.Attributes[name] != null)
		{
			return xmlElement.Attributes[name].Value;
		}
		else
		{
			throw new Exception(this.GetType().Name+" attribute "+name+" doesn't exist!");
		}
	}

	protected void AttributeWrite(string name, string value)
	{
		// check for defined
		if (this.xmlElement.Attributes[name] == null)
		{	
			XmlAttribute attribute = this.xmlElement.OwnerDocument.CreateAttribute(name);
			attribute.Value = value;
			xmlElement.Attributes.Append(attribute);
		}
		else
		{
			xmlElement.Attributes[name].Value = value;
		}
	}
	
	//----------
	
	protected ElementBase ElementAppend(Type type)
	{
		Utils.TypeChk(typeof(ElementBase), type);
		
		XmlElement element = this.xmlElement.OwnerDocument.CreateElement(ElementToXmlName(type));
		xmlElement.AppendChild(element);
		// The new element is wrapped through ElementCreate with an exact type check, so the result
		// is of the requested type or an exception is thrown.
		return ElementCreate(element, type);
	}

	protected ElementBase ElementAppend(Type type, Position position, ElementBase elementRef)
	{
		if (type.IsSubclassOf(typeof(ElementBase)))
		{
			XmlElement element = this.xmlElement.OwnerDocument.CreateElement(ElementToXmlName(type));
			
			// Before and After insert elementRef's new sibling under this element, so elementRef
			// must be a direct child; Into nests inside elementRef; any other value appends at the
			// end.
			switch (position)
			{
		    	case Position.Before:
		        		xmlElement.InsertBefore(element, elementRef.XmlElement);
		        	break;
		    	case Position.After:
		        		xmlElement.InsertAfter(element, elementRef.XmlElement);
		        	break;
		    	case Position.Into:
		        		elementRef.XmlElement.AppendChild(element);
		        	break;
		    	default:
		        		xmlElement.AppendChild(element);
		        	break;
			}
			
			return ElementCreate(element, type);
		}
		else
		{
			throw new Exception(type.Name+" is not Element type!");
		}
	}
	
	//----------
	
	public void RemoveXmlElement()
	{
		// A detached element is left unchanged, and the wrapper still holds its XmlElement;
		// TreeNodeBase.Synchronize treats a detached element as deleted.
		if (xmlElement.ParentNode != null)
		{
			xmlElement.ParentNode.RemoveChild(xmlElement);
		}
	}

	//----------
	
	public XmlNodeList SelectXmlElements(Type type)
	{
		// A bare tag name selects direct children only, while SelectXmlElementsAll adds "//" and
		// so searches the whole owner document, not just under this element.
		return XmlElement.SelectNodes(ElementToXmlName(type));
	}
	
	public XmlNodeList SelectXmlElementsAll(Type type)
	{
		return XmlElement.SelectNodes("//" + ElementToXmlName(type));
	}
	
	public XmlElement SelectSingleXmlElement(Type type)
	{
		return XmlElement.SelectSingleNode(ElementToXmlName(type)) as XmlElement;
	}

	public object[] SelectElements(Type type)
	{
		XmlNodeList xmlElements = SelectXmlElements(type);
		ArrayList list = new ArrayList();
		
		foreach (XmlElement xmlElement in xmlElements)
		{
			ElementBase element = ElementCreate(xmlElement, type);
			list.Add(element);
		}
		
		// ToArray(type) builds an array of the requested wrapper type, so callers can cast the
		// result to, for example, ElementPageSource[].
		return list.ToArray(type) as object[];
	}
	
	public object[] SelectElementsAll(Type type)
	{
		XmlNodeList xmlElements = SelectXmlElementsAll(type);
		ArrayList list = new ArrayList();
		
		foreach (XmlElement xmlElement in xmlElements)
		{
			ElementBase element = ElementCreate(xmlElement, type);
			list.Add(element);
		}
		
		return list.ToArray(type) as object[];
	}
	
	//----------
	
	public void Validate()
	{
		// attributes
		
		PropertyInfo[] properties = this.GetType().GetProperties();
		
		foreach (PropertyInfo property in properties)
		{
			if (Utils.IsType(typeof(AttributeBase), property.PropertyType))
			{
				AttributeBase xbase = property.GetValue(this, null) as AttributeBase;
				xbase.Validate();
			}
		}

		// elements
		
		foreach (PropertyInfo property in properties)
		{
			if (Utils.IsType(typeof(ElementBase[]), property.PropertyType))
			{
				ElementBase[] eles = property.GetValue(this, null) as ElementBase[];
				foreach (ElementBase ele in eles)
				{
					ele.Validate();
				}
			}
		}
	}

	public void ValidateClear()
	{
		// attributes
		
		PropertyInfo[] properties = this.GetType().GetProperties();
		
		foreach (PropertyInfo property in properties)
		{
			if (Utils.IsType(typeof(AttributeBase), property.PropertyType))
			{
				AttributeBase xbase = property.GetValue(this, null) as AttributeBase;
				xbase.ValidateClear();
			}
		}

		// elements
		
		foreach (PropertyInfo property in properties)
		{
			if (Utils.IsType(typeof(ElementBase[]), property.PropertyType))
			{
				ElementBase[] eles = property.GetValue(this, null) as ElementBase[];
				foreach (ElementBase ele in eles)
				{
					ele.ValidateClear();
				}
			}
		}
	}
	
	/// <summary>
	/// Checks only this element's own attribute properties and reads the stored _ValidateError
	/// values, so the answer reflects the last Validate and does not look into nested element
	/// arrays.
	/// </summary>
	public bool ValidateError()
	{
		bool error = false;

		PropertyInfo[] properties = this.GetType().GetProperties();
		
		foreach (PropertyInfo property in properties)
		{
			if (Utils.IsType(typeof(AttributeBase), property.PropertyType))
			{
				AttributeBase xbase = property.GetValue(this, null) as AttributeBase;
				if (xbase.ValidateError != "")
				{
					error = true;
					break;
				}
			}
		}

		return error;
	}
}
