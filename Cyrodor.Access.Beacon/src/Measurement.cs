/// <summary>
/// Mutable holder for an amount, index, size, label, total and tag, with public getters and setters
/// and no checks on any value. The empty constructor leaves the numbers at zero and the strings
/// null, so callers fill the properties after creating it.
/// </summary>
public class Measurement
{
    private double amount;

    private int index;

    private int size;

    private string label;

    private int total;

    private string tag;

    public double Amount
    {
        get { return this.amount; }
        set { this.amount = value; }
    }

    public int Index
    {
        get { return this.index; }
        set { this.index = value; }
    }

    public int Size
    {
        get { return this.size; }
        set { this.size = value; }
    }

    public string Label
    {
        get { return this.label; }
        set { this.label = value; }
    }

    public int Total
    {
        get { return this.total; }
        set { this.total = value; }
    }

    public string Tag
    {
        get { return this.tag; }
        set { this.tag = value; }
    }

    public Measurement()
    {
    }
}
