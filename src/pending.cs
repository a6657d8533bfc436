using System;
namespace Dbasic {
// Temporary: the registered subs whose issues are not done yet. Each only throws; each issue moves
// its subs out of here, written for real, and the file goes when it is empty.
public partial class b4p {
	private string __main_mnuonlineupdate_click() { throw new NotImplementedException("__main_mnuonlineupdate_click"); }
	private string __main_mnuregister_click() { throw new NotImplementedException("__main_mnuregister_click"); }
	private string __main_mnuupdate_click() { throw new NotImplementedException("__main_mnuupdate_click"); }
	private string __main_registerpath() { throw new NotImplementedException("__main_registerpath"); }
	private string __main_registration() { throw new NotImplementedException("__main_registration"); }
	private string __main_timerreg_tick() { throw new NotImplementedException("__main_timerreg_tick"); }
}
}
