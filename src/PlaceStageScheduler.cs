/*
 * Hands the placement stage to the pre-play panel's Place coroutine.
 */
using System.Collections;

public class PlaceStageScheduler
{
    public void Init()
    {

    }

    public IEnumerator Place()
    {
        return FightController.Instance.PrePlayPanel.Place();
    }
}
