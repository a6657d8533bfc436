using System;
using System.IO;
using System.Net;
using Microsoft.Win32;
namespace Dbasic {
// Registration, Download CAB, Online Update.
public partial class b4p {
	// The update address (setting UpdateURL), ending in "/".
	internal string var__main_updateurl="";

	// The key under HKEY_CURRENT_USER that keeps the registration key.
	private string __main_registerpath() {
		try {
			return "Software\\PNSC";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_registerpath");
			return "";
		}
	}

	// Unregistered, the title says so and timerreg reminds once a minute; so it stays unless the check
	// takes the stored key, whatever is stored and whatever fails.
	private string __main_registration() {
		try {
			__main_frmnexstar.Text="PNSC (unregistered)";
			__main_timerreg.Enabled=true;
			RegistryKey reg=Registry.CurrentUser.OpenSubKey(__main_registerpath());
			// A value of another type is a key that the check refuses.
			if(KeyCheck.Valid((reg==null) ? "" : Convert.ToString(reg.GetValue("Key",""),cul))){
				__main_frmnexstar.Text="PNSC";
				__main_timerreg.Enabled=false;
			}
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_registration");
			return "";
		}
	}

	private string __main_timerreg_tick() {
		try {
			((int)(System.Windows.Forms.MessageBox.Show("This copy of PNSC is not registered. Enter your key under Program, Register.", " Registration", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button1))).ToString(cul);
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_timerreg_tick");
			return "";
		}
	}

	// The key is stored only when the check takes it.
	private string __main_mnuregister_click() {
		try {
			string key=Microsoft.VisualBasic.Interaction.InputBox("Registration key:", " Register", "", -1, -1);
			// Cancel gives an empty key.
			if(key=="") return "";
			if(!KeyCheck.Valid(key)){
				((int)(System.Windows.Forms.MessageBox.Show("This key is not valid.", " Register", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1))).ToString(cul);
				return "";
			}
			Registry.CurrentUser.CreateSubKey(__main_registerpath()).SetValue("Key", key);
			__main_registration();
			((int)(System.Windows.Forms.MessageBox.Show("Thank you for registering.", " Register", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button1))).ToString(cul);
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_mnuregister_click");
			return "";
		}
	}

	private string __main_mnuupdate_click() {
		try {
			byte[] data=__main_download("PNSC.cab"," Download CAB");
			if(data==null) return "";
			System.Windows.Forms.MessageBox.Show("PNSC.cab saved in "+Directory.GetCurrentDirectory()+" ("+data.Length.ToString(cul)+" bytes).", " Download CAB", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button1);
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_mnuupdate_click");
			return "";
		}
	}

	// The newer comet elements replace the local file; the table is filled again from it.
	private string __main_mnuonlineupdate_click() {
		try {
			if(__main_download("comets.csv"," Online Update")==null) return "";
			__main_updateobjects();
			System.Windows.Forms.MessageBox.Show("Comet elements updated.", " Online Update", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button1);
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_mnuonlineupdate_click");
			return "";
		}
	}

	// Fetches a file from the update address into the working folder; a file is replaced only
	// after it arrived whole. A failure is a message under the job's title, and null.
	private byte[] __main_download(string file, string title) {
		try {
			byte[] data=new WebClient().DownloadData(new Uri(var__main_updateurl+file));
			File.WriteAllBytes(file, data);
			return data;
		}
		catch (Exception ex) when (ex is WebException || ex is UriFormatException) {
			System.Windows.Forms.MessageBox.Show("Download of "+file+" from "+var__main_updateurl+" failed:\r\n"+ex.Message, title, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
			return null;
		}
	}
}
}
