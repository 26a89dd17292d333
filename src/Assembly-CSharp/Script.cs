/*
 * Defines the commands of an event script. Each command reads its operands from a shared
 * BinaryReader in its Start, then reports through Update whether it has finished waiting. The base
 * Update returns true at once, so commands without an override finish in the same step. State
 * shared between commands lives in the static Data class: eight character slots, the current
 * weapon, enemy and unit, the window mode, a floor count and the last dialog result. Branching
 * works by assigning reader.Pos, as Jump, JumpCheckRank and DialogBuy do, so position operands
 * address places in the same script stream.
 */
using Popup;
using Garrimex;
using UnityEngine;

namespace Script
{
	public static class Data
	{
		/// <summary>
		/// Read by DialogParameter when it opens the ability window.
		/// </summary>
		public static AbilityRisingWindow.Situation WindowMode;

		/// <summary>
		/// Slot operands in the commands index this array, so valid slots are 0 to 7.
		/// </summary>
		public static Chara[] Chara = new Chara[8];

		public static OriginWeapon Weapon = null;

		public static OriginEnemy Enemy = null;

		public static HeroData PrevUnit = null;

		/// <summary>
		/// The unit that DialogBuy and DialogParameter open their windows for.
		/// </summary>
		public static HeroData Unit = null;

		public static int DownFloor = 0;

		/// <summary>
		/// Written by DialogBuy with the player's answer.
		/// </summary>
		public static bool Result = false;
	}

	public class BgDisp : CommandBase
	{
		public BgDisp()
		{
		}

		public override void Start(BinaryReader reader)
		{
			// The single operand is cast straight to a ScriptBg value.
			ScriptBg bg = (ScriptBg)reader.GetInt();
			Event.Bg.Start(bg);
		}
	}

	public class CharaDisp : CommandBase
	{
		public int slot_;

		public int x_;

		public int y_;

		public CharaDisp()
		{
		}

		public override void Start(BinaryReader reader)
		{
			// Operands come in the order slot, x, y; all placement waits for Update.
			this.slot_ = reader.GetInt();
			this.x_ = reader.GetInt();
			this.y_ = reader.GetInt();
		}

		public override bool Update()
		{
			SpineController spine = Data.Chara[this.slot_].Spine;
			bool result;
			// Waits until the character's Spine is ready; a positive x mirrors the sprite with an
			// X scale of -1, while x of 0 or below leaves the scale as it was.
			if (spine.Ready)
			{
				if (this.x_ > 0)
				{
					spine.Scale = new Vector3(-1f, 1f, 1f);
				}
				spine.SetMotion(ID.MOTION.IDLE, true, 0);
				spine.Visible = true;
				spine.Layer = Layer.EVENT;
				spine.Position = new Vector3(this.x_, this.y_, 0f);
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}
	}

	public class CharaLoad : CommandBase
	{
		private int slot_;

		public CharaLoad()
		{
		}

		public override void Start(BinaryReader reader)
		{
			// Operands are a slot and a hero label; Update waits until the newly created Spine
			// reports Ready.
			this.slot_ = reader.GetInt();
			string label = reader.GetString();
			OriginHero data = OriginHero.GetData(label);
			Data.Chara[this.slot_].Hero = data;
			Data.Chara[this.slot_].Spine = SpineController.Create(data, Layer.EVENT, ID.MOTION.IDLE);
		}

		public override bool Update()
		{
			return Data.Chara[this.slot_].Spine.Ready;
		}
	}

	public class CharaMove : CommandBase
	{
		private SpineController spine_;

		private Vector3 start_;

		private Vector3 end_;

		private float rate_;

		private float now_;

		public CharaMove()
		{
		}

		public override void Start(BinaryReader reader)
		{
			int target = reader.GetInt();
			int x = reader.GetInt();
			int y = reader.GetInt();
			int frames = reader.GetInt();
			// Frames are counted at 60 per second, so 120 frames give a rate of 0.5 per second and
			// the move takes 2 seconds.
			this.rate_ = 60f / frames;
			this.now_ = 0f;
			this.spine_ = Data.Chara[target].Spine;
			this.spine_.SetMotion(ID.MOTION.WALK, true, 0);
			// The move starts from wherever the character is now, while the end point is an
			// absolute local position.
			this.start_ = this.spine_.GameObject.transform.localPosition;
			this.end_ = new Vector3(x, y, 0f);
		}

