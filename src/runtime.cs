using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;
using Dbasic.EnhancedControls;
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("PNSC.Tests")]
namespace Dbasic {
// The runtime members that the generated code calls, and the start.
public partial class b4p {
	public delegate string del0();
	public delegate string del1(string a);
	public delegate string del2(string a, string b);
	public delegate string del3(string a, string b, string c);

	// The subs by their lower-case names, and the controls and objects by theirs.
	public Hashtable htSubs = new Hashtable();
	public Hashtable htControls = new Hashtable();
	public Form mainForm;
	public Other Other = new Other();
	// The name of the embedded icon of every form.
	public string icon;
	internal CultureInfo cul = CultureInfo.InvariantCulture;
	internal int screenX, screenY;
	// "true" on a handheld; this desktop build is not one.
	internal string cPPC = "false";
	internal Exception lastError;
	internal string[] localVars;
	internal int err__main_buttopengps_click;

	[STAThread]
	public static void Main() {
		b4p program = Start();
		// Under Mono a wait that runs on after Exit (a spiral's) takes the loop's end away, which a
		// loop tied to the closed main form then awaits forever: this one ends when it is next idle
		// once Exit has closed the main form.
		Application.Idle += (s, e) => { if (program.mainForm.IsDisposed) Application.ExitThread(); };
		Application.Run(new ApplicationContext());
	}

	// Builds the forms, runs app_start and returns the program, frmnexstar its main form.
	public static b4p Start() {
		b4p program = new b4p();
		program.initialize();
		program.mainForm = program.__main_frmnexstar;
		program.__main_app_start();
		return program;
	}

	internal void ShowError(Exception ex, string sub) {
		lastError = ex;
		MessageBox.Show("Error in sub " + sub.Replace("__main_", "") + ":\r\n" + ex.Message, " PNSC", MessageBoxButtons.OK, MessageBoxIcon.Hand);
	}

	// Equal as numbers when both are numbers, else as text.
	internal bool LCompareEqual(string a, string b) {
		double x, y;
		if (double.TryParse(a, NumberStyles.Float, cul, out x) && double.TryParse(b, NumberStyles.Float, cul, out y)) return x == y;
		return a == b;
	}

	internal void CloseProgram() {
		Application.Exit();
	}
}
}
