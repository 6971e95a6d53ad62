/// <summary>
/// Event data pairing a list of entry states with the item that owns them, both set once in the
/// constructor and read-only to other code. The list reference is kept as passed, so later edits to
/// that list show through Items.
/// </summary>
public class ItemsChangedArgs : System.EventArgs
{
    private System.Collections.Generic.IList<IEntryState> items;

    private IItem owner;

    public System.Collections.Generic.IList<IEntryState> Items
    {
        get { return this.items; }
        private set { this.items = value; }
    }

    public IItem Owner
    {
        get { return this.owner; }
        private set { this.owner = value; }
    }

    public ItemsChangedArgs(System.Collections.Generic.IList<IEntryState> items, IItem owner)
    {
        this.Items = items;
        this.Owner = owner;
    }
}
