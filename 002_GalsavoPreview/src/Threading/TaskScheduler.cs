/*
 * Runs queued TaskBase items one at a time on a single background STA thread. Callers add, remove,
 * reorder and look up tasks in a list guarded by m_listSync. m_listEvent wakes the worker when the
 * list has items, m_busyEvent is reset while a task runs, and m_endEvent is set when the worker
 * loop exits. Tasks run only after Start. End flags the worker to stop, cancels the queued tasks
 * once the running one has finished, and blocks until the loop has ended.
 */
using System;
using System.Threading;
using System.Collections.Generic;

namespace Galsavo.Preview.Threading
{
    ///<summary>
    /// バックグラウンドでタスクをスケジュールするクラス
    /// ワーカースレッドとしてインスタンスが1つ生成される。
    ///</summary>
    public class TaskScheduler : IDisposable
    {
        private object m_listSync = new object();
        private object m_threadEndSync = new object();

        private List<TaskBase> m_taskList = new List<TaskBase>();
        private Thread m_background;

        private ManualResetEvent m_listEvent = new ManualResetEvent(false);
        /// <summary>
        /// Starts set, meaning idle; DeleteAllTask waits on it so the list is never cleared while a
        /// task is mid-run.
        /// </summary>
        private ManualResetEvent m_busyEvent = new ManualResetEvent(true);
        private ManualResetEvent m_endEvent = new ManualResetEvent(false);

        /// <summary>
        /// Makes repeat calls to Start, or calls to End without a Start, return at once.
        /// </summary>
        private bool m_isStart = false;

        #region メンバ変数プロパティ

        private bool m_threadEnd = false;

