using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
namespace Dbasic {
// GoTo Objects (frmobjects): the object table from the catalogue and the bodies
// computed for now, its filters, sort, selection and info, What's Up?; the binary grid (frmbinary).
// tblobj holds RA and Dec in degrees (J2000 for the catalogue, of date for the computed rows), then
// Name, Mag, Group, Const, and for a double star Sep (arcseconds), PA (degrees) and Mag2.
public partial class b4p {
	// The constellations' names by abbreviation, in the order of their abbreviations.
	internal SortedList __main_constellations=new SortedList();
	// The planets by their number from the Sun less one, and their equatorial diameters (km).
	static readonly string[] planetnames={"Mercury","Venus","","Mars","Jupiter","Saturn","Uranus","Neptune"};
	static readonly double[] planetdiameters={4879,12104,0,6792,142984,120536,51118,49528};

	private string __main_buttgoto_click() {
		try {
			// Fills the table anew: the computed rows for now, and all rows after What's Up?.
			__main_updateobjects();
			__main_frmobjects.Show();
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_buttgoto_click");
			return "";
		}
	}

	private string __main_updateobjects() {
		try {
			// Unbound while refilled, the grid starts afresh at the first row, which the label then names.
			__main_tblobj.DataSource=null;
			__main_tblobj.dataTable.Rows.Clear();
			__main_tblobj.LoadCSV("objects.csv",',',false);
			__main_juliandate();
			__main_computeplanets();
			__main_computecomets();
			__main_computeasteroids();
			__main_tblobj.DataSource=__main_tblobj.dataTable;
			__main_tblobj_selectionchanged("","");
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_updateobjects");
			return "";
		}
	}

	// Adds a row for the body whose position was computed last, RA and Dec in degrees like the catalogue.
	private void __main_addobject(string name, string mag, string group) {
		double rad=double.Parse(var__main_rad,cul);
		__main_tblobj.AddRow(new object[]{Math.Round(double.Parse(var__main_ra,cul)/rad,3).ToString(cul), Math.Round(double.Parse(var__main_dec,cul)/rad,3).ToString(cul), name, mag, group, ""});
	}

	// The Sun, the Moon and the planets for jd.
	private string __main_computeplanets() {
		try {
			__main_sunposition();
			__main_addobject("Sun","-26.7","Sun");
			__main_moonposition();
			// The Moon's magnitude by its phase angle, close to 180 degrees less its elongation.
			double e=__main_moonelong(double.Parse(var__main_jd,cul)), i=180-Math.Min(e,2*Math.PI-e)*180/Math.PI;
			__main_addobject("Moon",Math.Round(-12.73+0.026*i+4e-9*Math.Pow(i,4),1).ToString(cul),"Moon");
			for(int p=0;p<8;p++){
				if(planetnames[p]!="") __main_addobject(planetnames[p],__main_magnitudes((p+1).ToString(cul)),"Planet");
			}
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_computeplanets");
			return "";
		}
	}

	private string __main_computecomets() {
		try {
			foreach(string line in File.ReadAllLines("comets.csv")){
				__main_addobject(line.Split(',')[0],__main_keplerorbitcomet(line,"0"),"Comet");
			}
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_computecomets");
			return "";
		}
	}

	private string __main_computeasteroids() {
		try {
			foreach(string line in File.ReadAllLines("asteroids.csv")){
				__main_addobject(line.Split(',')[0],__main_keplerorbitcomet(line,"1"),"Asteroid");
			}
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_computeasteroids");
			return "";
		}
	}

	private string __main_loadconstellations() {
		try {
			__main_constellations.Clear();
			foreach(string line in File.ReadAllLines("constellations.csv")){
				string[] f=line.Split(',');
				__main_constellations[f[0]]=f[1];
			}
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_loadconstellations");
			return "";
		}
	}

	// "All", then each constellation as "And - Andromeda"; the filter takes the abbreviation.
	private string __main_loadconstcombo() {
		try {
			__main_cmbobjconst.Items.Clear();
			__main_cmbobjconst.Items.Add("All");
			foreach(DictionaryEntry c in __main_constellations){
				__main_cmbobjconst.Items.Add(c.Key+" - "+c.Value);
			}
			__main_cmbobjconst.SelectedIndex=0;
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_loadconstcombo");
			return "";
		}
	}

	// "All", then each group in the table in the order it first appears.
	private string __main_fillobjgroupcombo() {
		try {
			__main_cmbobjgroup.Items.Clear();
			__main_cmbobjgroup.Items.Add("All");
			foreach(DataRow r in __main_tblobj.dataTable.Rows){
				if(!__main_cmbobjgroup.Items.Contains(r["Group"])) __main_cmbobjgroup.Items.Add(r["Group"]);
			}
			__main_cmbobjgroup.SelectedIndex=0;
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_fillobjgroupcombo");
			return "";
		}
	}

