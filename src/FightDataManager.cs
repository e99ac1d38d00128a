/*
 * Keeps one FightDataManager alive across scene loads. It holds the config a fight starts with,
 * the result it ends with, and an event raised when a fight ends.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 战斗数据管理器
/// </summary>
public class FightDataManager : MonoBehaviour
{
    private static FightDataManager instance;

    public static FightDataManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<FightDataManager>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    private void Awake()
    {
        // Any copy found after the cached one destroys its own GameObject, leaving a single
        // instance.
        if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    public readonly UnityEvent<int> FightEndEvent = new();

    [field: System.NonSerialized]
    public FightConfig FightConfig;

    [field: System.NonSerialized]
    public int FightResult;
}
