/*
 * Tracks stream files listed in a catalog read as a count, then a name and size per item, all
 * starting uninstalled. CheckInstall marks items whose local file has the listed size. Install
 * downloads a missing item in a coroutine on Sys.Instance, retrying after each server error once
 * ServerError clears, and writes it under DataPath's Stream folder. Paths that resolve outside
 * that folder are skipped.
 */
using System.Collections.Generic;
using System.Collections;

using Garrimex;

public class StreamList {
	public struct Item {
		public string	name;
		public int		size;		//サイズ
		public bool		install;	//インストール
	}

	public StreamList(BinaryReader reader) {
		if (reader.Pos < reader.Size) {
			item_ = new Item[reader.GetInt()];
			for (int i=0; i<item_.Length; i++) {
					item_[i].name = reader.GetStringAscii();
					// Dictionary.Add throws on a repeated name.
					name2no_.Add(item_[i].name, i);		//Dictionary
					item_[i].size = reader.GetInt();
					item_[i].install = false;
			}
		}
		else {
			// Installed, CheckInstall and Install read item_, so they need a reader that had data.
			item_ = null;
		}
	}

	//全てインストールしているか
	public bool Installed {
		get {
			for (int i=0; i<item_.Length; i++) {
				if (!item_[i].install) return false;
			}
			return true;
		}
	}
	
	//インストール済み確認（機能テスト用）
	public void CheckInstall() {
		for (int i=0; i<item_.Length; i++) {
			string path = AssetManager.DataPath + "Stream/" + item_[i].name;
			if (!InStreamFolder(path)) continue;
			if (File.Exist(path)) {
				int size = File.GetSize(path);
				if (item_[i].size == size) {
					item_[i].install = true;
				}
			}
			else {
				// A missing file gets its parent directory created for a later install.
				string temp = path.Remove(path.LastIndexOf('/'));
				File.CreateDirectory(temp);
			}
		}
	}

	//ストリームをインストール
	public void Install(int no) {
		if (item_[no].install) return;

		Sys.Instance.StartCoroutine(InstallCoroutine(no));
	}

	public IEnumerator InstallCoroutine(int no){
		if (!InStreamFolder(AssetManager.DataPath + "Stream/" + item_[no].name)) yield break;

		string path = AssetManager.ServerPath + "Stream/" + item_[no].name;
		byte[] data = null;
		// Repeats until bytes arrive; after a failure it waits for ServerError to clear before
		// making a new request.
		while (true) {
			ServerReader www = new ServerReader(path);
			while (true) {
				if (www.Error != null) {
					ServerError.Set(www.Error);

					www.Close();
					break;
				}

				if (www.Done) {
					data = www.Bytes;
					www.Close();
					break;
				}
				
				yield return null;
			}

			if (data != null) break;

			while (ServerError.Active) {
				//ダイアログ出してる最中次にレーム待ち
				yield return null;
			}
		}

		path = AssetManager.DataPath + "Stream/" + item_[no].name;
		File.Writer writer = new File.Writer(path, true);
		writer.WriteAsync(data);

		while (writer.Writing) {
			yield return null;
		}

		item_[no].install = true;
	}

	//ストリームフォルダ内のパスか確認
	private static bool InStreamFolder(string path) {
		string root = System.IO.Path.GetFullPath(AssetManager.DataPath + "Stream/");
		string full = System.IO.Path.GetFullPath(path);
		// Full paths are compared by ordinal prefix, so a name like ../x that climbs out of Stream
		// fails.
		return full.StartsWith(root, System.StringComparison.Ordinal);
	}

	//ネーム(with拡張子)からナンバーに変換
	public int GetNameToNo(string name) {
		// Unknown names throw KeyNotFoundException.
		return name2no_[name];
	}

	//リスト取得
	public Item[] ItemList { get { return item_; } }

	private Item[] item_;
	private Dictionary<string, int> name2no_ = new Dictionary<string, int>();
}
