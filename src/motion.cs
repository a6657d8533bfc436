using System;
using System.Windows.Forms;
using Dbasic.EnhancedControls;
namespace Dbasic {
// Moving and reading the scope from frmnexstar, and GoTo, Abort and Spiral from frmobjects.
// Positions travel as 32-bit hex fractions of a full turn.
public partial class b4p {
	internal HardKeys __main_hk;
	// Setting: the backlight kept on, "true" or "false".
	internal string var__main_backlight="false";

	// A fixed-rate slew of one motor: 16 azm or 17 alt, 36 positive or 37 negative, rate 0 (stop) to 9.
	private string __main_fixedslew(string motor, string direction, string rate) {
		try {
			__main_sendcommand("P"+(char)2+(char)int.Parse(motor,cul)+(char)int.Parse(direction,cul)+(char)int.Parse(rate,cul)+(char)0+(char)0+(char)0,"0");
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_fixedslew");
			return "";
		}
	}

	// The arrows slew while held: up and down the alt motor at numratev, right and left the azm motor
	// at numrateh; letting go stops that motor.
	private string __main_imgbuttup_buttondown() {
		try {
			__main_fixedslew("17","36",__main_numratev.Value.ToString(cul));
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_imgbuttup_buttondown");
			return "";
		}
	}

	private string __main_imgbuttdown_buttondown() {
		try {
			__main_fixedslew("17","37",__main_numratev.Value.ToString(cul));
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_imgbuttdown_buttondown");
			return "";
		}
	}

	private string __main_imgbuttright_buttondown() {
		try {
			__main_fixedslew("16","36",__main_numrateh.Value.ToString(cul));
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_imgbuttright_buttondown");
			return "";
		}
	}

	private string __main_imgbuttleft_buttondown() {
		try {
			__main_fixedslew("16","37",__main_numrateh.Value.ToString(cul));
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_imgbuttleft_buttondown");
			return "";
		}
	}

	private string __main_imgbuttup_buttonup() {
		try {
			__main_fixedslew("17","36","0");
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_imgbuttup_buttonup");
			return "";
		}
	}

	private string __main_imgbuttdown_buttonup() {
		try {
			__main_fixedslew("17","37","0");
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_imgbuttdown_buttonup");
			return "";
		}
	}

	private string __main_imgbuttright_buttonup() {
		try {
			__main_fixedslew("16","36","0");
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_imgbuttright_buttonup");
			return "";
		}
	}

	private string __main_imgbuttleft_buttonup() {
		try {
			__main_fixedslew("16","37","0");
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_imgbuttleft_buttonup");
			return "";
		}
	}

	// Stops both motors and cancels a GoTo.
	private string __main_imgbuttstop_click() {
		try {
			__main_fixedslew("16","36","0");
			__main_fixedslew("17","36","0");
			__main_buttabortslew_click();
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_imgbuttstop_click");
			return "";
		}
	}

	// The hardware keys set the rates: up and down the vertical one, right and left the horizontal one.
	private string __main_hk_hardkeypressed() {
		try {
			Keys key=__main_hk.Key;
			CEnhancedNumUpDown rate=(key==Keys.Up || key==Keys.Down) ? __main_numratev : __main_numrateh;
			decimal step=(key==Keys.Up || key==Keys.Right) ? 1 : -1;
			rate.Value=Math.Max(rate.Minimum,Math.Min(rate.Maximum,rate.Value+step));
			__main_labratev.Text=__main_numratev.Value.ToString(cul);
			__main_labrateh.Text=__main_numrateh.Value.ToString(cul);
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_hk_hardkeypressed");
			return "";
		}
	}

	// A hex fraction of a full turn in radians, -pi..pi.
	private double __main_turns(string hex) {
		return (int)Convert.ToUInt32(hex,16)/4294967296d*2d*Math.PI;
	}

