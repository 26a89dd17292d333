/*
 * Wraps System.IO for files under the app's persistent data folder. One-shot helpers read, write
 * or delete whole files, while Reader and Writer each keep a FileStream open for seeking and
 * partial transfers until Close disposes it. ReadAsync and WriteAsync do their work synchronously,
 * so Reading and Writing are false again by the time they return.
 */
using System.IO;

namespace Garrimex
{
	//--------------------------------------//
	// アプリのデータフォルダのファイル操作
	//--------------------------------------//
	public static class File
	{
		public static string DataPath { get { return UnityEngine.Application.persistentDataPath + "/"; } }

		public static bool Exist(string path) { return System.IO.File.Exists(path); }
		public static int GetSize(string path) { return (int)new FileInfo(path).Length; }
		/// <summary>
		/// A missing file yields null rather than an exception.
		/// </summary>
		public static byte[] Read(string path) { return Exist(path) ? System.IO.File.ReadAllBytes(path) : null; }
		public static void Write(string path, byte[] data)
		{
			// Parent folders are created first, so writing into a new subfolder succeeds.
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			System.IO.File.WriteAllBytes(path, data);
		}
		public static void Delete(string path) { if (Exist(path)) System.IO.File.Delete(path); }
		public static void CreateDirectory(string path) { Directory.CreateDirectory(path); }

		// 読み込み (非同期の読み込みは終わってから Reading が false になる)
		public class Reader
		{
			private FileStream stream_;

			public Reader(string path)
			{
				stream_ = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
			}
			public bool Reading { get; private set; }
			public void Seek(uint pos) { stream_.Seek(pos, SeekOrigin.Begin); }
			public void Read(byte[] buf, int size)
			{
				int done = 0;
				// FileStream.Read may return fewer bytes than asked. The loop keeps reading until
				// size bytes arrive or the file ends, and at the end of the file the rest of buf
				// is left untouched.
				while (done < size)
				{
					int n = stream_.Read(buf, done, size - done);
					if (n <= 0) break;
					done += n;
				}
			}
			public void ReadAsync(byte[] buf, int size)
			{
				Reading = true;
				Read(buf, size);
				Reading = false;
			}
			public void Close()
			{
				stream_.Dispose();
				stream_ = null;
			}
		}

		// 書き込み (create が true なら作り直し、false なら中身を残して開く)
		public class Writer
		{
			private FileStream stream_;

			public Writer(string path, bool create)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				// OpenOrCreate keeps the existing bytes, and writes overwrite them from the seek
				// position. The Length setter cuts the file shorter.
				stream_ = new FileStream(path, create ? FileMode.Create : FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite);
			}
			public bool Writing { get; private set; }
			public uint Length
			{
				get { return (uint)stream_.Length; }
				set { stream_.SetLength(value); }
			}
			public void Seek(long pos) { stream_.Seek(pos, SeekOrigin.Begin); }
			public void WriteAsync(byte[] data)
			{
				Writing = true;
				stream_.Write(data, 0, data.Length);
				stream_.Flush();
				Writing = false;
			}
			public void Close()
			{
				stream_.Dispose();
				stream_ = null;
			}
		}
	}
}
