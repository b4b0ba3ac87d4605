/*
 * Runs a queue of steppers against an ITimeLineTarget, one frame per step call. The head stepper
 * is advanced until it reports done, then removed; in loop mode it is reset and appended to the
 * tail. Builder methods append steppers and return the timeline for chaining. and() groups the
 * newest entry with another stepper in a Binder that advances them in parallel. Each changer reads
 * its start value on its own first frame, so it starts from wherever earlier steps left the
 * target.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


namespace PMath
{
    public class TimeLine
    {
        public class PositionChanger : Stepper
        {
            protected Vector3 beforeValue_;
            protected Vector3 afterValue_;
            protected NTweener.TweenerFunc easing_;


            public PositionChanger() : base()
            {
            }


            public void setup(Vector3 pos, float frameNum, NTweener.TweenerFunc easing)
            {
                afterValue_ = pos;
                frameNum_ = frameNum;
                easing_ = easing;
            }
            protected Vector3 getValue(TimeLine tl)
            {
                return tl.parent_.Position;
            }
            protected void setValue(TimeLine tl, Vector3 value)
            {
                tl.parent_.Position = value;
            }


            #region implementation of Stepper.
            public override bool step(TimeLine tl)
            {
                // The start value is read when this step first runs, not at setup.
                if (frame_ == 0)
                    beforeValue_ = getValue(tl);


                // A frameNum of zero or less finishes on the first call, jumping straight to the
                // end value.
                if (frameNum_ <= frame_)
                {
                    setValue(tl, afterValue_);
                    return true;
                }


                // With frameNum 3, the calls at frames 0, 1 and 2 apply eased progress 0, 1/3 and
                // 2/3. The fourth call sets the end value and reports done.
                float rate = easing_(0.0f, 1.0f, frame_ / frameNum_);
                setValue(tl, Vector3.Lerp(beforeValue_, afterValue_, rate));
                ++frame_;
                return false;
            }
            #endregion
        }

        /// <summary>
        /// Same schedule as PositionChanger, applied to Scale.
        /// </summary>
        public class ScaleChanger : Stepper
        {
            private Vector3 beforeValue_;
            private Vector3 afterValue_;
            private NTweener.TweenerFunc easing_;


            public ScaleChanger() : base()
            {
            }


            public void setup(Vector3 scale, float frameNum, NTweener.TweenerFunc easing)
            {
                afterValue_ = scale;
                frameNum_ = frameNum;
                easing_ = easing;
            }
            private Vector3 getValue(TimeLine tl)
            {
                return tl.parent_.Scale;
            }
            private void setValue(TimeLine tl, Vector3 value)
            {
                tl.parent_.Scale = value;
            }


            #region implementation of Stepper.
            public override bool step(TimeLine tl)
            {
                if (frame_ == 0)
                    beforeValue_ = getValue(tl);


                if (frameNum_ <= frame_)
                {
                    setValue(tl, afterValue_);
                    return true;
                }


                float rate = easing_(0.0f, 1.0f, frame_ / frameNum_);
                setValue(tl, Vector3.Lerp(beforeValue_, afterValue_, rate));
                ++frame_;
                return false;
            }
            #endregion
        }

        /// <summary>
        /// Follows a target that may keep moving, resampling it every frame. It finishes when
        /// frame_ reaches frameNum, or once the position is within the radius of the latest sample.
        /// </summary>
        public class PositionTracer : Stepper
        {
            protected Vector3 beforeValue_;
            protected Vector3 afterValue_;
            protected Func<Vector3> positionGetter_;
            protected float targetRadius2_;


            public PositionTracer() : base()
            {
            }
            protected Vector3 getValue(TimeLine tl)
            {
                return tl.parent_.Position;
            }
            protected void setValue(TimeLine tl, Vector3 value)
            {
                tl.parent_.Position = value;
            }


            public void setup(Func<Vector3> positionGetter, float radius, float frameNum)
            {
                positionGetter_ = positionGetter;
                // Sampled once here so that a frameNum of zero or less still has an end value on
                // the first step.
                afterValue_ = positionGetter_();
                frameNum_ = frameNum;
                targetRadius2_ = radius * radius;
            }


            #region implementation of Stepper.
            public override bool step(TimeLine tl)
            {
                if (frame_ == 0)
                    beforeValue_ = tl.parent_.Position;


                if (frameNum_ <= frame_)
                {
                    tl.parent_.Position = afterValue_;
                    return true;
                }


                afterValue_ = positionGetter_();
                // Progress is linear from the fixed start toward the current sample, so a moving
                // target bends the path.
                tl.parent_.Position = Vector3.Lerp(beforeValue_, afterValue_, Mathf.Clamp(frame_ / frameNum_, 0.0f, 1.0f));
                // The radius test runs after the move and compares squared distances. Radius 2
                // ends once the distance is 2 or less; radius 0 ends early only on an exact hit.
                ++frame_;

                //終了判定
                if ((tl.parent_.Position - afterValue_).sqrMagnitude <= targetRadius2_)
                    return true;
                return false;
            }
            #endregion
        }

        public class ColorChanger : Stepper
        {
            private Color32 beforeValue_;
            private Color32 afterValue_;


            public ColorChanger()
                : base()
            {
            }
            public void setup(Color32 color, float frameNum)
            {
                afterValue_ = color;
                frameNum_ = frameNum;
            }


            #region implementation of Stepper.
            public override bool step(TimeLine tl)
            {
                if (frame_ == 0)
                    beforeValue_ = tl.parent_.Color;


                if (frameNum_ <= frame_)
                {
                    tl.parent_.Color = afterValue_;
                    return true;
                }

                // Linear with no easing; Color32 channels are bytes, so each interpolated channel
                // lands on a whole value.
                tl.parent_.Color = Color32.Lerp(beforeValue_, afterValue_, Mathf.Clamp(frame_ / frameNum_, 0.0f, 1.0f));
                ++frame_;
                return false;
            }
            #endregion
        }
        public class Waiter : Stepper
        {
            public Waiter() : base()
            {
            }

            public void setup(float waitFrame)
            {
                frameNum_ = waitFrame;
            }


            #region implementation of Stepper.
            public override bool step(TimeLine tl)
            {
                // setup(3) returns false on three calls and true on the fourth. TimeLine.step then
                // moves on to the next entry within that same call.
                if (frameNum_ <= frame_)
                {
                    return true;
                }

                ++frame_;
                return false;
            }
            #endregion
        }
        public class Binder : Stepper
        {
            /// <summary>
            /// steppers_ holds the steppers still running; all_ keeps every bound stepper so reset
            /// can bring finished ones back.
            /// </summary>
            private List<Stepper> steppers_ = new List<Stepper>();
            private List<Stepper> all_ = new List<Stepper>();

            public Binder() : base()
            {
            }
            //and
            public void and(Stepper stepper)
            {
                steppers_.Add(stepper);
                all_.Add(stepper);
            }
            /// <summary>
            /// Brings back and resets every bound stepper, so a looped group runs on each pass.
            /// </summary>
            public override void reset()
            {
                base.reset();
                steppers_.Clear();
                foreach (var stepper in all_)
                {
                    stepper.reset();
                    steppers_.Add(stepper);
                }
            }


            #region implementation of Stepper.
            public override bool step(TimeLine tl)
            {
                // Walks backwards so RemoveAt does not shift entries not yet visited. Each
                // unfinished stepper advances once per frame, and the group is done when none are
                // left.
                for (int i = steppers_.Count - 1; 0 <= i; --i)
                {
                    if (steppers_[i].step(tl))
                        steppers_.RemoveAt(i);
                }
                if (0 == steppers_.Count)
                    return true;
                return false;
            }
            #endregion
        }
        public class FuncExector : Stepper
        {
            private Action func_;
            /// <summary>
            /// times_ counts the remaining calls; timesSetup_ keeps the setup value so reset can
            /// restore it.
            /// </summary>
            private int times_ = -1;
            private int timesSetup_ = -1;


            public FuncExector()
                : base()
            {
            }
            public void setup(Action func, int times = -1)
            {
                func_ = func;
                times_ = timesSetup_ = times;
            }
            public override void reset()
            {
                base.reset();
                times_ = timesSetup_;
            }


            #region implementation of Stepper.
            override public bool step(TimeLine tl)
            {
                func_();
                // The callback always runs at least once: −1, 0 and 1 each run it once. A value of
                // 3 runs it on three consecutive frames and returns true on the third.
                if (0 < (--times_))	//times=0;をtrue、1回なら１がtrueとする。
                    return false;
                return true;
            }
            #endregion
        }
        public class Stepper
        {
            protected float frame_;		//現在のフレーム数
            protected float frameNum_;		//目標までの総フレーム数


            /// <summary>
            /// コンストラクター
            /// </summary>
            public Stepper()
            {
            }
            /// <summary>
            /// 1フレーム更新
            /// </summary>
            /// <param name="tl">呼び出しもとのTimeLine</param>
            public virtual bool step(TimeLine tl)
            {
                // The base step finishes immediately, so a plain Stepper is an entry that does
                // nothing.
                return true;
            }
            public virtual void reset()
            {
                frame_ = 0;
            }
        }



        /// <summary>
        /// Target whose Position, Scale and Color the steppers read and write.
        /// </summary>
        private ITimeLineTarget parent_;
        private List<Stepper> list_ = new List<Stepper>();
        private bool isLoop_ = false;



        public TimeLine(ITimeLineTarget parent)
        {
            parent_ = parent;
        }
        public bool IsLoop { get { return isLoop_; } }

        /// <summary>
        /// 1フレーム進行
        /// </summary>
        /// <returns>全ての動きが終わったかどうかを判定する値</returns>
        public bool step()
        {
            // Loops at most once per entry, always running the head, so several finished-at-once
            // steps run in one frame; it stops once a callback has emptied the list.
            for (int i = list_.Count - 1; 0 <= i && 0 < list_.Count; --i)
            {
                Stepper stepper = list_[0];
                // The loop flag is read before the step runs, so a callback calling loop, unloop
                // or clear does not change whether its own entry is requeued.
                bool isLoopLocal = isLoop_;
                if (stepper.step(this) == false)
                    return false;

                // The entry is removed only if it is still at the head after stepping; if a
                // callback cleared or edited the list, a different entry would otherwise be
                // dropped.
                if (0 < list_.Count && list_[0] == stepper)
                {
                    list_.RemoveAt(0);
                    if (isLoopLocal)
                    {
                        // Reset puts frame_ back to zero, so the requeued stepper reads its start
                        // value again on its next pass.
                        stepper.reset();
                        add(stepper);
                    }
                }
            }
            // In loop mode the list does not empty by itself, so step keeps returning false until
            // clear is called.
            return (list_.Count <= 0);
        }
        /// <summary>
        /// 指定フレーム分を即座に時間跳躍させる（停止はしない）
        /// </summary>
        /// <param name="frame">遅延フレーム数</param>
        /// <returns>全ての動きが終わったかどうかを判定する値</returns>
        public bool skip(float frame)
        {
            // Calls step (int)(frame − 1) + 1 times: frame 3 gives three calls, 2.5 gives two, and
            // 0 gives none. Returns true as soon as the timeline finishes.
            for (int i = (int)(frame - 1.0f); 0 <= i; --i)
            {
                if (step())
                    return true;
            }
            return false;
        }


        public TimeLine add(Stepper steper)
        {
            list_.Add(steper);
            return this;
        }
        public TimeLine delay(float frame)
        {
            Waiter waiter = new Waiter();
            waiter.setup(frame);
            return add(waiter);
        }
        public TimeLine setColor(Color32 color, float frame)
        {
            ColorChanger changer = new ColorChanger();
            changer.setup(color, frame);
            return add(changer);
        }
        public TimeLine moveTo(Vector3 pos, float frame, NTweener.TweenerFunc easing)
        {
            PositionChanger mover = new PositionChanger();
            mover.setup(pos, frame, easing);
            return add(mover);
        }
        public TimeLine moveTo(Vector3 pos, float frame)
        {
            return moveTo(pos, frame, NTweener.linear);
        }
        public TimeLine moveTo(Transform target, float frame)
        {
            // Held weakly so the timeline does not keep the Transform alive. Once it is collected
            // or destroyed, Unity's null comparison succeeds and the getter keeps returning the
            // last seen position.
            var wrTr  = new System.WeakReference(target);
            Vector3 lastPos = target.position;
            var getter = new Func<Vector3>(
            () =>
            {
                var tr = wrTr.Target as Transform;
                if (null == tr) return lastPos;
                else            return lastPos = tr.position;
            });
            // Radius 0 means the trace ends only at the frame count or on an exact hit.
            return moveTo(getter, 0, frame);
        }
        public TimeLine moveTo(Func<Vector3> positionGetter, float radius, float frame)
        {
            PositionTracer mover = new PositionTracer();
            mover.setup(positionGetter, radius, frame);
            return add(mover);
        }
        public TimeLine scaleTo(Vector3 scale, float frame, NTweener.TweenerFunc easing)
        {
            ScaleChanger changer = new ScaleChanger();
            changer.setup(scale, frame, easing);
            return add(changer);
        }
        public TimeLine scaleTo(Vector3 scale, float frame)
        {
            return scaleTo(scale, frame, NTweener.linear);
        }
        public TimeLine and(Stepper stepper)
        {
            Binder binder = null;

            // If the last entry is already a Binder, the stepper joins it. Otherwise the last
            // entry is swapped for a new Binder that holds it, and on an empty list the Binder
            // holds only the new stepper. So add(a).and(s).and(t) yields one Binder running all
            // three.
            if (0 < list_.Count)
            {
                int index = list_.Count - 1;
                binder = list_[index] as TimeLine.Binder;
                if (null == binder)
                {
                    binder = new TimeLine.Binder();
                    binder.and(list_[index]);
                    list_.RemoveAt(index);
                    add(binder);
                }
            }

            if (null == binder)
            {
                binder = new TimeLine.Binder();
                add(binder);
            }

            binder.and(stepper);
            return this;
        }
        public TimeLine then(Action func)
        {
            FuncExector executor = new FuncExector();
            // The default times of −1 makes the callback run once.
            executor.setup(func);
            return add(executor);
        }
        public TimeLine loop()
        {
            isLoop_ = true;
            return this;
        }
        public TimeLine unloop()
        {
            isLoop_ = false;
            return this;
        }
        public bool IsEmpty { get { return (list_.Count <= 0); } }
        public TimeLine clear()
        {
            list_.Clear();
            // clear also turns looping off, so entries added afterwards run once unless loop is
            // called again.
            unloop();
            return this;
        }
    }
}
