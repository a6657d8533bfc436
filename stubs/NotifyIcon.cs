// Stand-in for the notify-icon library object ni: a Windows Forms NotifyIcon with the program's icon.
// A click on it raises __main_ni_click.
using System.IO;
using System.Windows.Forms;
using Dbasic.EnhancedControls;

namespace Dbasic {
public class NotifyIconObject {
	readonly NotifyIcon icon = new NotifyIcon();

	public NotifyIconObject(b4p owner) {
		using (Stream s = typeof(NotifyIconObject).Assembly.GetManifestResourceStream(owner.icon))
			icon.Icon = new System.Drawing.Icon(s);
		icon.Text = "PNSC";
		icon.Click += (s, e) => Handlers.Raise(owner, "__main_ni", "click");
	}

	public bool Visible { get { return icon.Visible; } }
	public void Add() { icon.Visible = true; }
	public void Remove() { icon.Visible = false; }
}
}