		public override bool Update()
		{
			this.now_ += Time.deltaTime;
			float progress = this.now_ * this.rate_;
			bool result;
			// For example, with 60 frames and 0.5 seconds elapsed, progress is 0.5 and the
			// character is halfway; at 1 or above it snaps to the end, returns to idle and
			// releases the controller.
			if (progress < 1f)
			{
				this.spine_.GameObject.transform.localPosition = Vector3.Lerp(this.start_, this.end_, progress);
				result = false;
			}
			else
			{
				this.spine_.GameObject.transform.localPosition = this.end_;
				this.spine_.SetMotion(ID.MOTION.IDLE, true, 0);
				this.spine_ = null;
				result = true;
			}
			return result;
		}
	}

	public class Clear : CommandBase
	{
		public Clear()
		{
		}

		public override void Start(BinaryReader reader)
		{
			for (int i = 0; i < Data.Chara.Length; i++)
			{
				// Slots that never loaded a Spine are skipped; loaded ones are moved to layer 0.
				if (Data.Chara[i].Spine != null)
				{
					Data.Chara[i].Spine.GameObject.layer = 0;
				}
			}
			Event.TalkWindow.End();
			Event.Bg.End();
		}
	}

	/// <summary>
	/// The default Start reads no operands, and the default Update finishes at once.
	/// </summary>
	public class CommandBase
	{
		public CommandBase()
		{
		}

		public virtual void Start(BinaryReader reader)
		{
		}

		public virtual bool Update()
		{
			return true;
		}
	}

	public class CurtainClose : CommandBase
	{
		public CurtainClose()
		{
		}

		public override void Start(BinaryReader reader)
		{
			// Only CurtainStart and CurtainLoop call Init before playing; CurtainOpen and
			// CurtainClose play on the curtain as it is already set up.
			Event.Curtain.PlayClose();
		}

		public override bool Update()
		{
			return Event.Curtain.Done;
		}
	}

	public class CurtainEnd : CommandBase
	{
		public CurtainEnd()
		{
		}

		public override void Start(BinaryReader reader)
		{
			Event.Curtain.PlayEnd();
		}

		public override bool Update()
		{
			bool result;
			// The curtain is destroyed only after its end animation reports done.
			if (Event.Curtain.Done)
			{
				Event.Curtain.Destroy();
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}
	}

	public class CurtainLoop : CommandBase
	{
		public CurtainLoop()
		{
		}

		public override void Start(BinaryReader reader)
		{
			Event.Curtain.Init();
			Event.Curtain.PlayLoop();
		}

		public override bool Update()
		{
			return Event.Curtain.Done;
		}
	}

	public class CurtainOpen : CommandBase
	{
		public CurtainOpen()
		{
		}

		public override void Start(BinaryReader reader)
		{
			Event.Curtain.PlayOpen();
		}

		public override bool Update()
		{
			return Event.Curtain.Done;
		}
	}

	public class CurtainStart : CommandBase
	{
		public CurtainStart()
		{
		}

		public override void Start(BinaryReader reader)
		{
			Event.Curtain.Init();
			Event.Curtain.PlayStart();
		}

		public override bool Update()
		{
			return Event.Curtain.Done;
		}
	}

	public class DialogBuy : CommandBase
	{
		private BinaryReader reader_;

		private GiveWeaponWindow win_;

		private int yes_;

		private int no_;

		public DialogBuy()
		{
		}

		public override void Start(BinaryReader reader)
		{
			// Operands are the two jump positions for yes and no; the reader is kept so the branch
			// can be taken when the window closes.
			this.win_ = new GiveWeaponWindow(Data.Unit, Data.Weapon);
			this.yes_ = reader.GetInt();
			this.no_ = reader.GetInt();
			this.reader_ = reader;
		}

		public override bool Update()
		{
			bool result;
			if (this.win_.Done)
			{
				Data.Result = this.win_.Result;
				// For example, with yes = 120 and no = 200, declining sets Pos to 200; the answer
				// is also kept in Data.Result.
				this.reader_.Pos = ((!this.win_.Result) ? this.no_ : this.yes_);
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}
	}

	public class DialogParameter : CommandBase
	{
		private AbilityRisingWindow win_;

		public DialogParameter()
		{
		}

