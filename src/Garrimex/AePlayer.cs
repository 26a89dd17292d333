/*
 * Plays a frame-based layered animation read from a binary stream. Load reads the total frame
 * count, the named markers (frame ranges) and the layers, and each layer builds an AeLayer of a
 * kind chosen by a type byte plus its own keyframe table. Play resets the layers and sets the
 * frame window: either the whole clip, or one marker that can optionally chain to a next marker.
 * The Priority overloads also register Disp as a Task, and Stop clears that Task. Each Disp call
 * lets every layer find its keyframe for Frame, draws all the layers, then advances Frame and
 * handles the end of the window, marker chaining, looping and loop counts.
 */
using System;
using System.IO;
using System.Collections;
using System.Threading;
using System.Collections.Generic;
using UnityEngine;

namespace Garrimex
{
    public class AePlayer
    {
        private const string VERSION = "Sx1.21 ";

        public float X;
        public float Y;
        [SerializeField, Range(0.0f, 1.0f)]
        public float Alpha = 1.0f;
        public bool AutoPlay;
        public bool Pause;
        /// <summary>
        /// Current playback frame. Disp advances it after drawing, and every layer reads it in
        /// Update to choose its keyframe.
        /// </summary>
        public int Frame;
        public Flip Flip;
        public bool UnscaleTime;
        public bool Loop = true;
        /// <summary>
        /// When true, Play and every loop wrap in Disp call Reset on every layer's AeLayer.
        /// </summary>
        public bool Reset = true;
        /// <summary>
        /// Upper limit on how far one Disp call moves Frame. If Sys reports 10 elapsed frames and
        /// SkipFrame is 4, Frame advances by 4.
        /// </summary>
        public int SkipFrame = 4;

        /// <summary>
        /// Handle to the Disp registration. It is non-null only after a Play overload that takes a
        /// Priority, until Stop.
        /// </summary>
        private Task task_;
        private bool ready_;
        /// <summary>
        /// Frame count read from the data. It is the end of the whole-clip window, and one past it
        /// is written as the final entry of every layer's keyframe table.
        /// </summary>
        private int last_frame_;
        /// <summary>
        /// Start and end of the window currently playing. A loop wrap returns to start_frame_, and
        /// reaching end_frame_ triggers chaining, looping or holding.
        /// </summary>
        private int start_frame_;
        private int end_frame_;
        private Marker[] marker_;
        /// <summary>
        /// Maps a marker name to its index in marker_. The same index is accepted by Play(int) and
        /// GetMarkerData(int).
        /// </summary>
        private Dictionary<string, int> marker_dic_;
        private LayerData[] layer_;
        /// <summary>
        /// Maps a layer name to the first layer index that carries that name. Later layers with a
        /// duplicate name can only be reached by index.
        /// </summary>
        private Dictionary<string, int> layer_dic_;
        /// <summary>
        /// Number of loop wraps left before Disp calls Stop. Zero is never decremented, so with
        /// zero the loop runs without limit.
        /// </summary>
        private int loop_count_;
        /// <summary>
        /// Marker index to switch to when the current window ends, or -1 when no switch is queued.
        /// </summary>
        private int next_play_ = -1;

