using System;
using System.Drawing;
using Dbasic;
using Xunit;

// The polar-alignment chart. Places and hour angles of 2026 March 20 21:00 UT (north,
// 48.5 N) and 2026 July 1 20:00 UT (south, 33.9 S) from the sidereal time and the mean places of
// date of Polaris and sigma Octantis that python3-ephem gives (apparent places differ by under an
// arcminute, up to 2 minutes of hour angle so close to the pole).
public class PolarTests {
	// Opens the chart at the site's latitude, then redraws it for a fixed time as a button does.
	static void Open(b4p p, string lat, string jd, string lst) {
		p.var__main_gb = lat;
		App.Click(p, "mnupolar");
		p.var__main_jd = jd;
		p.var__main_sl = lst;
		App.Sub(p, "buttpolhor_click");
	}

	static Color Px(b4p p, int x, int y) { return ((Bitmap)p.__main_imgpolchart.Image).GetPixel(x, y); }
	static bool Star(b4p p, int x, int y) { return Px(p, x, y).ToArgb() == Color.White.ToArgb(); }

	// Pixels of text (bright red, smoothed) in a box.
	static int Text(b4p p, int x, int y, int w, int h) {
		int n = 0;
		for (int i = x; i < x + w; i++) for (int j = y; j < y + h; j++) if (Px(p, i, j).R > 150 && Px(p, i, j).G < 50) n++;
		return n;
	}

	[Fact]
	public void PolarisAndSigmaOctantisAreNamedWithTheirHourAnglesWhereTheyStand() {
		App.Run(p => {
			Open(p, "48.5", "2461120.375", "142.65537");
			Assert.True(p.__main_frmpolar.Visible);
			// Hour angle 96.08 degrees, 0.628 degrees from the pole: west (left) of it, just below.
			Assert.True(Star(p, 78, 139));
			App.Sub(p, "frmpolar_mousedown", "82", "136");
			Assert.Equal("Polaris  mag 1.97  HA 06:24", p.__main_imagebutton133.Text);
			// South: hour angle 275.80 degrees, 1.156 degrees from the pole; east is left facing south.
			Open(p, "-33.9", "2461223.3333333", "238.28654");
			Assert.True(Star(p, 43, 127));
			Assert.False(Star(p, 78, 139));
			App.Sub(p, "frmpolar_mousedown", "47", "130");
			Assert.Equal("sigma Oct  mag 5.45  HA 18:23", p.__main_imagebutton133.Text);
		});
	}

	[Fact]
	public void EachControlRedrawsTheChartItsWay() {
		App.Run(p => {
			Open(p, "48.5", "2461120.375", "142.65537");
			// The Chart view adds spokes every 3 hours of hour angle to the Finder view's cross.
			Assert.Equal(Color.Black.ToArgb(), Px(p, 85, 100).ToArgb());
			App.Sub(p, "buttpoleqt_click");
			Assert.NotEqual(Color.Black.ToArgb(), Px(p, 85, 100).ToArgb());
			Assert.True(Text(p, 83, 132, 30, 12) > 20);
			App.Sub(p, "buttpolflip_click");
			Assert.True(Star(p, 162, 139));
			Assert.False(Star(p, 78, 139));
			App.Sub(p, "buttpollabel_click");
			Assert.Equal(0, Text(p, 167, 132, 30, 12));
			App.Sub(p, "buttpollabel_click");
			Assert.True(Text(p, 167, 132, 30, 12) > 20);
			// The wider finder field: Polaris a third as far from the pole; back to the close field.
			App.Click(p, "mnupolchart");
			Assert.True(p.__main_mnupolchart.Checked);
			Assert.True(Star(p, 134, 136));
			App.Click(p, "mnupolchart");
			Assert.True(Star(p, 162, 139));
		});
	}
}
