/*
 * Drives the program's scope connection over TCP: the program's port is wired to a Tap, which
 * forwards bytes both ways to a HandControl and records what the program sends. Connected opens
 * the scope, clears what opening sent, then hands the program and tap to the test. The test
 * compares recorded commands with P's motor packets and reads positions back with Hor or Eqt.
 * Those reads send a query byte of their own, so later expectations include it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Dbasic;
using Xunit;

// Relays the program's scope port to the hand-control stand-in and keeps what the program sent.
class Tap : IDisposable {
	public readonly int Port;
	/// <summary>
	/// Port 0 lets the system pick a free loopback port, which the constructor reads back.
	/// </summary>
	readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
	/// <summary>
	/// Filled by the relay task and emptied by Take, so both lock it.
	/// </summary>
	readonly StringBuilder sent = new StringBuilder();

	public Tap(int target) {
		listener.Start();
		Port = ((IPEndPoint)listener.LocalEndpoint).Port;
		Task.Run(() => {
			// Accepts one connection, the program's, and only then opens the link to the target.
			Stream program = listener.AcceptTcpClient().GetStream(), scope = new TcpClient("127.0.0.1", target).GetStream();
			Task.Run(() => scope.CopyTo(program));
			byte[] b = new byte[256];
			// Bytes are recorded before they are forwarded, so once the target has answered, Take
			// already holds the command; the loop ends when the program closes its side.
			for (int n; (n = program.Read(b, 0, b.Length)) > 0; scope.Write(b, 0, n))
				lock (sent) for (int i = 0; i < n; i++) sent.Append((char)b[i]);
		});
	}

	// What the program sent since the last call.
	public string Take() { lock (sent) { string s = sent.ToString(); sent.Length = 0; return s; } }

	public void Dispose() { listener.Stop(); }
}

// Moving and reading the scope, GoTo, Abort, Sync and Spiral.
public class MotionTests {
	// Runs body with the program connected on COM8 through a tap to a fresh stand-in.
	static void Connected(Action<b4p, Tap> body, Dictionary<string, string> files = null) {
		using (HandControl hc = new HandControl())
		using (Tap tap = new Tap(hc.Port)) {
			HandControl.Wire(8, tap.Port);
			App.Run(p => {
				p.__main_cmbscopeport.SelectedIndex = 7;
				App.Sub(p, "buttopenscope_click");
				// Drops what opening the port sent, so each test sees only its own commands.
				tap.Take();
				body(p, tap);
			}, files);
		}
	}

	/// <summary>
	/// Eight bytes: P, the byte 2, motor, direction and rate, then three zeros; rate 0 stops that
	/// motor.
	/// </summary>
	static string P(int motor, int direction, int rate) { return "P\u0002" + (char)motor + (char)direction + (char)rate + "\0\0\0"; }

	// The stand-in's Azm/Alt as sent back, and that pair in degrees, -180..180.
	static string Hor(b4p p) { return App.Sub(p, "sendcommand", "z", "17"); }
	/// <summary>
	/// Casting to int makes values from 80000000 up negative, so 40000000 is 90 and C0000000 is
	/// -90.
	/// </summary>
	static double Deg(string pair, int axis) { return (int)Convert.ToUInt32(pair.Split(',')[axis], 16) / 4294967296.0 * 360; }

	[Fact]
	public void ArrowsSlewWhileHeldAndStopStopsBothMotors() {
		Connected((p, tap) => {
			App.Sub(p, "imgbuttup_buttondown");
			Assert.Equal(P(17, 36, 9), tap.Take());
			Thread.Sleep(300);
			string held = Hor(p);
			App.Sub(p, "imgbuttup_buttonup");
			string after = Hor(p);
			// Each Hor sends z, so the stop command lands between the two reads.
			Assert.Equal("z" + P(17, 36, 0) + "z", tap.Take());
			Assert.Equal(0, Deg(held, 0));
			Assert.InRange(Deg(held, 1), 1.0, 3.0);  // 4 degrees a second upward
			Thread.Sleep(200);
			Assert.Equal(after, Hor(p));
			p.__main_numrateh.Value = 3;
			App.Sub(p, "imgbuttleft_buttondown");
			// Left runs motor 16 in direction 37 at the new rate 3; the z comes from the read
			// after release.
			Assert.Equal("z" + P(16, 37, 3), tap.Take());
			Thread.Sleep(200);
			App.Sub(p, "imgbuttstop_click");
			Assert.Equal(P(16, 36, 0) + P(17, 36, 0) + "M", tap.Take());
			string stopped = Hor(p);
			Assert.True(Deg(stopped, 0) < 0);
			Thread.Sleep(100);
			Assert.Equal(stopped, Hor(p));
		});
	}

	// An arrow key pressed on frmnexstar, as the hardware keys' stand-in sees it.
	static void Key(b4p p, Keys key) {
		// 0x100 is WM_KEYDOWN; the filter returns true for a key it handles.
		Message m = Message.Create(p.__main_imgbuttup.Handle, 0x100, (IntPtr)(int)key, IntPtr.Zero);
		Assert.True(p.__main_hk.PreFilterMessage(ref m));
	}

	[Fact]
	public void ArrowKeysStepTheRatesWithinZeroToNine() {
		App.Run(p => {
			Key(p, Keys.Up);
			Key(p, Keys.Down);
			Key(p, Keys.Down);
			Assert.Equal("7", p.__main_labratev.Text);
			// Ten Left presses reach 0 from any rate up to 9 and stay there, so one Right gives 1.
			for (int i = 0; i < 10; i++) Key(p, Keys.Left);
			Key(p, Keys.Right);
			Assert.Equal("1", p.__main_labrateh.Text);
		});
	}

	[Fact]
	public void ReadButtonsShowTheScopesStateAndNeedAConnection() {
		Connected((p, tap) => {
			App.Sub(p, "sendcommand", "r20000000,E0000000", "0");
			Assert.Equal("RA:  03:00:00\r\nDec: -45°00'00\"", App.Sub(p, "buttreadeqt_click"));
			App.Sub(p, "sendcommand", "b60000000,08000000", "0");
			Assert.Equal("Azm: 135°00'00\"\r\nAlt: +11°15'00\"", App.Sub(p, "buttreadhor_click"));
			App.Sub(p, "sendcommand", "W\u0030\u001e\u000f\u0000\u0009\u000f\u0000\u0001", "0");
			Assert.Equal("Lat: 48°30'15\" N\r\nLon: 09°15'00\" W", App.Sub(p, "buttreadgeo_click"));
			App.Sub(p, "sendcommand", "H\u0015\u001e\u0000\u000c\u0018\u001a\u00fb\u0001", "0");
			Assert.Matches("^2026-12-24 21:30:0\\d\r\nZone: -5, DST: 1$", App.Sub(p, "buttreadtime_click"));
			Assert.Matches("^Sidereal time\r\n\\d\\d:\\d\\d:\\d\\d$", App.Sub(p, "buttreadsid_click"));
			App.Sub(p, "closescopeport");
			tap.Take();
			// With the port closed, the button shows one box, returns an empty text and sends
			// nothing.
			Assert.Equal(new[] { "The scope is not connected." }, App.Boxes(() => Assert.Equal("", App.Sub(p, "buttreadeqt_click"))));
			Assert.Equal("", tap.Take());
		});
	}

	[Fact]
	public void ReturnToLevelNorthAndSlewSouthGoToTheirAzmAlt() {
		Connected((p, tap) => {
			App.Sub(p, "sendcommand", "b20000000,10000000", "0");
			App.Click(p, "mnuslewsouth");
			// 80000000 is 180° azimuth, south, at altitude 0.
			Assert.Equal("80000000,00000000", Hor(p));
			App.Click(p, "mnureturn");
			Assert.Equal("00000000,00000000", Hor(p));
		});
	}

	[Fact]
	public void BacklightTogglesTheDeviceAndIsSaved() {
		App.Run(p => {
			// Backlight=true from the ini file is loaded at start; the click clears both and
			// writes the file.
			Assert.True(p.__main_mnubacklight.Checked && p.__main_dz.Backlight);
			App.Click(p, "mnubacklight");
			Assert.False(p.__main_mnubacklight.Checked || p.__main_dz.Backlight);
			Assert.Contains("Backlight=false", File.ReadAllText("PNSC.ini"));
		}, new Dictionary<string, string> { { "PNSC.ini", "Backlight=true\r\n" } });
	}

	// The south pole's sky: Canopus (Dec -52.7) above the horizon, Arcturus (Dec +19.2) below.
	static readonly Dictionary<string, string> Pole = new Dictionary<string, string> { { "sites.csv", "Pole,89,59,0,1,0,0,0,0,0,0,0\r\n" } };

	// Opens GoTo Objects and selects the object of that name.
	static void Select(b4p p, string name) {
		App.Sub(p, "buttgoto_click");
		System.Data.DataView view = p.__main_tblobj.dataTable.DefaultView;
		// Column 2 matches a tap; with no matching name, no cell is set.
		for (int i = 0; i < view.Count; i++) if ((string)view[i]["Name"] == name) p.__main_tblobj.CurrentCell = new DataGridCell(i, 2);
	}

	static string Eqt(b4p p) { return App.Sub(p, "sendcommand", "e", "17"); }

	[Fact]
	public void GoToSlewsAboveTheHorizonOnlyAndAbortCancels() {
		Connected((p, tap) => {
			Select(p, "Canopus");
			App.Sub(p, "buttslew_click");
			Assert.Equal("44421507,DA86FC68", Eqt(p));
			Select(p, "Arcturus");
			tap.Take();
			// Arcturus is refused with a box, and Abort then sends only M.
			Assert.Equal(new[] { "Arcturus is below the horizon." }, App.Boxes(() => App.Sub(p, "buttslew_click")));
			App.Sub(p, "buttabort_click");
			Assert.Equal("M", tap.Take());
			// No row left by the filters: nothing.
			p.__main_cmbobjgroup.SelectedItem = "Sun";
			p.__main_cmbobjconst.SelectedItem = "Cyg - Cygnus";
			// With no row to go to, no box appears and nothing is sent.
			Assert.Empty(App.Boxes(() => App.Sub(p, "buttslew_click")));
			Assert.Equal("", tap.Take());
		}, Pole);
	}

	[Fact]
	public void SyncSendsTheSelectedObjectOnlyWhenAnsweredYes() {
		Connected((p, tap) => {
			Select(p, "Vega");
			// The box answered with 1 sends nothing; the default answer below sends s with the
			// object's position, which the scope then reports.
			Assert.StartsWith("Sure to sync on Vega?", App.Boxes(() => App.Sub(p, "buttsync_click"), 1)[0]);
			Assert.Equal("", tap.Take());
			App.Boxes(() => App.Sub(p, "buttsync_click"));
			Assert.Equal("sC6912E32,1B946967", tap.Take());
			Assert.Equal("C6912E32,1B946967", Eqt(p));
		});
	}

	[Fact]
	public void SpiralSlewsInGrowingLegsUntilStopped() {
		Connected((p, tap) => {
			App.Sub(p, "buttgoto_click");
			p.__main_numspiralrate.Value = 8;
			var stop = new System.Windows.Forms.Timer { Interval = 3500 };
			// The timer ticks while buttspiral_click is still running, so the stop arrives in the
			// middle of a leg.
			stop.Tick += (s, e) => { stop.Stop(); App.Sub(p, "buttspiralstop_click"); };
			stop.Start();
			App.Sub(p, "buttspiral_click");
			Assert.False(p.__main_buttspiralstop.Visible);
			// Legs right, up, left, each stopped before the next; then the stop click zeroes both
			// motors and sends M, and one more left zero follows.
			Assert.Equal("Kx" + P(16, 36, 8) + P(16, 36, 0) + P(17, 36, 8) + P(17, 36, 0) + P(16, 37, 8) + P(16, 36, 0) + P(17, 36, 0) + "M" + P(16, 37, 0), tap.Take());
			// 2 degrees a second: right 1 s, up 1 s, then left for 1.5 s of its 2.
			string end = Hor(p);
			Assert.InRange(Deg(end, 0), -1.6, -0.3);
			Assert.InRange(Deg(end, 1), 1.8, 2.3);
			// Exit during a spiral stops the motors while the scope's port is still open.
			var exit = new System.Windows.Forms.Timer { Interval = 500 };
			// Exit at 500 ms, during the first leg, stops both motors and sends M before the port
			// closes.
			exit.Tick += (s, e) => { exit.Stop(); App.Sub(p, "exitprogram"); };
			tap.Take();
			exit.Start();
			App.Boxes(() => App.Sub(p, "buttspiral_click"));
			Assert.Equal("Kx" + P(16, 36, 8) + P(16, 36, 0) + P(17, 36, 0) + "M", tap.Take());
		});
	}
}
