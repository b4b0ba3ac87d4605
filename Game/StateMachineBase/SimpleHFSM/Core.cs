/*
 * Implements a hierarchical state machine in which each state is itself a Machine, so every level
 * keeps its own current child and the active path runs from the root down through those links.
 * processEvent reaches a state's own handler before its child's, and invProcessEvent reaches the
 * child's first. Handlers are non-public processEvent overloads found by reflection. transition
 * compares the target path with the stored path, exits the old branch bottom-up, relinks the
 * children and enters the new branch top-down.
 */
using System.Reflection;

namespace StateMachineBase.SimpleHFSM
{
    /// <summary>
    /// 基底のHFSMクラスです。
    /// </summary>
    public abstract class Machine
    {
        /// <summary>
        /// This is null until a transition reaches this level, and signals stop here while it is
        /// null.
        /// </summary>
        private IState currentState_;
        private System.Collections.Generic.LinkedList<IState> currentStateTree_;

        /// <summary>
        /// 基本となるステップごとの呼出し関数。
        /// </summary>
        /// <param name="deltaT">tickに渡されたdeltaTをeventに渡し、各stateの処理で参照できるようにする。</param>
        public virtual void tick(float deltaT = 0f)
        {
            // Handlers read deltaT from DeltaT, and the tick travels down the active path like any
            // other signal.
            this.processEvent(new SignalTick(deltaT));
        }

        // 各Signalを送信するメソッド
        // 現状はすべて現在ステートのみに対して送信する形。
        public virtual void processEvent(Signal e)
        {
            if (this.currentState_ != null)
            {
                this.currentState_.processEvent(e);
            }
        }

        public virtual void invProcessEvent(Signal e)
        {
			if (this.currentState_ != null)
			{
				this.currentState_.invProcessEvent(e);
			}
        }

        /// <summary>
        /// 引数指定したStateに遷移する関数。
        /// <param name="nextState">次のState</param>
        /// </summary>
        public virtual void transition(IState nextState)
        {
            // The target must belong to this root, because the path walk below ends at the
            // target's root Machine.
            if (nextState.TopParent != this)
                throw new System.SystemException("異なるMachineのStateが指定されました");

            var nextTree = new System.Collections.Generic.LinkedList<IState>();
            // Prepends each state until the parent is no longer a state, so for C under B under A
            // nextTree is [A, B, C].
            for (var itr = nextState; itr != null; itr = itr.Parent as IState)
            {
                nextTree.AddFirst(itr);
            }

            if (this.currentStateTree_ == null)
            {
                foreach (var state in nextTree)
                {
                    state.Parent.currentState_ = state;
                }
                // Starts at the root's new topmost state, so enter reaches every state of the path
                // from top to bottom.
                currentState_.processEvent(new SignalEnter(null, nextState));
                this.currentStateTree_ = nextTree;
            }
            // そうでなければ遷移先から共通の親ノードを探索して呼び分け
            else
            {
                // Every exited or entered state sees the same pair: the old deepest state and the
                // target.
                var exit = new SignalExit(currentStateTree_.Last.Value, nextState);
                var enter = new SignalEnter(currentStateTree_.Last.Value, nextState);

                var nextItr = nextTree.First;
                // When nextTree runs on below the whole current path (a move to a descendant),
                // currItr becomes null first and only the new lower states are entered.
                var currItr = currentStateTree_.First;
                while (true)
                {
                    // 列挙してみると最後の状態が同じでも呼ばれないので、強制的に呼び出す
                    if (nextItr == null)
                    {
                        // Reached when the target path matches the start of the current path. For
                        // path [A, B, C] and target B, exit goes to C and then B, and enter goes
                        // to B only, so the target itself is exited and re-entered.
                        nextState.invProcessEvent(exit);
                        // A move up to an ancestor leaves it as the deepest state, so its old child
                        // is not entered again.
                        nextState.currentState_ = null;
                        nextState.processEvent(enter);
                        break;
                    }

                    // 分岐点がヒットしたら処理開始
                    if (currItr == null || nextItr.Value != currItr.Value)
                    {
                        // For path [A, B, C] and target E under D under A, B differs from D. B's
                        // invProcessEvent exits C and then B, A's child becomes D and D's becomes
                        // E, and enter reaches D and then E.
                        var first = nextItr.Value;
                        if (currItr != null)
                            currItr.Value.invProcessEvent(exit);

                        for (; nextItr != null; nextItr = nextItr.Next)
                        {
                            // The first new state's parent is the shared ancestor or the root, so
                            // relinking from there replaces the old branch.
                            nextItr.Value.Parent.currentState_ = nextItr.Value;
                        }

                        // Enter goes from the first new state downward.
                        first.processEvent(enter);
                        break;
                    }

                    nextItr = nextItr.Next;
                    currItr = currItr.Next;
                }
                currentStateTree_ = nextTree;
            }
        }
    }

