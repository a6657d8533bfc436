using System;
using System.IO;
using System.Security;
using System.Windows.Forms;
using Dbasic.EnhancedControls;
namespace Dbasic {
// The observation sites (frmlocation, tblloc, sites.csv) and the GPS (serial1, gps).
// A site's row holds name, latitude deg, min, sec, N/S index, longitude deg, min, sec, E/W index,
// zone, zone decimals, DST; row currow is shown in the form's fields, -1 a new site.
public partial class b4p {
	// The NMEA decoder, made in app_start.
	internal Gps __main_gps;
	// Settings: the GPS port number and its rate.
	internal string var__main_gpsport="1", var__main_gpsrate="4800";

	private string __main_buttlocation_click() {
		try {
			__main_frmlocation.Show();
			__main_frmlocation.BringToFront();
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_buttlocation_click");
			return "";
		}
	}

	private string __main_frmlocation_show() {
		try {
			__main_showlocation();
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_frmlocation_show");
			return "";
		}
	}

	// Fills the fields from row currow; a new site (-1) gets empty fields, N and E.
	private string __main_showlocation() {
		try {
			int row=int.Parse(var__main_currow,cul);
			string[] v=new string[12];
			for(int i=0;i<12;i++){
				v[i]=(row<0) ? ((i==0) ? "" : "0") : (string)__main_tblloc.GetCell("Column"+(i+1).ToString(cul),row,true);
			}
			__main_loctxtname.Text=v[0];
			__main_locnumlatdeg.Value=decimal.Parse(v[1],cul);
			__main_locnumlatmin.Value=decimal.Parse(v[2],cul);
			__main_locnumlatsec.Value=decimal.Parse(v[3],cul);
			__main_loccmbhemlat.SelectedIndex=int.Parse(v[4],cul);
			__main_locnumlondeg.Value=decimal.Parse(v[5],cul);
			__main_locnumlonmin.Value=decimal.Parse(v[6],cul);
			__main_locnumlonsec.Value=decimal.Parse(v[7],cul);
			__main_loccmbhemlon.SelectedIndex=int.Parse(v[8],cul);
			__main_locnumzt.Value=decimal.Parse(v[9],cul);
			__main_locnumztdec.Value=decimal.Parse(v[10],cul);
			__main_locnumsv.Value=decimal.Parse(v[11],cul);
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_showlocation");
			return "";
		}
	}

	// Makes the site in the fields the active one: gl east positive, gb north positive, zt negative
	// for a west longitude, sv.
	private string __main_setsite() {
		try {
			var__main_gb=__main_fielddegrees(__main_locnumlatdeg,__main_locnumlatmin,__main_locnumlatsec,__main_loccmbhemlat).ToString(cul);
			var__main_gl=__main_fielddegrees(__main_locnumlondeg,__main_locnumlonmin,__main_locnumlonsec,__main_loccmbhemlon).ToString(cul);
			double zone=(double)(__main_locnumzt.Value+__main_locnumztdec.Value/100m);
			var__main_zt=((__main_loccmbhemlon.SelectedIndex==1) ? -zone : zone).ToString(cul);
			var__main_sv=__main_locnumsv.Value.ToString(cul);
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_setsite");
			return "";
		}
	}

	// Degrees, minutes, seconds and hemisphere (index 1 is S or W) of the fields as signed degrees.
	private double __main_fielddegrees(CEnhancedNumUpDown deg, CEnhancedNumUpDown min, CEnhancedNumUpDown sec, CEnhancedCombo hemisphere) {
		double d=(double)deg.Value+(double)min.Value/60d+(double)sec.Value/3600d;
		return (hemisphere.SelectedIndex==1) ? -d : d;
	}

	// Signed degrees into the fields, rounded to whole seconds.
	private void __main_showdegrees(double value, CEnhancedNumUpDown deg, CEnhancedNumUpDown min, CEnhancedNumUpDown sec, CEnhancedCombo hemisphere) {
		long s=(long)Math.Round(Math.Abs(value)*3600d);
		hemisphere.SelectedIndex=(value<0) ? 1 : 0;
		deg.Value=s/3600;
		min.Value=s/60%60;
		sec.Value=s%60;
	}

	private string __main_locbuttadd_click() {
		try {
			var__main_currow="-1";
			__main_showlocation();
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_locbuttadd_click");
			return "";
		}
	}