		public override void Start(BinaryReader reader)
		{
			// Data.Unit and Data.WindowMode must be set before this command runs.
			this.win_ = new AbilityRisingWindow(Data.Unit, Data.WindowMode);
		}

		public override bool Update()
		{
			return this.win_.Done;
		}
	}

	public class DialogPoint : CommandBase
	{
		private PointGetWindow win_;

		public DialogPoint()
		{
		}

		public override void Start(BinaryReader reader)
		{
			this.win_ = new PointGetWindow();
		}

		public override bool Update()
		{
			return this.win_.Done;
		}
	}

	public class Effect : CommandBase
	{
		private AePlayer ae_;

		private Task task_;

		/// <summary>
		/// The index operand selects from both tables in parallel; each table holds one entry, so
		/// only index 0 exists.
		/// </summary>
		private Id.Ae[] ae_table_ = new Id.Ae[]
		{
			Id.Ae.EVOLUTION
		};

		private Id.Atlas[] atlas_table_ = new Id.Atlas[]
		{
			Id.Atlas.EVOLUTION
		};

		public Effect()
		{
		}

		public override void Start(BinaryReader reader)
		{
			int index = reader.GetInt();
			Atlas atlas = Loader.Atlas.Load(this.atlas_table_[index]);
			this.ae_ = Loader.AePlayer.Load(this.ae_table_[index], atlas, true);
			this.ae_.Play();
			// With looping off, EndFrame becomes true at the last frame, which ends the command
			// and releases the player and its draw task.
			this.ae_.Loop = false;
			// Registers Disp as a task at USER_EVENT_TALK priority so the effect is drawn until
			// Update clears it.
			this.task_ = new Task(this.Disp, Priority.USER_EVENT_TALK);
		}

		public override bool Update()
		{
			bool result;
			if (this.ae_.EndFrame)
			{
				this.ae_.Delete();
				this.ae_ = null;
				this.task_.Clear();
				this.task_ = null;
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}

		private void Disp()
		{
			// Draws on the front layer and then restores the main layer, so later drawing is not
			// moved.
			Graphic.SetLayer(Layer.FRONT);
			this.ae_.Disp();
			Graphic.SetLayer(Layer.MAIN);
		}
	}

	public class FadeIn : CommandBase
	{
		public FadeIn()
		{
		}

		public override void Start(BinaryReader reader)
		{
			// Reads and discards one operand so the reader stays aligned with the next command.
			reader.GetInt();
			InGameFade.In();
		}

		public override bool Update()
		{
			return InGameFade.Done;
		}
	}

	public class FadeOut : CommandBase
	{
		public FadeOut()
		{
		}

		public override void Start(BinaryReader reader)
		{
			reader.GetInt();
			InGameFade.Out();
		}

		public override bool Update()
		{
			return InGameFade.Done;
		}
	}

	public class Jump : CommandBase
	{
		public Jump()
		{
		}

		public override void Start(BinaryReader reader)
		{
			// The operand is an absolute position in the script.
			reader.Pos = reader.GetInt();
		}
	}

	public class JumpCheckRank : CommandBase
	{
		public JumpCheckRank()
		{
		}

		public override void Start(BinaryReader reader)
		{
			int target = reader.GetInt();
			// Jumps when the hero's Rank is below the operand minus 1; for example, an operand of
			// 3 compares against 2, so Rank 1 jumps and Rank 2 falls through to the next command.
			int rank = reader.GetInt() - 1;
			int pos = reader.GetInt();
			if (Data.Chara[target].Hero.Rank < rank)
			{
				reader.Pos = pos;
			}
		}
	}

	public class Talk : CommandBase
	{
		private global::System.Collections.Generic.HashSet<string> personality_labels_;

		private string[] personality_suffix_;

		private string[] down_floor_;

		public Talk()
		{
			// Base labels that have a separate text for each personality, chosen by appending a
			// suffix.
			global::System.Collections.Generic.HashSet<string> hashSet = new global::System.Collections.Generic.HashSet<string>();
			hashSet.Add("txt_eve_floor");
			hashSet.Add("txt_eve_lose");
			hashSet.Add("txt_eve_buy");
			hashSet.Add("txt_eve_buyok");
			hashSet.Add("txt_eve_buyng");
			hashSet.Add("txt_eve_evo");
			hashSet.Add("txt_eve_sum");
			this.personality_labels_ = hashSet;
			this.personality_suffix_ = new string[]
			{
				"_king",
				"_00",
				"_01",
				"_02",
				"_03",
				"_04",
				"_05",
				"_06",
				"_07",
				"_08",
				"_09",
				"_10",
				"_11",
				"_12"
			};
			this.down_floor_ = new string[]
			{
				"０",
				"１",
				"２",
				"３",
				"４",
				"５",
				"６"
			};
		}

