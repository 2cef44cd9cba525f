/*
 * Holds one acked command's state: awaited code, result flag and send time, guarded by QUSBSensor
 * locking this instance.
 */
namespace com.bridara.scsdk {
    internal class SyncObj {
        public readonly string mTag;
        private long mWriteTime;
        /// <summary>
        /// -1 matches no reply code until resetFlag is first called.
        /// </summary>
        private int mCmd = -1;
        internal CommandStatus mFlag = CommandStatus.WAIT;

        public SyncObj(string tag) {
            this.mTag = tag;
        }

        public long getWaitTime() {
            return com.bridara.common.SystemUtil.currentTimeMillis() - mWriteTime;
        }

        public void resetFlag(int cmd, CommandStatus flag) {
            mCmd = cmd;
            mFlag = flag;
            mWriteTime = com.bridara.common.SystemUtil.currentTimeMillis();
        }

        public CommandStatus getFlag() {
            return mFlag;
        }

        public int getCmd() {
            return mCmd;
        }
    }
}
