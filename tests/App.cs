using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Dbasic;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Starts the program as Main does, on a thread of its own, in a new working folder that holds the
// shipped PNSC.ini and data files (*.csv) and the files a test puts there first; answers the message
// boxes it shows.
static class App {
	public static void Run(Action<b4p> body, Dictionary<string, string> files = null) {
		Exception error = null;
		Thread thread = new Thread(() => {
			string dir = Path.Combine(Path.GetTempPath(), "pnsc-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PNSC.ini"), Path.Combine(dir, "PNSC.ini"));
			foreach (string f in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.csv")) File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
			if (files != null) foreach (var f in files) File.WriteAllText(Path.Combine(dir, f.Key), f.Value);
			Directory.SetCurrentDirectory(dir);
			b4p program = null;
			System.Windows.Forms.Timer boxes = new System.Windows.Forms.Timer { Interval = 100 };
			boxes.Tick += AnswerBoxes;
			boxes.Start();
			shown.Clear();
			try {
				program = b4p.Start();
				body(program);
				if (shown.Count > 0) throw new Exception("Unexpected message box: " + string.Join(" | ", shown));
			} catch (Exception e) {
				error = e;
			} finally {
				boxes.Dispose();
				if (program != null) {
					program.__main_serial2.PortOpen = false;
					program.__main_ni.Remove();
					foreach (object c in program.htControls.Values) if (c is Form) ((Form)c).Dispose();
				}
			}
		});
		thread.SetApartmentState(ApartmentState.STA);
		thread.IsBackground = true;
		thread.Start();
		// A program that does not end fails its test instead of holding up the run.
		if (!thread.Join(60000)) throw new TimeoutException("The program did not end.");
		if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
	}

	// Runs a sub by its registered name, as the controls' events do.
	public static string Sub(b4p program, string name, params string[] args) {
		return (string)((Delegate)program.htSubs["__main_" + name]).DynamicInvoke(args);
	}

	public static void Click(b4p program, string menu) {
		((MenuItem)program.htControls["__main_" + menu]).PerformClick();
	}

	static readonly List<string> shown = new List<string>();
	static int answer;

	// Runs act and returns the texts of the message boxes it showed, each answered with the button
	// numbered answer (0 the first).
	public static List<string> Boxes(Action act, int button = 0) {
		shown.Clear();
		answer = button;
		try { act(); } finally { answer = 0; }
		List<string> texts = new List<string>(shown);
		shown.Clear();
		return texts;
	}

	// Answers every message box; one that no Boxes call awaits fails the test.
	static void AnswerBoxes(object sender, EventArgs e) {
		foreach (Form f in Application.OpenForms.OfType<Form>().ToList()) {
			if (!f.GetType().Name.Contains("MessageBox") || !f.Visible) continue;
			shown.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
			((Button[])f.GetType().GetField("buttons", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f))[answer].PerformClick();
		}
	}
}
