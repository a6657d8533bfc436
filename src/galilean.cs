using System;
using System.Drawing;
namespace Dbasic {
// The Galilean moons (frmgalilean, from the frmobjects menu). Positions by the usual
// low-precision theory of the four moons; the drawing is centred on Jupiter at (120, 137).
public partial class b4p {
	// The form's own time (a Julian date, UT) that the keys step; the view "edge" or "orbit", the
	// parallactic-angle turn of the Edge view on or off; the optic "0" binoculars, "1" refractor,
	// "2" SCT, "3" Newtonian (setting Optics).
	internal string var__main_gmjd="", var__main_gmview="edge", var__main_gmtilt="false", var__main_optics="0";
	// Of the last drawing: each moon's offset from Jupiter east and north on the sky in Jupiter
	// radii, and its place on the form in pixels.
	internal string var__main_gmmoons="", var__main_gmxy="";
	static readonly string[] gmnames={"Io","Europa","Ganymede","Callisto"};
	static readonly Font gmfont=new Font(FontFamily.GenericSansSerif,7.5f);
	static readonly Brush gmorange=new SolidBrush(Color.FromArgb(-32768));

	private string __main_mnugalilean_click() {
		try {
			__main_gmoptic(int.Parse(var__main_optics,cul));
			__main_frmgalilean.Show();
			__main_frmgalilean.BringToFront();
			__main_buttgmnow_click();
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_mnugalilean_click");
			return "";
		}
	}

	// The four moons for the Julian date jd: for each X (west), Y (north of Jupiter's equator) and Z
	// (toward the Earth) in Jupiter radii, then the central meridian in System II in degrees. The
	// theory holds the Earth-Jupiter geometry it needs, the distance for the light time too.
	private double[] __main_galileanxyz(double jd) {
		double r=Math.PI/180d, d=jd-2451545d;
		double v=(172.74+0.00111588*d)*r, m=(357.529+0.9856003*d)*r;
		double n=(20.02+0.0830853*d+0.329*Math.Sin(v))*r, j=(66.115+0.9025179*d-0.329*Math.Sin(v))*r;
		double b=(5.555*Math.Sin(n)+0.168*Math.Sin(2*n))*r, k=j+(1.915*Math.Sin(m)+0.02*Math.Sin(2*m))*r-b;
		double re=1.00014-0.01671*Math.Cos(m)-0.00014*Math.Cos(2*m), rj=5.20872-0.25208*Math.Cos(n)-0.00611*Math.Cos(2*n);
		double dist=Math.Sqrt(rj*rj+re*re-2*rj*re*Math.Cos(k)), psi=Math.Asin(re/dist*Math.Sin(k)), t=d-dist/173d;
		double l=(34.35+0.083091*d+0.329*Math.Sin(v))*r+b;
		// The Jovicentric declination of the Earth.
		double de=(3.12*Math.Sin(l+42.8*r)-2.22*Math.Sin(psi)*Math.Cos(l+22*r)-1.3*(rj-dist)/dist*Math.Sin(l-100.5*r))*r;
		double[] u={163.8069+203.4058646*t,358.414+101.2916335*t,5.7176+50.234518*t,224.8092+21.48798*t};
		for(int i=0;i<4;i++) u[i]=u[i]*r+psi-b;
		double g=(331.18+50.310482*t)*r, h=(87.45+21.569231*t)*r, a=2*(u[0]-u[1]), c=2*(u[1]-u[2]);
		// The main perturbations of the longitudes and radii.
		double[] du={0.473*Math.Sin(a),1.065*Math.Sin(c),0.165*Math.Sin(g),0.843*Math.Sin(h)};
		double[] ru={5.9057-0.0244*Math.Cos(a),9.3966-0.0882*Math.Cos(c),14.9883-0.0216*Math.Cos(g),26.3627-0.1939*Math.Cos(h)};
		double[] xyz=new double[13];
		for(int i=0;i<4;i++){
			double w=u[i]+du[i]*r;
			xyz[3*i]=ru[i]*Math.Sin(w);
			xyz[3*i+1]=-ru[i]*Math.Cos(w)*Math.Sin(de);
			xyz[3*i+2]=ru[i]*Math.Cos(w);
		}
		xyz[12]=((187.23+870.1869088*t+(psi-b)/r)%360d+360d)%360d;
		return xyz;
	}

