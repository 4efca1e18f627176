/*
 * Models one board cell. It reads its CellConfig from the level and, when the cell is available,
 * spawns a background plus any jelly, chocolate, cage or collector. Later it spawns candies of a
 * requested kind, either at its own position or at another row in its column. It tracks the candy
 * and the content layer occupying it and forwards kill and neighbour-kill notices to them. It
 * answers movement, shuffle, burn-effect and score queries by combining cage, candy, content and
 * config state. FillNeighbours must run once all cells exist, because it looks up lower cells
 * through the game logic.
 */
using UnityEngine;

public class Cell
{
    internal CellConfig cellConfig;
    /// <summary>
    /// Rows grow downwards on screen, since positions use -row.
    /// </summary>
    internal int column, row;
    internal Vector3 localPosition;
    internal CandyObject candy;
    /// <summary>
    /// The layer under the candy, such as a jelly, which stays while candies change;
    /// CellContent.Kill sets this back to null.
    /// </summary>
    internal CellContent content;
    private GameObject cageObject;

    /// <summary>
    /// While true, the cell cannot move, reports no burn effect, and absorbs candy kills instead of
    /// passing them to content.
    /// </summary>
    internal bool cage;
    internal bool collector;
    public int fallCounter;
    /// <summary>
    /// The nearest available cell below, skipping passable gaps. It is null at the board edge or
    /// below an impassable gap, and is filled by FillNeighbours.
    /// </summary>
    public Cell Down;
    public bool IsGenerator;

    public Cell(int column, int row)
    {
        this.column = column;
        this.row = row;
        this.cellConfig = The.level.GetCell(column, row);
        this.localPosition = GetTargetPosition(column, row);
        // Unavailable cells get neither a background nor content, only a position.
        if (cellConfig.isAvalable)
        {
            var prefab = GamePrefabs.instance.playingObjectBackPrefab[Random.Range(0, GamePrefabs.instance.playingObjectBackPrefab.Length)];
            // The background is offset by +1 on z, so it sits on a different depth from candies
            // placed at localPosition (z = 0).
            The.gameLogic.AddChild(prefab, localPosition + new Vector3(0, 0, 1));
            FillContent();
        }
    }

    private void FillContent()
    {
        // Only one kind-based layer is chosen here. Cage and collector are checked separately
        // afterwards, so a cell can also hold both.
        switch (cellConfig.cellKind)
        {
            case CellKind.Jelly:
                AddJelly();
                break;
            case CellKind.Jelly2:
                AddJelly2();
                break;
            case CellKind.Chocolate:
                AddChocolate();
                break;
        }

        if (cellConfig.cage)
        {
            AddCage();
        }

        if (cellConfig.collector)
        {
            AddCollector();
        }
    }

    public override string ToString()
    {
        return $"{column}x{row}";
    }

    /// <summary>
    /// Returns null both when the offset leaves the board and when the neighbouring cell has no
    /// candy.
    /// </summary>
    public CandyObject GetNeighbour(int dx, int dy)
    {
        Cell cell = The.gameLogic.GetCell(column + dx, row + dy);
        if (cell != null)
        {
            return cell.candy;
        }

        return null;
    }

    /// <summary>
    /// Columns are centred on x = 0. With 7 columns, column 0 gives x = -3, column 6 gives x = 3,
    /// and row 2 gives y = -2.
    /// </summary>
    public static Vector3 GetTargetPosition(int column, int row)
    {
        return new Vector3(column - (The.level.numberOfColumns - 1) * 0.5f, -row);
    }

