/*
 * Runs one fight as a coroutine and owns the managers it uses. Awake creates the plain managers
 * and fetches the component ones. Init either flags story mode or loads the entities and
 * initializes every manager. Run then steps through the stages, driving placement, fight rounds
 * and the end screen frame by frame. Stage is shared state that other components such as HexGrid
 * read. The ending writes the result to FightDataManager and raises its event. Init must run
 * before Run, and RunForFight does both in one call.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 战斗，控制整个战斗流程
/// </summary>
[RequireComponent(typeof(EffectManager))]
[RequireComponent(typeof(CameraManager))]
[RequireComponent(typeof(AudioManager))]
[RequireComponent(typeof(PanelManager))]
public class FightController : MonoBehaviour
{
    // 单例模式
    private static FightController instance;

    public static FightController Instance
    {
        get
        {
            // The controller is found on first access and then cached. While no FightController
            // exists in the scene, the lookup stays null and null is returned.
            if (instance == null)
            {
                instance = FindObjectOfType<FightController>();
            }
            return instance;
        }
    }

    // 基础管理模块
    public PlaceStageScheduler PlaceStageScheduler { get; private set; }
    public FightScheduler FightScheduler { get; private set; }
    public AttackHealManager AttackHealManager { get; private set; }
    public BuffManager BuffManager { get; private set; }
    public PositionManager PositionManager { get; private set; }
    public EntityManager EntityManager { get; private set; }
    public CameraManager CameraManager { get; private set; }
    private HexGrid _hexGridInstance;
    public HexGrid HexGrid
    {
        get
        {
            // The grid is looked up on first read rather than in Awake, so it only has to exist by
            // the time something first asks for it.
            if (_hexGridInstance == null)
            {
                _hexGridInstance = FindObjectOfType<HexGrid>();
            }
            return _hexGridInstance;
        }
    }
    public InputCollector InputCollector { get; private set; }
    public EffectManager EffectManager { get; private set; }
    public AudioManager AudioManager { get; private set; }
    public PanelManager PanelManager { get; private set; }

    /// <summary>
    /// Each panel property searches the UI manager on every read. It yields null while that panel
    /// is not open, so a caller in the wrong stage gets null.
    /// </summary>
    public FightHUDPanel HUDPanel => PanelManager.UIManager.OnlyGetSingleUI(FightHUDPanelInfo.UI_TYPE)?.GetComponent<FightHUDPanel>();
    public PrePlayPanel PrePlayPanel => PanelManager.UIManager.OnlyGetSingleUI(PrePlayPanelInfo.UI_TYPE)?.GetComponent<PrePlayPanel>();
    public CharacterInfoPanel CharacterInfoPanel => PanelManager.UIManager.OnlyGetSingleUI(CharacterInfoPanelInfo.UI_TYPE)?.GetComponent<CharacterInfoPanel>();
    public EndPanel EndPanel => PanelManager.UIManager.OnlyGetSingleUI(EndPanelInfo.UI_TYPE)?.GetComponent<EndPanel>();
    public StoryPanel StoryPanel => PanelManager.UIManager.OnlyGetSingleUI(StoryPanelInfo.UI_TYPE)?.GetComponent<StoryPanel>();

    /// <summary>
    /// 当前战斗阶段
    /// </summary>
    public FightStage Stage { get; private set; }

    [SerializeField]
    private GameObject entitiesInjectPoint;

    /// <summary>
    /// 是否以剧情模式初始化
    /// </summary>
    public bool InitializedForStory { get; private set; }

    private void Awake()
    {
        // The plain managers are constructed here. The four component managers are guaranteed to
        // exist by the RequireComponent attributes on this class.
        AttackHealManager = new();
        BuffManager = new();
        PositionManager = new();
        EntityManager = new();
        InputCollector = new();
        PlaceStageScheduler = new();
        FightScheduler = new();
        EffectManager = GetComponent<EffectManager>();
        CameraManager = GetComponent<CameraManager>();
        AudioManager = GetComponent<AudioManager>();
        PanelManager = GetComponent<PanelManager>();
        Stage = FightStage.Init;
    }

    public void Init(FightConfig config)
    {
        // Story mode skips entity loading and every manager Init, so Run will only show the story.
        if (config.showStory)
        {
            InitializedForStory = true;
            return;
        }
        var entities = FightLoader.LoadAllEntities(config, entitiesInjectPoint);
        Init(entities);
    }

    private void Init(List<AbsEntity> entities)
    {
        // The flag is cleared here so that a story flag left by an earlier Init does not carry
        // into a normal fight.
        InitializedForStory = false;
        InputCollector.Init();
        CameraManager.Init();
        EntityManager.Init(entities);
        AttackHealManager.Init();
        BuffManager.Init();
        PositionManager.Init();
        PlaceStageScheduler.Init();
        FightScheduler.Init();
    }

    private IEnumerator ShowStory()
    {
        AudioManager.PlayStoryBGM();
        PanelManager.Push(new StoryPanelInfo());
        Stage = FightStage.Story;
        while (true)
        {
            if (StoryPanel.Stopped)
            {
                Stage = FightStage.Stopped;
                AudioManager.StopBGM();
                FightDataManager.Instance.FightResult = 0;
                FightDataManager.Instance.FightEndEvent.Invoke(0);
                yield break;
            }
            // The story panel is polled once per frame until it reports that it has stopped. A
            // story always ends with result 0.
            yield return null;
        }
    }

    public IEnumerator Run()
    {
        if (InitializedForStory)
        {
            IEnumerator storyEnumerator = ShowStory();
            // Nested enumerators are stepped by hand, one MoveNext per frame. Whatever they yield,
            // such as a wait instruction, is not handed to Unity, so each inner step lasts exactly
            // one frame.
            while (storyEnumerator.MoveNext())
            {
                yield return null;
            }
            yield break;
        }
        Stage = FightStage.Place;
        PanelManager.Push(new PrePlayPanelInfo());
        CameraManager.ChangeState(CameraState.Place);
        var placeEnumerator = PlaceStageScheduler.Place();
        while (placeEnumerator.MoveNext())
        {
            yield return null;
        }

        // 加载界面
        PanelManager.Push(new LoadingPanelInfo());
        // The loading panel stays up for one second, and then the first Pop removes it. The second
        // Pop below removes the panel pushed before placement.
        yield return new WaitForSeconds(1);
        PanelManager.Pop();
        CameraManager.ChangeState(CameraState.Fight);
        EntityManager.FilterEntitiesPlaced();
        Stage = FightStage.Fight;
        PanelManager.Pop(); // PrePlayPanel

        PanelManager.Push(new FightHUDPanelInfo());
        AudioManager.PlayFightBGM();

        EntityManager.InitAllEntities();
        // This is a do-while loop, so at least one round runs even if CheckIfEnd would already
        // return true.
        do
        {
            // 战斗回合
            var enumerator = FightScheduler.Step();
            while (enumerator.MoveNext())
            {
                yield return null;
            }
        }
        while (!FightScheduler.CheckIfEnd());
        Stage = FightStage.End;
        // 战斗结算
        PanelManager.Push(new EndPanelInfo());
        // The fight counts as won when every enemy is dead. With no enemies at all, All returns
        // true, so that case is a win.
        bool isWin = EntityManager.EnemyEntities.All(e => !e.IsAlive);
        EndPanel.SetEndState(isWin);
        while (true)
        {
            if (EndPanel.StopButtonClicked)
            {
                Stage = FightStage.Stopped;
                AudioManager.StopBGM();
                // FightResult is written before the event fires, so listeners can read either one.
                // A win is 1 and a loss is 0.
                FightDataManager.Instance.FightResult = isWin ? 1 : 0;
                FightDataManager.Instance.FightEndEvent.Invoke(isWin ? 1 : 0);
                yield break;
            }
            yield return null;
        }
    }

    public IEnumerator RunForFight(FightConfig config)
    {
        // RunForFight is not an iterator, so Init runs as soon as the method is called, not when
        // the coroutine takes its first step.
        Init(config);
        return Run();
    }
}
