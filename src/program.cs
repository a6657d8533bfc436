/*
 * Starts the program and keeps its settings between runs. app_start builds the library objects,
 * reads PNSC.ini, loads the sites and makes the saved one active, then fills the object table and
 * its combos and shows the main form. The settings live in the var__main_ fields as strings.
 * readinifile fills them at start and saveinifile writes the same eight keys back at exit, so
 * every key read is also written. Exit, About, Minimize and the notify icon's click act on the
 * objects that app_start creates.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
namespace Dbasic {
// Start, settings, About, Minimize, Exit.
public partial class b4p {

	private string __main_app_start() {
		try {
			// This is set first because the rows that updateobjects adds divide by this
			// degrees-to-radians factor.
			var__main_rad=(Math.PI/180d).ToString(cul);
			// The library objects.
			__main_serial1=new Serial();
			__main_serial2=new Serial();
			__main_gps=new Gps(this);
			__main_dz=new Hardware();
			__main_ni=new NotifyIconObject(this);
			__main_hk=new HardKeys(this,__main_frmnexstar);
			__main_fillnexstararrays();
			// This runs after __main_dz exists, since readinifile sets its backlight. It also runs
			// before the site lookup, which parses the var__main_site value it fills.
			__main_readinifile();
			// The observation sites: twelve columns, as Save writes them to sites.csv.
			for(int i=1;i<=12;i++){
				__main_tblloc.AddCol("Column"+i.ToString(cul), 50);
			}
			if(File.Exists("sites.csv")){
				__main_tblloc.LoadCSV("sites.csv",',',false);
			}
			// The saved site becomes the active one.
			var__main_currow="-1";
			int row=int.Parse(var__main_site,cul);
			// Without sites.csv the view has no rows, so currow stays "-1" and no site is set.
			// With Site=2 and three saved sites, the third row becomes active.
			if(row>=0 && row<__main_tblloc.dataTable.DefaultView.Count){
				var__main_currow=row.ToString(cul);
				__main_showlocation();
				__main_setsite();
			}
			__main_gpson();
			// The object table: RA and Dec in degrees first, hidden (GoTo and Sync read them), then
			// what the list shows.
			string[] objcols={"RA","Dec","Name","Mag","Group","Const","Sep","PA","Mag2"};
			int[] objwidths={0,0,80,35,75,35,35,35,35};
			for(int i=0;i<objcols.Length;i++){
				__main_tblobj.AddCol(objcols[i], objwidths[i]);
			}
			// The columns are added before this first fill. The group combo is filled after it,
			// from the groups found in the rows. The constellation combo likewise needs
			// loadconstellations first.
			__main_updateobjects();
			__main_loadconstellations();
			__main_fillobjgroupcombo();
			__main_loadconstcombo();
			__main_registration();
			__main_frmnexstar.Show();
			__main_displayhc("PNSC ready"+((var__main_currow=="-1") ? "" : "\r\nSite: "+(string)__main_tblloc.GetCell("Column1",row,true)));
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_app_start");
			return "";
		}
	}

	// Settings are lines of key=value in PNSC.ini; a key the file lacks keeps its default.
	private string __main_readinifile() {
		try {
			Hashtable ini=new Hashtable();
			if(File.Exists("PNSC.ini")){
				foreach(string line in File.ReadAllLines("PNSC.ini")){
					int eq=line.IndexOf('=');
					// Each line is split at its first "=". A line without one, or one starting
					// with it, is skipped, and of repeated keys the last one wins.
					if(eq>0) ini[line.Substring(0,eq).Trim()]=line.Substring(eq+1).Trim();
				}
			}
			var__main_site=(string)ini["Site"] ?? "0";
			var__main_scopeport=(string)ini["ScopePort"] ?? "1";
			var__main_trackmode=(string)ini["TrackMode"] ?? "1";
			var__main_gpsport=(string)ini["GpsPort"] ?? "1";
			var__main_gpsrate=(string)ini["GpsRate"] ?? "4800";
			var__main_optics=(string)ini["Optics"] ?? "0";
			var__main_backlight=(string)ini["Backlight"] ?? "false";
			var__main_updateurl=(string)ini["UpdateURL"] ?? "";
			// ScopePort counts from 1 and the combo from 0, while TrackMode is the index itself. A
			// value that int.Parse or bool.Parse refuses ends the method at ShowError, and the
			// later settings are not applied.
			__main_cmbscopeport.SelectedIndex=int.Parse(var__main_scopeport,cul)-1;
			__main_cmbtrackmode.SelectedIndex=int.Parse(var__main_trackmode,cul);
			__main_mnubacklight.Checked=bool.Parse(var__main_backlight);
			__main_dz.Backlight=__main_mnubacklight.Checked;
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_readinifile");
			return "";
		}
	}

	private string __main_saveinifile() {
		try {
			File.WriteAllText("PNSC.ini","Site="+var__main_site+"\r\n"+"ScopePort="+var__main_scopeport+"\r\n"+"TrackMode="+var__main_trackmode+"\r\n"+"GpsPort="+var__main_gpsport+"\r\n"+"GpsRate="+var__main_gpsrate+"\r\n"
				+"Optics="+var__main_optics+"\r\n"+"Backlight="+var__main_backlight+"\r\n"+"UpdateURL="+var__main_updateurl+"\r\n");
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_saveinifile");
			return "";
		}
	}

	private string __main_exitprogram() {
		try {
			// The settings are saved before any port closes, so they are written even when a later
			// step fails.
			__main_saveinifile();
			// A running spiral ends, its motors stopped while the scope's port is still open.
			if(__main_buttspiralstop.Visible) __main_buttspiralstop_click();
			__main_serial1.PortOpen=false;
			__main_closescopeport();
			__main_ni.Remove();
			CloseProgram();
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_exitprogram");
			return "";
		}
	}

	private string __main_mnuabout_click() {
		try {
			// ToString(2) gives only the major and minor parts, such as "1.4". The scope and HC
			// version are added only while serial2 is open.
			string text="PNSC"+"\r\n"+"Telescope control"+"\r\n"+"Version "+System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(2);
			if(__main_serial2.PortOpen){
				text+="\r\n\r\n"+"Scope: "+var__main_m_scope+"\r\n"+"HC Version: "+var__main_m_ver;
			}
			__main_showabout(text);
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_mnuabout_click");
			return "";
		}
	}

	private string __main_showabout(string text) {
		try {
			__main_lababout.Text=text;
			__main_frmabout.Show();
			__main_frmabout.BringToFront();
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_showabout");
			return "";
		}
	}

	// Hides the program to the notify icon; a click on the icon brings it back.
	private string __main_mnuminimize_click() {
		try {
			__main_ni.Add();
			__main_frmnexstar.Hide();
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_mnuminimize_click");
			return "";
		}
	}

	private string __main_ni_click() {
		try {
			__main_ni.Remove();
			__main_frmnexstar.Show();
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_ni_click");
			return "";
		}
	}
}
}
