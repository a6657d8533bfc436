// Stand-in for the hardware library object dz of a handheld: power status and backlight. The program
// asks the power status only when cPPC is "true", which it never is on a desktop; a desktop answers
// that it runs on mains (AC line 1) with no battery (255, "unknown", as Windows reports it).
namespace Dbasic {
public class Hardware {
	public int GetACLineStatus() { return 1; }
	public int GetBatteryLifePercent() { return 255; }
	// True keeps the screen's backlight on; a desktop's screen has none, so it is only kept here.
	public bool Backlight;
}
}
