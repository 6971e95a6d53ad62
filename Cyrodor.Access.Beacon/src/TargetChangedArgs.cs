/// <summary>
/// Event data carrying a Priority target and an item, both read-only outside the class; the
/// constructor takes the target first, so check argument order when calling it.
/// </summary>
public class TargetChangedArgs : System.EventArgs
{
    private IItem item;

    private Priority target;

    public IItem Item
    {
        get { return this.item; }
        private set { this.item = value; }
    }

    public Priority Target
    {
        get { return this.target; }
        private set { this.target = value; }
    }

    public TargetChangedArgs(Priority target, IItem item)
    {
        this.Target = target;
        this.Item = item;
    }
}
