/*
 * Per-frame state machine, driven by calling Update, that syncs the local bundle catalog with the
 * server. It downloads the server hash and compares it with the stored hash and list. On a match
 * it reuses the stored install record. Otherwise it downloads the new list, carries install flags
 * over for unchanged bundles, writes the hash, install and list files in turn, and sizes the data
 * file. A failed read parks it in ERROR until ServerError is cleared, then it re-requests Url and
 * resumes. The list download waits for Start, and at the end AssetManager.Init runs once and
 * Active turns false.
 */
using Garrimex;

internal class Installer {
	private enum State {
		START,
		HASH_START,
		HASH_READ,

		LIST_START,
		LIST_READ,
		LIST_UPDATE,
		LIST_CREATE,
		
		HASH_WRITE_START,
		HASH_WRITE,
		INST_WRITE_START,
		INST_WRITE,

		LIST_WRITE_START,
		LIST_WRITE,

		DATA_WRITE_START,

		END,

		ERROR,
		STOP,
	}
	
	private const int TIMEOUT_COUNT = 1;

	private string server_path_;
	private State state_ = State.START;
	/// <summary>
	/// Read state to resume after ERROR clears; only the two read states set it.
	/// </summary>
	private State state_return_ = State.START;

	private ServerReader www_ = null;

	/// <summary>
	/// Gate for LIST_START: the list download waits until Start sets it, while the
	/// already-installed path reaches END without it.
	/// </summary>
	private bool start_ = false;

	private AssetBundleList list_w_;
	private string data_path_;

	private long hash_w_;
	private long hash_i_;
	/// <summary>
	/// Local list, or an empty one built from nulls when the local files are missing or disagree;
	/// LIST_UPDATE walks its items.
	/// </summary>
	private AssetBundleList list_i_;

	private byte[] byte_hash_ = null;
	private byte[] byte_list_ = null;
	private InstallData inst_w_ = null;
	/// <summary>
	/// Static so CloseFile can close an in-progress write without an Installer instance.
	/// </summary>
	private static Garrimex.File.Writer writer_ = null;

	public Installer(string server_path, string data_path)
	{
		server_path_ = server_path;
		data_path_ = data_path;
		
		Active = true;
	}

