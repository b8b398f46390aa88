/*
 * Supplies one shared IEnumerator over a BoneData array, so iterating allocates no new enumerator.
 * Reset(array) rewinds it and returns the singleton, so only one enumeration can run at a time.
 */
using System.Collections;

namespace AvatarProject
{
    public class DataEnumerator : IEnumerator
    {
        static DataEnumerator mDataEnumerator = new DataEnumerator();

        public static DataEnumerator Instance { get { return mDataEnumerator; } }

        private int index = -1;
        private BoneData[] mList;

        private DataEnumerator() { }

        public DataEnumerator Reset(BoneData[] dataArr)
        {
            this.Reset();
            mList = dataArr;
            return mDataEnumerator;
        }

        object IEnumerator.Current { get { return mList[index]; } }

        public bool MoveNext()
        {
            index++;
            // The index starts at -1, so a two-element array yields true, true, then false; an
            // empty array returns false at once.
            if (index < 0 || index > mList.Length - 1 || mList.Length < 1)
            {
                return false;
            }
            return true;
        }

        public void Reset()
        {
            index = -1;
            mList = null;
        }
    }
}
