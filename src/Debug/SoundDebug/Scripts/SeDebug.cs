/*
 * Debug panel for auditioning sound effects: Prev/Next step the pending id between youtobe_se_01
 * and youtobe_se_35, Play commits it to No and plays it, and the slider sets global SE volume.
 * Init must run first to fill the labels.
 */
using UnityEngine;
using UnityEngine.UI;
using Id;

namespace SoundDebug
{
	public class SeDebug : MonoBehaviour {
		[SerializeField] Text Title;
		[SerializeField] Text PlayButton;
		[SerializeField] Slider Volume;
		[SerializeField] Text VolumeTitle;

		[SerializeField] ID.SE No;

		ID.SE SetNo;

		public void Init()
		{
			Title.text = GetTitle;
			PlayButton.text = "PLAY";
			Volume.value = Garrimex.Se.Volume;
			VolumeTitle.text = GetVolumeTitle;
		}
		
		public void Destroy()
		{
		}

		void Update()
		{

		}

		string GetTitle { get { return "SE [" + SetNo + "]"; } }
		string GetVolumeTitle { get { return "SE  Volume [" + Garrimex.Se.Volume.ToString("0.00") + "]"; } }

		public void OnClickPlay() {
			// The title refreshes only when the browsed id differs from the last one played.
			if (No != SetNo) {
				No = SetNo;
				Title.text = GetTitle;
			}

			SePlayer.Play(No, 1, 1.0f, false);
		}

		public void OnClickNext()
		{
            if (SetNo < ID.SE.youtobe_se_35)
            {
                SetNo = SetNo + 1;
                Title.text = GetTitle;
            }
        }
		
		public void OnClickPrev()
		{
            if (SetNo > ID.SE.youtobe_se_01)
            {
                SetNo = SetNo - 1;
                Title.text = GetTitle;
            }
        }

		public void OnChangeVolume() {
			SoundSystem.ChangeSeVolume(Volume.value);
			VolumeTitle.text = GetVolumeTitle;
		}
	}
}
