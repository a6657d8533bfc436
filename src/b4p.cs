/*
 * Event handlers and helpers for the main form: closing the window, building a status text,
 * syncing on the selected table object, opening or closing the GPS serial port, exiting, and
 * saving observation sites. Numeric state is kept in var__main_* strings, which are parsed with
 * cul wherever they are used, and an empty string counts as 0. Each handler returns an empty
 * string, and any exception is passed to ShowError along with the handler's name, so errors do not
 * escape to the caller.
 */
using System;
namespace Dbasic {
public partial class b4p {
						
	/// <summary>
	/// A close request while the test panel is visible only hides the panel and sets cancelClose on
	/// the form. A second close request then reaches __main_exitprogram.
	/// </summary>
	private string __main_frmnexstar_close() {
		try {
			if(__main_pantest.Visible){
				__main_pantest.Visible=false;
				__main_frmnexstar.cancelClose=true;
				return "";
			}
			__main_exitprogram();
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_frmnexstar_close");
			return "";
		}
	}
	
	/// <summary>
	/// Returns the status text as lines joined with "\r\n". On any exception it returns an empty
	/// string instead.
	/// </summary>
	private string __main_getstatus() {
		string status="";
		try {
			status="Scope: "+var__main_m_scope+"\r\n";
			status+="HC Version: "+var__main_m_ver+"\r\n";
			// Longitude is var__main_gl multiplied by var__main_rad and formatted with cul before
			// it goes to __main_gps2degrees. For example, gl "2" and rad "0.5" pass "1". Latitude
			// on the next line follows the same pattern with var__main_gb.
			status+="Longitude: "+__main_gps2degrees((((var__main_gl=="") ? 0d : double.Parse(var__main_gl,cul))*((var__main_rad=="") ? 0d : double.Parse(var__main_rad,cul))).ToString(cul))+"\r\n";
			status+="Latitude: "+__main_gps2degrees((((var__main_gb=="") ? 0d : double.Parse(var__main_gb,cul))*((var__main_rad=="") ? 0d : double.Parse(var__main_rad,cul))).ToString(cul))+"\r\n";
			status+="Time Zone: "+var__main_zt+", DST: "+var__main_sv+"\r\n";
			// __main_juliandate runs before var__main_jd is read, so any value it stores there is
			// the one printed.
			__main_juliandate();
			// jd prints with six decimals, e.g. 2451545 becomes "2451545.000000".
			status+="Julian date: "+((var__main_jd=="") ? 0d : double.Parse(var__main_jd,cul)).ToString("f6",cul)+"\r\n";
			status+="Sidereal time: "+__main_degreetime(var__main_sl);
			// The power lines are added only when cPPC is exactly the string "true". A
			// GetACLineStatus result of 1 reports AC, and any other value reports battery.
			if((cPPC)=="true"){
				if(__main_dz.GetACLineStatus()==1){
					status+="\r\n\r\n"+"Running on AC"+"\r\n";
				}
				else {
					status+="\r\n\r\n"+"Running on Battery"+"\r\n";
				}
				status+="Battery Status "+__main_dz.GetBatteryLifePercent().ToString(cul)+"%";
			}
			
			return status;
		}
		catch (Exception ex) {
			ShowError(ex,"__main_getstatus");
			return "";
		}
	}
	
	private string __main_buttsync_click() {
		string ra="";
		string dec="";
		try {
			// Sync is refused when __main_versioncheck("4.1") returns the string "false".
			if((__main_versioncheck("4.1"))=="false"){
				return "";
			}
			// Answering No abandons the sync; Yes continues.
			if(System.Windows.Forms.MessageBox.Show("Sure to sync on "+var__main_lastobject+"? Sync can negatively affect GoTo accuracy as you move further away from the sync'd object. Sync can be deactivated only on the hand control.", " Scope Control", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1)==System.Windows.Forms.DialogResult.No){
				return "";
			}
			// RA and Dec come from the first two mapped grid columns of the current row. If a cell
			// does not hold a string, the cast throws and the catch block reports the error.
			ra=(string)__main_tblobj.GetCell(__main_tblobj.TableStyles[0].GridColumnStyles[0].MappingName, __main_tblobj.CurrentCell.RowNumber, true);
			dec=(string)__main_tblobj.GetCell(__main_tblobj.TableStyles[0].GridColumnStyles[1].MappingName, __main_tblobj.CurrentCell.RowNumber, true);
			// Both coordinates are multiplied by var__main_rad before they go to
			// __main_slewtotarget, which receives "3" as its third argument.
			__main_slewtotarget((((ra=="") ? 0d : double.Parse(ra,cul))*((var__main_rad=="") ? 0d : double.Parse(var__main_rad,cul))).ToString(cul), (((dec=="") ? 0d : double.Parse(dec,cul))*((var__main_rad=="") ? 0d : double.Parse(var__main_rad,cul))).ToString(cul), "3");
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_buttsync_click");
			return "";
		}
	}
	