		public override void Start(BinaryReader reader)
		{
			int slot = reader.GetInt();
			SpineController spine = Data.Chara[slot].Spine;
			// Plays the talk motion once and queues a looping idle motion after it.
			spine.SetMotion(ID.MOTION.TALK, false, 0);
			spine.AddMotion(ID.MOTION.IDLE, true, 0f, 0);
			string text = reader.GetString();
			if (this.personality_labels_.Contains(text))
			{
				int personality = Data.Chara[slot].Hero.Personality;
				// Suffix choice: a king in slot 0 uses index 1, "_00"; a king in any other slot
				// uses its Personality as the index; any other hero uses Personality + 1, so
				// personality 3 gives index 4, "_03".
				if (slot == 0 && Data.Chara[0].Hero.Job == ID.JOB_TYPE.KING)
				{
					personality = 1;
				}
				else if (Data.Chara[slot].Hero.Job != ID.JOB_TYPE.KING)
				{
					personality++;
				}
				text += this.personality_suffix_[personality];
			}
			OriginEvent data = OriginEvent.GetData(text);
			string message = data.Text;
			// Placeholders are filled only when their source is set: @weapon@, @monster@,
			// @element@ (the name of the enemy's weak element) and @floor@.
			if (Data.Weapon != null)
			{
				message = message.Replace("@weapon@", Data.Weapon.Name);
			}
			if (Data.Enemy != null)
			{
				message = message.Replace("@monster@", Data.Enemy.Name);
			}
			if (Data.Enemy != null)
			{
				message = message.Replace("@element@", OriginElement.GetData(Data.Enemy.Weak).Name);
			}
			if (Data.DownFloor > 0)
			{
				message = message.Replace("@floor@", this.down_floor_[Data.DownFloor]);
			}
			Event.TalkWindow.SetText(message);
		}
	}

	public class TalkWindow : CommandBase
	{
		public TalkWindow()
		{
		}

		public override void Start(BinaryReader reader)
		{
			ScriptWindowType scriptMessage = (ScriptWindowType)reader.GetInt();
			// TALK_OFF closes the talk window; any other type opens it in that mode.
			if (scriptMessage != ScriptWindowType.TALK_OFF)
			{
				Event.TalkWindow.Start(scriptMessage);
			}
			else
			{
				Event.TalkWindow.End();
			}
		}
	}

	public class Tap : CommandBase
	{
		public Tap()
		{
		}

		public override bool Update()
		{
			// Finishes on the frame a touch is released inside the in-game rectangle.
			return Garrimex.Touch.CheckEdge(Config.INGAME_RECT, TouchState.UP);
		}
	}

	public class TapWait : CommandBase
	{
		private float time_;

		public TapWait()
		{
		}

		public override void Start(BinaryReader reader)
		{
			// The operand is a float in seconds; the command finishes when that time runs out or
			// on a tap, whichever comes first.
			this.time_ = reader.GetFloat();
		}

		public override bool Update()
		{
			this.time_ -= Time.deltaTime;
			bool result;
			if (this.time_ < 0f)
			{
				result = true;
			}
			else
			{
				result = Garrimex.Touch.CheckEdge(Config.INGAME_RECT, TouchState.UP);
			}
			return result;
		}
	}

	public class Wait : CommandBase
	{
		/// <summary>
		/// One count is one frame at 60 per second, so a count of 30 waits 0.5 seconds and a count
		/// of 0 ends on the first Update.
		/// </summary>
		private const float SEC_PER_COUNT = 0.016666668f;

		private float time_;

		public Wait()
		{
		}

		public override void Start(BinaryReader reader)
		{
			int count = reader.GetInt();
			this.time_ = count * SEC_PER_COUNT;
		}

		public override bool Update()
		{
			this.time_ -= Time.deltaTime;
			return this.time_ <= 0f;
		}
	}
}
