/// <summary>
/// One fighter of the bracket; currentRound counts the rounds it has won.
/// </summary>
public class TournamentWarriorData
{
    public int warriorID;
    public int currentRound;

    public TournamentWarriorData(int warriorID, int currentRound)
    {
        this.warriorID = warriorID;
        this.currentRound = currentRound;
    }
}
