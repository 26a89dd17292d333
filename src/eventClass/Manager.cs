/*
 * Keeps a singly linked queue of events, each appended by the Base constructor. Update runs only
 * the head each frame, moves to Next once its Done is set, and clears Active when the queue
 * empties.
 */
using UnityEngine;

namespace Event {
	public static class Manager {
		//更新中か
		public static bool Active { get; private set; }

		//先頭のイベント
		private static Base entry_;

		//更新
		public static void Update() {
			if (Active) {
				entry_.Update();
				//終了フラグが立っていたら次のリストへ送る
				if (entry_.Done) {
					entry_ = entry_.Next;
					//次のリストが無ければ更新フラグを切る
					if (entry_ == null) Active = false;
				}
			}
		}

		//初期化、メインのAwakeで呼ばれている
		public static void Init() {
			Active = false;
		}

		//解放
		public static void OnDestroy() {
			while (entry_ != null) {
				entry_.Delete();
				entry_ = entry_.Next;
			}
		}

		//追加
		public static void Add(Base obj) {
			if(entry_ == null) {
				entry_ = obj;
				Active = true;
			} else {
				Base tmp = entry_;
				//ひたすら次に送る。
				for (; tmp.Next != null; tmp = tmp.Next) { }
				tmp.Next = obj;
			}
		}
	}
}
