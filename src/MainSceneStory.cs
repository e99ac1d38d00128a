using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 主场景剧情：the village's story. storyProcess counts the main steps done; each step hooks its
/// StoryListener handlers onto GameEventManager's events, and a handler that finishes the step
/// calls DriveProcess to hook the next one.
/// </summary>
public class MainSceneStory : MonoBehaviour
{
    private static MainSceneStory instance;

    public static MainSceneStory Instance
    {
        get
        {
            // Found once on first access and cached after that.
            if (instance == null) instance = FindObjectOfType<MainSceneStory>();
            return instance;
        }
    }

    [Header("剧情进度")]
    public int storyProcess;
    /// <summary>
    /// Side quests of step 4 done: ore, trader's goods, lost item, wizard. The main story moves on
    /// at 4.
    /// </summary>
    public int sideStoryProcess;
    /// <summary>
    /// Talks about the outside world done: bar, mushi, 04_07, leader. The shared task entry goes at
    /// 4.
    /// </summary>
    public int sideStoryProcess2;
    public int ironCount;
    public int magicIronCount;

    [Header("NPC")]
    public NPC startNPC;
    public NPC ironNPC;
    public NPC traderNPC;
    public NPC leaderNPC;
    public NPC motherNPC;
    public NPC magicNPC;
    public NPC barNPC;
    public NPC mushiNPC;
    public GameObject woofNPC;
    public GameObject cityNPC;
    public GameObject robberyNPC;
    public GameObject guardNPC2;
    public GameObject jisiNPC;
    public GameObject bossNPC;
    public GameObject boss2NPC;
    public GameObject boss_jisiNPC;

    [Header("目的地")]
    public Transform mark_ironPosition;
    public Transform mark_magicIronPosition;
    public Transform mark_ironman;
    public Transform mark_thiefPosition;
    public Transform mark_nalan;
    public Transform mark_lostGoods;
    public Transform mark_mother;
    public Transform mark_magicman;

    [Header("对话")]
    public DialogConfig dialog_03_01;
    public DialogConfig dialog_beatwolf;
    public DialogConfig dialog_cityguard;
    public DialogConfig dialog_04_01_01;
    public DialogConfig dialog_04_01_02;
    public DialogConfig dialog_04_01_03;
    public DialogConfig dialog_04_01_04;
    public DialogConfig dialog_04_01_04_2;
    public DialogConfig dialog_04_01_05;
    public DialogConfig dialog_04_02_01;
    public DialogConfig dialog_04_02_02;
    public DialogConfig dialog_04_02_03;
    public DialogConfig dialog_04_03_01;
    public DialogConfig dialog_04_03_02;
    public DialogConfig dialog_04_03_03;
    public DialogConfig dialog_04_04_01;
    public DialogConfig dialog_04_04_02;
    public DialogConfig dialog_04_04_03;
    public DialogConfig dialog_04_05_01;
    public DialogConfig dialog_04_05_02;
    public DialogConfig dialog_04_05_04;
    public DialogConfig dialog_04_06_01;
    public DialogConfig dialog_04_06_02;
    public DialogConfig dialog_04_07_01;
    public DialogConfig dialog_leader;
    public DialogConfig dialog_05_01_04;
    public DialogConfig dialog_05_02_01;
    public DialogConfig dialog_06_01;
    public DialogConfig dialog_07_01;
    public DialogConfig dialog_07_01_02;
    public DialogConfig dialog_08_01;

    [Header("背景音乐")]
    [SerializeField] private List<AudioSource> villageBGMSourcePrefabs;
    [SerializeField] private AudioSource fightBGMSourcePrefab;

    private int villageBGMIndex;
    /// <summary>
    /// At most one BGM instance lives at a time; it is a child of this object.
    /// </summary>
    private AudioSource currentBGMObj;

    private readonly StoryListener storyListener = new StoryListener();