	// Draws the moons for the form's time in the chosen view and optic, with the date and time and
	// the next transit of the Great Red Spot.
	private string __main_galilean() {
		try {
			double rad=Math.PI/180d, jd=double.Parse(var__main_gmjd,cul);
			double[] m=__main_galileanxyz(jd);
			bool orbit=var__main_gmview=="orbit";
			int optic=int.Parse(var__main_optics,cul);
			// Binoculars show north up and east left; a diagonal mirrors east and west; a Newtonian
			// turns the view by 180 degrees.
			double sx=(optic==0) ? 1 : -1, sy=(optic==3) ? 1 : -1, q=0, s=orbit ? 3.2 : 4, lst=0;
			bool tilt=var__main_gmtilt=="true";
			if(tilt){
				// The hour angle at the form's time, from the sidereal time of now.
				__main_juliandate();
				lst=(double.Parse(var__main_sl,cul)+(jd-double.Parse(var__main_jd,cul))*360.98564736629d)*rad;
			}
			var__main_jd=var__main_gmjd;
			__main_jupiterposition();
			double ra=double.Parse(var__main_ra,cul), dec=double.Parse(var__main_dec,cul), a0=268.057*rad, d0=64.495*rad;
			if(tilt) q=double.Parse(__main_parallacticangle((lst-ra).ToString(cul),var__main_dec),cul);
			// The position angle of Jupiter's north pole (pole of J2000; the precession since is
			// left out) turns the moons from Jupiter's equator onto the sky.
			double p=Math.Atan2(Math.Cos(d0)*Math.Sin(a0-ra),Math.Sin(d0)*Math.Cos(dec)-Math.Cos(d0)*Math.Sin(dec)*Math.Cos(a0-ra));
			Graphics g=__main_frmgalilean.graphics;
			g.Clear(Color.Black);
			g.FillEllipse(Brushes.BurlyWood,(float)(120-s),(float)(137-s),(float)(2*s),(float)(2*s));
			string moons="", xy="";
			for(int i=0;i<4;i++){
				double e=-m[3*i], n=m[3*i+1];
				moons+=(e*Math.Cos(p)+n*Math.Sin(p)).ToString(cul)+","+(n*Math.Cos(p)-e*Math.Sin(p)).ToString(cul)+",";
				// The Edge view, turned so that the zenith is up when Par Ang is on.
				double et=e*Math.Cos(p-q)+n*Math.Sin(p-q), nt=n*Math.Cos(p-q)-e*Math.Sin(p-q);
				// A moon behind the disk is not drawn.
				if(!orbit) xy+=__main_gmdot(g,i,120-sx*et*s,137+sy*nt*s,m[3*i+2]>0 || e*e+n*n>1);
			}
			var__main_gmmoons=moons;
			if(orbit){
				__main_plotmoonorbits(s.ToString(cul),sx.ToString(cul));
			}
			else {
				var__main_gmxy=xy;
				// East and west along Jupiter's equator, in grey apart from the moons' initials.
				for(int i=-1;i<=1;i+=2) g.DrawString((i<0) ? "east" : "west",gmfont,Brushes.Gray,(float)(109+sx*i*Math.Cos(p-q)*104),(float)(131+sy*i*Math.Sin(p-q)*104));
			}
			g.DrawString(__main_jddatetime(var__main_gmjd),gmfont,gmorange,2,42);
			// The Red Spot's System II longitude, about 60 degrees in 2025; it drifts over the years.
			g.DrawString("Red Spot transit "+__main_nextgrstransit("60"),gmfont,gmorange,2,221);
			__main_frmgalilean.Refresh();
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_galilean");
			return "";
		}
	}

