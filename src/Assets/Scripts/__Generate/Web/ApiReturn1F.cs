/*
 * Sends the floor model's return_1f request with a bonus value and every quest count still pending
 * in QuestUnsentData. It then hands the counts returned in the reply back to QuestUnsentData. The
 * reply also carries units and per-floor enemy data in the shape ApiGetEnemyList defines.
 */
using System.Collections.Generic;

namespace Web
{
	public class ApiReturn1F : Api
	{
		private const string model = "floor";
		private const string method = "return_1f";
		private const string model_method = model + "/" + method;

		private ResultData result_;

		public ApiReturn1F(int bonus) : base(true)
		{
			var data = new SendData();
			data.bonus= bonus;
			// Pending counts are copied once, here, so counts recorded after construction are left
			// out. Two pending entries become a two-element array filled at x 0 and 1; no entries
			// give an empty array.
			List<QuestUnsentData.QuestCountData> send_data = QuestUnsentData.GetList();
			data.quest_datas = new Web.Api.QuestCountSendData[send_data.Count];
			int x = 0;
			foreach (QuestUnsentData.QuestCountData quest_count in send_data) {
				data.quest_datas[x] = new Web.Api.QuestCountSendData();
				data.quest_datas[x].label = quest_count.quest;
				data.quest_datas[x].count = quest_count.count;
				x ++;
			}
			string body_str = UnityEngine.JsonUtility.ToJson(data);
			
			Model = model;
			Method = method;
			Body = body_str;
		}

		protected override void Finish(string bodys)
		{
			result_ = UnityEngine.JsonUtility.FromJson<ResultData>(bodys);
			QuestUnsentData.Result(result_.quest_datas);
		}

		public ResultData Result
		{
			get{return result_;}
		}

		public class ResultData
		{
			public ResultUnitData[] unit;
			public ApiGetEnemyList.ResultEnemyFloorData[] floor_data;
			public ResultQuestCountData[] quest_datas;
		};

		private class SendData
		{
			public int bonus;
			public QuestCountSendData[] quest_datas;
		};

	};
};
