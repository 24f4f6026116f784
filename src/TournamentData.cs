/// <summary>
/// The bracket of eight, the round reached and whether a match was left unfinished.
/// </summary>
public class TournamentData
{
    public TournamentWarriorData[] warriorList = new TournamentWarriorData[8];
    public int currentRound;
    public bool startedAMatch;
}
