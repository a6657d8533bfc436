using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
namespace Dbasic {
// The scope's port, the hand-control display and the test panel.
public partial class b4p {

	// The hand-control models by the number that "m" answers, and the test commands' descriptions
	// and reply lengths in the order of cmbtestbox.
	private string __main_fillnexstararrays() {
		try {
			var__main_models=new string[]{"","GPS Series","","i-Series","i-Series SE","CGE","Advanced GT","SLT","","CPC","GT","4/5 SE","6/8 SE"};
			var__main_testdesc=new string[]{"Echo","Model","HC version","Azm motor version","Alignment done?","Tracking mode","RA/Dec","Azm/Alt","Location","Time"};
			var__main_testlen=new string[]{"1","1","2","2","1","1","17","17","8","8"};
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_fillnexstararrays");
			return "";
		}
	}

	// Up to three lines in the top area of frmnexstar, like the hand control's screen.
	private string __main_displayhc(string text) {
		try {
			__main_frmnexstar.graphics.FillRectangle(new SolidBrush(__main_frmnexstar.BackColor), 0, 0, 240, 60);
			string[] lines=text.Split(new string[]{"\r\n"},StringSplitOptions.None);
			Font font=new Font(FontFamily.GenericMonospace,10f,FontStyle.Bold);
			for(int i=0;i<lines.Length && i<3;i++){
				__main_frmnexstar.graphics.DrawString(lines[i],font,new SolidBrush(Color.FromArgb(-32768)),5f,3f+18f*i);
			}
			__main_frmnexstar.Refresh();
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_displayhc");
			return "";
		}
	}

	private string __main_cmbscopeport_selectionchanged(string index, string value) {
		try {
			var__main_scopeport=value;
			__main_saveinifile();
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_cmbscopeport_selectionchanged");
			return "";
		}
	}