	private string __main_buttopengps_click() {
		int retry=0;
		try {
			// A set err__main_buttopengps_click flag means the previous toggle threw. The flag is
			// cleared and the port-unavailable message is shown below.
			if(err__main_buttopengps_click==1) {
				err__main_buttopengps_click=0;
			} else {
				retry=1;
				// The port state is inverted. If this assignment throws, retry is already 1, so
				// the catch block re-enters through the error branch.
				__main_serial1.PortOpen=!__main_serial1.PortOpen;
				if(!__main_serial1.PortOpen){
					__main_timer1.Enabled=false;
					__main_locbuttsat.MyBitmap= Other.GetBitmapFromString("ant-off.gif");
					__main_locbuttsat.Visible=false;
				}
				else {
					__main_locbuttsat.Visible=true;
					__main_timer1.Enabled=true;
				}
				// While the port is open, the rate, port and search controls are disabled, so the
				// settings cannot change under an open connection.
				__main_cmbgpsrate.Enabled=!__main_serial1.PortOpen;
				__main_cmbgpsport.Enabled=!__main_serial1.PortOpen;
				__main_buttsearchgpsport.Enabled=!__main_serial1.PortOpen;
				return "";
			}
			System.Windows.Forms.MessageBox.Show("Port is in use or otherwise unavailable.", " GPS Status", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
			return "";
		}
		catch (Exception ex) {
			// Only a failure during the toggle (retry set) retries; the retry takes the error
			// branch above, so recursion is at most one level deep.
			if (retry>0) {
				lastError=ex;
				err__main_buttopengps_click=retry;
				localVars=new string[]{};
				return __main_buttopengps_click();
			}
			ShowError(ex,"__main_buttopengps_click");
			return "";
		}
	}
	
	private string __main_mnuexit_click() {
		try {
			// When mainForm exists it is closed through its normal close path. Otherwise
			// CloseProgram is called directly.
			if(mainForm!=null) mainForm.Close(); else CloseProgram();
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_mnuexit_click");
			return "";
		}
	}
	
	private string __main_locbuttsave_click() {
		try {
			// An empty site name stops the save before the table is touched.
			if((__main_loctxtname.Text)=="") {
				System.Windows.Forms.MessageBox.Show("Enter a name for the site.", " Observation Sites", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
				return "";
			}
			// var__main_currow equal to "-1" marks a new site. Any other value is taken as the
			// index of an existing row to overwrite.
			if(LCompareEqual(var__main_currow, "-1")) {
				// The twelve values are in the same order as Column1 to Column12 in the update
				// branch, so added and edited rows share one layout.
				__main_tblloc.AddRow(new object[]{__main_loctxtname.Text,__main_locnumlatdeg.Value.ToString(cul),__main_locnumlatmin.Value.ToString(cul),__main_locnumlatsec.Value.ToString(cul),__main_loccmbhemlat.SelectedIndex.ToString(cul),__main_locnumlondeg.Value.ToString(cul),__main_locnumlonmin.Value.ToString(cul),__main_locnumlonsec.Value.ToString(cul),__main_loccmbhemlon.SelectedIndex.ToString(cul),__main_locnumzt.Value.ToString(cul),__main_locnumztdec.Value.ToString(cul),__main_locnumsv.Value.ToString(cul)});
				// The new row becomes current: with 3 rows after the add, currow becomes "2", so a
				// later save updates this row instead of adding another.
				var__main_currow=((__main_tblloc.dataTable.DefaultView.Count)-1d).ToString(cul);
				__main_showlocation();
			}
			else {
				__main_tblloc.SetCell("Column1", (int)(((var__main_currow=="") ? 0d : double.Parse(var__main_currow,cul))), __main_loctxtname.Text);
				__main_tblloc.SetCell("Column2", (int)(((var__main_currow=="") ? 0d : double.Parse(var__main_currow,cul))), __main_locnumlatdeg.Value.ToString(cul));
				__main_tblloc.SetCell("Column3", (int)(((var__main_currow=="") ? 0d : double.Parse(var__main_currow,cul))), __main_locnumlatmin.Value.ToString(cul));
				__main_tblloc.SetCell("Column4", (int)(((var__main_currow=="") ? 0d : double.Parse(var__main_currow,cul))), __main_locnumlatsec.Value.ToString(cul));
				__main_tblloc.SetCell("Column5", (int)(((var__main_currow=="") ? 0d : double.Parse(var__main_currow,cul))), __main_loccmbhemlat.SelectedIndex.ToString(cul));
				__main_tblloc.SetCell("Column6", (int)(((var__main_currow=="") ? 0d : double.Parse(var__main_currow,cul))), __main_locnumlondeg.Value.ToString(cul));
				__main_tblloc.SetCell("Column7", (int)(((var__main_currow=="") ? 0d : double.Parse(var__main_currow,cul))), __main_locnumlonmin.Value.ToString(cul));
				__main_tblloc.SetCell("Column8", (int)(((var__main_currow=="") ? 0d : double.Parse(var__main_currow,cul))), __main_locnumlonsec.Value.ToString(cul));
				__main_tblloc.SetCell("Column9", (int)(((var__main_currow=="") ? 0d : double.Parse(var__main_currow,cul))), __main_loccmbhemlon.SelectedIndex.ToString(cul));
				__main_tblloc.SetCell("Column10", (int)(((var__main_currow=="") ? 0d : double.Parse(var__main_currow,cul))), __main_locnumzt.Value.ToString(cul));
				__main_tblloc.SetCell("Column11", (int)(((var__main_currow=="") ? 0d : double.Parse(var__main_currow,cul))), __main_locnumztdec.Value.ToString(cul));
				__main_tblloc.SetCell("Column12", (int)(((var__main_currow=="") ? 0d : double.Parse(var__main_currow,cul))), __main_locnumsv.Value.ToString(cul));
			}
			// The whole table is rewritten to sites.csv after either an add or an update.
			__main_tblloc.SaveCSV("sites.csv",',',false);
			System.Windows.Forms.MessageBox.Show("All observation sites saved.", " Observation Sites", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button1);
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_locbuttsave_click");
			return "";
		}
	}
}
}
