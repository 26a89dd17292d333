// Stand-in for the Spine runtime (spine-csharp / spine-unity): a skeleton is a list of named slots and an animation is
// a name with a length, both from the prefab placeholder. Track time advances each frame; nothing is drawn, but the
// screen's line for the object names the animation playing.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

namespace Spine
{
    public class ExposedList<T> : List<T> { }

    public class Attachment
    {
        internal readonly string name_;

        internal Attachment(string name) { name_ = name; }
        public override string ToString() { return name_; }
    }

    public class Slot
    {
        readonly string name_;

        // セットアップ時はスロットと同名のアタッチメントが付いている
        internal Slot(string name)
        {
            name_ = name;
            Attachment = new Attachment(name);
        }
        public Attachment Attachment { get; set; }
        public override string ToString() { return name_; }
    }

    public class Skeleton
    {
        internal Skeleton(string[] slotNames)
        {
            Slots = new ExposedList<Slot>();
            foreach (var name in slotNames ?? new string[0]) Slots.Add(new Slot(name));
        }

        public ExposedList<Slot> Slots { get; private set; }

        public Slot FindSlot(string slotName)
        {
            return Slots.Find(s => s.ToString() == slotName);
        }
        public void SetAttachment(string slotName, string attachmentName)
        {
            var slot = FindSlot(slotName);
            if (slot == null) throw new Exception("Slot not found: " + slotName);
            // Any attachment name is accepted and a fresh Attachment is made, unlike spine-csharp,
            // which throws when the slot has no such attachment.
            slot.Attachment = attachmentName == null ? null : new Attachment(attachmentName);
        }
    }

    public class TrackEntry
    {
        internal string name_;
        internal bool loop_;
        internal float delay_;          // 再生中: 開始までの残り時間 / 待ち行列: 前のエントリのこの時刻で始まる
        internal TrackEntry next_;

        public float TrackTime { get; set; }
        public float AnimationEnd { get; internal set; }
        public float AnimationTime
        {
            get
            {
                if (loop_) return AnimationEnd == 0 ? 0 : TrackTime % AnimationEnd;
                return Math.Min(TrackTime, AnimationEnd);
            }
        }
    }

    public class AnimationState
    {
        readonly Func<string, float> length_;
        readonly List<TrackEntry> tracks_ = new List<TrackEntry>();

        internal AnimationState(Func<string, float> length)
        {
            length_ = length;
        }

        public float TimeScale { get; set; } = 1.0f;

        // トラック 0 で再生中のアニメーション
        internal string Current { get { return tracks_.Count > 0 ? tracks_[0]?.name_ : null; } }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = NewEntry(animationName, loop);
            while (tracks_.Count <= trackIndex) tracks_.Add(null);
            tracks_[trackIndex] = entry;
            return entry;
        }
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var last = trackIndex < tracks_.Count ? tracks_[trackIndex] : null;
            if (last == null)
            {
                var first = SetAnimation(trackIndex, animationName, loop);
                first.delay_ = Math.Max(delay, 0);
                return first;
            }
            while (last.next_ != null) last = last.next_;
            var entry = NewEntry(animationName, loop);
            // 0 以下なら前のアニメーションの終わり (ループなら次の周の終わり) から
            if (delay <= 0)
            {
                float duration = last.AnimationEnd;
                if (duration != 0) delay += last.loop_ ? duration * (1 + (int)(last.TrackTime / duration)) : Math.Max(duration, last.TrackTime);
                else delay = last.TrackTime;
            }
            entry.delay_ = delay;
            last.next_ = entry;
            return entry;
        }

        internal void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < tracks_.Count; i++)
            {
                var current = tracks_[i];
                if (current == null) continue;
                float d = delta;
                if (current.delay_ > 0)
                {
                    current.delay_ -= d;
                    if (current.delay_ > 0) continue;
                    d = -current.delay_;
                    current.delay_ = 0;
                }
                current.TrackTime += d;
                var next = current.next_;
                if (next != null && current.TrackTime >= next.delay_)
                {
                    next.TrackTime = current.TrackTime - next.delay_;
                    next.delay_ = 0;
                    tracks_[i] = next;
                }
            }
        }

        TrackEntry NewEntry(string animationName, bool loop)
        {
            return new TrackEntry { name_ = animationName, loop_ = loop, AnimationEnd = length_(animationName) };
        }
    }
}

namespace Spine.Unity
{
    public delegate void UpdateBonesDelegate(ISkeletonAnimation animated);

    public interface ISkeletonAnimation { }

    public class SkeletonAnimation : MonoBehaviour, ISkeletonAnimation, IShown
    {
        // プレハブの代わりが与える: アニメーション名と長さ (秒)、スロット名、骨格の外枠 (x, y, 幅, 高さ。足元が原点)
        public string[] animationNames;
        public float[] animationLengths;
        public string[] slotNames;
        public float[] bounds;

        SkeletonAnimation built_for_;
        Spine.AnimationState state_;
        Skeleton skeleton_;

        public Spine.AnimationState AnimationState { get { return state; } }
        public Spine.AnimationState state { get { Build(); return state_; } }
        public Skeleton skeleton { get { Build(); return skeleton_; } }

        public event UpdateBonesDelegate UpdateComplete;

        string IShown.Shown { get { return state.Current; } }

        // 複製されたコンポーネントは自分用に作り直す
        void Build()
        {
            if (ReferenceEquals(built_for_, this)) return;
            built_for_ = this;
            skeleton_ = new Skeleton(slotNames);
            state_ = new Spine.AnimationState(Length);
            // 描画メッシュは外枠の四角形
            if (bounds == null) return;
            var filter = GetComponent<MeshFilter>() ?? gameObject.AddComponent<MeshFilter>();
            float x = bounds[0], y = bounds[1], w = bounds[2], h = bounds[3];
            filter.mesh = new Mesh { vertices = new[] { new Vector3(x, y, 0), new Vector3(x + w, y, 0), new Vector3(x, y + h, 0), new Vector3(x + w, y + h, 0) } };
        }
        float Length(string animationName)
        {
            int i = animationNames == null ? -1 : Array.IndexOf(animationNames, animationName);
            // An unknown animation name gets a length of 1 second here, whereas Spine's
            // SetAnimation and AddAnimation throw ArgumentException for an animation the skeleton
            // data lacks.
            return i >= 0 && animationLengths != null && i < animationLengths.Length ? animationLengths[i] : 1.0f;
        }

        void Awake()
        {
            Build();
        }

        void Update()
        {
            state.Update(Time.deltaTime);
            UpdateComplete?.Invoke(this);
        }
    }
}
