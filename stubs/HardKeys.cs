// Stand-in for the hardware-keys library object hk of a handheld. A desktop has no such keys, so the
// arrow keys pressed on the given form take their place: each raises __main_hk_hardkeypressed with
// the key in Key. A message filter sees them before Windows Forms spends them on moving the focus.
using System.Windows.Forms;
using Dbasic.EnhancedControls;

namespace Dbasic {
public class HardKeys : IMessageFilter {
	readonly b4p owner;
	readonly Form form;
	// The key last pressed: Keys.Up, Keys.Down, Keys.Left or Keys.Right.
	public Keys Key;

	public HardKeys(b4p owner, Form form) {
		this.owner = owner;
		this.form = form;
		Application.AddMessageFilter(this);
	}

	public bool PreFilterMessage(ref Message m) {
		Keys key = (Keys)(int)m.WParam & Keys.KeyCode;
		Control target = Control.FromChildHandle(m.HWnd);
		// 0x100 is WM_KEYDOWN.
		if (m.Msg != 0x100 || target == null || target.FindForm() != form || (key != Keys.Up && key != Keys.Down && key != Keys.Left && key != Keys.Right)) return false;
		Key = key;
		Handlers.Raise(owner, "__main_hk", "hardkeypressed");
		return true;
	}
}
}
