/*
 * Empty DebugOn hook whose calls are kept only in builds defining SX_DEBUG.
 */
using System.Diagnostics;

public class MemCheck {
	[Conditional("SX_DEBUG")]
	public static void DebugOn() {
	}
}
