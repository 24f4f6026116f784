/*
 * Singleton that keeps an eight-warrior knockout tournament and saves it as JSON through
 * CryptoPrefs. Slot 0 is the player. First-round pairs are slots (0,1), (2,3), (4,5) and (6,7),
 * and each round advances winners by incrementing their currentRound. The player's matches follow
 * the reported result; other matches are coin flips. Changes only call SetDirty, and Update saves
 * at most once per frame. startedAMatch marks a match in progress so that CheckMatchFinish can
 * record an unfinished match as a loss.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TournamentManager : SingletonMono<TournamentManager>
{
    /// <summary>
    /// Set by SetDirty and cleared in Update just before saving.
    /// </summary>
    bool                    _dirty;
    public TournamentData   tournamentData;
    
    public void SetDirty()
    {
        _dirty = true;
    }

    public IEnumerator DoInitalize()
    {
        LoadTournamentData();
        yield return null;
    }

    private void LoadTournamentData()
    {
        string jsonString   = CryptoPrefs.GetString("TOURNAMENT_DATA", string.Empty);
        // Only strings longer than 10 characters are parsed; otherwise tournamentData keeps
        // whatever value it already had.
        if (jsonString != null && jsonString.Length > 10)
        {
            // With TypeNameHandling.None, Json.NET ignores $type metadata and builds only the
            // declared types.
            tournamentData   = JsonConvert.DeserializeObject<TournamentData>(jsonString, new JsonSerializerSettings()
            {
                TypeNameHandling    = TypeNameHandling.None
            });
        }
    }

    void SaveGameData()
    {
        string jsonString   = JsonConvert.SerializeObject(tournamentData);
        // Uses the same length threshold on save, so very short JSON is never written.
        if (jsonString != null && jsonString.Length > 10)
        {
            CryptoPrefs.SetString("TOURNAMENT_DATA", jsonString);
            CryptoPrefs.Save();
        }
    }

    void Update()
    {
        // Several SetDirty calls in one frame produce a single save on the next Update.
        if (_dirty)
        {
            _dirty  = false;
            SaveGameData();
        }
    }

    public void StartNewTournament(int player_warrior)
    {     
        // Candidate opponents are the unlocked characters other than the player's own.
        int                 unlock_size = DataManager.I.saveData.unlockCharacter.Count;
        List<int>           warrior_available   = new List<int>(unlock_size);
        for (int i = 0; i < unlock_size; i++)
        {
            if (DataManager.I.saveData.unlockCharacter[i] != player_warrior)
            {
                warrior_available.Add(DataManager.I.saveData.unlockCharacter[i]);
            }
        }

        tournamentData      = new TournamentData();
        tournamentData.warriorList[0]   = new TournamentWarriorData(player_warrior, 0);

        // Fills slots 1 to 7 with distinct random picks, removing each pick from the candidates.
        // At least seven candidates are needed; with fewer, indexing the emptied list throws.
        for (int i = 1; i < 8; i++)
        {
            int index = UnityEngine.Random.Range(0, warrior_available.Count);
            tournamentData.warriorList[i] = new TournamentWarriorData(warrior_available[index], 0);
            warrior_available.RemoveAt(index);
        }
        SetDirty();
    }

    public int GetPlayerWarriorID()
    {
        return tournamentData.warriorList[0].warriorID;
    }

    /// <summary>
    /// Returns the first non-player warrior whose currentRound equals the tournament round, or 0 if
    /// none. Example: in round 1, after the player beat slot 1 and slot 3 beat slot 2, slot 3 is
    /// returned.
    /// </summary>
    public int GetEnemyWarriorID()
    {
        for (int i = 1; i < 8; i++)
        {
            if (tournamentData.warriorList[i].currentRound == tournamentData.currentRound)
            {
                return tournamentData.warriorList[i].warriorID;
            }
        }
        return 0;
    }

    /// <summary>
    /// Records a player loss. The ifs are not chained and each Finish call increments currentRound,
    /// so from round 0 all three rounds resolve in one call, ending at round 3.
    /// </summary>
    public void EndTournament()
    {
        if (tournamentData.currentRound == 0)
        {
            FinishFirstRound(false);
        }
        if (tournamentData.currentRound == 1)
        {
            FinishSecondRound(false);
        }
        if (tournamentData.currentRound == 2)
        {
            FinishFinalRound(false);
        }

        tournamentData.startedAMatch    = false;
        SetDirty();
    }

    /// <summary>
    /// Records a player win. The chained else-ifs resolve exactly one round, and a round above 2
    /// changes nothing but the flags.
    /// </summary>
    public void FinishRound()
    {
        if (tournamentData.currentRound == 0)
        {
            FinishFirstRound(true);
        }
        else if (tournamentData.currentRound == 1)
        {
            FinishSecondRound(true);
        }
        else if (tournamentData.currentRound == 2)
        {
            FinishFinalRound(true);
        }
        tournamentData.startedAMatch    = false;
        SetDirty();
    }

    void FinishFirstRound(bool isWin)
    {
        // Pair i is slots 2i and 2i+1. Pair 0 is the player's match and follows isWin; the others
        // use Random.Range(0, 2), which returns 0 or 1.
        for (int i = 0; i < 4; i++)
        {
            if (i == 0)
            {
                if (isWin)
                {
                    tournamentData.warriorList[2 * i].currentRound += 1;
                }
                else
                {
                    tournamentData.warriorList[2 * i + 1].currentRound += 1;
                }
            }
            else
            {
                var random  = UnityEngine.Random.Range(0, 2);
                if (random == 0)
                {
                    tournamentData.warriorList[2 * i].currentRound      += 1;
                }
                else
                {
                    tournamentData.warriorList[2 * i + 1].currentRound  += 1;
                }
            }
        }

        tournamentData.currentRound++;
    }

    void FinishSecondRound(bool isWin)
    {
        // Index of a winner still waiting for an opponent, or -1. Scanning in slot order pairs
        // consecutive winners: winners 0, 3, 4 and 7 play (0,3) and (4,7).
        int number_finish_round_1   = -1;
        for (int i = 0; i < 8; i++)
        {
            if (tournamentData.warriorList[i].currentRound > 0)
            {
                if (number_finish_round_1 < 0)
                {
                    number_finish_round_1   = i;
                }
                else
                {
                    // Only a pair led by slot 0 uses isWin; slot 0 is scanned first, so the player
                    // can only be the first member.
                    if (number_finish_round_1 == 0)
                    {
                        if (isWin)
                        {
                            tournamentData.warriorList[number_finish_round_1].currentRound++;
                        }
                        else
                        {
                            tournamentData.warriorList[i].currentRound++;
                        }
                    }
                    else
                    {
                        var random  = UnityEngine.Random.Range(0, 2);
                        if (random == 0)
                        {
                            tournamentData.warriorList[number_finish_round_1].currentRound++;
                        }
                        else
                        {
                            tournamentData.warriorList[i].currentRound++;
                        }
                    }
                    // Cleared after each resolved pair so the next winner starts a new pair.
                    number_finish_round_1   = -1;
                }
            }
        }

        tournamentData.currentRound++;
    }

    void FinishFinalRound(bool isWin)
    {
        int number_finish_round_2   = -1;
        for (int i = 0; i < 8; i++)
        {
            // Finalists are the warriors with currentRound above 1; the same pairing rule then
            // yields one match.
            if (tournamentData.warriorList[i].currentRound > 1)
            {
                if (number_finish_round_2 < 0)
                {
                    number_finish_round_2   = i;
                }
                else
                {
                    if (number_finish_round_2 == 0)
                    {
                        if (isWin)
                        {
                            tournamentData.warriorList[number_finish_round_2].currentRound++;
                        }
                        else
                        {
                            tournamentData.warriorList[i].currentRound++;
                        }
                    }
                    else
                    {
                        var random  = UnityEngine.Random.Range(0, 2);
                        if (random == 0)
                        {
                            tournamentData.warriorList[number_finish_round_2].currentRound++;
                        }
                        else
                        {
                            tournamentData.warriorList[i].currentRound++;
                        }
                    }
                    number_finish_round_2   = -1;
                }
            }
        }

        tournamentData.currentRound++;
    }

    public void UpdateMatchStarted()
    {
        tournamentData.startedAMatch    = true;
        SetDirty();
    }

    /// <summary>
    /// A match started but never reported is counted as a loss through EndTournament.
    /// </summary>
    public void CheckMatchFinish()
    {
        if (tournamentData.startedAMatch)
        {
            EndTournament();
        }
    }

    /// <summary>
    /// Depends on currentRound when called: after the player wins round 0 the round is 1, so this
    /// returns 300.
    /// </summary>
    public int GetReward()
    {
        if (tournamentData.currentRound == 0)
        {
            return 100;
        }
        if (tournamentData.currentRound == 1)
        {
            return 300;
        }
        if (tournamentData.currentRound == 2)
        {
            return 500;
        }
        return 0;
    }
}
