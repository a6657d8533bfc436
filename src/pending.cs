using System;
namespace Dbasic {
// Temporary: the registered subs whose issues are not done yet. Each only throws; each issue moves
// its subs out of here, written for real, and the file goes when it is empty.
public partial class b4p {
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
	private string __main_buttsearchgpsport_click() { throw new NotImplementedException("__main_buttsearchgpsport_click"); }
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
	private string __main_gps2date(string a) { throw new NotImplementedException("__main_gps2date"); }
	private string __main_gps2time(string a) { throw new NotImplementedException("__main_gps2time"); }
	private string __main_gps_gpsdecoded() { throw new NotImplementedException("__main_gps_gpsdecoded"); }
	private string __main_gpson() { throw new NotImplementedException("__main_gpson"); }
	private string __main_imggmdata_click() { throw new NotImplementedException("__main_imggmdata_click"); }
	private string __main_locbuttadd_click() { throw new NotImplementedException("__main_locbuttadd_click"); }
	private string __main_locbuttdelete_click() { throw new NotImplementedException("__main_locbuttdelete_click"); }
	private string __main_locbuttkml_click() { throw new NotImplementedException("__main_locbuttkml_click"); }
	private string __main_locbuttnext_click() { throw new NotImplementedException("__main_locbuttnext_click"); }
	private string __main_locbuttprev_click() { throw new NotImplementedException("__main_locbuttprev_click"); }
	private string __main_locbuttscope_click() { throw new NotImplementedException("__main_locbuttscope_click"); }
	private string __main_mnubingrid_click() { throw new NotImplementedException("__main_mnubingrid_click"); }
	private string __main_mnugalilean_click() { throw new NotImplementedException("__main_mnugalilean_click"); }
	private string __main_mnuonlineupdate_click() { throw new NotImplementedException("__main_mnuonlineupdate_click"); }
	private string __main_mnupolar_click() { throw new NotImplementedException("__main_mnupolar_click"); }
	private string __main_mnupolchart_click() { throw new NotImplementedException("__main_mnupolchart_click"); }
	private string __main_mnuregister_click() { throw new NotImplementedException("__main_mnuregister_click"); }
	private string __main_mnuupdate_click() { throw new NotImplementedException("__main_mnuupdate_click"); }
	private string __main_nextgrstransit(string a) { throw new NotImplementedException("__main_nextgrstransit"); }
	private string __main_plotmoonorbits(string a, string b) { throw new NotImplementedException("__main_plotmoonorbits"); }
	private string __main_polarplot(string a, string b, string c) { throw new NotImplementedException("__main_polarplot"); }
	private string __main_registerpath() { throw new NotImplementedException("__main_registerpath"); }
	private string __main_registration() { throw new NotImplementedException("__main_registration"); }
	private string __main_scangps() { throw new NotImplementedException("__main_scangps"); }
	private string __main_showlocation() { throw new NotImplementedException("__main_showlocation"); }
	private string __main_showpolarlabels() { throw new NotImplementedException("__main_showpolarlabels"); }
	private string __main_timer1_tick() { throw new NotImplementedException("__main_timer1_tick"); }
	private string __main_timerreg_tick() { throw new NotImplementedException("__main_timerreg_tick"); }
}
}