	// Reads the scope's RA and Dec into ra and dec; "false" when the scope did not answer.
	private string __main_getneweqtcoordinates() {
		try {
			string e=__main_sendcommand("e","17");
			if(e.Length<17){
				return "false";
			}
			var__main_ra=__main_ang2(__main_turns(e.Substring(0,8))).ToString(cul);
			var__main_dec=__main_turns(e.Substring(9,8)).ToString(cul);
			return "true";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_getneweqtcoordinates");
			return "";
		}
	}

	// Each read button shows what it read on the display and returns that text.
	private string __main_buttreadeqt_click() {
		try {
			if(__main_getneweqtcoordinates()!="true"){
				return "";
			}
			string text="RA:  "+__main_degreera(var__main_ra)+"\r\n"+"Dec: "+__main_degreede(var__main_dec);
			__main_displayhc(text);
			return text;
		}
		catch (Exception ex) {
			ShowError(ex,"__main_buttreadeqt_click");
			return "";
		}
	}

	private string __main_buttreadhor_click() {
		try {
			string z=__main_sendcommand("z","17");
			if(z.Length<17){
				return "";
			}
			string text="Azm: "+__main_gps2degrees(__main_ang2(__main_turns(z.Substring(0,8))).ToString(cul))+"\r\n"+"Alt: "+__main_degreede(__main_turns(z.Substring(9,8)).ToString(cul));
			__main_displayhc(text);
			return text;
		}
		catch (Exception ex) {
			ShowError(ex,"__main_buttreadhor_click");
			return "";
		}
	}

	// "w": latitude deg, min, sec, 0 N or 1 S, then longitude deg, min, sec, 0 E or 1 W.
	private string __main_buttreadgeo_click() {
		try {
			string w=__main_sendcommand("w","8");
			if(w.Length<8){
				return "";
			}
			Func<int,string> dms=i => __main_gps2degrees(((w[i]+w[i+1]/60d+w[i+2]/3600d)*Math.PI/180d).ToString(cul));
			string text="Lat: "+dms(0)+((w[3]==0) ? " N" : " S")+"\r\n"+"Lon: "+dms(4)+((w[7]==0) ? " E" : " W");
			__main_displayhc(text);
			return text;
		}
		catch (Exception ex) {
			ShowError(ex,"__main_buttreadgeo_click");
			return "";
		}
	}

	// "h": hour, min, sec, month, day, year less 2000, zone (256 plus a negative one), DST.
	private string __main_buttreadtime_click() {
		try {
			string h=__main_sendcommand("h","8");
			if(h.Length<8){
				return "";
			}
			int zone=(h[6]>127) ? h[6]-256 : h[6];
			string text=new DateTime(2000+h[5],h[3],h[4],h[0],h[1],h[2]).ToString("yyyy-MM-dd HH:mm:ss",cul)+"\r\n"+"Zone: "+zone.ToString(cul)+", DST: "+((int)h[7]).ToString(cul);
			__main_displayhc(text);
			return text;
		}
		catch (Exception ex) {
			ShowError(ex,"__main_buttreadtime_click");
			return "";
		}
	}

	// The local sidereal time from this machine's clock and the active site; the scope is not asked.
	private string __main_buttreadsid_click() {
		try {
			__main_juliandate();
			string text="Sidereal time"+"\r\n"+__main_degreetime(var__main_sl);
			__main_displayhc(text);
			return text;
		}
		catch (Exception ex) {
			ShowError(ex,"__main_buttreadsid_click");
			return "";
		}
	}

	// GoTo or Sync, a and b in radians: mode "1" GoTo RA/Dec, "2" GoTo Azm/Alt, "3" Sync RA/Dec. A
	// negative Dec or Alt goes as a full turn plus the angle.
	private string __main_slewtotarget(string a, string b, string mode) {
		try {
			Func<string,string> hex=x => ((uint)((long)Math.Round(__main_ang2(double.Parse(x,cul))/(2d*Math.PI)*4294967296d) & 0xFFFFFFFF)).ToString("X8",cul);
			__main_sendcommand("rbs".Substring(int.Parse(mode,cul)-1,1)+hex(a)+","+hex(b),"0");
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_slewtotarget");
			return "";
		}
	}