        public AePlayer()
        {
            // Both flags start false, so Disp returns immediately until a Play overload runs.
            Active = EndFrame = false;
        }
        public static AePlayer Create()
        {
            return new AePlayer();
        }
        /// <summary>
        /// Loads synchronously, so Ready is already true on return. With autoplay the player also
        /// starts at once, registered at SYSTEM_AE_DISP.
        /// </summary>
        public static AePlayer Create(string aedata, Atlas atlas, bool autoplay = false)
        {
            var ae = new AePlayer();
            ae.Load(new BinaryReader(aedata), atlas);
            if (autoplay)
            {
                ae.Play(Priority.SYSTEM_AE_DISP);
            }
            return ae;
        }
        public static AePlayer Create(byte[] bytes, Atlas atlas, bool autoplay = false)
        {
            var ae = new AePlayer();
            ae.Load(new BinaryReader(bytes), atlas);
            if (autoplay)
            {
                ae.Play(Priority.SYSTEM_AE_DISP);
            }
            return ae;
        }
        /// <summary>
        /// Returns before any data is loaded, and layer_ stays null until the coroutine ends.
        /// Callers must wait for Ready before calling Play, the indexers or Length.
        /// </summary>
        public static AePlayer CreateAsync(string aedata, Atlas atlas, bool autoplay = false)
        {
            var ae = new AePlayer();
            Sys.Instance.StartCoroutine(ae.LoadAsync(aedata, atlas, autoplay));
            return ae;
        }
        public static AePlayer CreateAsync(byte[] bytes, Atlas atlas, bool autoplay = false)
        {
            var ae = new AePlayer();
            Sys.Instance.StartCoroutine(ae.LoadAsync(new BinaryReader(bytes), atlas, autoplay));
            return ae;
        }
        public void SetData(byte[] data, Atlas atlas)
        {
            Load(new BinaryReader(data), atlas);
        }
        public void SetDataAsync(byte[] data, Atlas atlas)
        {
            // Clears ready_ first so that Ready reads false until the new data has finished
            // loading.
            ready_ = false;
            Sys.Instance.StartCoroutine(LoadAsync(new BinaryReader(data), atlas, false));
        }
        public bool Ready
        {
            get { return ready_; }
        }
        public void Delete()
        {
            Stop();
        }
        /// <summary>
        /// Play() calls Stop, which clears any earlier Task, before this line creates the new one.
        /// Reversing the two steps would leave no Task registered.
        /// </summary>
        public void Play(Priority pri)
        {
            Play();
            task_ = new Task(Disp, pri);
        }
        public void Play(Priority pri, int marker, int next = -1)
        {
            Play(marker, next);
            task_ = new Task(Disp, pri);
        }
        public void Play(Priority pri, string marker, string next = null)
        {
            Play(marker, next);
            task_ = new Task(Disp, pri);
        }
        /// <summary>
        /// Plays the whole clip from frame 0 to last_frame_ with nothing chained after it. It needs
        /// loaded layers, because it iterates layer_.
        /// </summary>
        public void Play()
        {
            Stop();
            if (Reset)
            {
                for (int i = 0; i < layer_.Length; i++)
                {
                    layer_[i].AeLayer.Reset();
                }
            }
            Active = true;
            EndFrame = false;
            Frame = start_frame_ = 0;
            end_frame_ = last_frame_;
            next_play_ = -1;
        }
        /// <summary>
        /// Plays the range of marker index marker. next is a marker index queued to start when this
        /// range ends, and -1 queues nothing.
        /// </summary>
        public void Play(int marker, int next = -1)
        {
            Stop();
            if (Reset)
            {
                for (int i = 0; i < layer_.Length; i++)
                {
                    layer_[i].AeLayer.Reset();
                }
            }
            Active = true;
            EndFrame = false;
            Frame = start_frame_ = marker_[marker].StartFrame;
            end_frame_ = marker_[marker].EndFrame;
            next_play_ = next;
        }
        public void Play(string marker, string next = null)
        {
            // Looks names up with the Dictionary indexer, so an unknown name throws
            // KeyNotFoundException. A null next becomes -1, which queues nothing.
            int next_no = (next != null) ? marker_dic_[next] : -1;
            Play(marker_dic_[marker], next_no);
        }
        /// <summary>
        /// Clearing Active makes any later Disp call return at once. Frame and the window are kept
        /// as they were.
        /// </summary>
        public void Stop()
        {
            if (task_ != null)
            {
                task_.Clear();
                task_ = null;
            }
            Active = false;
        }