    /// <summary>
    /// offset, when given, is a row in this column where the new candy is placed, instead of at
    /// localPosition. silent is not read here.
    /// </summary>
    public void FillCandy(int? offset, ItemKind kind, ColorKind? color, bool silent, CellConfig initialConfig = null)
    {
        Vector3? newPosition = null;
        ColorKind r = The.gameLogic.GetRandomColor();
        // Both null and Random pick a random colour; any other value is used as given.
        if (color == null || color == ColorKind.Random && color != null)
        {
            r = The.gameLogic.GetRandomColor();
        }
        else
        {
            r = (ColorKind)color;
        }

        if (offset != null)
        {
            newPosition = GetTargetPosition(column, (int)offset);
        }

        // A chocolate config on an empty cell forces chocolate, whatever kind was requested.
        if (cellConfig.chocolate && candy == null)
        {
            AddChocolate();
        }
        else
        {
            // The four effect kinds all use the normal-candy prefab and differ only by the
            // BurnEffect passed on.
            switch (kind)
            {
                case ItemKind.Normal:
                    AddNormalCandy(r, newPosition, initialConfig);
                    break;
                case ItemKind.Key:
                    AddKeyCandy(r, newPosition);
                    break;
                case ItemKind.Lock:
                    AddLockCandy(r, newPosition);
                    break;
                case ItemKind.VericalEffect:
                    AddEffectCandy(kind, r, newPosition, BurnEffect.Vertical);
                    break;
                case ItemKind.HorizontalEffect:
                    AddEffectCandy(kind, r, newPosition, BurnEffect.Horizontal);
                    break;
                case ItemKind.QuadEffect:
                    AddEffectCandy(kind, r, newPosition, BurnEffect.Quad);
                    break;
                case ItemKind.StarEffect:
                    AddEffectCandy(kind, r, newPosition, BurnEffect.Star);
                    break;
                case ItemKind.Cage:
                    AddCageCandy(r, newPosition);
                    break;
                case ItemKind.Bomb:
                    AddBombCandy(r, newPosition);
                    break;
                case ItemKind.Creme:
                    AddCremeCandy(newPosition);
                    break;
                case ItemKind.Creme2:
                    AddCreme2Candy(newPosition);
                    break;
                case ItemKind.Harvest:
                    // Harvest receives the caller's nullable colour rather than r, so a random
                    // pick comes from the harvest colours.
                    AddHarvestCandy(color, newPosition);
                    break;
                case ItemKind.Chocolate:
                    AddChocolate();
                    break;
                case ItemKind.None: // already have a candy
                    break;
                default:
                    Debug.Log("Unknown type " + kind);
                    break;
            }
        }
    }

    public void AddHarvestCandy(ColorKind? color, Vector3? newPosition)
    {
        // Null or Random falls back to GetRandomHarvestColor, not the regular palette.
        if (color == null || color == ColorKind.Random)
        {
            color = The.gameLogic.GetRandomHarvestColor();
        }

        var prefab = GamePrefabs.instance.GetPrefab(ItemKind.Harvest, (ColorKind)color);
        var cv = The.gameLogic.AddChild(prefab, newPosition.HasValue ? newPosition.Value : localPosition);
        cv.AddComponent<HarvestCandy>().ManualStart(this, (ColorKind)color);
    }

    /// <summary>
    /// initialConfig is passed through as given. Callers use it to decide later whether this candy
    /// is replaced on shuffle.
    /// </summary>
    public void AddNormalCandy(ColorKind? color, Vector3? newPosition, CellConfig initialConfig)
    {
        if (color == null)
        {
            color = The.gameLogic.GetRandomColor();
        }

        var prefab = GamePrefabs.instance.GetPrefab(ItemKind.Normal, (ColorKind)color);
        var cv = The.gameLogic.AddChild(prefab, newPosition.HasValue ? newPosition.Value : localPosition);
        cv.AddComponent<NormalCandy>().ManualStart(this, (ColorKind)color, initialConfig, BurnEffect.None);
    }

    /// <summary>
    /// color must have a value, because the cast to ColorKind throws on null; FillCandy always
    /// supplies one.
    /// </summary>
    public void AddKeyCandy(ColorKind? color, Vector3? newPosition)
    {
        var prefab = GamePrefabs.instance.GetPrefab(ItemKind.Key, (ColorKind)color);
        var cv = The.gameLogic.AddChild(prefab, newPosition.HasValue ? newPosition.Value : localPosition);
        cv.AddComponent<KeyCandy>().ManualStart(this, (ColorKind)color);
    }

    public void AddLockCandy(ColorKind? color, Vector3? newPosition)
    {
        var prefab = GamePrefabs.instance.GetPrefab(ItemKind.Lock, (ColorKind)color);
        var cv = The.gameLogic.AddChild(prefab, newPosition.HasValue ? newPosition.Value : localPosition);
        cv.AddComponent<LockCandy>().ManualStart(this, (ColorKind)color);
    }

