using System;
using System.Drawing;
namespace Dbasic {
// The polar-alignment chart (frmpolar). The stars of polar.csv (J2000) are precessed to
// the date of jd and placed by hour angle (sl less RA) and distance from the site's celestial pole.
public partial class b4p {
	// The chart as last drawn: field radius in degrees (close 1.5 or finder 4.5), mirrored, names
	// shown; view "hor" (Finder) or "eqt" (Chart).
	internal string var__main_polfield="1.5", var__main_polflip="false", var__main_pollabels="true", var__main_polview="hor";
	// The pole's place and the field's radius in pixels on the 240 by 270 bitmap, which the image
	// shows unscaled at the form's origin, so taps on the form fall on the same pixels.
	const int polx=120, poly=135, polr=100;

	private string __main_mnupolar_click() {
		try {
			// The polar stars, loaded at the first opening: name, RA and Dec (J2000, degrees), magnitude.
			if(__main_tblpol.dataTable.Columns.Count==0){
				foreach(string c in new string[]{"name","ra","dec","mag"}) __main_tblpol.AddCol(c,50);
				__main_tblpol.LoadCSV("polar.csv",',',false);
			}
			// The image covers the whole form, above the title strip and the buttons (initialize adds it
			// first): behind them they show and take their taps.
			__main_imgpolchart.SendToBack();
			__main_juliandate();
			__main_polarplot(var__main_polfield,var__main_polflip,var__main_pollabels);
			__main_frmpolar.Show();
			__main_frmpolar.BringToFront();
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_mnupolar_click");
			return "";
		}
	}

	// Draws the chart for jd and sl: three rings out to the field's edge, spokes of hour angle, the
	// stars of the site's pole, and their names when labels is "true".
	private string __main_polarplot(string field, string flip, string labels) {
		try {
			var__main_polfield=field;
			var__main_polflip=flip;
			var__main_pollabels=labels;
			double f=double.Parse(field,cul), ha, p;
			bool eqt=var__main_polview=="eqt";
			Bitmap chart=new Bitmap(240,270);
			Font font=new Font(FontFamily.GenericSansSerif,7f);
			using(Graphics g=Graphics.FromImage(chart)){
				g.Clear(Color.Black);
				Pen grid=new Pen(Color.FromArgb(128,0,0));
				for(int k=1;k<=3;k++) g.DrawEllipse(grid,polx-polr*k/3,poly-polr*k/3,2*polr*k/3,2*polr*k/3);
				for(int h=0;h<24;h+=(eqt) ? 3 : 6) g.DrawLine(grid,new PointF(polx,poly),__main_polarpoint(h*Math.PI/12d,f,f));
				// The Finder view names the directions, the Chart view the hour angles.
				string[] marks=(eqt) ? new string[]{"0h","6h","12h","18h"} : new string[]{"Zenith","W","Horizon","E"};
				StringFormat centre=new StringFormat(){Alignment=StringAlignment.Center,LineAlignment=StringAlignment.Center};
				for(int k=0;k<4;k++) g.DrawString(marks[k],font,Brushes.Red,__main_polarpoint(k*Math.PI/2d,f*1.08d,f),centre);
				g.DrawString(__main_jddatetime(var__main_jd),font,Brushes.Red,2,22);
				g.DrawString("rings "+(f/3d).ToString(cul)+"°",font,Brushes.Red,238,22,new StringFormat(){Alignment=StringAlignment.Far});
				for(int i=0;i<__main_tblpol.dataTable.Rows.Count;i++){
					PointF q=__main_polarxy(i,out ha,out p);
					if(p>f) continue;
					float r=(float)(1d+(7.5d-double.Parse((string)__main_tblpol.GetCell("mag",i,false),cul))/1.5d);
					g.FillEllipse(Brushes.White,q.X-r,q.Y-r,2*r,2*r);
					// Names right of the stars, left of those near the right edge.
					if(labels=="true") g.DrawString((string)__main_tblpol.GetCell("name",i,false),font,Brushes.Red,(q.X>170) ? q.X-r : q.X+r,q.Y-6,new StringFormat(){Alignment=(q.X>170) ? StringAlignment.Far : StringAlignment.Near});
				}
			}
			__main_imgpolchart.Image=chart;
			__main_imagebutton133.Text="Polar Alignment Assistant";
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_polarplot");
			return "";
		}
	}

