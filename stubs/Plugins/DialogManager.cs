// Stand-in for the native dialog plugin (UnityNativeDialogPlugin DialogManager): a dialog is a printed line,
// and the host answers it with Answer.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

public class DialogManager
{
    public static DialogManager Instance { get; } = new DialogManager();

    string decide_ = "Yes";
    string cancel_ = "No";
    int id_;
    readonly List<Action<bool>> open_ = new List<Action<bool>>();

    /// <summary>
    /// close is ignored, since this stub has no submit dialog.
    /// </summary>
    public void SetLabel(string decide, string cancel, string close)
    {
        decide_ = decide;
        cancel_ = cancel;
    }

    public int ShowSelectDialog(string msg, Action<bool> del)
    {
        Engine.Log("Dialog: " + msg + " [" + decide_ + " / " + cancel_ + "]");
        open_.Add(del);
        return ++id_;
    }

    // ホスト用: 決定ボタンの文字
    public string DecideLabel { get { return decide_; } }

    // ホスト用: 答えを待っているダイアログがあるか
    public bool Open { get { return open_.Count > 0; } }

    // ホスト用: いちばん上のダイアログに答える (true = 決定)
    public void Answer(bool decide)
    {
        if (open_.Count == 0) return;
        var del = open_[open_.Count - 1];
        open_.RemoveAt(open_.Count - 1);
        del?.Invoke(decide);
    }
}
