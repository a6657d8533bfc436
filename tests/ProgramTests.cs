/*
 * Starts the program from prepared settings and site files and checks the main form, then drives
 * the About, Minimize and Exit menus. The Exit test runs its own message loop so that a timer can
 * click while the form is shown.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Xunit;

// Start, About, Minimize, Exit.
public class ProgramTests {
	[Fact]
	public void StartShowsTheMainFormWithTheSettingsAndTheSavedSite() {
		// Site=1 selects the second row, Camp, counting from 0.
		var files = new Dictionary<string, string> {
			{ "PNSC.ini", "Site=1\r\nScopePort=7\r\n" },
			{ "sites.csv", "Home,48,30,0,0,9,0,0,0,1,0,0\r\nCamp,33,52,12,1,70,15,0,1,4,50,1\r\n" },
		};
		App.Run(p => {
			Assert.Same(p.__main_frmnexstar, p.mainForm);
			Assert.True(p.__main_frmnexstar.Visible);
			Assert.Equal(2, ((Menu)p.__main_frmnexstar.Menu).MenuItems.Count);
			Assert.Equal("7", (string)p.__main_cmbscopeport.SelectedItem);
			Assert.Equal(1, p.__main_cmbtrackmode.SelectedIndex);  // the default, the file lacks it
			Assert.Equal("1", p.var__main_currow);
			// The Camp row gives a southern latitude and a western longitude of 70°15', hence the
			// negative signs.
			Assert.Equal(-(33 + 52 / 60.0 + 12 / 3600.0), double.Parse(p.var__main_gb, p.cul), 9);
			Assert.Equal(-70.25, double.Parse(p.var__main_gl, p.cul), 9);
			Assert.Equal("-4.5", p.var__main_zt);
			Assert.Equal("1", p.var__main_sv);
		}, files);
	}

	[Fact]
	public void AboutShowsProgramAndVersion() {
		App.Run(p => {
			App.Click(p, "mnuabout");
			Assert.True(p.__main_frmabout.Visible);
			Assert.Contains("PNSC", p.__main_lababout.Text);
			Assert.Contains("Version 5.0", p.__main_lababout.Text);
			Assert.DoesNotContain("Scope:", p.__main_lababout.Text);
		});
	}

	[Fact]
	public void MinimizeHidesToTheIconAndItsClickBringsTheWindowBack() {
		App.Run(p => {
			App.Click(p, "mnuminimize");
			Assert.False(p.__main_frmnexstar.Visible);
			Assert.True(p.__main_ni.Visible);
			App.Sub(p, "ni_click");
			Assert.True(p.__main_frmnexstar.Visible);
			Assert.False(p.__main_ni.Visible);
		});
	}

	[Fact]
	public void ExitHidesTheSetupPanelFirstThenSavesTheSettingsAndCloses() {
		App.Run(p => {
			p.var__main_trackmode = "3";
			File.Delete("PNSC.ini");
			// Ticks arrive while Application.Run shows the form: the first Exit hides the setup
			// panel and leaves the form open, and the second closes it.
			Timer timer = new Timer { Interval = 200 };
			var seen = new List<bool>();
			timer.Tick += (s, e) => {
				App.Click(p, "mnuexit");
				seen.Add(p.__main_pantest.Visible);
				seen.Add(p.__main_frmnexstar.Visible);
			};
			timer.Start();
			// Returns once the form closes, and only then is the timer stopped.
			Application.Run(p.mainForm);
			timer.Stop();
			Assert.Equal(new[] { false, true, false, false }, seen);
			Assert.True(p.__main_frmnexstar.IsDisposed || !p.__main_frmnexstar.Visible);
			// The ini file was deleted first, so this line comes from the save on exit.
			Assert.Contains("TrackMode=3", File.ReadAllText("PNSC.ini"));
		});
	}
}
