/*
 * Splits one shared double array into fixed-size blocks and hands them out for reuse. Each
 * BlockImpl keeps only an offset into the parent's array, so when the free list is empty alloc can
 * grow that array by another mBlockCount blocks without moving existing blocks. alloc takes the
 * first free block under a lock on the pool and clears it. A block goes back onto the free list
 * when decrRef brings its reference count to zero or below. Reads return the raw values plus an
 * optional per-unit zero offset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.bridara.common;

namespace com.bridara.scsdk
{
    class DataBlockPool
    {
        private const String TAG = "DataBlockPool";


        /// <summary>
        /// Units per block, which is also the capacity each block reports through maxUnitCount.
        /// </summary>
        internal readonly int mBlockSize;

        /// <summary>
        /// The starting number of blocks, and also how many blocks are added each time the pool
        /// grows.
        /// </summary>
        internal readonly int mBlockCount;

        /// <summary>
        /// Block i owns indexes i*mBlockSize to (i+1)*mBlockSize-1. This array is replaced when the
        /// pool grows, so blocks reach it through the parent instead of holding their own
        /// reference.
        /// </summary>
        internal double[] mRawDataBuffer;

        internal BlockImpl[] mBlocks;
        /// <summary>
        /// Free blocks in order: alloc removes from the front and decrRef appends to the end.
        /// </summary>
        internal List<BlockImpl> mBlockQueue;

        public DataBlockPool(int blockSize, int blockCount)
        {
            mBlockSize = blockSize;
            mBlockCount = blockCount;
            mRawDataBuffer = new double[blockSize * blockCount];
            mBlocks = new BlockImpl[blockCount];
            mBlockQueue = new List<BlockImpl>();

            for (int i = 0; i < blockCount; ++i)
            {
                BlockImpl impl = new BlockImpl(this, i * blockSize);
                mBlocks[i] = impl;
            }

            mBlockQueue.AddRange(mBlocks);
        }

        public BlockImpl alloc()
        {
            BlockImpl impl = null;

            lock (this)
            {
                if (mBlockQueue.Count <= 0)
                {
                    Log.i(TAG, "DataBlockPool 의 크기가 작습니다. 버퍼의 크기를 늘립니다!" + DateTime.Now.ToString(" yyyy-MM-dd-HH-mm-ss"));
                    // 할당된 버퍼 크기를 늘립니다 (블럭카운트 만큼).
                    double[] biggerBuf = new double[mRawDataBuffer.Length + (mBlockSize * mBlockCount)];
                    // Example: with blockSize 256 and count 4 the pool starts at 1024 doubles;
                    // when the queue is first empty it grows to 2048, and the old values are
                    // copied so blocks already handed out keep their data.
                    Array.Copy(mRawDataBuffer, biggerBuf, mRawDataBuffer.Length);

                    BlockImpl[] biggerImps = new BlockImpl[mBlocks.Length + mBlockCount];
                    Array.Copy(mBlocks, biggerImps, mBlocks.Length);

                    List<BlockImpl> ll = new List<BlockImpl>();
                    // i starts at the old block count, so the four new blocks in that example get
                    // offsets 1024, 1280, 1536 and 1792.
                    for (int i = mBlocks.Length; i < biggerImps.Length; ++i)
                    {
                        BlockImpl newImpl = new BlockImpl(this, i * mBlockSize);
                        biggerImps[i] = newImpl;
                        ll.Add(newImpl);
                    }

                    // update
                    mRawDataBuffer = biggerBuf;
                    mBlocks = biggerImps;
                    mBlockQueue.AddRange(ll);


                }

                impl = mBlockQueue[0];
                mBlockQueue.RemoveAt(0);
            }

            // Runs outside the pool lock. It resets the size and drops any zero offset, but leaves
            // the data index and reference count unchanged.
            impl.clearData();

            return impl;
        }


        internal class BlockImpl : DataBlock
        {
            private readonly DataBlockPool mParent;
            /// <summary>
            /// This block's start within the parent's array; it stays fixed for the block's whole
            /// life, including across growth.
            /// </summary>
            private readonly int mBufferOffset;

            private int mSize;
            private double mDataIndex;
            /// <summary>
            /// When set, getData and copyData(double[]) add mZeroOffset[i] to unit i, so it needs
            /// at least mSize entries. The array is held by reference, so later changes to it show
            /// up in reads.
            /// </summary>
            private double[] mZeroOffset;
            private int mRefCount;

            public BlockImpl(DataBlockPool parent, int bufferOffset)
            {
                mParent = parent;
                mBufferOffset = bufferOffset;
                mSize = 0;
                mRefCount = 0;
            }

            public double getTimeOffset()
            {
                return mDataIndex;
            }

            public int maxUnitCount()
            {
                return mParent.mBlockSize;
            }

            public int getUnitCount()
            {
                return mSize;
            }

            public double getData(int index)
            {
                // Only indexes below the current size can be read, not the full capacity.
                if ((index < 0) || (mSize <= index))
                {
                    throw new IndexOutOfRangeException();
                }
                double rawData = mParent.mRawDataBuffer[mBufferOffset + index];
                if (mZeroOffset != null)
                {
                    rawData += mZeroOffset[index];
                }
                return rawData;
            }

            public int copyData(double[] array)
            {
                if (array.Length < mSize)
                {
                    throw new IndexOutOfRangeException();
                }
                if (mZeroOffset == null)
                {
                    Array.Copy(mParent.mRawDataBuffer, mBufferOffset, array, 0, mSize);
                }
                else
                {
                    for (int i = 0; i < mSize; i++)
                    {
                        array[i] = mParent.mRawDataBuffer[mBufferOffset + i] + mZeroOffset[i];
                    }
                }
                return mSize;
            }

            internal void setDataOffset(double dataOffset)
            {
                mDataIndex = dataOffset;
            }

            internal void setSize(int size)
            {
                mSize = size;
            }

            internal void setData(int index, double value)
            {
                if ((index < 0) || (mSize <= index))
                {
                    throw new IndexOutOfRangeException();
                }
                mParent.mRawDataBuffer[mBufferOffset + index] = value;
            }

            /// <summary>
            /// Copies raw values only; this block's zero offset and data index are not carried
            /// over, and the size check is against other's capacity.
            /// </summary>
            internal int copyData(BlockImpl other)
            {
                if (other.maxUnitCount() < mSize)
                {
                    throw new IndexOutOfRangeException();
                }
                Array.Copy(mParent.mRawDataBuffer, mBufferOffset, other.mParent.mRawDataBuffer, other.mBufferOffset, mSize);
                other.mSize = mSize;
                return mSize;
            }

            internal void clearData()
            {
                mSize = 0;
                mZeroOffset = null;
            }

            internal void setZeroOffset(double[] zeroOffset)
            {
                mZeroOffset = zeroOffset;
            }

            internal void incrRef()
            {
                lock (this)
                {
                    ++mRefCount;
                }
            }

            /// <summary>
            /// Takes the block lock and then the pool lock, while alloc takes only the pool lock.
            /// The block is re-queued each time the count falls to zero or below, so each incrRef
            /// must be matched by exactly one decrRef.
            /// </summary>
            internal void decrRef()
            {
                lock (this)
                {
                    --mRefCount;

                    if (mRefCount <= 0)
                    {
                        // 상위 풀에 자신을 알림
                        lock (mParent)
                            mParent.mBlockQueue.Add(this);
                    }
                }
            }
        }
    }
}
