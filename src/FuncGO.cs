/// <summary>
/// Scene lookups for popups.
/// </summary>
public static class FuncGO
{
    /// <summary>
    /// The canvas popups go under: the same one as UniGOFunc.uppderCanvas.
    /// </summary>
    public static UnityEngine.Canvas topCanvas()
    {
        return UniGOFunc.uppderCanvas();
    }
}
