public partial class Element : IEntryState, IValueSource
{
    /// <summary>
    /// Starts at -1 and the constructor shown never sets it, so Weight reads -1 for objects built
    /// here.
    /// </summary>
    private readonly double weight = -1;

    /// <summary>
    /// Holds DateTime.MinValue until SetLastAccessed is first called.
    /// </summary>
    private System.DateTime lastAccessed;

    private readonly int rank;

    private readonly int limit;

    private readonly int total;

    /// <summary>
    /// Starts at 0; the only writer shown is SetCount, which accepts any value, negatives included.
    /// </summary>
    private int count;

    public double Weight
    {
        get { return this.weight; }
    }

    public System.DateTime LastAccessed
    {
        get { return this.lastAccessed; }
    }

    public void SetLastAccessed(System.DateTime value)
    {
        this.lastAccessed = value;
    }

    public int Rank
    {
        get { return this.rank; }
    }

    public int Limit
    {
        get { return this.limit; }
    }

    public int Total
    {
        get { return this.total; }
    }

    public int Count
    {
        get { return this.count; }
    }

    public void SetCount(int value)
    {
        this.count = value;
    }

    /// <summary>
    /// Stores the three values as given, with no range checks; the last-accessed time and count
    /// keep their defaults.
    /// </summary>
    public Element(int rank, int limit, int total)
    {
        this.rank = rank;
        this.limit = limit;
        this.total = total;
    }
}
