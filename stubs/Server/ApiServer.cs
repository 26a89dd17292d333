// Stand-in for the game's API server: POST /Api/abs_api with the form field "post".
// It decrypts with the game's AESManager, dispatches on model/method, and answers from each user's state.
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class ApiServer
{
    // 返す結果コード (Web.ResultCode と同じ番号)
    public const int NORMAL = 0, ERROR_API = 1, MAINTENANCE = 2, USER_ERROR = 4;

    // ハンドラーが NORMAL 以外で答えるとき
    public class ApiError : Exception
    {
        public readonly int Code;

        public ApiError(int code, string message) : base(message)
        {
            Code = code;
        }
    }

    [Serializable]
    class SendData
    {
        public string hash;
        public string date;
        public string iv;
        public int retry;
        public string bodys;
    }

    [Serializable]
    class ResultData
    {
        public int result;
        public string bodys;
        public string error;
    }

    // user が null のときは利用者なしで呼べる API
    delegate string Handler(User user, string body);

    readonly Settings settings_;
    readonly Dictionary<string, (bool user, Handler handler)> handlers_ = new Dictionary<string, (bool, Handler)>();
    readonly Dictionary<string, string> replies_ = new Dictionary<string, string>();

    public ApiServer(Settings settings)
    {
        settings_ = settings;
        State = ServerState.Load(settings.StateFile);
        On("system/check_version", false, CheckVersion);
        Register();
    }

    public ServerState State { get; }

    // テスト用 (ゲームからは使わない): 次の 1 回の呼び出しへの答えを変える
    //   NextResult      NORMAL 以外のこの結果コードで答える (NextError がその error)
    //   LoseNextAnswer  処理して答えを覚えた後、答えを返さずに切る (届かなかった答え)
    //   FailNextCall    処理せずに 500 とエラーページで答える (サーバーの障害)
    public int NextResult;
    public string NextError = "";
    public bool LoseNextAnswer;
    public bool FailNextCall;

    partial void Register();

    void On(string api, bool need_user, Handler handler)
    {
        handlers_[api] = (need_user, handler);
    }

    public string Handle(string post)
    {
        var send = JsonUtility.FromJson<SendData>(post);
        // 再送 (retry > 0) には同じ答えを返す
        string key = send.hash + "/" + send.date + "/" + send.iv;
        if (send.retry > 0 && replies_.TryGetValue(key, out var again)) return again;
        if (NextResult != NORMAL)
        {
            var forced = new ResultData { result = NextResult, error = NextError ?? "" };
            NextResult = NORMAL;
            return JsonUtility.ToJson(forced);
        }

        var bodys = JsonHelper.FromJsonList<Web.Api.CommonBodysData>(AESManager.DecryptRJ256(send.iv, send.bodys));
        var result = new ResultData { error = "" };
        var answers = new List<string>();
        foreach (var b in bodys)
        {
            string api = b.model + "/" + b.method;
            // メンテナンス中はバージョン確認のほかは受け付けない
            if (settings_.Maintenance != 0 && api != "system/check_version")
            {
                result.result = MAINTENANCE;
                break;
            }
            if (!handlers_.TryGetValue(api, out var h))
            {
                result.result = ERROR_API;
                result.error = "unknown api " + api;
                break;
            }
            User user = null;
            if (h.user && !State.Users.TryGetValue(send.hash ?? "", out user))
            {
                result.result = USER_ERROR;
                break;
            }
            string answer;
            try
            {
                answer = h.handler(user, b.body);
            }
            catch (ApiError e)
            {
                result.result = e.Code;
                result.error = e.Message;
                break;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(api + ": " + e);
                result.result = ERROR_API;
                result.error = api + ": " + e.Message;
                break;
            }
            var reply = new Web.Api.CommonBodysData { model = b.model, method = b.method, update_flag = b.update_flag, body = answer };
            answers.Add(JsonUtility.ToJson(reply));
        }
        if (result.result == NORMAL)
        {
            result.bodys = AESManager.EncryptRJ256(send.iv, "[" + string.Join(",", answers) + "]");
            State.Save();
        }
        string json = JsonUtility.ToJson(result);
        replies_[key] = json;
        if (LoseNextAnswer)
        {
            LoseNextAnswer = false;
            return null;
        }
        return json;
    }

    [Serializable]
    class CheckVersionResult
    {
        public int check;
        public string resver;
        public string pkgver;
    }

    string CheckVersion(User user, string body)
    {
        return JsonUtility.ToJson(new CheckVersionResult { check = settings_.Maintenance, resver = settings_.ResVer, pkgver = settings_.PkgVer });
    }
}
