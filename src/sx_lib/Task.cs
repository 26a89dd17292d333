/*
 * Runs registered callbacks once per Update in priority order. Tasks are kept in a circular doubly
 * linked list around the static sentinel entry_, whose priority of 65535 ends each insertion scan.
 * now_ tracks the running task, so a task can be removed during the walk.
 */
using System.Diagnostics;

namespace Garrimex {
    public class Task {
        private static Task entry_ = new Task();
        private static Task now_;

        public Priority Priority { get; private set; }

        public Task() {
            this.next_=this.prev_=this;
            this.func_ = null;
            this.Priority = (Priority)(65535);
        }
        public Task(Func func, Priority prio = Priority.SYSTEM_SCENE_MAIN) {
            this.func_ = null;
            this.Set(func, prio);
        }

        public static Task Create(Func func, Priority prio = Priority.SYSTEM_SCENE_MAIN) {
            return new Task(func, prio);
        }
        public static void ClearSelf() {
            now_.Clear();
        }

        ~Task() {
            this.Clear();
        }

        /// <summary>
        /// Replaces the callback only; it does not link the task into the list.
        /// </summary>
        public void Set(Func func) {
            this.func_ = func;
        }

        public void Set(Func func, Priority pri) {
            if (this.func_ != null) {
                this.Clear();
            }

            Task task;
            // Stops at the first task with a higher priority, so tasks of equal priority run in
            // insertion order.
            for (task = entry_.next_; pri >= task.Priority; task = task.next_);
            this.prev_ = task.prev_;
            this.next_ = task;
            this.prev_.next_ = this;
            this.next_.prev_ = this;
            this.func_ = func;
            this.Priority = pri;
        }

        public void Clear() {
            if (this.func_ != null) {
                // Moving now_ back to the previous task lets Update's step to now_.next_ continue
                // with this task's successor after this task is unlinked.
                if (this == now_) {
                    now_ = this.prev_;
                }
                this.prev_.next_ = this.next_;
                this.next_.prev_ = this.prev_;
                this.next_ = null;
                this.prev_ = null;
                this.func_ = null;
            }
        }

        public static void Update() {
            for (now_ = entry_.next_; now_ != entry_; now_ = now_.next_) {
                now_.func_();
            }
            now_ = null;
        }

        [Conditional("SX_DEBUG")]
        public static void OnGUI() {
        }

        public delegate void Func();
        private Task prev_;
        private Task next_;
        private Func func_;
    }

}
