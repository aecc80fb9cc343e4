using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using HtmlNavigator;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the test bodies on one UI thread. The first use of Main does what WinFormMain.Main does
/// once the product key check has passed: save the options, unzip the themes, show the window.
/// </summary>
static class Ui
{
	static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
	static WinFormMain main;

	static Ui()
	{
		Thread thread = new Thread(() => { foreach (Action action in queue.GetConsumingEnumerable()) action(); });
		thread.IsBackground = true;
		thread.SetApartmentState(ApartmentState.STA);
		thread.Start();
	}

	public static void Run(Action action)
	{
		Exception error = null;
		ManualResetEventSlim done = new ManualResetEventSlim();
		queue.Add(() => { try { action(); } catch (Exception e) { error = e; } finally { done.Set(); } });
		if (!done.Wait(TimeSpan.FromSeconds(120))) throw new TimeoutException("UI thread blocked (a modal window left open?)");
		if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
	}

	public static WinFormMain Main
	{
		get
		{
			if (main == null)
			{
				Utils.Options2.Save();
				ElementTheme.ThemeUnzip();
				main = new WinFormMain();
				main.Visible = true;
				main.NavigatorOpen(new string[0]);
			}
			return main;
		}
	}

	public static WinFormNavigator NavigatorNew()
	{
		Main.NavigatorNew();
		return (WinFormNavigator)Main.ActiveMdiChild;
	}

	/// <summary>
	/// Answers the next modal window of type T (and caption, where given) once it shows.
	/// </summary>
	public static void OnDialog<T>(Action<T> answer, string caption = null) where T : Form
	{
		System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
		timer.Interval = 100;
		timer.Tick += (sender, e) =>
		{
			foreach (Form form in Application.OpenForms)
			{
				if (form is T && form.Visible && (caption == null || form.Text == caption))
				{
					timer.Stop();
					answer((T)form);
					return;
				}
			}
		};
		timer.Start();
	}

	/// <summary>
	/// Answers the next message box with that caption by clicking the button with that text.
	/// </summary>
	public static void OnMessage(string caption, string button)
	{
		OnDialog<Form>(box => box.Controls.OfType<Button>().Single(control => control.Text == button).PerformClick(), caption);
	}

	/// <summary>
	/// Clicks a button of the window, also one on a tab page that is not shown.
	/// </summary>
	public static void Click(Control parent, string buttonName)
	{
		Raise(parent.Controls.Find(buttonName, true)[0], "OnClick", EventArgs.Empty);
	}

	public static T Field<T>(object owner, string name)
	{
		return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
	}

	/// <summary>
	/// Raises an event of a control through its protected On... method, so the handlers the
	/// designer wired run.
	/// </summary>
	public static void Raise(Control control, string onEvent, EventArgs e)
	{
		control.GetType().GetMethod(onEvent, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] {e});
	}

	/// <summary>
	/// Types text into a field of the window and leaves it.
	/// </summary>
	public static void Edit(Form window, string textBoxName, string text)
	{
		TextBox textBox = Field<TextBox>(window, textBoxName);
		textBox.Text = text;
		textBox.Modified = true;
		Raise(textBox, "OnValidating", new CancelEventArgs());
	}

	public static string LabelText(Form window, string labelName)
	{
		return Field<Label>(window, labelName).Text;
	}

	public static void Close(WinFormNavigator navigator)
	{
		navigator.Modified = false;
		navigator.Close();
	}

	public static string TempDirectory()
	{
		string directory = Path.Combine(Path.GetTempPath(), "htmlnavigator-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(directory);
		return directory + "/";
	}

	public static string Write(string filename, string text)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(filename));
		File.WriteAllText(filename, text);
		return filename;
	}
}
