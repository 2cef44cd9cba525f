using System;
using System.Collections;
using System.Collections.Generic;

namespace com.bridara.scapp.model
{
    /// <summary>
    /// Growable list of doubles kept in fixed-size blocks, so a long measurement never copies
    /// what it has already stored.
    /// </summary>
    public class DoubleBlockedArrayList
    {
        private const int BLOCK_SIZE = 4096;

        private readonly List<double[]> mBlocks = new List<double[]>();
        private int mSize;

        public int size()
        {
            return mSize;
        }

        public double get(int index)
        {
            if (index < 0 || mSize <= index)
                throw new IndexOutOfRangeException();
            return mBlocks[index / BLOCK_SIZE][index % BLOCK_SIZE];
        }

        public void push_back(double value)
        {
            if (mSize == mBlocks.Count * BLOCK_SIZE)
                mBlocks.Add(new double[BLOCK_SIZE]);
            mBlocks[mSize / BLOCK_SIZE][mSize % BLOCK_SIZE] = value;
            mSize++;
        }

        public void push_back(double[] values)
        {
            foreach (double v in values)
                push_back(v);
        }

        public void clear()
        {
            mBlocks.Clear();
            mSize = 0;
        }

        /// <summary>Removes length values from start; later values move forward.</summary>
        public void deleteRange(int start, int length)
        {
            if (start < 0 || length <= 0 || mSize < start + length)
                return;
            double[] values = toArray();
            clear();
            for (int i = 0; i < values.Length; i++)
            {
                if (i < start || start + length <= i)
                    push_back(values[i]);
            }
        }

        public bool contains(double value)
        {
            for (int i = 0; i < mSize; i++)
            {
                if (get(i) == value)
                    return true;
            }
            return false;
        }

        public double[] toArray()
        {
            double[] ret = new double[mSize];
            for (int i = 0; i < mSize; i++)
                ret[i] = get(i);
            return ret;
        }

        public float[] toFloatArray()
        {
            float[] ret = new float[mSize];
            for (int i = 0; i < mSize; i++)
                ret[i] = (float)get(i);
            return ret;
        }

        public void fromFloatArray(float[] values)
        {
            clear();
            foreach (float v in values)
                push_back(v);
        }

        /// <summary>Copies every value into target, replacing what it held.</summary>
        public void arrayCopy(DoubleBlockedArrayList target)
        {
            target.clear();
            for (int i = 0; i < mSize; i++)
                target.push_back(get(i));
        }

        public IEnumerator<double> iterator()
        {
            return iterator(0, mSize);
        }

        public IEnumerator<double> iterator(int startIndex, int count)
        {
            return new Iterator(this, startIndex, Math.Min(startIndex + count, mSize));
        }

        private class Iterator : IEnumerator<double>
        {
            private readonly DoubleBlockedArrayList mList;
            private readonly int mStart;
            private readonly int mEnd;
            private int mIndex;

            public Iterator(DoubleBlockedArrayList list, int start, int end)
            {
                mList = list;
                mStart = start;
                mEnd = end;
                Reset();
            }

            public double Current
            {
                get { return mList.get(mIndex); }
            }

            object IEnumerator.Current
            {
                get { return Current; }
            }

            public bool MoveNext()
            {
                return ++mIndex < mEnd;
            }

            public void Reset()
            {
                mIndex = mStart - 1;
            }

            public void Dispose()
            {
            }
        }

        public override int GetHashCode()
        {
            int hash = mSize;
            for (int i = 0; i < mSize; i++)
                hash = hash * 31 + get(i).GetHashCode();
            return hash;
        }

        public override bool Equals(object obj)
        {
            DoubleBlockedArrayList other = obj as DoubleBlockedArrayList;
            if (other == null || other.mSize != mSize)
                return false;
            for (int i = 0; i < mSize; i++)
            {
                if (get(i) != other.get(i))
                    return false;
            }
            return true;
        }
    }
}