        /// <summary>
        /// LayerData is a struct held in an array, so assigning through layer_[no] replaces the
        /// AeLayer in the stored element itself rather than in a copy.
        /// </summary>
        public AeLayer this[int no]
        {
            set { layer_[no].AeLayer = value; }
            get { return layer_[no].AeLayer; }
        }
        /// <summary>
        /// An unknown name throws KeyNotFoundException in both the getter and the setter.
        /// </summary>
        public AeLayer this[string name]
        {
            set
            {
                int no = layer_dic_[name];
                layer_[no].AeLayer = value;
            }
            get { return layer_[layer_dic_[name]].AeLayer; }
        }
        public int Length { get { return layer_.Length; } }

        /// <summary>
        /// Runs two passes: every layer selects its keyframe before any layer draws, so a PreDisp
        /// hook runs before all the Disp calls of the same tick. After drawing, Frame advances
        /// unless Pause is set.
        /// </summary>
        public void Disp()
        {
            if (Active == false)
            {
                return;
            }
            for (int i = 0; i < layer_.Length; i++)
            {
                layer_[i].Update(this);
            }
            for (int i = 0; i < layer_.Length; i++)
            {
                layer_[i].Disp(this);
            }
            if (Pause == false)
            {
                // The frame step comes from either the scaled or the unscaled clock in Sys, chosen
                // by UnscaleTime.
                int df = (UnscaleTime == false) ? Sys.DeltaFrame : Sys.UnscaledDeltaFrame;
                Frame += (df <= SkipFrame) ? df : SkipFrame;
                // Example: marker A spans 10 to 40 and B is queued, spanning 50 to 80. With Frame
                // at 38 and a step of 3, Frame reaches 41, which is at least 40, so Frame becomes
                // 50, the window becomes 50 to 80 and the queue is cleared. EndFrame is not set on
                // this switch.
                if (Frame >= end_frame_)
                {
                    if (next_play_ >= 0)
                    {
                        Frame = start_frame_ = marker_[next_play_].StartFrame;
                        end_frame_ = marker_[next_play_].EndFrame;
                        next_play_ = -1;
                    }
                    else
                    {
                        // EndFrame is true for the Disp call in which the window end was reached.
                        EndFrame = true;
                        if (Loop == false)
                        {
                            // Without looping, Frame is held at end_frame_. Active stays true, so
                            // later calls keep drawing this frame with EndFrame true.
                            Frame = end_frame_;
                        }
                        else
                        {
                            // Any overshoot is dropped. In a window from 0 to 60, Frame 59 plus a
                            // step of 3 gives 62, which wraps to 0, not 2.
                            Frame = start_frame_;
                            if (Reset)
                            {
                                for (int i = 0; i < layer_.Length; i++)
                                {
                                    layer_[i].AeLayer.Reset();
                                }
                            }
                            // With LoopCount set to 2, the first wrap leaves 1 and the second
                            // leaves 0 and calls Stop. A count of 0 skips this block, so the loop
                            // never stops on its own.
                            if (loop_count_ > 0)
                            {
                                loop_count_--;
                                if (loop_count_ <= 0)
                                {
                                    Stop();
                                }
                            }
                        }
                    }
                }
                else
                {
                    EndFrame = false;
                }
            }
            else
            {
                // While paused, Frame does not move, and EndFrame reports whether the frozen frame
                // is at or past the window end.
                EndFrame = (Frame >= end_frame_);
            }
        }
        /// <summary>
        /// Passes each layer's current keyframe to its AeLayer.UpdatePos without advancing Frame or
        /// reselecting keyframes. This includes layers that are currently outside their visible
        /// range.
        /// </summary>
        public void UpdatePos()
        {
            for (int i = 0; i < layer_.Length; i++)
            {
                layer_[i].UpdatePos(this);
            }
        }
        public int GetLayerNo(string name)
        {
            return layer_dic_[name];
        }
        /// <summary>
        /// Searches linearly for the name that maps to no. It returns null when no name maps to
        /// that index, as for later layers with a duplicate name.
        /// </summary>
        public string GetLayerName(int no)
        {
            foreach (var a in layer_dic_)
            {
                if (a.Value == no)
                {
                    return a.Key;
                }
            }
            return null;
        }
        public bool CheckLayerName(string name)
        {
            return layer_dic_.ContainsKey(name);
        }
        public int GetMarkerNo(string name)
        {
            return marker_dic_[name];
        }
        /// <summary>
        /// Searches linearly for the name that maps to marker index no, and returns null when there
        /// is none.
        /// </summary>
        public string GetMarkerName(int no)
        {
            foreach (var a in marker_dic_)
            {
                if (a.Value == no)
                {
                    return a.Key;
                }
            }
            return null;
        }
        public bool CheckMarkerName(string name)
        {
            return marker_dic_.ContainsKey(name);
        }
        public Marker GetMarkerData(int no)
        {
            return marker_[no];
        }
        public Marker GetMarkerData(string name)
        {
            return marker_[marker_dic_[name]];
        }
        /// <summary>
        /// Set true by the Play overloads and false by Stop. Disp draws nothing while it is false.
        /// </summary>
        public bool Active { get; private set; }
        public bool EndFrame { get; private set; }
        /// <summary>
        /// Under the Conditional attributes, calls to this method are compiled only when
        /// UNITY_EDITOR or SX_DEBUG is defined.
        /// </summary>
        [System.Diagnostics.Conditional("UNITY_EDITOR"), System.Diagnostics.Conditional("SX_DEBUG")]
        public void SetGameObjectName(string name)
        {
        }
        /// <summary>
        /// Writes into a static table in AeParticleData, so the texture is shared by every player.
        /// </summary>
        public static void SetParticleTexture(int no, Texture tex)
        {
            AeParticleData.Tex[no] = tex;
        }
        public int LoopCount
        {
            get { return loop_count_; }
            // Setting a count also forces Loop on, because loop_count_ is only counted down on the
            // looping branch of Disp.
            set { Loop = true; loop_count_ = value; }
        }
        public static void Init()
        {
            AeParticleData.Init();
        }

