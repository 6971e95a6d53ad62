/// <summary>
/// Event data holding two boolean flags, both fixed by the constructor; the setters are private, so
/// handlers can read FirstFlag and SecondFlag but cannot change them.
/// </summary>
public class FlagChangedArgs : System.EventArgs
{
    private bool firstFlag;

    private bool secondFlag;

    public bool FirstFlag
    {
        get { return this.firstFlag; }
        private set { this.firstFlag = value; }
    }

    public bool SecondFlag
    {
        get { return this.secondFlag; }
        private set { this.secondFlag = value; }
    }

    public FlagChangedArgs(bool firstFlag, bool secondFlag)
    {
        this.FirstFlag = firstFlag;
        this.SecondFlag = secondFlag;
    }
}
