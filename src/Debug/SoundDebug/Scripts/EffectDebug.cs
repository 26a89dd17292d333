/*
 * Debug panel that browses skill effects by index and has a HeroDebug play the chosen one.
 * Prev/Next keep SetNo within 0 to Count - 1 and refresh a title with the effect and sound names;
 * Play commits SetNo to No first.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SoundDebug
{
	public class EffectDebug : MonoBehaviour {
		[SerializeField] Text Title;
		[SerializeField] Text PlayButton;
		[SerializeField] int No;

		int SetNo;

		public void Init()
		{
			Title.text = GetTitle;
			PlayButton.text = "PLAY";
		}

		public void Destroy()
		{
		}

		void Update()
		{

		}

		string GetTitle {
			get {
				OriginSkillEffect data = OriginSkillEffect.GetData(SetNo);
				return "EFFECT [" + data.Name + "] + SE [" + data.Se + "]";
			}
		}

		public void OnClickPlay(HeroDebug hero_debug) {
			if (No != SetNo) {
				No = SetNo;
				Title.text = GetTitle;
			}

			hero_debug.PlaySkill(OriginSkillEffect.GetData(No));
		}

		public void OnClickNext()
		{
			if (SetNo < (OriginSkillEffect.Count - 1))
			{
				SetNo++;
				Title.text = GetTitle;
			}
		}
		
		public void OnClickPrev()
		{
			if (SetNo > 0)
			{
				SetNo--;
				Title.text = GetTitle;
			}
		}
	}
}
