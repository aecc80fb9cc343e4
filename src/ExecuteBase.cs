/// <summary>
/// Reports a command's display state and runs it: Status seeds defaults (visible, enabled, empty
/// text and tooltip, image 0), passes them by ref to the virtual overload, and returns the result
/// as a read-only StatusData, while Execute is an empty hook for subclasses.
/// </summary>
public class ExecuteBase
{
	public StatusData Status()
	{
		bool visible = true;
		bool enabled = true;
		string text = "";
		string toolTip = "";
		int imageIndex = 0;
		
		Status(ref visible, ref enabled, ref text, ref toolTip, ref imageIndex);
		
		return new StatusData(visible, enabled, text, toolTip, imageIndex);
	}

	/// <summary>
	/// Overrides start from the defaults set by the public Status; an override that does not call
	/// base leaves text empty instead of the type name.
	/// </summary>
	protected virtual void Status(ref bool visible, ref bool enabled, ref string text, ref string toolTip, ref int imageIndex)
	{
		text = this.GetType().Name;
	}
	
	public virtual void Execute()
	{
	}
	
	//----------
	
	public struct StatusData
	{
		private bool visible;
		private bool enabled;
		private string text;
		private string toolTip;
		private int imageIndex;
		
		public bool Visible			{ get { return visible; } }
		public bool Enabled			{ get { return enabled; } }
		public string Text			{ get { return text; } }
		public string ToolTip		{ get { return toolTip; } }
		public int ImageIndex		{ get { return imageIndex; } }
		
		public StatusData(bool visible, bool enabled, string text, string toolTip, int imageIndex)
		{
			this.visible = visible;
			this.enabled = enabled;
			this.text = text;
			this.toolTip = toolTip;
			this.imageIndex = imageIndex;
		}
	}
}
