/*
 * A Panel that shows one child control at a time. It sizes every child to the panel and lines them
 * up along one axis, so only the child at the stored index lies inside the visible area. reArrange
 * sets each child's offset to (child index minus shown index) times the panel width or height. It
 * runs on resize, on child add or remove, and when the orientation changes. setShowControl moves
 * to a new index either at once or with an ease-in-ease-out Transition on Left or Top, then stores
 * that index for later reArrange calls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Transitions;

namespace com.bridara.scapp.uicommon
{
    /// <summary>
    /// 탭 플립 효과가 존재하는
    /// Panel 클래스.
    /// </summary>
    public class SlidingTabHost : Panel
    {
        #region field

        /// <summary>
        /// UI 구현 방향
        /// </summary>
        private Orientation mOrientation;

        /// <summary>
        /// 현재 보여지는 컨트롤
        /// </summary>
        private int mShowIdx;

        #endregion

        public SlidingTabHost() : base()
        {
            // initial
            this.mShowIdx = 0;
            this.mOrientation = Orientation.Horizontal;
        }

        #region property

        [System.ComponentModel.Category("Appearance")]
        public Orientation Orientation
        {
            set 
            { 
                this.mOrientation = value;
                // Lays the children out again at once, so they line up on the new axis without
                // waiting for a resize.
                this.reArrange();
            }
            get { return this.mOrientation; }
        }

        #endregion

        #region event handling

        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);

            // Children take the new panel size, and their offsets are recomputed from the new
            // width or height.
            this.reArrange();
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            this.reArrange();

            // 강제로 화면을 갱신해줘야 한다.
            // 안해주면, 나중에 추가된 컨트롤만 보여진다.
            this.Invalidate(true);
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            // mShowIdx is not changed here, so after a removal the panel shows whichever child now
            // holds that index, or no child if the index is past the end.
            this.reArrange();

            // 강제로 화면을 갱신해줘야 한다.
            // 안해주면, 나중에 추가된 컨트롤만 보여진다.
            this.Invalidate(true);
        }

        #endregion

        #region private

        /// <summary>
        /// 컨트롤을 다시 배치해주는 함수.
        /// </summary>
        private void reArrange()
        {
            // Reposition every child control.
            // 자식 컨트롤을 하나씩 옮겨 준다.
            for (int idx = 0; idx < this.Controls.Count; idx++)
            {
                Control control = this.Controls[idx];

                control.Size = this.Size;
                switch (this.mOrientation)
                {
                    case Orientation.Horizontal:
                        // Example: width 300 and shown index 1 put child 0 at X=-300, child 1 at 0
                        // and child 2 at 300.
                        control.Location = new Point((idx - this.mShowIdx) * this.Size.Width, 0);
                        break;
                    case Orientation.Vertical:
                        control.Location = new Point(0, (idx - this.mShowIdx) * this.Size.Height);
                        break;
                    default:
                        throw new NotImplementedException("Enum 이 추가되면 여기도 수정해줘야 한다.");
                }
            }
        }

        #endregion

        #region public

        /// <summary>
        /// 보여지는 컨트롤을 설정하는 함수.
        /// </summary>
        /// <param name="idx">보여질 콘트롤의 인덱스</param>
        /// <param name="useSlidingAni">슬라이딩 애니메이션 여부.</param>
        public void setShowControl(int idx, bool useSlidingAni)
        {
            // Valid indices run from 0 to Controls.Count-1; with no children, every index throws.
            if (idx < 0 || this.Controls.Count <= idx)
            {
                throw new ArgumentException("잘못된 인자");
            }

            // Asking for the index already shown returns without moving or animating anything.
            if (idx == this.mShowIdx)
                return;

            if (useSlidingAni)
            {
                this.slideTo(idx);
            }
            else
            {
                this.showControl(idx);
            }

            // Stored last, so later reArrange calls keep the newly chosen child in view.
            this.mShowIdx = idx;
        }

        /// <summary>
        /// Sliding Animation 을 사용해서 UI 를 보여준다.
        /// </summary>
        /// <param name="idx">보여질 Control 의 Index</param>
        private void slideTo(int idx)
        {
            // All children's Left or Top values go into one transition, aiming at the same
            // positions that showControl sets instantly.
            Transition t = new Transition(new TransitionType_EaseInEaseOut(500));
            for (int i = 0; i < this.Controls.Count; i++)
            {
                Control control = this.Controls[i];

                switch (this.mOrientation)
                {
                    case Orientation.Horizontal:
                        // Target is this.Width*(i-idx); for example, width 300 and idx 2 send
                        // child 0 to -600 and child 2 to 0.
                        t.add(control, "Left", this.Width * (i - idx));
                        break;
                    case Orientation.Vertical:
                        t.add(control, "Top", this.Height * (i - idx));
                        break;
                    default:
                        throw new NotImplementedException("Enum 이 추가되면 여기도 수정해줘야 한다.");
                }
            }
            t.run();
        }

        /// <summary>
        /// 즉시 UI 를 갱신한다.
        /// </summary>
        /// <param name="idx">화면에 보여질 UI 의 Index</param>
        private void showControl(int idx)
        {
            // Only Left or Top changes here; sizes stay as reArrange set them.
            for (int i = 0; i < this.Controls.Count; i++)
            {
                Control control = this.Controls[i];

                switch (this.mOrientation)
                {
                    case Orientation.Horizontal:
                        control.Left = this.Width * (i - idx);
                        break;
                    case Orientation.Vertical:
                        control.Top = this.Height * (i - idx);
                        break;
                    default:
                        throw new NotImplementedException("Enum 이 추가되면 여기도 수정해줘야 한다.");
                }
            }
        }

        #endregion
    }
}
