/*
 * Checks the GoTo Objects form through its grid: the default view of the grid's DataTable reflects
 * filters and sort, rows are found by name and selected by setting CurrentCell, and table events
 * are raised by reflection. Catalogue and ephemeris values are compared with known figures, and
 * the Sun with a low-precision formula for now. The binary grid is checked by locating coloured
 * pixels on the form's private drawing surface.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Dbasic;
using Xunit;

// GoTo Objects and the binary grid. Fixed values from python3-ephem.
public class ObjectTests {
	/// <summary>
	/// Cells come as object, so the text is cast before parsing.
	/// </summary>
	static double D(object s) { return double.Parse((string)s, CultureInfo.InvariantCulture); }
	static DataView View(b4p p) { return p.__main_tblobj.dataTable.DefaultView; }
	static List<string> Names(b4p p) { return View(p).Cast<DataRowView>().Select(r => (string)r["Name"]).ToList(); }
	static DataRowView Row(b4p p, string name) { return View(p)[Names(p).IndexOf(name)]; }

	// Selects a row as a tap on it does.
	static void Select(b4p p, string name) { p.__main_tblobj.CurrentCell = new DataGridCell(Names(p).IndexOf(name), 2); }

	[Fact]
	public void TheTableHoldsTheCatalogueAndTheBodiesComputedForNow() {
		App.Run(p => {
			App.Sub(p, "buttgoto_click");
			Assert.True(p.__main_frmobjects.Visible);
			// One row per line of objects.csv, so the file has no header line, plus fifteen rows
			// computed for now.
			Assert.Equal(File.ReadAllLines("objects.csv").Length + 9 + 3 + 3, View(p).Count);
			// Column order: RA and Dec in degrees, name, magnitude, group, constellation.
			Assert.Equal("10.675 41.267 M31 3.4 Galaxy And", string.Join(" ", Row(p, "M31").Row.ItemArray.Take(6)));
			Assert.Equal("34.4 54 5.1", string.Join(" ", Row(p, "Albireo").Row.ItemArray.Skip(6)));
			Assert.Equal(new object[] { "Moon", "Planet", "Planet", "Comet", "Asteroid" }, new[] { "Moon", "Venus", "Neptune", "2P/Encke", "Vesta" }.Select(n => Row(p, n)["Group"]));
			Assert.InRange(D(Row(p, "Ceres")["Mag"]), 6, 10);
			// The Sun of now by the usual low-precision formula (a hundredth of a degree).
			double d = DateTime.UtcNow.ToOADate() + 2415018.5 - 2451545, r = Math.PI / 180;
			double g = (357.528 + 0.9856003 * d) * r, l = (280.460 + 0.9856474 * d + 1.915 * Math.Sin(g) + 0.02 * Math.Sin(2 * g)) * r, e = 23.439 * r;
			double ra = (Math.Atan2(Math.Cos(e) * Math.Sin(l), Math.Cos(l)) / r + 360) % 360;
			// The RA difference is wrapped into -180..180, so 359.99 against 0.01 counts as a
			// small miss.
			Assert.InRange((D(Row(p, "Sun")["RA"]) - ra + 540) % 360 - 180, -0.05, 0.05);
			Assert.InRange(D(Row(p, "Sun")["Dec"]) - Math.Asin(Math.Sin(e) * Math.Sin(l)) / r, -0.05, 0.05);
		});
	}

	[Fact]
	public void FiltersCombineFilterOffShowsAllAndSortOrdersByName() {
		App.Run(p => {
			int all = View(p).Count;
			Assert.Equal(new object[] { "All", "Star", "Double", "Nebula", "Globular", "Open Cluster", "Galaxy", "Sun", "Moon", "Planet", "Comet", "Asteroid" }, p.__main_cmbobjgroup.Items.Cast<object>());
			Assert.Equal(89, p.__main_cmbobjconst.Items.Count);
			p.__main_cmbobjgroup.SelectedItem = "Double";
			Assert.Equal(16, View(p).Count);
			// Group and constellation filters combine: Double and Cygnus leave two rows.
			p.__main_cmbobjconst.SelectedItem = "Cyg - Cygnus";
			Assert.Equal(new[] { "Albireo", "61 Cygni" }, Names(p));
			// Setting the group back to All keeps the Cygnus filter.
			p.__main_cmbobjgroup.SelectedIndex = 0;
			Assert.Equal(new[] { "Deneb", "Albireo", "61 Cygni", "M29", "M39" }, Names(p));
			// A filter that leaves no row.
			p.__main_cmbobjgroup.SelectedItem = "Comet";
			Assert.Empty(Names(p));
			App.Sub(p, "buttobjfilteroff_click");
			Assert.Equal(all, View(p).Count);
			Assert.Equal(0, p.__main_cmbobjconst.SelectedIndex + p.__main_cmbobjgroup.SelectedIndex);
			App.Sub(p, "buttobjsort_click");
			List<string> names = Names(p);
			// Sorted without regard to case, by the table's locale.
			Assert.Equal(names.OrderBy(n => n, StringComparer.Create(p.__main_tblobj.dataTable.Locale, true)), names);
			Assert.Equal(all, names.Count);
			// The label names the row that GoTo then uses.
			Assert.StartsWith(names[p.__main_tblobj.CurrentCell.RowNumber] + ": ", p.__main_labobj.Text);
		});
	}

	// Raises an event of the table as a tap does.
	static void Raise(b4p p, string on, EventArgs e) {
		// The On methods are protected members of Control, reached by reflection on the grid.
		typeof(Control).GetMethod(on, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(p.__main_tblobj, new object[] { e });
	}

	[Fact]
	public void ASelectionShowsAltAzOrBelowHorizon() {
		App.Run(p => {
			p.var__main_gb = "50";
			App.Sub(p, "buttgoto_click");
			Select(p, "Polaris");
			Assert.Equal("Polaris", p.var__main_lastobject);
			Match m = Regex.Match(p.__main_labobj.Text, @"^Polaris: Alt (\d+\.\d)°, Az (\d+\.\d)°$");
			// At latitude 50, Polaris stands near 50° altitude; adding 180 to the azimuth tests
			// for north across 0/360 without wrapping, so 359 becomes 179.
			Assert.InRange(D(m.Groups[1].Value), 49.2, 50.8);
			Assert.InRange((D(m.Groups[2].Value) + 180) % 360, 178.8, 181.2);
			Select(p, "Acrux");
			Assert.Equal("Acrux: below horizon", p.__main_labobj.Text);
			// Reopened after a selection low in the table, the label names the grid's row; it still selects.
			Select(p, "Ceres");
			p.__main_frmobjects.Close();
			App.Sub(p, "buttgoto_click");
			Assert.StartsWith(Names(p)[p.__main_tblobj.CurrentCell.RowNumber] + ": ", p.__main_labobj.Text);
			// No visible edit box of the grid is left holding Ceres.
			Assert.DoesNotContain("Ceres", p.__main_tblobj.Controls.OfType<TextBox>().Where(t => t.Visible).Select(t => t.Text));
			Select(p, "Vega");
			Assert.StartsWith("Vega: ", p.__main_labobj.Text);
			// A tap into a table that a filter left empty adds no row; the next view selects its first
			// row, and a tap into it works.
			Action tap = () => {
				Raise(p, "OnEnter", EventArgs.Empty);
				Raise(p, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 50, 40, 0));
			};
			p.__main_cmbobjgroup.SelectedItem = "Planet";
			p.__main_cmbobjconst.SelectedItem = "And - Andromeda";
			tap();
			Assert.Empty(Names(p));
			p.__main_cmbobjgroup.SelectedItem = "Galaxy";
			// A view that was empty selects its first row, M31, when the filter changes.
			Assert.StartsWith("M31: ", p.__main_labobj.Text);
			tap();
			Assert.Equal(new[] { "M31", "M32", "M110" }, Names(p));
			Assert.Equal("M31", p.var__main_lastobject);
		});
	}

	[Fact]
	public void InfoForAStarAndForAPlanetThenCloseHidesIt() {
		App.Run(p => {
			App.Sub(p, "buttgoto_click");
			Select(p, "Sirius");
			App.Sub(p, "buttobjinfo_click");
			Assert.True(p.__main_txtobjinfo.Visible);
			// Info shows name, RA and Dec first, then the rest; a second click hides it.
			Assert.StartsWith("Sirius\r\nRA: 06:45:09\r\nDec: -16°42'58\"\r\n", p.__main_txtobjinfo.Text);
			Assert.EndsWith("\r\nMagnitude: -1.4\r\nConstellation: Canis Major\r\nGroup: Star", p.__main_txtobjinfo.Text);
			App.Sub(p, "buttobjinfo_click");
			Assert.False(p.__main_txtobjinfo.Visible);
			Select(p, "Venus");
			App.Sub(p, "buttobjinfo_click");
			Assert.Matches(@"\r\nDistance: [\d.]+ AU\r\nDiameter: [\d.]+""\r\nIlluminated: \d+%\r\nMagnitude: -[\d.]+\r\nGroup: Planet$", p.__main_txtobjinfo.Text);
			p.__main_frmobjects.Close();
			Assert.False(p.__main_txtobjinfo.Visible);
			Assert.False(p.__main_frmobjects.Visible);
			// Venus on 2026 December 26, 0h UT: 0.6079 AU, 45% lit, magnitude -4.33.
			string[] v = Regex.Matches(App.Sub(p, "physephem", "2", "2461400.5", "12104"), @"-?[\d.]+").Cast<Match>().Select(x => x.Value).ToArray();
			Assert.Equal(0.608, D(v[0]), 2);
			// Apparent diameter in arcseconds: 12104 km over 0.6079 AU of 149597870.7 km, times
			// 206264.8 arcseconds per radian, about 27.5.
			Assert.Equal(12104 / (0.6079 * 149597870.7) * 206264.8, D(v[1]), 1);
			Assert.InRange(D(v[2]), 44, 46);
			Assert.InRange(D(v[3]), -4.58, -4.08);
		});
	}

	[Fact]
	public void WhatsUpAtTheNorthPoleListsTheNorthernSkyOnly() {
		App.Run(p => {
			App.Click(p, "mnuwhatsup");
			Assert.True(p.__main_frmobjects.Visible);
			List<string> up = Names(p);
			Assert.StartsWith(up[p.__main_tblobj.CurrentCell.RowNumber] + ": ", p.__main_labobj.Text);
			App.Sub(p, "buttgoto_click");
			// Back in GoTo the table is unfiltered; its rows with positive Dec, in order, are
			// exactly what What's Up listed at latitude 89°59'59".
			Assert.Equal(View(p).Cast<DataRowView>().Where(r => D(r["Dec"]) > 0).Select(r => (string)r["Name"]), up);
			// Keeps the check from passing with almost all rows or almost none.
			Assert.InRange(up.Count, 50, View(p).Count - 50);
		}, new Dictionary<string, string> { { "sites.csv", "Pole,89,59,59,0,0,0,0,0,0,0,0\r\n" } });
	}

	// The centre of the pixels of a colour on frmbinary's drawing surface.
	static PointF Centre(b4p p, Color c) {
		// The form draws on a private Bitmap field of CEnhancedForm named surface.
		Bitmap b = (Bitmap)typeof(Dbasic.EnhancedControls.CEnhancedForm).GetField("surface", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(p.__main_frmbinary);
		// Each pixel index i stands for x = i % Width and y = i / Width; a colour with no pixel
		// makes Average throw.
		var px = Enumerable.Range(0, b.Width * b.Height).Where(i => b.GetPixel(i % b.Width, i / b.Width).ToArgb() == c.ToArgb()).ToList();
		return new PointF((float)px.Average(i => i % b.Width), (float)px.Average(i => i / b.Width));
	}

	[Fact]
	public void TheBinaryGridIsForDoublesAndPlacesTheCompanionByAngleAndSeparation() {
		App.Run(p => {
			App.Sub(p, "buttgoto_click");
			Select(p, "Vega");
			Assert.False(p.__main_mnubingrid.Enabled);
			Select(p, "Albireo");
			Assert.True(p.__main_mnubingrid.Enabled);
			App.Click(p, "mnubingrid");
			Assert.True(p.__main_frmbinary.Visible);
			PointF a = Centre(p, Color.White), b = Centre(p, Color.FromArgb(128, 192, 255));
			// North up, east left: separation 34.4" in a grid reaching 50" (five steps of 10") in 100
			// pixels, position angle 54 degrees.
			double dx = a.X - b.X, dy = a.Y - b.Y;
			// The two centres should lie 34.4 / 50 × 100 = 68.8 pixels apart.
			Assert.InRange(Math.Sqrt(dx * dx + dy * dy) - 34.4 / 50 * 100, -1, 1);
			// Atan2(dx, dy) measures from north towards east: dy is positive for a companion
			// above, and dx positive for one to the left, where east is.
			Assert.InRange((Math.Atan2(dx, dy) * 180 / Math.PI + 360) % 360 - 54, -1, 1);
		});
	}
}