    /// <summary>
    /// 基底クラスのSignal。
    /// </summary>
    /// <description>
    /// 各Stateの各イベントハンドラメソッド (processEvent) の引数にもなっているクラスです。
    /// </description>
    public abstract class Signal
    {
        protected Signal() { }
    }

    /// <summary>
    /// Stateに遷移した際のイベント。
    /// <param name="srcState">前のState</param>
    /// <param name="dstState">次のState</param>
    /// </summary>
    public sealed class SignalEnter : Signal
    {
        public SignalEnter(IState srcState, IState dstState)
        {
            this.SrcState = srcState;
            this.DstState = dstState;
        }

        public IState SrcState { get; private set; }
        public IState DstState { get; private set; }
    }

    /// <summary>
    /// tick(deltaT)の引数を転送するためのイベント。
    /// <param name="deltaT">tickに渡されたdeltaT</param>
    /// </summary>
    public sealed class SignalTick : Signal
    {
        public SignalTick(float deltaT = 0f) { DeltaT = deltaT; }

        public float DeltaT { get; private set; }
    }

    /// <summary>
    /// Stateから退出した際のイベント。
    /// <param name="srcState">前のState</param>
    /// <param name="dstState">次のState</param>
    /// </summary>
    public sealed class SignalExit : Signal
    {
        public SignalExit(IState srcState, IState dstState)
        {
            this.SrcState = srcState;
            this.DstState = dstState;
        }

        public IState SrcState { get; private set; }
        public IState DstState { get; private set; }
    }

    /// <summary>
    /// 状態遷移対象の型ジェネリック。生成時に親を指定する。
    /// Signalの派生型を引数に取る非公開のprocessEventメソッドを定義して処理を記述する。
    /// ParentTypeが他のStateの場合SubStateになり、子Stateに分かれる。Machineの場合はInitialState用のState。
    /// </summary>
    public abstract class State<ParentType> : IState where ParentType : Machine
    {
        private Machine parent_;
        private Machine topParent_;

        /// <summary>
        /// 親とTopParentを設定する。
        /// </summary>
        /// <param name="parent">親</param>
        public State(ParentType parent)
        {
            // The parent may be the root Machine or another state, and in the latter case
            // TopParent is copied so every nested state shares one root.
            this.parent_ = parent as Machine;
            var parentState = parent as IState;
            if (parentState == null)
            {
                this.topParent_ = parent as Machine;
            }
            else
            {
                this.topParent_ = parentState.TopParent;
            }
        }

        public override void processEvent(Signal e)
        {
            this.processEventCore(e);
            base.processEvent(e);
        }

        public override void invProcessEvent(Signal e)
        {
            base.invProcessEvent(e);
            this.processEventCore(e);
        }

        public override void transition(IState nextState)
        {
            this.topParent_.transition(nextState);
        }

        public override Machine Parent { get { return this.parent_; } }
        public override Machine TopParent { get { return this.topParent_; } }

        private void processEventCore(Signal e)
        {
            // 受け取ったEventの型に一致する非公開のprocessEventを検索
            var method = this.GetType().GetMethod("processEvent"
                , BindingFlags.Instance | BindingFlags.NonPublic
                , null
                , new System.Type[] { e.GetType() }
                , null);

            // 検索できたら処理開始
            if (method != null)
            {
                method.Invoke(this, new object[] { e });
            }
        }
    }

    /// <summary>
    /// Stateの共通基底クラス。Machineを継承し、親の参照を提供する。
    /// </summary>
    public abstract class IState : Machine
    {
        /// <summary>
        /// 生成時に登録された直親を取得。
        /// </summary>
        public abstract Machine Parent { get; }

        /// <summary>
        /// 最上位のMachineを取得。直接の親が他のStateでもすぐにMachineが取れる。
        /// </summary>
        public abstract Machine TopParent { get; }
    }
}
