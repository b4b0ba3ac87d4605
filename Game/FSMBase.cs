/// <summary>
/// Function-pointer state machine. A state is a method that takes a signal: ON_ENTER when the
/// machine moves into it, ON_UPDATE on each update(), ON_EXIT when the machine leaves it.
/// </summary>
public class FSMBase
{
    public delegate int State(int signal);

    public const int ON_ENTER = -3;
    public const int ON_UPDATE = -2;
    public const int ON_EXIT = -1;

    private State state_ = null;

    /// <summary>
    /// Sends ON_EXIT to the current state and ON_ENTER to the next one. A state may call
    /// transition from any of its signals; a transition made while exiting takes over.
    /// </summary>
    public virtual void transition(State next)
    {
        var prev = this.state_;
        if (null != prev)
        {
            this.state_ = null;
            prev(ON_EXIT);
            if (null != this.state_)
            {
                return;
            }
        }
        this.state_ = next;
        if (null != next)
        {
            next(ON_ENTER);
        }
    }

    /// <summary>
    /// Sends ON_UPDATE to the current state and returns what it returned (0 with no state).
    /// </summary>
    public int update()
    {
        var state = this.state_;
        return null == state ? 0 : state(ON_UPDATE);
    }
}
