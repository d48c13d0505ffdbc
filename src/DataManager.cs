/*
 * Loads the game's SQLite tables (achievements, books, plots and narrators) into public lists and
 * answers lookups over them. Start keeps the object across scene loads, runs GameManager's setup,
 * then resolves the database path. On first use, resolving the path copies the database from the
 * app's assets into persistentDataPath. A coroutine reads the tables 0.3 seconds later, in the
 * order achievements, books, plots, narrators, so the lists stay empty and every lookup returns
 * null until then. Each lookup is a linear scan that returns the first match or null.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Data Manager
/// </summary>
public class DataManager : MonoBehaviour
{
    public List<AchievementModel> achievementList = new List<AchievementModel>();
    public  List<BookModel> bookList = new List<BookModel>();
    public  List<PlotModel> plotList = new List<PlotModel>();
    public  List<NarratorModel> narratorList = new List<NarratorModel>();
    /// <summary>
    /// Plot IDs that have an achievement, built while loading so membership can be tested without
    /// scanning achievementList.
    /// </summary>
    public HashSet<int> achievementHash = new HashSet<int>();

    //  Loads data from the local database
    public static string _FilePath = "";

    private static DataManager instance;
    public static DataManager Instance
    {
        get
        {
            if (instance == null)
            {
                // Needs a scene object named "DataManager" carrying this component, because Find
                // returns null otherwise.
                instance = GameObject.Find("DataManager").GetComponent<DataManager>();
            }
            return instance;
        }
    }


    private void Start()
    {
        // Keeps this component's GameObject alive across scene loads, so the loaded lists survive.
        DontDestroyOnLoad(this);
        // Runs before loading starts, so saved volumes are applied and music starts independently
        // of the database.
        GameManager.Instance.GameInit();
        LoadInitData();
    }


    /// <summary>
    ///  Loads data from the local database
    /// </summary>
    public static string FilePath
    {
        get
        {
            string DataBaseName = "DataBase.db";//The database name on the phone
            // The path is resolved only once and then reused from the cached static field.
            if (string.IsNullOrEmpty(DataManager._FilePath))
            {
                DataManager._FilePath = Application.persistentDataPath + "/" + DataBaseName;
                // The copy happens only when no database exists yet, so a file already in
                // persistentDataPath is kept as is.
                if (!File.Exists(DataManager._FilePath))
                {
                    WWW sourceWWW = new WWW("jar:file://" + Application.dataPath + "!/assets/" + DataBaseName);
                    // Spins until the read finishes, so the getter returns only after the file has
                    // been written.
                    while (!sourceWWW.isDone) { }
                    System.IO.File.WriteAllBytes(DataManager._FilePath, sourceWWW.bytes);//Needed on Android
                }
            }
            return DataManager._FilePath;
        }
    }
    public void LoadInitData()
    {
        // Reading FilePath here resolves the path, and makes any first-run copy, before the
        // coroutine opens the database.
        Debug.Log("load database path:" + FilePath);
        StartCoroutine(IELoadInitData());
    }

    /// <summary>
    /// load each table
    /// </summary>
    IEnumerator IELoadInitData()
    {
        // Callers reading the lists before this delay ends see them empty.
        yield return new WaitForSeconds(0.3f);
        LoadAchievementData();
        LoadBookListData();
        LoadPlotData();
        LoadNarratorData();

    }

    /// <summary>
    /// Achievement table
    /// </summary>
    void LoadAchievementData()
    {
        // Each table loader opens the database itself through the cached path.
        Sqlite mSqlite = Sqlite.Open(FilePath);
        string mSql = "SELECT * FROM Achievement";
        dbTable dt = mSqlite.Select(mSql);
        if (dt != null)
        {
            while (dt.Read())
            {
                AchievementModel achievementModel = new AchievementModel();
                achievementModel.ID = dt.getInt32("ID");
                achievementModel.name = dt.getString("Name");
                achievementModel.bookID = dt.getInt32("BookID");
                achievementModel.count = dt.getInt32("Count");
                achievementModel.plotID = dt.getInt32("Plot");
                achievementModel.description = dt.getString("Description");
                achievementModel.material = dt.getInt32("Material");
                achievementList.Add(achievementModel);
                // The set keeps each plot ID once even when several achievements share a plot.
                // HashSet.Add would also ignore a duplicate.
                if (!achievementHash.Contains(achievementModel.plotID))
                {
                    achievementHash.Add(achievementModel.plotID);
                }
            }
        }
        dt.Close();
        dt = null;

    }


    /// <summary>
    /// Book List
    /// </summary>
    void LoadBookListData()
    {
        Sqlite mSqlite = Sqlite.Open(FilePath);
        string mSql = "SELECT * FROM BookList";
        dbTable dt = mSqlite.Select(mSql);
        if (dt != null)
        {
            while (dt.Read())
            {
                BookModel bookModel = new BookModel();
                // The book's ID comes from the BookID column, not from a column named ID.
                bookModel.ID = dt.getInt32("BookID");
                bookModel.name = dt.getString("Name");
                bookModel.author = dt.getString("Author");
                bookModel.startPlotID = dt.getInt32("StartPlotID");
                bookModel.label = dt.getString("Label");
                // Holds a comma-separated list of IDs, for example "2,3" becomes {2, 3}. When the
                // text is empty, unLockBookID is not assigned, and a non-numeric entry makes
                // int.Parse throw FormatException.
                string unLockBookID = dt.getString("UnLockBookID");
                if (!string.IsNullOrEmpty(unLockBookID))
                {
                    string[] arr = unLockBookID.Split(',');
                    bookModel.unLockBookID = new int[arr.Length];
                    for (int i = 0; i < bookModel.unLockBookID.Length; i++)
                    {
                        bookModel.unLockBookID[i] = int.Parse(arr[i]);
                    }
                }
                // Only 1 counts as true. A NULL or missing column reads as 0 and gives false.
                bookModel.needLock = dt.getInt32("NeedLock")==1;
                bookModel.startIndex = dt.getInt32("StartIndex");
                bookList.Add(bookModel);
            }
        }
        dt.Close();
        dt = null;
    }

    /// <summary>
    /// Plot table
    /// </summary>
    void LoadPlotData()
    {
        Sqlite mSqlite = Sqlite.Open(FilePath);
        string mSql = "SELECT * FROM Plot";
        dbTable dt = mSqlite.Select(mSql);
        if (dt != null)
        {
            while (dt.Read())
            {
                PlotModel plotModel = new PlotModel();
                plotModel.ID = dt.getInt32("ID");
                plotModel.content = dt.getString("Content");
                // Branch uses the same comma-separated format as UnLockBookID, for example "12,13"
                // becomes {12, 13}. An empty value leaves branch unassigned.
                if (!string.IsNullOrEmpty(dt.getString("Branch")))
                {
                    string[] arr = dt.getString("Branch").Split(',');
                    plotModel.branch = new int[arr.Length];
                    for (int i = 0; i < plotModel.branch.Length; i++)
                    {
                        plotModel.branch[i] = int.Parse(arr[i]);
                    }
                }

                plotModel.narrator = dt.getInt32("Narrator");
                plotList.Add(plotModel);
            }
        }
        dt.Close();
        dt = null;
    }


    /// <summary>
    /// Speaker data table
    /// </summary>
    void LoadNarratorData()
    {
        Sqlite mSqlite = Sqlite.Open(FilePath);
        string mSql = "SELECT * FROM Narrator";
        dbTable dt = mSqlite.Select(mSql);
        if (dt != null)
        {
            while (dt.Read())
            {
                NarratorModel narratorModel = new NarratorModel();
                narratorModel.ID = dt.getInt32("ID");
                narratorModel.name = dt.getString("Name");
                // The stored integer is cast to Unity's TextAnchor enum, for example 0 gives
                // UpperLeft and 8 gives LowerRight.
                narratorModel.textAnchor = (TextAnchor)dt.getInt32("TextAnchor");
                narratorModel.isPlayer = dt.getInt32("IsPlayer")==1;
                narratorList.Add(narratorModel);
            }
        }
        dt.Close();
        dt = null;
    }


    /// <summary>
    /// Get plot data by plot ID
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    public PlotModel GetPlotByID(int _id)
    {
        // Returns the first plot with this ID. It also returns null while the lists are still
        // unloaded.
        foreach (var item in plotList)
        {
            if (item.ID == _id)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Get speaker data by speaker ID
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    public NarratorModel GetNarratorData(int _id)
    {
        foreach (var item in narratorList)
        {
            if (item.ID == _id)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Get book data by book ID
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    public BookModel GetBookData(int _id)
    {
        for (int i = 0; i < bookList.Count; i++)
        {
            if (bookList[i].ID == _id)
            {
                return bookList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Get achievement data by plot ID
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    public AchievementModel GetAchievementByPlotID(int _id)
    {
        // Only the first achievement whose plotID matches is returned, even if several share the
        // plot.
        for (int i = 0; i < achievementList.Count; i++)
        {
            if (achievementList[i].plotID == _id)
            {
                return achievementList[i];
            }
        }
        return null;
    }


    /// <summary>
    /// Get book data by plot ID
    /// </summary>
    /// <param name="_plotID"></param>
    /// <returns></returns>
    public BookModel GetBookDataByPlotID(int _plotID)
    {
        //1. Reverse the order of the books based on the starting plot
        //2. Determine which book plot belongs to based on the initial plot value
        for (int i = bookList.Count - 1; i >= 0; i--)
        {
            // The scan runs from the last book backwards and returns the first book whose
            // startIndex is at most the plot ID, so the list must be in ascending startIndex
            // order. For example, with startIndex values 1, 100 and 200, plot 150 gives the second
            // book and plot 0 gives null.
            if (_plotID >= bookList[i].startIndex)
            {
                return bookList[i];
            }
        }


        return null;
    }


}
