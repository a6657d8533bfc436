using System;
using System.Windows.Forms;
namespace Dbasic {
// Operating Status and the helpers of time and coordinates. Angles are radians unless a
// name says degrees; the site is gl (east positive) and gb (north positive) in degrees.
public partial class b4p {

	private string __main_mnusystest_click() {
		try {
			System.Windows.Forms.MessageBox.Show(__main_getstatus(), " Operating Status", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button1);
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_mnusystest_click");
			return "";
		}
	}

	// Julian date (UT) of now into jd, and the local sidereal time in degrees into sl.
	private string __main_juliandate() {
		try {
			double jd=(DateTime.UtcNow-new DateTime(2000,1,1,12,0,0,DateTimeKind.Utc)).TotalDays+2451545d;
			double t=(jd-2451545d)/36525d;
			double gmst=280.46061837d+360.98564736629d*(jd-2451545d)+0.000387933d*t*t-t*t*t/38710000d;
			var__main_jd=jd.ToString(cul);
			var__main_sl=(((gmst+double.Parse(var__main_gl,cul))%360d+360d)%360d).ToString(cul);
			return var__main_jd;
		}
		catch (Exception ex) {
			ShowError(ex,"__main_juliandate");
			return "";
		}
	}

	// Local date and time of a Julian date, with the site's zone and daylight saving.
	private string __main_jddatetime(string jd) {
		try {
			double local=double.Parse(jd,cul)+(double.Parse(var__main_zt,cul)+double.Parse(var__main_sv,cul))/24d;
			return new DateTime(2000,1,1,12,0,0).AddSeconds(Math.Round((local-2451545d)*86400d)).ToString("yyyy-MM-dd HH:mm",cul);
		}
		catch (Exception ex) {
			ShowError(ex,"__main_jddatetime");
			return "";
		}
	}

	// Degrees as hours, minutes and seconds of time, "hh:mm:ss".
	private string __main_degreetime(string deg) {
		try {
			double d=double.Parse(deg,cul);
			long s=(long)Math.Round(Math.Abs(d)/15d*3600d)%86400;
			return ((d<0) ? "-" : "")+(s/3600).ToString("00",cul)+":"+(s/60%60).ToString("00",cul)+":"+(s%60).ToString("00",cul);
		}
		catch (Exception ex) {
			ShowError(ex,"__main_degreetime");
			return "";
		}
	}

	private string __main_radian2time(string r) {
		try {
			return __main_degreetime((double.Parse(r,cul)*180d/Math.PI).ToString(cul));
		}
		catch (Exception ex) {
			ShowError(ex,"__main_radian2time");
			return "";
		}
	}

	private string __main_hours2hhmm(string h) {
		try {
			double hours=double.Parse(h,cul);
			long m=(long)Math.Round(Math.Abs(hours)*60d);
			return ((hours<0) ? "-" : "")+(m/60).ToString("00",cul)+":"+(m%60).ToString("00",cul);
		}
		catch (Exception ex) {
			ShowError(ex,"__main_hours2hhmm");
			return "";
		}
	}

	// Right ascension in radians as "hh:mm:ss", within 0 to 24 hours.
	private string __main_degreera(string ra) {
		try {
			return __main_radian2time(__main_ang(ra));
		}
		catch (Exception ex) {
			ShowError(ex,"__main_degreera");
			return "";
		}
	}

	// Declination in radians as "+dd°mm'ss"", always signed.
	private string __main_degreede(string dec) {
		try {
			double d=double.Parse(dec,cul);
			return ((d<0) ? "-" : "+")+__main_gps2degrees(Math.Abs(d).ToString(cul));
		}
		catch (Exception ex) {
			ShowError(ex,"__main_degreede");
			return "";
		}
	}

	// An angle in radians as "dd°mm'ss"".
	private string __main_gps2degrees(string r) {
		try {
			double d=double.Parse(r,cul)*180d/Math.PI;
			long s=(long)Math.Round(Math.Abs(d)*3600d);
			return ((d<0) ? "-" : "")+(s/3600).ToString("00",cul)+"°"+(s/60%60).ToString("00",cul)+"'"+(s%60).ToString("00",cul)+"\"";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_gps2degrees");
			return "";
		}
	}

	// The angle reduced to 0..2pi.
	private string __main_ang(string x) {
		try {
			return __main_ang2(double.Parse(x,cul)).ToString(cul);
		}
		catch (Exception ex) {
			ShowError(ex,"__main_ang");
			return "";
		}
	}