    /// <summary>
    /// Unlike the other Add methods, the candy component comes with the prefab through
    /// GetComponent. Its lives are taken from cellConfig.lives.
    /// </summary>
    public void AddCageCandy(ColorKind? color, Vector3? newPosition)
    {
        var result = The.gameLogic.AddChild(GamePrefabs.instance.GetPrefab(ItemKind.Cage, (ColorKind)color), newPosition != null ? (Vector3)newPosition : localPosition);
        result.GetComponent<CageCandy>().ManualStart(this, (ColorKind)color, cellConfig.lives);
    }

    public void AddBombCandy(ColorKind? color, Vector3? newPosition)
    {
        var result = The.gameLogic.AddChild(GamePrefabs.instance.GetPrefab(ItemKind.Bomb, (ColorKind)color), newPosition != null ? (Vector3)newPosition : localPosition);
        result.GetComponent<BombCandy>().ManualStart(this, (ColorKind)color, cellConfig.lives);
    }

    /// <summary>
    /// Creme has no colour of its own; ColorKind.Random only selects the prefab.
    /// </summary>
    public void AddCremeCandy(Vector3? newPosition)
    {
        var prefab = GamePrefabs.instance.GetPrefab(ItemKind.Creme, ColorKind.Random);
        var cv = The.gameLogic.AddChild(prefab, newPosition.HasValue ? newPosition.Value : localPosition);
        cv.AddComponent<CremeCandy>().ManualStart(this);
    }

    public void AddCreme2Candy(Vector3? newPosition)
    {
        var prefab = GamePrefabs.instance.GetPrefab(ItemKind.Creme2, ColorKind.Random);
        var cv = The.gameLogic.AddChild(prefab, newPosition.HasValue ? newPosition.Value : localPosition);
        cv.AddComponent<Creme2Candy>().ManualStart(this);
    }

    /// <summary>
    /// The cell's own cellConfig is passed as the initial config, whereas AddNormalCandy uses the
    /// caller's.
    /// </summary>
    private void AddEffectCandy(ItemKind itemKind, ColorKind? color, Vector3? newPosition, BurnEffect effect)
    {
        var prefab = GamePrefabs.instance.GetPrefab(ItemKind.Normal, (ColorKind)color);
        var cv = The.gameLogic.AddChild(prefab, newPosition.HasValue ? newPosition.Value : localPosition);
        cv.AddComponent<NormalCandy>().ManualStart(this, (ColorKind)color, cellConfig, effect);
    }

    /// <summary>
    /// Always placed at localPosition, so a row offset from FillCandy does not apply to chocolate.
    /// </summary>
    public void AddChocolate()
    {
        var cv = The.gameLogic.AddChild(GamePrefabs.instance.chocolate, localPosition);
        cv.AddComponent<Chocolate>().ManualStart(this);
    }

    public bool CanFill()
    {
        // Chocolate cells are excluded even when available.
        return cellConfig.isAvalable && cellConfig.cellKind != CellKind.Chocolate;
    }

    public void AddJelly()
    {
        var cv = The.gameLogic.AddChild(GamePrefabs.instance.jellyPrefab, localPosition);
        // Jelly2.ClearContent calls this after its own Kill, replacing the double layer with a
        // single one.
        content = cv.AddComponent<Jelly>();
        content.ManualStart(this);
    }

    public void AddJelly2()
    {
        var cv = The.gameLogic.AddChild(GamePrefabs.instance.doubleJellyPrefab, localPosition);
        content = cv.AddComponent<Jelly2>();
        content.ManualStart(this);
    }

    public void AddCage()
    {
        cageObject = The.gameLogic.AddChild(GamePrefabs.instance.cagePrefab, localPosition);
        cage = true;
    }

    public void AddCollector()
    {
        The.gameLogic.AddChild(GamePrefabs.instance.Collector, localPosition);
        collector = true;
    }

    public void RemoveCage()
    {
        Object.Destroy(cageObject);
        cage = false;
    }

