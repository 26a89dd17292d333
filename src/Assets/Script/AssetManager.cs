/*
 * Maps each packed asset, by group and number or by name, to its offset, size and expected hash in
 * a local data file, and serves reads of it. Init builds these tables from an AssetBundleList and
 * an InstallData bitmap, and must run before any read. Reader.Read returns only assets whose bit
 * is set. ReadAsync with polled CheckAsync also downloads a missing asset and hands it to Install,
 * which writes it at its offset and records its bit in a second file; the hash is then checked on
 * a worker thread. FullInstall repeats this for every missing item.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

using Garrimex;

/// <summary>
/// Parsed catalogue. The input is passed through SecretCode.Revert into outdata, and its return
/// value is kept as Hash. Then come a count and that many group sizes, then a count and that many
/// item records, and finally the bytes StreamList reads.
/// </summary>
public class AssetBundleList {
	public struct Item {
		public string	name;
		public int		grp;
		public int		no;
		public uint		pos;
		public int		size;
		public long		hash;
		public int		tno;
	}

	private int[]					grpsize_;
	private Item[]					item_;

	public AssetBundleList(byte[] data, byte[] outdata) {
		if (data != null) {
			Hash = SecretCode.Revert(data, outdata);

			Garrimex.BinaryReader	reader = new Garrimex.BinaryReader(outdata);

			grpsize_ = new int[reader.GetInt()];
			for (int i = 0; i < grpsize_.Length; i++) {
				grpsize_[i] = reader.GetInt();
			}

			item_ = new Item[reader.GetInt()];
			for (int i = 0; i < item_.Length; i++) {
				item_[i].name = reader.GetStringAscii();
				item_[i].grp  = reader.GetShort();
				item_[i].no   = reader.GetInt();
				item_[i].pos  = (uint)reader.GetInt();
				item_[i].size = reader.GetInt();
				item_[i].hash = reader.GetLong();
				// tno is the record's index in the whole list and becomes the item's bit index in
				// InstallData.
				item_[i].tno  = i;
			}

			StreamList = new StreamList(reader);
		} else {
			Hash = 0;
			grpsize_ = new int[0];
			item_ = new Item[0];
		}
	}

	public long Hash { get; private set; }

	public Item[]	ItemList		{ get { return item_;	} }
	public int[]	GrpSizeList		{ get { return grpsize_;	} }
	public StreamList StreamList	{ get; private set; }
}

public class AssetManager {
	public static class Type {
		public const int ATLAS = Data.ASSET_ATLAS;
		public const int PREFAB = Data.ASSET_PREFAB;
		public const int AE = Data.ASSET_AE;
		public const int BYTES = Data.ASSET_BYTES;
	}
	/// <summary>
	/// Runtime entry for one asset; Init fills in name after construction, with the extension
	/// removed.
	/// </summary>
	public struct Item {
		public uint		pos;
		public int		size;
		public long		hash;
		public int		tno;
		public string	name;

		public Item(uint ipos, int isize, long ihash, int itno) {
			pos  = ipos;
			size = isize;
			hash = ihash;
			tno  = itno;
			name = null;
		}
	}

	/// <summary>
	/// Reads assets from data.unity3d under DataPath. grp_, no_ and state_ hold one pending
	/// asynchronous request, so a new ReadAsync replaces any unfinished one.
	/// </summary>
	public class Reader {
		private enum State {
			NONE,
			START,
			READ,
			INST,
			INST_WRITE,
			THREAD_START,
			THREAD_WAIT,
			ERROR,
		}

		/// <summary>
		/// Shared count of running reads; while it is above zero, Install keeps its writers open.
		/// </summary>
		private static int			ref_ = 0;

		private Garrimex.File.Reader		reader_;
		private Garrimex.File.Writer		writer_;
		private System.Threading.Thread	thread_;
		private byte[]				bin_;
		private byte[]				out_;
		private long				hash_;
		private ServerReader		www_;
		private int					grp_;
		private int					no_;
		private State				state_;

		public Reader() {
			string path = AssetManager.DataPath + "data.unity3d";
			reader_ = new Garrimex.File.Reader(path);
		}

		/// <summary>
		/// Setting true adds one and setting false removes one, so each true needs a matching
		/// false.
		/// </summary>
		public static bool Reading {
			set {
				if (value) {
					ref_++;
				} else {
					ref_--;
				}
			}

			get { return (ref_ > 0); }
		}

		public void OnDestroy() {
			if (reader_ != null) {
				reader_.Close();
				reader_ = null;
			}
		}

		/// <summary>
		/// Returns null for an item whose bit is not set, and nothing is downloaded. The return
		/// value of Revert is ignored, so no hash check is made here.
		/// </summary>
		public byte[] Read(int grp, int id) {
			AssetManager.Item item = AssetManager.item_[grp][id];

			if (AssetManager.inst_data_.Get(item.tno)) {
				byte[] buf = new byte[item.size];

				reader_.Seek(item.pos);
				reader_.Read(buf, item.size);

				SecretCode.Revert(buf, buf);

				return buf;
			}

			return null;
		}

		public void ReadAsync(int grp, int id) {
			grp_ = grp;
			no_  = id;
			state_ = State.START;
			// Paired with the decrement when CheckAsync hands back the data.
			ref_++;
		}

		/// <summary>
		/// Poll until the result is non-null; the loop steps through states until one must wait. A
		/// locally stored item goes START, READ, THREAD_START, THREAD_WAIT. A missing one goes
		/// START, INST, INST_WRITE, THREAD_START, THREAD_WAIT. A failure parks in ERROR and
		/// restarts from START once ServerError is no longer active.
		/// </summary>
		public byte[] CheckAsync() {
			for (;;) {
				switch (state_) {
				case State.NONE:
					return null;
				case State.START:
					AssetManager.Item item = AssetManager.item_[grp_][no_];
					if (AssetManager.inst_data_.Get(item.tno)) {
						bin_ = new byte[item.size];
						reader_.Seek(item.pos);
						reader_.ReadAsync(bin_, item.size);
						state_ = State.READ;
					} else {
						// Install is still writing this very item, so wait; on a later poll its
						// bit is set and the local path is taken.
						if (AssetManager.Install.Active && AssetManager.Install.Grp == grp_ && AssetManager.Install.No == no_) {
							return null;
						}
						www_ = new ServerReader(AssetManager.ServerPath + item.name + ".unity3d");
						state_ = State.INST;
					}
					hash_ = item.hash;
					break;
				case State.READ:
					if (!reader_.Reading) {
						state_ = State.THREAD_START;
					} else {
						return null;
					}
					break;
				case State.INST:
					if (www_.Error != null) {
						ServerError.Set(www_.Error);
						www_.Close();
						state_ = State.ERROR;
					} else
					if (www_.Done) {
						bin_ = www_.Bytes;
						www_.Close();
						www_ = null;
						// The downloaded length must equal the list's size, otherwise the request
						// goes to ERROR.
						if (AssetManager.item_[grp_][no_].size == bin_.Length) {
							state_ = State.INST_WRITE;
						} else {
							ServerError.Set("size error " + AssetManager.item_[grp_][no_].name + "\n server(" + bin_.Length + ")  list(" + AssetManager.item_[grp_][no_].size + ")");
							state_ = State.ERROR;
						}
					} else {
						return null;
					}
					break;
				case State.INST_WRITE:
					// Install holds one write at a time, so wait until it is idle.
					if (AssetManager.Install.Active) {
						return null;
					}
					AssetManager.Install.Write(grp_, no_, bin_);
					state_ = State.THREAD_START;
					break;
				case State.THREAD_START:
					// Decoding goes into a separate out_ array, leaving bin_ unchanged;
					// Install.Write stored a reference to that same array.
					out_ = new byte[bin_.Length];
					thread_ = new System.Threading.Thread(delegate() {
						long hash;
						hash = SecretCode.Revert(bin_, out_);
						// A mismatch is reported only by nulling out_, which THREAD_WAIT checks.
						if (hash != hash_) {
							out_ = null;
						}
					});
					thread_.Start();
					state_ = State.THREAD_WAIT;
					break;
				case State.THREAD_WAIT:
					// On a mismatch, also wait for Install to finish, since its write of this item
					// sets the bit; clearing the bit afterwards makes the next attempt download
					// again.
					if (!thread_.IsAlive && (out_ != null || !AssetManager.Install.Active)) {
						thread_ = null;
						if (out_ == null) {
							AssetManager.inst_data_.Reset(AssetManager.item_[grp_][no_].tno);
							ServerError.Set("hash error (" + AssetManager.item_[grp_][no_].name + ")");
							state_ = State.ERROR;
							break;
						}
						state_ = State.NONE;
						ref_--;
						return out_;
					} else {
						return null;
					}
				case State.ERROR:
					if (!ServerError.Active) {
						state_ = State.START;
					} else {
						return null;
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// Static single-slot writer. Write stores the bytes at the item's offset in data.unity3d.
	/// Update then sets the item's bit and writes the byte holding it into inst.unity3d. Both files
	/// open on the first write and close after one second with no write and no active reading.
	/// </summary>
	private class Install {
		private enum State {
			WRITE_DATA,
			WRITE_INST,
		}

		public static bool				Active = false;

		private static State			state_;
		private static string			path_inst_;
		private static string			path_data_;
		private static bool				open_ = false;
		private static Garrimex.File.Writer	writer_data_;
		private static Garrimex.File.Writer	writer_inst_;
		private static int				grp_;
		private static int				no_;
		private static byte[]			bin_;
		private static float			time_;
		private static byte[]			inst_bytes_ = new byte[1];

		private static Garrimex.Task			task_;

		public static void Init() {
			task_ = new Garrimex.Task(Update, Priority.PSYS_INSTALL_UPDATE);
			path_inst_ = AssetManager.DataPath + "inst.unity3d";
			path_data_ = AssetManager.DataPath + "data.unity3d";
		}

		public static void OnDestroy() {
			if (task_ != null) {
				task_.Clear();
				task_ = null;
			}

			if (open_) {
				writer_inst_.Close();
				writer_inst_ = null;
				writer_data_.Close();
				writer_data_ = null;
				open_ = false;
			}
		}

		public static int Grp { get { return grp_; } }
		public static int No { get { return no_; } }

		/// <summary>
		/// Callers wait for Active to be false first, since this replaces grp_, no_ and bin_.
		/// </summary>
		public static void Write(int grp, int no, byte[] bin) {
			Active = true;
			grp_ = grp;
			no_ = no;
			bin_ = bin;

			if (!open_) {
				writer_data_ = new Garrimex.File.Writer(path_data_, false);
				writer_inst_ = new Garrimex.File.Writer(path_inst_, false);
				open_ = true;
			}

			writer_data_.Seek(AssetManager.item_[grp_][no_].pos);
			writer_data_.WriteAsync(bin_);
			state_ = State.WRITE_DATA;
		}

		private static void Update() {
			if (Active) {
				switch (state_) {
				case State.WRITE_DATA:
					if (!writer_data_.Writing) {
						int tno = AssetManager.item_[grp_][no_].tno;
						writer_data_.Seek(AssetManager.item_[grp_][no_].pos);

						// Example: tno 13 is bit 5 of byte 1, so byte 1 is written at offset 1 of
						// inst.unity3d.
						int bno = tno >> 3;
						// The bit is set only after the data write has finished.
						AssetManager.inst_data_.Set(tno);
						inst_bytes_[0] = AssetManager.inst_data_.Bytes[bno];
						writer_inst_.Seek(bno);
						writer_inst_.WriteAsync(inst_bytes_);
						state_ = State.WRITE_INST;
					}
					break;
				case State.WRITE_INST:
					if (!writer_inst_.Writing) {
						writer_inst_.Seek(0);
						time_ = 1.0f;
						Active = false;
					}
					break;
				}
			} else
			if (open_ && !AssetManager.Reader.Reading) {
				time_ -= UnityEngine.Time.deltaTime;
				if (time_ <= 0) {
					writer_data_.Close();
					writer_data_ = null;
					writer_inst_.Close();
					writer_inst_ = null;
					open_ = false;
				}
			}
		}
	}

	/// <summary>
	/// Installs everything missing: first each uninstalled stream item, then each asset in group
	/// and number order through AssetManager's asynchronous read. The constructor sets Active.
	/// Update must be polled, and it stays at LOAD_START until Start is called. Progress is the
	/// completed count over max_.
	/// </summary>
	public class FullInstall {
		private enum State {
			START,
			CHECK,
			LOAD_START,
			STREAM,
			STREAM_WAIT,
			STREAM_NEXT,
			ASSET,
			ASSET_WAIT,
			ASSET_NEXT,
			END,
			NONE,
		}

		private State				state_;
		private bool				start_;
		private ServerReader		www_;
		private int					max_;
		private int					size_;
		private int					grp_;
		private int					no_;

		public FullInstall() {
			Active = true;
			Progress = 0;
			start_ = false;
		}

		public void OnDestroy() {
		}

		public void Start() {
			start_ = true;
		}

		public void Update() {
			for (;;) {
				switch (state_) {
				case State.START:
					if (AssetManager.Install.Active) {
						return;
					}
					AssetManager.Reader.Reading = true;
					state_ = State.CHECK;
					break;
				case State.CHECK:
					// max_ counts missing assets plus uninstalled stream items. Example: 3 and 1
					// give 4, so each completion adds 0.25 to Progress.
					max_ = 0;
					size_ = 0;
					foreach (AssetManager.Item[] list in AssetManager.item_) {
						foreach (AssetManager.Item item in list) {
							if (!AssetManager.inst_data_.Get(item.tno)) {
								max_++;
							}
						}
					}
					foreach (StreamList.Item item in AssetManager.StreamList.ItemList) {
						if (!item.install) {
							max_++;
						}
					}
					state_ = State.LOAD_START;
					break;
				case State.LOAD_START:
					if (!start_) {
						return;
					}
					if (max_ > 0) {
						no_ = 0;
						if (AssetManager.StreamList.ItemList.Length > 0) {
							state_ = State.STREAM;
						} else {
							grp_ = 0;
							state_ = State.ASSET;
						}
					} else {
						state_ = State.END;
					}
					break;
				case State.STREAM:
					if (AssetManager.StreamList.ItemList[no_].install) {
						state_ = State.STREAM_NEXT;
					} else {
						AssetManager.StreamList.Install(no_);
						state_ = State.STREAM_WAIT;
					}
					break;
				case State.STREAM_WAIT:
					if (!AssetManager.StreamList.ItemList[no_].install) {
						return;
					}
					size_++;
					Progress = (float)size_ / max_;
					state_ = State.STREAM_NEXT;
					break;
				case State.STREAM_NEXT:
					no_++;
					if (no_ < AssetManager.StreamList.ItemList.Length) {
						state_ = State.STREAM;
					} else {
						no_ = 0;
						grp_ = 0;
						state_ = State.ASSET;
						break;
					}
					break;
				case State.ASSET:
					if (!AssetManager.inst_data_.Get(AssetManager.item_[grp_][no_].tno)) {
						// Uses the shared Reader's single request slot, so another ReadAsync
						// meanwhile would replace this one.
						AssetManager.ReadAsync(grp_, no_);
						state_ = State.ASSET_WAIT;
					} else {
						state_ = State.ASSET_NEXT;
					}
					break;
				case State.ASSET_WAIT:
					byte[] bin = AssetManager.CheckAsync();
					if (bin == null) {
						return;
					}
					size_++;
					Progress = (float)size_ / max_;
					state_ = State.ASSET_NEXT;
					break;
				case State.ASSET_NEXT:
					no_++;
					// Past the end of a group, move to the next. An empty group breaks out with
					// ASSET_NEXT still set, so the next pass skips it too. Example: groups of
					// sizes 2, 0 and 1 visit (0,0), (0,1), then (2,0).
					if (no_ >= AssetManager.item_[grp_].Length) {
						no_ = 0;
						grp_++;
						if (grp_ >= AssetManager.item_.Length) {
							state_ = State.END;
							break;
						} else
						if (AssetManager.item_[grp_].Length <= 0) {
							break;
						}
					}
					state_ = State.ASSET;
					break;
				case State.END:
					// Waits for a last pending write, then releases the Reading count taken in
					// START.
					if (AssetManager.Install.Active) {
						return;
					}
					AssetManager.Reader.Reading = false;
					Progress = 1.0f;
					Active = false;
					return;
				case State.NONE:
					return;
				}
			}
		}

		public float	Progress { get; private set; }
		public bool		Active { get; private set; }

		public int		Max { get { return max_; } }
		public int		Now { get { return size_; } }
	}

	/// <summary>
	/// item_ is indexed [grp][no]; name2no_ maps each group's names, without extension, to no.
	/// </summary>
	private static Item[][]							item_;
	private static Dictionary<string, int>[]		name2no_;
	private static Reader							data_;
	private static InstallData						inst_data_;

	public static byte[] Read(int grp, int id) {
		return data_.Read(grp, id);
	}

	public static void ReadAsync(int grp, int id) {
		data_.ReadAsync(grp, id);
	}

	public static byte[] CheckAsync() {
		return data_.CheckAsync();
	}

	public static Item[] GetItemList(int grp) {
		return item_[grp];
	}

	public static int GetItemCount(int grp) {
		return item_[grp].Length;
	}

	/// <summary>
	/// The Dictionary indexer throws KeyNotFoundException for an unknown name.
	/// </summary>
	public static byte[] Read(int grp, string name) {
		return data_.Read(grp, name2no_[grp][name]);
	}

	public static void ReadAsync(int grp, string name) {
		data_.ReadAsync(grp, name2no_[grp][name]);
	}

	public static int GetItemId(int grp, string name) {
		return name2no_[grp][name];
	}

	public static string GetItemName(int grp, int id) {
		return item_[grp][id].name;
	}

	public static string ServerPath { get; private set; }
	public static string DataPath   { get; private set; }

	public static bool CheckInstalled(int grp, int id) {
		return inst_data_.Get(item_[grp][id].tno);
	}

	public static bool Installed {
		get {
			return inst_data_.Installed && StreamList.Installed;
		}
	}

	public static StreamList StreamList	{ get; private set; }

	/// <summary>
	/// Table sizes come from GrpSizeList, and each record lands at [grp][no]. Install.Init must run
	/// before any Write, since it sets the file paths.
	/// </summary>
	public static void Init(AssetBundleList ablist, InstallData inst, string data_path, string server_path) {
		inst_data_  = inst;
		DataPath    = data_path;
		ServerPath  = server_path;
		StreamList  = ablist.StreamList;

		if (StreamList != null) {
			StreamList.CheckInstall();
		}

		Install.Init();

		data_ = new Reader();

		item_    = new Item[ablist.GrpSizeList.Length][];
		name2no_ = new Dictionary<string, int>[ablist.GrpSizeList.Length];
		for (int i = 0; i < item_.Length; i++) {
			item_[i] = new Item[ablist.GrpSizeList[i]];
			name2no_[i] = new Dictionary<string, int>();
		}

		foreach (AssetBundleList.Item data in ablist.ItemList) {
			item_[data.grp][data.no] = new Item(
				data.pos,
				data.size,
				data.hash,
				data.tno
			);
			string name = data.name;
			// Text from the last dot on is dropped, so "Icon.png" becomes "Icon". Dictionary.Add
			// throws if two items in one group share the result.
			int no = name.LastIndexOf('.');
			if (no >= 0) {
				name = name.Remove(no);
			}
			item_[data.grp][data.no].name = name;
			name2no_[data.grp].Add(name, data.no);
		}
	}

	public static void OnDestroy() {
		if (name2no_ != null) {
			for (int i = 0; i < name2no_.Length; i++) {
				name2no_[i].Clear();
				name2no_[i] = null;
			}
			name2no_ = null;
		}

		if (data_ != null) {
			data_.OnDestroy();
			data_ = null;
		}

		Install.OnDestroy();

		inst_data_ = null;
	}
}