	public void Update()
	{
		switch (state_)
		{
			case State.START:
				state_ = State.HASH_START;
				break;

			case State.HASH_START:
				Url = server_path_ + "hash.unity3d";
				www_ = new ServerReader(Url);
				state_ = State.HASH_READ;
				break;

			case State.HASH_READ:
				if (www_.Error != null)
				{
					ServerError.Set(www_.Error);
					www_.Close();
					state_return_ = state_;
					state_ = State.ERROR;
				}
				else if (www_.Done)
				{
					byte_hash_ = www_.Bytes;
					Garrimex.BinaryReader reader = new Garrimex.BinaryReader();
					reader.SetData(byte_hash_);

					www_.Close();

					hash_w_ = reader.GetLong();

					byte[] bytes;
					bytes = Garrimex.File.Read(data_path_ + "hash.unity3d");
					if (bytes == null)
					{
						list_i_ = new AssetBundleList(null, null);
						state_ = State.LIST_START;
						break;
					}

					reader.SetData(bytes);
					hash_i_ = reader.GetLong();

					bytes = Garrimex.File.Read(data_path_ + "list.unity3d");
					if (bytes == null)
					{
						list_i_ = new AssetBundleList(null, null);
						state_ = State.LIST_START;
						break;
					}

					list_i_ = new AssetBundleList(bytes, bytes);
					// A stored list whose own hash disagrees with the stored hash file is
					// discarded.
					if (hash_i_ != list_i_.Hash)
					{
						list_i_ = new AssetBundleList(null, null);
						state_ = State.LIST_START;
						break;
					}

					// Server and local hashes match, so the stored list and install record are
					// reused; a missing install record falls back to a list download.
					if (hash_i_ == hash_w_)
					{
						//インストール済み
						bytes = Garrimex.File.Read(data_path_ + "inst.unity3d");
						if (bytes == null)
						{
							state_ = State.LIST_START;
							break;
						}

						inst_w_ = new InstallData(bytes);
						list_w_ = list_i_;
						state_ = State.END;
					}
					else
					{
						state_ = State.LIST_START;
					}
				}
				break;

			case State.LIST_START:
				if (start_)
				{
					Url = server_path_ + "list.unity3d";
					www_ = new ServerReader(Url);
					state_ = State.LIST_READ;
				}
				break;

			case State.LIST_READ:
				if (www_.Error != null)
				{
					ServerError.Set(www_.Error);
					www_.Close();
					state_return_ = state_;
					state_ = State.ERROR;
				}
				else if (www_.Done)
				{
					byte_list_ = www_.Bytes;
					www_.Close();

					// The new list takes the downloaded bytes and a zeroed buffer of equal length,
					// and inst_w_ is built from it before LIST_UPDATE copies flags in.
					byte[] install = new byte[byte_list_.Length];
					list_w_ = new AssetBundleList(byte_list_, install);
					inst_w_ = new InstallData(list_w_);
					
					state_ = State.LIST_UPDATE;
				}
				break;

			case State.LIST_UPDATE:
				byte[] bytes_update = Garrimex.File.Read(data_path_ + "inst.unity3d");
				if (bytes_update == null)
				{
					//インストール情報なし
					state_ = State.LIST_CREATE;
				}
				else
				{
					//アップデート
					InstallData inst_read = new InstallData(bytes_update);
					AssetBundleList.Item[] item_new = list_w_.ItemList;
					AssetBundleList.Item[] item_old = list_i_.ItemList;

					int no_new = 0;
					int no_old = 0;
					// Merge walk over both arrays by pos, which assumes each is sorted ascending.
					// For example, old pos 0, 100, 200 and new pos 0, 150, 200 pair up at 0 and
					// 200, while 100 and 150 are stepped past unmatched.
					while ((no_old < item_old.Length) && (no_new < item_new.Length))
					{
						if (item_new[no_new].pos == item_old[no_old].pos)
						{
							// A flag carries over only if the hash is unchanged and the old
							// record, indexed by the old array position, marks it installed; it is
							// then set at the new item's tno.
							if ((item_new[no_new].hash == item_old[no_old].hash) && (inst_read.Get(no_old)))
							{
								inst_w_.Set(item_new[no_new].tno);
							}

							no_new++;
							no_old++;
						}
						else if (item_new[no_new].pos > item_old[no_old].pos)
						{
							no_old++;
						}
						else
						{
							no_new++;
						}
					}

					state_ = State.LIST_CREATE;
				}
				break;

			case State.LIST_CREATE:
				// The old list and install files are removed first; the new hash, install and list
				// files are then written in that order.
				Garrimex.File.Delete(data_path_ + "list.unity3d");
				Garrimex.File.Delete(data_path_ + "inst.unity3d");
				state_ = State.HASH_WRITE_START;
				break;

			case State.HASH_WRITE_START:
				writer_ = new Garrimex.File.Writer(data_path_ + "hash.unity3d", true);
				writer_.WriteAsync(byte_hash_);
				state_ = State.HASH_WRITE;
				break;

			case State.HASH_WRITE:
				// Polled each frame; the next file is opened only after this write ends and the
				// writer closes.
				if (!writer_.Writing)
				{
					writer_.Close();
					state_ = State.INST_WRITE_START;
				}
				break;

			case State.INST_WRITE_START:
				writer_ = new Garrimex.File.Writer(data_path_ + "inst.unity3d", true);
				writer_.WriteAsync(inst_w_.Bytes);
				state_ = State.INST_WRITE;
				break;

			case State.INST_WRITE:
				if (!writer_.Writing)
				{
					writer_.Close();
					state_ = State.LIST_WRITE_START;
				}
				break;

			case State.LIST_WRITE_START:
				writer_ = new Garrimex.File.Writer(data_path_ + "list.unity3d", true);
				writer_.WriteAsync(byte_list_);
				state_ = State.LIST_WRITE;
				break;

			case State.LIST_WRITE:
				if (!writer_.Writing)
				{
					writer_.Close();
					state_ = State.DATA_WRITE_START;
				}
				break;

			case State.DATA_WRITE_START:
				writer_ = new Garrimex.File.Writer(data_path_ + "data.unity3d", false);

				AssetBundleList.Item[] item = list_w_.ItemList;
				// The length is set to the end of the last item, e.g. pos 5000 and size 200 give
				// 5200, so the list must be non-empty with its last item ending furthest.
				writer_.Length = (uint)(item[item.Length - 1].pos + item[item.Length - 1].size);
				writer_.Close();
				writer_ = null;

				state_ = State.END;
				break;

			case State.END:
				// Hands the final list and install record to AssetManager; STOP has no case, so
				// later Update calls do nothing.
				AssetManager.Init(list_w_, inst_w_, data_path_, server_path_);

				Active = false;
				state_ = State.STOP;
				break;

			case State.ERROR:
				// Waits for ServerError.Retry, then reopens Url with a new reader and resumes the
				// failed read state.
				if (!ServerError.Active)
				{
					www_ = new ServerReader(Url);
					state_ = state_return_;
				}
				break;
		}
	}

	public void Start()
	{
		start_ = true;
	}

	public bool Active { get; private set; }
	public string Url { get; private set; }

	public int NowState { get { return (int)state_; } }


	//同期ロード用関数
	public static void CloseFile()
	{
		// Closes and drops the shared writer; with no open writer it does nothing.
		if (writer_ != null)
		{
			writer_.Close();
			writer_ = null;
		}
	}

}
