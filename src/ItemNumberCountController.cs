/// <summary>
/// A Text showing the stock of one item (type: health, superdamage, shield or freeze), as on the
/// lucky wheel; refreshed when items are added.
/// </summary>
public class ItemNumberCountController : SpinItemViewController
{
    public void UpdateNumberCount()
    {
        UpdateView();
    }
}