    /// <summary>
    /// A cage absorbs the hit: the cage is removed, but the content stays untouched until a later
    /// kill.
    /// </summary>
    public void OnCandyKilled()
    {
        if (cage)
        {
            RemoveCage();
        }
        else if (content != null)
        {
            content.OnCandyKilled();
        }
    }

    public void OnNeighbourKilled()
    {
        // Content is notified only when the cell is uncaged and its candy is not chocolate. The
        // candy itself is notified below regardless of the cage.
        if (!cage && candy is Chocolate)
        {
            candy.OnNeighbourKilled();
        }
        else if (!cage && content != null)
        {
            content.OnNeighbourKilled();
        }

        if (candy != null)
        {
            candy.OnNeighbourKilled();
        }
    }

    /// <summary>
    /// Adds the candy's own rule to IsUnblocked. For example, key and lock candies return false
    /// from CanMoveInternal, so their cells never move.
    /// </summary>
    public bool CanMove()
    {
        if (!IsUnblocked())
        {
            return false;
        }

        if (candy != null && !candy.CanMoveInternal())
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// An unavailable cell still counts as unblocked when it is passable, so candies can travel
    /// through it.
    /// </summary>
    public bool IsUnblocked()
    {
        if (cage)
        {
            return false;
        }

        if (candy is Chocolate && !candy.CanMove())
        {
            return false;
        }

        if (content != null && !content.CanMove())
        {
            return false;
        }

        if (!cellConfig.isAvalable && !cellConfig.isPassable)
        {
            return false;
        }

        return true;
    }

    public void FillNeighbours()
    {
        Down = GetDownCellRaw();
    }

    /// <summary>
    /// Scans downward until it finds an available cell. For example, from row 2, if row 3 is
    /// unavailable but passable and row 4 is available, the result is row 4. Hitting an impassable
    /// unavailable cell, the board edge or MaxSize steps gives null.
    /// </summary>
    private Cell GetDownCellRaw()
    {
        for (int i = 1; i < The.level.MaxSize; i++)
        {
            Cell c = The.gameLogic.GetCell(column, row + i);
            if (c == null)
            {
                return null;
            }

            if (!c.cellConfig.isAvalable)
            {
                if (!c.cellConfig.isPassable)
                {
                    return null;
                }
            }
            else
            {
                return c;
            }
        }

        return null;
    }

    /// <summary>
    /// Requires a movable cell, a candy, and the candy's own consent.
    /// </summary>
    public bool CanShuffle()
    {
        return CanMove() && candy != null && candy.CanShuffle();
    }

    /// <summary>
    /// Unlike OnCandyKilled, all three layers are hit together. Candies that refuse splash, such as
    /// keys and locks, are skipped. Content is killed outright, so a double jelly goes through Kill
    /// without being downgraded to a single one.
    /// </summary>
    public void ActivateKiller()
    {
        if (candy != null && candy.CanBeAffectedWithSplash())
        {
            candy.Burn(true, BurnKind.Direct, 0);
        }
        if (cage)
        {
            RemoveCage();
        }
        if (content != null)
        {
            content.Kill();
        }
    }

    public bool IsVisible()
    {
        // Both bounds are inclusive.
        return The.gameLogic.minVisibleRow <= row && row <= The.gameLogic.maxVisibleRow;
    }

    /// <summary>
    /// A cage hides every effect. Otherwise the candy and content flags are combined with bitwise
    /// OR.
    /// </summary>
    public BurnEffect GetBurnEffect()
    {
        BurnEffect result = BurnEffect.None;
        if (cage)
        {
            return result;
        }

        if (candy != null)
        {
            result |= candy.GetBurnEffect();
        }
        if (content != null)
        {
            result |= content.GetBurnEffect();
        }

        return result;
    }

    public int GetEstimatedScore()
    {
        // The estimate starts from row, so lower cells score higher. For example, row 5 with a
        // jelly and a cage gives 5 + 100 + 100 = 205.
        int result = row;
        if (content != null)
        {
            result += content.GetEstimatedScore();
        }

        if (cage)
        {
            result += 100; // some score for breaking the cage
        }

        return result;
    }

    public int GetNeighbourEstimatedScore()
    {
        int eval = 0;
        if (content != null)
        {
            eval += content.GetNeighbourEstimatedScore();
        }

        return eval;
    }
}
