using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Objectives;

/// <summary>
/// Tracks the state of the objectives in a level
/// </summary>
public class ObjectiveState
{

    //three states - new, completed, cashed-out
    public enum ObjectiveStates { New = 0, Completed, CashedOut }

    //lists containing the status each type of race(timed, chal, and secret)
    public List<TimedObjectiveState> timedRaces;
    /// <summary>
    /// Each list is indexed by objective id minus one, so id 1 is element 0 and ids must stay
    /// within 1..Count.
    /// </summary>
    public List<ChallengeObjectiveState> challenges;
    public List<SecretObjectiveState> secrets;

    //stats per objective type
    public int timedRacesCompleted, timedRacesRemaining;
    /// <summary>
    /// Completed counts both Completed and CashedOut, and remaining is Count minus completed, so 3
    /// races with states 1,2,0 give 2 completed and 1 remaining.
    /// </summary>
    public int challengesCompleted, challengesRemaining;
    public int secretsCompleted, secretsRemaining;

    //constructor for objective
    public ObjectiveState()
    {
        // Loads straight from the current level, so LevelManager.Instance must exist before this
        // object is built.
        LoadObjectiveStates(LevelManager.Instance.currentLevel);
    }

    //get the state of an objective
    public ObjectiveStates GetObjectiveState(ObjectiveType type, int id)
    {
        // A type not matched by the switch falls through and reports New.
        ObjectiveStates state = ObjectiveStates.New;
        switch (type)
        {
            case ObjectiveType.TimedGate:
                state = timedRaces[id - 1].objectiveState;
                break;
            case ObjectiveType.ChallengeGate:
                state = challenges[id - 1].objectiveState;
                break;
            case ObjectiveType.Secret:
                state = secrets[id - 1].objectiveState;
                break;
        }

        return state;
    }

    /// <summary>
    /// Replaces the entry with a fresh state object, saves the whole level string at once and
    /// recomputes the completed and remaining counters from it.
    /// </summary>
    public void SetObjectiveState(ObjectiveType type, int id, ObjectiveStates state)
    {
        switch (type)
        {
            case ObjectiveType.TimedGate:
                timedRaces[id - 1] = new TimedObjectiveState(state);
                break;
            case ObjectiveType.ChallengeGate:
                challenges[id - 1] = new ChallengeObjectiveState(state);
                break;
            case ObjectiveType.Secret:
                secrets[id - 1] = new SecretObjectiveState(state);
                break;
        }

        SaveManager.SaveObjectiveStates(LevelManager.Instance.currentLevel, GetSaveString());
        LoadObjectiveStates(LevelManager.Instance.currentLevel);
    }

    //load objective state from savedata
    public void LoadObjectiveStates(string levelName)
    {
        //reset
        timedRacesRemaining = 0;
        challengesRemaining = 0;
        secretsRemaining = 0;

        timedRacesCompleted = 0;
        challengesCompleted = 0;
        secretsCompleted = 0;

        timedRaces = new List<TimedObjectiveState>();
        challenges = new List<ChallengeObjectiveState>();
        secrets = new List<SecretObjectiveState>();

        //retrieve string version of the saved data
        string savestring = SaveManager.LoadObjectiveStates(levelName);
        // Both null and empty mean the level was never saved, so default states are built and
        // written back at once.
        if (savestring == null || savestring == "")
        {
            //this level hasnt had its objectives states saved yet so lets generate that data
            for (int i = 0; i < LevelManager.Instance.GetTimedRacesCount(levelName); i++)
            {
                TimedObjectiveState state = new TimedObjectiveState();
                timedRaces.Add(state);
            }

            for (int i = 0; i < LevelManager.Instance.GetChallengesCount(levelName); i++)
            {
                ChallengeObjectiveState state = new ChallengeObjectiveState();
                challenges.Add(state);
            }

            for (int i = 0; i < LevelManager.Instance.GetSecretsCount(levelName); i++)
            {
                SecretObjectiveState state = new SecretObjectiveState();
                secrets.Add(state);
            }

            // Fresh data has every objective New, so remaining equals the list size and completed
            // stays zero.
            timedRacesRemaining = timedRaces.Count;
            challengesRemaining = challenges.Count;
            secretsRemaining = secrets.Count;

            //save the newly created states so the percentage of objectives complete can be tracked
            SaveManager.SaveObjectiveStates(levelName, GetSaveString());
            // Returns early so the freshly generated defaults are not parsed again below.
            return;
        }

        //0 = timed, 1= chaal, 2 = secret
        string[] str_items = savestring.Split(new char[] { '|' });

        //split out timed stuff
        string[] timed_items = str_items[0].Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);

