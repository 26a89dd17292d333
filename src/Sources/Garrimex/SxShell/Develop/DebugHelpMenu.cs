/*
 * Empty Init and OnDestroy hooks whose calls remain only where SX_DEBUG is defined.
 */
using System.Diagnostics;

public static class DebugHelpMenu {
	[Conditional("SX_DEBUG")]
	public static void Init() {
	}

	[Conditional("SX_DEBUG")]
	public static void OnDestroy() {
	}
}
