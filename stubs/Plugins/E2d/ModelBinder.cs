// Stand-in for the native 2D model engine and its binding (E2d.ModelBinder). A renderer: it keeps
// the model slots in unmanaged memory with the fields the game writes and draws nothing. Every
// animation is a placeholder of ANIMATION_LENGTH seconds; a slot shows only a registered model.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

namespace E2d
{
    public unsafe class ModelBinder
    {
        public const float ANIMATION_LENGTH = 1f;

        public struct Model
        {
            internal static Model* slots_g;
            internal static int count_g;

            public float x, y, z, shadowX, shadowY, shadowZ, rotation, scaleX, scaleY, animationElapseTime, shadowScale;
            public Color32 Color;
            public byte isLoopAnimation, isPause, isFront;
            public int animationLoopCount, layerId, shadowId, HelperHeaderBlockCount, animationId, helperNodeId;
            public uint isActive, isRender, modelHash, shadowHash, hiddenLayers;
            public bool IsValid;
            public void* HelperHeaderBlockPtr;
            public Model* parent;

            public void setAnimationId(int id) { animationId = id; animationElapseTime = 0f; animationLoopCount = 0; }
            public float getCurrentAnimationEndTime() { return ANIMATION_LENGTH; }
            public void setLayerVisible(int layer, bool visible) { hiddenLayers = visible ? hiddenLayers & ~(1u << layer) : hiddenLayers | (1u << layer); }
            public void detachParent() { parent = null; }
            public void detachChildren()
            {
                fixed (Model* self = &this)
                    for (int i = 0; i < count_g; ++i) if (slots_g[i].parent == self) slots_g[i].parent = null;
            }
            public void attachBack(Model* p, int helper) { parent = p; helperNodeId = helper; isFront = 0; }
            public void attachFront(Model* p, int helper) { parent = p; helperNodeId = helper; isFront = 1; }
        }

        private readonly Model* slots_;
        private readonly int capacity_;
        private readonly Stack<int> free_ = new Stack<int>();
        private readonly LinkedList<int> used_ = new LinkedList<int>();
        private readonly HashSet<uint> models_ = new HashSet<uint>();

        public ModelBinder(int capacity)
        {
            capacity_ = capacity;
            slots_ = (Model*)Marshal.AllocHGlobal(sizeof(Model) * capacity);
            new Span<byte>(slots_, sizeof(Model) * capacity).Clear();
            for (int i = capacity - 1; i >= 0; --i) free_.Push(i);
            Model.slots_g = slots_;
            Model.count_g = capacity;
        }

        public bool IsValid { get { return slots_ != null; } }

        /// <summary>Takes a free slot into the node and the list of used slots; -1 when all are used.</summary>
        public int alloc(LinkedListNode<int> node)
        {
            if (0 == free_.Count) return -1;
            node.Value = free_.Pop();
            used_.AddLast(node);
            return node.Value;
        }
        public void free(LinkedListNode<int> node)
        {
            used_.Remove(node);
            free_.Push(node.Value);
        }
        public Model* getModel(int id) { return slots_ + id; }
        public void setupModel(int id, uint modelHash, uint shadowHash)
        {
            slots_[id] = default(Model);
            slots_[id].modelHash = modelHash;
            slots_[id].shadowHash = shadowHash;
            slots_[id].IsValid = models_.Contains(modelHash);
        }
        public void releaseModel(int id) { if (0 <= id && id < capacity_) slots_[id] = default(Model); }

        /// <summary>The models the engine can show, by name hash (what the game registers).</summary>
        public void setModels(IEnumerable<uint> modelHashes)
        {
            models_.Clear();
            models_.UnionWith(modelHashes);
        }

        /// <summary>Advances the slot's animation by a frame; a looped one wraps and counts the loop.</summary>
        public void calcMotion(int id)
        {
            var m = slots_ + id;
            if (!m->IsValid || 0 != m->isPause) return;
            m->animationElapseTime += Time.deltaTime;
            if (m->animationElapseTime < ANIMATION_LENGTH) return;
            if (0 != m->isLoopAnimation) { m->animationElapseTime -= ANIMATION_LENGTH; ++m->animationLoopCount; }
            else m->animationElapseTime = ANIMATION_LENGTH;
        }
    }
}
