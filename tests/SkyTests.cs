using System;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using Dbasic;
using Xunit;

// The Sun, Moon, planets, comets and asteroids, and Moon Check. The expected values are
// those of an independent ephemeris library for the same instants and elements.
public class SkyTests {
	static double D(string s) { return double.Parse(s, CultureInfo.InvariantCulture); }

	// Arcminutes between the computed ra, dec and the expected RA, Dec in degrees.
	static double Off(b4p p, double ra, double dec) {
		double r = Math.PI / 180, a = D(p.var__main_ra), d = D(p.var__main_dec);
		return Math.Acos(Math.Min(1, Math.Sin(d) * Math.Sin(dec * r) + Math.Cos(d) * Math.Cos(dec * r) * Math.Cos(a - ra * r))) / r * 60;
	}

	// Degrees (or hours) of the "dd°mm'ss"" or "hh:mm:ss" at the end of a line.
	static double Dms(string line) {
		var m = Regex.Match(line, @"([-+]?)(\d+)\D(\d\d)\D(\d\d)\D?$");
		return (m.Groups[1].Value == "-" ? -1 : 1) * (D(m.Groups[2].Value) + D(m.Groups[3].Value) / 60 + D(m.Groups[4].Value) / 3600);
	}

	[Fact]
	public void MoonCheckShowsThePhaseAndTheNextNewAndFullMoon() {
		App.Run(p => {
			App.Click(p, "mnumoon");
			Assert.True(p.__main_frmmoon.Visible);
			Assert.Contains("Illuminated: ", p.__main_labmoon.Text);
			// 2024 March 1, 0h UT, at 48.5 N, 9.25 E, one hour east of Greenwich.
			p.var__main_gb = "48.5"; p.var__main_gl = "9.25"; p.var__main_zt = "1"; p.var__main_jd = "2460370.5";
			p.var__main_sl = ((18.697374558 + 24.06570982441908 * (2460370.5 - 2451545)) % 24 * 15 + 9.25).ToString(CultureInfo.InvariantCulture);
			typeof(b4p).GetMethod("__main_moonreport", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(p, null);
			string[] lines = p.__main_labmoon.Text.Split(new[] { "\r\n" }, StringSplitOptions.None);
			Assert.Equal("Waning Gibbous", lines[0]);
			Assert.Equal("Illuminated: 75%", lines[1]);
			Assert.Equal("Age: 20.0 days", lines[2]);
			// RA, Dec from the Earth's centre, Alt/Az from the site, within a few arcminutes.
			Assert.InRange(Dms(lines[4]) * 15 - (14 + 29 / 60.0 + 25.5 / 3600) * 15, -0.05, 0.05);
			Assert.InRange(Dms(lines[5]) + 17.0215, -0.05, 0.05);
			Assert.InRange(Dms(lines[6]) - 10.5196, -0.05, 0.05);
			Assert.InRange(Dms(lines[7]) - 132.7614, -0.05, 0.05);
			// Within an hour of 10:00 and 08:00 local time.
			Assert.Matches(@"Next New Moon:\r\n2024-03-10 (09:[0-5]\d|10:[0-5]\d)", p.__main_labnewmoon.Text);
			Assert.Matches(@"Next Full Moon:\r\n2024-03-25 (07:[0-5]\d|08:[0-5]\d)", p.__main_labfullmoon.Text);
		});
	}

	[Fact]
	public void PositionsOfTheSunMoonAndPlanetsAndAMagnitude() {
		App.Run(p => {
			// 2025 January 1, 0h UT: RA, Dec (degrees), distance from the Earth; Mars near opposition.
			p.var__main_jd = "2460676.5";
			var expected = new[] {
				Tuple.Create("sun", 281.7603, -22.9982, 0.98335, 1.0), Tuple.Create("moon", 296.681, -25.8604, 381470.0, 3.0),
				Tuple.Create("mercury", 259.0718, -21.9414, 1.14806, 2.0), Tuple.Create("venus", 330.395, -13.5863, 0.75081, 2.0),
				Tuple.Create("mars", 125.1256, 23.5453, 0.65673, 3.0), Tuple.Create("jupiter", 71.8822, 21.7874, 4.19074, 2.0),
				Tuple.Create("saturn", 346.5165, -7.9167, 10.02528, 2.0), Tuple.Create("uranus", 51.3183, 18.4364, 18.87169, 2.0),
				Tuple.Create("neptune", 358.032, -2.2538, 30.10876, 2.0) };
			foreach (var e in expected) {
				App.Sub(p, e.Item1 + "position");
				Assert.True(Off(p, e.Item2, e.Item3) < e.Item5, e.Item1 + " " + Off(p, e.Item2, e.Item3));
				Assert.Equal(1, D(p.var__main_dist) / e.Item4, 2);
			}
			Assert.InRange(D(App.Sub(p, "magnitudes", "5")), -2.58 - 0.15, -2.58 + 0.15);
			Assert.True(Off(p, 71.8822, 21.7874) < 2);
			Assert.Equal(5.0826, D(p.var__main_rsun), 2);
		});
	}

	[Fact]
	public void CometsAndAsteroidsFromTheirElements() {
		App.Run(p => {
			p.var__main_jd = "2460676.5";
			Assert.InRange(D(App.Sub(p, "keplerorbitcomet", "Ceres,2460600.5,2.766,0.0796,10.587,80.25,73.29,145.84,3.34,0.12", "1")), 9.1, 9.4);
			Assert.True(Off(p, 313.4831, -24.7546) < 1);
			// A parabola and a hyperbola through the same perihelion.
			Assert.Equal("", App.Sub(p, "keplerorbitcomet", "P,2460600.5,1.2,1,50.1,120.3,30.7", "0"));
			Assert.True(Off(p, 251.5589, 13.9787) < 1);
			App.Sub(p, "keplerorbitcomet", "H,2460600.5,1.2,1.05,50.1,120.3,30.7", "0");
			Assert.True(Off(p, 251.5502, 14.071) < 1);
			// A long ellipse two months after perihelion.
			p.var__main_jd = "2446530.5";
			App.Sub(p, "keplerorbitcomet", "Halley,2446470.5,0.5871,0.96714,162.26,58.42,111.33", "0");
			Assert.True(Off(p, 229.8194, -46.9127) < 1);
		});
	}
}
