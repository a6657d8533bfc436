/*
 * Holds the shared state that the other methods of the partial class read and write: the library
 * objects, the globals kept as invariant-culture strings, and the form controls. Methods pass
 * results through these string fields and do not return them, and callers parse them back with
 * cul. The order of calls matters: __main_juliandate writes jd and sl, so __main_checkaltitude and
 * the Par Ang view call it before they read sl. __main_galilean then overwrites jd with the form's
 * own time.
 */
using System.Collections;
using Dbasic.EnhancedControls;
namespace Dbasic {
// The fields of the controls and objects that initialize() builds, the library objects and the shared
// globals; the globals and objects of one job group stand in the file of that group.
public partial class b4p {
	// The library objects, made in app_start.
	internal Serial __main_serial1, __main_serial2;
	/// <summary>
	/// Its Backlight follows the check of mnubacklight, which __main_mnubacklight_click toggles.
	/// </summary>
	internal Hardware __main_dz;
	internal NotifyIconObject __main_ni;
	// Globals, invariant-culture text: rad is pi/180; gl, gb (the site's longitude east positive and
	// latitude north positive) and sl (local sidereal time) in degrees; zt in hours; jd a Julian date
	// (UT); alt, ra and dec in radians.
	internal string var__main_rad="", var__main_gl="0", var__main_gb="0", var__main_zt="0", var__main_sv="0", var__main_jd="", var__main_sl="";
	/// <summary>
	/// These are outputs that a caller reads right after a call: __main_azimuth writes alt, and
	/// __main_getneweqtcoordinates, __main_azimuth2equatorial and __main_ecliptic2equator write ra
	/// and dec. Any such call in between replaces them.
	/// </summary>
	internal string var__main_alt="", var__main_ra="", var__main_dec="";
	/// <summary>
	/// lastobject names the object in the below-horizon message of __main_buttslew_click.
	/// </summary>
	internal string var__main_m_scope="", var__main_m_ver="", var__main_lastobject="", var__main_currow="-1";
	// Settings.
	internal string var__main_site="0", var__main_scopeport="1", var__main_trackmode="1";
	internal string[] var__main_models, var__main_testdesc, var__main_testlen;
	internal ArrayList __main_imagelist1, __main_al1, __main_imagelist4, __main_imagelist3;
	internal CEnhancedCombo __main_loccmbhemlat, __main_loccmbhemlon, __main_cmbgpsport, __main_cmbgpsrate, __main_cmbtrackmode, __main_cmbscopeport;
	internal CEnhancedCombo __main_cmbtestbox, __main_cmbobjconst, __main_cmbobjgroup;
	/// <summary>
	/// __main_galilean draws on frmgalilean's graphics and then calls Refresh; closing it shows
	/// frmobjects again.
	/// </summary>
	internal CEnhancedForm __main_frmbinary, __main_frmmoon, __main_frmscancomports, __main_frmabout, __main_frmgalilean, __main_frmpolar;
	internal CEnhancedForm __main_frmlocation, __main_frmnexstar, __main_frmobjects;
	internal CEnhancedImage __main_imggmdata, __main_imgpolchart;
	internal CEnhancedImageButton __main_imagebutton128, __main_imagebutton127, __main_imagebutton130, __main_buttgmnew, __main_buttgmcas, __main_buttgmref;
	/// <summary>
	/// buttgmtilt is enabled only in the Edge view, and __main_gmwhite paints its colours from
	/// gmtilt.
	/// </summary>
	internal CEnhancedImageButton __main_buttgmbin, __main_buttgmnow, __main_buttgmtilt, __main_buttgmedge, __main_buttgmorbit, __main_imagebutton133;
	internal CEnhancedImageButton __main_buttpollabel, __main_buttpolflip, __main_buttpolhor, __main_buttpoleqt, __main_imagebutton126, __main_locbuttkml;
	internal CEnhancedImageButton __main_locbuttsat, __main_buttsearchgpsport, __main_locbuttscope, __main_locbuttprev, __main_locbuttnext, __main_buttopengps;
	internal CEnhancedImageButton __main_locbuttdelete, __main_locbuttsave, __main_locbuttadd, __main_imgbuttup, __main_imgbuttsetup, __main_buttgoto;
	internal CEnhancedImageButton __main_buttlocation, __main_buttopenscope, __main_imagebutton135, __main_imgbuttdown, __main_imgbuttright, __main_imgbuttstop;
	internal CEnhancedImageButton __main_imgbuttleft, __main_buttreadsid, __main_buttreadgeo, __main_buttreadhor, __main_butttestexec, __main_buttreadtime;
	/// <summary>
	/// buttspiralstop's Visible is the spiral's run flag: __main_spiral keeps slewing while it is
	/// visible and stops the leg once it is hidden.
	/// </summary>
	internal CEnhancedImageButton __main_buttreadeqt, __main_buttspiralstop, __main_imgbuttgoto, __main_buttslew, __main_buttabort, __main_buttsync;
	internal CEnhancedImageButton __main_buttspiral, __main_buttobjinfo, __main_buttobjsort, __main_buttobjfilteroff;
	/// <summary>
	/// __main_gmoptic sets laboptic.Left to 25+50*optic, so optic 2 puts it at 125, under the cas
	/// button.
	/// </summary>
	internal CEnhancedLabel __main_labfullmoon, __main_labnewmoon, __main_labmoon, __main_lababout, __main_laboptic, __main_labgmdata;
	internal CEnhancedLabel __main_label171, __main_label135, __main_label136, __main_label141, __main_label142, __main_label143;
	internal CEnhancedLabel __main_label137, __main_label144, __main_label145, __main_label146, __main_label139, __main_label140;
	/// <summary>
	/// After each hardware key, labratev and labrateh show the values of numratev and numrateh.
	/// </summary>
	internal CEnhancedLabel __main_label138, __main_labratev, __main_labrateh, __main_label197, __main_label195, __main_label196;
	internal CEnhancedLabel __main_label198, __main_label199, __main_labobj, __main_label115;
	internal CEnhancedListBox __main_lbcom;
	internal CEnhancedMenu __main_mnupolchart, __main_mnufile, __main_mnuabout, __main_mnuregister, __main_mnuupdate, __main_mnusep0;
	internal CEnhancedMenu __main_mnuminimize, __main_mnuexit, __main_mnucontrol, __main_mnusettings, __main_mnurepair, __main_mnusep1;
	internal CEnhancedMenu __main_mnureturn, __main_mnuslewsouth, __main_mnusep2, __main_mnubacklight, __main_mnuscancom, __main_mnusep3;
	internal CEnhancedMenu __main_mnusystest, __main_mnuwhatsup, __main_mnumoon, __main_mnupolar, __main_mnumenu, __main_mnugalilean;
	internal CEnhancedMenu __main_mnubingrid, __main_mnusep10, __main_mnuonlineupdate;
	internal CEnhancedNumUpDown __main_locnumlatdeg, __main_locnumlatmin, __main_locnumlatsec, __main_locnumlondeg, __main_locnumlonmin, __main_locnumlonsec;
	/// <summary>
	/// The hardware keys step numratev and numrateh by one and clamp them to their Minimum and
	/// Maximum. __main_spiral reads numspiralrate once, when the spiral starts.
	/// </summary>
	internal CEnhancedNumUpDown __main_locnumzt, __main_locnumztdec, __main_locnumsv, __main_numratev, __main_numrateh, __main_numspiralrate;
	/// <summary>
	/// pangmdata opens on a tap within 12 pixels of a moon and closes when imggmdata is clicked or
	/// the form closes.
	/// </summary>
	internal CEnhancedPanel __main_pangmdata, __main_pantest;
	/// <summary>
	/// __main_buttslew_click does nothing when tblobj's current row is not below the filtered
	/// view's count.
	/// </summary>
	internal CEnhancedTable __main_tblpol, __main_tblloc, __main_tblobj;
	internal CEnhancedTextBox __main_loctxtname, __main_labtestcmd, __main_txtobjinfo;
	internal CEnhancedTimer __main_timer1, __main_timerreg;
}
}
