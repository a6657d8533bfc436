// Stand-in for the NMEA decoder library object gps. GPSStream takes the text that serial1 received,
// joins it into sentences, checks each one's checksum (the XOR of the characters between "$" and
// "*", two hex digits after the "*"), decodes $GPRMC and $GPGGA into the members below and raises
// __main_gps_gpsdecoded after each one. Any other sentence, or one whose checksum is wrong or
// missing, is dropped.
using System;
using System.Globalization;
using Dbasic.EnhancedControls;

namespace Dbasic {
public class Gps {
	readonly b4p owner;
	string buffer = "";
	// "A" while the receiver has a fix, "V" while it has none.
	public string Status = "V";
	// Degrees of the last fix, north and east positive.
	public double Latitude, Longitude;
	// The NMEA fields as sent: UTC time "hhmmss.ss" and date "ddmmyy" (only $GPRMC has the date).
	public string UTCTime = "", Date = "";

	public Gps(b4p owner) { this.owner = owner; }

	public void GPSStream(string text) {
		buffer += text;
		int end;
		while ((end = buffer.IndexOf('\n')) >= 0) {
			string line = buffer.Substring(0, end).Trim();
			buffer = buffer.Substring(end + 1);
			if (Decode(line)) Handlers.Raise(owner, "__main_gps", "gpsdecoded");
		}
	}

	bool Decode(string line) {
		int star = line.LastIndexOf('*');
		if (!line.StartsWith("$") || star < 0) return false;
		int sum = 0;
		for (int i = 1; i < star; i++) sum ^= line[i];
		if (line.Substring(star + 1).ToUpperInvariant() != sum.ToString("X2")) return false;
		string[] f = line.Substring(1, star - 1).Split(',');
		int position;
		if (f[0] == "GPRMC" && f.Length > 9) {
			Status = f[2];
			Date = f[9];
			position = 3;
		} else if (f[0] == "GPGGA" && f.Length > 6) {
			// The fix quality: 0 is none.
			Status = f[6] == "0" ? "V" : "A";
			position = 2;
		} else return false;
		UTCTime = f[1];
		if (Status == "A") {
			Latitude = Degrees(f[position], f[position + 1]);
			Longitude = Degrees(f[position + 2], f[position + 3]);
		}
		return true;
	}

	// "ddmm.mmmm" or "dddmm.mmmm" and its hemisphere as signed degrees.
	static double Degrees(string value, string hemisphere) {
		double x = double.Parse(value, CultureInfo.InvariantCulture);
		double degrees = Math.Floor(x / 100) + x % 100 / 60;
		return hemisphere == "S" || hemisphere == "W" ? -degrees : degrees;
	}
}
}
