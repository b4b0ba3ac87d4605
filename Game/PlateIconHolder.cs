using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds a plate icon: an item's icon (from the "item_icon.png" atlas) on the holder's image.
/// </summary>
public class PlateIconHolder : MonoBehaviour
{
    public class PlateIcon
    {
        private readonly Image image_;

        public PlateIcon(Image image)
        {
            this.image_ = image;
        }

        /// <summary>
        /// Shows the item's icon; the level (-1: none) and the flag are the plate's marks, not drawn here.
        /// </summary>
        public void setup(string itemId, int level, bool isMark)
        {
            this.image_.sprite = SpriteResouceCache.Instance.getSprite("item_icon.png", Singleton<ItemTableAccessor>.Instance.getIcon(itemId), true);
        }

        public void reset()
        {
            this.image_.sprite = null;
        }
    }

    private PlateIcon instance_ = null;

    public PlateIcon Instance
    {
        get { return this.instance_ ?? (this.instance_ = new PlateIcon(this.GetComponentInChildren<Image>(true))); }
    }
}
