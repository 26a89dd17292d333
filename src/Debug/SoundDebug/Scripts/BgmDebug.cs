/*
 * Debug panel for auditioning BGM: Prev/Next step the pending track between YOUTOBE_BGM_01 and
 * YOUTOBE_BGM_01B, Play either starts it or stops the current track, and the slider sets global
 * BGM volume. Init must run first to fill the labels.
 */
using UnityEngine;
using UnityEngine.UI;
using Id;

namespace SoundDebug
{
	public class BgmDebug : MonoBehaviour {
		enum STATE {
			STOP,
			PLAY,
		}
		[SerializeField] Text Title;
		[SerializeField] Text PlayButton;
		[SerializeField] Slider Volume;
		[SerializeField] Text VolumeTitle;

		[SerializeField] Id.Bgm No;
		[SerializeField] STATE State;

		/// <summary>
		/// Track shown and played next; No changes only when Play starts a track.
		/// </summary>
		Id.Bgm SetNo;

		public void Init()
		{
			Title.text = GetTitle;
			PlayButton.text = GetPlayTitle;
			Volume.value = Garrimex.Bgm.Volume;
			VolumeTitle.text = GetVolumeTitle;
		}

		public void Destroy()
		{
			BgmPlayer.Stop(0.0f);
		}

		void Update()
		{

		}

		string GetTitle { get { return "BGM [" + SetNo + "]"; } }
		/// <summary>
		/// The button shows the action the next click takes.
		/// </summary>
		string GetPlayTitle { get { return (State == STATE.STOP)? "PLAY" : "STOP"; } }
		string GetVolumeTitle { get { return "BGM Volume [" + Garrimex.Bgm.Volume.ToString("0.00") + "]"; } }

		public void OnClickPlay() {
			if (State == STATE.PLAY) {
				State = STATE.STOP;
				BgmPlayer.Stop(0);
				PlayButton.text = GetPlayTitle;
			}
			else {
				// Commit the browsed track so the title matches what plays.
				No = SetNo;
				State = STATE.PLAY;
				BgmPlayer.Play(No, 0.5f, true);
				Title.text = GetTitle;
				PlayButton.text = GetPlayTitle;
			}
		}
		
		public void OnClickNext()
		{
            if (SetNo < Id.Bgm.YOUTOBE_BGM_01B)
            {
                SetNo = SetNo + 1;
                Title.text = GetTitle;
            }
        }
		
		public void OnClickPrev()
		{
            if (SetNo > Id.Bgm.YOUTOBE_BGM_01)
            {
                SetNo = SetNo - 1;
                Title.text = GetTitle;
            }
        }

		public void OnChangeVolume() {
			SoundSystem.ChangeBgmVolume(Volume.value);
			VolumeTitle.text = GetVolumeTitle;
		}
	}
}
