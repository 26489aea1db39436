public class AppEvent
{
    public AppEvent(string type, object data = null)
    {
        Type = type;
        Data = data;
    }

    public string Type { get; private set; }

    public object Data { get; private set; }
}
