/// <summary>
/// Base for debug windows that owns the window settings exposed as WindowParam and requires a
/// drowWindow implementation.
/// </summary>
public abstract class DebugMenuePersonal
{
    protected GlobalDebugMenu.DebugWindow window_ = new GlobalDebugMenu.DebugWindow();
    public GlobalDebugMenu.DebugWindow WindowParam { get { return window_; } set { window_ = value; } }
    protected DebugMenuePersonal()
    {
    }

    abstract protected void drowWindow(int id);
}
