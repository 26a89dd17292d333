/*
 * Opens the inquiry address read from system text through Application.OpenURL.
 */
using System;
using UnityEngine;

/// <summary>
/// 問い合わせ
/// </summary>
public class Inquiry
{
	public Inquiry()
	{
	}
	public void OpenInquiryPage()
	{
		Uri uri = new Uri(OriginSysText.GetData("INQUIRY_URL").Text);
		Application.OpenURL(uri.AbsoluteUri);
	}
}
