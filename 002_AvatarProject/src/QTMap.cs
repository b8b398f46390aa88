/*
 * Holds a scene's grid walkability map: each cell has a flag byte and a height, both stored inside
 * square chunks. The header comes from a binary file or from Init, and chunk cell data comes
 * separately, either asynchronously from resources or synchronously from a local directory. World
 * positions map to row and column from topLeft, with rows growing toward -z and columns toward +x.
 * Every cell lookup finds its chunk by shifting row and column right by 8 and its in-chunk cell by
 * modulo CHUNK_SIZE. Init or LoadMapFile must run before any cell or chunk access, because
 * InitChunks creates the chunks array. For big maps, SetPosition keeps a 3x3 window of chunks
 * around the current position and queues the loads and unloads that ProcessChunk drains.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;
using System.Diagnostics;
using CyviRio;
using Debug = UnityEngine.Debug;
/// <summary>
/// Bit flags combined into each cell's flag byte. The accessors test them with a bitwise AND, so
/// one cell can carry several at once.
/// </summary>
public enum CellType
{
    /// <summary>
    /// No bits set. SetFlag with None changes nothing, whether it is setting or clearing.
    /// </summary>
    None = 0,
    /// <summary>
    ///标记该网格格子是否可行走
    /// </summary>
    Untwalkable = 1 << 0,
    /// <summary>
    ///角色是否能踩上去
    /// </summary>
    Susceptible = 1 << 1,
    /// <summary>
    ///致死区域
    /// </summary>
    Deathful = 1 << 2,
}

/// <summary>
/// 地图数据类
/// </summary>
public class QTMap
{
    /// <summary>
    /// In version 9 files this is read from the header. For older files LoadMapFile derives it from
    /// width and height. SaveMapToFile always writes it.
    /// </summary>
    public Bounds m_mapBounds;
    /// <summary>
    /// 地图ID
    /// </summary>
    protected int m_nMapId = 1;
    /// <summary>
    ///Y方向长度，米为单位
    /// </summary>
    protected float m_fHeight = 2;
    /// <summary>
    ///X方向长度，米为单位
    /// </summary>
    protected float m_fWidth = 2;
    /// <summary>
    ///边长，单位米
    /// </summary>
    protected float m_fCellSize;
    /// <summary>
    /// 横向格子数
    /// </summary>
    public int columnCount = 0;
    /// <summary>
    /// 纵向格子数
    /// </summary>
    public int rowCount = 0;
    /// <summary>
    /// 障碍物个数
    /// </summary>
    public int obstacleCount = 0;

    /// <summary>
    /// Each obstacle is enabled against this map in GenQuadMapTree, queried cell by cell in
    /// isDynamicObstacleCell, and written after a count prefix in SaveMapToFile.
    /// </summary>
    public List<DynamicObstacale> m_lstObstacle = new List<DynamicObstacale>();

    /// <summary>
    /// Builds both the header resource path and every chunk file name, so it must match the names
    /// the data files were saved under.
    /// </summary>
    public string mSceneName;

    /// <summary>
    /// 逻辑中心点
    /// </summary>
    protected Vector2 m_mapCenterPos;

    /// <summary>
    /// 文件版本号。
    /// </summary>
    protected const byte VERSIONNO = 9;

    /// <summary>
    /// 文件头的大小。
    /// </summary>
    protected const byte HEADSIZE = 62;

    /// <summary>
    /// Header size expected for version 8 and older. The fields LoadMapFile reads add up to 62
    /// bytes with the six bounds floats and to 38 bytes without them.
    /// </summary>
    protected const byte HEADSIZE_8 = 38;

    /// <summary>
    /// 文件版本号。
    /// </summary>
    protected byte fileVersion;

    public static float STEP_HEIGHT = 0.6f;
    public static float TOP_COLLIDER_HEIGHT = 1.2f;
    public static float PLAYER_HEIGHT = 1.8f;
    public static float PLAYER_RADIUS = 0.05f;

    protected Vector2 m_leftButtomPos;//左下角坐标

    /// <summary>
    /// World position of the map's top-left corner: smallest x, largest z, with y at 0. For
    /// example, center (0,0), width 100 and height 50 give (-50,0,25).
    /// </summary>
    public Vector3 topLeft;
    /// <summary>
    /// Added to a cell's top-left corner to reach the cell's centre: half a cell toward +x and half
    /// a cell toward -z.
    /// </summary>
    public Vector3 gridCenterOffset;

    /// <summary>
    /// Set by InitChunks as rowCount and columnCount divided by CHUNK_SIZE, rounded up, so a
    /// partial chunk covers the last rows or columns.
    /// </summary>
    public int chunkRowCount = 0;
    public int chunkColCount = 0;

    /// <summary>
    /// Row-major: the index is chunkRow * chunkColCount + chunkCol. InitChunks replaces the whole
    /// array, and the chunk loaders replace single slots.
    /// </summary>
    public QTMapChunk[] chunks;



    public byte version
    {
        get { return fileVersion; }
    }

    /// <summary>
    /// Stores only the scene name. No cell access works until Init or LoadMapFile has built the
    /// chunks array.
    /// </summary>
    public QTMap(string sceneName)
    {
        mSceneName = sceneName;
    }

    public int mapId
    {
        get
        {
            return m_nMapId;
        }
    }

    public float cellSize
    {
        get { return m_fCellSize; }
    }
    public Vector2 centerPos
    {
        get { return m_mapCenterPos; }
    }
    public float width
    {
        get { return m_fWidth; }
    }
    public float height
    {
        get { return m_fHeight; }
    }
    /// <summary>
    /// 是否是空中地图
    /// </summary>
    public bool isFreeFlyMap
    {
        get
        {
            // Depends only on the loaded file version, not on any cell data.
            return version >= 8;
        }
    }

    /// <summary>
    /// 初始化。
    /// </summary>
    /// <param name="fWidth">X方向长度。</param>
    /// <param name="fHeight">Y方向长度。</param>
    /// <param name="cellSize">正方形边长。</param>
    public void Init(float fWidth, float fHeight, float cellSize, Vector2 centerPos)
    {
        // Builds an empty map in memory. Rows come from the Y extent and columns from the X
        // extent, both rounded up. For example, width 10, height 7 and cellSize 2 give 4 rows and
        // 5 columns, so the last row reaches past the map edge.
        m_mapCenterPos = centerPos;

        m_fWidth = fWidth;
        m_fHeight = fHeight;

        m_fCellSize = cellSize;
        rowCount = Mathf.CeilToInt(m_fHeight / cellSize);
        columnCount = Mathf.CeilToInt(m_fWidth / cellSize);

        //记录地图左上角坐标
        topLeft = new Vector3(m_mapCenterPos.x - m_fWidth * 0.5f, 0, m_mapCenterPos.y + m_fHeight * 0.5f);
        gridCenterOffset = new Vector3(0.5f * m_fCellSize, 0, -0.5f * m_fCellSize);//中心点与左上角的偏移值

        //构建chunk
        InitChunks();

        // Unlike LoadMapFile, Init prepares each chunk's own storage with InitData right away,
        // because no chunk files will fill it.
        for (int i = 0; i < chunks.Length; i++)
        {
            if (chunks[i] != null)
            {
                chunks[i].InitData();
            }
        }
    }
    //*******************divide map***************************//
    private List<QTMapChunk> m_lstChunksToLoad = new List<QTMapChunk>();
    /// <summary>
    /// Chunks waiting to unload, taken from the end by ProcessChunk. SetPosition clears this list
    /// on each chunk change, dropping unloads that are still pending.
    /// </summary>
    private List<QTMapChunk> m_lstChunksToUnload = new List<QTMapChunk>();

    /// <summary>
    /// The chunks in the current 3x3 window, rebuilt on every chunk change, whether they are loaded
    /// yet or not.
    /// </summary>
    public List<QTMapChunk> m_lstCurrChunks = new List<QTMapChunk>();

    /// <summary>
    /// The last chunk row and column SetPosition handled. A value of -1 forces the next call to
    /// rebuild the window, which is why LoadMapFile resets them.
    /// </summary>
    private int preChunkRow = -1;
    private int preChunkCol = -1;

    //************************************************************/
    public void ProcessChunk()
    {
        // Does at most one unload and one load per call, each taken from the end of its list. Call
        // it repeatedly, for example once per frame, to spread chunk work over time.
        if (m_lstChunksToUnload.Count > 0)
        {
            int index = m_lstChunksToUnload.Count - 1;
            m_lstChunksToUnload[index].Unload();
            m_lstChunksToUnload.RemoveAt(index);
        }

        if (m_lstChunksToLoad.Count > 0)
        {
            int index = m_lstChunksToLoad.Count - 1;
            Stopwatch watch = new Stopwatch();
            watch.Start();
            m_lstChunksToLoad[index].Load();
            watch.Stop();
            m_lstChunksToLoad.RemoveAt(index);
        }
    }

    /// <summary>
    /// Streams chunks only for maps over 1024 in width or height with file version 7 or more. A
    /// position outside the grid changes nothing, and work happens only when the chunk coordinates
    /// differ from the last call.
    /// </summary>
    public void SetPosition(Vector3 pos, bool bImm = false)
    {
        if (IsBigMap() && fileVersion >= 7)
        {
            MapGrid mg = GetMapGrid(pos);
            if (mg.isValid())
            {
                // A right shift by 8 is division by 256 for non-negative indices. For example,
                // cell row 600 falls in chunk row 2.
                int curRow = mg.row >> 8;
                int curCol = mg.col >> 8;
                if (preChunkRow != curRow || preChunkCol != curCol)
                {
                    preChunkRow = curRow;
                    preChunkCol = curCol;

                    // Pending unloads from the previous move are dropped, so a chunk that is back
                    // inside the window is never unloaded late.
                    m_lstChunksToUnload.Clear();
                    //卸载不可见分块
                    for (int i = m_lstCurrChunks.Count - 1; i >= 0; i--)
                    {
                        QTMapChunk tempChunk = m_lstCurrChunks[i];
                        // chunkID divided by chunkColCount gives the chunk's row, and the
                        // remainder gives its column. For example, with 4 chunk columns, chunk 9
                        // is row 2, column 1. Chunks within one step in both directions stay.
                        if (Mathf.Abs(tempChunk.chunkID / chunkColCount - curRow) <= 1 && Mathf.Abs(tempChunk.chunkID % chunkColCount - curCol) <= 1)
                        {
                            continue;
                        }
                        else
                        {
                            // With bImm set, work happens right away instead of through the queues
                            // that ProcessChunk drains.
                            if (bImm)
                            {
                                tempChunk.Unload();
                            }
                            else
                            {
                                m_lstChunksToUnload.Add(tempChunk);
                            }
                        }
                    }
                    // The window is clamped at the map edges, so a corner chunk gets a 2x2 window
                    // and an edge chunk gets 2x3.
                    m_lstCurrChunks.Clear();
                    m_lstChunksToLoad.Clear();
                    int minRow = Mathf.Max(0, curRow - 1);
                    int maxRow = Mathf.Min(chunkRowCount - 1, curRow + 1);
                    int minCol = Mathf.Max(0, curCol - 1);
                    int maxCol = Mathf.Min(chunkColCount - 1, curCol + 1);
                    //构建可见分块
                    for (int row = minRow; row <= maxRow; row++)
                    {
                        for (int col = minCol; col <= maxCol; col++)
                        {
                            QTMapChunk tempChunk = chunks[row * chunkColCount + col];
                            // Chunks that are already loaded are only recorded as current, never
                            // loaded a second time.
                            if (!tempChunk.m_isLoaded)
                            {
                                if (bImm)
                                {
                                    tempChunk.Load();
                                }
                                else
                                {
                                    m_lstChunksToLoad.Add(tempChunk);
                                }
                            }
                            m_lstCurrChunks.Add(tempChunk);
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// 从文件中加载地图数据文件
    /// </summary>
    /// <param name="b"></param>
    public void LoadMapFile(byte[] b)
    {
        // Reads only the header. Cell data comes from separate chunk files through LoadAllChunks
        // or LoadAllLocalChunks. On a null buffer or a header mismatch it returns early, keeping
        // the earlier geometry; on a mismatch fileVersion is already overwritten.
        if (b == null)
        {
            DebugHelper.LogError("Buff is Null");
            return;
        }

        // Forces the next SetPosition to rebuild the chunk window for the new map.
        preChunkRow = -1;
        preChunkCol = -1;

        using (MemoryStream ims = new MemoryStream(b))
        using (BinaryReader br = new BinaryReader(ims))
        {
            byte headSize = br.ReadByte();
            fileVersion = br.ReadByte();

            // && binds tighter than ||, so this rejects a version 9 file without the 62-byte size
            // or an older file without the 38-byte size. Other versions are not size-checked.
            if (fileVersion == 9 && headSize != HEADSIZE || fileVersion <= 8 && headSize != HEADSIZE_8)
            {
                Debug.LogError("map file Head error!!");
                return;
            }

            // The field order must match what SaveMapToFile writes: id, height, width, then the
            // centre.
            m_nMapId = br.ReadInt32();
            m_fHeight = br.ReadSingle();
            m_fWidth = br.ReadSingle();

            m_mapCenterPos = new Vector2();
            m_mapCenterPos.x = br.ReadSingle();
            m_mapCenterPos.y = br.ReadSingle();
            // Only version 9 files carry the six bounds floats (centre, then size).
            if (version >= 9)
            {
                var cpos = new Vector3();
                cpos.x = br.ReadSingle();
                cpos.y = br.ReadSingle();
                cpos.z = br.ReadSingle();

                var size = new Vector3();
                size.x = br.ReadSingle();
                size.y = br.ReadSingle();
                size.z = br.ReadSingle();

                m_mapBounds = new Bounds(cpos, size);
            }
            else
            {
                // Bounds for older files are centred at the world origin, 20 smaller than the map
                // in x and z, and 1000 tall. For example, width 100 and height 60 give size
                // (80,1000,40).
                m_mapBounds = new Bounds(Vector3.zero, new Vector3(width - 20, 1000, height - 20));
            }
            // Cell size and grid counts are read from the file, not derived from width and height
            // as Init does.
            m_fCellSize = br.ReadSingle();
            rowCount = br.ReadInt32();
            columnCount = br.ReadInt32();

            //记录地图左上角坐标
            topLeft = new Vector3(m_mapCenterPos.x - m_fWidth * 0.5f, 0, m_mapCenterPos.y + m_fHeight * 0.5f);
            gridCenterOffset = new Vector3(0.5f * m_fCellSize, 0, -0.5f * m_fCellSize);//中心点与左上角的偏移值
            //构建chunk
            InitChunks();
        }
    }

    /// <summary>
    /// True only when width or height is strictly greater than 1024, so a map of exactly 1024 by
    /// 1024 is not streamed.
    /// </summary>
    private bool IsBigMap()
    {
        return width > 1024f || height > 1024f;
    }

    /// <summary>
    /// Requests every chunk file asynchronously. Each callback builds a fresh chunk that replaces
    /// the placeholder from InitChunks, then counts down m_nPendingChunks. A failed request still
    /// counts down, so tree generation is not held back, and its placeholder stays.
    /// </summary>
    public void LoadAllChunks()
    {
        // Set before any request is made, so each callback decrements from the full total, even if
        // one finishes immediately.
        m_nPendingChunks = chunkRowCount * chunkColCount;
        for (int rowIdx = 0; rowIdx < chunkRowCount; rowIdx++)
        {
            for (int colIdx = 0; colIdx < chunkColCount; colIdx++)
            {
                int index = rowIdx * chunkColCount + colIdx;

                string path = AStarConst.GetChunkFileName(mSceneName, index);

                GameResourcesManager resMgr = GameManager.ResourcesMgr;

                // Copies of the loop variables: the lambda captures these per-iteration locals
                // instead of the loop counters, which would hold their final values by the time
                // the callback runs.
                int row = rowIdx;
                int col = colIdx;

                resMgr.LoadResAsync(EGameResType.E_SceneData, path, delegate (GameRes res)
                {
                    if (res == null)
                    {
                        DebugHelper.LogError("加载行走层分块数据失败，sceneName=" + mSceneName + "; 块id=" + index);
                        OnChunkLoadFinished();
                        return;
                    }

                    QTMapChunk chunk = new QTMapChunk((byte)(row * chunkColCount + col), mSceneName);
                    chunk.startCol = col * QTMapChunk.CHUNK_SIZE;
                    chunk.startRow = row * QTMapChunk.CHUNK_SIZE;
                    chunk.SetMap(this);

                    TextAsset textAsset = res.Res as TextAsset;
                    // A parse exception is only logged. The chunk is still stored and counted as
                    // finished.
                    try
                    {
                        chunk.Load(textAsset.bytes);
                    }
                    catch (Exception e)
                    {
                        UnityEngine.Debug.Log(e.ToString());
                    }

                    chunks[row * chunkColCount + col] = chunk;
                    OnChunkLoadFinished();

                });
            }
        }
    }


    /// <summary>
    /// 从本地目录中加载所有分块数据
    /// </summary>
    /// <param name="dir"></param>
    public void LoadAllLocalChunks(string dir)
    {
        // Synchronous counterpart of LoadAllChunks. A missing chunk file is skipped and leaves its
        // placeholder from InitChunks in place.
        for (int row = 0; row < chunkRowCount; row++)
        {
            for (int col = 0; col < chunkColCount; col++)
            {

                int index = row * chunkColCount + col;

                string name = AStarConst.GetChunkFileName(mSceneName, index);

                string filePath = Path.Combine(dir, name);
                if (File.Exists(filePath) == false)
                    continue;

                QTMapChunk chunk = new QTMapChunk((byte)(row * chunkColCount + col), mSceneName);
                chunk.startCol = col * QTMapChunk.CHUNK_SIZE;
                chunk.startRow = row * QTMapChunk.CHUNK_SIZE;

                chunk.SetMap(this);

                byte[] fileContent = File.ReadAllBytes(filePath);

                try
                {
                    chunk.Load(fileContent);
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.Log(e.ToString());
                }

                chunks[row * chunkColCount + col] = chunk;

            }
        }
    }


    /// <summary>
    /// Clears mIsDirty, enables the dynamic obstacles, builds every chunk's quad tree, then
    /// computes neighbours in a second pass. Every tree exists before any CalcNeighbours call. It
    /// expects every slot in chunks to be non-null.
    /// </summary>
    public void GenQuadMapTree()
    {

        Stopwatch watch = new Stopwatch();
        watch.Start();

        mIsDirty = false;
        if (m_lstObstacle.Count > 0)
        {
            for (int i = 0; i < m_lstObstacle.Count; i++)
            {
                m_lstObstacle[i].Enable(this, true);
            }
        }

        Stopwatch treeWatch = new Stopwatch();
        treeWatch.Start();
        for (int i = 0; i < chunkRowCount; i++)
        {
            for (int j = 0; j < chunkColCount; j++)
            {
                chunks[i * chunkColCount + j].GenQuadTree();
            }
        }
        treeWatch.Stop();
        Debug.Log("gen quad tree cost :" + treeWatch.ElapsedTicks);

        Stopwatch nebwatch = new Stopwatch();
        nebwatch.Start();

        //生成邻居
        for (int i = 0; i < chunkRowCount; i++)
        {
            for (int j = 0; j < chunkColCount; j++)
            {
                chunks[i * chunkColCount + j].CalcNeighbours();
            }
        }

        nebwatch.Stop();
        Debug.Log("calc neighbours cost: " + nebwatch.ElapsedTicks);

        if (m_lstObstacle.Count > 0)
        {
            for (int i = 0; i < m_lstObstacle.Count; i++)
            {
                m_lstObstacle[i].Enable(this, true);
            }
        }
        watch.Stop();
        UnityEngine.Debug.LogError(watch.ElapsedTicks);
    }

    /// <summary>
    /// Cleared by GenQuadMapTree. None of the code here sets it.
    /// </summary>
    public bool mIsDirty { get; set; }

    /// <summary>
    /// Chunk callbacks still outstanding from LoadAllChunks.
    /// </summary>
    private int m_nPendingChunks = 0;
    /// <summary>
    /// Set by LoadQTMap so that the last chunk callback triggers tree generation once.
    /// </summary>
    private bool m_bGenTreeAfterChunks = false;

    /// <summary>
    /// When the count reaches zero with the flag armed, the flag is cleared before GenQuadMapTree
    /// runs, so later callbacks do not build the trees again.
    /// </summary>
    private void OnChunkLoadFinished()
    {
        m_nPendingChunks--;
        if (m_nPendingChunks <= 0 && m_bGenTreeAfterChunks)
        {
            m_bGenTreeAfterChunks = false;
            GenQuadMapTree();
        }
    }

    /// <summary>
    /// Fully asynchronous. If the header resource fails, only a log is written, and no chunks or
    /// trees are built.
    /// </summary>
    public void LoadQTMap()
    {
        string filePath = AStarConst.GetAStarDataPath(mSceneName);
        GameManager.ResourcesMgr.LoadResAsync(EGameResType.E_SceneData, filePath, (GameRes res) =>
        {
            if (res == null)
            {
                Debug.Log("加载行走数据失败，sceneName：" + mSceneName);
                return;
            }
            TextAsset textAsset = res.Res as TextAsset;

            // LoadMapFile must run first, because it sets the chunk counts and the chunks array
            // that LoadAllChunks fills. Chunks load asynchronously, so GenQuadMapTree runs once
            // all of their data has arrived.
            LoadMapFile(textAsset.bytes);

            // Armed before LoadAllChunks, so even callbacks that complete at once can trigger the
            // tree build.
            m_bGenTreeAfterChunks = true;
            LoadAllChunks();

        });
    }

    /// <summary>
    /// Synchronous path: the chunk files must sit in the same directory as the header file, and the
    /// trees are built immediately afterwards.
    /// </summary>
    public void LoadMapFromLocalFile(string sceneName)
    {
        string locaoFile = AStarConst.GetAStartEditDataPath(sceneName);
        byte[] byteArr = File.ReadAllBytes(locaoFile);

        LoadMapFile(byteArr);
        LoadAllLocalChunks(Path.GetDirectoryName(locaoFile));
        GenQuadMapTree();
    }

    //***********************************逻辑服务器Grid****************************
    public Vector3 GetCenterPos(int row, int col)
    {
        //加入保护防止越界
        row = Mathf.Clamp(row, 0, rowCount - 1);
        col = Mathf.Clamp(col, 0, columnCount - 1);
        return topLeft + new Vector3(col * m_fCellSize, GetHeight(row, col), -row * m_fCellSize) + gridCenterOffset;
    }

    public Vector3 GetCenterPos(MapGrid mg)
    {
        return GetCenterPos(mg.row, mg.col);
    }

    /// <summary>
    /// 世界坐标转地图坐标
    /// </summary>
    /// <param name="sPos"></param>
    /// <returns></returns>
    public Vector2 GetMapPos(Vector3 sPos)
    {
        // Returns fractional grid coordinates, with x as the row axis and y as the column axis.
        // For example, with centre (0,0), width 100, height 50 and cellSize 2, world (-43,_,22)
        // gives (1.5,3.5), the centre of row 1, column 3.
        Vector2 mapPos;
        float halfWidth = m_fWidth / 2.0f;
        float halfHeight = m_fHeight / 2.0f;
        mapPos.y = (sPos.x + halfWidth - m_mapCenterPos.x) / m_fCellSize;
        mapPos.x = (m_mapCenterPos.y + halfHeight - sPos.z) / m_fCellSize;
        return mapPos;
    }


    /// <summary>
    /// 根据世界坐标取得该坐标在地图中的栅格
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public MapGrid GetMapGrid(Vector3 pos)
    {
        // The int cast truncates toward zero, so a point less than one cell above or left of the
        // grid maps to row or column 0 instead of going negative.
        int row = 0;
        int col = 0;
        // With no cell size set, every position falls to row 0 and column 0.
        if (m_fCellSize > 0)//加入保护
        {
            row = (int)((topLeft.z - pos.z) / m_fCellSize);
            col = (int)((pos.x - topLeft.x) / m_fCellSize);
        }

        bool outMap = row < 0 || row >= rowCount || col < 0 || col >= columnCount;
        if (outMap)
        {
            return MapGrid.InValidGrid;
        }
        else
        {
            return new MapGrid(row, col);
        }
    }

    /// <summary>
    /// A node covers a square of qtn.width cells. The centre's y is always 0, not a cell height.
    /// For example, startRow 4, startCol 8, width 4 and cellSize 1 give topLeft + (10,0,-6).
    /// </summary>
    public Vector3 GetNodeCenter(QtWalkableNode qtn)
    {
        float nodeWidth = qtn.width * m_fCellSize;

        // 1.标准中心点计算方式
        return topLeft + new Vector3(qtn.startColIdx * m_fCellSize + nodeWidth * 0.5f, 0, -qtn.startRowIdx * m_fCellSize - nodeWidth * 0.5f);
    }

    /// <summary>
    /// True if any bit of flag is set. A null or unloaded chunk reports false. There is no range
    /// check, so callers must pass in-grid indices.
    /// </summary>
    public bool HaveFlag(int row, int col, CellType flag)
    {
        int chunkRowIdx = row >> 8;
        int chunkColIdx = col >> 8;

        int chunkIndex = chunkRowIdx * chunkColCount + chunkColIdx;
        QTMapChunk chunk = chunks[chunkIndex];
        return chunk != null && chunk.m_isLoaded && (chunk.flags[row % QTMapChunk.CHUNK_SIZE][col % QTMapChunk.CHUNK_SIZE] & ((byte)flag)) != 0;
    }

    /// <summary>
    /// Adds this map's upper bounds to the grid's own validity check.
    /// </summary>
    public bool IsValid(MapGrid mg)
    {
        return mg.isValid() && mg.row < rowCount && mg.col < columnCount;
    }

    public bool isObstacle(MapGrid v)
    {
        return isObstacle(v.row, v.col);
    }

    /// <summary>
    /// Needs the Untwalkable bit in a loaded chunk. Cells in chunks that are not loaded count as
    /// walkable.
    /// </summary>
    public bool isObstacle(int row, int col)
    {
        int chunkRowIdx = row >> 8;
        int chunkColIdx = col >> 8;

        int chunkIndex = chunkRowIdx * chunkColCount + chunkColIdx;
        QTMapChunk chunk = chunks[chunkIndex];
        return chunk != null && chunk.m_isLoaded && (chunk.flags[row % QTMapChunk.CHUNK_SIZE][col % QTMapChunk.CHUNK_SIZE] & (byte)CellType.Untwalkable) == (byte)CellType.Untwalkable;
    }

    /// <summary>
    /// Inside the map, a cell counts as deadly only if its chunk is loaded and its Deathful bit is
    /// set.
    /// </summary>
    public bool isDeathArea(Vector3 pos)
    {
        MapGrid mg = GetMapGrid(pos);
        int chunkRowIdx = mg.row >> 8;
        int chunkColIdx = mg.col >> 8;

        int chunkIndex = chunkRowIdx * chunkColCount + chunkColIdx;
        // Any position that maps to a negative or out-of-range chunk index counts as deadly.
        if (chunkIndex >= chunks.Length || chunkIndex < 0)
        {
            return true;
        }
        QTMapChunk chunk = chunks[chunkIndex];
        return chunk != null && chunk.m_isLoaded && (chunk.flags[mg.row % QTMapChunk.CHUNK_SIZE][mg.col % QTMapChunk.CHUNK_SIZE] & (byte)CellType.Deathful) == (byte)CellType.Deathful;
    }


    public bool isObstacle(Vector3 pos)
    {
        MapGrid mg = GetMapGrid(pos);
        return isObstacle(mg);
    }

    /// <summary>
    /// Sets or clears only the given bits and leaves the others unchanged. For example, clearing
    /// Susceptible on a value of 3 leaves 1. Writes to an unloaded chunk are ignored.
    /// </summary>
    public void SetFlag(int row, int col, CellType cellType, bool bSet)
    {
        int chunkRowIdx = row >> 8;
        int chunkColIdx = col >> 8;

        int chunkIndex = chunkRowIdx * chunkColCount + chunkColIdx;
        QTMapChunk chunk = chunks[chunkIndex];
        if (chunk != null && chunk.m_isLoaded)
        {
            int rowInChunk = row % QTMapChunk.CHUNK_SIZE;
            int colInChunk = col % QTMapChunk.CHUNK_SIZE;
            if (bSet)
                chunk.flags[rowInChunk][colInChunk] |= (byte)cellType;
            else
                chunk.flags[rowInChunk][colInChunk] &= (byte)~cellType;
        }
    }

    /// <summary>
    /// Scans the dynamic obstacles in order and ignores the stored cell flags completely.
    /// </summary>
    public bool isDynamicObstacleCell(int row, int col)
    {
        for (int i = 0; i < m_lstObstacle.Count; i++)
        {
            if (m_lstObstacle[i].IsObstacle(row, col))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Heights are stored as shorts in hundredths, so a stored 150 reads back as 1.5. An invalid
    /// grid or an unloaded chunk gives 0.
    /// </summary>
    public float GetHeight(MapGrid mg)
    {
        if (mg.isValid(this))
        {
            int chunkRowIdx = mg.row >> 8;
            int chunkColIdx = mg.col >> 8;

            int chunkIndex = chunkRowIdx * chunkColCount + chunkColIdx;
            QTMapChunk chunk = chunks[chunkIndex];
            if (chunk != null && chunk.m_isLoaded)
                return (float)chunk.heightDetail[mg.row % QTMapChunk.CHUNK_SIZE][mg.col % QTMapChunk.CHUNK_SIZE] * 0.01f;
        }
        return 0;
    }

    public float GetHeight(int row, int col)
    {
        MapGrid mg = new MapGrid()
        {
            row = row,
            col = col
        };
        return GetHeight(mg);
    }

    /// <summary>
    /// Rounds to the nearest hundredth, so 1.234 is stored as 123 and reads back as 1.23. The short
    /// range limits heights to about plus or minus 327.67.
    /// </summary>
    public void SetHeight(MapGrid mg, float fHeight)
    {
        if (mg.isValid(this))
        {
            int chunkRowIdx = mg.row >> 8;
            int chunkColIdx = mg.col >> 8;

            int chunkIndex = chunkRowIdx * chunkColCount + chunkColIdx;
            QTMapChunk chunk = chunks[chunkIndex];
            if (chunk != null && chunk.m_isLoaded)
                chunk.heightDetail[mg.row % QTMapChunk.CHUNK_SIZE][mg.col % QTMapChunk.CHUNK_SIZE] = (short)Mathf.RoundToInt(fHeight * 100);
        }
    }

    /// <summary>
    /// Same as the MapGrid overload, but it bounds-checks the row and column directly instead of
    /// through MapGrid validity.
    /// </summary>
    public void SetHeight(int row, int col, float fHeight)
    {
        if (row < 0 || row >= rowCount || col < 0 || col >= columnCount)
            return;

        int chunkRowIdx = row >> 8;
        int chunkColIdx = col >> 8;

        int chunkIndex = chunkRowIdx * chunkColCount + chunkColIdx;
        QTMapChunk chunk = chunks[chunkIndex];
        if (chunk != null && chunk.m_isLoaded)
            chunk.heightDetail[row % QTMapChunk.CHUNK_SIZE][col % QTMapChunk.CHUNK_SIZE] = (short)Mathf.RoundToInt(fHeight * 100);
    }

    //MapGrid mg -> MapGridFlags flag
    public void SetFlag(MapGrid mg, byte flag)
    {
        if (mg.isValid(this))
        {
            int chunkRowIdx = mg.row >> 8;
            int chunkColIdx = mg.col >> 8;

            int chunkIndex = chunkRowIdx * chunkColCount + chunkColIdx;
            QTMapChunk chunk = chunks[chunkIndex];
            if (chunk != null && chunk.m_isLoaded)
                chunk.flags[mg.row % QTMapChunk.CHUNK_SIZE][mg.col % QTMapChunk.CHUNK_SIZE] = flag;
        }
    }

    public void SetFlag(int row, int col, byte flag)
    {
        if (row < 0 || row >= rowCount || col < 0 || col >= columnCount)
            return;

        int chunkRowIdx = row >> 8;
        int chunkColIdx = col >> 8;

        int chunkIndex = chunkRowIdx * chunkColCount + chunkColIdx;
        QTMapChunk chunk = chunks[chunkIndex];
        if (chunk != null && chunk.m_isLoaded)
            chunk.flags[row % QTMapChunk.CHUNK_SIZE][col % QTMapChunk.CHUNK_SIZE] = flag;
    }

    /// <summary>
    /// Routes through the MapGrid overload, so an out-of-range index gives 0.
    /// </summary>
    public byte GetFlag(int row, int col)
    {
        MapGrid mg = new MapGrid()
        {
            row = row,
            col = col
        };
        return GetFlag(mg);
    }

    /// <summary>
    /// Returns null for indices off the grid. The chunk it returns may not be loaded.
    /// </summary>
    public QTMapChunk GetChunk(int row, int col)
    {
        if (row < 0 || row >= rowCount || col < 0 || col >= columnCount)
            return null;

        int chunkRowIdx = row >> 8;
        int chunkColIdx = col >> 8;

        int chunkIndex = chunkRowIdx * chunkColCount + chunkColIdx;
        return chunks[chunkIndex];
    }
    /// <summary>
    ///  MapGrid -> MapGridFlags
    /// </summary>
    /// <param name="mg"></param>
    /// <returns></returns>
    public byte GetFlag(MapGrid mg)
    {
        // Gives 0 for an invalid grid or an unloaded chunk.
        if (mg.isValid(this))
        {
            int chunkRowIdx = mg.row >> 8;
            int chunkColIdx = mg.col >> 8;

            int chunkIndex = chunkRowIdx * chunkColCount + chunkColIdx;
            QTMapChunk chunk = chunks[chunkIndex];
            if (chunk.m_isLoaded)
                return chunk.flags[mg.row % QTMapChunk.CHUNK_SIZE][mg.col % QTMapChunk.CHUNK_SIZE];
        }
        return 0;
    }



    /// <summary>
    /// Interpolates the height at a world point from the centres of the four cells around it. Off
    /// the map it returns the input y. When a needed neighbour would fall outside the grid, it
    /// returns the current cell's centre height.
    /// </summary>
    public float GetWorldPosHeight(Vector3 sLogicPos)
    {
        MapGrid currentGrid = GetMapGrid(sLogicPos);
        if (!currentGrid.isValid())
        {
            //超出地图
            return sLogicPos.y;
        }

        int row = currentGrid.row;
        int col = currentGrid.col;

        MapGrid p1, p2, p3, p4;

        Vector3 centerPos = GetCenterPos(currentGrid);
        Vector3 offsetVal = sLogicPos - centerPos;
        // The quadrant comes from the offset from the cell centre, where positive z points toward
        // smaller rows. A point exactly on a centre line falls through to the last branch.
        if ((offsetVal.x < 0) && (offsetVal.z > 0)) //左上偏移
        {
            if (col - 1 < 0 || row - 1 < 0)
            {
                return centerPos.y;
            }
            // In every branch, p1 is the lower-left cell, p2 lower-right, p3 upper-right and p4
            // upper-left.
            p1 = new MapGrid(row, col - 1);
            p2 = currentGrid;
            p3 = new MapGrid(row - 1, col);
            p4 = new MapGrid(row - 1, col - 1);
        }
        else if ((offsetVal.x > 0) && (offsetVal.z > 0))//右上偏移 
        {
            if (col + 1 >= columnCount || row - 1 < 0)
            {
                return centerPos.y;
            }
            p1 = currentGrid;
            p2 = new MapGrid(row, col + 1);
            p3 = new MapGrid(row - 1, col + 1);
            p4 = new MapGrid(row - 1, col);
        }
        else if ((offsetVal.x > 0) && (offsetVal.z < 0))//右下偏移
        {
            if (row + 1 >= rowCount || col + 1 >= columnCount)
            {
                return centerPos.y;
            }
            p1 = new MapGrid(row + 1, col);
            p2 = new MapGrid(row + 1, col + 1);
            p3 = new MapGrid(row, col + 1);
            p4 = currentGrid;
        }
        else//左下偏移
        {
            if (row + 1 >= rowCount || col - 1 < 0)
            {
                return centerPos.y;
            }
            p1 = new MapGrid(row + 1, col - 1);
            p2 = new MapGrid(row + 1, col);
            p3 = currentGrid;
            p4 = new MapGrid(row, col - 1);
        }

        float currentHeight = GetHeight(currentGrid);
        // An obstacle neighbour more than 1 higher or lower than the current cell is swapped for
        // the current cell, so walls and drops do not pull the height. Swapping p1 also moves the
        // interpolation origin.
        p1 = (isObstacle(p1) && Mathf.Abs(GetHeight(p1) - currentHeight) > 1f) ? currentGrid : p1;
        p2 = (isObstacle(p2) && Mathf.Abs(GetHeight(p2) - currentHeight) > 1f) ? currentGrid : p2;
        p3 = (isObstacle(p3) && Mathf.Abs(GetHeight(p3) - currentHeight) > 1f) ? currentGrid : p3;
        p4 = (isObstacle(p4) && Mathf.Abs(GetHeight(p4) - currentHeight) > 1f) ? currentGrid : p4;
        Vector3 pos1 = GetCenterPos(p1);
        // Distances from p1's centre, in cells, normally between 0 and 1.
        float dx = Mathf.Abs(sLogicPos.x - pos1.x) / m_fCellSize;
        float dz = Mathf.Abs(sLogicPos.z - pos1.z) / m_fCellSize;
        // This blends the four cell heights bilinearly from p1's centre. dx and dz are measured
        // as fractions of a cell.
        float Ad = dx * dz;
        // The weights work out to p1 (1-dx)(1-dz), p2 dx(1-dz), p3 dx·dz and p4 (1-dx)dz. For
        // example, dx 0.25, dz 0.5 and heights 1, 2, 3, 4 give 0.375 + 0.25 + 0.375 + 1.5 = 2.5.
        return GetHeight(p1) * (1 - dx - (dz - Ad)) + GetHeight(p2) * (dx - Ad) + (GetHeight(p3) * Ad + GetHeight(p4) * (dz - Ad));
    }

    /// <summary>
    /// Regenerates the trees first, deletes any existing file, then writes the version 9 header in
    /// LoadMapFile's order, followed by the obstacle count and records. The chunk files go into the
    /// same directory, and the total node counts are logged.
    /// </summary>
    public void SaveMapToFile(string fileName)
    {
        GenQuadMapTree();
        string dir = Path.GetDirectoryName(fileName);

        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }

        if (File.Exists(fileName))
        {
            File.Delete(fileName);
        }

        using (FileStream ofs = new FileStream(fileName, FileMode.OpenOrCreate))
        using (BinaryWriter bw = new BinaryWriter(ofs))
        {
            bw.Write(HEADSIZE);
            bw.Write(VERSIONNO);
            bw.Write(m_nMapId);
            bw.Write(m_fHeight);
            bw.Write(m_fWidth);
            bw.Write(m_mapCenterPos.x);
            bw.Write(m_mapCenterPos.y);

            bw.Write(m_mapBounds.center.x);
            bw.Write(m_mapBounds.center.y);
            bw.Write(m_mapBounds.center.z);

            bw.Write(m_mapBounds.size.x);
            bw.Write(m_mapBounds.size.y);
            bw.Write(m_mapBounds.size.z);

            bw.Write(m_fCellSize);
            bw.Write(rowCount);
            bw.Write(columnCount);

            bw.Write(m_lstObstacle.Count);
            for (int i = 0; i < m_lstObstacle.Count; i++)
            {
                m_lstObstacle[i].Write(bw);
            }

            //*********************保存分块数据*******************//
            string path = Path.GetDirectoryName(fileName);
            SaveChunks(path);

            int allWalkableNodesCount = 0, allSubNodesCount = 0;
            // Reads every chunk's quad tree, so it relies on GenQuadMapTree having just run for
            // all chunks.
            for (int i = 0; i < chunks.Length; i++)
            {
                allWalkableNodesCount += chunks[i].m_quadTree.lstWalkableNode.Count;
                allSubNodesCount += chunks[i].m_quadTree.lstSubNodes.Count;
            }
            Debug.LogError("walkableNodesCount = " + allWalkableNodesCount);

            Debug.LogError("allSubNodesCount = " + allSubNodesCount);
        }
    }

    /// <summary>
    /// 保存数据
    /// </summary>
    /// <param name="destDir"></param>
    private void SaveChunks(string destDir)
    {
        // Null slots are skipped. Each file is named by chunk index, the same scheme the loaders
        // use.
        for (int i = 0; i < chunks.Length; i++)
        {
            if (chunks[i] != null)
            {
                string filePath = Path.Combine(destDir, AStarConst.GetChunkFileName(mSceneName, i));
                chunks[i].SaveToFile(filePath);
            }
        }
    }

    /// <summary>
    /// Checks the cell's four corners in grid units, (row,col) to (row+1,col+1), against a radius
    /// converted to cells. It is true if any corner lies strictly inside. For example, radius 3
    /// with cellSize 2 is 1.5 cells.
    /// </summary>
    public bool IsMapGridInCircle(MapGrid cCell, Vector3 sPos, float fRadius)
    {
        Vector2 dest = GetMapPos(sPos);
        float fCircleR = fRadius / m_fCellSize;
        Vector2 source = new Vector2();
        source.x = cCell.row;
        source.y = cCell.col;
        for (int i = 0; i != 2; ++i)
        {
            for (int j = 0; j != 2; ++j)
            {
                source.x = cCell.row + i;
                source.y = cCell.col + j;
                if ((dest.x - source.x) * (dest.x - source.x) + (dest.y - source.y) * (dest.y - source.y) < fCircleR * fCircleR)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Creates unloaded placeholder chunks for the whole grid, each told its starting cell, and
    /// discards any previous chunks.
    /// </summary>
    private void InitChunks()
    {
        chunkRowCount = Mathf.CeilToInt(rowCount / (float)QTMapChunk.CHUNK_SIZE);
        chunkColCount = Mathf.CeilToInt(columnCount / (float)QTMapChunk.CHUNK_SIZE);

        chunks = new QTMapChunk[chunkRowCount * chunkColCount];
        for (int i = 0; i < chunkRowCount; i++)
        {
            for (int j = 0; j < chunkColCount; j++)
            {
                int index = i * chunkColCount + j;
                chunks[index] = new QTMapChunk((byte)index, mSceneName);
                chunks[index].SetMap(this);
                chunks[index].startCol = j * QTMapChunk.CHUNK_SIZE;
                chunks[index].startRow = i * QTMapChunk.CHUNK_SIZE;
            }
        }
    }


    /// <summary>
    /// An out-of-range chunk index is clamped into the array instead of rejected, and the chunk
    /// itself resolves the cell.
    /// </summary>
    public QtWalkableNode FindQtWalkableNode(int row, int col)
    {
        int chunkRowIdx = row >> 8;
        int chunkColIdx = col >> 8;

        int chunkIndex = chunkRowIdx * chunkColCount + chunkColIdx;

        if (chunkIndex >= chunks.Length)
        {
            chunkIndex = chunks.Length - 1;
        }
        if (chunkIndex < 0)
        {
            chunkIndex = 0;
        }

        QTMapChunk chunk = chunks[chunkIndex];

        if (chunk != null)
            return chunk.FindWalkableNode(row, col);
        return null;
    }

    /// <summary>
    /// Rejects negative indices such as GetChunkIndex's -1 before touching the array.
    /// </summary>
    public bool IsTrunkLoaded(int trunkId)
    {
        return trunkId >= 0 && trunkId < chunkRowCount * chunkColCount && chunks[trunkId].m_isLoaded;
    }

    public bool IsPosTrunkLoaded(Vector3 pos)
    {
        int chunkIndex = GetChunkIndex(pos);
        return IsTrunkLoaded(chunkIndex);
    }

    /// <summary>
    /// 获得坐标在哪一个chunk
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public int GetChunkIndex(Vector3 pos)
    {
        MapGrid mg = GetMapGrid(pos);
        if (mg.isValid())
        {
            int chunkRowIdx = mg.row >> 8;
            int chunkColIdx = mg.col >> 8;
            int chunkIndex = chunkRowIdx * chunkColCount + chunkColIdx;
            return chunkIndex;
        }
        else
        {
            return -1;
        }
    }
}