	// The place on the chart of tblpol's row i, with its hour angle (radians) and distance from the
	// pole (degrees). J2000 is precessed to the date by the rigorous formula with its terms in T only
	// (the others stay under 0.1" this century); nutation and aberration, under an arcminute of the
	// sky, are left out.
	private PointF __main_polarxy(int i, out double ha, out double p) {
		double rad=Math.PI/180d, t=(double.Parse(var__main_jd,cul)-2451545d)/36525d;
		double a=double.Parse((string)__main_tblpol.GetCell("ra",i,false),cul)*rad, d=double.Parse((string)__main_tblpol.GetCell("dec",i,false),cul)*rad;
		double zeta=2306.2181d*t/3600d*rad, theta=2004.3109d*t/3600d*rad;
		double x=Math.Cos(d)*Math.Sin(a+zeta), y=Math.Cos(theta)*Math.Cos(d)*Math.Cos(a+zeta)-Math.Sin(theta)*Math.Sin(d);
		d=Math.Asin(Math.Sin(theta)*Math.Cos(d)*Math.Cos(a+zeta)+Math.Cos(theta)*Math.Sin(d));
		ha=double.Parse(var__main_sl,cul)*rad-Math.Atan2(x,y)-zeta;
		p=90d-((double.Parse(var__main_gb,cul)<0) ? -d : d)/rad;
		return __main_polarpoint(ha,p,double.Parse(var__main_polfield,cul));
	}

	// The point at hour angle ha and p degrees from the pole in a field of that radius: hour angle 0
	// (toward the zenith) up, west to the left facing the north pole and to the right facing the south
	// pole, the other way round when mirrored.
	private PointF __main_polarpoint(double ha, double p, double field) {
		double s=((double.Parse(var__main_gb,cul)<0)==(var__main_polflip=="true")) ? -1d : 1d;
		return new PointF((float)(polx+s*Math.Sin(ha)*p*polr/field),(float)(poly-Math.Cos(ha)*p*polr/field));
	}

	private string __main_buttpolhor_click() {
		try {
			var__main_polview="hor";
			__main_polarplot(var__main_polfield,var__main_polflip,var__main_pollabels);
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_buttpolhor_click");
			return "";
		}
	}

	private string __main_buttpoleqt_click() {
		try {
			var__main_polview="eqt";
			__main_polarplot(var__main_polfield,var__main_polflip,var__main_pollabels);
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_buttpoleqt_click");
			return "";
		}
	}

	// Mirrored, as a refractor or an SCT with a diagonal shows the sky.
	private string __main_buttpolflip_click() {
		try {
			__main_polarplot(var__main_polfield,(var__main_polflip=="true") ? "false" : "true",var__main_pollabels);
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_buttpolflip_click");
			return "";
		}
	}

	private string __main_buttpollabel_click() {
		try {
			__main_showpolarlabels();
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_buttpollabel_click");
			return "";
		}
	}

	// Star names on or off.
	private string __main_showpolarlabels() {
		try {
			__main_polarplot(var__main_polfield,var__main_polflip,(var__main_pollabels=="true") ? "false" : "true");
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_showpolarlabels");
			return "";
		}
	}

	// Checked: the wider finder field; else the close field around the pole.
	private string __main_mnupolchart_click() {
		try {
			__main_mnupolchart.Checked=!__main_mnupolchart.Checked;
			__main_polarplot((__main_mnupolchart.Checked) ? "4.5" : "1.5",var__main_polflip,var__main_pollabels);
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_mnupolchart_click");
			return "";
		}
	}

	// The star on the chart nearest the tap: its name, magnitude and hour angle in the title strip.
	private string __main_frmpolar_mousedown(string x, string y) {
		try {
			double ha, p, best=double.MaxValue, starha=0;
			int star=-1;
			for(int i=0;i<__main_tblpol.dataTable.Rows.Count;i++){
				PointF q=__main_polarxy(i,out ha,out p);
				double d=Math.Pow(q.X-double.Parse(x,cul),2)+Math.Pow(q.Y-double.Parse(y,cul),2);
				if(p<=double.Parse(var__main_polfield,cul) && d<best){
					best=d;
					star=i;
					starha=ha;
				}
			}
			if(star>=0){
				__main_imagebutton133.Text=(string)__main_tblpol.GetCell("name",star,false)+"  mag "+(string)__main_tblpol.GetCell("mag",star,false)+"  HA "+__main_degreera(starha.ToString(cul)).Substring(0,5);
			}
			return "";
		}
		catch (Exception ex) {
			ShowError(ex,"__main_frmpolar_mousedown");
			return "";
		}
	}
}
}