        /// <summary>
        /// Reads the stream in this order: a version string, the last frame, the marker count, then
        /// for each marker its name, start and end. Next come the layer count, then for each layer
        /// its name followed by the LayerData block. The writer of the data must use the same
        /// order.
        /// </summary>
        private void Load(BinaryReader data, Atlas atlas)
        {
            // Read only to move the reader past it; the value is not used.
            string version = data.GetStringAscii();
            last_frame_ = data.GetInt();
            marker_ = new Marker[data.GetInt()];
            marker_dic_ = new Dictionary<string, int>();
            for (int i = 0; i < marker_.Length; i++)
            {
                // Dictionary.Add throws ArgumentException on a duplicate marker name.
                marker_dic_.Add(data.GetStringAscii(), i);
                // C# evaluates arguments left to right, so the first int read is the start frame
                // and the second is the end frame.
                marker_[i] = new Marker(data.GetInt(), data.GetInt());
            }
            int length = data.GetInt();
            layer_ = new LayerData[length];
            layer_dic_ = new Dictionary<string, int>();
            for (int i = 0; i < length; i++)
            {
                string name = data.GetStringAscii();
                // When a layer name repeats, the first index is kept; the layer is still read and
                // stored.
                if (layer_dic_.ContainsKey(name) == false)
                {
                    layer_dic_.Add(name, i);
                }
                // Init is called on the array element, so it fills the stored struct in place.
                layer_[i].Init(data, atlas, last_frame_);
            }
            ready_ = true;
        }
        private IEnumerator LoadAsync(string name, Atlas atlas, bool autoplay)
        {
            // Resources.LoadAsync is polled once per frame until the asset is available.
            var rr = Resources.LoadAsync(name);
            while (rr.isDone == false)
            {
                yield return null;
            }
            var text = rr.asset as TextAsset;
            // Load runs on a worker thread. The coroutine yields each frame until that thread
            // ends, then on the coroutine sets Ready and, with autoplay, calls Play.
            var thread = new Thread(() =>
            {
                Load(new BinaryReader(text.bytes), atlas);
            });
            thread.Start();
            while (thread.IsAlive)
            {
                yield return null;
            }
            ready_ = true;
            if (autoplay)
            {
                Play(Priority.SYSTEM_AE_DISP);
            }
        }
        private IEnumerator LoadAsync(BinaryReader data, Atlas atlas, bool autoplay)
        {
            var thread = new Thread(() =>
            {
                Load(data, atlas);
            });
            thread.Start();
            while (thread.IsAlive)
            {
                yield return null;
            }
            ready_ = true;
            if (autoplay)
            {
                Play(Priority.SYSTEM_AE_DISP);
            }
        }

