/// <summary>
/// Creates one shared T on the first Get, through the nested class's static initializer.
/// </summary>
public class Singleton<T> where T : new()
{
    private class SingletonCreator
    {
        internal static readonly T instance = new T();
    }

    public static T Get()
    {
        return SingletonCreator.instance;
    }
}