        //split out challenge stuff
        string[] chal_items = str_items[1].Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);

        //splitout secret stuff
        string[] secret_items = str_items[2].Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);

        //create timed states
        for (int i = 0; i < timed_items.Length; i++)
        {
            TimedObjectiveState state = new TimedObjectiveState();

            try
            {
                state.objectiveState = (ObjectiveStates)int.Parse(timed_items[i]);
            }
            catch
            {
                Debug.Log("Couldn't get objective state: " + timed_items[i] + "    " + str_items[0]);
            }

            switch (state.objectiveState)
            {
                case ObjectiveStates.Completed:
                case ObjectiveStates.CashedOut:
                    timedRacesCompleted++;
                    break;
            }
            timedRaces.Add(state);
            // Recomputed on each pass, so after the loop it holds the final Count minus completed.
            timedRacesRemaining = timedRaces.Count - timedRacesCompleted;
        }

        //create challenge states
        for (int i = 0; i < chal_items.Length; i++)
        {
            ChallengeObjectiveState state = new ChallengeObjectiveState();

            // The save string always has three '|' sections, so indexes 0 to 2 exist for strings
            // made by GetSaveString.
            state.objectiveState = (ObjectiveStates)int.Parse(chal_items[i]);

            switch (state.objectiveState)
            {
                case ObjectiveStates.Completed:
                case ObjectiveStates.CashedOut:
                    challengesCompleted++;
                    break;
            }
            challenges.Add(state);
            challengesRemaining = challenges.Count - challengesCompleted;
        }

        //create secret states
        for (int i = 0; i < secret_items.Length; i++)
        {
            SecretObjectiveState state = new SecretObjectiveState();

            state.objectiveState = (ObjectiveStates)int.Parse(secret_items[i]);

            switch (state.objectiveState)
            {
                case ObjectiveStates.Completed:
                case ObjectiveStates.CashedOut:
                    secretsCompleted++;
                    break;
            }
            secrets.Add(state);
            secretsRemaining = secrets.Count - secretsCompleted;
        }
    }

    //get the string to be saved
    public string GetSaveString()
    {
        // Format is timed|challenges|secrets with comma separated enum ints, e.g. "1,2,0|0|" for
        // three timed races, one challenge and no secrets; the loader reads an empty section as
        // no objectives.
        StringBuilder builder = new StringBuilder();

        for (int i = 0; i < timedRaces.Count; i++)
        {

            builder.Append((int)timedRaces[i].objectiveState);
            // A comma goes only between items, so an empty list leaves its section empty.
            if (i + 1 < timedRaces.Count)
                builder.Append(",");
        }

        // Separators are always written, even for empty lists, so the loader's split always yields
        // three sections, empty ones included.
        builder.Append("|");
        for (int i = 0; i < challenges.Count; i++)
        {

            builder.Append((int)challenges[i].objectiveState);
            if (i + 1 < challenges.Count)
                builder.Append(",");
        }

        builder.Append("|");
        for (int i = 0; i < secrets.Count; i++)
        {

            builder.Append((int)secrets[i].objectiveState);
            if (i + 1 < secrets.Count)
                builder.Append(",");
        }

        return builder.ToString();
    }

    //State for timed
    public class TimedObjectiveState
    {
        public ObjectiveStates objectiveState;

        public TimedObjectiveState()
        {
            objectiveState = ObjectiveStates.New;
        }

        public TimedObjectiveState(ObjectiveStates state)
        {
            objectiveState = state;
        }
    }

    //state for challenge
    public class ChallengeObjectiveState
    {
        public ObjectiveStates objectiveState;

        public ChallengeObjectiveState()
        {
            objectiveState = ObjectiveStates.New;
        }

        public ChallengeObjectiveState(ObjectiveStates state)
        {
            objectiveState = state;
        }
    }

    //state for secret
    public class SecretObjectiveState
    {
        public ObjectiveStates objectiveState;

        public SecretObjectiveState()
        {
            objectiveState = ObjectiveStates.New;
        }

        public SecretObjectiveState(ObjectiveStates state)
        {
            objectiveState = state;
        }
    }
}
