/*
 * Builds the list of items the player holds for the item menu. For each item id and amount in the
 * user status, it looks up the icon name and short text ids in the item table and resolves the
 * texts through the message table. It then takes the icon sprite from the item icon sheet, which
 * is loaded first.
 */
namespace Menu
{
	public class ItemInfoHandler
	{
		//--------------------------------------------------------------------------
		public ItemInfoHandler() 
		{

		}
		//--------------------------------------------------------------------------
		public System.Collections.Generic.List<ItemInfo> getItemInfo()  
		{
			System.Collections.Generic.List<ItemInfo> itemList = new System.Collections.Generic.List<ItemInfo>();

			ItemTableAccessor itemTable = Singleton<ItemTableAccessor>.Instance;
			// The icon sheet is loaded before the loop so the sprite lookups below can draw on it.
			SpriteResouceCache.Instance.loadSprites("item_icon.png");
			
			foreach(System.Collections.Generic.KeyValuePair<string, int> value in ServiceLocator<UserStatus>.Instance.ItemInfo)
			{
				string iconName = itemTable.getIcon(value.Key);
				string shortNameTextId = itemTable.getShortName(value.Key);
				string shortDescTextId = itemTable.getShortDesc(value.Key);
				
				// ItemInfo is filled field by field without new, so every field is set before it
				// is added.
				ItemInfo info;
				info.sprite = SpriteResouceCache.Instance.getSprite(iconName);
				info.amount = value.Value;
				info.name = Singleton<MessageTableAccessor>.Instance.getMessage(shortNameTextId);
				info.comment = Singleton<MessageTableAccessor>.Instance.getMessage(shortDescTextId);
				
				itemList.Add(info);
			}
			
			return itemList;
		}
		//--------------------------------------------------------------------------
	}
}