	// Opens the scope's port and checks the scope, or closes the port when it is open.
	private string __main_buttopenscope_click() {
		try {
			if(__main_serial2.PortOpen){
				__main_closescopeport();
				__main_displayhc("Scope disconnected");
				return "";
			}
			__main_serial2.Port=int.Parse(var__main_scopeport,cul);
			__main_serial2.BitRate=9600;
			try {
				__main_serial2.PortOpen=true;
			}
			catch (Exception) {
				System.Windows.Forms.MessageBox.Show("Port COM"+var__main_scopeport+" is in use or otherwise unavailable.", " Scope Status", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
				return "";
			}
			__main_scopeconnected();
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_buttopenscope_click");
			return "";
		}
	}

	// Echo "Kx" proves the scope answers; then its version and model are read and shown.
	private string __main_scopeconnected() {
		try {
			if(__main_sendcommand("Kx","1")!="x"){
				__main_closescopeport();
				System.Windows.Forms.MessageBox.Show("No answer from the scope on COM"+var__main_scopeport+". Check the cable and that the hand control is on.", " Scope Status", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
				return "false";
			}
			string v=__main_sendcommand("V","2")+"\0\0";
			var__main_m_ver=((int)v[0]).ToString(cul)+"."+((int)v[1]).ToString(cul);
			int m=(__main_sendcommand("m","1")+"\0")[0];
			var__main_m_scope=(m<var__main_models.Length && var__main_models[m]!="") ? var__main_models[m] : "Model "+m.ToString(cul);
			__main_displayhc("Scope: "+var__main_m_scope+"\r\n"+"HC Version: "+var__main_m_ver);
			return "true";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_scopeconnected");
			return "";
		}
	}

	// Writes a command and returns the reply without its closing "#"; replylength is the number of
	// characters before it, since a binary reply may hold a "#" of its own.
	private string __main_sendcommand(string cmd, string replylength) {
		try {
			if(!__main_serial2.PortOpen){
				System.Windows.Forms.MessageBox.Show("The scope is not connected.", " Scope Status", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
				return "";
			}
			// Drops what came before the command.
			string stale=__main_serial2.InputString;
			__main_serial2.Output(cmd);
			int length=int.Parse(replylength,cul);
			DateTime end=DateTime.Now.AddMilliseconds(3000);
			string reply="";
			while(reply.Length<=length && DateTime.Now<end){
				reply+=__main_readscopeport(((int)(end-DateTime.Now).TotalMilliseconds).ToString(cul));
			}
			// A scope that is switched off or unplugged takes a command without a word; so it is said.
			if(reply.Length<=length){
				System.Windows.Forms.MessageBox.Show("The scope did not answer.", " Scope Status", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
			}
			return reply.EndsWith("#") ? reply.Substring(0,reply.Length-1) : reply;
		}
		catch (Exception ex) {
			ShowError(ex,"__main_sendcommand");
			return "";
		}
	}

	// Reads from the scope's port until a "#" ends what came, or ms milliseconds pass.
	private string __main_readscopeport(string ms) {
		try {
			DateTime end=DateTime.Now.AddMilliseconds(double.Parse(ms,cul));
			string text="";
			while(!text.EndsWith("#") && DateTime.Now<end){
				if(__main_serial2.InBufferCount>0) text+=__main_serial2.InputString; else __main_delay("5");
			}
			return text;
		}
		catch (Exception ex) {
			ShowError(ex,"__main_readscopeport");
			return "";
		}
	}

	private string __main_closescopeport() {
		try {
			__main_serial2.PortOpen=false;
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_closescopeport");
			return "";
		}
	}

	private string __main_delay(string ms) {
		try {
			Thread.Sleep(int.Parse(ms,cul));
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_delay");
			return "";
		}
	}

	// Waits ms milliseconds while the forms keep handling their events.
	private string __main_delayevents(string ms) {
		try {
			DateTime end=DateTime.Now.AddMilliseconds(double.Parse(ms,cul));
			while(DateTime.Now<end){
				Application.DoEvents();
				Thread.Sleep(10);
			}
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_delayevents");
			return "";
		}
	}

	// "false", with a message, when the hand control's version m_ver is below v.
	private string __main_versioncheck(string v) {
		try {
			if(((var__main_m_ver=="") ? 0d : double.Parse(var__main_m_ver,cul))<double.Parse(v,cul)){
				System.Windows.Forms.MessageBox.Show("This needs hand control version "+v+" or later.", " Scope Status", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button1);
				return "false";
			}
			return "true";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_versioncheck");
			return "";
		}
	}

	// Index order OFF, AltAz, Eqt N, Eqt S is the mode that "T" takes.
	private string __main_cmbtrackmode_selectionchanged(string index, string value) {
		try {
			var__main_trackmode=index;
			__main_saveinifile();
			if(!__main_serial2.PortOpen || __main_versioncheck("1.6")=="false"){
				return "";
			}
			__main_sendcommand("T"+((char)int.Parse(index,cul)).ToString(),"0");
			__main_displayhc("Tracking: "+value);
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_cmbtrackmode_selectionchanged");
			return "";
		}
	}

	private string __main_cmbtestbox_selectionchanged(string index, string value) {
		try {
			__main_labtestcmd.Text=var__main_testdesc[int.Parse(index,cul)];
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_cmbtestbox_selectionchanged");
			return "";
		}
	}

	// Sends the chosen test command and shows the reply; a reply that is not plain text is shown as
	// the numbers of its bytes.
	private string __main_butttestexec_click() {
		try {
			int i=__main_cmbtestbox.SelectedIndex;
			if(i<0){
				return "";
			}
			string cmd=(string)__main_cmbtestbox.SelectedItem;
			if(cmd=="P"){
				cmd="P"+(char)1+(char)16+(char)254+(char)0+(char)0+(char)0+(char)2;
			}
			string reply=__main_sendcommand(cmd,var__main_testlen[i]);
			string shown=reply;
			foreach(char c in reply){
				if(c<' ' || c>'~'){
					shown="";
					foreach(char b in reply) shown+=((int)b).ToString(cul)+" ";
					break;
				}
			}
			__main_labtestcmd.Text=shown.Trim();
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_butttestexec_click");
			return "";
		}
	}

	private string __main_imgbuttsetup_click() {
		try {
			__main_pantest.Visible=true;
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_imgbuttsetup_click");
			return "";
		}
	}

	private string __main_mnusettings_click() {
		try {
			__main_imgbuttsetup_click();
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_mnusettings_click");
			return "";
		}
	}

	// A tap on the panel's free area hides it.
	private string __main_pantest_mousedown(string x, string y) {
		try {
			__main_pantest.Visible=false;
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_pantest_mousedown");
			return "";
		}
	}

	// Closes the scope's port, opens it again and checks the scope.
	private string __main_mnurepair_click() {
		try {
			__main_closescopeport();
			__main_buttopenscope_click();
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_mnurepair_click");
			return "";
		}
	}

	// Tries ports 1 to 20 and lists those that open.
	private string __main_mnuscancom_click() {
		try {
			__main_al1.Clear();
			__main_lbcom.Items.Clear();
			for(int i=1;i<=20;i++){
				Serial probe=new Serial();
				probe.Port=i;
				try {
					probe.PortOpen=true;
					probe.PortOpen=false;
					__main_al1.Add(i.ToString(cul));
				}
				catch (Exception) {
				}
			}
			foreach(string port in __main_al1){
				__main_lbcom.Items.Add("COM"+port);
			}
			if(__main_al1.Count==0){
				__main_lbcom.Items.Add("none found");
			}
			__main_frmscancomports.Show();
			__main_frmscancomports.BringToFront();
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_mnuscancom_click");
			return "";
		}
	}
}
}