        /// <summary>バックグラウンドスレッドの終了フラッグ</summary>
        private bool ThreadEnd
        {
            get
            {
                // Read and written under its own lock, separate from m_listSync, because the
                // worker also checks it outside the list lock.
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(m_threadEndSync, ref lockTaken);
                    return m_threadEnd;
                }
                finally
                {
                    if (lockTaken)
                        Monitor.Exit(m_threadEndSync);
                }
            }
            set
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(m_threadEndSync, ref lockTaken);
                    m_threadEnd = value;
                }
                finally
                {
                    if (lockTaken)
                        Monitor.Exit(m_threadEndSync);
                }
            }
        }

        #endregion

        #region Mehtods

        public TaskScheduler()
        {
        }

        /// <summary>
        /// End runs first so the worker has stopped before the events it waits on are disposed.
        /// </summary>
        public void Dispose()
        {
            this.End();

            this.m_listEvent.Dispose();
            this.m_busyEvent.Dispose();
            this.m_endEvent.Dispose();
        }

        /// <summary>
        /// Begin
        /// </summary>
        public void Start()
        {
            if (m_isStart)
                return;

            // An earlier End left these set; a new worker starts with them cleared.
            this.ThreadEnd = false;
            this.m_endEvent.Reset();

            this.m_background = new Thread(Run);
            // The worker is a single-threaded apartment thread, so tasks can create objects that
            // require one, such as WPF objects.
            this.m_background.SetApartmentState(ApartmentState.STA);
            this.m_background.Start();

            this.m_isStart = true;
        }

        /// <summary>
        /// End
        /// </summary>
        public void End()
        {
            if (!m_isStart)
                return;

            // Setting the flag and the event under the list lock wakes a worker waiting in
            // WaitTask, so it sees the flag and leaves its loop.
            lock (this.m_listSync)
            {
                this.ThreadEnd = true;
                this.m_listEvent.Set();
            }

            // Because DeleteAllTask resets m_listEvent again, a worker that had not yet begun its
            // wait sees the flag after the one-second timeout.
            this.DeleteAllTask();

            this.m_isStart = false;

            // Blocks the caller until Run has left its loop and set m_endEvent.
            this.m_endEvent.WaitOne();
        }

        /// <summary>
        /// タスク実行メソッド
        /// </summary>
        private void Run()
        {
            TaskBase task = null;

            while (true)
            {
                // False only after the end flag is set; true with a null task means nothing was
                // taken, and the loop simply waits again.
                if (!this.WaitTask(out task))
                    break;

                this.m_busyEvent.Reset();

                if (task != null)
                {
                    // An exception from Do or Completed is swallowed so the worker keeps running;
                    // if Do throws, Completed is not called.
                    try
                    {
                        task.Do();
                        task.Completed();
                    }
                    catch (Exception)
                    {
                        // 内部受け
                    }
                }

                // Marks the worker idle again, releasing a DeleteAllTask that is waiting on this
                // event.
                this.m_busyEvent.Set();
            }

            this.m_endEvent.Set();
        }

        /// <summary>
        /// リストからデータを取り出します。
        /// リストが空の場合は、キューにデータが追加されるまでスレッドを停止します。
        /// </summary>
        /// <param name="task">処理待ちタスク</param>
        /// <returns>情報取得完了判定（trueを返却した場合に、処理を行います。</returns>
        protected bool WaitTask(out TaskBase task)
        {
            // 値初期化
            task = null;

            // The end flag is checked both before and after the wait. The wait times out after
            // 1000 ms, so the worker rechecks the flag about once a second even if no event is
            // set.
            if (this.ThreadEnd)
                return false;

            // 待ち受け
            this.m_listEvent.WaitOne(1000);

            // 終了判定
            if (this.ThreadEnd)
                return false;

            lock (this.m_listSync)
            {
                // 規定数量取出し
                if (this.m_taskList.Count > 0)
                {
                    // Tasks are taken from index 0, so PushTaskHead items run next and
                    // PushTaskTail items run in the order they were added.
                    task = this.m_taskList[0];
                    this.m_taskList.RemoveAt(0);
                    // Marked busy while still under the lock, so DeleteAllTask waits for it.
                    this.m_busyEvent.Reset();
                }
                else
                    return true;

                // リストが空になったときにイベントをリセットする
                if (this.m_taskList.Count == 0)
                    this.m_listEvent.Reset();
            }

            return true;
        }

        /// <summary>
        /// スケジュールの先頭に新規のタスクを追加する
        /// </summary>
        /// <param name="task">スケジュールを割り込み追加するタスク</param>
        public void PushTaskHead(TaskBase task)
        {
            if (task == null)
                return;

            lock (this.m_listSync)
            {
                // Each head push goes in front of earlier ones, so several head pushes run newest
                // first.
                this.m_taskList.Insert(0, task);

                // リストに要素が追加されたときにイベントをセットし、
                // 受信スレッドを再開する。
                this.m_listEvent.Set();
            }
        }

        /// <summary>
        /// スケジュールの最後の位置に新規のタスクを追加する
        /// </summary>
        /// <param name="task">新規タスク</param>
        public void PushTaskTail(TaskBase task)
        {
            if (task == null)
                return;

            lock (this.m_listSync)
            {
                this.m_taskList.Add(task);

                // リストに要素が追加されたときにイベントをセットし、
                // 受信スレッドを再開する。
                this.m_listEvent.Set();
            }
        }

        /// <summary>
        /// タスクを削除する
        /// </summary>
        /// <param name="task">削除タスク</param>
        /// <returns>ture: タスクが存在していた false: 指示タスクが存在していなかった</returns>
        public bool DeleteTask(TaskBase task)
        {
            if (task == null)
                return false;

            lock (this.m_listSync)
            {
                TaskBase deleteTask = null;

                // Predicateで指定した条件に一致する要素を検索する
                deleteTask = this.m_taskList.Find((TaskBase t) =>
                {
                    // Only the first entry equal under == is cancelled and removed. A task the
                    // worker has already taken is no longer in the list, so it is not found and
                    // false is returned.
                    return t == task;
                });

                if (deleteTask == null)
                    return false;

                deleteTask.Cancel();
                this.m_taskList.Remove(deleteTask);

                // タスクリストが空の場合は一時停止する
                if (this.m_taskList.Count == 0)
                    this.m_listEvent.Reset();

                return true;
            }
        }

        /// <summary>
        /// 全タスクの消去
        /// </summary>
        public void DeleteAllTask()
        {
            lock (this.m_listSync)
            {
                this.m_listEvent.Reset();
                // Waits for the running task while holding the list lock; the worker needs no lock
                // to finish a task, and it cannot take a new one until this lock is released.
                this.m_busyEvent.WaitOne();

                foreach (TaskBase task in m_taskList)
                {
                    task.Cancel();
                }
                this.m_taskList.Clear();
                this.m_listEvent.Reset();
            }
        }

        /// <summary>
        /// 指定したタスクが存在するか判定します。
        /// </summary>
        /// <param name="task">タスク</param>
        /// <returns>true: 存在する</returns>
        public bool ExistTask(TaskBase task)
        {
            if (task == null)
                return false;

            lock (this.m_listSync)
            {
                // A task the worker has already taken is no longer in the list, so it reports
                // false.
                return this.m_taskList.Exists(new Predicate<TaskBase>((TaskBase t) =>
                {
                    return t == task;
                }));
            }
        }

        /// <summary>
        /// 指定したタスクのスケジュール位置を移動する
        /// 指定したタスクが存在しない場合は、なにも行いません。
        /// </summary>
        /// <param name="task">ターゲットタスク</param>
        /// <param name="position">移動位置</param>
        /// <returns>true: 存在していたので移動成功 false: 指示タスクが存在していなかった</returns>
        public bool MoveSchedule(TaskBase task, TaskPosition position)
        {
            if (task == null)
                return false;

            lock (this.m_listSync)
            {
                TaskBase moveTask = null;

                // Predicateで指定した条件に一致する要素を検索する
                moveTask = this.m_taskList.Find((TaskBase t) =>
                {
                    return t == task;
                });

                if (moveTask == null)
                    return false;

                this.m_taskList.Remove(moveTask);

                // The task is first taken out, then put back at the front or at the end; any
                // position other than Head is treated as Tail.
                switch (position)
                {
                    case TaskPosition.Head:
                        this.m_taskList.Insert(0, moveTask);
                        break;
                    case TaskPosition.Tail:
                        this.m_taskList.Add(moveTask);
                        break;
                    default:
                        this.m_taskList.Add(moveTask);
                        break;
                }

                return true;
            }
        }

        #endregion

        #region ItemAccessor

        /// <summary>
        /// Where MoveSchedule puts a task: at the front of the list, to run next, or at the end.
        /// </summary>
        public enum TaskPosition
        {
            Head,
            Tail
        }

        #endregion
    }
}