        /// <summary>
        /// A frame range. Play starts at StartFrame, and Disp treats reaching EndFrame as the end
        /// of the window.
        /// </summary>
        public struct Marker
        {
            public int StartFrame;
            public int EndFrame;
            public Marker(int start_frame, int end_frame)
            {
                StartFrame = start_frame;
                EndFrame = end_frame;
            }
        }
        /// <summary>
        /// State for one layer: the inclusive visible range in_frame_ to out_frame_, the keyframe
        /// table frame_, and the cursor now_ into that table.
        /// </summary>
        private struct LayerData
        {
            public AeLayer AeLayer;
            public float W;
            public float H;
            /// <summary>
            /// Index of the current keyframe. It is kept between calls so that Update walks from
            /// its previous position instead of searching from the start.
            /// </summary>
            private int now_;
            private int in_frame_;
            private int out_frame_;
            /// <summary>
            /// Written by Update and read by Disp. It is true only while Frame lies in the layer's
            /// visible range.
            /// </summary>
            private bool disp_;
            private FrameData[] frame_;

            /// <summary>
            /// Reads, in order: the in and out frames, the texture name, W, H, an attribute byte,
            /// the animation size and frame as shorts, the keyframe count, and the layer type byte.
            /// Then come any type-specific fields, followed by the keyframes.
            /// </summary>
            public void Init(BinaryReader data, Atlas atlas, int last_frame)
            {
                in_frame_ = data.GetInt();
                out_frame_ = data.GetInt();
                string tex = data.GetStringAscii();
                W = data.GetFloat();
                H = data.GetFloat();
                int attr = data.GetByte();
                int anime_size = data.GetShort();
                int anime_frame = data.GetShort();
                int frame_num = data.GetInt();
                // One extra slot holds a sentinel at last_frame + 1, so the forward scan in Update
                // always finds a later frame_[now_ + 1] and stops.
                frame_ = new FrameData[frame_num + 1];
                // The type byte selects the layer kind: 0 atlas, 1 3D atlas, 2 mask, 3 particle, 4
                // 3D particle, 5 text, 6 3D text, 7 AeLayerAe, 8 event, 9 button, 10 number. Each
                // case reads its own extra fields and then the keyframes, using the matching Init
                // variant.
                switch (data.GetByte())
                {
                    case 0:
                        // An empty texture name gives an AeLayerAtlas with a null texture. A
                        // nonzero anime_size makes an animated layer that uses the texture's
                        // number instead of its object.
                        if (tex.Length == 0)
                        {
                            AeLayer = new AeLayerAtlas(null);
                        }
                        else if (anime_size == 0)
                        {
                            AeLayer = new AeLayerAtlas(atlas[tex]);
                        }
                        else
                        {
                            AeLayer = new AeLayerAtlas.Anime(atlas, atlas.GetTextureNo(tex), anime_size, anime_frame);
                        }
                        for (int i = 0; i < frame_num; i++)
                        {
                            frame_[i].Init(data, attr);
                        }
                        break;
                    case 1:
                        {
                            // This byte comes before the keyframes. When it is nonzero, ZTest is
                            // switched off on the created layer.
                            bool zfuncless = data.GetByte() != 0;
                            if (tex.Length == 0)
                            {
                                AeLayer = new AeLayerAtlas3d(null);
                            }
                            else if (anime_size == 0)
                            {
                                AeLayer = new AeLayerAtlas3d(atlas[tex]);
                            }
                            else
                            {
                                AeLayer = new AeLayerAtlas3d.Anime3d(atlas, atlas.GetTextureNo(tex), anime_size, anime_frame);
                            }
                            if (zfuncless)
                            {
                                AeLayer.ZTest = false;
                            }
                            for (int i = 0; i < frame_num; i++)
                            {
                                frame_[i].Init3d(data, attr);
                            }
                        }
                        break;
                    case 2:
                        AeLayer = (tex.Length > 0) ? (new AeLayerMask(atlas[tex])) : new AeLayer();
                        for (int i = 0; i < frame_num; i++)
                        {
                            frame_[i].Init(data, attr);
                        }
                        break;
                    case 3:
                        {
                            int buf_size = data.GetInt();
                            // An int is read and discarded so that the fields after it are read at
                            // the right position.
                            data.GetInt();
                            int tex_no = data.GetByte();
                            int fade = data.GetByte();
                            AeLayer = new AeLayerParticle(buf_size, tex_no, fade);
                            for (int i = 0; i < frame_num; i++)
                            {
                                frame_[i].InitParticle(data, attr);
                            }
                        }
                        break;
                    case 4:
                        {
                            int buf_size = data.GetInt();
                            data.GetInt();
                            int tex_no = data.GetByte();
                            var gravity = new Vector3(data.GetFloat(), data.GetFloat(), data.GetFloat());
                            float fade_rate = data.GetFloat();
                            // A texture number of 255 selects the atlas texture named by tex, with
                            // animation parameters. Any other value is passed through as it
                            // stands.
                            if (tex_no == 255)
                            {
                                tex_no = atlas.GetTextureNo(tex);
                                AeLayer = new AeLayerParticle3d(buf_size, atlas, tex_no, anime_size, anime_frame, gravity, fade_rate);
                            }
                            else
                            {
                                AeLayer = new AeLayerParticle3d(buf_size, tex_no, gravity, fade_rate);
                            }
                            for (int i = 0; i < frame_num; i++)
                            {
                                frame_[i].InitParticle3d(data, attr);
                            }
                        }
                        break;
                    case 5:
                        {
                            var lalign = data.GetByte();
                            // Alignment byte 0 is Center and 1 is Left; every other value maps to
                            // Right.
                            var align = (lalign == 0) ? TextAlignment.Center : (lalign == 1) ? TextAlignment.Left : TextAlignment.Right;
                            float edge = data.GetFloat();
                            // The edge colour is read in both branches, so the reader stays
                            // aligned even when edge is zero or negative.
                            var edge_col = new ColorEx((uint)data.GetInt());
                            Text.Environment env;
                            if (edge > 0)
                            {
                                // The height is truncated to an int for the text environment, so
                                // an H of 24.7 gives 24.
                                env = new Text.Environment((int)H, align, 0, 0, edge);
                                env.EdgeCol = edge_col;
                            }
                            else
                            {
                                env = new Text.Environment((int)H, align, 0, 0, true);
                            }
                            AeLayer = new AeLayerText("", env, ColorEx.White);
                            for (int i = 0; i < frame_num; i++)
                            {
                                frame_[i].InitText(data, attr);
                            }
                        }
                        break;
                    case 6:
                        {
                            bool zfuncless = data.GetByte() != 0;
                            var lalign = data.GetByte();
                            var align = (lalign == 0) ? TextAlignment.Center : (lalign == 1) ? TextAlignment.Left : TextAlignment.Right;
                            float edge = data.GetFloat();
                            var edge_col = new ColorEx((uint)data.GetInt());
                            Text.Environment env;
                            if (edge > 0)
                            {
                                env = new Text.Environment((int)H, align, 0, 0, edge);
                                env.EdgeCol = edge_col;
                            }
                            else
                            {
                                env = new Text.Environment((int)H, align, 0, 0, true);
                            }
                            AeLayer = new AeLayerText3d("", env, ColorEx.White);
                            if (zfuncless)
                            {
                                AeLayer.ZTest = false;
                            }
                            for (int i = 0; i < frame_num; i++)
                            {
                                // 3D text keyframes use the Init3d layout with twelve floats, not
                                // the InitText layout.
                                frame_[i].Init3d(data, attr);
                            }
                        }
                        break;
                    case 7:
                        AeLayer = new AeLayerAe(null);
                        for (int i = 0; i < frame_num; i++)
                        {
                            frame_[i].Init(data, attr);
                        }
                        break;
                    case 8:
                        AeLayer = new AeLayerEvent();
                        for (int i = 0; i < frame_num; i++)
                        {
                            frame_[i].Init(data, attr);
                        }
                        break;
                    case 9:
                        if (tex.Length == 0)
                        {
                            AeLayer = new AeLayerAtlas(null);
                        }
                        else
                        {
                            // If the atlas also contains a texture named tex with "On" appended
                            // (for example "Ok" and "OkOn"), the layer becomes a two-texture
                            // AeLayerButton. Otherwise it becomes an AeLayerColorButton built from
                            // two colours.
                            string texon = tex + "On";
                            if (atlas.CheckTextureName(texon) == false)
                            {
                                AeLayer = new AeLayerColorButton(atlas[tex], (ColorEx)0xe0e0e0ff, ColorEx.White);
                            }
                            else
                            {
                                AeLayer = new AeLayerButton(atlas[tex], atlas[texon]);
                            }
                        }
                        for (int i = 0; i < frame_num; i++)
                        {
                            frame_[i].Init(data, attr);
                        }
                        break; 
                    case 10:
                        {
                            bool right = data.GetByte() != 0;
                            byte digit = data.GetByte();
                            int no = atlas.GetTextureNo(tex);
                            AeLayer = new AeLayerNumber(atlas, no, right, digit);
                            for (int i = 0; i < frame_num; i++)
                            {
                                frame_[i].Init(data, attr);
                            }
                        }
                        break;
                    default:
                        break;
                }
                // Sentinel entry. Its Frame is larger than any playable frame up to last_frame.
                frame_[frame_num].Frame = last_frame + 1;
            }
            /// <summary>
            /// Moves the now_ cursor to the last keyframe whose Frame is at or below the current
            /// frame. Example with keyframes at 0, 10 and 20 and a sentinel at 61: from now_ 0 at
            /// frame 25, it steps to 1 and then 2, and stops because 61 is greater than 25. From
            /// now_ 2 at frame 5, it steps back through 1 to 0.
            /// </summary>
            public void Update(AePlayer ae)
            {
                int frame = ae.Frame;
                // The range is inclusive at both ends. Outside it the layer is hidden for this
                // tick and now_ is left unchanged.
                if (in_frame_ <= frame && frame <= out_frame_)
                {
                    if (frame < frame_[now_].Frame)
                    {
                        now_--;
                        // The backward walk stops at index 0 even if the frame is below
                        // frame_[0].Frame.
                        while (now_ > 0)
                        {
                            if (frame >= frame_[now_].Frame)
                            {
                                break;
                            }
                            now_--;
                        }
                    }
                    else if (frame >= frame_[now_ + 1].Frame)
                    {
                        now_++;
                        while (true)
                        {
                            if (frame < frame_[now_ + 1].Frame)
                            {
                                break;
                            }
                            now_++;
                        }
                    }
                    disp_ = true;
                    if (AeLayer.PreDisp != null)
                    {
                        // The keyframe is passed by ref, so changes the hook makes are written
                        // into the stored table.
                        AeLayer.PreDisp(ae, ref frame_[now_]);
                    }
                }
                else
                {
                    disp_ = false;
                }
            }
            /// <summary>
            /// Draws with the keyframe chosen by the most recent Update, only when the layer is in
            /// range and its AeLayer is Visible.
            /// </summary>
            public void Disp(AePlayer ae)
            {
                if (disp_)
                {
                    if (AeLayer.Visible)
                    {
                        AeLayer.Disp(ae, ref frame_[now_]);
                    }
                }
            }
            public void UpdatePos(AePlayer ae)
            {
                AeLayer.UpdatePos(ae, ref frame_[now_]);
            }
        }
        /// <summary>
        /// One keyframe. Frame is the frame it starts at. Which of the colour and float fields are
        /// filled depends on the Init variant used, and fields a variant does not read keep their
        /// default of zero.
        /// </summary>
        public struct FrameData
        {
            public Attribute Attr;
            public int Frame;
            public ColorEx Color;
            public ColorEx Color2;
            public float XX;
            public float XY;
            public float XZ;
            public float XW;
            public float YX;
            public float YY;
            public float YZ;
            public float YW;
            public float WX;
            public float WY;
            public float WZ;
            public float WW;

