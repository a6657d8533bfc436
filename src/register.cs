using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Microsoft.Win32;
namespace Dbasic {
// Job group K: registration, Download CAB, Online Update.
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

	// Unregistered, the title says so and timerreg reminds once a minute.
	private string __main_registration() {
		try {
			RegistryKey reg=Registry.CurrentUser.OpenSubKey(__main_registerpath());
			bool valid=KeyCheck.Valid((reg==null) ? "" : (string)reg.GetValue("Key",""));
			__main_frmnexstar.Text=valid ? "PNSC" : "PNSC (unregistered)";
			__main_timerreg.Enabled=!valid;
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_registration");
			return "";
		}
	}

	private string __main_timerreg_tick() {
		try {
			MessageBox.Show("This copy of PNSC is not registered. Enter your key under Program, Register.", " Registration", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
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
				MessageBox.Show("This key is not valid.", " Register", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				return "";
			}
			Registry.CurrentUser.CreateSubKey(__main_registerpath()).SetValue("Key", key);
			__main_registration();
			MessageBox.Show("Thank you for registering.", " Register", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_mnuregister_click");
			return "";
		}
	}

	private string __main_mnuupdate_click() {
		try {
			byte[] data=__main_download("PNSC.cab");
			if(data==null) return "";
			MessageBox.Show("PNSC.cab saved in "+Directory.GetCurrentDirectory()+" ("+data.Length.ToString(cul)+" bytes).", " Download CAB", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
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
			if(__main_download("comets.csv")==null) return "";
			__main_updateobjects();
			MessageBox.Show("Comet elements updated.", " Online Update", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_mnuonlineupdate_click");
			return "";
		}
	}

	// Fetches a file from the update address into the working folder; a file is replaced only
	// after it arrived whole. A failure is a message and null.
	byte[] __main_download(string file) {
		try {
			byte[] data=new WebClient().DownloadData(var__main_updateurl+file);
			File.WriteAllBytes(file, data);
			return data;
		}
		catch (WebException ex) {
			MessageBox.Show("Download of "+file+" from "+var__main_updateurl+" failed:\r\n"+ex.Message, " Online Update", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			return null;
		}
	}
}
}
