namespace Script
{
    /// <summary>
    /// The story script's state: only the variable environment that Messages reads.
    /// </summary>
    public class StateStack
    {
        public class State
        {
            public readonly Environment Env = new Environment();
        }
    }
}
