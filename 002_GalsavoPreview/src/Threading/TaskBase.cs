using System.Threading;

namespace Galsavo.Preview.Threading
{
    /// <summary>
    /// Task object
    /// </summary>
    /// <remarks>
    /// Task object of ThreadPool.
    /// </remarks>
    public abstract class TaskBase
    {
        /// <summary>
        /// The id defines equality and the hash code for tasks. It must not be null, because ==,
        /// Equals and GetHashCode call its methods.
        /// </summary>
        private object m_id = null;
        private object m_param = null;
        private bool m_isCancel = false;
        /// <summary>
        /// Do and Cancel share this lock. Cancel waits for a running OnDo to finish, and once it
        /// returns, Do never starts the work.
        /// </summary>
        private object m_sync = new object();

        private TaskCompletedHandler m_completedHandler = null;
        private TaskCompletedHandler m_cancelHandler = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public TaskBase(object param, object id, TaskCompletedHandler completedHandler = null, TaskCompletedHandler cancelHandler = null)
        {
            this.m_param = param;
            this.m_id = id;

            this.m_completedHandler = completedHandler;
            this.m_cancelHandler = cancelHandler; 
        }

        /// <summary>
        /// Do a task
        /// </summary>
        public void Do()
        {
            lock (this.m_sync)
            {
                // The flag is checked under the lock, so a task cancelled before it runs is
                // skipped.
                if (this.m_isCancel)
                {
                    return;
                }

                this.OnDo(this.m_param);
            }
        }

        /// <summary>
        /// Cancel a task
        /// </summary>
        public void Cancel()
        {
            lock (this.m_sync)
            {
                this.m_isCancel = true;
                if (this.m_cancelHandler != null)
                {
                    // The cancel handler runs while the lock is held. It is called on every
                    // Cancel, even a repeated one or one after Do has finished.
                    this.m_cancelHandler(this.m_param, this.m_id);
                }
            }
        }

        /// <summary>
        /// Completed task
        /// </summary>
        public void Completed()
        {
            // The completed handler runs without the lock and regardless of the cancel flag.
            if (this.m_completedHandler != null)
            {
                this.m_completedHandler(this.m_param, this.m_id);
            }
        }

        /// <summary>
        /// This methdo override equals(=='==' operator).
        /// Compare id with a given task.
        /// </summary>
        public static bool operator ==(TaskBase taskA, TaskBase taskB)
        {
            if (object.ReferenceEquals(taskA, taskB)) { return true; }
            if ((object)taskA == null || (object)taskB == null) { return false; }

            // Tasks with equal ids compare equal even when they are of different task types.
            return taskA.m_id.Equals(taskB.m_id);
        }

        /// <summary>
        /// This methdo override equals(=='==' operator).
        /// Compare id with a given task.
        /// </summary>
        public static bool operator !=(TaskBase taskA, TaskBase taskB)
        {
            if (object.ReferenceEquals(taskA, taskB)) { return false; }
            if ((object)taskA == null || (object)taskB == null) { return true; }

            return !taskA.m_id.Equals(taskB.m_id);
        }

        /// <summary>Determines whether the specified <see cref="object">Object</see> is equal to this instance.</summary>
        /// <param name="obj">The <see cref="object">Object</see> to compare with this instance.</param>
        /// <returns>
        /// 	<c>true</c> if the specified <see cref="object">Object</see> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }
            // IsSubclassOf excludes TaskBase itself, but TaskBase is abstract, so every concrete
            // task passes this check.
            if (!obj.GetType().IsSubclassOf(typeof(TaskBase))) { return false; }

            return this.m_id.Equals(((TaskBase)obj).m_id);
        }

        /// <summary>Serves as a hash function for a particular type. </summary>
        /// <returns>A hash code for the current <see cref="object">Object</see>.</returns>
        public override int GetHashCode()
        {
            // The hash code matches Equals: equal ids give equal hashes.
            return this.m_id.GetHashCode();
        }

        /// <summary>
        /// Implements the action execution in inherit class.
        /// </summary>
        protected abstract void OnDo(object param);
    }
}
