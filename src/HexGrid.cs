/*
 * Builds the hex board once in Awake, then recolours it every frame. Each cell gets a HexCell and
 * a highlight Image at the same index in two parallel lists. cellIndices maps (x, z) to that
 * index, which lets screen picks, Contains and the coordinate indexer find cells. Outside story
 * mode, Update marks the acting entity's cells. DrawCells then rebuilds every colour from flags
 * set through the touch and alternative methods and re-triangulates the mesh. The range helpers at
 * the end filter cells or entities by a centre and a radius.
 */
using System.Collections.Generic;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class HexGrid : MonoBehaviour, IEnumerable<HexCell>
{
    [Header("Prefabs")]
    public HexCell cellPrefab;
    public Text cellLabelPrefab;
    public Image cellHighlightPrefab;
    Canvas gridCanvas;

    [Header("Grid Config")]
    public int halfHeight = 3;
    public int width = 4;

    [Header("Colors")]
    public Color defaultColor = Color.white;
    public Color touchedColor = Color.magenta;
    public Color alternativeColor = Color.cyan;
    public Color currentEntityCellColor = Color.green;
    public Color playerEntityCellColor = Color.blue;
    public Color enemyEntityCellColor = Color.red;

    HexMesh hexMesh;
    List<HexCell> cells;
    /// <summary>
    /// Keys are (x, z) pairs, and each value indexes both cells and highlights.
    /// </summary>
    SortedDictionary<(int, int), int> cellIndices = new();
    List<Image> highlights;
    void Awake()
    {
        gridCanvas = GetComponentInChildren<Canvas>(); //要在所有HexCell之前先得到组件
        hexMesh = GetComponentInChildren<HexMesh>();

        cells = new List<HexCell>();
        highlights = new List<Image>();

        int id = 0;
        // A cell is kept when |x| + |y| <= width, with y = -x - z. With width 4, row z = 0 keeps x
        // from -2 to 2 (5 cells) and row z = 1 keeps x from -2 to 1 (4 cells).
        for (int z = -halfHeight; z <= halfHeight; z++)
        {
            for (int x = -100; x <= 100; x++)//x范围未知，遍历足够大的区间
            {
                int y = -x - z;
                if (Math.Abs(x) + Math.Abs(y) > width)
                    continue;
                // id counts up in the same order that CreateCell appends, so cellIndices, cells
                // and highlights stay aligned.
                cellIndices[(x, z)] = id;
                CreateCell(x, z, id++);
            }
        }
    }

    void Start()
    {
        // Draws the initial mesh once. After that, DrawCells re-triangulates every frame.
        hexMesh.Triangulate(cells);
    }

    void Update()
    {
        if (!FightController.Instance.InitializedForStory)
        {
            // This must run before DrawCells, which reads isCurrentEntityCell to colour each cell.
            UpdateCurrentEntityCellColor();
            DrawCells();
        }
    }

    /// <summary>
    /// 仅获得一次.如果鼠标非一次性点击请用GetPointedCell
    /// </summary>
    /// <returns></returns>
    public HexCell GetTouchedCell()
    {
        if (Input.GetMouseButtonDown(0))//这种做法只会获取一次左键点击
        {
            return GetPointedCell();
        }
        return null;
    }

    // 添加一个方法用于获取鼠标点击处的格子
    public HexCell GetPointedCell()
    {
        RaycastHit hit;
        // The ray can hit any collider. The hit point is moved into grid-local space before
        // conversion. Null comes back for a miss or for a point off the board.
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
        {
            HexCoordinates coordinates = HexCoordinates.FromPosition(transform.InverseTransformPoint(hit.point));

            // 获取对应坐标的HexCell对象
            if (cellIndices.TryGetValue((coordinates.X, coordinates.Z), out int index))
            {
                return Cells[index];
            }
        }
        return null;
    }

    public void SetTouchColor(HexCell cell)
    {
        // A null or destroyed cell is ignored.
        if (!cell)
            return;
        cell.isTouched = true;
    }

    public void ClearTouchedColor()
    {
        foreach (var cell in cells)
        {
            cell.isTouched = false;
        }
    }

    public void SetAlternativeRange(AbsRange range)
    {
        foreach (var cell in cells)
        {
            // Adds to any cells already marked. Call ClearAlternatives first to replace the range
            // instead.
            if (range.Contains(cell.coordinates))
            {
                cell.isAlternative = true;
            }
        }
    }

    public void ClearAlternatives()
    {
        foreach (var cell in cells)
        {
            cell.isAlternative = false;
        }
    }

    public void ClearTouchColorStateExcept(HexCell cell)
    {
        // With a null cell nothing is cleared. The kept cell's own flag is left as it was.
        if (!cell)
            return;
        foreach (var hcell in cells)
        {
            if (hcell != cell)
                hcell.isTouched = false;
        }
    }

    public void SetTouchColorOfOnlyOneCell(HexCell cell)
    {
        // Clears before setting, so with a null cell every touch flag ends up false.
        ClearTouchedColor();
        SetTouchColor(cell);
    }

    /// <summary>
    /// 是否有此网格坐标，防止获取不到单位资源
    /// </summary>
    /// <param name="coordinates"></param>
    /// <returns></returns>
    public bool Contains(HexCoordinates coordinates)
    {
        return cellIndices.ContainsKey((coordinates.X, coordinates.Z));
    }

    /// <summary>
    /// 获得点击网格的网格坐标
    /// </summary>
    /// <param name="position"></param>
    /// <param name="coordinates"></param>
    /// <returns></returns>
    public bool GetCoordinatesFromScreen(Vector3 position, out HexCoordinates coordinates)
    {
        RaycastHit hit;//射线检测
        // Returns true for any hit, even one off the board, so callers still need to check
        // Contains. On a miss, coordinates is set to None.
        if (Physics.Raycast(Camera.main.ScreenPointToRay(position), out hit))
        {
            position = transform.InverseTransformPoint(hit.point);
            coordinates = HexCoordinates.FromPosition(position);//根据局部位置得到网格的坐标
            return true;
        }
        coordinates = HexCoordinates.None;
        return false;
    }

    void DrawCells()  //绘制网格
    {
        EntityManager entities = FightController.Instance.EntityManager;

        for (int i = 0; i < cells.Count; i++)
        {
            HexCell cell = cells[i];
            Image highlight = highlights[i];
            cell.color = defaultColor;
            // Colours are rebuilt from scratch each frame. Priority, lowest to highest: default,
            // then entity range (a later entity overwrites an earlier one), then current entity,
            // then touched, then an addon colour. The highlight is set on its own.
            highlight.color = Color.white;

            // 遍历所有敌方和玩家实体作用范围，同时改变格子颜色
            foreach (var entity in entities)
            {
                if (entity.Range.Contains(cell.coordinates))
                {
                    if (entity.campTag == EntityCampTag.敌人)
                    {
                        cell.color = enemyEntityCellColor;
                    }
                    else
                    {
                        cell.color = playerEntityCellColor;
                    }
                }
            }
            // 根据格子的触碰状态改变颜色
            if (cell.isTouched)
            {
                cell.color = touchedColor;
            }
            else if (cell.isCurrentEntityCell)
            {
                cell.color = currentEntityCellColor;
            }
            if (cell.hasAddonColor)
            {
                cell.color = cell.addonColor;
            }
            if (cell.isAlternative)
            {
                highlight.color = alternativeColor;
            }
        }
        // Rebuilds the mesh from all cells after their colours are reset, once per frame.
        hexMesh.Triangulate(cells);
    }

    //根据网格得到位置，创建网格面
    void CreateCell(int x, int z, int id)
    {
        HexCoordinates hexCoord = new(x, z);
        //获取实际空间的位置，坐标是中心点坐标
        Vector3 position = hexCoord.ToPosition();
        // Cells sit 0.1 below the grid plane. The highlight uses the same x and z as its anchored
        // position on the canvas.
        position.y = -0.1f;
        HexCell cell = Instantiate<HexCell>(cellPrefab);
        cell.transform.SetParent(transform, false);
        cell.coordinates = hexCoord;
        // 设置局部位置
        cell.transform.localPosition = position;
        cell.color = defaultColor;
        cells.Add(cell);

        Image highlight = Instantiate<Image>(cellHighlightPrefab);
        highlight.rectTransform.SetParent(gridCanvas.transform, false);
        highlight.rectTransform.anchoredPosition = new Vector2(position.x, position.z);
        highlight.color = Color.white;
        highlights.Add(highlight);
    }


    void UpdateCurrentEntityCellColor()
    {
        if (FightController.Instance == null)
        {
            return;
        }
        foreach (var cell in cells)
        {
            // Flags are cleared every frame, so no cell stays marked once the stage leaves Fight.
            cell.isCurrentEntityCell = false;
        };
        if (FightController.Instance.Stage != FightStage.Fight)
        {
            return;
        }
        FightScheduler scheduler = FightController.Instance.FightScheduler;
        EntityManager entities = FightController.Instance.EntityManager;
        if (scheduler != null && entities != null)
        {
            // CurrentEntityIndex indexes EntityManager directly. Every cell inside that entity's
            // range is marked.
            AbsRange currentEntityRange = entities[scheduler.CurrentEntityIndex].Range;
            foreach (var cell in cells)
            {
                if (currentEntityRange.Contains(cell.coordinates))
                {
                    cell.isCurrentEntityCell = true;
                }
            }
        }
    }

    public IEnumerator<HexCell> GetEnumerator()
    {
        return cells.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public int CellCount => cells.Count;

    /// <summary>
    /// Indexes in the same order cells were created: row by row from z = -halfHeight, with x
    /// ascending within each row.
    /// </summary>
    public HexCell this[int index] => cells[index];

    /// <summary>
    /// Throws KeyNotFoundException for coordinates that are not on the board. Check Contains first
    /// when unsure.
    /// </summary>
    public HexCell this[HexCoordinates coordinates] => cells[cellIndices[(coordinates.X, coordinates.Z)]];

    /// <summary>
    /// Returns the live list rather than a copy. Adding or removing cells would break its alignment
    /// with highlights and cellIndices.
    /// </summary>
    public List<HexCell> Cells => cells;

    /// <summary>
    /// The coordinates of the grid cells within radius of center, center included.
    /// </summary>
    public List<HexCoordinates> TrueRange(HexCoordinates center, uint radius) =>
        cells.ConvertAll(c => c.coordinates).FindAll(new CenterRadiusRange(center, radius).Contains);

    /// <summary>
    /// Uses the same lookup as the coordinate indexer and throws the same exception for coordinates
    /// off the board.
    /// </summary>
    public HexCell GetCell(HexCoordinates coordinates) => this[coordinates];

    /// <summary>
    /// The entities of another camp than entity's whose range meets the grid cells within radius
    /// of center.
    /// </summary>
    public List<AbsEntity> TrueRangeEntities(HexCoordinates center, uint radius, AbsEntity entity) =>
        FightController.Instance.PositionManager.DetectEntitiesIn(new CenterRadiusRange(center, radius))
            .FindAll(e => e.campTag != entity.campTag);
}