	// The two filters combine: each change applies both combos' choices.
	private string __main_cmbobjgroup_selectionchanged(string index, string value) {
		try {
			string f="";
			if(__main_cmbobjgroup.SelectedIndex>0) f="Group='"+__main_cmbobjgroup.SelectedItem+"'";
			if(__main_cmbobjconst.SelectedIndex>0) f+=((f=="") ? "" : " AND ")+"Const='"+((string)__main_cmbobjconst.SelectedItem).Substring(0,3)+"'";
			// Rebound, as in updateobjects: a view that was empty otherwise shows no row again.
			__main_tblobj.DataSource=null;
			__main_tblobj.dataTable.DefaultView.RowFilter=f;
			__main_tblobj.DataSource=__main_tblobj.dataTable;
			__main_tblobj_selectionchanged("","");
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_cmbobjgroup_selectionchanged");
			return "";
		}
	}

	private string __main_cmbobjconst_selectionchanged(string index, string value) {
		try {
			return __main_cmbobjgroup_selectionchanged(index, value);
		}
		catch (Exception ex) {
			ShowError(ex,"__main_cmbobjconst_selectionchanged");
			return "";
		}
	}

	private string __main_buttobjfilteroff_click() {
		try {
			__main_cmbobjgroup.SelectedIndex=0;
			__main_cmbobjconst.SelectedIndex=0;
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_buttobjfilteroff_click");
			return "";
		}
	}

	private string __main_buttobjsort_click() {
		try {
			__main_tblobj.dataTable.DefaultView.Sort="Name";
			__main_tblobj_selectionchanged("","");
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_buttobjsort_click");
			return "";
		}
	}

	private string __main_tblobj_selectionchanged(string column, string row) {
		try {
			// A filter that leaves no row still raises the event for row 0.
			__main_mnubingrid.Enabled=false;
			if(__main_tblobj.CurrentCell.RowNumber>=__main_tblobj.dataTable.DefaultView.Count) return "";
			var__main_lastobject=__main_objcell("Name");
			__main_mnubingrid.Enabled=__main_objcell("Group")=="Double";
			__main_labobj.Text=var__main_lastobject+": "+__main_objaltaz();
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_tblobj_selectionchanged");
			return "";
		}
	}

	// A cell of the selected row.
	private string __main_objcell(string column) {
		return Convert.ToString(__main_tblobj.GetCell(column, __main_tblobj.CurrentCell.RowNumber, true), cul);
	}

	// Altitude and azimuth of the selected row now, or that it is below the horizon.
	private string __main_objaltaz() {
		__main_juliandate();
		double rad=double.Parse(var__main_rad,cul);
		double az=double.Parse(__main_azimuth((double.Parse(var__main_sl,cul)*rad-double.Parse(__main_objcell("RA"),cul)*rad).ToString(cul), (double.Parse(__main_objcell("Dec"),cul)*rad).ToString(cul)),cul)/rad;
		double alt=double.Parse(var__main_alt,cul)/rad;
		return (alt<0) ? "below horizon" : "Alt "+alt.ToString("0.0",cul)+"°, Az "+az.ToString("0.0",cul)+"°";
	}

	// Shows or hides the selected object's data over the table.
	private string __main_buttobjinfo_click() {
		try {
			if(__main_txtobjinfo.Visible || __main_tblobj.CurrentCell.RowNumber>=__main_tblobj.dataTable.DefaultView.Count){
				__main_txtobjinfo.Visible=false;
				return "";
			}
			double rad=double.Parse(var__main_rad,cul);
			string text=__main_objcell("Name")+"\r\n"+"RA: "+__main_degreera((double.Parse(__main_objcell("RA"),cul)*rad).ToString(cul))+"\r\n"+"Dec: "+__main_degreede((double.Parse(__main_objcell("Dec"),cul)*rad).ToString(cul))+"\r\n";
			text+=__main_objaltaz()+"\r\n"+((__main_objcell("Group")=="Planet") ? __main_planetphysdata() : "Magnitude: "+__main_objcell("Mag"))+"\r\n";
			// The computed rows have no constellation.
			if(__main_objcell("Const")!="") text+="Constellation: "+__main_constellations[__main_objcell("Const")]+"\r\n";
			text+="Group: "+__main_objcell("Group");
			__main_txtobjinfo.Text=text;
			__main_txtobjinfo.Visible=true;
			// The text box lies over the button; the button stays on top to hide it again.
			__main_buttobjinfo.BringToFront();
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_buttobjinfo_click");
			return "";
		}
	}

