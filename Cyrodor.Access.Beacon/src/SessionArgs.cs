/// <summary>
/// Event data carrying one item, set by the constructor and read-only to handlers.
/// </summary>
public class SessionArgs : System.EventArgs
{
    private IItem item;

    public IItem Item
    {
        get { return this.item; }
        private set { this.item = value; }
    }

    public SessionArgs(IItem item)
    {
        this.Item = item;
    }
}
