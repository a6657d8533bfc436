using System;
using System.Drawing;
namespace Dbasic {
// The Sun, Moon, planets, comets and asteroids, and Moon Check. The position subs work for
// the Julian date in jd and set ra, dec (geocentric, of date, radians), dist (from the Earth: AU, the
// Moon km) and rsun (from the Sun, AU). Planets come from mean orbital elements solved with Kepler's
// equation, the Moon from the main terms of its periodic series: one to three arcminutes for the
// Sun, planets and Moon within a few decades of 2000 (the most for Mars near opposition).
public partial class b4p {
	internal string var__main_dist="", var__main_rsun="";

	// Mean elements on the J2000 ecliptic at J2000 and their change per Julian century: a (AU), e, i,
	// mean longitude, longitude of perihelion, node (degrees). Rows: Mercury, Venus, the Earth-Moon
	// barycentre, Mars .. Neptune. Jupiter, Saturn and Uranus go with the terms of planetpert.
	static readonly double[,] planetel={
		{0.38709927,0.20563593,7.00497902,252.2503235,77.45779628,48.33076593,0.00000037,0.00001906,-0.00594749,149472.67411175,0.16047689,-0.12534081},
		{0.72333566,0.00677672,3.39467605,181.9790995,131.60246718,76.67984255,0.0000039,-0.00004107,-0.0007889,58517.81538729,0.00268329,-0.27769418},
		{1.00000261,0.01671123,-0.00001531,100.46457166,102.93768193,0,0.00000562,-0.00004392,-0.01294668,35999.37244981,0.32327364,0},
		{1.52371034,0.0933941,1.84969142,-4.55343205,-23.94362959,49.55953891,0.00001847,0.00007882,-0.00813131,19140.30268499,0.44441088,-0.29257343},
		{5.20256,0.04849801,1.303,34.35159,14.33197,100.4542,0,0.0001632302,-0.005686943,3034.9057,0.2150924,-0.3857621},
		{9.55475,0.05554599,2.4886,50.07455,93.05738,113.6634,0,-0.000346951,-0.003948353,1222.1135,0.56311,-0.5240968},
		{19.18171,0.04731801,0.7733,313.2699,170.6618,74.00052,-0.0005661375,0.0002721112,0.000693975,428.51503,0.2299618,-0.8864248},
		{30.06992276,0.00859048,1.77004347,-55.12002969,44.96476227,131.78422574,0.00026291,0.00005105,0.00035372,218.45945325,-0.32241464,-0.00508664}};
	// The largest perturbations of Jupiter, Saturn and Uranus by each other: row, multiples of the mean
	// anomalies of Jupiter, Saturn and Uranus, phase, amplitude in longitude and in latitude (degrees).
	static readonly double[,] planetpert={
		{4,2,-5,0,-67.6,-0.332,0},{4,2,-2,0,21,-0.056,0},{4,3,-5,0,21,0.042,0},{4,1,-2,0,0,-0.036,0},
		{4,1,-1,0,90,0.022,0},{4,2,-3,0,52,0.023,0},{4,1,-5,0,-69,-0.016,0},
		{5,2,-5,0,-67.6,0.812,0},{5,2,-4,0,88,-0.229,-0.02},{5,1,-2,0,-3,0.119,0},{5,2,-6,0,-69,0.046,0},
		{5,1,-3,0,32,0.014,0},{5,2,-6,0,-49,0,0.018},
		{6,0,1,-2,6,0.04,0},{6,0,1,-3,33,0.035,0},{6,1,0,-1,20,-0.015,0}};
	// Visual magnitude at unit distances and its change with the phase angle i: V + c1 x + c2 x^2 + c3 x^3,
	// x = i/100 degrees; by planetel's rows.
	static readonly double[,] planetmag={{-0.42,3.8,-2.73,2},{-4.4,0.09,2.39,-0.65},{0,0,0,0},{-1.52,1.6,0,0},
		{-9.4,0.5,0,0},{-8.88,0,0,0},{-7.19,0,0,0},{-6.87,0,0,0}};
	// The Moon's main periodic terms: multiples of D, M, M', F; longitude (1e-6 degrees) and distance (m).
	static readonly int[,] moonlr={
		{0,0,1,0,6288774,-20905355},{2,0,-1,0,1274027,-3699111},{2,0,0,0,658314,-2955968},{0,0,2,0,213618,-569925},
		{0,1,0,0,-185116,48888},{0,0,0,2,-114332,-3149},{2,0,-2,0,58793,246158},{2,-1,-1,0,57066,-152138},
		{2,0,1,0,53322,-170733},{2,-1,0,0,45758,-204586},{0,1,-1,0,-40923,-129620},{1,0,0,0,-34720,108743},
		{0,1,1,0,-30383,104755},{2,0,0,-2,15327,10321},{0,0,1,2,-12528,0},{0,0,1,-2,10980,79661},
		{4,0,-1,0,10675,-34782},{0,0,3,0,10034,-23210},{4,0,-2,0,8548,-21636},{2,1,-1,0,-7888,24208},
		{2,1,0,0,-6766,30824},{1,0,-1,0,-5163,-8379},{1,1,0,0,4987,-16675},{2,-1,1,0,4036,-12831},
		{2,0,2,0,3994,-10445},{4,0,0,0,3861,-11650},{2,0,-3,0,3665,14403}};
	// Latitude terms (1e-6 degrees).
	static readonly int[,] moonb={
		{0,0,0,1,5128122},{0,0,1,1,280602},{0,0,1,-1,277693},{2,0,0,-1,173237},{2,0,-1,1,55413},{2,0,-1,-1,46271},
		{2,0,0,1,32573},{0,0,2,1,17198},{2,0,1,-1,9266},{0,0,2,-1,8822},{2,-1,0,-1,8216},{2,0,-2,-1,4324},{2,0,1,1,4200}};
	const double gauss=0.01720209895, precession=1.3969713, lighttime=0.0057755;

