namespace Toggling
{
    /// <summary>
    /// Toggle of the improved offers; its appSettings key is the type's name.
    /// </summary>
    public class FoundlingBuildConfigToggle
    {
    }
}
