using System.Windows.Forms;
using System.Xml;

/// <summary>
/// TreeNodeStructure class.
/// </summary>
public class TreeNodeStructure : TreeNodeBase
{
	private ElementStructureSource elementStructure;
	/// <summary>
	/// Return element structure object.
	/// </summary>
	public ElementStructureSource ElementStructure {get {return elementStructure;}}

	/// <summary>
	/// TreeNodeStructure object instantiation.
	/// </summary>
	/// <param name="xmlElement">XmlElement assigned to TreeNode object.</param>
	public TreeNodeStructure(XmlElement xmlElement) : base(xmlElement)
	{
		elementStructure = new ElementStructureSource(XmlElement);
	}
	/// <summary>
	/// TreeNodeStructure object instantiation.
	/// </summary>
	/// <param name="xmlDocument">Root element assigned to TreeNode object.</param>
	public TreeNodeStructure(XmlDocument xmlDocument) : base(xmlDocument)
	{
		// The document root uses the fixed Structure icon; the XmlElement constructor leaves the
		// icon to the base class.
		elementStructure = new ElementStructureSource(XmlElement);
		ImageIndex = (int)Utils.ImageIndex.Structure;
		SelectedImageIndex = (int)Utils.ImageIndex.Structure;
	}
	/// <summary>
	/// Synchronize text and imageIndex of the node.
	/// </summary>
	/// <param name="text">New text of the TreeNode.</param>
	/// <param name="imageIndex">New imageIndex of the TreeNode.</param>
	protected override void Synchronize(ref string text, ref int imageIndex)
	{
		text = "HomePage " + elementStructure.DomainName;
		// Only page elements directly under the structure become child nodes, each as a
		// TreeNodePage.
		Synchronize(elementStructure.SelectXmlElements(typeof(ElementPageSource)), typeof(TreeNodePage), Nodes);
	}
}
/// <summary>
/// TreeNodePage class.
/// </summary>
public class TreeNodePage : TreeNodeBase
{
	private ElementPageSource elementPage;
	/// <summary>
	/// Return page element.
	/// </summary>
	public ElementPageSource ElementPage {get {return elementPage;}}

	/// <summary>
	/// TreeNodePage object instantiation.
	/// </summary>
	/// <param name="xmlElement">XmlElement assigned to TreeNode object.</param>
	public TreeNodePage(XmlElement xmlElement) : base(xmlElement)
	{
		elementPage = new ElementPageSource(xmlElement);
	}
	/// <summary>
	/// Synchronize text and imageIndex of the node.
	/// </summary>
	/// <param name="text">New text of the TreeNode.</param>
	/// <param name="imageIndex">New imageIndex of the TreeNode.</param>
	protected override void Synchronize(ref string text, ref int imageIndex)
	{
		// An empty navigation title falls back to a translated "Page" label, so the node never
		// shows empty text.
		if (ElementPage.TitleNavigation.ValueDisplay == "")
		{
			text = Utils.Translate("TreeNode Text", "Page");
		}
		else
		{
			text = ElementPage.TitleNavigation.ValueDisplay;
		}

		switch (Utils.FileExtension(ElementPage.ContentFilename.ValueEffective))
		{
			case Utils.FileExtensions.Txt: imageIndex = (int)Utils.ImageIndex.Txt; break;
			case Utils.FileExtensions.Doc: imageIndex = (int)Utils.ImageIndex.Doc; break;
			case Utils.FileExtensions.Html: imageIndex = (int)Utils.ImageIndex.Html; break;
			default: imageIndex = (int)Utils.ImageIndex.Default; break;
		}
		// The order of these checks sets priority: the Root icon overrides the content type icon,
		// and the Error icon overrides both.
		if (ElementPage.IsRoot)
		{
			imageIndex = (int)Utils.ImageIndex.Root;
		}
		// switch to "Error" imageIndex if validation fails
		if (ElementPage.ValidateError()) 
		{
			imageIndex = (int)Utils.ImageIndex.Error;
		}

		// Pages nest recursively: child page elements of this page become TreeNodePage children in
		// the same way.
		Synchronize(elementPage.SelectXmlElements(typeof(ElementPageSource)), typeof(TreeNodePage), Nodes);
	}
}