	// Heliocentric x, y, z (AU, J2000 ecliptic) on an orbit of perihelion distance q, eccentricity e,
	// inclination, node and argument of perihelion (radians), dt days after the perihelion.
	private double[] __main_orbit(double q, double e, double inc, double node, double peri, double dt) {
		double x, y;
		if(e<1) {
			// Kepler's equation by Newton's method from the far side of the root, which converges for
			// any e below 1.
			double a=q/(1-e), m=__main_ang2(gauss*dt/Math.Pow(a,1.5)+Math.PI)-Math.PI, E=Math.PI*Math.Sign(m);
			for(int n=0;n<50;n++) E-=(E-e*Math.Sin(E)-m)/(1-e*Math.Cos(E));
			x=a*(Math.Cos(E)-e);
			y=a*Math.Sqrt(1-e*e)*Math.Sin(E);
		}
		else if(e>1) {
			double a=q/(e-1), m=gauss*dt/Math.Pow(a,1.5), H=Math.Sign(m)*Math.Log(2*Math.Abs(m)/e+1.8);
			for(int n=0;n<50;n++) H-=(e*Math.Sinh(H)-H-m)/(e*Math.Cosh(H)-1);
			x=a*(e-Math.Cosh(H));
			y=a*Math.Sqrt(e*e-1)*Math.Sinh(H);
		}
		else {
			// A parabola: Barker's equation s^3+3s=w in closed form, s the tangent of half the anomaly.
			double w=3*gauss*dt/Math.Sqrt(2*q*q*q), c=Math.Pow(w/2+Math.Sqrt(w*w/4+1),1d/3), s=c-1/c;
			x=q*(1-s*s);
			y=2*q*s;
		}
		double xo=x*Math.Cos(peri)-y*Math.Sin(peri), yo=x*Math.Sin(peri)+y*Math.Cos(peri);
		return new double[]{xo*Math.Cos(node)-yo*Math.Cos(inc)*Math.Sin(node), xo*Math.Sin(node)+yo*Math.Cos(inc)*Math.Cos(node), yo*Math.Sin(inc)};
	}

