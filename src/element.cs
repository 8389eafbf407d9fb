/// <summary>
/// An entry of the shop offer kept by ShopInfo (the list on sale and the per-day purchase counts).
/// Nothing reads its contents yet; entries are told apart by identity.
/// </summary>
public class element
{
}
