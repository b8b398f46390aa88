/*
 * Reuses sAvatar instances through a queue: Get hands one out and creates one when the queue is
 * empty, and Recycle clears an avatar before queuing it again. After four Gets that each find more
 * than four waiting, the queue is cut back to four.
 */
using System.Collections.Generic;

namespace AvatarProject
{
    class sAvatarPool
    {
        private int mResetTimeCount = 0;
        private const int mResetCount = 4;
        private Queue<sAvatar> mPool = new Queue<sAvatar>();
        public sAvatarPool()
        {
            mPool.Enqueue(new sAvatar());
        }

        public sAvatar Get()
        {
            if (mPool.Count < 1)
            {
                mPool.Enqueue(new sAvatar());
            }
            ResetTimeCheck();
            return mPool.Dequeue();
        }

        public void Recycle(sAvatar avatar)
        {
            avatar.Clear();
            mPool.Enqueue(avatar);
        }

        private void ResetTimeCheck()
        {
            // The qualifying Gets need not be consecutive, since the counter only resets after a
            // trim. Example: with 7 queued, the fourth such Get drops 3, leaving 4, then returns
            // one, so 3 remain.
            if (mPool.Count > mResetCount)
            {
                mResetTimeCount++;
            }

            if (mResetTimeCount >= mResetCount)
            {
                int removeCount = mPool.Count - mResetCount;
                for (int i = 0; i < removeCount; i++)
                {
                    mPool.Dequeue();
                }
                mResetTimeCount = 0;
            }
        }
    }
}
