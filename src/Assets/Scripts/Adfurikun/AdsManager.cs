/*
 * Gives the game a static facade over one ad manager instance. Init creates a persistent
 * GameObject carrying an AdfurikunManager, and the static calls and handler setters forward to its
 * protected virtual methods and fields. Every forwarder does nothing and returns false while no
 * instance exists, so handlers set before Init are dropped.
 */
using System;
using UnityEngine;

public class AdsManager : MonoBehaviour
{
	protected Action onPrepared;
	protected Action onStart;
	protected Action onFinished;
	protected Action onFailed;
	protected Action onClose;

	static AdsManager instance_ = null;

	public static void Init()
	{
		if (instance_ == null)
		{
			GameObject go = new GameObject("Adfurikun");
			instance_ = go.AddComponent<AdfurikunManager>();
			DontDestroyOnLoad(instance_);
		}
	}

	public static void Destroy()
	{
		// Unity's bool conversion is false for a destroyed object as well as for null.
		if (instance_)
		{
			DestroyObject(instance_.gameObject);
			instance_ = null;
		}
	}

	public static Action OnPrepared
	{
		set
		{
			if (instance_ != null)
			{
				instance_.onPrepared = value;
			}
		}
	}

	public static Action OnStart
	{
		set
		{
			if (instance_ != null)
			{
				instance_.onStart = value;
			}
		}
	}

	public static Action OnFinished
	{
		set
		{
			if (instance_ != null)
			{
				instance_.onFinished = value;
			}
		}
	}

	public static Action OnFailed
	{
		set
		{
			if (instance_ != null)
			{
				instance_.onFailed = value;
			}
		}
	}

	public static Action OnClose
	{
		set
		{
			if (instance_ != null)
			{
				instance_.onClose = value;
			}
		}
	}

	public static bool StartAds()
	{
		if (instance_ != null)
		{
			return instance_.startAds();
		}
		return false;
	}

	public static bool IsReady()
	{
		if (instance_ != null)
		{
			return instance_.isReady();
		}
		return false;
	}

	public static bool PlayAds()
	{
		if (instance_ != null)
		{
			return instance_.playAds();
		}
		return false;
	}

	public static void EndAds()
	{
		if (instance_ != null)
		{
			instance_.endAds();
		}
	}

	/// <summary>
	/// These defaults report that no ads are available; AdfurikunManager overrides all four.
	/// </summary>
	protected virtual bool isReady() { return false; }
	protected virtual bool startAds() { return false; }
	protected virtual bool playAds() { return false; }
	protected virtual void endAds() { }

	protected virtual void debugOn() { }

	/// <summary>
	/// Calls to this method are compiled out unless SX_DEBUG is defined.
	/// </summary>
	[System.Diagnostics.Conditional("SX_DEBUG")]
	public static void DebugOn()
	{
	}
}
