namespace Dalmevan.Sauce.Internal.CrossPromo.Models
{
    /// <summary>
    /// A cross-promo asset that EventManager's events carry.
    /// </summary>
    public class AssetModel
    {
    }
}
