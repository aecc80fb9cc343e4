/*
 * Hosts the editor window for one navigation structure. The structure is an XML document whose
 * page elements appear as a tree on the Navigation tab, with structure-wide settings on the Build,
 * Theme and FTP Upload tabs. Every edit goes into the XML through attribute objects, mostly via
 * ValueEditWrite. Edits come from a text box's Validating handler, a dialog command or a tree
 * drag, and then Synchronize rebuilds the tree and rewrites every control from the XML.
 * SynchronizeFlag is raised while Synchronize runs, so control events fired by that refresh are
 * not taken as user edits. The modified flag marks unsaved changes, adds an asterisk to the
 * caption and drives the save prompt on closing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Web;
using HtmlNavigator;

namespace HtmlNavigator
{
	/// <summary>
	/// Summary description for WinFormNavigator.
	/// </summary>
	public class WinFormNavigator : System.Windows.Forms.Form
	{
		/// <summary>
		/// Designer container that owns the image list; Dispose releases it.
		/// </summary>
		private System.ComponentModel.IContainer components;
        private StatusBar statusBar;
        private StatusBarPanel statusBarPanel;
        private TabControl tabControl;
        private TabPage tabPageNavigation;
        private TabPage tabPageTheme;
        private TabPage tabPageBuild;
        private ImageList imageList;
        private TreeView treeView;
        private Splitter splitter;
        private Panel panelNavigation;
        private Label labelPageContentFilename;
        private Label labelDirectoryDest;
        private TextBox textBoxPageDirectoryDest;
        private Label label8;
        private Button buttonFilenameSource;
        private TextBox textBoxPageContentFilename;
        private Label label6;
        private TextBox textBoxPageTitleNavigation;
        private Label label5;
        private TextBox textBoxDomainName;
        private Label label26;
        private TabPage tabPageFtp;
        private CheckBox checkBoxFtpPasswordSaveFlag;
        private Button buttonFtpUpload;
        private TextBox textBoxFtpUsername;
        private Label label13;
        private TextBox textBoxFtpPassword;
        private Label label14;
        private TextBox textBoxFtpServer;
        private Label label15;
        private Label labelThemeFilename;
        private Button buttonThemeDirectoryOpen;
        private Button buttonThemeFilename;
        private TextBox textBoxThemeFilename;
        private Label label29;
        private Button buttonOutputDirectoryOpen;
        private Button buttonOutputDirectory;
        private TextBox textBoxOutputDirectory;
        private Label label3;
        private Button buttonBuild;
        private Label labelDomainName;
        private Label labelOutputDirectory;
        private Button buttonContentDirectoryOpen;
        private TextBox textBoxLastUpdated;
        private Label label2;
        private TabPage tabPageThemeSimple;
        private Button button3;
        private Button buttonContentFileOpen;
        private TextBox textBoxFtpDirectory;
        private Label label1;
        private Button buttonFtpDirectoryOpen;
        private TabPage tabPageThemeDefault;
        private PictureBox pictureBoxThemeDefaultHeader;
        private PictureBox pictureBoxThemeDefaultLogo;
        private Label label4;
        private TabPage tabPageThemeFire;
        private Button button1;
        private Button button2;
        private TabPage tabPageThemeUnknown;
        private TabControl tabControlTheme;
        private Button buttonDebugXml;
        private TabPage tabPageThemeSpace;
        private Label label7;
        private PictureBox pictureBoxThemeFireFooter;
        private PictureBox pictureBoxThemeFireHeader;
        private Label label9;
        private PictureBox pictureBoxThemeSpaceFooter;
        private PictureBox pictureBoxThemeSpaceHeader;
        private PictureBox pictureBoxThemeSpaceNavigator;
        private TextBox textBoxPageTitleDocument;
        private Label label10;
        private TabPage tabPageThemeFlower;
        private Label label11;
        private Label label12;
        private PictureBox pictureBoxThemeFlowerHeader;
        private PictureBox pictureBoxThemeFlowerLogo;
        private PictureBox pictureBoxThemeFlowerFlower;
        private PictureBox pictureBoxThemeFlowerFooter;
        private Label label16;
        private Button buttonThemeOpen;
        private Button buttonThemeReset;
        private Button buttonThemeRefresh;
        /// <summary>
        /// The form's own document; the XmlDocument setter replaces it with a copy of whatever is
        /// assigned.
        /// </summary>
        private XmlDocument xmlDocument;
        /// <summary>
        /// Wrapper over the root of xmlDocument; it is recreated whenever xmlDocument is replaced,
        /// so references to an older instance go stale after a load.
        /// </summary>
        private ElementStructureSource elementStructure;
		
		/// <summary>
		/// True only while Synchronize runs and reset in its finally block;
		/// tabControlTheme_SelectedIndexChanged reads it to tell its own tab switches from the
		/// user's.
		/// </summary>
		protected bool SynchronizeFlag;
		/// <summary>
		/// Set by every edit path and cleared only by a successful NavigatorSave; the closing
		/// prompt and the caption asterisk depend on it.
		/// </summary>
		private bool modified = false;

		/// <summary>
		/// Static, so it is shared by all forms in the process and counts constructions; the third
		/// form created gets the default name WebPage3.nav.
		/// </summary>
		private static int fileCounter = 0;

		public WinFormNavigator()
		{ 
			// Required designer support.
			InitializeComponent();
			
			// FileCounter.
			fileCounter++;

			// Create new structure.
			XmlDocument xmlDocumentNew = new XmlDocument();
			// The root-element markup is built from the ElementStructureSource type. The document
			// is passed to the XmlDocument setter, which copies it and creates elementStructure,
			// so ElementStructure can only be used after the next line.
			xmlDocumentNew.InnerXml = ElementBase.XPathBuilder("<{0}/>", typeof(ElementStructureSource));
            this.XmlDocument = xmlDocumentNew;
			this.ElementStructure.Type.ValueNative              = "nav1";
			// Combines the counter just incremented with the .nav extension, so NavigatorSave
			// later sees a name that IsSaved rejects and shows the Save As dialog.
			this.ElementStructure.Filename.ValueNative          = "WebPage" + fileCounter.ToString() + ".nav";
			this.ElementStructure.ThemeFilenameSelect.ValueNative      = "Theme Default\\Default.thm";
			this.ElementStructure.DomainName.ValueNative        = "mycompany.com";
			this.ElementStructure.LastUpdated.ValueNative       = "Updated: " + DateTime.Now.ToShortDateString();
			// The single starting page gets the directory ".", the same value NavigatorPageNew
			// gives a page that is the only one in the structure.
			ElementPageSource elementPage = this.ElementStructure.PageAppend();
			elementPage.TitleNavigation.ValueNative = "Home";
		    elementPage.DirectoryDest.ValueNative = ".";
			
			// Validate.
			Utils.MouseWait();
            // The finally block restores the cursor even if Validate throws.
            try
            {
                ElementStructure.Validate();
            }
            finally
            {
			    Utils.MouseDefault();
            }
			
			// Remove Tabpages.
			this.tabPageNavigation.Parent = null;
			// Detaching all four pages and reattaching them below appends them in the order
			// Navigation, Theme, Build, FTP. The designer added Theme first, so this is what puts
			// Navigation in the first tab position.
			this.tabPageTheme.Parent = null;
			this.tabPageBuild.Parent = null;
			this.tabPageFtp.Parent = null;
			
			// Add Tabpages.
			this.tabPageNavigation.Parent = this.tabControl;
			this.tabPageTheme.Parent = this.tabControl;
			this.tabPageBuild.Parent = this.tabControl;
			this.tabPageFtp.Parent = this.tabControl;
			
			// Synchronize.
		    this.Synchronize();
			
		    // Select.
		    this.TreeViewSelectNode(elementPage);
			
		    // Synchronize.
		    this.Synchronize();

            // By this point the tree holds the home page node. The first Synchronize created it,
            // TreeViewSelectNode selected it, and the second Synchronize filled the page fields
            // and showed panelNavigation for it.
            this.ActiveControl = this.treeView;
			this.tabControl.SelectedTab = this.tabPageNavigation;
        }

		/// <summary>
        /// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer components, including the image list, are released only on explicit
			// disposal; base.Dispose runs in both cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(WinFormNavigator));
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.statusBarPanel = new System.Windows.Forms.StatusBarPanel();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabPageTheme = new System.Windows.Forms.TabPage();
			this.buttonThemeRefresh = new System.Windows.Forms.Button();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.buttonThemeReset = new System.Windows.Forms.Button();
			this.buttonThemeOpen = new System.Windows.Forms.Button();
			this.label11 = new System.Windows.Forms.Label();
			this.button2 = new System.Windows.Forms.Button();
			this.button1 = new System.Windows.Forms.Button();
			this.tabControlTheme = new System.Windows.Forms.TabControl();
			this.tabPageThemeDefault = new System.Windows.Forms.TabPage();
			this.label4 = new System.Windows.Forms.Label();
			this.pictureBoxThemeDefaultLogo = new System.Windows.Forms.PictureBox();
			this.pictureBoxThemeDefaultHeader = new System.Windows.Forms.PictureBox();
			this.tabPageThemeFlower = new System.Windows.Forms.TabPage();
			this.pictureBoxThemeFlowerFooter = new System.Windows.Forms.PictureBox();
			this.pictureBoxThemeFlowerFlower = new System.Windows.Forms.PictureBox();
			this.label12 = new System.Windows.Forms.Label();
			this.pictureBoxThemeFlowerHeader = new System.Windows.Forms.PictureBox();
			this.pictureBoxThemeFlowerLogo = new System.Windows.Forms.PictureBox();
			this.tabPageThemeFire = new System.Windows.Forms.TabPage();
			this.label7 = new System.Windows.Forms.Label();
			this.pictureBoxThemeFireFooter = new System.Windows.Forms.PictureBox();
			this.pictureBoxThemeFireHeader = new System.Windows.Forms.PictureBox();
			this.tabPageThemeSpace = new System.Windows.Forms.TabPage();
			this.pictureBoxThemeSpaceNavigator = new System.Windows.Forms.PictureBox();
			this.label9 = new System.Windows.Forms.Label();
			this.pictureBoxThemeSpaceFooter = new System.Windows.Forms.PictureBox();
			this.pictureBoxThemeSpaceHeader = new System.Windows.Forms.PictureBox();
			this.tabPageThemeSimple = new System.Windows.Forms.TabPage();
			this.label16 = new System.Windows.Forms.Label();
			this.tabPageThemeUnknown = new System.Windows.Forms.TabPage();
			this.button3 = new System.Windows.Forms.Button();
			this.labelThemeFilename = new System.Windows.Forms.Label();
			this.buttonThemeDirectoryOpen = new System.Windows.Forms.Button();
			this.buttonThemeFilename = new System.Windows.Forms.Button();
			this.textBoxThemeFilename = new System.Windows.Forms.TextBox();
			this.label29 = new System.Windows.Forms.Label();
			this.tabPageNavigation = new System.Windows.Forms.TabPage();
			this.panelNavigation = new System.Windows.Forms.Panel();
			this.textBoxPageTitleDocument = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.buttonContentFileOpen = new System.Windows.Forms.Button();
			this.buttonContentDirectoryOpen = new System.Windows.Forms.Button();
			this.labelPageContentFilename = new System.Windows.Forms.Label();
			this.labelDirectoryDest = new System.Windows.Forms.Label();
			this.textBoxPageDirectoryDest = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.buttonFilenameSource = new System.Windows.Forms.Button();
			this.textBoxPageContentFilename = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.textBoxPageTitleNavigation = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.splitter = new System.Windows.Forms.Splitter();
			this.treeView = new System.Windows.Forms.TreeView();
			this.tabPageBuild = new System.Windows.Forms.TabPage();
			this.textBoxLastUpdated = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.labelOutputDirectory = new System.Windows.Forms.Label();
			this.labelDomainName = new System.Windows.Forms.Label();
			this.textBoxDomainName = new System.Windows.Forms.TextBox();
			this.label26 = new System.Windows.Forms.Label();
			this.buttonBuild = new System.Windows.Forms.Button();
			this.buttonOutputDirectoryOpen = new System.Windows.Forms.Button();
			this.buttonOutputDirectory = new System.Windows.Forms.Button();
			this.textBoxOutputDirectory = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.tabPageFtp = new System.Windows.Forms.TabPage();
			this.buttonFtpDirectoryOpen = new System.Windows.Forms.Button();
			this.textBoxFtpDirectory = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.checkBoxFtpPasswordSaveFlag = new System.Windows.Forms.CheckBox();
			this.buttonFtpUpload = new System.Windows.Forms.Button();
			this.textBoxFtpUsername = new System.Windows.Forms.TextBox();
			this.label13 = new System.Windows.Forms.Label();
			this.textBoxFtpPassword = new System.Windows.Forms.TextBox();
			this.label14 = new System.Windows.Forms.Label();
			this.textBoxFtpServer = new System.Windows.Forms.TextBox();
			this.label15 = new System.Windows.Forms.Label();
			this.buttonDebugXml = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel)).BeginInit();
			this.tabControl.SuspendLayout();
			this.tabPageTheme.SuspendLayout();
			this.tabControlTheme.SuspendLayout();
			this.tabPageThemeDefault.SuspendLayout();
			this.tabPageThemeFlower.SuspendLayout();
			this.tabPageThemeFire.SuspendLayout();
			this.tabPageThemeSpace.SuspendLayout();
			this.tabPageThemeSimple.SuspendLayout();
			this.tabPageNavigation.SuspendLayout();
			this.panelNavigation.SuspendLayout();
			this.tabPageBuild.SuspendLayout();
			this.tabPageFtp.SuspendLayout();
			this.SuspendLayout();
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 392);
			this.statusBar.Name = "statusBar";
			this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																						 this.statusBarPanel});
			this.statusBar.ShowPanels = true;
			this.statusBar.Size = new System.Drawing.Size(752, 22);
			this.statusBar.TabIndex = 0;
			// 
			// statusBarPanel
			// 
			this.statusBarPanel.Width = 2048;
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.tabPageTheme);
			this.tabControl.Controls.Add(this.tabPageNavigation);
			this.tabControl.Controls.Add(this.tabPageBuild);
			this.tabControl.Controls.Add(this.tabPageFtp);
			this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl.ImageList = this.imageList;
			this.tabControl.Location = new System.Drawing.Point(0, 0);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(752, 392);
			this.tabControl.TabIndex = 0;
			// 
			// tabPageTheme
			// 
			this.tabPageTheme.AutoScroll = true;
			this.tabPageTheme.Controls.Add(this.buttonThemeRefresh);
			this.tabPageTheme.Controls.Add(this.buttonThemeReset);
			this.tabPageTheme.Controls.Add(this.buttonThemeOpen);
			this.tabPageTheme.Controls.Add(this.label11);
			this.tabPageTheme.Controls.Add(this.button2);
			this.tabPageTheme.Controls.Add(this.button1);
			this.tabPageTheme.Controls.Add(this.tabControlTheme);
			this.tabPageTheme.Controls.Add(this.button3);
			this.tabPageTheme.Controls.Add(this.labelThemeFilename);
			this.tabPageTheme.Controls.Add(this.buttonThemeDirectoryOpen);
			this.tabPageTheme.Controls.Add(this.buttonThemeFilename);
			this.tabPageTheme.Controls.Add(this.textBoxThemeFilename);
			this.tabPageTheme.Controls.Add(this.label29);
			this.tabPageTheme.ImageIndex = 19;
			this.tabPageTheme.Location = new System.Drawing.Point(4, 23);
			this.tabPageTheme.Name = "tabPageTheme";
			this.tabPageTheme.Size = new System.Drawing.Size(744, 365);
			this.tabPageTheme.TabIndex = 1;
			this.tabPageTheme.Text = "Theme";
			// 
			// buttonThemeRefresh
			// 
			this.buttonThemeRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonThemeRefresh.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonThemeRefresh.ImageIndex = 30;
			this.buttonThemeRefresh.ImageList = this.imageList;
			this.buttonThemeRefresh.Location = new System.Drawing.Point(136, 336);
			this.buttonThemeRefresh.Name = "buttonThemeRefresh";
			this.buttonThemeRefresh.Size = new System.Drawing.Size(112, 20);
			this.buttonThemeRefresh.TabIndex = 8;
			this.buttonThemeRefresh.Text = "    Theme Refresh";
			this.buttonThemeRefresh.Click += new System.EventHandler(this.buttonThemeRefresh_Click);
			// 
			// imageList
			// 
			this.imageList.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// buttonThemeReset
			// 
			this.buttonThemeReset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonThemeReset.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonThemeReset.ImageIndex = 31;
			this.buttonThemeReset.ImageList = this.imageList;
			this.buttonThemeReset.Location = new System.Drawing.Point(256, 336);
			this.buttonThemeReset.Name = "buttonThemeReset";
			this.buttonThemeReset.Size = new System.Drawing.Size(112, 20);
			this.buttonThemeReset.TabIndex = 9;
			this.buttonThemeReset.Text = "    Theme Reset";
			this.buttonThemeReset.Click += new System.EventHandler(this.buttonThemeReset_Click);
			// 
			// buttonThemeOpen
			// 
			this.buttonThemeOpen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonThemeOpen.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonThemeOpen.ImageIndex = 1;
			this.buttonThemeOpen.ImageList = this.imageList;
			this.buttonThemeOpen.Location = new System.Drawing.Point(16, 336);
			this.buttonThemeOpen.Name = "buttonThemeOpen";
			this.buttonThemeOpen.Size = new System.Drawing.Size(112, 20);
			this.buttonThemeOpen.TabIndex = 7;
			this.buttonThemeOpen.Text = "    Theme Open";
			this.buttonThemeOpen.Click += new System.EventHandler(this.buttonThemeOpen_Click);
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(16, 80);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(376, 16);
			this.label11.TabIndex = 5;
			this.label11.Text = "Theme Designer:";
			// 
			// button2
			// 
			this.button2.Location = new System.Drawing.Point(544, 112);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(80, 23);
			this.button2.TabIndex = 48;
			this.button2.Text = "Theme Save";
			this.button2.Visible = false;
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(544, 80);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(80, 23);
			this.button1.TabIndex = 47;
			this.button1.Text = "Theme Load";
			this.button1.Visible = false;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// tabControlTheme
			// 
			this.tabControlTheme.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.tabControlTheme.Controls.Add(this.tabPageThemeDefault);
			this.tabControlTheme.Controls.Add(this.tabPageThemeFlower);
			this.tabControlTheme.Controls.Add(this.tabPageThemeFire);
			this.tabControlTheme.Controls.Add(this.tabPageThemeSpace);
			this.tabControlTheme.Controls.Add(this.tabPageThemeSimple);
			this.tabControlTheme.Controls.Add(this.tabPageThemeUnknown);
			this.tabControlTheme.Location = new System.Drawing.Point(16, 104);
			this.tabControlTheme.Name = "tabControlTheme";
			this.tabControlTheme.SelectedIndex = 0;
			this.tabControlTheme.Size = new System.Drawing.Size(472, 224);
			this.tabControlTheme.TabIndex = 6;
			this.tabControlTheme.SelectedIndexChanged += new System.EventHandler(this.tabControlTheme_SelectedIndexChanged);
			// 
			// tabPageThemeDefault
			// 
			this.tabPageThemeDefault.Controls.Add(this.label4);
			this.tabPageThemeDefault.Controls.Add(this.pictureBoxThemeDefaultLogo);
			this.tabPageThemeDefault.Controls.Add(this.pictureBoxThemeDefaultHeader);
			this.tabPageThemeDefault.Location = new System.Drawing.Point(4, 22);
			this.tabPageThemeDefault.Name = "tabPageThemeDefault";
			this.tabPageThemeDefault.Size = new System.Drawing.Size(464, 198);
			this.tabPageThemeDefault.TabIndex = 0;
			this.tabPageThemeDefault.Text = "Theme Default";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(16, 16);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(376, 16);
			this.label4.TabIndex = 0;
			this.label4.Text = "Images:";
			// 
			// pictureBoxThemeDefaultLogo
			// 
			this.pictureBoxThemeDefaultLogo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBoxThemeDefaultLogo.Location = new System.Drawing.Point(16, 72);
			this.pictureBoxThemeDefaultLogo.Name = "pictureBoxThemeDefaultLogo";
			this.pictureBoxThemeDefaultLogo.Size = new System.Drawing.Size(376, 32);
			this.pictureBoxThemeDefaultLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBoxThemeDefaultLogo.TabIndex = 49;
			this.pictureBoxThemeDefaultLogo.TabStop = false;
			this.pictureBoxThemeDefaultLogo.Click += new System.EventHandler(this.pictureBoxThemeDefaultLogo_Click);
			// 
			// pictureBoxThemeDefaultHeader
			// 
			this.pictureBoxThemeDefaultHeader.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBoxThemeDefaultHeader.Location = new System.Drawing.Point(16, 32);
			this.pictureBoxThemeDefaultHeader.Name = "pictureBoxThemeDefaultHeader";
			this.pictureBoxThemeDefaultHeader.Size = new System.Drawing.Size(376, 32);
			this.pictureBoxThemeDefaultHeader.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBoxThemeDefaultHeader.TabIndex = 48;
			this.pictureBoxThemeDefaultHeader.TabStop = false;
			this.pictureBoxThemeDefaultHeader.Click += new System.EventHandler(this.pictureBoxThemeDefaultHeader_Click);
			// 
			// tabPageThemeFlower
			// 
			this.tabPageThemeFlower.Controls.Add(this.pictureBoxThemeFlowerFooter);
			this.tabPageThemeFlower.Controls.Add(this.pictureBoxThemeFlowerFlower);
			this.tabPageThemeFlower.Controls.Add(this.label12);
			this.tabPageThemeFlower.Controls.Add(this.pictureBoxThemeFlowerHeader);
			this.tabPageThemeFlower.Controls.Add(this.pictureBoxThemeFlowerLogo);
			this.tabPageThemeFlower.Location = new System.Drawing.Point(4, 22);
			this.tabPageThemeFlower.Name = "tabPageThemeFlower";
			this.tabPageThemeFlower.Size = new System.Drawing.Size(464, 198);
			this.tabPageThemeFlower.TabIndex = 5;
			this.tabPageThemeFlower.Text = "Theme Flower";
			// 
			// pictureBoxThemeFlowerFooter
			// 
			this.pictureBoxThemeFlowerFooter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBoxThemeFlowerFooter.Location = new System.Drawing.Point(16, 72);
			this.pictureBoxThemeFlowerFooter.Name = "pictureBoxThemeFlowerFooter";
			this.pictureBoxThemeFlowerFooter.Size = new System.Drawing.Size(376, 17);
			this.pictureBoxThemeFlowerFooter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBoxThemeFlowerFooter.TabIndex = 55;
			this.pictureBoxThemeFlowerFooter.TabStop = false;
			this.pictureBoxThemeFlowerFooter.Click += new System.EventHandler(this.pictureBoxThemeFlower_Click);
			// 
			// pictureBoxThemeFlowerFlower
			// 
			this.pictureBoxThemeFlowerFlower.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBoxThemeFlowerFlower.Location = new System.Drawing.Point(264, 32);
			this.pictureBoxThemeFlowerFlower.Name = "pictureBoxThemeFlowerFlower";
			this.pictureBoxThemeFlowerFlower.Size = new System.Drawing.Size(128, 32);
			this.pictureBoxThemeFlowerFlower.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBoxThemeFlowerFlower.TabIndex = 54;
			this.pictureBoxThemeFlowerFlower.TabStop = false;
			this.pictureBoxThemeFlowerFlower.Click += new System.EventHandler(this.pictureBoxThemeFlower_Click);
			// 
			// label12
			// 
			this.label12.Location = new System.Drawing.Point(16, 16);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(376, 16);
			this.label12.TabIndex = 53;
			this.label12.Text = "Images:";
			// 
			// pictureBoxThemeFlowerHeader
			// 
			this.pictureBoxThemeFlowerHeader.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBoxThemeFlowerHeader.Location = new System.Drawing.Point(152, 32);
			this.pictureBoxThemeFlowerHeader.Name = "pictureBoxThemeFlowerHeader";
			this.pictureBoxThemeFlowerHeader.Size = new System.Drawing.Size(104, 32);
			this.pictureBoxThemeFlowerHeader.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBoxThemeFlowerHeader.TabIndex = 52;
			this.pictureBoxThemeFlowerHeader.TabStop = false;
			this.pictureBoxThemeFlowerHeader.Click += new System.EventHandler(this.pictureBoxThemeFlower_Click);
			// 
			// pictureBoxThemeFlowerLogo
			// 
			this.pictureBoxThemeFlowerLogo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBoxThemeFlowerLogo.Location = new System.Drawing.Point(16, 32);
			this.pictureBoxThemeFlowerLogo.Name = "pictureBoxThemeFlowerLogo";
			this.pictureBoxThemeFlowerLogo.Size = new System.Drawing.Size(128, 32);
			this.pictureBoxThemeFlowerLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBoxThemeFlowerLogo.TabIndex = 51;
			this.pictureBoxThemeFlowerLogo.TabStop = false;
			this.pictureBoxThemeFlowerLogo.Click += new System.EventHandler(this.pictureBoxThemeFlower_Click);
			// 
			// tabPageThemeFire
			// 
			this.tabPageThemeFire.Controls.Add(this.label7);
			this.tabPageThemeFire.Controls.Add(this.pictureBoxThemeFireFooter);
			this.tabPageThemeFire.Controls.Add(this.pictureBoxThemeFireHeader);
			this.tabPageThemeFire.Location = new System.Drawing.Point(4, 22);
			this.tabPageThemeFire.Name = "tabPageThemeFire";
			this.tabPageThemeFire.Size = new System.Drawing.Size(464, 198);
			this.tabPageThemeFire.TabIndex = 2;
			this.tabPageThemeFire.Text = "Theme Fire";
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(16, 16);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(376, 16);
			this.label7.TabIndex = 53;
			this.label7.Text = "Images:";
			// 
			// pictureBoxThemeFireFooter
			// 
			this.pictureBoxThemeFireFooter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBoxThemeFireFooter.Location = new System.Drawing.Point(16, 72);
			this.pictureBoxThemeFireFooter.Name = "pictureBoxThemeFireFooter";
			this.pictureBoxThemeFireFooter.Size = new System.Drawing.Size(376, 16);
			this.pictureBoxThemeFireFooter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBoxThemeFireFooter.TabIndex = 52;
			this.pictureBoxThemeFireFooter.TabStop = false;
			this.pictureBoxThemeFireFooter.Click += new System.EventHandler(this.pictureBoxThemeFireFooter_Click);
			// 
			// pictureBoxThemeFireHeader
			// 
			this.pictureBoxThemeFireHeader.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBoxThemeFireHeader.Location = new System.Drawing.Point(16, 32);
			this.pictureBoxThemeFireHeader.Name = "pictureBoxThemeFireHeader";
			this.pictureBoxThemeFireHeader.Size = new System.Drawing.Size(376, 32);
			this.pictureBoxThemeFireHeader.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBoxThemeFireHeader.TabIndex = 51;
			this.pictureBoxThemeFireHeader.TabStop = false;
			this.pictureBoxThemeFireHeader.Click += new System.EventHandler(this.pictureBoxThemeFireHeader_Click);
			// 
			// tabPageThemeSpace
			// 
			this.tabPageThemeSpace.Controls.Add(this.pictureBoxThemeSpaceNavigator);
			this.tabPageThemeSpace.Controls.Add(this.label9);
			this.tabPageThemeSpace.Controls.Add(this.pictureBoxThemeSpaceFooter);
			this.tabPageThemeSpace.Controls.Add(this.pictureBoxThemeSpaceHeader);
			this.tabPageThemeSpace.Location = new System.Drawing.Point(4, 22);
			this.tabPageThemeSpace.Name = "tabPageThemeSpace";
			this.tabPageThemeSpace.Size = new System.Drawing.Size(464, 198);
			this.tabPageThemeSpace.TabIndex = 4;
			this.tabPageThemeSpace.Text = "Theme Space";
			// 
			// pictureBoxThemeSpaceNavigator
			// 
			this.pictureBoxThemeSpaceNavigator.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBoxThemeSpaceNavigator.Location = new System.Drawing.Point(16, 72);
			this.pictureBoxThemeSpaceNavigator.Name = "pictureBoxThemeSpaceNavigator";
			this.pictureBoxThemeSpaceNavigator.Size = new System.Drawing.Size(120, 88);
			this.pictureBoxThemeSpaceNavigator.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBoxThemeSpaceNavigator.TabIndex = 54;
			this.pictureBoxThemeSpaceNavigator.TabStop = false;
			this.pictureBoxThemeSpaceNavigator.Click += new System.EventHandler(this.pictureBoxThemeSpaceNavigator_Click);
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(16, 16);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(376, 16);
			this.label9.TabIndex = 53;
			this.label9.Text = "Images:";
			// 
			// pictureBoxThemeSpaceFooter
			// 
			this.pictureBoxThemeSpaceFooter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBoxThemeSpaceFooter.Location = new System.Drawing.Point(16, 168);
			this.pictureBoxThemeSpaceFooter.Name = "pictureBoxThemeSpaceFooter";
			this.pictureBoxThemeSpaceFooter.Size = new System.Drawing.Size(376, 16);
			this.pictureBoxThemeSpaceFooter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBoxThemeSpaceFooter.TabIndex = 52;
			this.pictureBoxThemeSpaceFooter.TabStop = false;
			this.pictureBoxThemeSpaceFooter.Click += new System.EventHandler(this.pictureBoxThemeSpaceFooter_Click);
			// 
			// pictureBoxThemeSpaceHeader
			// 
			this.pictureBoxThemeSpaceHeader.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBoxThemeSpaceHeader.Location = new System.Drawing.Point(16, 32);
			this.pictureBoxThemeSpaceHeader.Name = "pictureBoxThemeSpaceHeader";
			this.pictureBoxThemeSpaceHeader.Size = new System.Drawing.Size(376, 32);
			this.pictureBoxThemeSpaceHeader.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBoxThemeSpaceHeader.TabIndex = 51;
			this.pictureBoxThemeSpaceHeader.TabStop = false;
			this.pictureBoxThemeSpaceHeader.Click += new System.EventHandler(this.pictureBoxThemeSpaceHeader_Click);
			// 
			// tabPageThemeSimple
			// 
			this.tabPageThemeSimple.Controls.Add(this.label16);
			this.tabPageThemeSimple.Location = new System.Drawing.Point(4, 22);
			this.tabPageThemeSimple.Name = "tabPageThemeSimple";
			this.tabPageThemeSimple.Size = new System.Drawing.Size(464, 198);
			this.tabPageThemeSimple.TabIndex = 1;
			this.tabPageThemeSimple.Text = "Theme Simple";
			// 
			// label16
			// 
			this.label16.Location = new System.Drawing.Point(16, 16);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(100, 16);
			this.label16.TabIndex = 0;
			this.label16.Text = "No Parameters";
			// 
			// tabPageThemeUnknown
			// 
			this.tabPageThemeUnknown.Location = new System.Drawing.Point(4, 22);
			this.tabPageThemeUnknown.Name = "tabPageThemeUnknown";
			this.tabPageThemeUnknown.Size = new System.Drawing.Size(464, 198);
			this.tabPageThemeUnknown.TabIndex = 3;
			this.tabPageThemeUnknown.Text = "Theme Unknown";
			// 
			// button3
			// 
			this.button3.Location = new System.Drawing.Point(544, 144);
			this.button3.Name = "button3";
			this.button3.TabIndex = 42;
			this.button3.Text = "MakeRelative";
			this.button3.Visible = false;
			this.button3.Click += new System.EventHandler(this.button3_Click);
			// 
			// labelThemeFilename
			// 
			this.labelThemeFilename.AutoSize = true;
			this.labelThemeFilename.ForeColor = System.Drawing.Color.Gray;
			this.labelThemeFilename.Location = new System.Drawing.Point(16, 56);
			this.labelThemeFilename.Name = "labelThemeFilename";
			this.labelThemeFilename.Size = new System.Drawing.Size(86, 16);
			this.labelThemeFilename.TabIndex = 4;
			this.labelThemeFilename.Text = "Calculated Field";
			// 
			// buttonThemeDirectoryOpen
			// 
			this.buttonThemeDirectoryOpen.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonThemeDirectoryOpen.ImageIndex = 10;
			this.buttonThemeDirectoryOpen.ImageList = this.imageList;
			this.buttonThemeDirectoryOpen.Location = new System.Drawing.Point(424, 32);
			this.buttonThemeDirectoryOpen.Name = "buttonThemeDirectoryOpen";
			this.buttonThemeDirectoryOpen.Size = new System.Drawing.Size(66, 20);
			this.buttonThemeDirectoryOpen.TabIndex = 3;
			this.buttonThemeDirectoryOpen.Text = "    Open";
			this.buttonThemeDirectoryOpen.Click += new System.EventHandler(this.buttonThemeDirectoryOpen_Click);
			// 
			// buttonThemeFilename
			// 
			this.buttonThemeFilename.Location = new System.Drawing.Point(400, 32);
			this.buttonThemeFilename.Name = "buttonThemeFilename";
			this.buttonThemeFilename.Size = new System.Drawing.Size(22, 20);
			this.buttonThemeFilename.TabIndex = 2;
			this.buttonThemeFilename.Text = "...";
			this.buttonThemeFilename.Click += new System.EventHandler(this.buttonThemeFilename_Click);
			// 
			// textBoxThemeFilename
			// 
			this.textBoxThemeFilename.Location = new System.Drawing.Point(16, 32);
			this.textBoxThemeFilename.Name = "textBoxThemeFilename";
			this.textBoxThemeFilename.Size = new System.Drawing.Size(376, 20);
			this.textBoxThemeFilename.TabIndex = 1;
			this.textBoxThemeFilename.Text = "";
			this.textBoxThemeFilename.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
			// 
			// label29
			// 
			this.label29.Location = new System.Drawing.Point(16, 16);
			this.label29.Name = "label29";
			this.label29.Size = new System.Drawing.Size(376, 16);
			this.label29.TabIndex = 0;
			this.label29.Text = "Theme Filename: (C:\\My Documents\\Theme Default\\Default.thm)";
			// 
			// tabPageNavigation
			// 
			this.tabPageNavigation.Controls.Add(this.panelNavigation);
			this.tabPageNavigation.Controls.Add(this.splitter);
			this.tabPageNavigation.Controls.Add(this.treeView);
			this.tabPageNavigation.ImageIndex = 4;
			this.tabPageNavigation.Location = new System.Drawing.Point(4, 23);
			this.tabPageNavigation.Name = "tabPageNavigation";
			this.tabPageNavigation.Size = new System.Drawing.Size(744, 365);
			this.tabPageNavigation.TabIndex = 0;
			this.tabPageNavigation.Text = "Navigation";
			// 
			// panelNavigation
			// 
			this.panelNavigation.AutoScroll = true;
			this.panelNavigation.Controls.Add(this.textBoxPageTitleDocument);
			this.panelNavigation.Controls.Add(this.label10);
			this.panelNavigation.Controls.Add(this.buttonContentFileOpen);
			this.panelNavigation.Controls.Add(this.buttonContentDirectoryOpen);
			this.panelNavigation.Controls.Add(this.labelPageContentFilename);
			this.panelNavigation.Controls.Add(this.labelDirectoryDest);
			this.panelNavigation.Controls.Add(this.textBoxPageDirectoryDest);
			this.panelNavigation.Controls.Add(this.label8);
			this.panelNavigation.Controls.Add(this.buttonFilenameSource);
			this.panelNavigation.Controls.Add(this.textBoxPageContentFilename);
			this.panelNavigation.Controls.Add(this.label6);
			this.panelNavigation.Controls.Add(this.textBoxPageTitleNavigation);
			this.panelNavigation.Controls.Add(this.label5);
			this.panelNavigation.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelNavigation.Location = new System.Drawing.Point(171, 0);
			this.panelNavigation.Name = "panelNavigation";
			this.panelNavigation.Size = new System.Drawing.Size(573, 365);
			this.panelNavigation.TabIndex = 2;
			this.panelNavigation.Visible = false;
			// 
			// textBoxPageTitleDocument
			// 
			this.textBoxPageTitleDocument.Location = new System.Drawing.Point(16, 80);
			this.textBoxPageTitleDocument.Name = "textBoxPageTitleDocument";
			this.textBoxPageTitleDocument.Size = new System.Drawing.Size(376, 20);
			this.textBoxPageTitleDocument.TabIndex = 3;
			this.textBoxPageTitleDocument.Text = "";
			this.textBoxPageTitleDocument.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
			// 
			// label10
			// 
			this.label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label10.Location = new System.Drawing.Point(16, 64);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(296, 16);
			this.label10.TabIndex = 2;
			this.label10.Text = "Title Document: (Welcome to MyCompany)";
			// 
			// buttonContentFileOpen
			// 
			this.buttonContentFileOpen.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonContentFileOpen.ImageIndex = 1;
			this.buttonContentFileOpen.ImageList = this.imageList;
			this.buttonContentFileOpen.Location = new System.Drawing.Point(424, 192);
			this.buttonContentFileOpen.Name = "buttonContentFileOpen";
			this.buttonContentFileOpen.Size = new System.Drawing.Size(66, 20);
			this.buttonContentFileOpen.TabIndex = 11;
			this.buttonContentFileOpen.Text = "    Open";
			this.buttonContentFileOpen.Click += new System.EventHandler(this.buttonContentFileOpen_Click);
			// 
			// buttonContentDirectoryOpen
			// 
			this.buttonContentDirectoryOpen.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonContentDirectoryOpen.ImageIndex = 10;
			this.buttonContentDirectoryOpen.ImageList = this.imageList;
			this.buttonContentDirectoryOpen.Location = new System.Drawing.Point(492, 192);
			this.buttonContentDirectoryOpen.Name = "buttonContentDirectoryOpen";
			this.buttonContentDirectoryOpen.Size = new System.Drawing.Size(66, 20);
			this.buttonContentDirectoryOpen.TabIndex = 12;
			this.buttonContentDirectoryOpen.Text = "    Open";
			this.buttonContentDirectoryOpen.Click += new System.EventHandler(this.buttonContentDirectoryOpen_Click);
			// 
			// labelPageContentFilename
			// 
			this.labelPageContentFilename.AutoSize = true;
			this.labelPageContentFilename.ForeColor = System.Drawing.Color.Gray;
			this.labelPageContentFilename.Location = new System.Drawing.Point(16, 216);
			this.labelPageContentFilename.Name = "labelPageContentFilename";
			this.labelPageContentFilename.Size = new System.Drawing.Size(86, 16);
			this.labelPageContentFilename.TabIndex = 9;
			this.labelPageContentFilename.Text = "Calculated Field";
			// 
			// labelDirectoryDest
			// 
			this.labelDirectoryDest.AutoSize = true;
			this.labelDirectoryDest.ForeColor = System.Drawing.Color.Gray;
			this.labelDirectoryDest.Location = new System.Drawing.Point(16, 152);
			this.labelDirectoryDest.Name = "labelDirectoryDest";
			this.labelDirectoryDest.Size = new System.Drawing.Size(86, 16);
			this.labelDirectoryDest.TabIndex = 6;
			this.labelDirectoryDest.Text = "Calculated Field";
			// 
			// textBoxPageDirectoryDest
			// 
			this.textBoxPageDirectoryDest.Location = new System.Drawing.Point(16, 128);
			this.textBoxPageDirectoryDest.Name = "textBoxPageDirectoryDest";
			this.textBoxPageDirectoryDest.Size = new System.Drawing.Size(376, 20);
			this.textBoxPageDirectoryDest.TabIndex = 5;
			this.textBoxPageDirectoryDest.Text = "";
			this.textBoxPageDirectoryDest.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
			// 
			// label8
			// 
			this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label8.Location = new System.Drawing.Point(16, 112);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(376, 16);
			this.label8.TabIndex = 4;
			this.label8.Text = "Directory: (products/computer) - See also Field 'Domain Name' on 'Build'";
			// 
			// buttonFilenameSource
			// 
			this.buttonFilenameSource.Location = new System.Drawing.Point(400, 192);
			this.buttonFilenameSource.Name = "buttonFilenameSource";
			this.buttonFilenameSource.Size = new System.Drawing.Size(22, 20);
			this.buttonFilenameSource.TabIndex = 10;
			this.buttonFilenameSource.Text = "...";
			this.buttonFilenameSource.Click += new System.EventHandler(this.buttonFilenameSource_Click);
			// 
			// textBoxPageContentFilename
			// 
			this.textBoxPageContentFilename.AllowDrop = true;
			this.textBoxPageContentFilename.Location = new System.Drawing.Point(16, 192);
			this.textBoxPageContentFilename.Name = "textBoxPageContentFilename";
			this.textBoxPageContentFilename.Size = new System.Drawing.Size(376, 20);
			this.textBoxPageContentFilename.TabIndex = 8;
			this.textBoxPageContentFilename.Text = "";
			this.textBoxPageContentFilename.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
			this.textBoxPageContentFilename.DragOver += new System.Windows.Forms.DragEventHandler(this.textBoxPageContentFilename_DragOver);
			this.textBoxPageContentFilename.DragDrop += new System.Windows.Forms.DragEventHandler(this.textBoxPageContentFilename_DragDrop);
			// 
			// label6
			// 
			this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label6.Location = new System.Drawing.Point(16, 176);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(296, 16);
			this.label6.TabIndex = 7;
			this.label6.Text = "Content Filename: (*.doc; *.txt; *.html)";
			// 
			// textBoxPageTitleNavigation
			// 
			this.textBoxPageTitleNavigation.Location = new System.Drawing.Point(16, 32);
			this.textBoxPageTitleNavigation.Name = "textBoxPageTitleNavigation";
			this.textBoxPageTitleNavigation.Size = new System.Drawing.Size(376, 20);
			this.textBoxPageTitleNavigation.TabIndex = 1;
			this.textBoxPageTitleNavigation.Text = "";
			this.textBoxPageTitleNavigation.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
			// 
			// label5
			// 
			this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label5.Location = new System.Drawing.Point(16, 16);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(296, 16);
			this.label5.TabIndex = 0;
			this.label5.Text = "Title Navigation: (Home)";
			// 
			// splitter
			// 
			this.splitter.Location = new System.Drawing.Point(168, 0);
			this.splitter.Name = "splitter";
			this.splitter.Size = new System.Drawing.Size(3, 365);
			this.splitter.TabIndex = 1;
			this.splitter.TabStop = false;
			// 
			// treeView
			// 
			this.treeView.AllowDrop = true;
			this.treeView.Dock = System.Windows.Forms.DockStyle.Left;
			this.treeView.HideSelection = false;
			this.treeView.ImageList = this.imageList;
			this.treeView.LabelEdit = true;
			this.treeView.Location = new System.Drawing.Point(0, 0);
			this.treeView.Name = "treeView";
			this.treeView.Size = new System.Drawing.Size(168, 365);
			this.treeView.TabIndex = 0;
			this.treeView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeView_KeyDown);
			this.treeView.DragOver += new System.Windows.Forms.DragEventHandler(this.treeView_DragOver);
			this.treeView.DoubleClick += new System.EventHandler(this.treeView_DoubleClick);
			this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
			this.treeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView_AfterLabelEdit);
			this.treeView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeView_ItemDrag);
			this.treeView.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView_BeforeLabelEdit);
			this.treeView.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeView_DragDrop);
			// 
			// tabPageBuild
			// 
			this.tabPageBuild.AutoScroll = true;
			this.tabPageBuild.Controls.Add(this.textBoxLastUpdated);
			this.tabPageBuild.Controls.Add(this.label2);
			this.tabPageBuild.Controls.Add(this.labelOutputDirectory);
			this.tabPageBuild.Controls.Add(this.labelDomainName);
			this.tabPageBuild.Controls.Add(this.textBoxDomainName);
			this.tabPageBuild.Controls.Add(this.label26);
			this.tabPageBuild.Controls.Add(this.buttonBuild);
			this.tabPageBuild.Controls.Add(this.buttonOutputDirectoryOpen);
			this.tabPageBuild.Controls.Add(this.buttonOutputDirectory);
			this.tabPageBuild.Controls.Add(this.textBoxOutputDirectory);
			this.tabPageBuild.Controls.Add(this.label3);
			this.tabPageBuild.ImageIndex = 2;
			this.tabPageBuild.Location = new System.Drawing.Point(4, 23);
			this.tabPageBuild.Name = "tabPageBuild";
			this.tabPageBuild.Size = new System.Drawing.Size(744, 365);
			this.tabPageBuild.TabIndex = 2;
			this.tabPageBuild.Text = "Build";
			// 
			// textBoxLastUpdated
			// 
			this.textBoxLastUpdated.Location = new System.Drawing.Point(16, 160);
			this.textBoxLastUpdated.Name = "textBoxLastUpdated";
			this.textBoxLastUpdated.Size = new System.Drawing.Size(376, 20);
			this.textBoxLastUpdated.TabIndex = 7;
			this.textBoxLastUpdated.Text = "";
			this.textBoxLastUpdated.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 144);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(376, 16);
			this.label2.TabIndex = 6;
			this.label2.Text = "Last updated: (18 May 2004)";
			// 
			// labelOutputDirectory
			// 
			this.labelOutputDirectory.AutoSize = true;
			this.labelOutputDirectory.ForeColor = System.Drawing.Color.Gray;
			this.labelOutputDirectory.Location = new System.Drawing.Point(16, 120);
			this.labelOutputDirectory.Name = "labelOutputDirectory";
			this.labelOutputDirectory.Size = new System.Drawing.Size(86, 16);
			this.labelOutputDirectory.TabIndex = 5;
			this.labelOutputDirectory.Text = "Calculated Field";
			// 
			// labelDomainName
			// 
			this.labelDomainName.AutoSize = true;
			this.labelDomainName.ForeColor = System.Drawing.Color.Gray;
			this.labelDomainName.Location = new System.Drawing.Point(16, 56);
			this.labelDomainName.Name = "labelDomainName";
			this.labelDomainName.Size = new System.Drawing.Size(86, 16);
			this.labelDomainName.TabIndex = 2;
			this.labelDomainName.Text = "Calculated Field";
			// 
			// textBoxDomainName
			// 
			this.textBoxDomainName.Location = new System.Drawing.Point(16, 32);
			this.textBoxDomainName.Name = "textBoxDomainName";
			this.textBoxDomainName.Size = new System.Drawing.Size(376, 20);
			this.textBoxDomainName.TabIndex = 1;
			this.textBoxDomainName.Text = "";
			this.textBoxDomainName.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
			// 
			// label26
			// 
			this.label26.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label26.Location = new System.Drawing.Point(16, 16);
			this.label26.Name = "label26";
			this.label26.Size = new System.Drawing.Size(296, 16);
			this.label26.TabIndex = 0;
			this.label26.Text = "Domain Name: (mysite.example)";
			// 
			// buttonBuild
			// 
			this.buttonBuild.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonBuild.ImageIndex = 2;
			this.buttonBuild.ImageList = this.imageList;
			this.buttonBuild.Location = new System.Drawing.Point(16, 200);
			this.buttonBuild.Name = "buttonBuild";
			this.buttonBuild.TabIndex = 8;
			this.buttonBuild.Text = "Build";
			this.buttonBuild.Click += new System.EventHandler(this.buttonBuild_Click);
			// 
			// buttonOutputDirectoryOpen
			// 
			this.buttonOutputDirectoryOpen.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonOutputDirectoryOpen.ImageIndex = 10;
			this.buttonOutputDirectoryOpen.ImageList = this.imageList;
			this.buttonOutputDirectoryOpen.Location = new System.Drawing.Point(424, 96);
			this.buttonOutputDirectoryOpen.Name = "buttonOutputDirectoryOpen";
			this.buttonOutputDirectoryOpen.Size = new System.Drawing.Size(66, 20);
			this.buttonOutputDirectoryOpen.TabIndex = 10;
			this.buttonOutputDirectoryOpen.Text = "   Open";
			this.buttonOutputDirectoryOpen.Click += new System.EventHandler(this.buttonOutputDirectoryOpen_Click);
			// 
			// buttonOutputDirectory
			// 
			this.buttonOutputDirectory.Location = new System.Drawing.Point(400, 96);
			this.buttonOutputDirectory.Name = "buttonOutputDirectory";
			this.buttonOutputDirectory.Size = new System.Drawing.Size(22, 20);
			this.buttonOutputDirectory.TabIndex = 9;
			this.buttonOutputDirectory.Text = "...";
			this.buttonOutputDirectory.Click += new System.EventHandler(this.buttonOutputDirectory_Click);
			// 
			// textBoxOutputDirectory
			// 
			this.textBoxOutputDirectory.Location = new System.Drawing.Point(16, 96);
			this.textBoxOutputDirectory.Name = "textBoxOutputDirectory";
			this.textBoxOutputDirectory.Size = new System.Drawing.Size(376, 20);
			this.textBoxOutputDirectory.TabIndex = 4;
			this.textBoxOutputDirectory.Text = "";
			this.textBoxOutputDirectory.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label3.Location = new System.Drawing.Point(16, 80);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(296, 16);
			this.label3.TabIndex = 3;
			this.label3.Text = "Output Directory: (C:\\My Documents\\Homepage\\)";
			// 
			// tabPageFtp
			// 
			this.tabPageFtp.AutoScroll = true;
			this.tabPageFtp.Controls.Add(this.buttonFtpDirectoryOpen);
			this.tabPageFtp.Controls.Add(this.textBoxFtpDirectory);
			this.tabPageFtp.Controls.Add(this.label1);
			this.tabPageFtp.Controls.Add(this.checkBoxFtpPasswordSaveFlag);
			this.tabPageFtp.Controls.Add(this.buttonFtpUpload);
			this.tabPageFtp.Controls.Add(this.textBoxFtpUsername);
			this.tabPageFtp.Controls.Add(this.label13);
			this.tabPageFtp.Controls.Add(this.textBoxFtpPassword);
			this.tabPageFtp.Controls.Add(this.label14);
			this.tabPageFtp.Controls.Add(this.textBoxFtpServer);
			this.tabPageFtp.Controls.Add(this.label15);
			this.tabPageFtp.ImageIndex = 29;
			this.tabPageFtp.Location = new System.Drawing.Point(4, 23);
			this.tabPageFtp.Name = "tabPageFtp";
			this.tabPageFtp.Size = new System.Drawing.Size(744, 365);
			this.tabPageFtp.TabIndex = 3;
			this.tabPageFtp.Text = "FTP Upload";
			// 
			// buttonFtpDirectoryOpen
			// 
			this.buttonFtpDirectoryOpen.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonFtpDirectoryOpen.ImageIndex = 10;
			this.buttonFtpDirectoryOpen.ImageList = this.imageList;
			this.buttonFtpDirectoryOpen.Location = new System.Drawing.Point(104, 224);
			this.buttonFtpDirectoryOpen.Name = "buttonFtpDirectoryOpen";
			this.buttonFtpDirectoryOpen.TabIndex = 37;
			this.buttonFtpDirectoryOpen.Text = "    Open";
			this.buttonFtpDirectoryOpen.Click += new System.EventHandler(this.buttonFtpDirectoryOpen_Click);
			// 
			// textBoxFtpDirectory
			// 
			this.textBoxFtpDirectory.Location = new System.Drawing.Point(16, 176);
			this.textBoxFtpDirectory.Name = "textBoxFtpDirectory";
			this.textBoxFtpDirectory.Size = new System.Drawing.Size(376, 20);
			this.textBoxFtpDirectory.TabIndex = 8;
			this.textBoxFtpDirectory.Text = "";
			this.textBoxFtpDirectory.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(16, 160);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(296, 16);
			this.label1.TabIndex = 7;
			this.label1.Text = "FTP Sub Directory: (public_html)";
			// 
			// checkBoxFtpPasswordSaveFlag
			// 
			this.checkBoxFtpPasswordSaveFlag.Checked = true;
			this.checkBoxFtpPasswordSaveFlag.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxFtpPasswordSaveFlag.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.checkBoxFtpPasswordSaveFlag.Location = new System.Drawing.Point(16, 152);
			this.checkBoxFtpPasswordSaveFlag.Name = "checkBoxFtpPasswordSaveFlag";
			this.checkBoxFtpPasswordSaveFlag.Size = new System.Drawing.Size(296, 16);
			this.checkBoxFtpPasswordSaveFlag.TabIndex = 6;
			this.checkBoxFtpPasswordSaveFlag.Text = "Save FTP Password:";
			this.checkBoxFtpPasswordSaveFlag.Visible = false;
			this.checkBoxFtpPasswordSaveFlag.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
			// 
			// buttonFtpUpload
			// 
			this.buttonFtpUpload.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonFtpUpload.ImageIndex = 29;
			this.buttonFtpUpload.ImageList = this.imageList;
			this.buttonFtpUpload.Location = new System.Drawing.Point(16, 224);
			this.buttonFtpUpload.Name = "buttonFtpUpload";
			this.buttonFtpUpload.TabIndex = 9;
			this.buttonFtpUpload.Text = "    Upload";
			this.buttonFtpUpload.Click += new System.EventHandler(this.buttonFtpUpload_Click);
			// 
			// textBoxFtpUsername
			// 
			this.textBoxFtpUsername.Location = new System.Drawing.Point(16, 80);
			this.textBoxFtpUsername.Name = "textBoxFtpUsername";
			this.textBoxFtpUsername.Size = new System.Drawing.Size(376, 20);
			this.textBoxFtpUsername.TabIndex = 3;
			this.textBoxFtpUsername.Text = "";
			this.textBoxFtpUsername.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
			// 
			// label13
			// 
			this.label13.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label13.Location = new System.Drawing.Point(16, 64);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(296, 16);
			this.label13.TabIndex = 2;
			this.label13.Text = "FTP Username:";
			// 
			// textBoxFtpPassword
			// 
			this.textBoxFtpPassword.Location = new System.Drawing.Point(16, 128);
			this.textBoxFtpPassword.Name = "textBoxFtpPassword";
			this.textBoxFtpPassword.PasswordChar = '*';
			this.textBoxFtpPassword.Size = new System.Drawing.Size(376, 20);
			this.textBoxFtpPassword.TabIndex = 5;
			this.textBoxFtpPassword.Text = "";
			this.textBoxFtpPassword.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
			// 
			// label14
			// 
			this.label14.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label14.Location = new System.Drawing.Point(16, 112);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(296, 16);
			this.label14.TabIndex = 4;
			this.label14.Text = "FTP Password:";
			// 
			// textBoxFtpServer
			// 
			this.textBoxFtpServer.Location = new System.Drawing.Point(16, 32);
			this.textBoxFtpServer.Name = "textBoxFtpServer";
			this.textBoxFtpServer.Size = new System.Drawing.Size(376, 20);
			this.textBoxFtpServer.TabIndex = 1;
			this.textBoxFtpServer.Text = "";
			this.textBoxFtpServer.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
			// 
			// label15
			// 
			this.label15.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label15.Location = new System.Drawing.Point(16, 16);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(296, 16);
			this.label15.TabIndex = 0;
			this.label15.Text = "FTP Host Name or IP-Address: (ftp.mycompany.com)";
			// 
			// buttonDebugXml
			// 
			this.buttonDebugXml.BackColor = System.Drawing.Color.Yellow;
			this.buttonDebugXml.Location = new System.Drawing.Point(352, 8);
			this.buttonDebugXml.Name = "buttonDebugXml";
			this.buttonDebugXml.TabIndex = 1;
			this.buttonDebugXml.Text = "Debug Xml";
			this.buttonDebugXml.Visible = false;
			this.buttonDebugXml.Click += new System.EventHandler(this.buttonDebugXml_Click);
			// 
			// WinFormNavigator
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(752, 414);
			this.Controls.Add(this.buttonDebugXml);
			this.Controls.Add(this.tabControl);
			this.Controls.Add(this.statusBar);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.Name = "WinFormNavigator";
			this.Text = "Navigator";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.WinFormNavigator_Closing);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.WinFormNavigator_KeyPress);
			this.Load += new System.EventHandler(this.WinFormNavigator_Load);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.WinFormNavigator_HelpRequested);
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel)).EndInit();
			this.tabControl.ResumeLayout(false);
			this.tabPageTheme.ResumeLayout(false);
			this.tabControlTheme.ResumeLayout(false);
			this.tabPageThemeDefault.ResumeLayout(false);
			this.tabPageThemeFlower.ResumeLayout(false);
			this.tabPageThemeFire.ResumeLayout(false);
			this.tabPageThemeSpace.ResumeLayout(false);
			this.tabPageThemeSimple.ResumeLayout(false);
			this.tabPageNavigation.ResumeLayout(false);
			this.panelNavigation.ResumeLayout(false);
			this.tabPageBuild.ResumeLayout(false);
			this.tabPageFtp.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// The setter never keeps the assigned document. It copies its markup through InnerXml into
        /// a new document, so later changes to the caller's document do not reach the form. It then
        /// clears the tree, so a Synchronize must follow to rebuild the nodes.
        /// </summary>
        public System.Xml.XmlDocument XmlDocument {
            get {return xmlDocument;}
            set
            {
                xmlDocument = new System.Xml.XmlDocument();
                xmlDocument.InnerXml = value.InnerXml;
                elementStructure = new ElementStructureSource(xmlDocument);
                this.treeView.Nodes.Clear();
            }
        }
        /// <summary>
        /// Read-only; it returns the wrapper created by the last XmlDocument assignment.
        /// </summary>
        public ElementStructureSource ElementStructure {
            get {return elementStructure;}
        }
        /// <summary>
        /// Null when nothing is selected or the selected node is not a TreeNodeBase. Callers narrow
        /// it further with "is TreeNodePage" before touching page fields.
        /// </summary>
        public TreeNodeBase TreeNodeSelected {
          get
            {
                if (this.treeView.SelectedNode is TreeNodeBase)
                {
                    return this.treeView.SelectedNode as TreeNodeBase;
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// The setter only stores the flag; the asterisk in the caption changes on the next
        /// Synchronize.
        /// </summary>
        public bool Modified {
            get {return this.modified;}
            set {
                this.modified = value;
            }
        }

		/// <summary>
		/// Prompts only when there are unsaved edits. Yes saves and keeps the window open if the
		/// save fails or Save As is cancelled. No closes without saving. Cancel keeps the window
		/// open.
		/// </summary>
		private void WinFormNavigator_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
            if (modified)
            {
			    DialogResult dialogResult;
			    dialogResult = MessageBox.Show(
				    "Save changes to " + this.ElementStructure.Filename.ValueNative + "?", 
                    "Confirm", 
				    MessageBoxButtons.YesNoCancel, 
                    MessageBoxIcon.Question);
                if (dialogResult == DialogResult.Yes)
                {
                    // For a structure that has never been saved, this opens the Save As dialog,
                    // and cancelling it returns false here.
                    if (!this.NavigatorSave())
					{
                        e.Cancel = true;
					}
                }
                else if (dialogResult == DialogResult.Cancel)
                {
                    e.Cancel = true;
                }
            }
		}

        /// <summary>
        /// A file that cannot be read or parsed is rethrown as a new Exception carrying the
        /// original message, so the caller must handle it; nothing on the form changes in that
        /// case. On success the steps run in this order: copy the document in, override Filename,
        /// reload the theme, validate, synchronize, and record the file in the reopen history.
        /// </summary>
        public void NavigatorLoad(string filename)
        {
			// Load XmlDocument.
			XmlDocument xmlDocumentLoaded = new XmlDocument();
			// The document is loaded into a local first, so a failed load leaves the form's
			// current structure untouched.
			try {xmlDocumentLoaded.Load(filename);}
		    catch (Exception ex) {throw new Exception("Could file not load or file is invalid! (" + ex.Message + ")");}
            this.XmlDocument = xmlDocumentLoaded;
			
			// Set filename of loaded file, because is differs to Filename.ValueNative.
			this.ElementStructure.Filename.ValueNative = filename;

			// Refresh Theme.
			ElementTheme.ThemeReload(ElementStructure, ElementStructure.ThemeFilenameSelect.ValueEffective);

			// Validate content.
			elementStructure.Validate();
			
			// Synchronize.
            this.Synchronize();
			
			// Add to menu history.
			Utils.Options2.ElementOptions.ReopenFilenameAdd(filename);
			Utils.Options2.Save();
        }

        /// <summary>
        /// Errors are shown in a message box and never thrown; the return value is true only if
        /// every step in the try block completed. History, re-validation and Synchronize run
        /// whether or not the save succeeded.
        /// </summary>
        public bool NavigatorSave(string filename)
        {
            bool retval = false;
			
    		// Save.
	    	try
            {
				// Validation results are cleared before each write and recomputed by Validate
				// after the save, so the labels that Synchronize fills show them again.
				this.ElementStructure.ValidateClear();
				this.ElementStructure.SaveAs(filename);
				this.ElementStructure.Filename.ValueNative = filename;
				this.ElementStructure.ValidateClear();
			    // SaveAs runs first. Filename is then updated and the whole owner document is
			    // written to the same path, so the file on disk holds the new Filename value.
			    this.ElementStructure.XmlElement.OwnerDocument.Save(filename);
                retval = true;
                // Reached only when both writes succeeded, so a failed save keeps the edits marked
                // as unsaved.
                this.Modified = false;
			} 
		    catch (Exception ex) 
			{
				MessageBox.Show(
					"Could file " + filename + " not save! (" + ex.Message + ")", "Error",
					MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
			}

			// Add to menu history.
			Utils.Options2.ElementOptions.ReopenFilenameAdd(filename);
			Utils.Options2.Save();

			// Validate content.
			this.ElementStructure.Validate();
			
			// Synchronize.
            this.Synchronize();
            
            return retval;
        }

        /// <summary>
        /// Chooses between the dialog and a direct save. A Filename that IsSaved rejects, such as
        /// the constructor's default, goes through Save As; otherwise the file is written to
        /// Filename.ValueEffective.
        /// </summary>
        public bool NavigatorSave()
        {
            bool retval = false;
            
			if (!this.ElementStructure.Filename.IsSaved())
			{
            	retval = this.NavigatorSaveAs();
			}
			else
			{
            	retval = this.NavigatorSave(this.ElementStructure.Filename.ValueEffective);
			}
            
            return retval;
        }

        /// <summary>
        /// Returns false when the dialog is cancelled or the file could not be saved.
        /// </summary>
        public bool NavigatorSaveAs()
        {
            // The dialog opens with the current file name, and the default extension .nav is added
            // when the user types a name without one.
            bool retval;
            
            SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.DefaultExt = "nav";
			saveFileDialog.Filter = "HtmlNavigator (*.nav)|*.nav|All Files (*.*)|*.*";
			saveFileDialog.Title = "Save As";
			saveFileDialog.FileName = this.ElementStructure.Filename.ValueEffective;
			if (saveFileDialog.ShowDialog() == DialogResult.OK)
			{
                retval = this.NavigatorSave(saveFileDialog.FileName);
			}
			else
			{
                retval = false;
			}

            return retval;
        }
        
        /// <summary>
        /// Tries directory1, directory2 and so on, and returns the first name that no Page element
        /// in the document uses as DirectoryDest. With pages using directory1 and directory3, the
        /// loop checks directory1, finds it taken, and returns directory2. With no pages it returns
        /// directory1.
        /// </summary>
        private static string DirectoryDestNew(ElementStructureSource elementStructure)
        {
            int index = 0;
            XmlNodeList pages;
            do 
            {
                index++;
               // The leading // searches the whole document, so nested pages count as well as
               // top-level ones.
               pages= elementStructure.XmlElement.SelectNodes("//Page[@DirectoryDest='" + "directory" + index.ToString() + "']");
            }
            while (pages.Count != 0);
            return "directory" + index.ToString();
        }
        /// <summary>
        /// Same probing scheme as DirectoryDestNew, but over the Text attribute of Page elements
        /// with the prefix Title. Title1 and Title2 taken gives Title3.
        /// </summary>
        private static string TextNew(ElementStructureSource elementStructure)
        {
            int index = 0;
            string textPrefix = "Title";
            XmlNodeList pages;
            do 
            {
                index++;
                pages = elementStructure.XmlElement.SelectNodes("//Page[@Text='" + textPrefix + index.ToString() + "']");
            }
            while (pages.Count != 0);
            return textPrefix + index.ToString();
        }
        /// <summary>
        /// The reference page's parent decides where the new page goes. A null reference or a
        /// reference without a parent appends at structure level and ignores position. A structure
        /// parent or a page parent receives the page through its own PageAppend(position, ref). Any
        /// other parent type leaves the result null, and the method then returns null without
        /// setting any fields.
        /// </summary>
        public static ElementPageSource NavigatorPageNew(
            ElementStructureSource elementStructure, 
            Position position, 
            ElementPageSource elementPageRef, 
            string filename)
        {
        	ElementPageSource elementPageNew = null;
        	ElementBase       elementBaseParent = null;
        	
        	if (elementPageRef != null) {elementBaseParent = elementPageRef.ElementParent();}
        	
        	if       (elementBaseParent == null)
            {
				elementPageNew = elementStructure.PageAppend();  
            }
        	else if (elementBaseParent is ElementStructureSource)
            {
                ElementStructureSource elementStructureSource = elementBaseParent as ElementStructureSource;
				elementPageNew = elementStructureSource.PageAppend(position, elementPageRef);  
            }
        	else if (elementBaseParent is ElementPageSource)
            {
                ElementPageSource elementPageSource = elementBaseParent as ElementPageSource;
				elementPageNew = elementPageSource.PageAppend(position, elementPageRef);  
            }
        	if (elementPageNew != null)
            {
				elementPageNew.ContentFilename.ValueEditWrite(filename);
				elementPageNew.TitleNavigation.ValueEditWrite(TextNew(elementStructure));
			    // PagesAll already includes the page just appended, so a length of 1 means it is
			    // the only page and gets "." as its directory; every other new page gets a fresh
			    // directoryN.
			    if (elementStructure.PagesAll.Length == 1)
                {
					elementPageNew.DirectoryDest.ValueEditWrite(".");
                }
			    else
                {
					elementPageNew.DirectoryDest.ValueEditWrite(DirectoryDestNew(elementStructure));
                }
            }
			return elementPageNew;
        }
        /// <summary>
        /// Inserts relative to the selected page with Position.None; with no page selected it
        /// appends at structure level. The two Synchronize calls bracket the selection for the same
        /// reason as in the constructor: the node must exist before it can be selected.
        /// </summary>
        public void NavigatorPageNew()
        {
			ElementPageSource elementPageRef = null;

			if (this.TreeNodeSelected is TreeNodePage)
			{
				TreeNodePage page = this.TreeNodeSelected as TreeNodePage;
				elementPageRef = page.ElementPage;
			}
			
			ElementPageSource elementPage = WinFormNavigator.NavigatorPageNew(this.ElementStructure, Position.None, elementPageRef, "");
			
			this.Modified = true;
			
			this.Synchronize();
			
			this.TreeViewSelectNode(elementPage);
			
			this.Synchronize();
			
			return;
        }
        /// <summary>
        /// Same as NavigatorPageNew but with Position.Into. With no page selected the reference is
        /// null, so the position is ignored and the page is appended at structure level.
        /// </summary>
        public void NavigatorPageNewChild()
        {
			ElementPageSource elementPageRef = null;

			if (this.TreeNodeSelected is TreeNodePage)
			{
				TreeNodePage page = this.TreeNodeSelected as TreeNodePage;
				elementPageRef = page.ElementPage;
			}
			
			ElementPageSource elementPage = WinFormNavigator.NavigatorPageNew(this.ElementStructure, Position.Into, elementPageRef, "");
			
			this.Modified = true;
			
			this.Synchronize();
			
			this.TreeViewSelectNode(elementPage);
			
			this.Synchronize();

			return;
        }
        /// <summary>
        /// Nothing is built unless the save succeeds and DirectoryOutputCreate returns true. The
        /// cursor is restored in the finally block. If an exception escapes, the trailing
        /// Synchronize is skipped.
        /// </summary>
        public void NavigatorBuild()
        {
            Utils.MouseWait("Build Home Page");
            try
            {
                if (this.NavigatorSave() && 
                    this.ElementStructure.OutputDirectory.DirectoryOutputCreate())
                {
                    // TemplateDirectory attribute.
                    string path = System.IO.Path.GetDirectoryName(
                        this.ElementStructure.ThemeFilenameSelect.ValueEffective);
					// Stores the folder part of the theme file path; "Theme Default\Default.thm"
					// gives "Theme Default".
					Utils.AttributeWrite(this.ElementStructure.XmlElement, 
                        "TemplateDirectory", path);

					// Validate before build.
				    ElementStructureSource.ValidateBeforeBuild(this.ElementStructure);
					
					// Save nav file.
					this.NavigatorSave();
				
					// Source.
					Generator.StructureSourceToStructureDest(this.ElementStructure.Filename.ValueEffective);
					
					// Dest.
					ElementStructureSource elementStructureDest = new ElementStructureSource(XmlDocument);
					// The output directory is read from a fresh wrapper over the form's document.
					// It is then resolved against the .nav file's location by UriAbsDirectory, and
					// index.html inside it is opened through the shell.
					string directory = elementStructureDest.OutputDirectory.ValueEffective;
					directory = Utils.UriAbsDirectory(
                        this.ElementStructure.Filename.ValueEffective, 
                        directory);
					string filename = Utils.UriAbsFilename(directory, "index.html");
                    Utils.ShellExec(filename);
                }
            }
            finally
            {
			    Utils.MouseDefault("");
            }
                
            // Synchronize.
            this.Synchronize();
        }
        /// <summary>
        /// Depth-first search that matches nodes by XmlElement reference, not by text. It descends
        /// only into TreeNodeBase nodes and returns null when no node wraps the element.
        /// </summary>
        private TreeNodeBase ElementToTreeNode(TreeNodeCollection nodes, ElementBase element)
        {
            TreeNodeBase treeNodeBase;
            foreach(TreeNode node in nodes)
            {
                if (node is TreeNodeBase)
                {
                    if ((node as TreeNodeBase).XmlElement == element.XmlElement)
                    {
                        return node as TreeNodeBase;
                    }
                    else
                    {
                        treeNodeBase = ElementToTreeNode(node.Nodes, element);
                        if (treeNodeBase != null)
                        {
                            return treeNodeBase;
                        }
                    }
                }
            }
            return null;
        }

		/// <summary>
		/// Select node 
		/// </summary>
        private void TreeViewSelectNode(ElementBase element)
        {
        	// A null element or an element with no node leaves the selection as it was. Setting
        	// SelectedNode raises AfterSelect, which runs Synchronize.
        	if (element != null)
            {
				TreeNodeBase treeNodeBase = this.ElementToTreeNode(this.treeView.Nodes, element);
				if (treeNodeBase != null)
				{
		            treeNodeBase.TreeView.SelectedNode = treeNodeBase;
				}
            }
        }

		/// <summary>
		///  TreeView 'AfterSelect'-EventHandler.
		/// </summary>
		private void treeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
            // Every selection change refreshes the form, so the page panel shows the fields of the
            // newly selected page, or hides when the node is not a page.
            this.Synchronize();
		}

		/// <summary>
		///  TextBox 'Validating'-EventHandler.
		/// </summary>
		private void textBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
		    Utils.MouseWait();
            try
            {
				// Preset.
				TextBox    textBox = null;
				CheckBox   checkBox = null;

				// TextBox?
				if (sender is TextBox)
				{
					textBox = sender as TextBox;
				}

				// CheckBox?
				if (sender is CheckBox)
				{
					checkBox = sender as CheckBox;
				}
				
				// Looking if Text in Dump has been modified.
				bool changed = (textBox != null && textBox.Modified) || (checkBox != null && checkBox.Checked != this.ElementStructure.FtpPasswordSaveFlag.ValueNativeBool);
				// A CheckBox has no Modified flag, so it counts as a change when it differs from
				// the stored flag; closing validates every child, changed or not. Its text stays
				// empty.
				if (changed == true)
				{
					// Structure-wide boxes write to ElementStructure in every case. The four page
					// boxes write only when a page node is selected, so edits made while the
					// selection is not a page are ignored.
					this.Modified = true;

					// Get TextBox Value.
					string text = "";

					// TextBox?
					if (textBox != null)
					{
						textBox.Modified = false;
						text = textBox.Text;
					}

					// TextBox: Common.

					if (textBox == this.textBoxDomainName
						) {this.ElementStructure.DomainName.ValueEditWrite(text);}

					if (textBox == this.textBoxOutputDirectory
						) {this.ElementStructure.OutputDirectory.ValueEditWrite(text);}
					
					if (textBox == this.textBoxThemeFilename
						) {this.ElementStructure.ThemeFilenameSelect.ValueEditWrite(text);}
					
					if (textBox == this.textBoxLastUpdated
						) {this.ElementStructure.LastUpdated.ValueEditWrite(text);}
					
					if (textBox == this.textBoxFtpServer
						) {this.ElementStructure.FtpServer.ValueEditWrite(text);}
					
					if (textBox == this.textBoxFtpUsername
						) {this.ElementStructure.FtpUsername.ValueEditWrite(text);}
					
					if (textBox == this.textBoxFtpPassword
						) {this.ElementStructure.FtpPassword.ValueEditWrite(text);}
					
					if (checkBox == this.checkBoxFtpPasswordSaveFlag
						) {this.ElementStructure.FtpPasswordSaveFlag.ValueEditWrite(text);}
					
					if (textBox == this.textBoxFtpDirectory
						) {this.ElementStructure.FtpDirectory.ValueEditWrite(text);}
					
					// Selected TreeNode?
					if (this.TreeNodeSelected is TreeNodePage)
					{

						// TextBox: Selected.

						if (textBox == this.textBoxPageTitleNavigation
							) {(this.TreeNodeSelected as TreeNodePage).ElementPage.TitleNavigation.ValueEditWrite(text);}

						if (textBox == this.textBoxPageTitleDocument
							) {(this.TreeNodeSelected as TreeNodePage).ElementPage.TitleDocument.ValueEditWrite(text);}

						if (textBox == this.textBoxPageDirectoryDest
							) {(this.TreeNodeSelected as TreeNodePage).ElementPage.DirectoryDest.ValueEditWrite(text);}

						if (textBox == this.textBoxPageContentFilename
							) {(this.TreeNodeSelected as TreeNodePage).ElementPage.ContentFilename.ValueEditWrite(text);}
					}

					// Synchronize.
					this.Synchronize();
				}
            }
            finally
            {
                Utils.MouseDefault();
            }
        }//textBox_Validating

		/// <summary>
		/// Runs the file dialog command of the selected page's content filename, then Synchronize
		/// shows the chosen value; nothing happens without a selected page.
		/// </summary>
		private void buttonFilenameSource_Click(object sender, System.EventArgs e)
		{
			if (this.TreeNodeSelected is TreeNodePage)
			{
				TreeNodePage treeNodePage = this.TreeNodeSelected as TreeNodePage;
				treeNodePage.ElementPage.ContentFilename.ExecuteFileDialog.Execute();
				this.Synchronize();
			}
		}

		/// <summary>
		/// Opens the folder of the selected page's content file through its command; nothing
		/// happens without a selected page.
		/// </summary>
		private void buttonContentDirectoryOpen_Click(object sender, System.EventArgs e)
		{
			if (this.TreeNodeSelected is TreeNodePage)
			{
				TreeNodePage treeNodePage = this.TreeNodeSelected as TreeNodePage;
				treeNodePage.ElementPage.ContentFilename.ExecuteDirectoryOpen.Execute();
				this.Synchronize();
			}
		}

		/// <summary>
		/// Opens the selected page's content file through its command, then refreshes the form.
		/// </summary>
		private void buttonContentFileOpen_Click(object sender, System.EventArgs e)
		{
			if (this.TreeNodeSelected is TreeNodePage)
			{
				TreeNodePage treeNodePage = this.TreeNodeSelected as TreeNodePage;
				treeNodePage.ElementPage.ContentFilename.ExecuteFileOpen.Execute();
				this.Synchronize();
			}
		}

		/// <summary>
		/// Sets the tree to zero width, repaints the form, then restores the width, and finally
		/// expands every node so the whole page hierarchy is visible on first display.
		/// </summary>
		private void WinFormNavigator_Load(object sender, System.EventArgs e)
		{
			// Setsize.
			int width = this.treeView.Width;
			this.treeView.Width = 0;
			
			// Refresh.
			this.Refresh();
			
			// Restore Width.
			this.treeView.Width = width;

			// Expand all.
			this.treeView.ExpandAll();
		}

		private void treeView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		    // Only Delete on a page node acts, and only after the user confirms.
		    if (e.KeyCode == Keys.Delete && TreeNodeSelected is TreeNodePage)
			{
                TreeNodePage currentNodePage = TreeNodeSelected as TreeNodePage;
                
                if (MessageBox.Show(
                    "Delete Page-Link '" + currentNodePage.ElementPage.TitleNavigation.ValueDisplay + "'?", 
                    "Confirm", 
                    MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Question) == DialogResult.OK)
                {
                    // The next selection is chosen before removal: the previous sibling, else the
                    // next sibling, else the parent, else nothing. Deleting a page's only child
                    // selects that page.
                    TreeNode nextNode = null;
                    if (currentNodePage.PrevNode != null)       {nextNode = currentNodePage.PrevNode;}
                    else if (currentNodePage.NextNode != null)  {nextNode = currentNodePage.NextNode;}
                    else if (currentNodePage.Parent != null)    {nextNode = currentNodePage.Parent;}
                    // Only the XML element is removed; Synchronize then rebuilds the tree from the
                    // XML.
                    currentNodePage.ElementPage.RemoveXmlElement();
                    this.Modified = true;
                    this.Synchronize();
                    treeView.SelectedNode = nextNode;
			    }
            }
		}

		/// <summary>
		/// Only page nodes may be renamed in place; label editing is refused for every other node.
		/// </summary>
		private void treeView_BeforeLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
		{
			if (e.Node is TreeNodePage)
			{
				e.CancelEdit = false;
			}
			else
			{
				e.CancelEdit = true;
			}
		}

		private void treeView_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
		{
			if (e.Node is TreeNodePage)
			{
				TreeNodePage treeNodePage = e.Node as TreeNodePage;
				// Label is null when the edit is cancelled or unchanged. The title is then not
				// written, but Synchronize still runs and restores the node text from the XML.
				if (e.Label != null) 
				{
					treeNodePage.ElementPage.TitleNavigation.ValueEditWrite(e.Label);
					this.Modified = true;
				}
				this.Synchronize();
			}
		}

		/// <summary>
		/// Each of these three buttons runs the matching command of a structure attribute and then
		/// refreshes the form to show the result.
		/// </summary>
		private void buttonThemeFilename_Click(object sender, System.EventArgs e)
		{
			this.ElementStructure.ThemeFilenameSelect.ExecuteFileDialog.Execute();
			this.Synchronize();
		}

		private void buttonOutputDirectory_Click(object sender, System.EventArgs e)
		{
			this.ElementStructure.OutputDirectory.ExecuteDirectoryDialog.Execute();
			this.Synchronize();
		}

		private void buttonOutputDirectoryOpen_Click(object sender, System.EventArgs e)
		{
			this.ElementStructure.OutputDirectory.ExecuteDirectoryOpen.Execute();
			this.Synchronize();
		}

		/// <summary>
		/// NavigatorBuild synchronizes at its end; this second call also runs when NavigatorBuild
		/// returns early.
		/// </summary>
		private void buttonBuild_Click(object sender, System.EventArgs e)
		{
			this.NavigatorBuild();
			this.Synchronize();
		}

		private void WinFormNavigator_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Only Enter inside a text box is intercepted; every other key passes through
			// unchanged.
			if (e.KeyChar == '\r' && this.ActiveControl is TextBox)
			{
			    Control control = this.ActiveControl;
				// Moving focus away and back raises Validating on the box, so Enter commits the
				// edit the same way leaving the field does. Focus goes to the tab control, since
				// clearing ActiveControl moves no focus under Mono. Handled stops the key from
				// being processed further.
				this.ActiveControl = this.tabControl;
				this.ActiveControl = control;
			    e.Handled = true;
            }
		}

        /// <summary>
        /// Asks before linking. An empty link prompts "Link to", a present one prompts "Replace";
        /// on Cancel the page keeps its old value. Callers set Modified whatever the answer.
        /// </summary>
        private static void ContentFilenameLink(ElementPageSource elementPage, string filename)
        {
			if (elementPage.ContentFilename.ValueEffective == "")
			{
				if (MessageBox.Show(Utils.Translate("Drag Drop", "Link to {0}?", filename), 
					"Confirm", 
					MessageBoxButtons.OKCancel,
					MessageBoxIcon.Question) == DialogResult.OK)
				{
					elementPage.ContentFilename.ValueEditWrite(filename);
				}
			}
			else
			{
				if (MessageBox.Show(Utils.Translate("Drag Drop", "Replace existing Link '{0}' with \r\n'{1}'?", elementPage.ContentFilename.ValueEffective, filename), 
					"Confirm", 
					MessageBoxButtons.OKCancel,
					MessageBoxIcon.Question) == DialogResult.OK)
				{
					elementPage.ContentFilename.ValueEditWrite(filename);
				}
			}
        }            

        /// <summary>
        /// Only page nodes can be dragged. The node itself is the drag data, which lets DragOver
        /// and DragDrop get it back with GetData(typeof(TreeNodePage)).
        /// </summary>
        private void treeView_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			if (e.Item is TreeNodePage)
			{
		        this.DoDragDrop(e.Item, DragDropEffects.Move);
			}
		}

        private void treeView_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
            // The effect starts at None, so any drag not matched below is refused.
            e.Effect = DragDropEffects.None;

            // DeselectActiveControl.
            this.ActiveControl = null;
            
			// Auto expand.
			Point point = new System.Drawing.Point(e.X, e.Y);
			// The drag coordinates are screen points and must be converted to tree coordinates
			// before GetNodeAt can use them.
			point = this.treeView.PointToClient(point);
            TreeNode targetNode = this.treeView.GetNodeAt(point);
			if (targetNode != null)
			{
				targetNode.Expand();
			}

			// File drop.
			if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
			{
			    // Files over a page link to that page's content; files anywhere else create new
			    // pages.
			    if (targetNode is TreeNodePage)
                {
			        e.Effect = DragDropEffects.Link;
                }
				else
				{
			        e.Effect = DragDropEffects.Copy;
                }
			}
            
			// Treenode drag.
			{
				TreeNodePage dragTreeNodePage = e.Data.GetData(typeof(TreeNodePage)) as TreeNodePage;
				if (dragTreeNodePage != null)
				{
				    if (targetNode is TreeNodePage) 
				    {
    				    // A page dragged onto itself keeps the None effect, so it cannot be
    				    // dropped there.
    				    if (dragTreeNodePage != targetNode) {e.Effect = DragDropEffects.Move;}
    			    }
    				else
    				{
    		            e.Effect = DragDropEffects.Move;
    				}
			    }
			}
			
			// The selection follows the pointer, and DragDrop relies on this: it treats
			// TreeNodeSelected as the drop target. Over empty space the selection becomes null,
			// and Synchronize is called directly so the page panel hides.
			if (this.TreeNodeSelected != targetNode)
			{
				this.treeView.SelectedNode = targetNode;
				if (targetNode == null) {this.Synchronize();}
			}
		}

		/// <summary>
		/// Handles file drops and page moves, then rebuilds the tree and selects the page that was
		/// created or moved.
		/// </summary>
		public void treeView_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			ElementBase applyElementBase = null;
			
			// File drops.
		    string[] arrFilename = (string[])e.Data.GetData(DataFormats.FileDrop);
		    if (arrFilename != null)
		    {
			    // Each file is linked to the selected page or turned into a new page, and the
			    // selection is then cleared. Dropping three files on a page offers the first as
			    // that page's link and makes the other two new top-level pages.
			    foreach (string filename in arrFilename)
			    {
					if (this.TreeNodeSelected is TreeNodePage)
					{
						TreeNodePage treeNodePage = this.TreeNodeSelected as TreeNodePage;
						WinFormNavigator.ContentFilenameLink(treeNodePage.ElementPage, filename);
						this.Modified = true;
					}
					else
					{
						// A new page takes its title from the file name without extension, for
						// example "report" from report.doc, and its directory from
						// DirectoryDestNew.
						ElementPageSource elementPage = this.ElementStructure.PageAppend();  
						elementPage.TitleNavigation.ValueNative = System.IO.Path.GetFileNameWithoutExtension(filename);
				        elementPage.DirectoryDest.ValueEditWrite(
					        WinFormNavigator.DirectoryDestNew(this.ElementStructure));
						elementPage.ContentFilename.ValueEditWrite(filename);
						applyElementBase = elementPage;
						this.Modified = true;
                    }
                    this.treeView.SelectedNode = null;
                }
		    }
			
			// TreeNode drags.
			TreeNodePage dragTreeNodePage = e.Data.GetData(typeof(TreeNodePage)) as TreeNodePage;
			if (dragTreeNodePage != null)
			{
				// A selected node is the drop target found by DragOver; no selection means the
				// page was dropped on empty space.
				if (this.TreeNodeSelected != null)
				{
					applyElementBase = dragTreeNodePage.ElementPage;

					// Check wether we move into his self.
					bool intoItself = false;
					// Gathers every Page ancestor of the target. If the dragged page is one of
					// them, the target lies inside the dragged subtree and the move is refused.
					XmlNodeList ancestors = this.TreeNodeSelected.XmlElement.SelectNodes("ancestor::Page");
					foreach (XmlNode ancestor in ancestors)
					{
						if (ancestor == dragTreeNodePage.XmlElement)
						{
							intoItself = true;
							break;
						}
					}
					if (intoItself)
					{
						// Error: Can not move Task into his self!
						MessageBox.Show(Utils.Translate("Drag Drop", "Can not move page into itself!"), "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
					else
					{
						// The user chooses Before, After or Into; None cancels the move and leaves
						// the tree and XML as they were.
						Position position = WinFormDialogPosition.ShowDialogDirect();
						if (position != Position.None)
						{
							TreeNodePage targetTreeNodePage = this.TreeNodeSelected as TreeNodePage;
							// The dragged node and its XML element are taken out first and then
							// reinserted next to or under the target's element, so a page is never
							// in two places at once.
							dragTreeNodePage.Remove();
							dragTreeNodePage.ElementPage.RemoveXmlElement();
							this.Modified = true;
							switch(position)
							{
								case Position.Before:
									targetTreeNodePage.XmlElement.ParentNode.InsertBefore (dragTreeNodePage.XmlElement, targetTreeNodePage.XmlElement);
									break;
							
								case Position.After:
									targetTreeNodePage.XmlElement.ParentNode.InsertAfter (dragTreeNodePage.XmlElement, targetTreeNodePage.XmlElement);
									break;
							
								case Position.Into:
									targetTreeNodePage.XmlElement.AppendChild(dragTreeNodePage.XmlElement);
									break;
							}
						}
				    }
                }
				else
				{
					// Dropped on empty space, the page moves to the end of the structure root and
					// so becomes a top-level page.
					dragTreeNodePage.Remove();
					dragTreeNodePage.ElementPage.RemoveXmlElement();
					this.ElementStructure.XmlElement.AppendChild(dragTreeNodePage.XmlElement);
					this.Modified = true;
				}
            }
				
			// Synchronize.
		    this.Synchronize();	
		    this.ActiveControl = this.treeView;

			if (applyElementBase != null)
			{
				// Select TreeNode.
		        TreeNodeBase treeNode = this.ElementToTreeNode(this.treeView.Nodes, applyElementBase);
				if (treeNode != null)
				{
		            this.treeView.SelectedNode = treeNode;
				}
			}
				
        }

		/// <summary>
		/// Shows the link cursor only for file drags; other data keeps the default effect.
		/// </summary>
		private void textBoxPageContentFilename_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
			{
				e.Effect = DragDropEffects.Link;
			}
		}

		private void textBoxPageContentFilename_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
		    string[] arrFileNames = (string[])e.Data.GetData(DataFormats.FileDrop);
		    if (arrFileNames != null)
		    {
			    // Only the first of several dropped files is used, and only when a page is
			    // selected.
			    string fileName = arrFileNames[0];
				if (this.TreeNodeSelected is TreeNodePage)
				{
					TreeNodePage treeNodePage = this.TreeNodeSelected as TreeNodePage;
					WinFormNavigator.ContentFilenameLink(treeNodePage.ElementPage, fileName);
					this.Modified = true;
				}
            }
				
			// Synchronize.
			this.Synchronize();
		}

		/// <summary>
		/// Turns the theme file path into a relative one through its command. The button is hidden
		/// in the designer.
		/// </summary>
		private void button3_Click(object sender, System.EventArgs e)
		{
			this.ElementStructure.ThemeFilenameSelect.ExecuteMakeRelative.Execute();
            this.Synchronize();
		}

		private void WinFormNavigator_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			// Opens the help topic for the current tab, or the help file's start page otherwise.
			// The path is the help file name appended to Utils.MyDirectory(), so that result must
			// end with a separator.
			if (this.tabControl.SelectedTab == this.tabPageNavigation)
			{
		        Help.ShowHelp(this, Utils.MyDirectory() + "HtmlNavigator.chm", "Html/Navigation.htm");
			}
		    else if (this.tabControl.SelectedTab == this.tabPageTheme)
			{
		        Help.ShowHelp(this, Utils.MyDirectory() + "HtmlNavigator.chm", "Html/Theme.htm");
			}
		    else if (this.tabControl.SelectedTab == this.tabPageBuild)
			{
		        Help.ShowHelp(this, Utils.MyDirectory() + "HtmlNavigator.chm", "Html/Build.htm");
			}
		    else if (this.tabControl.SelectedTab == this.tabPageFtp)
			{
		        Help.ShowHelp(this, Utils.MyDirectory() + "HtmlNavigator.chm", "Html/Ftp.htm");
			}
			else
			{
		        Help.ShowHelp(this, Utils.MyDirectory() + "HtmlNavigator.chm");
			}
		    hlpevent.Handled = true;
		}

		private void treeView_DoubleClick(object sender, System.EventArgs e)
		{
			// Double-clicking a page node opens its content file through the same command as the
			// Open button.
			if (sender is TreeView)
			{
				TreeView treeView = sender as TreeView;
				if (treeView.SelectedNode is TreeNodePage)
				{
					TreeNodePage treeNodePage = treeView.SelectedNode as TreeNodePage;
					treeNodePage.ElementPage.ContentFilename.ExecuteFileOpen.Execute();
				}
			}
		}

		private void buttonFtpUpload_Click(object sender, System.EventArgs e)
		{
			// Runs the structure's FTP upload command with the values already committed by the FTP
			// text boxes.
			this.ElementStructure.ExecuteFtpUpload.Execute();
		}

		private void buttonFtpDirectoryOpen_Click(object sender, System.EventArgs e)
		{
			this.ElementStructure.ExecuteFtpDirectoryOpen.Execute();
		}

        /// <summary>
        /// Hidden button: appends a theme element to the structure and runs its load command.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            ElementTheme elementTheme = this.ElementStructure.ThemeAppend();
            elementTheme.ExecuteThemeLoad.Execute();
        }

        private void button2_Click(object sender, System.EventArgs e)
        {
            // Hidden button: runs the save command of the first theme in Themes.
            ElementTheme elementTheme = this.ElementStructure.Themes[0];
            elementTheme.ExecuteThemeSave.Execute();
        }

        /// <summary>
        /// SelectedIndexChanged..
        /// </summary>
        private void tabControlTheme_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // When the user picks a tab, it is mapped to a Theme value, with the Unknown tab
            // giving Theme.None. The matching file name is written and the form is refreshed.
            // Synchronize itself switches tabs with the flag raised, and then only the images are
            // reloaded.
            if (!this.SynchronizeFlag)
            {
                this.Modified = true;
                TabControl tabControl = sender as TabControl;
                Theme theme = Theme.None;
                if (tabControl.SelectedTab == this.tabPageThemeDefault) {theme = Theme.Default;}
                if (tabControl.SelectedTab == this.tabPageThemeSimple)  {theme = Theme.Simple;}
                if (tabControl.SelectedTab == this.tabPageThemeFire)    {theme = Theme.Fire;}
                if (tabControl.SelectedTab == this.tabPageThemeSpace)   {theme = Theme.Space;}
                if (tabControl.SelectedTab == this.tabPageThemeFlower)  {theme = Theme.Flower;}
                
                string filename = "";
                filename = ElementTheme.ThemeToFilename(theme, this.ElementStructure);
                elementStructure.ThemeFilenameSelect.ValueEditWrite(filename);
                
				// Synchronize.
				this.Synchronize();
				// Runs after Synchronize so the images belong to the theme that the newly written
				// file name selects.
				this.SynchronizeTabControlTheme();
            }
            else // restore.
            {
				this.SynchronizeTabControlTheme();
            }
        }

        /// <summary>
        /// SynchronizeTabControlTheme.
        /// </summary>
        public void SynchronizeTabControlTheme()
        {
			// Loads the image files of the selected theme's specific type into that type's picture
			// boxes; Simple and unknown themes have none. Errors are shown in a message box and
			// not thrown.
			try
			{
				ElementTheme elementThemeSelected = this.ElementStructure.ThemeSelected();
				if (elementThemeSelected is ElementThemeDefault)
				{
					ElementThemeDefault elementTheme = elementThemeSelected as ElementThemeDefault;
					Utils.LoadImage(this.pictureBoxThemeDefaultHeader, elementTheme.AttributeFilenameHeader.ValueEffective);
					Utils.LoadImage(this.pictureBoxThemeDefaultLogo, elementTheme.AttributeFilenameLogo.ValueEffective);		
				}
				if (elementThemeSelected is ElementThemeFire)
				{
					ElementThemeFire elementTheme = elementThemeSelected as ElementThemeFire;
					Utils.LoadImage(this.pictureBoxThemeFireHeader, elementTheme.AttributeFilenameHeader.ValueEffective);
					Utils.LoadImage(this.pictureBoxThemeFireFooter, elementTheme.AttributeFilenameFooter.ValueEffective);		
				}
				if (elementThemeSelected is ElementThemeSpace)
				{
					ElementThemeSpace elementTheme = elementThemeSelected as ElementThemeSpace;
					Utils.LoadImage(this.pictureBoxThemeSpaceHeader, elementTheme.AttributeFilenameHeader.ValueEffective);
					Utils.LoadImage(this.pictureBoxThemeSpaceFooter, elementTheme.AttributeFilenameFooter.ValueEffective);		
					Utils.LoadImage(this.pictureBoxThemeSpaceNavigator, elementTheme.AttributeFilenameNavigator.ValueEffective);		
				}
				if (elementThemeSelected is ElementThemeFlower)
				{
					ElementThemeFlower elementTheme = elementThemeSelected as ElementThemeFlower;
					Utils.LoadImage(this.pictureBoxThemeFlowerLogo, elementTheme.AttributeFilenameLogo.ValueEffective);		
					Utils.LoadImage(this.pictureBoxThemeFlowerHeader, elementTheme.AttributeFilenameHeader.ValueEffective);		
					Utils.LoadImage(this.pictureBoxThemeFlowerFlower, elementTheme.AttributeFilenameFlower.ValueEffective);		
					Utils.LoadImage(this.pictureBoxThemeFlowerFooter, elementTheme.AttributeFilenameFooter.ValueEffective);		
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format("Theme Error! {0}", ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
        
        /// <summary>
        /// Synchronize one TextBox/Label.
        /// </summary>
        public void Synchronize(AttributeBase attribute, TextBox textBox)
        {
            // Overwrites the box with the attribute's display value, discarding any text that was
            // not committed.
            textBox.Text = attribute.ValueDisplay;
		}
        /// <summary>
        /// Synchronize one TextBox/Label.
        /// </summary>
        public void Synchronize(AttributeBase attribute, TextBox textBox, Label label)
        {
            // The label shows the validation error in red if there is one, else the info text in
            // gray, else nothing; an error wins over info.
            this.Synchronize(attribute, textBox);
            label.Text = "";
            label.ForeColor = System.Drawing.Color.Gray;
            if (attribute.ValidateError != "")
            {
		        label.Text = attribute.ValidateError;
                label.ForeColor = System.Drawing.Color.Red;
			}
		    else if (attribute.ValidateInfo != "")
            {
		        label.Text = attribute.ValidateInfo;
            }
        }
        /// <summary>
        /// Synchronize one CheckBox/Label.
        /// </summary>
        public void Synchronize(AttributeBoolBase attribute, CheckBox checkBox)
        {
            // Mirrors the attribute's boolean value into the check box.
            checkBox.Checked = attribute.ValueNativeBool;
		}
        
        /// <summary>
        /// Synchronize complete Form.
        /// </summary>
        public void Synchronize()
        {
            // The flag is set before any control changes and cleared in the finally block, even if
            // a step throws.
            this.SynchronizeFlag = true;
		    try
            {
		        ElementPageSource elementPageSelected = null;
				if (this.TreeNodeSelected is TreeNodePage)
				{
					TreeNodePage treeNodePage = this.TreeNodeSelected as TreeNodePage;
					elementPageSelected = treeNodePage.ElementPage;
				}
				
				// Remember TextBox Focus.
				Control control = this.ActiveControl;
			    // Moving ActiveControl to the tab control and back makes the focused box lose and
			    // regain focus (clearing it moves no focus under Mono). Its Validating handler
			    // then writes pending typed text into the structure before the boxes below are
			    // overwritten from it, so no typing is lost. textBox_Validating clears
			    // textBox.Modified first, so the nested Synchronize it calls does not write again.
			    this.ActiveControl = this.tabControl;
			    this.ActiveControl = control;
			    
                // Build a list of all Page-Elements.
				XmlNodeList pageElements = this.elementStructure.SelectXmlElements(typeof(ElementPageSource));
			    
				// Synchronize TreeView.
				TreeNodeBase.Synchronize(pageElements, typeof(TreeNodePage), this.treeView.Nodes);		
				// Fields are written only after the focus bounce above has committed pending
				// input; otherwise these writes would overwrite text the user had typed but not
				// yet committed.
				this.Synchronize(this.ElementStructure.DomainName, this.textBoxDomainName, this.labelDomainName);
				this.Synchronize(this.ElementStructure.OutputDirectory, this.textBoxOutputDirectory, this.labelOutputDirectory);
				this.Synchronize(this.ElementStructure.ThemeFilenameSelect, this.textBoxThemeFilename, this.labelThemeFilename);
				this.Synchronize(this.ElementStructure.LastUpdated, this.textBoxLastUpdated);

				// Synchronize page.
				if (elementPageSelected != null)
				{
					this.Synchronize(elementPageSelected.TitleNavigation, this.textBoxPageTitleNavigation);
					this.Synchronize(elementPageSelected.TitleDocument, this.textBoxPageTitleDocument);
					this.Synchronize(elementPageSelected.DirectoryDest, this.textBoxPageDirectoryDest, this.labelDirectoryDest);
					this.Synchronize(elementPageSelected.ContentFilename, this.textBoxPageContentFilename, this.labelPageContentFilename);
				}
				
				// The page panel is visible only while a page node is selected.
				if (this.TreeNodeSelected is TreeNodePage)
				{
				    this.panelNavigation.Visible = true;
				}
				else
				{
				    this.panelNavigation.Visible = false;
				}

				// Synchronize FTP.
				this.Synchronize(this.ElementStructure.FtpServer, this.textBoxFtpServer);
				this.Synchronize(this.ElementStructure.FtpUsername, this.textBoxFtpUsername);
				this.Synchronize(this.ElementStructure.FtpPassword, this.textBoxFtpPassword);
				this.Synchronize(this.ElementStructure.FtpPasswordSaveFlag, this.checkBoxFtpPasswordSaveFlag);
				this.Synchronize(this.ElementStructure.FtpDirectory, this.textBoxFtpDirectory);

				// Synchronize Theme.
                string filenameTheme = this.ElementStructure.ThemeFilenameSelect.ValueEffective;
                // A null theme means the file name matches no known theme, and the Unknown tab is
                // attached and shown. Setting SelectedTab raises SelectedIndexChanged while
                // SynchronizeFlag is true, so the handler only reloads images.
                ElementTheme themeCommon = ElementTheme.FilenameToTheme(this.ElementStructure, filenameTheme);
                if (themeCommon == null)
                {
				    this.tabPageThemeUnknown.Parent = this.tabControlTheme;
                    this.tabControlTheme.SelectedTab = this.tabPageThemeUnknown;
                }
                else
                {
				    // The Unknown tab is detached and the selection cleared so the type checks
				    // below can pick a tab. If none matches, the Unknown tab comes back.
				    this.tabPageThemeUnknown.Parent = null;
                    this.tabControlTheme.SelectedTab = null;
                    themeCommon = themeCommon.ToThemeSpecific();
                    if (themeCommon is ElementThemeDefault)     {this.tabControlTheme.SelectedTab = this.tabPageThemeDefault;}
                    if (themeCommon is ElementThemeSimple)      {this.tabControlTheme.SelectedTab = this.tabPageThemeSimple;}
                    if (themeCommon is ElementThemeFire)        {this.tabControlTheme.SelectedTab = this.tabPageThemeFire;}
                    if (themeCommon is ElementThemeSpace)       {this.tabControlTheme.SelectedTab = this.tabPageThemeSpace;}
                    if (themeCommon is ElementThemeFlower)      {this.tabControlTheme.SelectedTab = this.tabPageThemeFlower;}
                    if (this.tabControlTheme.SelectedTab == null)
                    {
		                this.tabPageThemeUnknown.Parent = this.tabControlTheme;
                        this.tabControlTheme.SelectedTab = this.tabPageThemeUnknown;
                    }
				    // The theme tab switch may have moved focus, so the control remembered above
				    // is made active again.
				    this.ActiveControl = control;
                }

				// Synchronize StatusBar.
				this.statusBarPanel.Text = "File=" + this.ElementStructure.Filename.ValueNative;

				// Synchronize TextBar.
		        this.Text = System.IO.Path.GetFileName(this.ElementStructure.Filename.ValueEffective);
		        // The caption is the file name part of Filename plus "*" when there are unsaved
		        // edits, for example "WebPage1.nav*".
		        if (modified)
				{
			        this.Text = this.Text + "*";
				}
            }
            finally
            {
            	this.SynchronizeFlag = false;
            }
		}

		/// <summary>
		/// Hidden debug button: clears validation, writes the whole document to a fixed path and
		/// opens it through the shell.
		/// </summary>
		private void buttonDebugXml_Click(object sender, System.EventArgs e)
		{
			// Write xmlfile.
			string filename = @"C:\Temp\Test.xml";
			this.ElementStructure.ValidateClear();
			this.ElementStructure.XmlElement.OwnerDocument.Save(filename);
			
			// Start application.
			Utils.ShellExec(filename);
		}

		/// <summary>
		/// Each picture-box handler edits the clicked image's attribute through ExecuteMsPaint, and
		/// does so only when the selected theme has the type that owns that image.
		/// </summary>
		private void pictureBoxThemeDefaultHeader_Click(object sender, System.EventArgs e)
		{
			if (this.ElementStructure.ThemeSelected() is ElementThemeDefault)
			{
                ElementThemeDefault theme = this.ElementStructure.ThemeSelected() as ElementThemeDefault;
                theme.AttributeFilenameHeader.ExecuteMsPaint.Execute();
            }
		}

		private void pictureBoxThemeDefaultLogo_Click(object sender, System.EventArgs e)
		{
			if (this.ElementStructure.ThemeSelected() is ElementThemeDefault)
			{
                ElementThemeDefault theme = this.ElementStructure.ThemeSelected() as ElementThemeDefault;
                theme.AttributeFilenameLogo.ExecuteMsPaint.Execute();
            }
		}

		private void pictureBoxThemeFireHeader_Click(object sender, System.EventArgs e)
		{
			if (this.ElementStructure.ThemeSelected() is ElementThemeFire)
			{
                ElementThemeFire theme = this.ElementStructure.ThemeSelected() as ElementThemeFire;
                theme.AttributeFilenameHeader.ExecuteMsPaint.Execute();
            }
		}

		private void pictureBoxThemeFireFooter_Click(object sender, System.EventArgs e)
		{
			if (this.ElementStructure.ThemeSelected() is ElementThemeFire)
			{
                ElementThemeFire theme = this.ElementStructure.ThemeSelected() as ElementThemeFire;
                theme.AttributeFilenameFooter.ExecuteMsPaint.Execute();
            }
		}

		private void pictureBoxThemeSpaceHeader_Click(object sender, System.EventArgs e)
		{
			if (this.ElementStructure.ThemeSelected() is ElementThemeSpace)
			{
                ElementThemeSpace theme = this.ElementStructure.ThemeSelected() as ElementThemeSpace;
                theme.AttributeFilenameHeader.ExecuteMsPaint.Execute();
            }
		}

		private void pictureBoxThemeSpaceFooter_Click(object sender, System.EventArgs e)
		{
			if (this.ElementStructure.ThemeSelected() is ElementThemeSpace)
			{
                ElementThemeSpace theme = this.ElementStructure.ThemeSelected() as ElementThemeSpace;
                theme.AttributeFilenameFooter.ExecuteMsPaint.Execute();
            }
		}

		private void pictureBoxThemeSpaceNavigator_Click(object sender, System.EventArgs e)
		{
			if (this.ElementStructure.ThemeSelected() is ElementThemeSpace)
			{
                ElementThemeSpace theme = this.ElementStructure.ThemeSelected() as ElementThemeSpace;
                theme.AttributeFilenameNavigator.ExecuteMsPaint.Execute();
            }
		}

		/// <summary>
		/// One handler serves all four Flower picture boxes; the sender decides which image
		/// attribute is edited.
		/// </summary>
		private void pictureBoxThemeFlower_Click(object sender, System.EventArgs e)
		{
			if (this.ElementStructure.ThemeSelected() is ElementThemeFlower)
			{
                ElementThemeFlower theme = this.ElementStructure.ThemeSelected() as ElementThemeFlower;
                if (sender == this.pictureBoxThemeFlowerLogo)   {theme.AttributeFilenameLogo.ExecuteMsPaint.Execute();}
                if (sender == this.pictureBoxThemeFlowerHeader) {theme.AttributeFilenameHeader.ExecuteMsPaint.Execute();}
                if (sender == this.pictureBoxThemeFlowerFlower) {theme.AttributeFilenameFlower.ExecuteMsPaint.Execute();}
                if (sender == this.pictureBoxThemeFlowerFooter) {theme.AttributeFilenameFooter.ExecuteMsPaint.Execute();}
            }
		}

		/// <summary>
		/// Opens the folder of the theme file through its command, then refreshes the form.
		/// </summary>
		private void buttonThemeDirectoryOpen_Click(object sender, System.EventArgs e)
		{
			this.ElementStructure.ThemeFilenameSelect.ExecuteDirectoryOpen.Execute();
			this.Synchronize();
		}

		private void buttonThemeOpen_Click(object sender, System.EventArgs e)
		{
            // Opens the selected theme's index file; nothing happens when no theme is selected.
            if (this.ElementStructure.ThemeSelected() != null)
            {
                ElementTheme elementTheme = this.ElementStructure.ThemeSelected();
                elementTheme.AttributeThemeFilenameIndex.ExecuteFileOpen.Execute();
            }
		}

		private void buttonThemeRefresh_Click(object sender, System.EventArgs e)
		{
            Utils.MouseWait("Theme reload");
            try
            {
				// The images are refreshed from the current attributes before ThemeReload runs.
				this.SynchronizeTabControlTheme();
                ElementTheme.ThemeReload(this.ElementStructure, this.ElementStructure.ThemeFilenameSelect.ValueEffective);
            }
            finally
            {
			    Utils.MouseDefault("");
            }
		}

		private void buttonThemeReset_Click(object sender, System.EventArgs e)
		{
            if (this.ElementStructure.ThemeSelected() != null)
            {
                ElementTheme elementTheme = this.ElementStructure.ThemeSelected();
                // After the reset, the refresh handler reloads the theme; it ignores its
                // arguments, so nulls are passed.
                elementTheme.ExecuteThemeReset.Execute();
                this.buttonThemeRefresh_Click(null, null);
            }
		}
	}
}
