/// <summary>
/// Declares a member reporting whether it is destroyed, plus StartTurn and Rewind methods.
/// </summary>
public interface IRewindable
{
    bool destroyed { get;  }

    void StartTurn();
    void Rewind();
}
