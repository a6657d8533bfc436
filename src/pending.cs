using System;
namespace Dbasic {
// Temporary: the registered subs whose issues are not done yet. Each only throws; each issue moves
// its subs out of here, written for real, and the file goes when it is empty.
public partial class b4p {
	private string __main_buttabort_click() { throw new NotImplementedException("__main_buttabort_click"); }
	private string __main_buttabortslew_click() { throw new NotImplementedException("__main_buttabortslew_click"); }
	private string __main_buttreadeqt_click() { throw new NotImplementedException("__main_buttreadeqt_click"); }
	private string __main_buttreadgeo_click() { throw new NotImplementedException("__main_buttreadgeo_click"); }
	private string __main_buttreadhor_click() { throw new NotImplementedException("__main_buttreadhor_click"); }
	private string __main_buttreadsid_click() { throw new NotImplementedException("__main_buttreadsid_click"); }
	private string __main_buttreadtime_click() { throw new NotImplementedException("__main_buttreadtime_click"); }
	private string __main_buttslew_click() { throw new NotImplementedException("__main_buttslew_click"); }
	private string __main_buttspiral_click() { throw new NotImplementedException("__main_buttspiral_click"); }
	private string __main_buttspiralstop_click() { throw new NotImplementedException("__main_buttspiralstop_click"); }
	private string __main_getneweqtcoordinates() { throw new NotImplementedException("__main_getneweqtcoordinates"); }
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
	private string __main_mnubacklight_click() { throw new NotImplementedException("__main_mnubacklight_click"); }
	private string __main_mnuonlineupdate_click() { throw new NotImplementedException("__main_mnuonlineupdate_click"); }
	private string __main_mnuregister_click() { throw new NotImplementedException("__main_mnuregister_click"); }
	private string __main_mnureturn_click() { throw new NotImplementedException("__main_mnureturn_click"); }
	private string __main_mnuslewsouth_click() { throw new NotImplementedException("__main_mnuslewsouth_click"); }
	private string __main_mnuupdate_click() { throw new NotImplementedException("__main_mnuupdate_click"); }
	private string __main_registerpath() { throw new NotImplementedException("__main_registerpath"); }
	private string __main_registration() { throw new NotImplementedException("__main_registration"); }
	private string __main_slewtotarget(string a, string b, string c) { throw new NotImplementedException("__main_slewtotarget"); }
	private string __main_spiral() { throw new NotImplementedException("__main_spiral"); }
	private string __main_timerreg_tick() { throw new NotImplementedException("__main_timerreg_tick"); }
}
}
