namespace GarviTor.Common
{
    /// <summary>
    /// Layers the scene code puts generated objects on; characters and NPCs go on layer 10.
    /// </summary>
    public enum layerManager
    {
        NPC = 10,
    }
}
