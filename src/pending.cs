using System;
namespace Dbasic {
// Temporary: the registered subs whose issues are not done yet. Each only throws; each issue moves
// its subs out of here, written for real, and the file goes when it is empty.
public partial class b4p {
	private string __main_buttabort_click() { throw new NotImplementedException("__main_buttabort_click"); }
	private string __main_buttabortslew_click() { throw new NotImplementedException("__main_buttabortslew_click"); }
	private string __main_buttgmbin_click() { throw new NotImplementedException("__main_buttgmbin_click"); }
	private string __main_buttgmcas_click() { throw new NotImplementedException("__main_buttgmcas_click"); }
	private string __main_buttgmedge_click() { throw new NotImplementedException("__main_buttgmedge_click"); }
	private string __main_buttgmnew_click() { throw new NotImplementedException("__main_buttgmnew_click"); }
	private string __main_buttgmnow_click() { throw new NotImplementedException("__main_buttgmnow_click"); }
	private string __main_buttgmorbit_click() { throw new NotImplementedException("__main_buttgmorbit_click"); }
	private string __main_buttgmref_click() { throw new NotImplementedException("__main_buttgmref_click"); }
	private string __main_buttgmtilt_click() { throw new NotImplementedException("__main_buttgmtilt_click"); }
	private string __main_buttlocation_click() { throw new NotImplementedException("__main_buttlocation_click"); }
	private string __main_buttpoleqt_click() { throw new NotImplementedException("__main_buttpoleqt_click"); }
	private string __main_buttpolflip_click() { throw new NotImplementedException("__main_buttpolflip_click"); }
	private string __main_buttpolhor_click() { throw new NotImplementedException("__main_buttpolhor_click"); }
	private string __main_buttpollabel_click() { throw new NotImplementedException("__main_buttpollabel_click"); }
	private string __main_buttreadeqt_click() { throw new NotImplementedException("__main_buttreadeqt_click"); }
	private string __main_buttreadgeo_click() { throw new NotImplementedException("__main_buttreadgeo_click"); }
	private string __main_buttreadhor_click() { throw new NotImplementedException("__main_buttreadhor_click"); }
	private string __main_buttreadsid_click() { throw new NotImplementedException("__main_buttreadsid_click"); }
	private string __main_buttreadtime_click() { throw new NotImplementedException("__main_buttreadtime_click"); }
	private string __main_buttsearchgpsport_click() { throw new NotImplementedException("__main_buttsearchgpsport_click"); }
	private string __main_buttslew_click() { throw new NotImplementedException("__main_buttslew_click"); }
	private string __main_buttspiral_click() { throw new NotImplementedException("__main_buttspiral_click"); }
	private string __main_buttspiralstop_click() { throw new NotImplementedException("__main_buttspiralstop_click"); }
	private string __main_cmbgpsport_selectionchanged(string a, string b) { throw new NotImplementedException("__main_cmbgpsport_selectionchanged"); }
	private string __main_cmbgpsrate_selectionchanged(string a, string b) { throw new NotImplementedException("__main_cmbgpsrate_selectionchanged"); }
	private string __main_createkml(string a, string b, string c) { throw new NotImplementedException("__main_createkml"); }
	private string __main_frmgalilean_close() { throw new NotImplementedException("__main_frmgalilean_close"); }
	private string __main_frmgalilean_keypress(string a) { throw new NotImplementedException("__main_frmgalilean_keypress"); }
	private string __main_frmgalilean_mousedown(string a, string b) { throw new NotImplementedException("__main_frmgalilean_mousedown"); }
	private string __main_frmlocation_close() { throw new NotImplementedException("__main_frmlocation_close"); }
	private string __main_frmlocation_show() { throw new NotImplementedException("__main_frmlocation_show"); }
	private string __main_frmpolar_mousedown(string a, string b) { throw new NotImplementedException("__main_frmpolar_mousedown"); }
	private string __main_galilean() { throw new NotImplementedException("__main_galilean"); }
	private string __main_getneweqtcoordinates() { throw new NotImplementedException("__main_getneweqtcoordinates"); }
	private string __main_gps2date(string a) { throw new NotImplementedException("__main_gps2date"); }
	private string __main_gps2time(string a) { throw new NotImplementedException("__main_gps2time"); }
	private string __main_gps_gpsdecoded() { throw new NotImplementedException("__main_gps_gpsdecoded"); }
	private string __main_gpson() { throw new NotImplementedException("__main_gpson"); }
	private string __main_hk_hardkeypressed() { throw new NotImplementedException("__main_hk_hardkeypressed"); }
	private string __main_imgbuttdown_buttondown() { throw new NotImplementedException("__main_imgbuttdown_buttondown"); }
	private string __main_imgbuttdown_buttonup() { throw new NotImplementedException("__main_imgbuttdown_buttonup"); }
	private string __main_imgbuttleft_buttondown() { throw new NotImplementedException("__main_imgbuttleft_buttondown"); }
	private string __main_imgbuttleft_buttonup() { throw new NotImplementedException("__main_imgbuttleft_buttonup"); }
	private string __main_imgbuttright_buttondown() { throw new NotImplementedException("__main_imgbuttright_buttondown"); }
	private string __main_imgbuttright_buttonup() { throw new NotImplementedException("__main_imgbuttright_buttonup"); }
	private string __main_imgbuttstop_click() { throw new NotImplementedException("__main_imgbuttstop_click"); }
	private string __main_imgbuttup_buttondown() { throw new NotImplementedException("__main_imgbuttup_buttondown"); }
	private string __main_imgbuttup_buttonup() { throw new NotImplementedException("__main_imgbuttup_buttonup"); }
	private string __main_imggmdata_click() { throw new NotImplementedException("__main_imggmdata_click"); }
	private string __main_locbuttadd_click() { throw new NotImplementedException("__main_locbuttadd_click"); }
	private string __main_locbuttdelete_click() { throw new NotImplementedException("__main_locbuttdelete_click"); }
	private string __main_locbuttkml_click() { throw new NotImplementedException("__main_locbuttkml_click"); }
	private string __main_locbuttnext_click() { throw new NotImplementedException("__main_locbuttnext_click"); }
	private string __main_locbuttprev_click() { throw new NotImplementedException("__main_locbuttprev_click"); }
	private string __main_locbuttscope_click() { throw new NotImplementedException("__main_locbuttscope_click"); }
	private string __main_mnubacklight_click() { throw new NotImplementedException("__main_mnubacklight_click"); }
	private string __main_mnubingrid_click() { throw new NotImplementedException("__main_mnubingrid_click"); }
	private string __main_mnugalilean_click() { throw new NotImplementedException("__main_mnugalilean_click"); }
	private string __main_mnupolar_click() { throw new NotImplementedException("__main_mnupolar_click"); }
	private string __main_mnupolchart_click() { throw new NotImplementedException("__main_mnupolchart_click"); }
	private string __main_mnureturn_click() { throw new NotImplementedException("__main_mnureturn_click"); }
	private string __main_mnuslewsouth_click() { throw new NotImplementedException("__main_mnuslewsouth_click"); }
	private string __main_nextgrstransit(string a) { throw new NotImplementedException("__main_nextgrstransit"); }
	private string __main_plotmoonorbits(string a, string b) { throw new NotImplementedException("__main_plotmoonorbits"); }
	private string __main_polarplot(string a, string b, string c) { throw new NotImplementedException("__main_polarplot"); }
	private string __main_scangps() { throw new NotImplementedException("__main_scangps"); }
	private string __main_showlocation() { throw new NotImplementedException("__main_showlocation"); }
	private string __main_showpolarlabels() { throw new NotImplementedException("__main_showpolarlabels"); }
	private string __main_slewtotarget(string a, string b, string c) { throw new NotImplementedException("__main_slewtotarget"); }
	private string __main_spiral() { throw new NotImplementedException("__main_spiral"); }
	private string __main_timer1_tick() { throw new NotImplementedException("__main_timer1_tick"); }
}
}
