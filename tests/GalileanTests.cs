/*
 * Tests of the Galilean moons form and of the Red Spot transit sub, each run by App.Run in a fresh
 * working folder. Open picks the objects menu, then fixes gmjd to Jd and reruns the galilean sub,
 * so every drawing is for one known instant. The tests read results from the program's string
 * variables, such as gmmoons and gmxy, as comma-separated lists parsed by Numbers.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;

// The Galilean moons. Reference values from an independent ephemeris for
// 2025-01-01 00:00 UT (JD 2460676.5).
public class GalileanTests {
	/// <summary>
	/// A string because the program's variables hold text; the reference values below are for this
	/// Julian date.
	/// </summary>
	const string Jd = "2460676.5";

	// Opens the form from the objects menu, then draws it for the fixed instant.
	static void Open(Dbasic.b4p p) {
		App.Click(p, "mnugalilean");
		p.var__main_gmjd = Jd;
		App.Sub(p, "galilean");
	}

	/// <summary>
	/// The lists end with a comma, so "3.775,0.246," gives two numbers, not a third empty field;
	/// the invariant culture keeps "." as the decimal point on any machine.
	/// </summary>
	static double[] Numbers(string list) {
		return list.TrimEnd(',').Split(',').Select(s => double.Parse(s, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
	}

	[Fact]
	public void MenuDrawsTheMoonsWhereTheyAre() {
		App.Run(p => {
			Open(p);
			Assert.True(p.__main_frmgalilean.Visible);
			// East and north of Jupiter, in Jupiter radii: Io, Europa, Ganymede, Callisto.
			double[] expected = { 3.775, 0.246, -9.108, -0.965, -14.675, -1.948, 23.305, 3.417 };
			double[] moons = Numbers(p.var__main_gmmoons);
			// Each moon may be off by 0.1 Jupiter radii on either axis.
			for (int i = 0; i < 8; i++) Assert.InRange(moons[i], expected[i] - 0.1, expected[i] + 0.1);
		});
	}

	[Fact]
	public void RedSpotTransitFollowsTheCentralMeridian() {
		App.Run(p => {
			p.var__main_zt = "0";
			p.var__main_sv = "0";
			p.var__main_jd = Jd;
			// System II central meridian 358.1 degrees at the instant: longitude 100 crosses at 02:49 UT.
			DateTime t = DateTime.Parse(App.Sub(p, "nextgrstransit", "100"));
			// This allows two minutes either side of 02:49.
			Assert.InRange(t, new DateTime(2025, 1, 1, 2, 47, 0), new DateTime(2025, 1, 1, 2, 51, 0));
			// Just after it, the next one is a turn later; local time with daylight saving.
			p.var__main_sv = "1";
			p.var__main_jd = "2460676.62";
			t = DateTime.Parse(App.Sub(p, "nextgrstransit", "100"));
			Assert.InRange(t, new DateTime(2025, 1, 1, 13, 42, 0), new DateTime(2025, 1, 1, 13, 46, 0));
		});
	}

	[Fact]
	public void ViewAndOpticsButtons() {
		App.Run(p => {
			Open(p);
			Assert.Equal(Color.White, p.__main_buttgmedge.BackColor);
			Assert.True(p.__main_buttgmtilt.Enabled);
			Assert.False(p.__main_buttgmbin.Enabled);
			Assert.True(p.__main_buttgmnew.Enabled);
			double[] upright = Numbers(p.var__main_gmxy);
			App.Sub(p, "buttgmref_click");
			Assert.False(p.__main_buttgmref.Enabled);
			Assert.True(p.__main_buttgmbin.Enabled && p.__main_buttgmcas.Enabled && p.__main_buttgmnew.Enabled);
			Assert.Equal(75, p.__main_laboptic.Left);
			Assert.Contains("Optics=1", File.ReadAllText("PNSC.ini"));
			double[] mirrored = Numbers(p.var__main_gmxy);
			App.Sub(p, "buttgmnew_click");
			Assert.Equal(175, p.__main_laboptic.Left);
			double[] turned = Numbers(p.var__main_gmxy);
			// The list holds x,y pairs, so the loop steps by 2. For example, an upright point
			// (100, 50) must be (140, 50) once mirrored and (140, 224) once turned.
			for (int i = 0; i < 8; i += 2) {
				Assert.Equal(240 - upright[i], mirrored[i], 6);
				Assert.Equal(upright[i + 1], mirrored[i + 1], 6);
				Assert.Equal(240 - upright[i], turned[i], 6);
				Assert.Equal(274 - upright[i + 1], turned[i + 1], 6);
			}
			// Par Ang turns the view about Jupiter; Orbit turns it off and disables it.
			App.Sub(p, "buttgmtilt_click");
			Assert.Equal(Color.White, p.__main_buttgmtilt.BackColor);
			double[] tilted = Numbers(p.var__main_gmxy);
			Assert.NotEqual(turned[6], tilted[6], 1);
			// Callisto's squared distance from (120, 137) must stay the same, so the tilt turns
			// the view about that point rather than moving it.
			Assert.Equal(Math.Pow(turned[6] - 120, 2) + Math.Pow(turned[7] - 137, 2), Math.Pow(tilted[6] - 120, 2) + Math.Pow(tilted[7] - 137, 2), 6);
			App.Sub(p, "buttgmorbit_click");
			Assert.Equal(Color.White, p.__main_buttgmorbit.BackColor);
			Assert.Equal(Color.Black, p.__main_buttgmedge.BackColor);
			Assert.False(p.__main_buttgmtilt.Enabled);
			Assert.Equal("false", p.var__main_gmtilt);
			App.Sub(p, "buttgmedge_click");
			Assert.True(p.__main_buttgmtilt.Enabled);
		});
	}

	[Fact]
	public void TapOnAMoonShowsItsDataAndKeysStepTheTime() {
		App.Run(p => {
			Open(p);
			double[] xy = Numbers(p.var__main_gmxy);
			// Nothing is drawn at (120, 60), so the data panel stays hidden.
			App.Sub(p, "frmgalilean_mousedown", "120", "60");
			Assert.False(p.__main_pangmdata.Visible);
			// A tap 3 pixels east of Callisto's point still selects it.
			App.Sub(p, "frmgalilean_mousedown", ((int)xy[6] + 3).ToString(), ((int)xy[7]).ToString());
			Assert.True(p.__main_pangmdata.Visible);
			Assert.Equal("Callisto\r\n23.5 Jupiter radii east", p.__main_labgmdata.Text);
			App.Sub(p, "imggmdata_click");
			Assert.False(p.__main_pangmdata.Visible);
			App.Sub(p, "frmgalilean_keypress", "+");
			App.Sub(p, "frmgalilean_keypress", "+");
			App.Sub(p, "frmgalilean_keypress", "-");
			App.Sub(p, "frmgalilean_keypress", "x");
			// Two "+" and one "-" leave a net step of one hour, 1/24 day, and "x" changes nothing.
			Assert.Equal(2460676.5 + 1 / 24d, double.Parse(p.var__main_gmjd, System.Globalization.CultureInfo.InvariantCulture), 6);
			App.Sub(p, "frmgalilean_mousedown", ((int)xy[6]).ToString(), ((int)xy[7]).ToString());
			// Closing this form only hides it, and the close must also hide the panel that the tap
			// above reopened.
			p.__main_frmgalilean.Close();
			Assert.False(p.__main_pangmdata.Visible);
			Assert.False(p.__main_frmgalilean.Visible);
		});
	}
}
