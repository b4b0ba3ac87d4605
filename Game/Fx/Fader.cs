using System;
using UnityEngine;

namespace Fx
{
    /// <summary>
    /// The full-screen fade: play moves its alpha to a target over some seconds (0 sets it at once)
    /// and calls back at the end.
    /// </summary>
    public class Fader : MonoBehaviour
    {
        private float alpha_, from_, to_, duration_, time_;

        private Action onEnd_;

        public bool IsRunning { get; private set; }

        public bool IsForceLoadingIcon { get; set; }

        public void play(float to, float duration, Action onEnd)
        {
            this.from_ = this.alpha_;
            this.to_ = to;
            this.duration_ = duration;
            this.time_ = 0f;
            this.onEnd_ = onEnd;
            this.IsRunning = true;
        }

        private void Update()
        {
            if (!this.IsRunning)
            {
                return;
            }
            this.time_ += Time.deltaTime;
            this.alpha_ = this.duration_ <= 0f ? this.to_ : Mathf.Lerp(this.from_, this.to_, this.time_ / this.duration_);
            if (this.time_ >= this.duration_)
            {
                this.IsRunning = false;
                var onEnd = this.onEnd_;
                this.onEnd_ = null;
                onEnd?.Invoke();
            }
        }
    }
}
