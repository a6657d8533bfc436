/*
 * Checks the program's astronomy helpers through App.Sub, passing angles as round-trip strings and
 * reading results back as doubles or from var__main_ fields, which some subs read as input and
 * others fill. One test instead parses the Julian date and sidereal time out of the system-test
 * message box.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

// Operating Status and the helpers of time and coordinates.
public class HelperTests {
	static double D(string s) { return double.Parse(s, CultureInfo.InvariantCulture); }
	static string S(double d) { return d.ToString("R", CultureInfo.InvariantCulture); }
	static string Rad(double deg) { return S(deg * Math.PI / 180); }

	[Fact]
	public void StatusShowsTheSiteWithTheJulianDateAndSiderealTimeOfNow() {
		var site = new Dictionary<string, string> { { "sites.csv", "Home,48,30,0,0,9,15,0,0,1,0,0\r\n" } };
		App.Run(p => {
			List<string> boxes = App.Boxes(() => App.Click(p, "mnusystest"));
			// OLE Automation dates start at 1899-12-30 0h, which is Julian date 2415018.5, so this
			// is the Julian date now.
			double now = DateTime.UtcNow.ToOADate() + 2415018.5;
			string text = Assert.Single(boxes);
			Assert.Contains("Longitude: 09°15'00\"\r\nLatitude: 48°30'00\"\r\nTime Zone: 1, DST: 0", text);
			double jd = D(Regex.Match(text, @"Julian date: (\d+\.\d{6})").Groups[1].Value);
			// now is read after the box was built, so the shown date may lag it by up to 3
			// seconds.
			Assert.InRange(jd, now - 3 / 86400.0, now + 1 / 86400.0);
			// Local sidereal time by the Naval Observatory's formula, plus the longitude.
			double lst = ((18.697374558 + 24.06570982441908 * (jd - 2451545) + 9.25 / 15) % 24 + 24) % 24 * 3600;
			string[] hms = Regex.Match(text, @"Sidereal time: (\d\d:\d\d:\d\d)").Groups[1].Value.Split(':');
			double shown = int.Parse(hms[0]) * 3600 + int.Parse(hms[1]) * 60 + int.Parse(hms[2]);
			// Wraps the difference into ±43200 s so it still compares across midnight: shown 1 s
			// against 86399.5 s gives 1.5.
			Assert.InRange((shown - lst + 86400 + 43200) % 86400 - 43200, -2, 2);
		}, site);
	}

	[Fact]
	public void AnglesAreReducedAndAtnqKeepsTheQuadrant() {
		App.Run(p => {
			// The quadrant comes from the signs of both values: (1,-1) gives 3π/4, and all four
			// results are positive, unlike atan2's.
			Assert.Equal(Math.PI / 4, D(App.Sub(p, "atnq", "1", "1")), 12);
			Assert.Equal(3 * Math.PI / 4, D(App.Sub(p, "atnq", "1", "-1")), 12);
			Assert.Equal(5 * Math.PI / 4, D(App.Sub(p, "atnq", "-1", "-1")), 12);
			Assert.Equal(7 * Math.PI / 4, D(App.Sub(p, "atnq", "-1", "1")), 12);
			// ang reduces into 0..2π and pai into -π..π; hrs turns radians into hours, π giving
			// 12.
			Assert.Equal(3 * Math.PI / 2, D(App.Sub(p, "ang", S(-Math.PI / 2))), 12);
			Assert.Equal(Math.PI, D(App.Sub(p, "ang", S(5 * Math.PI))), 12);
			Assert.Equal(-Math.PI / 2, D(App.Sub(p, "pai", S(3 * Math.PI / 2))), 12);
			Assert.Equal(Math.PI / 2, D(App.Sub(p, "pai", S(-3 * Math.PI / 2))), 12);
			Assert.Equal(12, D(App.Sub(p, "hrs", S(Math.PI))), 12);
		});
	}

	[Fact]
	public void HorizontalAndEquatorialCoordinatesOfKnownStars() {
		App.Run(p => {
			// Venus seen from Washington, 1987 April 10, 19:21 UT (Meeus, Astronomical Algorithms, 13.b).
			p.var__main_gb = "38.921389";
			// Hour angle and declination go in radians at the latitude in var__main_gb; the
			// altitude is left in var__main_alt.
			double az = D(App.Sub(p, "azimuth", Rad(64.352133), Rad(-6.719892)));
			Assert.Equal(248.0337, az * 180 / Math.PI, 3);
			Assert.Equal(15.1249, D(p.var__main_alt) * 180 / Math.PI, 3);
			// Going back with sidereal time 100°, RA comes out as that minus the hour angle.
			App.Sub(p, "azimuth2equatorial", S(az), p.var__main_alt, Rad(100));
			Assert.Equal(100 - 64.352133, D(p.var__main_ra) * 180 / Math.PI, 6);
			Assert.Equal(-6.719892, D(p.var__main_dec) * 180 / Math.PI, 6);
			Assert.True(D(App.Sub(p, "parallacticangle", Rad(64.352133), Rad(-6.719892))) > 0);
			Assert.Equal(0, D(App.Sub(p, "parallacticangle", "0", Rad(10))), 12);
			// Pollux from its ecliptic coordinates at J2000.0 (Meeus 13.a).
			p.var__main_jd = "2451545";
			App.Sub(p, "ecliptic2equator", Rad(113.215630), Rad(6.684170));
			Assert.Equal(116.328942, D(p.var__main_ra) * 180 / Math.PI, 5);
			Assert.Equal(28.026183, D(p.var__main_dec) * 180 / Math.PI, 5);
		});
	}

	[Fact]
	public void CheckAltitudeOnBothSidesOfTheHorizon() {
		App.Run(p => {
			p.var__main_gb = "50";
			// At latitude 50, declination +89 never sets and -89 never rises.
			Assert.Equal("true", App.Sub(p, "checkaltitude", Rad(200), Rad(89)));
			Assert.Equal("false", App.Sub(p, "checkaltitude", Rad(200), Rad(-89)));
		});
	}

	[Fact]
	public void FormatsOfTimesAndAngles() {
		App.Run(p => {
			Assert.Equal("23:00:00", App.Sub(p, "degreera", Rad(-15)));
			// 359.99999° rounds up to 24h and wraps to 00:00:00.
			Assert.Equal("00:00:00", App.Sub(p, "degreetime", "359.99999"));
			Assert.Equal("12:00:00", App.Sub(p, "radian2time", S(Math.PI)));
			Assert.Equal("02:00", App.Sub(p, "hours2hhmm", "1.9999"));
			Assert.Equal("-01:30", App.Sub(p, "hours2hhmm", "-1.5"));
			// Seconds round, 11.6 to 12, and the sign is written for positive angles too.
			Assert.Equal("-06°43'12\"", App.Sub(p, "degreede", Rad(-(6 + 43 / 60.0 + 11.6 / 3600))));
			Assert.Equal("+00°06'00\"", App.Sub(p, "degreede", Rad(0.1)));
			p.var__main_zt = "1";
			p.var__main_sv = "1";
			// JD 2451545 is 2000-01-01 12:00 UT; zone 1 and DST 1 add two hours.
			Assert.Equal("2000-01-01 14:00", App.Sub(p, "jddatetime", "2451545"));
		});
	}
}
