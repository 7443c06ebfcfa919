/// <summary>
/// An asset bundle to load, by its file name under the asset root.
/// </summary>
public class AssetLoader_Bundle
{
    public string bundleName;
}