	// One moon at (x, y) on the form, a dot and its initial; returns "x,y," for the tap.
	private string __main_gmdot(Graphics g, int i, double x, double y, bool shown) {
		if(shown){
			g.FillEllipse(Brushes.White,(float)(x-1.5),(float)(y-1.5),3,3);
			g.DrawString(gmnames[i].Substring(0,1),gmfont,gmorange,(float)(x-3),(float)(y-14-(i%2)*10));
		}
		return x.ToString(cul)+","+y.ToString(cul)+",";
	}

	// The orbits seen from above Jupiter's north pole, the Earth below; scale in pixels a Jupiter
	// radius, xsign -1 where the optic mirrors east and west.
	private string __main_plotmoonorbits(string scale, string xsign) {
		try {
			double s=double.Parse(scale,cul), sx=double.Parse(xsign,cul);
			double[] m=__main_galileanxyz(double.Parse(var__main_gmjd,cul));
			Graphics g=__main_frmgalilean.graphics;
			string xy="";
			for(int i=0;i<4;i++){
				float r=(float)(Math.Sqrt(m[3*i]*m[3*i]+m[3*i+2]*m[3*i+2])*s);
				g.DrawEllipse(Pens.DimGray,120-r,137-r,2*r,2*r);
				xy+=__main_gmdot(g,i,120+sx*m[3*i]*s,137+m[3*i+2]*s,true);
			}
			var__main_gmxy=xy;
			g.DrawString((sx>0) ? "east" : "west",gmfont,Brushes.Gray,2,130);
			g.DrawString((sx>0) ? "west" : "east",gmfont,Brushes.Gray,212,130);
			g.DrawString("to the Earth",gmfont,Brushes.Gray,94,166);
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_plotmoonorbits");
			return "";
		}
	}

	// The next time after jd that the Red Spot at System II longitude l crosses the central
	// meridian, as local date and time.
	private string __main_nextgrstransit(string l) {
		try {
			double jd=double.Parse(var__main_jd,cul), w2=__main_galileanxyz(jd)[12];
			return __main_jddatetime((jd+((double.Parse(l,cul)-w2)%360d+360d)%360d/870.19d).ToString(cul));
		}
		catch (Exception ex) {
			ShowError(ex,"__main_nextgrstransit");
			return "";
		}
	}

	// The active view's button white, the others black; Par Ang only in the Edge view (greyed
	// otherwise).
	private string __main_gmview(string view) {
		var__main_gmview=view;
		if(view=="orbit") var__main_gmtilt="false";
		__main_buttgmtilt.Enabled=view=="edge";
		__main_gmwhite(__main_buttgmorbit,view=="orbit");
		__main_gmwhite(__main_buttgmedge,view=="edge");
		__main_gmwhite(__main_buttgmtilt,var__main_gmtilt=="true");
		return __main_galilean();
	}

	private void __main_gmwhite(System.Windows.Forms.Control b, bool on) {
		b.BackColor=on ? Color.White : Color.Black;
		b.ForeColor=on ? Color.Black : b.Enabled ? Color.White : Color.Gray;
	}

	private string __main_buttgmorbit_click() {
		try {
			return __main_gmview("orbit");
		}
		catch (Exception ex) {
			ShowError(ex,"__main_buttgmorbit_click");
			return "";
		}
	}

	private string __main_buttgmedge_click() {
		try {
			return __main_gmview("edge");
		}
		catch (Exception ex) {
			ShowError(ex,"__main_buttgmedge_click");
			return "";
		}
	}

