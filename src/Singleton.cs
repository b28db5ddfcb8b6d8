/// <summary>
/// Creates one shared instance of T per type lazily on the first Instance access, using
/// double-checked locking. Exists tells whether it is already built without creating it.
/// </summary>
public class Singleton<T> where T : new()
{
    public string Name;
	protected Singleton()
	{
		Name = typeof(T).Name;
	}
	public static bool Exists 
	{ 
		get { return _instance != null;} 
	}

	public static T Instance {
		get {
			if (_instance == null) {
				lock (_lock) {
					if (_instance == null)
						_instance = default(T) != null ? default(T) : new T();
				}
			}
			return _instance;
		}
	}

	private static readonly object _lock = new object();
	// Guarded by "_lock"
	private static T _instance;
}
