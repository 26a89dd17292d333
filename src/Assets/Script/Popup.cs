/*
 * Shows modal dialogs one at a time from a queue kept as a linked list. Each window's constructor
 * queues it through System.StartWindow. System.Update, registered as a task, updates only the head
 * window until it is Done, then deletes it and moves to the next. Touch input is disabled while
 * any window is queued and enabled only around the head window's Update, so the game underneath
 * gets no touches. OneWindow and TwoWindow play an animation from assets loaded by OneWindow.Init,
 * fill its text slots and wait for a tap.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Popup
{
	public class BaseWindow
	{
		public BaseWindow Next = null;

		protected BaseWindow()
		{
			Done = false;
			// The window is queued from the base constructor, before a derived constructor sets
			// its fields; its first Update comes later from System.Update.
			System.StartWindow (this);
		}
		public bool Done
		{
			get; protected set;
		}
		public virtual void Update()
		{
			// The base Update finishes at once, so a plain BaseWindow is removed on its first
			// update.
			Done = true;
		}
		public virtual void Delete()
		{
		}
	}

	public class OneWindow : BaseWindow
	{
		protected static byte[] ae_one_;
		protected static byte[] ae_two_;
		protected static Garrimex.Atlas atlas_;

		protected enum State
		{
			START,
			CREATE,
			MAIN,
			END
		}
		protected State state_;
		protected Garrimex.AePlayer ae_;
		protected string text_;
		protected string button_;

		public OneWindow (string text, string button)
		{
			text_ = text;
			button_ = button;
		}
		public override void Update ()
		{
			switch (state_) {
			case State.START:
				ae_ = Garrimex.AePlayer.CreateAsync (ae_one_, atlas_, false);
				state_ = State.CREATE;
				break;
			case State.CREATE:
				if (!ae_.Ready)
					break;
				// The window stays in CREATE while Garrimex.Touch.Push(0) reports true, so it does
				// not go live in the middle of that touch.
				if (Garrimex.Touch.Push (0))
					break;
				ae_.Play ();
				// In this layout, element 19 takes the message and 18 the button caption; a tap on
				// element 17 closes the window.
				ae_ [19].String = text_;
				ae_ [18].String = button_;
				state_ = State.MAIN;
				break;
			case State.MAIN:
				if (ae_ [17].Tap) {
					ae_.Delete ();
					ae_ = null;
					state_ = State.END;
					Done = true;
				} else {
					// The window is drawn on the FRONT layer, then MAIN is restored so later
					// drawing is not affected.
					Garrimex.Graphic.SetLayer (Garrimex.Layer.FRONT);
					ae_.Disp ();
					Garrimex.Graphic.SetLayer (Garrimex.Layer.MAIN);
				}
				break;
			}
		}
		public static void Init()
		{
			atlas_ = Loader.PkgAtlas.Load (Id.PkgAtlas.SYSWINDOW);
			TextAsset asset = Resources.Load<TextAsset> (Data.PkgAeList [(int)Id.PkgAe.SYSWINDOW_02]);
			ae_one_ = asset.bytes;	// ダイアログ１ボタン
			asset = Resources.Load<TextAsset> (Data.PkgAeList [(int)Id.PkgAe.SYSWINDOW_01]);
			ae_two_ = asset.bytes;	// ダイアログ２ボタン
		}
		/// <summary>
		/// Only the atlas is released; the two byte arrays stay loaded.
		/// </summary>
		public static void OnDestroy()
		{
			if (atlas_ != null) {
				atlas_.Delete ();
				atlas_ = null;
			}
		}
	}

	public class OkWindow : OneWindow
	{
		public OkWindow(string text)
			:base(text, "ＯＫ")
		{
		}
	}

	public static class System
	{
		public static bool Active
		{
			get; private set;
		}
		static BaseWindow entry_;

		public static void StartWindow(BaseWindow win)
		{
			if (entry_ == null) {
				entry_ = win;
				Active = true;
				Garrimex.Touch.Enable = false;
			} else {
				BaseWindow work = entry_;
				// New windows are added at the tail, so they open in the order they were created.
				while (work.Next != null)
					work = work.Next;
				work.Next = win;
			}
		}
		static void Update()
		{
			if (Active) {
				// Touch is enabled only for the duration of the head window's update.
				Garrimex.Touch.Enable = true;
				entry_.Update();
				Garrimex.Touch.Enable = false;
				if (entry_.Done) {
					entry_.Delete();
					entry_ = entry_.Next;
					// When the queue is empty, the system goes inactive and touch goes back to the
					// game.
					if (entry_ == null) {
						Active = false;
						Garrimex.Touch.Enable = true;
					}
				}
			}
		}
		public static void Init()
		{
			Active = false;
			OneWindow.Init();
			// The queue is only processed through this task, so queued windows do nothing before
			// Init runs.
			Garrimex.Task.Create (Update, Garrimex.Priority.USER_PUPUP_UPDATE);
		}
		public static void OnDestroy()
		{
			OneWindow.OnDestroy();
			// Deletes each queued window from head to tail.
			while (entry_ != null) {
				entry_.Delete();
				entry_ = entry_.Next;
			}
		}
	}

	public class TwoWindow : OneWindow
	{
		protected string button2_;

		public TwoWindow (string text, string button1, string button2)
			: base (text, button1)
		{
			button2_ = button2;
		}
		/// <summary>
		/// True when element 18 was tapped and false for element 17; it means something only once
		/// Done is true.
		/// </summary>
		public bool Result
		{
			get; private set;
		}
		public override void Update()
		{
			switch (state_) {
			case State.START:
				ae_ = Garrimex.AePlayer.CreateAsync (ae_two_, atlas_, false);
				state_ = State.CREATE;
				break;
			case State.CREATE:
				if (!ae_.Ready)
					break;
				if (Garrimex.Touch.Push (0))
					break;
				ae_.Play ();
				// The two-button layout uses different slots: 21 for the message, and 19 and 20
				// for the two captions.
				ae_ [21].String = text_;
				ae_ [19].String = button_;
				ae_ [20].String = button2_;
				state_ = State.MAIN;
				break;
			case State.MAIN:
				if (ae_ [17].Tap) {
					Result = false;
					ae_.Delete ();
					ae_ = null;
					state_ = State.END;
					Done = true;
				} else if (ae_ [18].Tap) {
					Result = true;
					ae_.Delete ();
					ae_ = null;
					state_ = State.END;
					Done = true;
				} else {
					Garrimex.Graphic.SetLayer (Garrimex.Layer.FRONT);
					ae_.Disp ();
					Garrimex.Graphic.SetLayer (Garrimex.Layer.MAIN);
				}
				break;
			}
		}
	}
}
