/*
 * Spawns fight effects under one shared parent and cleans up the ones it tracks. Explode, heal,
 * wind and dragon-blast effects go into a list that Update scans each frame, destroying any that
 * have stopped playing. The wind effect also gets a 0.5 s timer; Update stops it when the timer
 * runs out, so a later scan destroys it. Circle rituals, fireballs and arrows are returned to the
 * caller untracked, and the ritual is removed through RemoveEffect.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Unity.VisualScripting;
using UnityEngine;

public class EffectManager : MonoBehaviour
{
    [Header("注入点")]
    [SerializeField] private GameObject effectsInjectPoint;

    [Header("粒子效果")]
    [SerializeField] private ParticleSystem circleRitualPrefab;

    [SerializeField] private ParticleSystem explodeEffectPrefab;
    [SerializeField] private GameObject fireballPrefab;
    [SerializeField] private ParticleSystem healEffectPrefab;
    [SerializeField] private ParticleSystem windPrefab;
    [SerializeField] private ParticleSystem arrowPrefab;
    [SerializeField] private ParticleSystem dragonBlastGroundPrefab;
    [SerializeField] private GameObject gridCellArrowPrefab;

    /// <summary>
    /// Tracked effects. During the scan in Update, slots are set to null and then compacted at the
    /// end.
    /// </summary>
    private List<ParticleSystem> effects;
    /// <summary>
    /// Remaining play time in seconds per timed effect; a key is removed when its effect leaves
    /// tracking.
    /// </summary>
    private Dictionary<ParticleSystem, float> effectTimeDict;
    private GameObject initedGridCellArrow; // 通过 gridCellArrow 生成一个箭头

    private void Awake()
    {
        effects = new List<ParticleSystem>();
        effectTimeDict = new Dictionary<ParticleSystem, float>();
    }

    private void Update()
    {
        // Keys are copied with ToList because the loop writes through the indexer, which can
        // invalidate a live enumerator over Keys.
        foreach (var effect in effectTimeDict.Keys.ToList())
        {
            effectTimeDict[effect] -= Time.deltaTime;
            // Stop runs only on a live, still-playing effect whose timer has reached zero. The
            // timer keeps falling below zero until the effect is removed.
            if (!(effect && !effect.IsDestroyed() && effectTimeDict[effect] <= 0 && effect.isPlaying)) continue;
            effect.Stop();
        }

        // A stopped effect is destroyed and its slot nulled, while an effect destroyed elsewhere
        // is only dropped. Both paths clear its timer entry.
        for (int j = 0; j < effects.Count; j++)
        {
            var effect = effects[j];
            if (effect && !effect.IsDestroyed() && !effect.isPlaying)
            {
                GameObject.Destroy(effect.gameObject);
                effects[j] = null;
                if (effectTimeDict.ContainsKey(effect))
                {
                    effectTimeDict.Remove(effect);
                }
            }

            if (effect && effect.IsDestroyed())
            {
                effects[j] = null;
                if (effectTimeDict.ContainsKey(effect))
                {
                    effectTimeDict.Remove(effect);
                }
            }
        }

        // Unity's bool conversion treats null and destroyed objects as false, so this removes both
        // kinds of slot.
        effects = effects.Where(effect => effect).ToList();
    }

    #region 效果请求方法

    /// <summary>
    /// 生成一个以材质为范围的方式展示的圆形法阵(这种效果需要手动移除)
    /// </summary>
    /// <param name="range">作用范围</param>
    /// <returns>生成的法阵对象</returns>
    public GameObject GenCircleRitual(CenterRadiusRange range)
    {
        HexCell centerCell = FightController.Instance.HexGrid[range.Center];
        var effect = GameObject.Instantiate(circleRitualPrefab, effectsInjectPoint.transform); // 挂到某个节点上用于统一管理特效
        effect.transform.position = centerCell.transform.position; // 设置新的坐标到 grid 顶部
        // Particle size is the circle diameter; innerRadius (8.660254) is taken as one cell's
        // width, so radius 2 gives 2 * 2 * 8.660254 ≈ 34.64.
        effect.startSize = range.Radius * 2u * HexMetrics.innerRadius; // 为了保证生成的圆与 grid 大小相同,需要在 x 轴上拉长到直径长度
        effect.Play();

        return effect.gameObject;
    }

    public void RemoveEffect(GameObject circleRitual)
    {
        // Accepts null, so a caller may pass a ritual handle it never set.
        if (circleRitual == null)
        {
            return;
        }

        GameObject.Destroy(circleRitual);
    }

    /// <summary>
    /// 生成一个爆炸效果
    /// </summary>
    /// <param name="range">作用范围</param>
    public void GenExplodeEffect(CenterRadiusRange range)
    {
        HexCell centerCell = FightController.Instance.HexGrid[range.Center];
        var effect =
            GameObject.Instantiate(explodeEffectPrefab,
                effectsInjectPoint.transform); // 挂到某个节点上用于统一管理特效
        effect.transform.position = centerCell.transform.position; // 设置新的坐标到 grid 顶部
        effect.transform.localScale = Vector3.one * 10;
        effect.Play();
        effects.Add(effect);
    }

    /// <summary>
    /// 生成火球技能 
    /// </summary>
    /// <param name="position">其实位置</param>
    public GameObject GenFireball(Vector3 position)
    {
        GameObject fireballEffect = GameObject.Instantiate(fireballPrefab, effectsInjectPoint.transform);
        fireballEffect.transform.localPosition = position; // 其实位置
        return fireballEffect;
    }

    /// <summary>
    /// 治疗效果
    /// </summary>
    public void GenHealEffect(AbsEntity target)
    {
        var effect = GameObject.Instantiate(healEffectPrefab, effectsInjectPoint.transform);
        effect.transform.position = target.transform.position;
        effect.transform.localScale = Vector3.one * 15;
        effect.Play();
        effects.Add(effect);
    }

    /// <summary>
    /// 风元素效果
    /// </summary>
    public void GenWindEffect(HexCoordinates coordinates)
    {
        var effect = GameObject.Instantiate(windPrefab, effectsInjectPoint.transform);
        Vector3 pos = coordinates.ToPosition();
        // Height is fixed at y = 5, whatever height ToPosition returned.
        pos.y = 5;
        effect.transform.position = pos;
        effect.transform.localScale = Vector3.one * 10;
        effect.Play();
        effects.Add(effect);
        // Each call instantiates a new effect, so Add never meets a duplicate key.
        this.effectTimeDict.Add(effect, 0.5f);
    }

    /// <summary>
    /// 生成一个箭头效果
    /// </summary>
    /// <param name="from">起始坐标</param>
    /// <param name="to">终止</param>
    /// <returns>生成的箭头</returns>
    public ParticleSystem GenArrowForGridMove(HexCoordinates from, HexCoordinates to)
    {
        var effect = GameObject.Instantiate(arrowPrefab, effectsInjectPoint.transform);
        effect.startColor = Color.white;
        Vector3 fromPos = from.ToPosition();
        Vector3 toPos = to.ToPosition();
        effect.transform.localScale = Vector3.one * 8;
        effect.transform.rotation = Quaternion.LookRotation(toPos - fromPos);
        // The arrow starts one tenth of the way toward the target: cells 10 units apart put it 1
        // unit out, facing the target.
        effect.transform.localPosition = fromPos + (toPos - fromPos) / 10f;
        return effect;
    }

    public void GenDragonBlastGround(HexCoordinates coordinates, uint radius)
    {
        var effect = GameObject.Instantiate(dragonBlastGroundPrefab, effectsInjectPoint.transform);
        effect.transform.position = coordinates.ToPosition();
        // Scale grows linearly with radius: 4 * radius * 2, so radius 3 gives 24 on every axis,
        // and child 1 gets the same. Radius 0 collapses both to zero.
        effect.transform.localScale = Vector3.one * 4 * radius * 2;
        effect.transform.GetChild(1).localScale = Vector3.one * 4 * radius * 2;
        effect.Play();
        effects.Add(effect);
    }
    #endregion
}
