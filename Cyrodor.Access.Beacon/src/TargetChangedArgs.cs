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

    /// <summary>
    /// Argument order is target first, then item; swapping them at a call site would not compile
    /// since the types differ.
    /// </summary>
    public TargetChangedArgs(Priority value0, IItem value1)
    {
        this.Target = value0;
        this.Item = value1;
    }
}