	// Removes the shown site and saves sites.csv; the next site (or the last) is shown then.
	private string __main_locbuttdelete_click() {
		try {
			int row=int.Parse(var__main_currow,cul);
			if(row<0){
				return "";
			}
			__main_tblloc.dataTable.DefaultView.Delete(row);
			__main_tblloc.SaveCSV("sites.csv",',',false);
			// The saved active site keeps pointing at its own row.
			if(row<int.Parse(var__main_site,cul)){
				var__main_site=(int.Parse(var__main_site,cul)-1).ToString(cul);
				__main_saveinifile();
			}
			var__main_currow=Math.Min(row,__main_tblloc.dataTable.DefaultView.Count-1).ToString(cul);
			__main_showlocation();
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_locbuttdelete_click");
			return "";
		}
	}

	private string __main_locbuttprev_click() {
		try {
			int row=int.Parse(var__main_currow,cul);
			if(row>0){
				var__main_currow=(row-1).ToString(cul);
				__main_showlocation();
			}
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_locbuttprev_click");
			return "";
		}
	}

	private string __main_locbuttnext_click() {
		try {
			int row=int.Parse(var__main_currow,cul);
			if(row<__main_tblloc.dataTable.DefaultView.Count-1){
				var__main_currow=(row+1).ToString(cul);
				__main_showlocation();
			}
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_locbuttnext_click");
			return "";
		}
	}

	// Set: the shown site becomes the active one and the saved one; a connected scope gets its
	// location ("W") and local time ("H").
	private string __main_locbuttscope_click() {
		try {
			__main_setsite();
			var__main_site=var__main_currow;
			__main_saveinifile();
			if(__main_serial2.PortOpen){
				__main_sendcommand("W"+(char)__main_locnumlatdeg.Value+(char)__main_locnumlatmin.Value+(char)__main_locnumlatsec.Value+(char)__main_loccmbhemlat.SelectedIndex+(char)__main_locnumlondeg.Value+(char)__main_locnumlonmin.Value+(char)__main_locnumlonsec.Value+(char)__main_loccmbhemlon.SelectedIndex,"0");
				// The scope takes whole hours of zone; the local time sent goes with the zone sent, so
				// that the scope's universal time is right.
				int zone=(int)double.Parse(var__main_zt,cul);
				int dst=int.Parse(var__main_sv,cul);
				DateTime t=DateTime.UtcNow.AddHours(zone+dst);
				__main_sendcommand("H"+(char)t.Hour+(char)t.Minute+(char)t.Second+(char)t.Month+(char)t.Day+(char)(t.Year-2000)+(char)((zone<0) ? 256+zone : zone)+(char)dst,"0");
			}
			__main_displayhc("Site: "+__main_loctxtname.Text);
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_locbuttscope_click");
			return "";
		}
	}

	private string __main_locbuttkml_click() {
		try {
			__main_createkml(__main_loctxtname.Text,__main_fielddegrees(__main_locnumlatdeg,__main_locnumlatmin,__main_locnumlatsec,__main_loccmbhemlat).ToString(cul),__main_fielddegrees(__main_locnumlondeg,__main_locnumlonmin,__main_locnumlonsec,__main_loccmbhemlon).ToString(cul));
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_locbuttkml_click");
			return "";
		}
	}

	// Writes <name>.kml in the working folder with one placemark at lat, lon (degrees) and says where.
	private string __main_createkml(string name, string lat, string lon) {
		try {
			string file=Path.GetFullPath(name+".kml");
			File.WriteAllText(file,"<?xml version=\"1.0\" encoding=\"UTF-8\"?>\r\n<kml xmlns=\"http://www.opengis.net/kml/2.2\">\r\n<Placemark><name>"+SecurityElement.Escape(name)+"</name><Point><coordinates>"+lon+","+lat+",0</coordinates></Point></Placemark>\r\n</kml>\r\n");
			System.Windows.Forms.MessageBox.Show("Saved as "+file, " Observation Sites", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button1);
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_createkml");
			return "";
		}
	}

	// While the GPS port is open: hands what it received to the decoder.
	private string __main_timer1_tick() {
		try {
			__main_gps.GPSStream(__main_serial1.InputString);
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_timer1_tick");
			return "";
		}
	}

