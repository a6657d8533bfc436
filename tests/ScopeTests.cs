using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

// A stand-in of stubs/ (the hand control nexstar.py unless named) on a free port of 127.0.0.1.
class HandControl : IDisposable {
	public readonly int Port;
	readonly Process process;

	public HandControl(int port = 0, string stub = "nexstar.py", string args = "") {
		Port = port == 0 ? FreePort() : port;
		string script = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../stubs/" + stub));
		process = Process.Start(new ProcessStartInfo("python3", script + " " + Port + " " + args) { UseShellExecute = false });
		for (int i = 0; i < 100; i++) {
			try { new TcpClient("127.0.0.1", Port).Close(); return; } catch (SocketException) { Thread.Sleep(50); }
		}
	}

	public static int FreePort() {
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	// Points COM<n> at a port of this machine; every other COM port is left without an endpoint.
	public static void Wire(params int[] comAndPort) {
		for (int n = 1; n <= 20; n++) Environment.SetEnvironmentVariable("PNSC_COM" + n, null);
		for (int i = 0; i < comAndPort.Length; i += 2) Environment.SetEnvironmentVariable("PNSC_COM" + comAndPort[i], "127.0.0.1:" + comAndPort[i + 1]);
	}

	public void Dispose() { if (!process.HasExited) process.Kill(); process.WaitForExit(); }
}

// Connection, display, track mode, test panel, Repair, Scan COM Ports.
public class ScopeTests {
	static void Connect(Dbasic.b4p p, int com) {
		p.__main_cmbscopeport.SelectedIndex = com - 1;
		App.Sub(p, "buttopenscope_click");
	}

	[Fact]
	public void ConnectReadsModelAndVersionThenDisconnects() {
		using (HandControl hc = new HandControl()) {
			HandControl.Wire(5, hc.Port);
			App.Run(p => {
				Connect(p, 5);
				Assert.True(p.__main_serial2.PortOpen);
				Assert.Equal("6/8 SE", p.var__main_m_scope);
				Assert.Equal("4.21", p.var__main_m_ver);
				Assert.Contains("ScopePort=5", File.ReadAllText("PNSC.ini"));
				App.Click(p, "mnuabout");
				Assert.Contains("Scope: 6/8 SE\r\nHC Version: 4.21", p.__main_lababout.Text);
				App.Sub(p, "buttopenscope_click");
				Assert.False(p.__main_serial2.PortOpen);
			});
		}
	}

	[Fact]
	public void APortWithoutAScopeSaysSoAndStaysClosed() {
		TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
		silent.Start();
		HandControl.Wire(6, HandControl.FreePort(), 7, ((IPEndPoint)silent.LocalEndpoint).Port);
		App.Run(p => {
			Assert.Equal(new[] { "Port COM6 is in use or otherwise unavailable." }, App.Boxes(() => Connect(p, 6)));
			Assert.False(p.__main_serial2.PortOpen);
			Assert.Equal(new[] { "The scope did not answer.", "No answer from the scope on COM7. Check the cable and that the hand control is on." }, App.Boxes(() => Connect(p, 7)));
			Assert.False(p.__main_serial2.PortOpen);
			// A scope that has stopped answering: sending the track mode says that it went unanswered.
			p.__main_serial2.Port = 7;
			p.__main_serial2.PortOpen = true;
			p.var__main_m_ver = "4.21";
			Assert.Equal(new[] { "The scope did not answer." }, App.Boxes(() => p.__main_cmbtrackmode.SelectedIndex = 2));
		});
		silent.Stop();
	}

	[Fact]
	public void TrackModeIsSentAndSavedAndNeedsVersion16() {
		using (HandControl hc = new HandControl()) {
			HandControl.Wire(5, hc.Port);
			App.Run(p => {
				Connect(p, 5);
				p.__main_cmbtrackmode.SelectedIndex = 2;
				Assert.Equal("\u0002", App.Sub(p, "sendcommand", "t", "1"));
				Assert.Contains("TrackMode=2", File.ReadAllText("PNSC.ini"));
				p.var__main_m_ver = "1.2";
				Assert.Equal(new[] { "This needs hand control version 1.6 or later." }, App.Boxes(() => p.__main_cmbtrackmode.SelectedIndex = 3));
				Assert.Equal("\u0002", App.Sub(p, "sendcommand", "t", "1"));
			});
		}
	}

	[Fact]
	public void TestCommandsShowTheirRepliesAndNeedAConnection() {
		using (HandControl hc = new HandControl()) {
			HandControl.Wire(5, hc.Port);
			App.Run(p => {
				Connect(p, 5);
				p.__main_cmbtestbox.SelectedIndex = 2;
				Assert.Equal("HC version", p.__main_labtestcmd.Text);
				App.Sub(p, "butttestexec_click");
				Assert.Equal("4 21", p.__main_labtestcmd.Text);
				p.__main_cmbtestbox.SelectedIndex = 3;
				App.Sub(p, "butttestexec_click");
				Assert.Equal("4 21", p.__main_labtestcmd.Text);
				App.Sub(p, "sendcommand", "r40000000,C0000000", "0");
				p.__main_cmbtestbox.SelectedIndex = 6;
				App.Sub(p, "butttestexec_click");
				Assert.Equal("40000000,C0000000", p.__main_labtestcmd.Text);
				App.Sub(p, "closescopeport");
				Assert.Equal(new[] { "The scope is not connected." }, App.Boxes(() => App.Sub(p, "butttestexec_click")));
			});
		}
	}

	[Fact]
	public void RepairConnectsAgainToARestartedHandControl() {
		int port;
		using (HandControl hc = new HandControl()) {
			port = hc.Port;
			HandControl.Wire(5, port);
			App.Run(p => {
				Connect(p, 5);
				hc.Dispose();
				using (HandControl again = new HandControl(port)) {
					App.Click(p, "mnurepair");
					Assert.True(p.__main_serial2.PortOpen);
					Assert.Equal("x", App.Sub(p, "sendcommand", "Kx", "1"));
				}
			});
		}
	}

	[Fact]
	public void ScanListsThePortsThatOpen() {
		using (HandControl hc = new HandControl()) {
			HandControl.Wire(5, hc.Port, 6, HandControl.FreePort());
			App.Run(p => {
				App.Click(p, "mnuscancom");
				Assert.True(p.__main_frmscancomports.Visible);
				Assert.Equal(new object[] { "COM5" }, new System.Collections.ArrayList(p.__main_lbcom.Items).ToArray());
				HandControl.Wire();
				App.Click(p, "mnuscancom");
				Assert.Equal(new object[] { "none found" }, new System.Collections.ArrayList(p.__main_lbcom.Items).ToArray());
			});
		}
	}

	[Fact]
	public void SetupShowsThePanelAndATapOnItHidesIt() {
		App.Run(p => {
			App.Sub(p, "pantest_mousedown", "5", "140");
			Assert.False(p.__main_pantest.Visible);
			App.Click(p, "mnusettings");
			Assert.True(p.__main_pantest.Visible);
		});
	}
}