	// Par Ang turns the Edge view by the parallactic angle, or back.
	private string __main_buttgmtilt_click() {
		try {
			var__main_gmtilt=(var__main_gmtilt!="true") ? "true" : "false";
			return __main_gmview("edge");
		}
		catch (Exception ex) {
			ShowError(ex,"__main_buttgmtilt_click");
			return "";
		}
	}

	private string __main_buttgmnow_click() {
		try {
			var__main_gmjd=__main_juliandate();
			return __main_gmview(var__main_gmview);
		}
		catch (Exception ex) {
			ShowError(ex,"__main_buttgmnow_click");
			return "";
		}
	}

	// The chosen optic's button disabled and laboptic under it, the others enabled.
	private void __main_gmoptic(int optic) {
		var__main_optics=optic.ToString(cul);
		__main_buttgmbin.Enabled=optic!=0;
		__main_buttgmref.Enabled=optic!=1;
		__main_buttgmcas.Enabled=optic!=2;
		__main_buttgmnew.Enabled=optic!=3;
		__main_laboptic.Left=25+50*optic;
	}

	private string __main_gmsetoptic(int optic) {
		__main_gmoptic(optic);
		__main_saveinifile();
		return __main_galilean();
	}

	private string __main_buttgmbin_click() {
		try {
			return __main_gmsetoptic(0);
		}
		catch (Exception ex) {
			ShowError(ex,"__main_buttgmbin_click");
			return "";
		}
	}

	private string __main_buttgmref_click() {
		try {
			return __main_gmsetoptic(1);
		}
		catch (Exception ex) {
			ShowError(ex,"__main_buttgmref_click");
			return "";
		}
	}

	private string __main_buttgmcas_click() {
		try {
			return __main_gmsetoptic(2);
		}
		catch (Exception ex) {
			ShowError(ex,"__main_buttgmcas_click");
			return "";
		}
	}

	private string __main_buttgmnew_click() {
		try {
			return __main_gmsetoptic(3);
		}
		catch (Exception ex) {
			ShowError(ex,"__main_buttgmnew_click");
			return "";
		}
	}

	// A tap within 12 pixels of a moon shows its name and its distance from Jupiter.
	private string __main_frmgalilean_mousedown(string x, string y) {
		try {
			string[] xy=var__main_gmxy.Split(','), en=var__main_gmmoons.Split(',');
			int near=-1;
			double best=144;
			for(int i=0;i<4;i++){
				double dx=double.Parse(xy[2*i],cul)-double.Parse(x,cul), dy=double.Parse(xy[2*i+1],cul)-double.Parse(y,cul);
				if(dx*dx+dy*dy<best){
					best=dx*dx+dy*dy;
					near=i;
				}
			}
			if(near<0) return "";
			double e=double.Parse(en[2*near],cul), n=double.Parse(en[2*near+1],cul);
			__main_labgmdata.Text=gmnames[near]+"\r\n"+Math.Sqrt(e*e+n*n).ToString("0.0",cul)+" Jupiter radii "+((e<0) ? "west" : "east");
			__main_pangmdata.Visible=true;
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_frmgalilean_mousedown");
			return "";
		}
	}

	// "+" steps the time an hour forward, "-" an hour back.
	private string __main_frmgalilean_keypress(string key) {
		try {
			if(key!="+" && key!="-") return "";
			var__main_gmjd=(double.Parse(var__main_gmjd,cul)+((key=="+") ? 1d : -1d)/24d).ToString(cul);
			return __main_galilean();
		}
		catch (Exception ex) {
			ShowError(ex,"__main_frmgalilean_keypress");
			return "";
		}
	}

	private string __main_imggmdata_click() {
		try {
			__main_pangmdata.Visible=false;
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_imggmdata_click");
			return "";
		}
	}

	// The form hides itself as it closes; the moon data goes with it, back to the objects.
	private string __main_frmgalilean_close() {
		try {
			__main_pangmdata.Visible=false;
			__main_frmobjects.Show();
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_frmgalilean_close");
			return "";
		}
	}
}
}