	private string __main_buttabortslew_click() {
		try {
			__main_sendcommand("M","0");
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_buttabortslew_click");
			return "";
		}
	}

	private string __main_mnureturn_click() {
		try {
			__main_slewtotarget("0","0","2");
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_mnureturn_click");
			return "";
		}
	}

	private string __main_mnuslewsouth_click() {
		try {
			__main_slewtotarget(Math.PI.ToString(cul),"0","2");
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_mnuslewsouth_click");
			return "";
		}
	}

	// Keeps the handheld's backlight on, or lets it go off as usual; saved in the settings.
	private string __main_mnubacklight_click() {
		try {
			__main_mnubacklight.Checked=!__main_mnubacklight.Checked;
			var__main_backlight=__main_mnubacklight.Checked.ToString(cul).ToLower(cul);
			__main_dz.Backlight=__main_mnubacklight.Checked;
			__main_saveinifile();
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_mnubacklight_click");
			return "";
		}
	}

	// GoTo the selected object of the table, refused below the horizon.
	private string __main_buttslew_click() {
		try {
			// A filter that leaves no row.
			if(__main_tblobj.CurrentCell.RowNumber>=__main_tblobj.dataTable.DefaultView.Count) return "";
			double rad=double.Parse(var__main_rad,cul);
			string ra=(double.Parse(__main_objcell("RA"),cul)*rad).ToString(cul);
			string dec=(double.Parse(__main_objcell("Dec"),cul)*rad).ToString(cul);
			if(__main_checkaltitude(ra,dec)=="false"){
				System.Windows.Forms.MessageBox.Show(var__main_lastobject+" is below the horizon.", " Scope Control", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button1);
				return "";
			}
			__main_slewtotarget(ra,dec,"1");
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_buttslew_click");
			return "";
		}
	}

	private string __main_buttabort_click() {
		try {
			__main_buttabortslew_click();
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_buttabort_click");
			return "";
		}
	}

	// The full-form stop button covers frmobjects while the spiral runs.
	private string __main_buttspiral_click() {
		try {
			// The echo proves the scope answers; sendcommand says so when it is not connected.
			if(__main_sendcommand("Kx","1")!="x"){
				return "";
			}
			__main_buttspiralstop.Visible=true;
			// The button keeps the mouse while its click runs; let the tap reach the stop button.
			__main_buttspiral.Capture=false;
			__main_spiral();
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_buttspiral_click");
			return "";
		}
	}

	// A square spiral around the current position at numspiralrate: legs right, up, left, down, each
	// pair a second longer than the one before, until the stop button is hidden.
	private string __main_spiral() {
		try {
			string rate=__main_numspiralrate.Value.ToString(cul);
			for(int n=0;;n++){
				string motor=(n%2==0) ? "16" : "17", direction=(n%4<2) ? "36" : "37";
				__main_fixedslew(motor,direction,rate);
				DateTime end=DateTime.Now.AddSeconds(n/2+1);
				while(DateTime.Now<end && __main_buttspiralstop.Visible){
					__main_delayevents("50");
				}
				// Ends the leg, also when closing the form hid the stop button.
				__main_fixedslew(motor,direction,"0");
				if(!__main_buttspiralstop.Visible){
					return "";
				}
			}
		}
		catch (Exception ex) {
			ShowError(ex,"__main_spiral");
			return "";
		}
	}

	private string __main_buttspiralstop_click() {
		try {
			__main_buttspiralstop.Visible=false;
			__main_imgbuttstop_click();
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_buttspiralstop_click");
			return "";
		}
	}
}
}
