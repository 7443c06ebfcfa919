using Cymetec;
using JsonFx.Json;

/// <summary>
/// The bridge message in the game's own (unoptimized) form, expanded from OptimizedBridgeData.
/// The state is the same object in both forms.
/// </summary>
public class GolfBridgeData : Bridge.Data<GolfTurnConfig, GolfTurnState, GolfTurnResults>
{
    /// <summary>
    /// A fresh message has an empty config, state and results for its sender to write into.
    /// </summary>
    public GolfBridgeData()
    {
        this.Config = new GolfTurnConfig();
        this.State = new GolfTurnState();
        this.Results = new GolfTurnResults();
    }

    public GolfBridgeData(OptimizedBridgeData optimizedData)
    {
        this.Message = optimizedData.Message;
        this.MessageName = optimizedData.MessageName;
        if (optimizedData.Config != null)
        {
            this.Config = new GolfTurnConfig(optimizedData.Config);
        }
        this.State = optimizedData.State;
        if (optimizedData.Results != null)
        {
            this.Results = new GolfTurnResults(optimizedData.Results);
        }
    }

    /// <summary>
    /// A persisted state is read untyped from JSON (a dictionary) and is the game's own object
    /// when it comes from GetOptimizedBridgeData and LocalPlay; either way this gives the
    /// game's object. A missing state gives an empty one.
    /// </summary>
    public static T ReadPersisted<T>(object persistedState) where T : new()
    {
        if (persistedState is T)
        {
            return (T)persistedState;
        }
        if (persistedState == null)
        {
            return new T();
        }
        return (T)JsonReader.Deserialize(JsonWriter.Serialize(persistedState), typeof(T));
    }
}
