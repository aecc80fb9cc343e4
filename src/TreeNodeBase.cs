/*
 * Tree nodes that each wrap one XmlElement, and the code that mirrors a list of XML elements into
 * a TreeNodeCollection. The static Synchronize removes nodes whose element has been detached from
 * its parent and creates nodes of the given type for elements not yet shown. It then refreshes
 * each node's text and icon through the virtual per-node Synchronize and finally calls Sort. Sort
 * puts nodes in the order of their elements' 1-based positions under their parents.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.Collections;

public class TreeNodeBase : TreeNode
{
	private XmlElement xmlElement;

	public XmlElement XmlElement	{ get { return xmlElement; } }
	
	public TreeNodeBase(XmlElement xmlElement)
	{
		this.xmlElement = xmlElement;
	}

	public TreeNodeBase(XmlDocument xmlDocument)
	{
		if (xmlDocument.DocumentElement == null)
		{
			throw new Exception("Document empty!");
		}
		xmlElement = xmlDocument.DocumentElement;
	}
	
	//----------
	
	public string SortValue
	{
		// Zero padding makes string order match numeric order: position 9 gives "00009", which
		// sorts before "00010".
		get { return SortPosition().ToString("00000"); }
	}

	/// <summary>
	/// Counts every child node of the parent, including text and comment nodes, so positions can
	/// skip numbers; a detached element returns 0.
	/// </summary>
	public int SortPosition()
	{
		if (xmlElement.ParentNode != null)
		{
			for (int i=0; i<xmlElement.ParentNode.ChildNodes.Count; i++)
			{
				if (xmlElement.ParentNode.ChildNodes[i] == this.XmlElement)
				{
					return i+1;
				}
			}
		}
		
		return 0;
	}

	public static void Sort(TreeNodeCollection nodes)
	{
		// add sorted nodes

		Hashtable hash = new Hashtable();
		
		foreach (TreeNode node in nodes)
		{
			if (node is TreeNodeBase)
			{
				// Hashtable.Add throws if two nodes share a SortValue, for example two detached
				// elements that are both at position 0.
				hash.Add((node as TreeNodeBase).SortValue, node);
			}
		}
		
		// sort hash 
		
		ArrayList list = new ArrayList(hash);
		list.Sort(new SortDictionaryEntry());

		// order tree
		
		for (int i=0; i<list.Count; i++)
		{
			DictionaryEntry entry = (DictionaryEntry)list[i];
			TreeNode node = entry.Value as TreeNode;
			
			// Only nodes that are out of place are removed and reinserted at slot i, so nodes
			// already in order stay where they are.
			if (nodes[i] != node)
			{
				node.Remove();
				nodes.Insert(i, node);
			}
		}
	}

	protected virtual void Synchronize(ref string text, ref int imageIndex)
	{
		text = this.GetType().Name + " " + SortValue;
		imageIndex = 0;
	}
	
	public static void Synchronize(XmlNodeList xmlNodeList, Type type, TreeNodeCollection nodes)
	{
		Utils.TypeChk(typeof(TreeNodeBase), type);

		// remove deleted nodes

		for (int index=0; index<nodes.Count; index++)
		{
			if (nodes[index] is TreeNodeBase)
			{
				TreeNodeBase node = nodes[index] as TreeNodeBase;
				
				if (node.XmlElement.ParentNode == null)
				{
					node.TreeView.SelectedNode = null;
					node.Remove();
					// Steps back so that the node which shifted into this slot is checked as well.
					index--;
				}
			}
		}
		
		// add new nodes
		
		foreach (XmlElement xmlElement in xmlNodeList)
		{
			TreeNodeBase wantedNode = null;
			
			foreach (TreeNode treeNode in nodes)
			{
				if (treeNode is TreeNodeBase && (treeNode as TreeNodeBase).XmlElement == xmlElement)
				{
					wantedNode = treeNode as TreeNodeBase;
					break;
				}
			}

			if (wantedNode == null)
			{
				// The node type needs a public constructor that takes a single XmlElement, or
				// Activator throws.
				wantedNode = Activator.CreateInstance(type, new object[] {xmlElement}) as TreeNodeBase;
				nodes.Add(wantedNode);
			}
		}

		// update node display
		
		foreach (TreeNode node in nodes)
		{
			if (node is TreeNodeBase)
			{
				TreeNodeBase wantedNode = node as TreeNodeBase;
		
				string text = "";
				int imageIndex = 0;
				
				wantedNode.Synchronize(ref text, ref imageIndex);
				
				wantedNode.Text = text;
				wantedNode.ImageIndex = imageIndex;
				wantedNode.SelectedImageIndex = imageIndex;
			}
		}
		
		Sort(nodes);
	}
	
	private class SortDictionaryEntry : IComparer
	{
		// order tree into xml structure order
		
    	public int Compare(object a, object b)
    	{
    		DictionaryEntry x = (DictionaryEntry)a;
    		DictionaryEntry y = (DictionaryEntry)b;
			
			return string.Compare(x.Key as string, y.Key as string);
    	}
	}
}