	// Heliocentric x, y, z of planetel's row p at jd.
	private double[] __main_planetxyz(int p, double jd) {
		double t=(jd-2451545)/36525, r=Math.PI/180;
		double[] el=new double[6], m=new double[3];
		for(int n=0;n<6;n++) el[n]=planetel[p,n]+planetel[p,n+6]*t;
		for(int n=0;n<3;n++) m[n]=(planetel[n+4,3]-planetel[n+4,4]+(planetel[n+4,9]-planetel[n+4,10])*t)*r;
		double[] v=__main_orbit(el[0]*(1-el[1]),el[1],el[2]*r,el[5]*r,(el[4]-el[5])*r,(el[3]-el[4])*r*Math.Pow(el[0],1.5)/gauss);
		double lon=Math.Atan2(v[1],v[0]), rv=Math.Sqrt(v[0]*v[0]+v[1]*v[1]+v[2]*v[2]), lat=Math.Asin(v[2]/rv);
		for(int n=0;n<planetpert.GetLength(0);n++) {
			if(planetpert[n,0]!=p) continue;
			double s=Math.Sin(planetpert[n,1]*m[0]+planetpert[n,2]*m[1]+planetpert[n,3]*m[2]+planetpert[n,4]*r);
			lon+=planetpert[n,5]*r*s;
			lat+=planetpert[n,6]*r*s;
		}
		return new double[]{rv*Math.Cos(lat)*Math.Cos(lon), rv*Math.Cos(lat)*Math.Sin(lon), rv*Math.Sin(lat)};
	}

	// Sets ra, dec, dist and rsun of the body whose heliocentric x, y, z the function gives for a Julian
	// date, seen from the Earth at jd where it was when its light left it.
	private void __main_geocentric(Func<double,double[]> body) {
		double jd=double.Parse(var__main_jd,cul), r=Math.PI/180;
		double[] e=__main_planetxyz(2,jd), p=body(jd);
		p=body(jd-lighttime*Math.Sqrt(Math.Pow(p[0]-e[0],2)+Math.Pow(p[1]-e[1],2)+Math.Pow(p[2]-e[2],2)));
		double x=p[0]-e[0], y=p[1]-e[1], z=p[2]-e[2];
		var__main_dist=Math.Sqrt(x*x+y*y+z*z).ToString(cul);
		var__main_rsun=Math.Sqrt(p[0]*p[0]+p[1]*p[1]+p[2]*p[2]).ToString(cul);
		// From the J2000 ecliptic to that of date by the general precession in longitude.
		__main_ecliptic2equator((Math.Atan2(y,x)+precession*r*(jd-2451545)/36525).ToString(cul),Math.Atan2(z,Math.Sqrt(x*x+y*y)).ToString(cul));
	}

	// The phase angle (Sun - body - Earth, radians) of the body last computed.
	private double __main_phaseangle() {
		double[] e=__main_planetxyz(2,double.Parse(var__main_jd,cul));
		double r=double.Parse(var__main_rsun,cul), d=double.Parse(var__main_dist,cul);
		return Math.Acos((r*r+d*d-e[0]*e[0]-e[1]*e[1]-e[2]*e[2])/(2*r*d));
	}

	private string __main_sunposition() {
		try {
			__main_geocentric(t => new double[3]);
			var__main_rsun=var__main_dist;
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_sunposition");
			return "";
		}
	}

	private string __main_mercuryposition() {
		try {
			__main_geocentric(t => __main_planetxyz(0,t));
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_mercuryposition");
			return "";
		}
	}

	private string __main_venusposition() {
		try {
			__main_geocentric(t => __main_planetxyz(1,t));
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_venusposition");
			return "";
		}
	}

	private string __main_marsposition() {
		try {
			__main_geocentric(t => __main_planetxyz(3,t));
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_marsposition");
			return "";
		}
	}

	private string __main_jupiterposition() {
		try {
			__main_geocentric(t => __main_planetxyz(4,t));
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_jupiterposition");
			return "";
		}
	}

	private string __main_saturnposition() {
		try {
			__main_geocentric(t => __main_planetxyz(5,t));
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_saturnposition");
			return "";
		}
	}

	private string __main_uranusposition() {
		try {
			__main_geocentric(t => __main_planetxyz(6,t));
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_uranusposition");
			return "";
		}
	}

	private string __main_neptuneposition() {
		try {
			__main_geocentric(t => __main_planetxyz(7,t));
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_neptuneposition");
			return "";
		}
	}

