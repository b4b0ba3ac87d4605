/*
 * Window controller that lists the items produced by converting parts, with one row for each item
 * of each converted part. onWindowCreate reads a list of Conversion objects and an optional
 * DelegateContainer from the window arguments and expands them into Item rows. It then gives the
 * list component callbacks that name, fill and clear each row by index. The back button either
 * closes the window with a sound or, when a DelegateContainer was supplied, runs its action
 * instead; the other lifecycle overrides only log.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class PartsChangeController : WindowController
{
    /// <summary>
    /// Wraps the action that replaces the back button's default close; it arrives as the second
    /// window argument.
    /// </summary>
    public class DelegateContainer
    {
        public UnityAction unityAction_;

        public DelegateContainer(UnityAction unityAction)
        {
            unityAction_ = unityAction;
        }
    }

    //--------------------------------------------------------

    public class Conversion
    {
        public string partsId = string.Empty;

        public int partsNum = 0;

        public List<string> itemIds = null;

        public List<int> itemNums = null;

        /// <summary>
        /// Copies one server conversion: the before id and count, plus the after ids and counts
        /// taken from the Values of each collection in enumeration order; counts arrive as doubles
        /// and are truncated to int.
        /// </summary>
        public Conversion(WebApi.Decoder.CommonConversionType conversion)
        {
            partsId = conversion.BeforeId;
            partsNum = (int)conversion.BeforeNum;
            itemIds = new List<string>(conversion.AfterIds.Values);
            List<double> afterNums = new List<double>(conversion.AfterNums.Values);
            itemNums = new List<int>();
            for (int i = 0; i < afterNums.Count; i++)
            {
                itemNums.Add( (int)afterNums[i] );
            }
        }

        /// <summary>
        /// Number of usable id and count pairs: 0 if either list is null, otherwise the shorter
        /// length, so 3 ids with 2 counts yield 2 and indexing stays in range.
        /// </summary>
        public int getItemCount
        {
            get
            {
                if ( itemIds == null || itemNums == null )
                {
                    return 0;
                }
                
                if ( itemIds.Count < itemNums.Count )
                {
                    return itemIds.Count;
                } else
                if ( itemNums.Count < itemIds.Count )
                {
                    return itemNums.Count;
                }
            
                return itemIds.Count;
            }
        }
    }

    /// <summary>
    /// Stays null unless the window was opened with a second argument of this type.
    /// </summary>
    private DelegateContainer delCon_ = null;

    private Button backButton_ = null;

    private WindowSystemListLight list_ = null;

    private Text listValue_ = null;

    private Text noneText_ = null;

    private List<string> partsIds_ = null;

    private List<Item> items_ = null;

    private List<Conversion> conversions_ = null;

    //--------------------------------------------------------

    public override void preProcessing()
    {

    }

    public override bool isPreProcessing()
    {
        return false;
    }

    public override void onWindowCreate()
    {
        Debug.Log("PartsChangeController onWindowCreate");

        backButton_ = getWindowItem<Button>("Button");
        getWindowItem<Text>("buttonText").text = UiHelper.getSystemMessageText("system_058");
        backButton_.onClick.
        AddListener(
            delegate ()
            {
                // Without a supplied action the default plays a close sound and closes the parent
                // window; with one, only the action runs, so it has to close the window itself if
                // that is wanted.
                if (delCon_ == null)
                {
                    ServiceLocator<SoundPlayer>.Instance.sePlay("close_01", 1f);
                    parent.GetComponent<WindowMonoBehaviour>().closeWindow("");
                }
                else
                {
                    delCon_.unityAction_();
                }
            });

        // Expected arguments are [0] a List of Conversion and [1] an optional DelegateContainer; a
        // missing or wrong-typed entry leaves conversions_ empty or delCon_ null.
        object[] datas = WindowSystem.GetArgements();
        conversions_ = new List<Conversion>();
        if ( datas != null ) 
        {
            if (0 < datas.Length)
            {
                List<Conversion> conversions = datas[0] as List<Conversion>;
                // False when datas[0] was null or not a List of Conversion, so nothing is added.
                if ( conversions is List<Conversion> )
                {
                    conversions_.AddRange(conversions);
                }
                
            }
            if (1 < datas.Length)
            {
                delCon_ = datas[1] as DelegateContainer;
            }
        }
        
        
        // アイテムの一覧を作る
        items_ = new List<Item>();
        // 変換毎
        for ( int i = 0; i < conversions_.Count; i++ )
        {
            // 変換前パーツの数
            for ( int pn = 0; pn < conversions_[i].partsNum; pn++ )
            {
                // 変換後アイテムの数
                for (int ic = 0; ic < conversions_[i].getItemCount; ic++)
                {
                    // Rows repeat for each converted part: a conversion of 2 parts into 2 item
                    // types adds 4 rows, each carrying the source part id for its source label.
                    items_.Add(new Item(conversions_[i].itemIds[ic], conversions_[i].itemNums[ic], conversions_[i].partsId));
                }
            }
        }
        
        list_ = getWindowItem<WindowSystemListLight>("List");
        // Valid indexes all use the same row prefab name; any other index gets null.
        list_.GetListItemName = delegate (int i)
        {
            if (0 <= i && i < items_.Count)
            {
                return "PartsChangeListItem";
            }
            return null;
        };
        // Fills a row from items_[i] with icon, short item name, count, the getMultiplied text and
        // the source part name; ListItemInitialize clears the same fields.
        list_.ListItemInjection =
        delegate (int i, GameObject obj)
        {
            WindowSystemListItem templete = obj.GetComponent<WindowSystemListItem>();
            templete.Key = i;
            templete.GetWindowItem<PlateIconHolder>("plateIconHolder").Instance.setup(items_[i].itemId, -1, true);
            templete.GetWindowItem<Text>("itemName").text = MessageTableAccessor.Instance.getMessage( Singleton<ItemTableAccessor>.Instance.getShortName(items_[i].itemId));
            templete.GetWindowItem<Text>("itemNum").text = items_[i].itemCount.ToString();
            templete.GetWindowItem<Text>("itemX").text = UiHelper.getMultiplied(string.Empty);
            templete.GetWindowItem<Text>("itemSource").text = UiHelper.getSystemMessageText("system_365", MessageTableAccessor.Instance.getMessage(Singleton<ItemTableAccessor>.Instance.getShortName(items_[i].partsId)));
        };
        list_.ListItemInitialize =
        delegate (int i, GameObject obj)
        {
            WindowSystemListItem templete = obj.GetComponent<WindowSystemListItem>();
            templete.Key = i;
            templete.GetWindowItem<PlateIconHolder>("plateIconHolder").Instance.reset();
            templete.GetWindowItem<Text>("itemName").text = string.Empty;
            templete.GetWindowItem<Text>("itemNum").text = string.Empty;
            templete.GetWindowItem<Text>("itemX").text = string.Empty;
            templete.GetWindowItem<Text>("itemSource").text = string.Empty;
        };

        // Title and detail text both come from the same window message id.
        Text titleText = getWindowItem<Text>("titleText");
        titleText.text = UiHelper.getWindowMessageTitle("window_188");
        Text detailText = getWindowItem<Text>("detailText");
        detailText.text = UiHelper.getWindowMessageText("window_188");
    }

    public override void onWindowDestroy()
    {
        Debug.Log("PartsChangeController onWindowDestroy");
    }

    public override void onWindowOpen()
    {
        Debug.Log("PartsChangeController onWindowOpen");
    }

    public override void onWindowClose()
    {
        Debug.Log("PartsChangeController onWindowClose");
    }

    public override void onUpdate()
    {
        
    }

    /// <summary>
    /// One list row: an item id and count from a conversion, plus the id of the part it came from.
    /// </summary>
    private class Item
    {
        public string itemId = string.Empty;
        public int itemCount = 0;
        public string partsId = string.Empty;

        public Item(string itemId, int itemCount, string partsId)
        {
            this.itemId = itemId;
            this.itemCount = itemCount;
            this.partsId = partsId;
        }
    }
}
