/*
 * A List<T> used as a first-in, first-out buffer. Each of its own methods takes a mutex with a
 * timeout and returns false when the mutex is not acquired within mMutexTimeout ms. Enqueue
 * appends and TryDequeue takes from index 0, while Insert, MLFind and PopItem work by position or
 * by predicate. Members inherited from List<T> do not take the mutex.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;


namespace MLDockLib
{
    public class CMLOrderedBuffer<T> : List<T>
    {
        /// <summary>
        /// A Mutex belongs to the thread that acquired it, so each method releases it on the same
        /// thread before returning.
        /// </summary>
        private Mutex CMLCmdBuffer_mutex = new Mutex();
        /// <summary>
        /// Milliseconds to wait for the mutex; 100 by default.
        /// </summary>
        public int mMutexTimeout { get; set; } = 100;

        public bool Enqueue(T in_obj)
        {
            if (CMLCmdBuffer_mutex.WaitOne(mMutexTimeout))
            {
                this.Add(in_obj);
                CMLCmdBuffer_mutex.ReleaseMutex();
                return true;
            }
            else
            {
                return false;
            }
        }

        //! Try to dequeue an element from the queue (non-blocking).
        public bool TryDequeue(out T out_obj)
        {
        
            if (CMLCmdBuffer_mutex.WaitOne(mMutexTimeout))
            {
                // An empty list gives false, as a failed wait does.
                bool IsDequeued = this.Count > 0;
                // Removing index 0 shifts every later item, so a dequeue costs time in proportion
                // to the count.
                out_obj = IsDequeued ? this[0] : default(T);
                if (IsDequeued) this.RemoveAt(0);
                CMLCmdBuffer_mutex.ReleaseMutex();
                return IsDequeued;
            }
            else
            {
                out_obj = default(T);
                return false;
            }
        }

        /// <summary>
        /// Insert an element into the list at the specified index
        /// </summary>
        /// <param name="in_index">The zero-based index at which item should be inserted</param>
        /// <param name="in_obj">The object to insert. The value can be null for reference types</param>
        /// <returns></returns>
        public new bool Insert(int in_index, T in_obj)
        {
            if (CMLCmdBuffer_mutex.WaitOne(mMutexTimeout))
            {
                // base.Insert accepts indexes 0 through Count, and Count appends.
                base.Insert(in_index, in_obj);
                CMLCmdBuffer_mutex.ReleaseMutex();
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool MLFind(out T out_obj, Predicate<T> in_match)
        {
            if (CMLCmdBuffer_mutex.WaitOne(mMutexTimeout))
            {
               // True means only that the lock was taken; a missing item gives default(T) with
               // true, unlike PopItem.
               out_obj = this.Find(in_match);
                CMLCmdBuffer_mutex.ReleaseMutex();
                return true;
            }
            else
            {
                out_obj = default(T);
                return false;
            }
        }

        public bool PopItem(out T out_obj, Predicate<T> in_match)
        {
            bool IsItemFound = false;
            if (CMLCmdBuffer_mutex.WaitOne(mMutexTimeout))
            {
                int FoundIdx = this.FindIndex(in_match);
                // Removes only the first match; returns false with default(T) when nothing matches
                // or the lock times out.
                out_obj = (FoundIdx >= 0) ? this[FoundIdx] : default(T);

                if (FoundIdx >= 0)
                {
                    this.RemoveAt(FoundIdx);
                    IsItemFound = true;
                }

                CMLCmdBuffer_mutex.ReleaseMutex();
            }
            else
            {
                out_obj = default(T);
            }

            return IsItemFound;
        }
    }
}