	// The physical data of the selected planet now.
	private string __main_planetphysdata() {
		try {
			int p=Array.IndexOf(planetnames,__main_objcell("Name"));
			return __main_physephem((p+1).ToString(cul),__main_juliandate(),planetdiameters[p].ToString(cul));
		}
		catch (Exception ex) {
			ShowError(ex,"__main_planetphysdata");
			return "";
		}
	}

	// Distance, apparent diameter, illuminated fraction and magnitude of planet (its number from the
	// Sun) at Julian date jd, for its diameter in km.
	private string __main_physephem(string planet, string jd, string diameter) {
		try {
			var__main_jd=jd;
			string mag=__main_magnitudes(planet);
			double d=double.Parse(var__main_dist,cul);
			double size=double.Parse(diameter,cul)/(d*149597870.7)*180*3600/Math.PI;
			double lit=(1+Math.Cos(__main_phaseangle()))/2;
			return "Distance: "+d.ToString("0.000",cul)+" AU\r\n"+"Diameter: "+size.ToString("0.0",cul)+"\"\r\n"+"Illuminated: "+(lit*100).ToString("0",cul)+"%\r\n"+"Magnitude: "+mag;
		}
		catch (Exception ex) {
			ShowError(ex,"__main_physephem");
			return "";
		}
	}

	// Lists only the objects above the horizon now.
	private string __main_mnuwhatsup_click() {
		try {
			__main_updateobjects();
			double rad=double.Parse(var__main_rad,cul);
			DataRowCollection rows=__main_tblobj.dataTable.Rows;
			for(int i=rows.Count-1;i>=0;i--){
				if(__main_checkaltitude((double.Parse((string)rows[i]["RA"],cul)*rad).ToString(cul), (double.Parse((string)rows[i]["Dec"],cul)*rad).ToString(cul))=="false") rows.RemoveAt(i);
			}
			__main_tblobj_selectionchanged("","");
			__main_frmobjects.Show();
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_mnuwhatsup_click");
			return "";
		}
	}

	// Draws the selected double star on frmbinary as it stands in the sky, north up and east left: a
	// grid in arcseconds, the primary at the centre and the companion at its position angle (from north
	// through east) and separation.
	private string __main_mnubingrid_click() {
		try {
			double sep=double.Parse(__main_objcell("Sep"),cul), pa=double.Parse(__main_objcell("PA"),cul)*Math.PI/180;
			// The grid reaches the next of 1, 2, 5, 10, 20 ... arcseconds from the separation, in five
			// lines each side.
			double g=1;
			for(int n=0;g<sep;n++) g*=(n%3==1) ? 2.5 : 2;
			const int cx=120, cy=160, r=100;
			Graphics gr=__main_frmbinary.graphics;
			gr.Clear(__main_frmbinary.BackColor);
			Pen line=new Pen(Color.FromArgb(96,0,0)), axis=new Pen(Color.FromArgb(192,0,0));
			for(int i=-5;i<=5;i++){
				gr.DrawLine((i==0) ? axis : line, cx+i*r/5, cy-r, cx+i*r/5, cy+r);
				gr.DrawLine((i==0) ? axis : line, cx-r, cy+i*r/5, cx+r, cy+i*r/5);
			}
			Brush text=new SolidBrush(Color.FromArgb(255,128,0));
			gr.DrawString("N", __main_frmbinary.Font, text, cx-5, cy-r-15);
			gr.DrawString("E", __main_frmbinary.Font, text, cx-r-14, cy-7);
			gr.DrawString(__main_objcell("Name")+"\r\n"+"Sep "+__main_objcell("Sep")+"\"   PA "+__main_objcell("PA")+"°"+"\r\n"+"Mag "+__main_objcell("Mag")+" / "+__main_objcell("Mag2")+"   Grid "+(g/5).ToString(cul)+"\"", __main_frmbinary.Font, text, 4, 2);
			gr.FillEllipse(Brushes.White, cx-4, cy-4, 9, 9);
			gr.FillEllipse(new SolidBrush(Color.FromArgb(128,192,255)), (float)(cx-sep/g*r*Math.Sin(pa))-3, (float)(cy-sep/g*r*Math.Cos(pa))-3, 7, 7);
			__main_frmbinary.Refresh();
			__main_frmbinary.Show();
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_mnubingrid_click");
			return "";
		}
	}

	private string __main_frmobjects_close() {
		try {
			__main_txtobjinfo.Visible=false;
			__main_buttspiralstop.Visible=false;
			// The edit box of the tapped cell goes while the table is shown: hidden, the grid keeps it
			// over the rows of the next refill.
			__main_tblobj.EndEdit(__main_tblobj.TableStyles[0].GridColumnStyles[__main_tblobj.CurrentCell.ColumnNumber],__main_tblobj.CurrentCell.RowNumber,true);
			__main_frmnexstar.Show();
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_frmobjects_close");
			return "";
		}
	}
}
}
