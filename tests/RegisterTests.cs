/*
 * Covers registration and the download menus. UpdateServer serves a directory over HTTP on
 * loopback, and Ini points the program's UpdateURL at it. The download tests compare what the
 * program saved with the served files. One test points the URL at a free port with no server, to
 * check the failure message and that local files are kept.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

// The update server stand-in: python3's http.server over stubs/www on a free port of 127.0.0.1.
class UpdateServer : IDisposable {
	/// <summary>
	/// Two directories above the test assembly's folder.
	/// </summary>
	public static readonly string Www = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../stubs/www"));
	public readonly int Port = HandControl.FreePort();
	readonly Process process;

	public UpdateServer() {
		process = Process.Start(new ProcessStartInfo("python3", "-m http.server " + Port + " --bind 127.0.0.1 --directory " + Www) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
		// Tries up to 100 times, 50 ms apart, for the server to accept; if it never does, the
		// constructor returns anyway.
		for (int i = 0; i < 100; i++) {
			try { new TcpClient("127.0.0.1", Port).Close(); return; } catch (SocketException) { Thread.Sleep(50); }
		}
	}

	public static Dictionary<string, string> Ini(int port) {
		return new Dictionary<string, string> { { "PNSC.ini", "UpdateURL=http://127.0.0.1:" + port + "/\r\n" } };
	}

	public void Dispose() { if (!process.HasExited) process.Kill(); process.WaitForExit(); }
}

// Registration, Download CAB, Online Update.
public class RegisterTests {
	[Fact]
	public void StartsUnregisteredWithTheReminderRunning() {
		// A stored value of another type is no key either.
		RegistryKey reg = Registry.CurrentUser.CreateSubKey(@"Software\PNSC");
		// A DWORD named Key, which the program does not take as a key; the finally block removes
		// the value.
		reg.SetValue("Key", 1, RegistryValueKind.DWord);
		try {
			App.Run(p => {
				Assert.Equal("PNSC (unregistered)", p.__main_frmnexstar.Text);
				Assert.True(p.__main_timerreg.Enabled);
				// The reminder repeats every 60000 ms, one minute, and one tick shows one box.
				Assert.Equal(60000, p.__main_timerreg.Interval);
				var texts = App.Boxes(() => App.Sub(p, "timerreg_tick"));
				Assert.Single(texts);
				Assert.Contains("not registered", texts[0]);
			});
		} finally {
			reg.DeleteValue("Key");
		}
	}

	[Fact]
	public void AWrongKeyIsRefusedAndNotStored() {
		App.Run(p => {
			// Types the key into the input box and presses its first button, OK.
			System.Windows.Forms.Timer typist = new System.Windows.Forms.Timer { Interval = 100 };
			// Runs inside the input box's modal loop and skips ticks while no input box, or a
			// message box, is up.
			typist.Tick += (s, e) => {
				Form box = Application.OpenForms.OfType<Form>().FirstOrDefault(f => f.Visible && f.Modal);
				if (box == null || box.GetType().Name.Contains("MessageBox")) return;
				box.Controls.OfType<TextBox>().First().Text = "WRONG-KEY";
				box.Controls.OfType<Button>().First(b => b.DialogResult == DialogResult.OK).PerformClick();
			};
			typist.Start();
			Assert.Equal(new[] { "This key is not valid." }, App.Boxes(() => App.Click(p, "mnuregister")));
			typist.Dispose();
			RegistryKey reg = Registry.CurrentUser.OpenSubKey(@"Software\PNSC");
			// Neither a missing subkey nor the value may hold the refused key.
			Assert.True(reg == null || reg.GetValue("Key") == null);
			Assert.Equal("PNSC (unregistered)", p.__main_frmnexstar.Text);
		});
	}

	[Fact]
	public void DownloadCabSavesTheFileAndSaysItsSize() {
		using (UpdateServer www = new UpdateServer()) {
			App.Run(p => {
				byte[] cab = File.ReadAllBytes(Path.Combine(UpdateServer.Www, "PNSC.cab"));
				var texts = App.Boxes(() => App.Click(p, "mnuupdate"));
				Assert.Single(texts);
				Assert.Contains("(" + cab.Length + " bytes)", texts[0]);
				// The saved file matches the served one byte for byte, and the box gives its size.
				Assert.Equal(cab, File.ReadAllBytes("PNSC.cab"));
			}, UpdateServer.Ini(www.Port));
		}
	}

	[Fact]
	public void OnlineUpdateReplacesTheCometElementsAndRefillsTheTable() {
		using (UpdateServer www = new UpdateServer()) {
			App.Run(p => {
				Assert.Empty(p.__main_tblobj.dataTable.Select("Name='1P/Halley'"));
				Assert.Equal(new[] { "Comet elements updated." }, App.Boxes(() => App.Click(p, "mnuonlineupdate")));
				Assert.Equal(File.ReadAllText(Path.Combine(UpdateServer.Www, "comets.csv")), File.ReadAllText("comets.csv"));
				// The refilled table now holds exactly one 1P/Halley row, grouped as a comet.
				Assert.Equal("Comet", p.__main_tblobj.dataTable.Select("Name='1P/Halley'").Single()["Group"]);
			}, UpdateServer.Ini(www.Port));
		}
	}

	[Fact]
	public void WithTheServerDownADownloadSaysSoAndKeepsTheLocalFile() {
		// A free port with nothing listening, so the downloads fail.
		var files = UpdateServer.Ini(HandControl.FreePort());
		files["comets.csv"] = "local\r\n";
		App.Run(p => {
			var texts = App.Boxes(() => App.Click(p, "mnuupdate"));
			Assert.Single(texts);
			Assert.StartsWith("Download of PNSC.cab from http://127.0.0.1:", texts[0]);
			Assert.False(File.Exists("PNSC.cab"));
			Assert.StartsWith("Download of comets.csv", App.Boxes(() => App.Click(p, "mnuonlineupdate")).Single());
			// The failed update leaves the local comets.csv as it was.
			Assert.Equal("local\r\n", File.ReadAllText("comets.csv"));
			// Without an address (a PNSC.ini that lacks it) the local file is not taken for a download.
			p.var__main_updateurl = "";
			// The empty address shows as nothing between "from" and "failed".
			Assert.StartsWith("Download of comets.csv from  failed", App.Boxes(() => App.Click(p, "mnuonlineupdate")).Single());
		}, files);
	}
}
