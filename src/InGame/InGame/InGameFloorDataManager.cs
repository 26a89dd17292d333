/*
 * Makes sure enemy data for the current floor, and for the area five floors ahead, has been
 * fetched before battle. Start issues a request when data is missing and registers Update as a
 * task. Update stores the result, removes itself and calls Start again to check what is still
 * needed. Done becomes true only when no request is needed.
 */
using Web;

/*! @ingroup VitalizeGirl
    @addtogroup InGame
    @{
*/

/// <summary>ダンジョンフロア動的取得管理</summary>
public class InGameFloorDataManager
{
    /// <summary>通信</summary>
    ApiGetEnemyList api_;

    /// <summary>通信後の処理（タスク）</summary>
    void Update()
    {
        //! 通信が終わっていたら解放
        if (api_.Done)
        {
            FloorData.AddDataList(api_.Result.floor_enemys);
            api_ = null;
            Garrimex.Task.ClearSelf();
            // Calling Start again means that after the current floor's data arrives, the
            // look-ahead area is checked next.
            Start();
        }
    }

    /// <summary>通信開始</summary>
    public void Start()
    {
        int floor = CommonData.Floor;
        FloorData data = FloorData.GetData(floor);
        if (data == null)
        {
            //! 最初なので通信開始
            api_ = new ApiGetEnemyList(floor);
            Done = false;
            Garrimex.Task.Create(Update, Garrimex.Priority.SYSTEM_SCENE_MAIN);
        }
        else
        {
            //! 最初じゃないので+5Fも調べる
            // エリアが違う場合にエリアが二個読まれてしまうので開始階を調べて直す
            int area = FloorData.GetArea(floor + 5);
            // The request targets the area's first floor. For example, from floor 3 it checks the
            // area containing floor 8 and fetches from that area's start floor.
            floor = FloorData.GetStartFloor(area);
            data = FloorData.GetData(FloorData.GetStartFloor(area));
            if (data == null)
            {
                //! データが取れていないので通信開始
                api_ = new ApiGetEnemyList(floor);
                Done = false;
                Garrimex.Task.Create(Update, Garrimex.Priority.SYSTEM_SCENE_MAIN);
                return;
            }

            //! データが取れているので読み込みはもう終了
            Done = true;
        }
    }

    /// <summary>終了フラグ</summary>
    public bool Done { get; private set; }
}
