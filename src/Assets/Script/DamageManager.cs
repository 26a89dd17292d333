/*
 * Recycles DamageNumber popups using two circular doubly linked lists whose heads are dummy
 * DamageNumber nodes. entry_ holds popups being shown and pool_ holds finished ones ready for
 * reuse. Start and StartHeal take a popup from the pool, or build a new one when the pool is
 * empty, then append it to the active list and start it. Disp draws every active popup and moves
 * each one that has ended back to the pool. Init must run before any other call, since it creates
 * both head nodes.
 */
using UnityEngine;

public static class DamageManager
{
    private static DamageNumber entry_;
    private static DamageNumber pool_;

    public static void Start(Character chara, int damage)
    {
        DamageNumber obj;

        if (pool_.Next != pool_)
        {
            obj = pool_.Next;
            UnLink(obj);
        }
        else
        {
            obj = new DamageNumber();
        }

        Link(entry_, obj);
        obj.Start(chara, damage);
    }


    public static void StartHeal( Character chara, int healadd ) 
    {
        DamageNumber obj;

        if (pool_.Next != pool_)
        {
            obj = pool_.Next;
            UnLink(obj);
        }
        else
        {
            obj = new DamageNumber();
        }

        Link(entry_, obj);
        obj.Start(chara, healadd, true );
    }



    public static void Disp()
    {
        DamageNumber obj = entry_.Next;

        while (obj != entry_)
        {
            // The next node is saved first because moving obj to the pool overwrites its links.
            var next = obj.Next;

            obj.Disp();

            if (obj.IsEnd)
            {
                UnLink(obj);
                Link(pool_, obj);
            }

            obj = next;
        }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public static void Init()
    {
        entry_ = new DamageNumber();
        entry_.Next =
        entry_.Prev = entry_;

        pool_ = new DamageNumber();
        pool_.Next =
        pool_.Prev = pool_;
    }

    /// <summary>
    /// 終了
    /// </summary>
    public static void OnDestroy()
    {
        while (entry_.Next != entry_)
        {
            entry_.Next.Destroy();
            UnLink(entry_.Next);
        }
        entry_.Destroy();
        entry_.Next = entry_.Prev = null;
        entry_ = null;
        while (pool_.Next != pool_)
        {
            pool_.Next.Destroy();
            UnLink(pool_.Next);
        }
        pool_.Destroy();
        pool_.Next = pool_.Prev = null;
        pool_ = null;
    }

    private static void Link(DamageNumber root, DamageNumber obj)
    {
        // Inserts obj just before root; in a circular list with a dummy head, that places it at
        // the tail.
        obj.Prev = root.Prev;
        obj.Next = root;

        obj.Prev.Next =
        obj.Next.Prev = obj;
    }

    private static void UnLink(DamageNumber obj)
    {
        obj.Next.Prev = obj.Prev;
        obj.Prev.Next = obj.Next;

        obj.Prev = obj.Next = null;
    }
}
