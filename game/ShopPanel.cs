/// <summary>
/// Static box and category shared between callers, starting at Box.Shop and Category.Rod.
/// </summary>
public class ShopPanel
{
	public static Box s_box = Box.Shop;
	public static Category s_category = Category.Rod;
}