	// The Moon's geocentric ecliptic longitude and latitude of date (radians) and distance (km) at jd.
	private double[] __main_moonecl(double jd) {
		double t=(jd-2451545)/36525, r=Math.PI/180;
		double[] arg={297.8501921+445267.1114034*t, 357.5291092+35999.0502909*t, 134.9633964+477198.8675055*t, 93.272095+483202.0175233*t};
		double l=218.3164477+481267.88123421*t, b=0, d=385000.56;
		for(int n=0;n<moonlr.GetLength(0);n++) {
			double a=(moonlr[n,0]*arg[0]+moonlr[n,1]*arg[1]+moonlr[n,2]*arg[2]+moonlr[n,3]*arg[3])*r;
			l+=moonlr[n,4]*1e-6*Math.Sin(a);
			d+=moonlr[n,5]*1e-3*Math.Cos(a);
		}
		for(int n=0;n<moonb.GetLength(0);n++) b+=moonb[n,4]*1e-6*Math.Sin((moonb[n,0]*arg[0]+moonb[n,1]*arg[1]+moonb[n,2]*arg[2]+moonb[n,3]*arg[3])*r);
		return new double[]{l*r, b*r, d};
	}

	private string __main_moonposition() {
		try {
			double[] m=__main_moonecl(double.Parse(var__main_jd,cul)), e=__main_planetxyz(2,double.Parse(var__main_jd,cul));
			__main_ecliptic2equator(m[0].ToString(cul),m[1].ToString(cul));
			var__main_dist=m[2].ToString(cul);
			var__main_rsun=Math.Sqrt(e[0]*e[0]+e[1]*e[1]+e[2]*e[2]).ToString(cul);
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_moonposition");
			return "";
		}
	}


	// The Moon's elongation from the Sun in longitude at jd, radians 0..2pi: 0 new, pi full.
	private double __main_moonelong(double jd) {
		double[] e=__main_planetxyz(2,jd);
		return __main_ang2(__main_moonecl(jd)[0]-Math.Atan2(-e[1],-e[0])-precession*Math.PI/180*(jd-2451545)/36525);
	}

	// The first Julian date after (dir 1) or before (dir -1) jd when the elongation is target (radians),
	// from the mean rate at which the Moon gains on the Sun, then corrected.
	private double __main_moonphasejd(double jd, double target, int dir) {
		const double rate=12.1907*Math.PI/180;
		double t=jd+dir*__main_ang2(dir*(target-__main_moonelong(jd)))/rate;
		for(int n=0;n<8;n++) t+=(__main_ang2(target-__main_moonelong(t)+Math.PI)-Math.PI)/rate;
		return t;
	}

	private string __main_mnumoon_click() {
		try {
			__main_juliandate();
			__main_moonreport();
			__main_frmmoon.Show();
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_mnumoon_click");
			return "";
		}
	}

