/*
 * Drives combat as coroutines. Each Step runs one turn for one camp, players on even turns and
 * enemies on odd ones. A turn first runs every living entity's pre-turn hooks, then for each
 * living entity of that camp it highlights the entity and runs every living entity's pre-round
 * hooks before that entity's OnStep. Victory is checked around nearly every inner step, and the
 * coroutine ends once either camp has no living entity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FightScheduler
{
    public bool IsMineTurn { get; private set; } = true;
    public int CurrentRound { get; private set; }
    public int CurrentTurn { get; private set; }
    public int CurrentEntityIndex { get; private set; }

    public void Init()
    {
        FightController.Instance.EntityManager.RemoveAllHighlight();
        // Only the counters are reset here; IsMineTurn and CurrentEntityIndex keep their values.
        CurrentRound = CurrentTurn = 0;
    }

    private IEnumerator OnPreTurn()
    {
        foreach (AbsEntity entity in FightController.Instance.EntityManager)
        {
            if (entity.IsAlive)
            {
                // Inner coroutines are drained with MoveNext and each step is forwarded as a bare
                // null, so whatever the inner iterator yields is not passed up.
                var enumerator = entity.OnPreTurn();
                while (enumerator.MoveNext())
                {
                    yield return null;
                }
            }
        }
    }

    private IEnumerator OnPreRound()
    {
        foreach (AbsEntity entity in FightController.Instance.EntityManager)
        {
            if (entity.IsAlive)
            {
                var enumerator = entity.OnPreRound();
                while (enumerator.MoveNext())
                {
                    yield return null;
                }
            }
        }
    }

    private IEnumerator StepTurn(bool mine)
    {
        if (CheckIfEnd())
        {
            yield break;
        }

        var hud = FightController.Instance.HUDPanel;
        var em = FightController.Instance.EntityManager;

        {
            var enumerator = OnPreTurn();
            while (enumerator.MoveNext())
            {
                if (CheckIfEnd())
                {
                    yield break;
                }
                yield return null;
            }
        }

        if (CheckIfEnd())
        {
            yield break;
        }

        hud.IsMineTurn = mine;
        hud.RoundCount = CurrentRound;
        var campEntities = mine ? em.PlayerEntities : em.EnemyEntities;
        for (int i = 0; i < campEntities.Count; i++)
        {
            var entity = campEntities[i];
            // The index spans both camps with enemies placed after players: with 3 players, the
            // enemy at i=1 gets 4, which is the value HighlightEntity receives.
            CurrentEntityIndex = mine ? i : i + em.PlayerEntities.Count;
            if (entity.IsAlive)
            {
                Highlight();
                var enumerator = OnPreRound();
                while (enumerator.MoveNext())
                {
                    if (CheckIfEnd())
                    {
                        yield break;
                    }
                    yield return null;
                }
                if (CheckIfEnd())
                {
                    yield break;
                }
                var stepEnumerator = entity.OnStep();
                while (stepEnumerator.MoveNext())
                {
                    if (CheckIfEnd())
                    {
                        yield break;
                    }
                    yield return null;
                }
                if (CheckIfEnd())
                {
                    yield break;
                }
            }
            // Counts every camp slot, dead entities included, while CurrentTurn grows once per
            // finished camp pass.
            CurrentRound++;
        }
        CurrentTurn++;
    }

    public IEnumerator Step()
    {
        if (CheckIfEnd())
        {
            yield break;
        }

        // Turn parity picks the camp: turn 0 is the players, turn 1 the enemies, and turn 2 the
        // players again.
        var enumerator = StepTurn(CurrentTurn % 2 == 0);
        while (enumerator.MoveNext())
        {
            yield return null;
        }
    }

    public bool CheckIfEnd()
    {
        var em = FightController.Instance.EntityManager;
        bool playersAlive = em.PlayerEntities.Exists(e => e.IsAlive);
        bool enemiesAlive = em.EnemyEntities.Exists(e => e.IsAlive);
        Debug.Log("END: " + (!playersAlive || !enemiesAlive));
        // True when either side has no living entity; an empty list counts as all dead because
        // Exists returns false.
        return !playersAlive || !enemiesAlive;
    }

    private void Highlight()
    {
        var em = FightController.Instance.EntityManager;
        em.RemoveAllHighlight();
        em.HighlightEntity(CurrentEntityIndex);
    }
}
