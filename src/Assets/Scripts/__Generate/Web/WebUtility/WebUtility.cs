/*
 * Requests the advertising id once in Init and reports ready as soon as that id, or an empty
 * fallback, is stored. GetOs always returns "Android", and GetDateString gives local time as 17
 * digits.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;


public static class WebUtility
{
	private static string idfa_ = null;

	public static void Init () {
		bool is_request = Application.RequestAdvertisingIdentifierAsync (
			(string advertisingId, bool trackingEnabled, string error) => {
				idfa_ = advertisingId;
			});
		if (!is_request) {
			idfa_ = string.Empty;
		}
	}

	public static bool Ready { get { return idfa_ != null; } }



	public static string GetDateString () {
		return DateTime.Now.ToString ("yyyyMMddHHmmssfff");
	}

	public static string GetOs() {
		return "Android";
	}

	public static string GetIdfa() {
		return idfa_;
	}

}
