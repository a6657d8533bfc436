// Stand-in for the control library Dbasic.EnhancedControls that the generated code builds its forms
// with: thin Windows Forms controls holding only the members that initialize() and the subs call.
// AddEvents wires a control's events to the program's subs by name, htSubs["<name>_<event>"], when
// that sub is registered. The Other helper loads the embedded art and image files.
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Dbasic.EnhancedControls {

static class Handlers {
	// Runs the sub registered as <name>_<evt>, when there is one.
	internal static void Raise(b4p owner, string name, string evt, params object[] args) {
		Delegate sub = owner.htSubs[name + "_" + evt] as Delegate;
		if (sub != null) sub.DynamicInvoke(args);
	}
	internal static string Text(int n) { return n.ToString(System.Globalization.CultureInfo.InvariantCulture); }
}

public class CEnhancedForm : Form {
	readonly b4p owner;
	readonly Bitmap surface = new Bitmap(240, 270);
	public string name;
	// The drawing surface the size of the form; Refresh() shows what was drawn on it.
	public Graphics graphics;
	// Set by a close handler to keep the form open.
	public bool cancelClose;

	public CEnhancedForm(b4p owner) {
		this.owner = owner;
		graphics = Graphics.FromImage(surface);
		ClientSize = surface.Size;
		FormBorderStyle = FormBorderStyle.FixedSingle;
		MaximizeBox = false;
		KeyPreview = true;
		using (Stream s = typeof(CEnhancedForm).Assembly.GetManifestResourceStream(owner.icon ?? ""))
			if (s != null) Icon = new Icon(s);
	}

	protected override void OnPaintBackground(PaintEventArgs e) { }
	protected override void OnPaint(PaintEventArgs e) { e.Graphics.DrawImageUnscaled(surface, 0, 0); }

	public void AddEvents() {
		FormClosing += (s, e) => {
			if (e.CloseReason == CloseReason.ApplicationExitCall) return;
			cancelClose = false;
			Handlers.Raise(owner, name, "close");
			if (this == owner.mainForm) { e.Cancel = cancelClose; return; }
			// Closing any other form hides it.
			e.Cancel = true;
			if (!cancelClose) Hide();
		};
		VisibleChanged += (s, e) => { if (Visible) Handlers.Raise(owner, name, "show"); };
		MouseDown += (s, e) => Handlers.Raise(owner, name, "mousedown", Handlers.Text(e.X), Handlers.Text(e.Y));
		KeyPress += (s, e) => Handlers.Raise(owner, name, "keypress", e.KeyChar.ToString());
	}
}

public class CEnhancedImageButton : Control {
	readonly b4p owner;
	Image bitmap;
	public string name;
	public string imageMode = "cStretchImage";
	public bool Transparent;

	public CEnhancedImageButton(b4p owner) {
		this.owner = owner;
		SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
	}

	public Image MyBitmap { get { return bitmap; } set { bitmap = value; Invalidate(); } }

	protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); Invalidate(); }

	protected override void OnPaint(PaintEventArgs e) {
		e.Graphics.Clear(BackColor);
		if (bitmap != null) {
			if (imageMode == "cStretchImage") e.Graphics.DrawImage(bitmap, ClientRectangle);
			else if (imageMode == "cCenterImage") e.Graphics.DrawImage(bitmap, (Width - bitmap.Width) / 2, (Height - bitmap.Height) / 2, bitmap.Width, bitmap.Height);
			else e.Graphics.DrawImage(bitmap, 0, 0, bitmap.Width, bitmap.Height);
		}
		TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
	}

	public void AddEvents() {
		Click += (s, e) => Handlers.Raise(owner, name, "click");
		MouseDown += (s, e) => Handlers.Raise(owner, name, "buttondown");
		MouseUp += (s, e) => Handlers.Raise(owner, name, "buttonup");
	}
}

public class CEnhancedLabel : Label {
	public string name;
	public CEnhancedLabel(b4p owner) { }
}

// The text box, list box and number box raise no event that a sub handles.
public class CEnhancedTextBox : TextBox {
	public string name;
	public CEnhancedTextBox(b4p owner) { }
	public bool multiline { set { Multiline = value; ScrollBars = value ? ScrollBars.Vertical : ScrollBars.None; } }
	public void AddEvents() { }
}

public class CEnhancedListBox : ListBox {
	public string name;
	public CEnhancedListBox(b4p owner) { }
	public void AddEvents() { }
}

public class CEnhancedCombo : ComboBox {
	readonly b4p owner;
	public string name;
	public CEnhancedCombo(b4p owner) { this.owner = owner; DropDownStyle = ComboBoxStyle.DropDownList; }
	public void AddEvents() { SelectedIndexChanged += (s, e) => Handlers.Raise(owner, name, "selectionchanged", Handlers.Text(SelectedIndex), Convert.ToString(SelectedItem)); }
}

public class CEnhancedNumUpDown : NumericUpDown {
	public string name;
	public CEnhancedNumUpDown(b4p owner) { }
	public void AddEvents() { }
}

public class CEnhancedPanel : Panel {
	readonly b4p owner;
	public string name;
	public CEnhancedPanel(b4p owner) { this.owner = owner; }
	public void AddEvents() { MouseDown += (s, e) => Handlers.Raise(owner, name, "mousedown", Handlers.Text(e.X), Handlers.Text(e.Y)); }
}

