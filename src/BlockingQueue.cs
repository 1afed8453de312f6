/*
 * A string queue that many threads can add to, and that blocks a consumer until an item arrives.
 * enQ adds under a lock and sets a manual-reset event. deQ checks for emptiness under that lock,
 * resets the event if the queue is empty, waits outside the lock, then locks again to dequeue, and
 * loops until it gets a message.
 */
using System.Threading;
using System.Collections;

namespace PCServer
{
    public class BlockingQueue
    {
        private Queue blockingQ;
        private ManualResetEvent ev;
        public BlockingQueue()
        {
            blockingQ = new Queue();
            ev = new ManualResetEvent(false);
        }
        public void enQ(string msg)
        {  // called from any thread
            lock (blockingQ)
            {                 // enter and exit mutex
                blockingQ.Enqueue(msg);  // protected action
                // Setting the event under the lock wakes any consumer that found the queue empty
                // and reset it.
                ev.Set();
            }
        }
        public string deQ()
        {  // called from receive thread
            bool empty;
            string msg="";
            do
            {
                lock (blockingQ)
                {
                    if (blockingQ.Count == 0)
                    {
                        // The reset shares the lock with the count check, so an enQ can't slip in
                        // between and have its Set erased.
                        ev.Reset();
                        empty = true;
                    }
                    else
                        empty = false;
                }
                if (empty)
                    ev.WaitOne();  // wait for event
                               // mutex released when waiting
                lock (blockingQ)
                {
                    // Another consumer may already have taken the item after the wake, so the
                    // count is checked again and the loop retries.
                    if (blockingQ.Count > 0)
                        msg = (string)blockingQ.Dequeue();
                }
            } while (msg == "");
            return msg;
        }
        public int size()
        {
            return blockingQ.Count;
        }
        public void clear()
        {
            lock (blockingQ)
            {
                blockingQ.Clear();
            }
        }
    }
}
