// Stand-in for the Adfurikun movie-reward ad SDK (Glossom): an ad is always ready, and playing one prints a line and then
// reports start, finish and close through RewardCallback, one a frame. A host may make it report PrepareSuccess (Prepared),
// which the SDK sends whenever it has loaded an ad.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

public class AdfurikunMovieRewardUtility : MonoBehaviour
{
    public enum ADF_MovieStatus
    {
        NotPrepared,
        PrepareSuccess,
        StartPlaying,
        FinishedPlaying,
        FailedPlaying,
        AdClose,
    }

    public class ADFConfig
    {
        public string iPhoneAppID;
        public string androidAppID;
    }

    public ADFConfig config = new ADFConfig();
    public Action<ADF_MovieStatus, string, string> RewardCallback;

    readonly Queue<ADF_MovieStatus> reports_ = new Queue<ADF_MovieStatus>();
    static AdfurikunMovieRewardUtility last_;

    void Awake()
    {
        last_ = this;
    }

    // ホスト用: 広告の用意ができたと知らせる (次のフレームに PrepareSuccess)
    public static void Prepared()
    {
        last_?.reports_.Enqueue(ADF_MovieStatus.PrepareSuccess);
    }

    public bool isPreparedMovieReward()
    {
        // Always true here; the SDK gives false until an ad has been loaded.
        return true;
    }

    public void playMovieReward()
    {
        Engine.Log("Ad: movie reward (" + config.androidAppID + ")");
        reports_.Clear();
        reports_.Enqueue(ADF_MovieStatus.StartPlaying);
        reports_.Enqueue(ADF_MovieStatus.FinishedPlaying);
        reports_.Enqueue(ADF_MovieStatus.AdClose);
    }

    void Update()
    {
        if (reports_.Count > 0 && RewardCallback != null) RewardCallback(reports_.Dequeue(), config.androidAppID, "");
    }
}
