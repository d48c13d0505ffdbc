/// <summary>
/// Singleton base class
/// </summary>
public abstract class Singleton<T> where T : class
{
    /// <summary>
    /// Shared instance for this T, filled by the first construction.
    /// </summary>
    private static T _instance;

    /// <summary>
    /// A second construction throws, so the first object created becomes the single shared one.
    /// </summary>
    public Singleton()
    {
        if (_instance != null)
        {
            throw new System.Exception(typeof(T).ToString() + "singleton!");
        }
        _instance = this as T;
    }

    private static T instance
    {
        get
        {
            // Activator needs a public parameterless constructor on T, and that constructor stores
            // the new object.
            if (_instance == null)
                _instance = System.Activator.CreateInstance<T>();
            return _instance;
        }
    }

    public static T Instance
    {
        get
        {
            return instance;
        }
    }
}