	private double __main_ang2(double x) {
		x%=2d*Math.PI;
		return (x<0) ? x+2d*Math.PI : x;
	}

	// The angle reduced to -pi..pi.
	private string __main_pai(string x) {
		try {
			double a=__main_ang2(double.Parse(x,cul));
			return ((a>Math.PI) ? a-2d*Math.PI : a).ToString(cul);
		}
		catch (Exception ex) {
			ShowError(ex,"__main_pai");
			return "";
		}
	}

	// The arctangent of y/x in the quadrant of (x, y), 0..2pi.
	private string __main_atnq(string y, string x) {
		try {
			return __main_ang2(Math.Atan2(double.Parse(y,cul),double.Parse(x,cul))).ToString(cul);
		}
		catch (Exception ex) {
			ShowError(ex,"__main_atnq");
			return "";
		}
	}

	private string __main_hrs(string r) {
		try {
			return (double.Parse(r,cul)*12d/Math.PI).ToString(cul);
		}
		catch (Exception ex) {
			ShowError(ex,"__main_hrs");
			return "";
		}
	}

	// Azimuth (from north through east) of hour angle ha and declination dec at the site; the
	// altitude goes into alt.
	private string __main_azimuth(string ha, string dec) {
		try {
			double h=double.Parse(ha,cul), d=double.Parse(dec,cul), phi=double.Parse(var__main_gb,cul)*Math.PI/180d;
			var__main_alt=Math.Asin(Math.Sin(phi)*Math.Sin(d)+Math.Cos(phi)*Math.Cos(d)*Math.Cos(h)).ToString(cul);
			return __main_atnq((-Math.Cos(d)*Math.Sin(h)).ToString(cul),(Math.Sin(d)*Math.Cos(phi)-Math.Cos(d)*Math.Cos(h)*Math.Sin(phi)).ToString(cul));
		}
		catch (Exception ex) {
			ShowError(ex,"__main_azimuth");
			return "";
		}
	}

	// Azimuth and altitude at local sidereal time lst into ra and dec.
	private string __main_azimuth2equatorial(string az, string alt, string lst) {
		try {
			double a=double.Parse(az,cul), h=double.Parse(alt,cul), phi=double.Parse(var__main_gb,cul)*Math.PI/180d;
			var__main_dec=Math.Asin(Math.Sin(phi)*Math.Sin(h)+Math.Cos(phi)*Math.Cos(h)*Math.Cos(a)).ToString(cul);
			double hourangle=Math.Atan2(-Math.Sin(a)*Math.Cos(h),Math.Cos(phi)*Math.Sin(h)-Math.Sin(phi)*Math.Cos(h)*Math.Cos(a));
			var__main_ra=__main_ang2(double.Parse(lst,cul)-hourangle).ToString(cul);
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_azimuth2equatorial");
			return "";
		}
	}

	// Ecliptic longitude and latitude of date into ra and dec.
	private string __main_ecliptic2equator(string lambda, string beta) {
		try {
			double l=double.Parse(lambda,cul), b=double.Parse(beta,cul);
			double eps=(23.439291d-0.0130042d*(double.Parse(var__main_jd,cul)-2451545d)/36525d)*Math.PI/180d;
			var__main_ra=__main_atnq((Math.Sin(l)*Math.Cos(eps)-Math.Tan(b)*Math.Sin(eps)).ToString(cul),Math.Cos(l).ToString(cul));
			var__main_dec=Math.Asin(Math.Sin(b)*Math.Cos(eps)+Math.Cos(b)*Math.Sin(eps)*Math.Sin(l)).ToString(cul);
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_ecliptic2equator");
			return "";
		}
	}

	private string __main_parallacticangle(string ha, string dec) {
		try {
			double h=double.Parse(ha,cul), d=double.Parse(dec,cul), phi=double.Parse(var__main_gb,cul)*Math.PI/180d;
			return Math.Atan2(Math.Sin(h),Math.Tan(phi)*Math.Cos(d)-Math.Sin(d)*Math.Cos(h)).ToString(cul);
		}
		catch (Exception ex) {
			ShowError(ex,"__main_parallacticangle");
			return "";
		}
	}

	// "true" when ra, dec is above the horizon of the site now.
	private string __main_checkaltitude(string ra, string dec) {
		try {
			__main_juliandate();
			__main_azimuth((double.Parse(var__main_sl,cul)*Math.PI/180d-double.Parse(ra,cul)).ToString(cul),dec);
			return (double.Parse(var__main_alt,cul)>0) ? "true" : "false";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_checkaltitude");
			return "";
		}
	}
}
}
