/*
 * Bitmap with one bit per catalogue item, indexed by tno; Install sets bits, and a failed hash
 * check clears one.
 */
using Garrimex;

public class InstallData {
	private byte[]					bin_ = null;

	public InstallData(AssetBundleList ablist) {
		AssetBundleList.Item[] list = ablist.ItemList;

		// Rounds up: 10 items need (10+7)>>3 = 2 bytes.
		bin_ = new byte[(list.Length + 7) >> 3];
		for (int i = 0; i < bin_.Length; i++) {
			bin_[i] = 0;
		}
		// Spare bits past the last item are set so Installed can test for bytes equal to 0xff;
		// with 10 items, bits 10 to 15 are set.
		for (int i = list.Length; (i & 7) != 0; i++) {
			Set(i);
		}
	}
	public InstallData(byte[] bin) {
		bin_ = bin;
	}
	public byte[] Bytes { get { return bin_; } }
	public bool Get(int no) {
		byte mask = (byte)(1 << (no & 7));
		return ((bin_[no >> 3] & mask) != 0);
	}

	public void Set(int no) {
		int	no2 = no >> 3;
		byte mask = (byte)(1 << (no & 7));
		bin_[no2] |= mask;
	}

	public void Reset(int no) {
		int	no2 = no >> 3;
		byte mask = (byte)(1 << (no & 7));
		bin_[no2] &= (byte)~mask;
	}

	public bool Installed {
		get {
			foreach (byte b in bin_) {
				if (b != 0xff) {
					return false;
				}
			}
			return true;
		}
	}
}