	// A decoded sentence: with a fix the position goes into the fields and the GPS time and date
	// into the title strip.
	private string __main_gps_gpsdecoded() {
		try {
			if(__main_gps.Status!="A"){
				__main_locbuttsat.MyBitmap=Other.GetBitmapFromString("ant-off.gif");
				return "";
			}
			__main_locbuttsat.MyBitmap=Other.GetBitmapFromString("ant-on.gif");
			__main_showdegrees(__main_gps.Latitude,__main_locnumlatdeg,__main_locnumlatmin,__main_locnumlatsec,__main_loccmbhemlat);
			__main_showdegrees(__main_gps.Longitude,__main_locnumlondeg,__main_locnumlonmin,__main_locnumlonsec,__main_loccmbhemlon);
			__main_imagebutton126.Text=(__main_gps2date(__main_gps.Date)+" "+__main_gps2time(__main_gps.UTCTime)+" UTC").Trim();
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_gps_gpsdecoded");
			return "";
		}
	}

	// NMEA time "hhmmss.ss" as "hh:mm:ss".
	private string __main_gps2time(string a) {
		try {
			return a.Substring(0,2)+":"+a.Substring(2,2)+":"+a.Substring(4,2);
		}
		catch (Exception ex) {
			ShowError(ex,"__main_gps2time");
			return "";
		}
	}

	// NMEA date "ddmmyy" as "yyyy-mm-dd"; "" before a sentence with a date came.
	private string __main_gps2date(string a) {
		try {
			if(a.Length<6){
				return "";
			}
			return "20"+a.Substring(4,2)+"-"+a.Substring(2,2)+"-"+a.Substring(0,2);
		}
		catch (Exception ex) {
			ShowError(ex,"__main_gps2date");
			return "";
		}
	}

	// The GPS port and rate from the settings; the combos' subs set serial1.
	private string __main_gpson() {
		try {
			__main_cmbgpsport.SelectedIndex=__main_cmbgpsport.Items.IndexOf(var__main_gpsport);
			__main_cmbgpsrate.SelectedIndex=__main_cmbgpsrate.Items.IndexOf(var__main_gpsrate);
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_gpson");
			return "";
		}
	}

	private string __main_cmbgpsport_selectionchanged(string index, string value) {
		try {
			var__main_gpsport=value;
			__main_serial1.Port=int.Parse(value,cul);
			__main_saveinifile();
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_cmbgpsport_selectionchanged");
			return "";
		}
	}

	private string __main_cmbgpsrate_selectionchanged(string index, string value) {
		try {
			var__main_gpsrate=value;
			__main_serial1.BitRate=int.Parse(value,cul);
			__main_saveinifile();
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_cmbgpsrate_selectionchanged");
			return "";
		}
	}

	private string __main_buttsearchgpsport_click() {
		try {
			Cursor.Current=Cursors.WaitCursor;
			__main_scangps();
			Cursor.Current=Cursors.Default;
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_buttsearchgpsport_click");
			return "";
		}
	}

	// Tries ports 1 to 20 at the chosen rate and selects the first on which NMEA sentences arrive.
	private string __main_scangps() {
		try {
			for(int i=1;i<=20;i++){
				Serial probe=new Serial();
				probe.Port=i;
				probe.BitRate=int.Parse(var__main_gpsrate,cul);
				string text="";
				try {
					probe.PortOpen=true;
					// A receiver sends its sentences once a second.
					DateTime end=DateTime.Now.AddMilliseconds(1500);
					while(text.IndexOf("$GP")<0 && DateTime.Now<end){
						__main_delayevents("50");
						text+=probe.InputString;
					}
					probe.PortOpen=false;
				}
				catch (Exception) {
				}
				if(text.IndexOf("$GP")>=0){
					__main_cmbgpsport.SelectedIndex=i-1;
					return i.ToString(cul);
				}
			}
			System.Windows.Forms.MessageBox.Show("No GPS receiver found on ports 1 to 20.", " GPS Status", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button1);
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_scangps");
			return "";
		}
	}

	// Closing the form closes the GPS port and returns to frmnexstar.
	private string __main_frmlocation_close() {
		try {
			if(__main_serial1.PortOpen){
				__main_buttopengps_click();
			}
			__main_imagebutton126.Text="Observation Sites";
			__main_frmnexstar.Show();
			__main_frmnexstar.BringToFront();
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_frmlocation_close");
			return "";
		}
	}
}
}
