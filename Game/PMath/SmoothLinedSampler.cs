/*
 * Keeps a sliding window of the most recent samples, oldest first, and recomputes their mean from
 * scratch whenever a sample is added or the window is filled. Subclasses supply only addition and
 * scaling by a float. The float, int, Vector2 and Vector3 versions use plain operators, and the
 * lambda version calls the delegates it was given.
 */
using UnityEngine;
using System.Collections.Generic;




namespace PMath
{
    /// <summary>
    /// サンプル値平均導出算出サンプラー
    /// </summary>
    public abstract class SmoothLinedSampler<T>
    {
        /// <summary>
        /// Oldest sample sits at the front; addSample drops from the front once the window is full.
        /// </summary>
        private LinkedList<T> samples_ = new LinkedList<T>();
        private int           sampleNumMax_;
        private T             currentAverage_;


        public SmoothLinedSampler(int sampleNumMax){ sampleNumMax_ = sampleNumMax; }

        public int SampleNumMax
        {
            set
            {
                // Shrinking drops the oldest samples until Count fits. Average is not recomputed
                // here and keeps its previous value until the next addSample or fill.
                sampleNumMax_ = value;
                for(int sampleNum = samples_.Count; sampleNumMax_ < sampleNum; --sampleNum)
                {
                    samples_.RemoveFirst();
                }
            }

            get{ return sampleNumMax_; }
        }
        public int CurrentSampleNum{ get{ return samples_.Count; } }
        public T Average { get { return currentAverage_; } }



        protected abstract T sum(T lhs, T rhs);
        protected abstract T scalarMultiple(T lhs, float rhs);




        public void addSample(T value)
        {
            // Needs sampleNumMax of at least 1; with zero the list is empty and RemoveFirst throws
            // InvalidOperationException. Example: with max 3 holding 1, 2, 3, adding 4 drops the 1
            // and the average becomes (2+3+4)/3 = 3.
            if (sampleNumMax_ <= samples_.Count)
            {
                samples_.RemoveFirst();
            }

            samples_.AddLast(value);
            refreshSmoothValues();
        }

        public void removeAll()
        {
            // Average keeps its last value after clearing.
            samples_.Clear();
        }
        public void fill(T value)
        {
            samples_.Clear();
            // Writes exactly sampleNumMax copies, so Average becomes value, up to rounding.
            for (int i = 0; i < sampleNumMax_; ++i)
            {
                samples_.AddLast(value);
            }
            refreshSmoothValues();
        }


        private void refreshSmoothValues()
        {
            var node = samples_.First;
            // Needs at least one sample, since First is null on an empty list. Sums front to back
            // and then scales by 1/Count, because subclasses provide only scaling, not division.
            currentAverage_ = node.Value;
            for (node = node.Next; null != node; node = node.Next)
            {
                currentAverage_ = sum(currentAverage_, node.Value);
            }
            currentAverage_ = scalarMultiple(currentAverage_, 1.0f / (float)samples_.Count);
        }
    }

    /// <summary>
    /// ラムダ式受け渡し型のサンプル値平均導出算出サンプラー
    /// </summary>
    public class SmoothLinedSamplerByRambda<T> : SmoothLinedSampler<T>
    {
        private System.Func<T, T, T> sumRambda_;
        private System.Func<T, float, T> scalarMultipleRambda_;


        public SmoothLinedSamplerByRambda(int sampleNumMax, System.Func<T, T, T> sumRambda, System.Func<T, float, T> scalarMultipleRambda)
            : base(sampleNumMax)
        {
            sumRambda_            = sumRambda;
            scalarMultipleRambda_ = scalarMultipleRambda;
        }


        protected override T sum(T lhs, T rhs)
        {
            return sumRambda_(lhs, rhs);
        }
        protected override T scalarMultiple(T lhs, float rhs)
        {
            return scalarMultipleRambda_(lhs, rhs);
        }
    }
    



    /// <summary>
    /// float平均値算出サンプラー
    /// </summary>
    public sealed class SmoothLinedSamplerFloat : SmoothLinedSampler<float>
    {
        public SmoothLinedSamplerFloat(int sampleNumMax) : base(sampleNumMax){}

        protected override float sum(float lhs, float rhs)
        {
            return lhs + rhs;
        }
        protected override float scalarMultiple(float lhs, float rhs)
        {
            return lhs * rhs;
        }
    }

    /// <summary>
    /// int平均値算出サンプラー
    /// </summary>
    public sealed class SmoothLinedSamplerInt : SmoothLinedSampler<int>
    {
        public SmoothLinedSamplerInt(int sampleNumMax) : base(sampleNumMax){}

        protected override int sum(int lhs, int rhs)
        {
            return lhs + rhs;
        }
        protected override int scalarMultiple(int lhs, float rhs)
        {
            // Truncates toward zero: samples 3 and 4 sum to 7, and 7 × 0.5 = 3.5 is stored as 3.
            return (int)((float)lhs * rhs);
        }
    }

    /// <summary>
    /// Vector2平均値算出サンプラー
    /// </summary>
    public sealed class SmoothLinedSamplerVector2 : SmoothLinedSampler<Vector2>
    {
        public SmoothLinedSamplerVector2(int sampleNumMax) : base(sampleNumMax){}

        protected override Vector2 sum(Vector2 lhs, Vector2 rhs)
        {
            return lhs + rhs;
        }
        protected override Vector2 scalarMultiple(Vector2 lhs, float rhs)
        {
            return lhs * rhs;
        }
    }


    /// <summary>
    /// Vector3平均値算出サンプラー
    /// </summary>
    public sealed class SmoothLinedSamplerVector3 : SmoothLinedSampler<Vector3>
    {
        public SmoothLinedSamplerVector3(int sampleNumMax) : base(sampleNumMax){}

        protected override Vector3 sum(Vector3 lhs, Vector3 rhs)
        {
            return lhs + rhs;
        }
        protected override Vector3 scalarMultiple(Vector3 lhs, float rhs)
        {
            return lhs * rhs;
        }
    }
}
