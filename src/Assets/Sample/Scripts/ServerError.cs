/// <summary>
/// Process-wide error flag and code: Set raises the flag with a code, and Retry lowers it and
/// clears the code.
/// </summary>
public static class ServerError {
	static ServerError() {
		Active = false;
		Code   = null;
	}
	
	public static bool    Active { get; private set; }
	public static string  Code   { get; private set; }

	public static void Set(string code) {
		Active = true;
		Code   = code;
	}
	
	public static void Retry() {
		Active = false;
		Code   = null;
	}
}
