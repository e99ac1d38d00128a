/*
 * Hands control from the world scene to the fight scene. It closes input, keeps world data in
 * memory and flags it for restore, and stores the fight config. It then registers a single end
 * listener that loads MainScene again, before FightScene starts loading.
 */
using System;
using UnityEngine.Events;

public class FightHelper
{
    public static void StartFight(FightConfig config, Action<int> onEnd = null)
    {
        PlayerInputManager.Instance.CloseAllInput(true);
        WorldDataManager.Instance.SaveToMemory();
        WorldDataManager.Instance.NeedToInitFromSaveData = true;
        FightDataManager.Instance.FightConfig = config;
        // Clearing first stops handlers from an earlier fight from also firing when this one ends.
        FightDataManager.Instance.FightEndEvent.RemoveAllListeners();
        FightDataManager.Instance.FightEndEvent.AddListener((res) =>
        {
            SceneLoader.instance.LoadScene("MainScene", true);
            onEnd?.Invoke(res);
        });
        SceneLoader.instance.LoadScene("FightScene", true);
    }

    public static void StartFightStory()
    {
        PlayerInputManager.Instance.CloseAllInput(true);
        WorldDataManager.Instance.SaveToMemory();
        WorldDataManager.Instance.NeedToInitFromSaveData = true;
        //对战剧情     
        FightDataManager.Instance.FightConfig = new FightConfig()
        {
            showStory = true
        };
        FightDataManager.Instance.FightEndEvent.RemoveAllListeners();
        FightDataManager.Instance.FightEndEvent.AddListener((res) =>
        {
            SceneLoader.instance.LoadScene("MainScene", true);
            // A story fight ends by marking the story setting as done after MainScene loading is
            // requested.
            WorldDataManager.Instance.StorySettingEnded = true;
        });
        SceneLoader.instance.LoadScene("FightScene", true);
    }
}
