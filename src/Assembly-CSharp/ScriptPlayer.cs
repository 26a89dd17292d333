/*
 * Runs an event script one command at a time from a per-frame task. Start loads the script bytes
 * and registers Update as a task; Update reads each command code, builds its object through
 * Create, lets it read its own arguments from the shared reader and polls it until it reports
 * done. The reader, the pending command and the task are static state shared by these methods, so
 * only one script plays at a time and a new Start drops the previous task. End tears down the talk
 * window, background, curtain and characters when the data runs out or a None code is read.
 */
using Garrimex;

namespace Script
{
	// イベントスクリプトの再生
	//
	// スクリプトの形式（Loader.Bytes、リトルエンディアン）
	//   先頭 8 バイト : ヘッダー（読まない。テーブルと同じ）
	//   以降コマンドの並び : int32 命令番号（ScriptCommand）+ そのコマンドが Start で読む引数
	//                        （I = int32、F = float32、S = UTF-16LE の 0 終端文字列）
	//   データの終わり、または命令番号 -1（ScriptCommand.None）で終了
	//   Jump / JumpCheckRank / DialogBuy の飛び先はファイル先頭からのバイト位置
	//
	// 待ちのないコマンドは同じフレームで続けて実行する。
	// 待ったコマンドが終わったフレームでは次のコマンドを始めない（同じタップで次の Tap が終わらないように）。
	public static class Player
	{
		private const int HEADER_SIZE = 8;

		private static BinaryReader reader_;

		private static CommandBase command_;

		private static Task task_;

		// 再生中か
		public static bool Active
		{
			get { return task_ != null; }
		}

		// 再生開始（Data.Chara などは呼び出し側が先に入れておく）
		public static void Start(Id.Bytes id)
		{
			// A script already playing has its task removed so that two Update callbacks never
			// advance the same reader; its displays and characters are not cleared here.
			if (task_ != null)
			{
				task_.Clear();
			}
			reader_ = Loader.Bytes.Load(id);
			// Skips the unread header so the first GetInt lands on the first command code; jump
			// targets are offsets from the file start, so Pos is not rebased.
			reader_.Pos = HEADER_SIZE;
			command_ = null;
			Data.Result = false;
			task_ = new Task(Update, Priority.USER_EVENT_TALK);
		}

		// 終了（表示物とキャラを片付ける。Data.Result と Data.WindowMode は残す）
		public static void End()
		{
			if (task_ != null)
			{
				task_.Clear();
				task_ = null;
			}
			reader_ = null;
			command_ = null;

			Event.TalkWindow.End();
			Event.Bg.End();
			Event.Curtain.Destroy();

			for (int i = 0; i < Data.Chara.Length; i++)
			{
				if (Data.Chara[i].Spine != null)
				{
					Data.Chara[i].Spine.Destroy();
				}
				// Slots are refilled with a new Chara rather than set to null, so the array keeps
				// its length and holds no null entries.
				Data.Chara[i] = new Chara();
			}
			Data.Weapon = null;
			Data.Enemy = null;
			Data.PrevUnit = null;
			Data.Unit = null;
			Data.DownFloor = 0;
		}

		private static void Update()
		{
			// 待っているコマンド
			if (command_ != null)
			{
				if (command_.Update())
				{
					command_ = null;
				}
				return;
			}

			for (;;)
			{
				// Reaching the end of the data without a None code also finishes the script.
				if (reader_.Pos >= reader_.Size)
				{
					End();
					return;
				}
				ScriptCommand code = (ScriptCommand)reader_.GetInt();
				if (code == ScriptCommand.None)
				{
					End();
					return;
				}
				// The command reads its own arguments in Start, which moves the reader past them,
				// so the next pass of the loop reads the following code.
				command_ = Create(code);
				command_.Start(reader_);
				// A command that finishes at once is dropped and the loop goes on in the same
				// frame; one that needs more frames stays in command_ and the loop stops.
				if (!command_.Update())
				{
					return;
				}
				command_ = null;
			}
		}

		private static CommandBase Create(ScriptCommand code)
		{
			switch (code)
			{
			case ScriptCommand.Wait:			return new Wait();
			case ScriptCommand.Jump:			return new Jump();
			case ScriptCommand.JumpCheckRank:	return new JumpCheckRank();
			case ScriptCommand.Tap:				return new Tap();
			case ScriptCommand.TapWait:			return new TapWait();
			case ScriptCommand.Effect:			return new Effect();
			case ScriptCommand.CurtainStart:	return new CurtainStart();
			case ScriptCommand.CurtainLoop:		return new CurtainLoop();
			case ScriptCommand.CurtainOpen:		return new CurtainOpen();
			case ScriptCommand.CurtainClose:	return new CurtainClose();
			case ScriptCommand.CurtainEnd:		return new CurtainEnd();
			case ScriptCommand.FadeIn:			return new FadeIn();
			case ScriptCommand.FadeOut:			return new FadeOut();
			case ScriptCommand.CharaLoad:		return new CharaLoad();
			case ScriptCommand.CharaDisp:		return new CharaDisp();
			case ScriptCommand.CharaMove:		return new CharaMove();
			case ScriptCommand.BgDisp:			return new BgDisp();
			case ScriptCommand.Clear:			return new Clear();
			case ScriptCommand.DialogParameter:	return new DialogParameter();
			case ScriptCommand.DialogPoint:		return new DialogPoint();
			case ScriptCommand.DialogBuy:		return new DialogBuy();
			case ScriptCommand.TalkWindow:		return new TalkWindow();
			case ScriptCommand.Talk:			return new Talk();
			}
			// An unknown code throws rather than being skipped, because its argument length is
			// unknown and the reader could not find the next command.
			throw new global::System.IO.InvalidDataException("script command " + (int)code);
		}
	}
}