    private IEnumerator Start()
    {
        // Back from a fight the step saved before it is taken up again; its side progress is not
        // saved and starts over.
        if (WorldDataManager.Instance.NeedToInitFromSaveData)
        {
            storyProcess = WorldDataManager.Instance.Data.gameProcessSaveData.storyProcess;
        }
        HookProcess();
        if (WorldDataManager.Instance.StorySettingEnded)
        {
            WorldDataManager.Instance.StorySettingEnded = false;
            // 等一帧，背包等其他部分先完成初始化
            yield return null;
            GameEventManager.Instance.storySettingEndEvent.Invoke();
        }
    }

    public void DriveProcess()
    {
        storyProcess++;
        HookProcess();
    }

    public void DriveSideProcess()
    {
        sideStoryProcess++;
    }

    public void DriveSideProcess2()
    {
        sideStoryProcess2++;
    }

    /// <summary>
    /// Hooks the handlers that wait for the end of the current main step.
    /// </summary>
    private void HookProcess()
    {
        var ge = GameEventManager.Instance;
        switch (storyProcess)
        {
            case 0:
                ge.storySettingEndEvent.AddListener(storyListener.StoryProcess03_01);
                break;
            case 1:
                ge.dialogConfigEndEvent.AddListener(storyListener.StoryProcess03_02);
                break;
            case 2:
                ge.dialogConfigEndEvent.AddListener(storyListener.StoryProcess04_00);
                break;
            case 3:
                // Four side quests move the main story on; the four talks about the outside world
                // only clear their shared task entry.
                ge.dialogConfigEndEvent.AddListener(storyListener.StoryProcess04_01_01);
                ge.dialogConfigEndEvent.AddListener(storyListener.StoryProcess04_02_01);
                ge.dialogConfigEndEvent.AddListener(storyListener.StoryProcess04_03_01);
                ge.dialogConfigEndEvent.AddListener(storyListener.StoryProcess04_04_01);
                GameUIManager.Instance.mainTaskTip.AddSideTask("有些人也许知道外面的信息");
                ge.dialogConfigEndEvent.AddListener(storyListener.StoryProcess04_05);
                ge.dialogConfigEndEvent.AddListener(storyListener.StoryProcess04_06);
                ge.dialogConfigEndEvent.AddListener(storyListener.StoryProcess04_07);
                ge.dialogConfigEndEvent.AddListener(storyListener.StoryProcess04_08);
                break;
            case 4:
                ge.dialogConfigEndEvent.AddListener(storyListener.StoryProcess05_01);
                break;
            case 5:
                ge.dialogConfigEndEvent.AddListener(storyListener.StoryProcess05_02);
                break;
            case 6:
                // Two boss outcomes: 06_01 leads to a second boss and StoryProcess07_01, 07_01_02
                // ends the step at once.
                ge.dialogConfigEndEvent.AddListener(storyListener.StoryProcess06_01);
                ge.dialogConfigEndEvent.AddListener(storyListener.StoryProcess07_01_02);
                break;
            case 7:
                ge.dialogConfigEndEvent.AddListener(storyListener.StoryProcess08_01);
                break;
        }
    }

    /// <summary>
    /// Picks the village BGM by its index in villageBGMSourcePrefabs and plays it.
    /// </summary>
    public void SetAndPlayVillageBGM(int index)
    {
        villageBGMIndex = index;
        PlayVillageBGM();
    }

    public void PlayVillageBGM()
    {
        PlayBGM(villageBGMSourcePrefabs[villageBGMIndex]);
    }

    public void PlayFightBGM()
    {
        PlayBGM(fightBGMSourcePrefab);
    }

    private void PlayBGM(AudioSource bgmSourcePrefab)
    {
        // The track playing is destroyed before the new one starts.
        if (currentBGMObj != null)
        {
            Destroy(currentBGMObj.gameObject);
        }
        currentBGMObj = Instantiate(bgmSourcePrefab, transform);
    }
}
