using UnityEngine;
using Garrimex;

namespace Event {
	//全てのイベントの基礎
	public class Base {
		//自身が次のリストを持つ、Managerが管理
		public Base Next;

		//コンストラクタ
		public Base() {
			// Every event queues itself on construction. Manager then runs the events one at a
			// time, in creation order.
			Done = false;
			//イベントリストに追加
			Manager.Add(this);
		}

		//終了フラグ
		public bool Done { get; protected set; }

		//更新
		public virtual void Update() { }

		//解放
		public virtual void Delete() { }
	}
}