public class CEnhancedImage : PictureBox {
	readonly b4p owner;
	public string name;
	public CEnhancedImage(b4p owner) { this.owner = owner; }
	public string MyImageMode {
		set { SizeMode = value == "cStretchImage" ? PictureBoxSizeMode.StretchImage : value == "cCenterImage" ? PictureBoxSizeMode.CenterImage : PictureBoxSizeMode.Normal; }
	}
	// A tap on an image placed on a form reaches the form's mousedown too, in the form's coordinates
	// (the polar chart's image covers its whole form).
	public void AddEvents() {
		Click += (s, e) => Handlers.Raise(owner, name, "click");
		MouseDown += (s, e) => { CEnhancedForm f = Parent as CEnhancedForm; if (f != null) Handlers.Raise(owner, f.name, "mousedown", Handlers.Text(e.X + Left), Handlers.Text(e.Y + Top)); };
	}
}

public class CEnhancedTimer : Timer {
	readonly b4p owner;
	public string name;
	public CEnhancedTimer(b4p owner) { this.owner = owner; }
	public void AddEvents() { Tick += (s, e) => Handlers.Raise(owner, name, "tick"); }
}

public class CEnhancedMenu : MenuItem {
	readonly b4p owner;
	public string name;
	public CEnhancedMenu(b4p owner) { this.owner = owner; }

	// Adds this item under the menu or form registered by that name; a form gets a main menu.
	public void AddToObject(string parent) {
		object p = owner.htControls[parent];
		if (p is MenuItem) { ((MenuItem)p).MenuItems.Add(this); return; }
		Form form = (Form)p;
		Size client = form.ClientSize;
		if (form.Menu == null) form.Menu = new MainMenu();
		form.Menu.MenuItems.Add(this);
		form.ClientSize = client;
	}

	public void AddEvents() { Click += (s, e) => Handlers.Raise(owner, name, "click"); }
}

// A table shown as a DataGrid over a DataTable; rows are addressed in the order of its DefaultView.
public class CEnhancedTable : DataGrid {
	readonly b4p owner;
	public string name;
	public DataTable dataTable;

	public CEnhancedTable(b4p owner, string name) {
		this.owner = owner;
		dataTable = new DataTable(name);
		TableStyles.Add(new DataGridTableStyle { MappingName = name });
		DataSource = dataTable;
		RowHeadersVisible = false;
		// A list to pick from: no new-row line, no cell to edit.
		dataTable.DefaultView.AllowNew = false;
		ReadOnly = true;
	}

	public Color propColor { set { TableStyles[0].BackColor = value; BackgroundColor = value; } }

	public void AddCol(string column, int width) {
		dataTable.Columns.Add(column);
		TableStyles[0].GridColumnStyles.Add(new DataGridTextBoxColumn { MappingName = column, HeaderText = column, Width = width });
	}

	public void AddRow(object[] values) { dataTable.Rows.Add(values); }

	public object GetCell(string column, int row, bool inView) {
		return inView ? dataTable.DefaultView[row][column] : dataTable.Rows[row][column];
	}

	public void SetCell(string column, int row, object value) { dataTable.DefaultView[row][column] = value; }

	public void SaveCSV(string file, char separator, bool header) {
		StringBuilder text = new StringBuilder();
		foreach (DataRowView row in dataTable.DefaultView) AppendLine(text, separator, dataTable.Columns.Count, i => Convert.ToString(row[i]));
		File.WriteAllText(file, text.ToString());
	}

	static void AppendLine(StringBuilder text, char separator, int count, Func<int, string> field) {
		for (int i = 0; i < count; i++) {
			string f = field(i);
			if (f.IndexOf(separator) >= 0 || f.IndexOf('"') >= 0) f = "\"" + f.Replace("\"", "\"\"") + "\"";
			text.Append(i > 0 ? separator.ToString() : "").Append(f);
		}
		text.Append("\r\n");
	}

	// Appends the rows of a file written by SaveCSV to the table's columns.
	public void LoadCSV(string file, char separator, bool header) {
		foreach (string line in File.ReadAllLines(file)) {
			if (line.Length == 0) continue;
			var fields = new System.Collections.Generic.List<object>();
			StringBuilder f = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i < line.Length; i++) {
				char c = line[i];
				if (quoted && c == '"' && i + 1 < line.Length && line[i + 1] == '"') { f.Append('"'); i++; }
				else if (c == '"') quoted = !quoted;
				else if (c == separator && !quoted) { fields.Add(f.ToString()); f.Length = 0; }
				else f.Append(c);
			}
			fields.Add(f.ToString());
			dataTable.Rows.Add(fields.ToArray());
		}
	}

	public void AddEvents() {
		CurrentCellChanged += (s, e) => Handlers.Raise(owner, name, "selectionchanged", TableStyles[0].GridColumnStyles[CurrentCell.ColumnNumber].MappingName, Handlers.Text(CurrentCell.RowNumber));
	}
}

// Loads the blank placeholder art embedded in PNSC.exe and image files from the program's folder.
public class Other {
	public Image GetBitmapFromResource(string name) {
		using (Stream s = typeof(Other).Assembly.GetManifestResourceStream(name))
			return s == null ? null : new Bitmap(Image.FromStream(s));
	}

	public Image GetBitmapFromString(string file) {
		using (MemoryStream s = new MemoryStream(File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file))))
			return new Bitmap(Image.FromStream(s));
	}
}
}
