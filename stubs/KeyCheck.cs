namespace Dbasic {
// Stands for the maker's key check, which is not here: it refuses every key.
public static class KeyCheck {
	public static bool Valid(string key) { return false; }
}
}
