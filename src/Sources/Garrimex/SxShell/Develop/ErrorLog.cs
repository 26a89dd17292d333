/*
 * Empty DebugOn hook; calls to it remain only where SX_DEBUG is defined.
 */
using System.Diagnostics;
using Garrimex;

public class ErrorLog {
	
	[Conditional("SX_DEBUG")]
	public static void DebugOn() {
	}
}
