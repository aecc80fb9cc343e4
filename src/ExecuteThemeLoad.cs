/*
 * Loads a theme file into its theme element: the file's root attributes and inner XML replace the
 * element's own, and any failure is reported in a message box.
 */
using System;
using System.Xml;
using System.Windows.Forms;

public class ExecuteThemeLoad : ExecuteStructureBase
	{
	ElementTheme elementTheme;
	public ElementTheme ElementTheme { get { return elementTheme; } }

	public ExecuteThemeLoad(ElementTheme elementTheme) : base(elementTheme.XmlElement)
		{
		this.elementTheme = elementTheme;
		}

	public override void Execute()
		{
		try
			{
			String filename = this.ElementTheme.Filename.ValueEffective;

			XmlDocument xmlDocument = new XmlDocument();
			// With no resolver, Load fetches no external DTDs or entities.
			xmlDocument.XmlResolver = null;
			xmlDocument.Load(filename);

			this.ElementTheme.XmlElement.Attributes.RemoveAll();

			foreach(XmlAttribute xmlAttribute in xmlDocument.DocumentElement.Attributes)
				{
				XmlAttribute xmlAttributeNew = elementTheme.XmlElement.OwnerDocument.CreateAttribute(xmlAttribute.Name);
				xmlAttributeNew.Value = xmlAttribute.Value;
				this.ElementTheme.XmlElement.Attributes.Append(xmlAttributeNew);
				}

			this.ElementTheme.XmlElement.InnerXml = xmlDocument.DocumentElement.InnerXml;
			// RemoveAll dropped the Filename attribute, and the file may carry a different one, so
			// the path that was loaded is written back.
			this.ElementTheme.Filename.ValueNative = filename;
			}
		catch(Exception e)
			{
			MessageBox.Show(String.Format("Could not load theme! {0}", e.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