	// Fills frmmoon for the Julian date in jd and the local sidereal time in sl: phase, RA/Dec, Alt/Az,
	// the next new and full moon, and the lit part drawn right of labmoon.
	private void __main_moonreport() {
		double jd=double.Parse(var__main_jd,cul), el=__main_moonelong(jd), r=Math.PI/180;
		string[] names={"New Moon","Waxing Crescent","First Quarter","Waxing Gibbous","Full Moon","Waning Gibbous","Last Quarter","Waning Crescent"};
		__main_moonposition();
		// The cosine of the Moon's angle from the Sun; the phase angle is close to 180 degrees less.
		double c=Math.Cos(__main_moonecl(jd)[1])*Math.Cos(el);
		string ra=var__main_ra, dec=var__main_dec, az=__main_azimuth((double.Parse(var__main_sl,cul)*r-double.Parse(ra,cul)).ToString(cul),dec);
		// Seen from the site rather than the Earth's centre the Moon stands up to a degree lower.
		double alt=double.Parse(var__main_alt,cul);
		alt-=Math.Asin(6378.14/double.Parse(var__main_dist,cul)*Math.Cos(alt));
		__main_labmoon.Text=names[(int)(el/r/45+0.5)%8]+"\r\nIlluminated: "+Math.Round(50*(1-c)).ToString(cul)+"%\r\nAge: "+(jd-__main_moonphasejd(jd,0,-1)).ToString("0.0",cul)+" days\r\n\r\nRA: "+__main_degreera(ra)+"\r\nDec: "+__main_degreede(dec)+"\r\nAlt: "+__main_degreede(alt.ToString(cul))+"\r\nAz: "+__main_gps2degrees(az);
		__main_labnewmoon.Text="Next New Moon:\r\n"+__main_jddatetime(__main_moonphasejd(jd,0,1).ToString(cul));
		__main_labfullmoon.Text="Next Full Moon:\r\n"+__main_jddatetime(__main_moonphasejd(jd,Math.PI,1).ToString(cul));
		// The bright limb faces the Sun: on the right while waxing, seen from the north; the terminator
		// is half an ellipse.
		Graphics g=__main_frmmoon.graphics;
		float x=182, y=100, rr=45;
		double side=((el<Math.PI) ? 1 : -1)*((double.Parse(var__main_gb,cul)<0) ? -1 : 1);
		PointF[] lit=new PointF[42];
		for(int n=0;n<=20;n++) {
			double a=(n/20d-0.5)*Math.PI;
			lit[n]=new PointF((float)(x+side*rr*Math.Cos(a)),(float)(y+rr*Math.Sin(a)));
			lit[41-n]=new PointF((float)(x+side*rr*Math.Cos(a)*c),(float)(y+rr*Math.Sin(a)));
		}
		g.FillRectangle(new SolidBrush(__main_frmmoon.BackColor),125,30,115,140);
		g.FillEllipse(new SolidBrush(Color.FromArgb(48,48,48)),x-rr,y-rr,2*rr,2*rr);
		g.FillPolygon(new SolidBrush(Color.FromArgb(255,255,210)),lit);
		__main_frmmoon.Refresh();
	}
	// Computes the place of planet i (its number from the Sun) for jd, as its position sub does, and
	// returns its visual magnitude.
	private string __main_magnitudes(string i) {
		try {
			int p=int.Parse(i,cul)-1;
			__main_geocentric(t => __main_planetxyz(p,t));
			double x=__main_phaseangle()*180/Math.PI/100;
			double mag=planetmag[p,0]+5*Math.Log10(double.Parse(var__main_rsun,cul)*double.Parse(var__main_dist,cul))+x*(planetmag[p,1]+x*(planetmag[p,2]+x*planetmag[p,3]));
			if(p==5) {
				// Saturn's rings by the Earth's latitude above them, from the pole of Saturn (J2000).
				double pa=40.589*Math.PI/180, pd=83.537*Math.PI/180, ra=double.Parse(var__main_ra,cul), dec=double.Parse(var__main_dec,cul);
				double sb=Math.Abs(Math.Sin(pd)*Math.Sin(dec)+Math.Cos(pd)*Math.Cos(dec)*Math.Cos(pa-ra));
				mag+=-2.6*sb+1.25*sb*sb;
			}
			return Math.Round(mag,1).ToString(cul);
		}
		catch (Exception ex) {
			ShowError(ex,"__main_magnitudes");
			return "";
		}
	}

	// Position for jd of a comet (kind "0", row name,T,q,e,i,node,peri) or an asteroid (kind "1", row
	// name,epoch,a,e,i,node,peri,M,H,G); an asteroid's magnitude is returned from H and G.
	private string __main_keplerorbitcomet(string row, string kind) {
		try {
			string[] f=row.Split(',');
			double[] v=new double[f.Length];
			for(int n=1;n<f.Length;n++) v[n]=double.Parse(f[n],cul);
			double r=Math.PI/180, q=v[2], tp=v[1];
			if(kind=="1") {
				// The perihelion time from the mean anomaly at the epoch.
				q=v[2]*(1-v[3]);
				tp=v[1]-v[7]*r*Math.Pow(v[2],1.5)/gauss;
			}
			__main_geocentric(t => __main_orbit(q,v[3],v[4]*r,v[5]*r,v[6]*r,t-tp));
			if(kind!="1") return "";
			double h=Math.Tan(__main_phaseangle()/2);
			double phi=(1-v[9])*Math.Exp(-3.33*Math.Pow(h,0.63))+v[9]*Math.Exp(-1.87*Math.Pow(h,1.22));
			return Math.Round(v[8]+5*Math.Log10(double.Parse(var__main_rsun,cul)*double.Parse(var__main_dist,cul))-2.5*Math.Log10(phi),1).ToString(cul);
		}
		catch (Exception ex) {
			ShowError(ex,"__main_keplerorbitcomet");
			return "";
		}
	}
}
}
