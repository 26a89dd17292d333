/*
 * Thin wrapper over a UnityEngine.WWW request with thread priority set to High; every property
 * reads the request directly, so none may be used after Close disposes it.
 */
using Garrimex;

public class ServerReader {
	public ServerReader(string path){
		www_ = new UnityEngine.WWW(path);
		www_.threadPriority = UnityEngine.ThreadPriority.High;
	}
	
	public static void Init(){
	}

	public void Close(){
		www_.Dispose();
		www_ = null;
	}

	public bool Done {
		get {
			return www_.isDone;
		}
	}

	public float Progress{
		get {
			return www_.progress;
		}
	}

	public byte[] Bytes {
		get {
			return www_.bytes;
		}
	}

	public string Error {
		get {
			return www_.error;
		}
	}

	public string Url {
		get {
			return www_.url;
		}
	}
	
	private UnityEngine.WWW www_;
}
