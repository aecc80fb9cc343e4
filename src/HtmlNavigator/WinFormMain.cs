/*
 * Runs the main MDI frame that hosts WinFormNavigator child windows. File menu, toolbar and
 * drag-and-drop commands are passed to the active child, or to every child. Main sets up error
 * handling and checks the product key before the window exists. It then saves the options, unzips
 * the theme, opens any command-line files and runs the message loop. The Reopen submenu is rebuilt
 * from the options' reopen list after open, save, build and close-all operations. Status text
 * reaches the status bar through the static Utils.MouseStatus event.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace HtmlNavigator
{
	/// <summary>
	/// Main MDI window of the application.
	/// </summary>
	public class WinFormMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Owns the image list; disposing this container in Dispose releases it.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.StatusBar statusBar;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem menuItemFile;
		private System.Windows.Forms.MenuItem menuItemNew;
		private System.Windows.Forms.MenuItem menuItemOpen;
		private System.Windows.Forms.MenuItem menuItemClose;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItemExit;
		private System.Windows.Forms.ToolBar toolBar;
		private System.Windows.Forms.ToolBarButton toolBarButtonPageNew;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.ToolBarButton toolBarButtonBuild;
		private System.Windows.Forms.ToolBarButton toolBarButtonFtp;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.MenuItem menuItemAbout;
		private System.Windows.Forms.ToolBarButton toolBarButtonSeparator;
		private System.Windows.Forms.ToolBarButton toolBarButtonNew;
		private System.Windows.Forms.ToolBarButton toolBarButtonOpen;
		private System.Windows.Forms.ToolBarButton toolBarButtonSave;
		private System.Windows.Forms.StatusBarPanel statusBarPanelMain;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItemSave;
		private System.Windows.Forms.MenuItem menuItemSaveAs;
		private System.Windows.Forms.MenuItem menuItemCloseAll;
		private System.Windows.Forms.MenuItem menuItemSaveAll;
		/// <summary>
		/// The controls from here down are created with Visible set to false in
		/// InitializeComponent; their handlers are at the end of the class.
		/// </summary>
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.TextBox textBoxExpression;
		private System.Windows.Forms.RichTextBox richTextBox1;
		private System.Windows.Forms.RichTextBox richTextBox2;
		private System.Windows.Forms.MenuItem menuItemReopen;
		private System.Windows.Forms.ToolBarButton toolBarButtonPageNewChild;
		private System.Windows.Forms.ComboBox comboBox1;
		private System.Windows.Forms.ComboBox comboBox2;
		private System.Windows.Forms.ComboBox comboBox3;
		private System.Windows.Forms.Button buttonBmpToGif;
		private System.Windows.Forms.Button button4;
		private System.Windows.Forms.Button button3;
		public WinFormMain()
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();
			
			// Must follow InitializeComponent, because menuItemReopen only exists once that method
			// has run.
			this.SynchronizeReopen();  
			// The static event keeps a reference to this form for as long as the subscription
			// stands.
			Utils.MouseStatus+= new Utils.MouseStatusEvent(SynchronizeStatusBar);  
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// The Reopen item gets no Click handler here; SynchronizeReopen fills its submenu at run
		/// time, and toolBar_ButtonClick tells buttons apart by reference.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(WinFormMain));
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.toolBar = new System.Windows.Forms.ToolBar();
			this.toolBarButtonNew = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonOpen = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSave = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSeparator = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonPageNew = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonPageNewChild = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonBuild = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonFtp = new System.Windows.Forms.ToolBarButton();
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.statusBarPanelMain = new System.Windows.Forms.StatusBarPanel();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.menuItemFile = new System.Windows.Forms.MenuItem();
			this.menuItemNew = new System.Windows.Forms.MenuItem();
			this.menuItemOpen = new System.Windows.Forms.MenuItem();
			this.menuItemReopen = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItemSave = new System.Windows.Forms.MenuItem();
			this.menuItemSaveAs = new System.Windows.Forms.MenuItem();
			this.menuItemSaveAll = new System.Windows.Forms.MenuItem();
			this.menuItemClose = new System.Windows.Forms.MenuItem();
			this.menuItemCloseAll = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItemExit = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.menuItemAbout = new System.Windows.Forms.MenuItem();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.textBoxExpression = new System.Windows.Forms.TextBox();
			this.richTextBox1 = new System.Windows.Forms.RichTextBox();
			this.richTextBox2 = new System.Windows.Forms.RichTextBox();
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			this.comboBox2 = new System.Windows.Forms.ComboBox();
			this.comboBox3 = new System.Windows.Forms.ComboBox();
			this.buttonBmpToGif = new System.Windows.Forms.Button();
			this.button4 = new System.Windows.Forms.Button();
			this.button3 = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelMain)).BeginInit();
			this.SuspendLayout();
			// 
			// imageList
			// 
			this.imageList.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// toolBar
			// 
			this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																					   this.toolBarButtonNew,
																					   this.toolBarButtonOpen,
																					   this.toolBarButtonSave,
																					   this.toolBarButtonSeparator,
																					   this.toolBarButtonPageNew,
																					   this.toolBarButtonPageNewChild,
																					   this.toolBarButtonBuild,
																					   this.toolBarButtonFtp});
			this.toolBar.DropDownArrows = true;
			this.toolBar.ImageList = this.imageList;
			this.toolBar.Location = new System.Drawing.Point(0, 0);
			this.toolBar.Name = "toolBar";
			this.toolBar.ShowToolTips = true;
			this.toolBar.Size = new System.Drawing.Size(656, 28);
			this.toolBar.TabIndex = 4;
			this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
			// 
			// toolBarButtonNew
			// 
			this.toolBarButtonNew.ImageIndex = 1;
			this.toolBarButtonNew.ToolTipText = "New Blank Homepage";
			// 
			// toolBarButtonOpen
			// 
			this.toolBarButtonOpen.ImageIndex = 9;
			this.toolBarButtonOpen.ToolTipText = "Open";
			// 
			// toolBarButtonSave
			// 
			this.toolBarButtonSave.ImageIndex = 10;
			this.toolBarButtonSave.ToolTipText = "Save";
			// 
			// toolBarButtonSeparator
			// 
			this.toolBarButtonSeparator.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButtonPageNew
			// 
			this.toolBarButtonPageNew.ImageIndex = 14;
			this.toolBarButtonPageNew.ToolTipText = "Add New Page";
			// 
			// toolBarButtonPageNewChild
			// 
			this.toolBarButtonPageNewChild.ImageIndex = 16;
			this.toolBarButtonPageNewChild.ToolTipText = "Add New Child Page";
			// 
			// toolBarButtonBuild
			// 
			this.toolBarButtonBuild.ImageIndex = 2;
			this.toolBarButtonBuild.ToolTipText = "Build";
			// 
			// toolBarButtonFtp
			// 
			this.toolBarButtonFtp.ImageIndex = 13;
			this.toolBarButtonFtp.ToolTipText = "Upload";
			this.toolBarButtonFtp.Visible = false;
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 480);
			this.statusBar.Name = "statusBar";
			this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																						 this.statusBarPanelMain});
			this.statusBar.ShowPanels = true;
			this.statusBar.Size = new System.Drawing.Size(656, 22);
			this.statusBar.TabIndex = 0;
			// 
			// statusBarPanelMain
			// 
			this.statusBarPanelMain.Text = "For Help, press F1 or click Help Topics on the Help menu.";
			this.statusBarPanelMain.Width = 2048;
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.menuItemFile,
																					 this.menuItem7});
			// 
			// menuItemFile
			// 
			this.menuItemFile.Index = 0;
			this.menuItemFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemNew,
																						 this.menuItemOpen,
																						 this.menuItemReopen,
																						 this.menuItem2,
																						 this.menuItemSave,
																						 this.menuItemSaveAs,
																						 this.menuItemSaveAll,
																						 this.menuItemClose,
																						 this.menuItemCloseAll,
																						 this.menuItem5,
																						 this.menuItemExit});
			this.menuItemFile.Text = "&File";
			// 
			// menuItemNew
			// 
			this.menuItemNew.Index = 0;
			this.menuItemNew.Text = "&New";
			this.menuItemNew.Click += new System.EventHandler(this.menuItemNew_Click);
			// 
			// menuItemOpen
			// 
			this.menuItemOpen.Index = 1;
			this.menuItemOpen.Text = "&Open...";
			this.menuItemOpen.Click += new System.EventHandler(this.menuItemOpen_Click);
			// 
			// menuItemReopen
			// 
			this.menuItemReopen.Index = 2;
			this.menuItemReopen.Text = "&Reopen";
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 3;
			this.menuItem2.Text = "-";
			// 
			// menuItemSave
			// 
			this.menuItemSave.Index = 4;
			this.menuItemSave.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.menuItemSave.Text = "&Save";
			this.menuItemSave.Click += new System.EventHandler(this.menuItemSave_Click);
			// 
			// menuItemSaveAs
			// 
			this.menuItemSaveAs.Index = 5;
			this.menuItemSaveAs.Text = "Save &As...";
			this.menuItemSaveAs.Click += new System.EventHandler(this.menuItemSaveAs_Click);
			// 
			// menuItemSaveAll
			// 
			this.menuItemSaveAll.Index = 6;
			this.menuItemSaveAll.Text = "Sa&ve All";
			this.menuItemSaveAll.Click += new System.EventHandler(this.menuItemSaveAll_Click);
			// 
			// menuItemClose
			// 
			this.menuItemClose.Index = 7;
			this.menuItemClose.Text = "&Close";
			this.menuItemClose.Click += new System.EventHandler(this.menuItemClose_Click);
			// 
			// menuItemCloseAll
			// 
			this.menuItemCloseAll.Index = 8;
			this.menuItemCloseAll.Text = "C&lose All";
			this.menuItemCloseAll.Click += new System.EventHandler(this.menuItemCloseAll_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 9;
			this.menuItem5.Text = "-";
			// 
			// menuItemExit
			// 
			this.menuItemExit.Index = 10;
			this.menuItemExit.Text = "E&xit";
			this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 1;
			this.menuItem7.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem8,
																					  this.menuItem9,
																					  this.menuItemAbout});
			this.menuItem7.Text = "&Help";
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 0;
			this.menuItem8.Text = "H&elp Topics";
			this.menuItem8.Click += new System.EventHandler(this.menuItem8_Click);
			// 
			// menuItem9
			// 
			this.menuItem9.Index = 1;
			this.menuItem9.Text = "-";
			// 
			// menuItemAbout
			// 
			this.menuItemAbout.Index = 2;
			this.menuItemAbout.Text = "&About HtmlNavigator";
			this.menuItemAbout.Click += new System.EventHandler(this.menuItemAbout_Click);
			// 
			// openFileDialog
			// 
			this.openFileDialog.DefaultExt = "nav";
			this.openFileDialog.Filter = "HtmlNavigator (*.nav)|*.nav|All Files (*.*)|*.*";
			this.openFileDialog.Title = "Open File";
			// 
			// button1
			// 
			this.button1.BackColor = System.Drawing.Color.Yellow;
			this.button1.Location = new System.Drawing.Point(504, 176);
			this.button1.Name = "button1";
			this.button1.TabIndex = 6;
			this.button1.Text = "button1";
			this.button1.Visible = false;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// button2
			// 
			this.button2.Location = new System.Drawing.Point(464, 256);
			this.button2.Name = "button2";
			this.button2.TabIndex = 8;
			this.button2.Text = "HtmlParser";
			this.button2.Visible = false;
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// textBoxExpression
			// 
			this.textBoxExpression.Location = new System.Drawing.Point(24, 256);
			this.textBoxExpression.Name = "textBoxExpression";
			this.textBoxExpression.Size = new System.Drawing.Size(432, 20);
			this.textBoxExpression.TabIndex = 9;
			this.textBoxExpression.Text = "\\[if[^\\]](.*?)\\]";
			this.textBoxExpression.Visible = false;
			// 
			// richTextBox1
			// 
			this.richTextBox1.Location = new System.Drawing.Point(24, 48);
			this.richTextBox1.Name = "richTextBox1";
			this.richTextBox1.Size = new System.Drawing.Size(432, 200);
			this.richTextBox1.TabIndex = 10;
			this.richTextBox1.Text = "<html xmlns:v=\"urn:schemas-microsoft-com:vml\"\nxmlns:o=\"urn:schemas-microsoft-com:" +
				"office:office\"\nxmlns:w=\"urn:schemas-microsoft-com:office:word\"\nxmlns=\"http://www" +
				".w3.org/TR/REC-html40\">\n\n<head>\n<meta http-equiv=Content-Type content=\"text/html" +
				"; charset=windows-1252\">\n<meta name=ProgId content=Word.Document>\n<meta name=Gen" +
				"erator content=\"Microsoft Word 10\">\n<meta name=Originator content=\"Microsoft Wo" +
				"rd 10\">\n<link rel=File-List href=\"Lampe_files/filelist.xml\">\n<link rel=Edit-Time" +
				"-Data href=\"Lampe_files/editdata.mso\">\n<!--[if !mso]>\n<style>\nv\\:* {behavior:url" +
				"(#default#VML);}\no\\:* {behavior:url(#default#VML);}\nw\\:* {behavior:url(#default#VM" +
				"L);}\n.shape {behavior:url(#default#VML);}\n</style>\n<![endif]-->\n<title>Diese Lamp" +
				"e kostet nur SFr</title>\n<!--[if gte mso 9]><xml>\n <o:DocumentProperties>\n  <o:Au" +
				"thor>Sample Author</o:Author>\n  <o:LastAuthor>Sample Author</o:LastAuthor>\n  <o" +
				":Revision>1</o:Revision>\n  <o:TotalTime>0</o:TotalTime>\n  <o:Created>2004-09-12T1" +
				"8:59:00Z</o:Created>\n  <o:LastSaved>2004-09-12T19:00:00Z</o:LastSaved>\n  <o:Pages" +
				">1</o:Pages>\n  <o:Words>4</o:Words>\n  <o:Characters>32</o:Characters>\n  <o:Company" +
				">Sample Company</o:Company>\n  <o:Lines>1</o:Lines>\n  <o:Paragraphs>1</o:Paragraphs>\n  <" +
				"o:CharactersWithSpaces>35</o:CharactersWithSpaces>\n  <o:Version>10.6626</o:Version>" +
				"\n </o:DocumentProperties>\n</xml><![endif]--><!--[if gte mso 9]><xml>\n <w:WordDoc" +
				"ument>\n  <w:SpellingState>Clean</w:SpellingState>\n  <w:GrammarState>Clean</w:Gramm" +
				"arState>\n  <w:HyphenationZone>21</w:HyphenationZone>\n  <w:Compatibility>\n   <w:Br" +
				"eakWrappedTables/>\n   <w:SnapToGridInCell/>\n   <w:WrapTextWithPunct/>\n   <w:UseAsi" +
				"anBreakRules/>\n  </w:Compatibility>\n  <w:BrowserLevel>MicrosoftInternetExplorer4<" +
				"/w:BrowserLevel>\n </w:WordDocument>\n</xml><![endif]-->\n<style>\n<!--\n /* Style De" +
				"finitions */\n p.MsoNormal, li.MsoNormal, div.MsoNormal\n\t{mso-style-parent:\"\";\n\tm" +
				"argin:0cm;\n\tmargin-bottom:.0001pt;\n\tmso-pagination:widow-orphan;\n\tfont-size:12.0" +
				"pt;\n\tfont-family:\"Times New Roman\";\n\tmso-fareast-font-family:\"Times New Roman\"" +
				";\n\tmso-ansi-language:EN-US;}\nspan.SpellE\n\t{mso-style-name:\"\";\n\tmso-spl-e:yes;" +
				"}\n@page Section1\n\t{size:595.3pt 841.9pt;\n\tmargin:70.85pt 70.85pt 2.0cm 70.85pt;\n" +
				"\tmso-header-margin:35.4pt;\n\tmso-footer-margin:35.4pt;\n\tmso-paper-source:0;}\ndiv.S" +
				"ection1\n\t{page:Section1;}\n-->\n</style>\n<!--[if gte mso 10]>\n<style>\n /* Style D" +
				"efinitions */\n table.MsoNormalTable\n\t{mso-style-name:\"Table Normal\";\n\tmso-tstyl" +
				"e-rowband-size:0;\n\tmso-tstyle-colband-size:0;\n\tmso-style-noshow:yes;\n\tmso-style-" +
				"parent:\"\";\n\tmso-padding-alt:0cm 5.4pt 0cm 5.4pt;\n\tmso-para-margin:0cm;\n\tmso-par" +
				"a-margin-bottom:.0001pt;\n\tmso-pagination:widow-orphan;\n\tfont-size:10.0pt;\n\tfont-f" +
				"amily:\"Times New Roman\";}\n</style>\n<![endif]-->\n</head>\n\n<body lang=DE-CH style" +
				"='tab-interval:35.4pt'>\n\n<div class=Section1>\n\n<p class=MsoNormal><span class=Spe" +
				"llE><span lang=EN-US>Diese</span></span><span\nlang=EN-US> Lampe <span class=SpellE>" +
				"kostet</span> <span class=SpellE>nur</span>\nSFr. 12.00</span></p>\n\n<p class=MsoNo" +
				"rmal><span lang=EN-US><!--[if gte vml 1]><v:shapetype id=\"_x0000_t75\"\n coordsize=\"" +
				"21600,21600\" o:spt=\"75\" o:preferrelative=\"t\" path=\"m@4@5l@4@11@9@11@9@5xe\"\n fille" +
				"d=\"f\" stroked=\"f\">\n <v:stroke joinstyle=\"miter\"/>\n <v:formulas>\n  <v:f eqn=\"if " +
				"lineDrawn pixelLineWidth 0\"/>\n  <v:f eqn=\"sum @0 1 0\"/>\n  <v:f eqn=\"sum 0 0 @1\"/" +
				">\n  <v:f eqn=\"prod @2 1 2\"/>\n  <v:f eqn=\"prod @3 21600 pixelWidth\"/>\n  <v:f eqn" +
				"=\"prod @3 21600 pixelHeight\"/>\n  <v:f eqn=\"sum @0 0 1\"/>\n  <v:f eqn=\"prod @6 1 " +
				"2\"/>\n  <v:f eqn=\"prod @7 21600 pixelWidth\"/>\n  <v:f eqn=\"sum @8 21600 0\"/>\n  <v" +
				":f eqn=\"prod @7 21600 pixelHeight\"/>\n  <v:f eqn=\"sum @10 21600 0\"/>\n </v:formul" +
				"as>\n <v:path o:extrusionok=\"f\" gradientshapeok=\"t\" o:connecttype=\"rect\"/>\n <o:l" +
				"ock v:ext=\"edit\" aspectratio=\"t\"/>\n</v:shapetype><v:shape id=\"_x0000_i1025\" type=" +
				"\"#_x0000_t75\" style='width:144.75pt;\n height:111.75pt'>\n <v:imagedata src=\"Lamp" +
				"e_files/image001.jpg\" o:title=\"Lampe\"/>\n</v:shape><![endif]--><![if !vml]><img wid" +
				"th=193 height=149\nsrc=\"Lampe_files/image001.jpg\" v:shapes=\"_x0000_i1025\"><![endif]" +
				"></span></p>\n\n</div>\n\n</body>\n\n</html>";
			this.richTextBox1.Visible = false;
			this.richTextBox1.WordWrap = false;
			// 
			// richTextBox2
			// 
			this.richTextBox2.Location = new System.Drawing.Point(24, 280);
			this.richTextBox2.Name = "richTextBox2";
			this.richTextBox2.Size = new System.Drawing.Size(432, 120);
			this.richTextBox2.TabIndex = 11;
			this.richTextBox2.Text = "";
			this.richTextBox2.Visible = false;
			this.richTextBox2.WordWrap = false;
			// 
			// comboBox1
			// 
			this.comboBox1.Items.AddRange(new object[] {
														   "sample.example",
														   "www.sample.example",
														   "http://www.sample.example",
														   "ftp://www.sample.example",
														   "http://sample.example"});
			this.comboBox1.Location = new System.Drawing.Point(480, 72);
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new System.Drawing.Size(121, 21);
			this.comboBox1.TabIndex = 13;
			this.comboBox1.Text = "C:\\Temp";
			this.comboBox1.Visible = false;
			// 
			// comboBox2
			// 
			this.comboBox2.Location = new System.Drawing.Point(480, 104);
			this.comboBox2.Name = "comboBox2";
			this.comboBox2.Size = new System.Drawing.Size(121, 21);
			this.comboBox2.TabIndex = 15;
			this.comboBox2.Text = "C:\\Temp\\Test.xml";
			this.comboBox2.Visible = false;
			// 
			// comboBox3
			// 
			this.comboBox3.Location = new System.Drawing.Point(488, 144);
			this.comboBox3.Name = "comboBox3";
			this.comboBox3.Size = new System.Drawing.Size(121, 21);
			this.comboBox3.TabIndex = 17;
			this.comboBox3.Text = "x.txt";
			this.comboBox3.Visible = false;
			// 
			// buttonBmpToGif
			// 
			this.buttonBmpToGif.AllowDrop = true;
			this.buttonBmpToGif.Location = new System.Drawing.Point(480, 216);
			this.buttonBmpToGif.Name = "buttonBmpToGif";
			this.buttonBmpToGif.Size = new System.Drawing.Size(96, 23);
			this.buttonBmpToGif.TabIndex = 21;
			this.buttonBmpToGif.Text = "BmpToGif";
			this.buttonBmpToGif.Visible = false;
			this.buttonBmpToGif.DragDrop += new System.Windows.Forms.DragEventHandler(this.buttonBmpToGif_DragDrop);
			this.buttonBmpToGif.DragOver += new System.Windows.Forms.DragEventHandler(this.buttonBmpToGif_DragOver);
			// 
			// button4
			// 
			this.button4.Location = new System.Drawing.Point(512, 304);
			this.button4.Name = "button4";
			this.button4.TabIndex = 23;
			this.button4.Text = "Unzip";
			this.button4.Visible = false;
			this.button4.Click += new System.EventHandler(this.button4_Click);
			// 
			// button3
			// 
			this.button3.Location = new System.Drawing.Point(464, 40);
			this.button3.Name = "button3";
			this.button3.TabIndex = 25;
			this.button3.Text = "button3";
			this.button3.Visible = false;
			this.button3.Click += new System.EventHandler(this.button3_Click);
			// 
			// WinFormMain
			// 
			this.AllowDrop = true;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(656, 502);
			this.Controls.Add(this.button3);
			this.Controls.Add(this.button4);
			this.Controls.Add(this.buttonBmpToGif);
			this.Controls.Add(this.comboBox3);
			this.Controls.Add(this.comboBox2);
			this.Controls.Add(this.comboBox1);
			this.Controls.Add(this.textBoxExpression);
			this.Controls.Add(this.richTextBox2);
			this.Controls.Add(this.richTextBox1);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.toolBar);
			this.Controls.Add(this.statusBar);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.IsMdiContainer = true;
			this.Menu = this.mainMenu;
			this.Name = "WinFormMain";
			this.Text = "HtmlNavigator";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.WinFormMain_HelpRequested);
			this.DragOver += new System.Windows.Forms.DragEventHandler(this.WinFormMain_DragOver);
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.WinFormMain_DragDrop);
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelMain)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(string[] arguments)
		{
			// Any exception from startup or from the message loop ends up in one message box. If
			// the key check fails, no window is created and only the options are saved.
			try
			{
                // Error handling
                Utils.ThreadExceptionInit();
	            
                // Dialog
                if (Utils.Options2.ElementOptions.ProductKeyValidate() == true)
                {
                    // Save options
                    Utils.Options2.Save();

                    // Theme attributes file
                    ElementTheme.ThemeUnzip();

		            // Menu
		            WinFormMain winFormMain = new WinFormMain();
		            // The frame is made visible before the argument files open, so their child
		            // windows appear inside a shown parent.
		            winFormMain.Visible = true;
		            // Each argument is opened on its own, so one bad file does not stop the
		            // others.
		            winFormMain.NavigatorOpen(arguments);
		            Application.Run(winFormMain);  
                }
 	            
                // Save options
                Utils.Options2.Save();       
			}
			catch (Exception exception)
			{
				MessageBox.Show("HtmlNavigator Error! (" + exception.Message + ")", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}

		}

		/// <summary>
		/// Strips the "&amp;N " prefix that SynchronizeReopen adds; that prefix is three characters
		/// when N has one digit, so "&amp;1 C:\a.nav" gives "C:\a.nav".
		/// </summary>
		public void ReopenClick(object sender, EventArgs e)
		{
			MenuItem menuItem = sender as MenuItem;
			string filename = menuItem.Text.Substring(3);
			this.NavigatorOpen(filename);
		}
		/// <summary>
		/// Empty entries are skipped and numbering counts only the kept ones, so the list ["a", "",
		/// "b"] becomes "&amp;1 a" and "&amp;2 b". The ampersand makes the digit the access key.
		/// </summary>
		public void SynchronizeReopen()
		{
			/// Menu Reopen
			menuItemReopen.MenuItems.Clear();
			string[] filenames = Utils.Options2.ElementOptions.ReopenFilenames;
			int i = 1;
			foreach(string filename in filenames)
			{
				if (filename != "")
				{
					MenuItem menuItem = new MenuItem("&" + i.ToString() + " " + filename);
					i++;
					menuItem.Click+= new EventHandler(this.ReopenClick);
					menuItemReopen.MenuItems.Add(menuItem);
				}
			}
		}
		public void NavigatorNew()
		{
			NavigatorNew(null);
		}
		/// <summary>
		/// A drop is forwarded, with a null sender, to the new window's tree view handler only
		/// after Show, so it lands in a visible child.
		/// </summary>
		public void NavigatorNew(DragEventArgs e)
		{
			WinFormNavigator winFormNavigator = new WinFormNavigator();
			winFormNavigator.MdiParent = this;
			winFormNavigator.Show();
			if (e != null)
			{
				winFormNavigator.treeView_DragDrop(null, e);				
			}
		}
		/// <summary>
		/// Does nothing when there is no active child or when the active child is some other form.
		/// </summary>
		public void NavigatorClose()
		{
			if (this.ActiveMdiChild is WinFormNavigator)
			{
				this.ActiveMdiChild.Close();
			}
		}
		/// <summary>
		/// Each pass scans MdiChildren from last to first and closes the first navigator it finds,
		/// then starts over because Close changes that array. The loop ends when no children are
		/// left (window is null), when only other forms remain (the last one inspected is not
		/// disposed), or when a Close was cancelled. For example, [A, B] closes B, then A, then
		/// stops.
		/// </summary>
		public void NavigatorCloseAll()
		{
			Form window;
			do
			{
				window = null;
				for(int i = (this.MdiChildren.Length - 1); i >= 0 ; i--)
				{
					window = this.MdiChildren[i];
					if (window is WinFormNavigator)
					{
						window.Close();                    
						break;
					}
				}
			}
			while (window != null && window.IsDisposed);
			this.SynchronizeReopen();							
		}
		/// <summary>
		/// A cancelled dialog opens nothing, but the Reopen menu is still rebuilt.
		/// </summary>
		public void NavigatorOpen()
		{
			/// Dialog
			DialogResult dialogResult = this.openFileDialog.ShowDialog();
			if (dialogResult == DialogResult.OK)
			{
				string filename = this.openFileDialog.FileName;
				this.NavigatorOpen(filename);
			}
			this.SynchronizeReopen();
		}
		public void NavigatorOpen(string filename)
		{
			/// Menu
			WinFormNavigator winFormNavigator = new WinFormNavigator();
			winFormNavigator.MdiParent = this;
			// The file loads before Show. If NavigatorLoad throws, the window is disposed and the
			// exception reaches the caller before the window is shown.
			try {winFormNavigator.NavigatorLoad(filename);}
			catch {winFormNavigator.Dispose(); throw;}
			winFormNavigator.Show();
			this.SynchronizeReopen();
		}
		/// <summary>
		/// A null array opens nothing. Each failure is shown in a message box and the next argument
		/// is still tried.
		/// </summary>
		public void NavigatorOpen(string[] arguments)
		{
			if (arguments != null)
			{
				foreach(string argument in arguments)
				{
					try
					{
						this.NavigatorOpen(argument);
					}
					catch (Exception exception)
					{
						MessageBox.Show(exception.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
					}					
				}
			}
		}
		/// <summary>
		/// Save, Save As, page and build commands act on the active child only, and only when it is
		/// a navigator.
		/// </summary>
		public void NavigatorSave()
		{
			if (this.ActiveMdiChild is WinFormNavigator)
			{
				(this.ActiveMdiChild as WinFormNavigator).NavigatorSave();
			}
			this.SynchronizeReopen();
		}
		public void NavigatorSaveAs()
		{
			if (this.ActiveMdiChild is WinFormNavigator)
			{
				(this.ActiveMdiChild as WinFormNavigator).NavigatorSaveAs();			
			}	
			this.SynchronizeReopen();		
		}
		/// <summary>
		/// Children are saved in MdiChildren order. The first NavigatorSave that returns false
		/// stops the loop, so the windows after it are not saved.
		/// </summary>
		public void NavigatorSaveAll()
		{
			foreach(Form window in this.MdiChildren)
			{
				if (window is WinFormNavigator)
				{
					if ((window as WinFormNavigator).NavigatorSave() == false)
					{
						break;
					}
				}
			}
			this.SynchronizeReopen();		
		}
		public void NavigatorPageNew()
		{
			if (this.ActiveMdiChild is WinFormNavigator)
			{
				(this.ActiveMdiChild as WinFormNavigator).NavigatorPageNew();			
			}			
		}
		public void NavigatorPageNewChild()
		{
			if (this.ActiveMdiChild is WinFormNavigator)
			{
				(this.ActiveMdiChild as WinFormNavigator).NavigatorPageNewChild();			
			}			
		}
		public void NavigatorBuild()
		{
			if (this.ActiveMdiChild is WinFormNavigator)
			{
				(this.ActiveMdiChild as WinFormNavigator).NavigatorBuild();			
			}			
			this.SynchronizeReopen();		
		}
		/// <summary>
		/// The separator and the hidden upload button have no branch, so clicking them does
		/// nothing.
		/// </summary>
		private void toolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if (e.Button == this.toolBarButtonNew)
			{
				this.NavigatorNew();
			}
			if (e.Button == this.toolBarButtonOpen)
			{
				this.NavigatorOpen();
			}
			if (e.Button == this.toolBarButtonSave)
			{
				this.NavigatorSave();
			}
			if (e.Button == this.toolBarButtonPageNew)
			{
				this.NavigatorPageNew();
			}			
			if (e.Button == this.toolBarButtonPageNewChild)
			{
				this.NavigatorPageNewChild();
			}	
			if (e.Button == this.toolBarButtonBuild)
			{
				this.NavigatorBuild();
			}			
		}

		private void menuItemNew_Click(object sender, System.EventArgs e)
		{
			this.NavigatorNew();
		}

		private void menuItemClose_Click(object sender, System.EventArgs e)
		{
			this.NavigatorClose();
		}

		private void menuItemOpen_Click(object sender, System.EventArgs e)
		{
			this.NavigatorOpen();
		}

		private void menuItemCloseAll_Click(object sender, System.EventArgs e)
		{
			this.NavigatorCloseAll();
		}

		private void menuItemSave_Click(object sender, System.EventArgs e)
		{
			this.NavigatorSave();
		}

		private void menuItemSaveAs_Click(object sender, System.EventArgs e)
		{
			this.NavigatorSaveAs();
		}

		private void menuItemSaveAll_Click(object sender, System.EventArgs e)
		{
			this.NavigatorSaveAll();
		}					
		
		private void menuItemExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void menuItemReopenFile_Click(object sender, System.EventArgs e)
		{
			MessageBox.Show("");
		}

		/// <summary>
		/// Runs the expression from textBoxExpression over richTextBox1. Singleline lets "." span
		/// line breaks. For each match it writes the match index, then the index and value of group
		/// 1. With the default expression, "[if !mso]" yields group 1 "!mso", because the lazy
		/// group stops at the first "]".
		/// </summary>
		private void button2_Click(object sender, System.EventArgs e)
		{
			richTextBox2.Text = "";
			string expression = this.textBoxExpression.Text;
			Regex regex = new Regex(expression, RegexOptions.IgnoreCase | RegexOptions.Singleline);

			Match match = regex.Match(richTextBox1.Text);
			string text = richTextBox1.Text;
			while(match.Success == true)
			{
				richTextBox2.Text += match.Index + ")\r\n";
				richTextBox2.Text += match.Groups[1].Index + " " + match.Groups[1].Value + "\r\n";
				match = match.NextMatch();
			}
		}

		private void menuItemAbout_Click(object sender, System.EventArgs e)
		{
			WinFormDialogAbout winFormDialogAbout = new WinFormDialogAbout();
			winFormDialogAbout.ShowDialog();
		}
		/// <summary>
		/// Writes each file path, then for each subdirectory a "CD" line with the value
		/// Utils.UriRel gives, that subdirectory's listing, and a "CD .." line. The output reads
		/// like a script that walks the tree and returns to where it started.
		/// </summary>
		private void List(string directory)
		{
			directory = Utils.BackSlashDirectory(directory);
			foreach (string file in System.IO.Directory.GetFiles(directory, "*.*"))
			{
				this.richTextBox1.Text += file + "\r\n";
			}
			foreach (string subDirectory in System.IO.Directory.GetDirectories(directory))
			{
				string subDirectoryRelative = Utils.UriRel(directory, subDirectory);
				this.richTextBox1.Text += @"CD " + subDirectoryRelative + "\r\n";
				this.List(subDirectory);
				this.richTextBox1.Text += @"CD .." + "\r\n";
			}
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			Utils.MicrosoftWordToHtml(@"C:\Temp\Test.doc", @"C:\Temp\Test.html");
		}
		/// <summary>
		/// DoEvents lets the panel repaint while work runs on the UI thread. It also dispatches
		/// other pending input, so other handlers can run inside the caller.
		/// </summary>
		public void SynchronizeStatusBar(string status)
		{
			this.statusBar.Panels[0].Text = status;
			Application.DoEvents();
		}

		/// <summary>
		/// Setting Handled stops the help request from being passed further. The help file is
		/// looked up in the directory that Utils.MyDirectory returns.
		/// </summary>
		private void WinFormMain_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			Help.ShowHelp(this, Utils.MyDirectory() + "HtmlNavigator.chm");
			hlpevent.Handled = true;
		}

		private void menuItem8_Click(object sender, System.EventArgs e)
		{
			Help.ShowHelp(this, Utils.MyDirectory() + "HtmlNavigator.chm");
		}

		/// <summary>
		/// Allows a copy only for file drops; for other data the effect stays None and the drop is
		/// refused.
		/// </summary>
		private void buttonBmpToGif_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop, false) == true)
			{
				e.Effect = DragDropEffects.Copy;
			}		
		}

		/// <summary>
		/// Only the first dropped file is used. The GIF name replaces the last four characters, so
		/// "C:\a\pic.bmp" becomes "C:\a\pic.gif".
		/// </summary>
		private void buttonBmpToGif_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			string[] filenames = (string[]) e.Data.GetData(DataFormats.FileDrop);
			if (filenames != null)
			{				
				string filenameBmp = filenames[0];
				string filenameGif = filenameBmp.Substring(0, filenameBmp.Length - 4) + ".gif";
				if (MessageBox.Show("Convert? " + filenameBmp + " - " + filenameGif, "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					Bitmap bitmap = new Bitmap(filenameBmp);
					Utils.SaveAsGif(bitmap, filenameGif);
				}
			}
		}

		private void button4_Click(object sender, System.EventArgs e)
		{
			Utils.UnzipArchive(@"C:\Temp\test.zip", @"C:\Temp\Zip1\", @"Output1\*.*");
		}

		private void button3_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// A file dropped on the frame opens a new navigator window, which then receives the drop.
		/// </summary>
		private void WinFormMain_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			NavigatorNew(e);
		}

		/// <summary>
		/// Same rule as the BMP button: only file drops are accepted, as a copy.
		/// </summary>
		private void WinFormMain_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop, false) == true)
			{
				e.Effect = DragDropEffects.Copy;
			}					
		}

	}
}