            /// <summary>
            /// 2D layout: the Frame (read as a 16-bit short), a colour, then six floats XX, XY, YX,
            /// YY, WX, WY.
            /// </summary>
            public void Init(BinaryReader data, int attr)
            {
                Attr = (Attribute)attr;
                Frame = data.GetShort();
                Color.v = (uint)data.GetInt();
                XX = data.GetFloat();
                XY = data.GetFloat();
                YX = data.GetFloat();
                YY = data.GetFloat();
                WX = data.GetFloat();
                WY = data.GetFloat();
            }
            /// <summary>
            /// 3D layout: the Frame, a colour, then twelve floats from XX to WW.
            /// </summary>
            public void Init3d(BinaryReader data, int attr)
            {
                Attr = (Attribute)attr;
                Frame = data.GetShort();
                Color.v = (uint)data.GetInt();
                XX = data.GetFloat();
                XY = data.GetFloat();
                XZ = data.GetFloat();
                XW = data.GetFloat();
                YX = data.GetFloat();
                YY = data.GetFloat();
                YZ = data.GetFloat();
                YW = data.GetFloat();
                WX = data.GetFloat();
                WY = data.GetFloat();
                WZ = data.GetFloat();
                WW = data.GetFloat();
            }
            /// <summary>
            /// Particle layout: eleven floats from XX to WZ, leaving WW unread, followed by a
            /// second colour.
            /// </summary>
            public void InitParticle(BinaryReader data, int attr)
            {
                Attr = (Attribute)attr;
                Frame = data.GetShort();
                Color.v = (uint)data.GetInt();
                XX = data.GetFloat();
                XY = data.GetFloat();
                XZ = data.GetFloat();
                XW = data.GetFloat();
                YX = data.GetFloat();
                YY = data.GetFloat();
                YZ = data.GetFloat();
                YW = data.GetFloat();
                WX = data.GetFloat();
                WY = data.GetFloat();
                WZ = data.GetFloat();
                Color2.v = (uint)data.GetInt();
            }
            /// <summary>
            /// 3D particle layout: all twelve floats followed by a second colour.
            /// </summary>
            public void InitParticle3d(BinaryReader data, int attr)
            {
                Attr = (Attribute)attr;
                Frame = data.GetShort();
                Color.v = (uint)data.GetInt();
                XX = data.GetFloat();
                XY = data.GetFloat();
                XZ = data.GetFloat();
                XW = data.GetFloat();
                YX = data.GetFloat();
                YY = data.GetFloat();
                YZ = data.GetFloat();
                YW = data.GetFloat();
                WX = data.GetFloat();
                WY = data.GetFloat();
                WZ = data.GetFloat();
                WW = data.GetFloat();
                Color2.v = (uint)data.GetInt();
            }
            /// <summary>
            /// Text layout: six floats, then Color2 taken from a 16-bit short cast to uint.
            /// </summary>
            public void InitText(BinaryReader data, int attr)
            {
                Attr = (Attribute)attr;
                Frame = data.GetShort();
                Color.v = (uint)data.GetInt();
                XX = data.GetFloat();
                XY = data.GetFloat();
                XZ = data.GetFloat();
                XW = data.GetFloat();
                YX = data.GetFloat();
                YY = data.GetFloat();
                Color2.v = (uint)data.GetShort();
            }
        }
    }
}
